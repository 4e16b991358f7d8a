using System;
using System.Linq;
using System.Text.RegularExpressions;
using Global.Browser;

// 010's example: takes the Set-Cookie headers of a response from the given URL into a cookie container,
// prints the base domain, the accepted cookies, the Cookie header a next request to that URL sends, and the
// container as cookies.txt, then clears the cookies of the URL's base domain.
internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("usage: Cookies.exe URL \"[Set-Cookie: ]name=value; attributes\" [...]");
            return 1;
        }

        var uri = new Uri(args[0]);
        var headers = args.Skip(1).Select(h => h.StartsWith("Set-Cookie:", StringComparison.OrdinalIgnoreCase) ? h : "Set-Cookie: " + h).ToList();
        var baseDomain = CookieContainerBase.GetBaseDomain(uri.Host);
        Console.WriteLine($"base domain of {uri.Host}: {baseDomain}");

        var container = new CookieContainerBase();
        var cookies = container.ParseHeaders(headers, uri.AbsoluteUri).ToList();
        Console.WriteLine($"accepted {cookies.Count} of {headers.Count} cookies");
        container.Add(cookies);

        var pairs = container.GetPairs(uri.Host, uri.AbsolutePath, uri.Scheme == Uri.UriSchemeHttps);
        Console.WriteLine("Cookie: " + string.Join("; ", pairs));
        Console.WriteLine("cookies.txt:");
        Console.Write(container.ExportStr());

        container.Clear(Regex.Escape(baseDomain) + "$");
        Console.WriteLine($"after clearing {baseDomain}: {container.Domains.Count()} domains left");
        return 0;
    }
}
