/*
 * With no arguments, runs Prerequisits.Check; otherwise opens the first argument, exiting 1 when
 * that fails.
 */
namespace Launcher;

internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Functions.Prerequisits.Check();
            return 0;
        }
        return Functions.UrlLauncher.Open(args[0]) ? 0 : 1;
    }
}
