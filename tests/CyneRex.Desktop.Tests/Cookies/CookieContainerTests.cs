using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using CyneRex.InterfacesLibrary.ProjectModel;
using Global.Browser;
using Xunit;

namespace CyneRex.Desktop.Tests.Cookies
{
    public class CookieContainerTests
    {
        private static readonly DateTime Later = DateTime.Now.AddDays(1);

        private static string Names(IEnumerable<ICookieItem> items) => string.Join(",", items.Select(i => i.Name));

        [Fact]
        public void Create_marks_dotted_hosts_as_domain_cookies_and_writes_a_cookies_txt_line()
        {
            var container = new CookieContainerBase();
            var item = container.Create(".Example.com", "/", "a", "1", new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime(),
                true, true, false, "Lax", "High");
            var hostOnly = container.Create("example.com", "/", "b", "2", Later);

            Assert.True(item.IsDomain);
            Assert.Equal("example.com", item.NormalizedHost);
            Assert.False(hostOnly.IsDomain);
            Assert.Equal(".Example.com\tTRUE\t/\tTRUE\t1893456000\ta\t1\tTRUE\tFALSE\tLax\tHigh", item.ToString());
        }

        [Fact]
        public void Add_replaces_the_same_cookie_and_remove_takes_items_lists_and_containers_out()
        {
            var container = new CookieContainerBase();
            container.Add(container.Create("example.com", "/", "a", "1", Later));
            container.Add(container.Create("example.com", "/", "a", "2", Later));
            container.Add(new[] { container.Create("example.com", "/", "b", "3", Later), container.Create("other.org", "/", "c", "4", Later) });
            var more = new CookieContainerBase();
            more.Add(more.Create(".example.com", "/", "d", "5", Later));
            container.Add(more);
            Assert.Equal(new[] { "a=2", "b=3", "d=5" }, container.GetPairs("example.com"));
            Assert.Equal(new[] { "example.com", "other.org" }, container.Domains);

            container.Remove(container.Create("example.com", "/", "a", "", Later));
            container.Remove(new[] { container.Create("other.org", "/", "c", "", Later) });
            container.Remove(more);
            Assert.Equal("b", Names(container.Get("example.com")));
            Assert.Equal(new[] { "example.com" }, container.Domains);
        }

        [Fact]
        public void Clear_by_domain_pattern_removes_only_matching_hosts_and_clear_removes_all()
        {
            var container = new CookieContainerBase();
            container.Add(new[]
            {
                container.Create("a.example.com", "/", "a", "1", Later),
                container.Create(".b.example.com", "/", "b", "2", Later),
                container.Create("example.com", "/", "c", "3", Later),
            });

            container.Clear(@"^a\.example\.com$");
            Assert.Equal(new[] { "b.example.com", "example.com" }, container.Domains.OrderBy(d => d));
            Assert.Equal("b,c", Names(container.Get("x.b.example.com").Concat(container.Get("example.com"))));

            container.Clear();
            Assert.Empty(container.Domains);
        }

        [Fact]
        public void Refresh_pulls_the_cookies_of_the_browser_instance_even_when_events_are_ignored()
        {
            var container = new CookieContainerBase { IgnoreEvents = true };
            container.ImportCookie += (s, e) => e.Cookies = Encoding.UTF8.GetBytes("example.com\tFALSE\t/\tFALSE\t0\ta\t1\tFALSE\tTRUE\n");

            Assert.Empty(container.Get("example.com"));
            container.Refresh();
            Assert.Equal(new[] { "a=1" }, container.GetPairs("example.com"));
        }

        [Theory]
        [InlineData("b.example.com", null, null, "acc,dom,sec,sess")]
        [InlineData("a.example.com", "/", null, "dom,host,sec,sess")]
        [InlineData("a.example.com", "/acc/x", false, "acc,dom,host,sess")]
        [InlineData("a.example.com", "/acc", true, "acc,dom,host,sec,sess")]
        [InlineData("example.org", "/", true, "")]
        public void Get_applies_host_path_secure_and_expiry(string host, string path, bool? secure, string expected)
        {
            var container = new CookieContainerBase();
            container.Add(new[]
            {
                container.Create(".example.com", "/", "dom", "1", Later),
                container.Create("a.example.com", "/", "host", "2", Later),
                container.Create(".example.com", "/acc", "acc", "3", Later),
                container.Create(".example.com", "/", "sec", "4", Later, isSecure: true),
                container.Create(".example.com", "/", "old", "5", DateTime.Now.AddDays(-1)),
                container.Create(".example.com", "/", "sess", "6", DateTime.MinValue, isSession: true),
            });

            var items = path == null ? container.Get(host)
                : secure == null ? container.Get(host, path) : container.Get(host, path, secure.Value);
            var pairs = path == null ? container.GetPairs(host)
                : secure == null ? container.GetPairs(host, path) : container.GetPairs(host, path, secure.Value);
            Assert.Equal(expected, Names(items));
            Assert.Equal(items.Select(i => i.Name + "=" + i.Value), pairs);
        }

