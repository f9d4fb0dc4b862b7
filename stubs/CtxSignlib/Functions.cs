/*
 * Stand-in for the CtxSignlib library, which no registry serves: only the member that the
 * Launcher calls.
 */
namespace CtxSignlib;

public static class Functions
{
    public static bool Null(string value) => string.IsNullOrWhiteSpace(value);
}
