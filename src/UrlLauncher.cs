/*
 * Hands a string to the system shell as a link only if, once trimmed, it is an absolute http or
 * https URI with a host. Every rejection and every start failure returns false instead of
 * throwing.
 */
using System.Diagnostics;
using CtxSignlib;
namespace Launcher.Functions;

public static class UrlLauncher
{
    public static bool Open(string value)
    {
        if (CtxSignlib.Functions.Null(value)) return false;
        value = value.Trim();
        if (!Uri.TryCreate(value, UriKind.Absolute, out Uri? uri))
            return false;
        if (uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeHttp)
            return false;
        if (CtxSignlib.Functions.Null(uri.Host))
            return false;
        try
        {
            ProcessStartInfo psi = new()
            {
                FileName = uri.AbsoluteUri,
                UseShellExecute = true,
            };
            Process.Start(psi);
            return true;
        }
        catch
        {
            return false;
        }
    }
}