        [Fact]
        public void Import_reads_netscape_cookies_txt_and_export_writes_it_back()
        {
            var file = "# Netscape HTTP Cookie File\r\n"
                       + ".example.com\tTRUE\t/\tFALSE\t1893456000\ta\t1\r\n"
                       + "#HttpOnly_example.com\tFALSE\t/p\tTRUE\t1893456000000\tb\t2\r\n";
            var container = new CookieContainerBase();
            container.Import(Encoding.UTF8.GetBytes(file));

            var a = container.Get("sub.example.com").Single();
            Assert.Equal("1", a.Value);
            Assert.Equal(new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc), a.Expiry.ToUniversalTime());
            var b = (CookieItem)container.Get("example.com", "/p", true).Single(i => i.Name == "b");
            Assert.True(b.IsHttpOnly);
            Assert.Equal(a.Expiry, b.Expiry);

            var copy = new CookieContainerBase();
            copy.Import(container.Export());
            Assert.Equal(container.ExportStr(), copy.ExportStr());
            Assert.Contains("example.com\tFALSE\t/p\tTRUE\t1893456000\tb\t2\tTRUE\tFALSE\tUnspecified\tMedium", copy.ExportStr());
        }

        [Theory]
        [InlineData("http://www.example.com/a/b", "Set-Cookie: n=1; Path=x", "www.example.com|/a/|False")]
        [InlineData("http://www.example.com/", "Set-Cookie: n=1; Domain=.Example.com; Path=/p; Secure", ".example.com|/p|True")]
        [InlineData("http://www.example.com/", "Set-Cookie: n=1; Domain=other.com", null)]
        [InlineData("http://www.example.co.uk/", "Set-Cookie: n=1; Domain=co.uk", null)]
        [InlineData("http://www.example.com/", "Set-Cookie: __Secure-n=1; Secure", null)]
        [InlineData("https://www.example.com/", "Set-Cookie: __Secure-n=1", null)]
        [InlineData("https://www.example.com/", "Set-Cookie: __Secure-n=1; Secure; Domain=example.com", ".example.com|/|True")]
        [InlineData("https://www.example.com/", "Set-Cookie: __Host-n=1; Secure; Path=/; Domain=example.com", null)]
        [InlineData("https://www.example.com/", "Set-Cookie: __Host-n=1; Secure; Path=/x", null)]
        [InlineData("https://www.example.com/", "Set-Cookie: __Host-n=1; Secure; Path=/", "www.example.com|/|True")]
        public void ParseHeaders_applies_domain_path_and_prefix_rules(string url, string header, string expected)
        {
            var items = new CookieContainerBase().ParseHeaders(new[] { header }, url).ToList();

            Assert.Equal(expected, items.Select(i => i.Host + "|" + i.Path + "|" + i.IsSecure).SingleOrDefault());
        }

        [Fact]
        public void A_set_cookie_header_with_max_age_zero_deletes_the_stored_cookie()
        {
            var container = new CookieContainerBase();
            container.Add(container.Create("example.com", "/", "n", "1", Later));
            container.Add(container.ParseHeaders(new[] { "Set-Cookie: n=1; Max-Age=0" }, "http://example.com/"));

            Assert.Empty(container.Get("example.com"));
        }

        [Theory]
        [InlineData("Expires=Wed, 01 Jan 2031 00:00:00 GMT")]
        [InlineData("Max-Age=3600; Expires=Thu, 01 Jan 1970 00:00:00 GMT")]
        public void ParseHeaders_reads_the_expiry_whatever_the_culture(string attribute)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                var item = new CookieContainerBase().ParseHeaders(new[] { "Set-Cookie: n=1; " + attribute }, "http://example.com/").Single();

                Assert.False(item.IsSession);
                Assert.True(item.Expiry > DateTime.Now);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Theory]
        [InlineData("www.example.com", "example.com")]
        [InlineData("Shop.Example.CO.UK", "example.co.uk")]
        [InlineData("foo.github.io", "foo.github.io")]
        [InlineData("127.0.0.1", "127.0.0.1")]
        [InlineData("localhost", "localhost")]
        public void GetBaseDomain_uses_the_public_suffix_list(string host, string expected)
        {
            Assert.Equal(expected, CookieContainerBase.GetBaseDomain(host));
        }

        [Fact]
        public void Changes_raise_the_export_remove_and_clear_events_unless_ignored()
        {
            var container = new CookieContainerBase();
            var seen = new List<string>();
            container.ExportCookie += (s, e) => seen.Add("export:" + Encoding.UTF8.GetString(e.Cookies).Trim());
            container.RemoveCookie += (s, e) => seen.Add("remove:" + Encoding.UTF8.GetString(e.Cookies).Trim());
            container.ClearCookie += filter => seen.Add("clear:" + filter);
            var item = container.Create("example.com", "/", "a", "1", DateTime.MinValue, isSession: true);

            container.Add(item);
            container.Remove(item);
            container.Clear("example");
            container.IgnoreEvents = true;
            container.Add(item);
            container.Clear();

            var line = item.ToString();
            Assert.Equal(new[] { "export:" + line, "remove:" + line, "clear:example" }, seen);
        }
    }
}
