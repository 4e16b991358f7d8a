/*
 * Keeps an in-memory cookie store grouped by base domain, reads and writes it as tab-separated
 * cookie text, and turns Set-Cookie headers into cookies after domain, path and name-prefix
 * checks. Most public methods lock the item dictionary and first call UpdateCookieContainer, which
 * asks the ImportCookie handler for the host's cookie text and replaces the local content with it.
 * After a change they push the full export back through ExportCookie; removals and clears instead
 * raise RemoveCookie or ClearCookie. IgnoreEvents turns both directions off, and it is switched on
 * during nested calls so a sync does not set off another sync. Base domains come from a static
 * suffix-pattern table and are cached for all instances.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Global.ZenvalorExtensions;
using NLog;
using CyneRex.InterfacesLibrary.ProjectModel;

namespace Global.Browser
{
    /// <summary>
    /// Represents a cookie container instance with methods
    /// to import and export cookies, supporting session,
    /// persistent container, updated according to the System.Net.CookieContainer
    /// </summary>
    public class CookieContainerBase : ICookieContainer
    {
        /// <summary>
        /// Shared by all instances; parse and validation failures are logged here at Debug or Trace
        /// level and then swallowed.
        /// </summary>
        protected static readonly Logger _log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Maps a host string, exactly as given, to its computed base domain and host-match flag.
        /// It is static, so every container shares it and it keeps one entry per distinct host
        /// string for the life of the process.
        /// </summary>
        protected static readonly ConcurrentDictionary<string, CachedDomain> _cacheDomains = new ConcurrentDictionary<string, CachedDomain>();

        /// <summary>
        /// Limits both the Set-Cookie regex and the caller-supplied filter regex in Clear(string);
        /// a longer match throws RegexMatchTimeoutException, which the callers' catch blocks log.
        /// </summary>
        protected static readonly TimeSpan UserRegexTimeout = TimeSpan.FromSeconds(2);
        /// <summary>
        /// The lookbehind needs "Set-Cookie:" with only the first letter of each word in either
        /// case, then skips optional whitespace and captures the rest of the line. For example,
        /// "Set-Cookie: sid=1; Path=/" yields "sid=1; Path=/". A header without this prefix does
        /// not match and is skipped.
        /// </summary>
        private static readonly Regex SetCookieHeaderRegex = new Regex("(?<=[Ss]et-[Cc]ookie:\\s*).*", RegexOptions.Compiled, UserRegexTimeout);

        // Cache of all TLD patterns, built once at static init time.
        private static readonly string[] AllTldPatterns = BuildTldPatterns();
        /// <summary>
        /// Static initializers run in textual order, so this must stay below AllTldPatterns; placed
        /// above it, BuildTldLabels would receive null and type initialization would fail. Index i
        /// here holds the split labels of AllTldPatterns[i].
        /// </summary>
        private static readonly string[][] AllTldLabels = BuildTldLabels(AllTldPatterns);

        /// <summary>
        /// Concatenates the Exact, Under and Excluded lists in that order. Once merged,
        /// GetBaseDomainInternal treats every entry alike, so the list a pattern came from does not
        /// affect matching.
        /// </summary>
        private static string[] BuildTldPatterns()
        {
            var merged = new System.Collections.Generic.List<string>(TldPatterns.Exact.Length + TldPatterns.Under.Length + TldPatterns.Excluded.Length);
            merged.AddRange(TldPatterns.Exact);
            merged.AddRange(TldPatterns.Under);
            merged.AddRange(TldPatterns.Excluded);
            return merged.ToArray();
        }

        /// <summary>
        /// Pre-splits every pattern once, so domain lookups compare label arrays without splitting
        /// the patterns again for each host.
        /// </summary>
        private static string[][] BuildTldLabels(string[] patterns)
        {
            var result = new string[patterns.Length][];
            for (var i = 0; i < patterns.Length; i++)
            {
                result[i] = SplitLabels(patterns[i]);
            }

            return result;
        }

        // Splits "a.b.c" into ["a","b","c"] with trimmed empty entries.
        private static string[] SplitLabels(string value)
        {
            // A null input gives an empty array, and empty labels are dropped, so ".example.com"
            // and "example..com" both give ["example","com"].
            return (value ?? string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
        }

        // Returns true if the tail labels of hostLabels (over the whole host)
        // equal patternLabels, case-insensitively. Example:
        //   MatchesTail(["shop","example","co","uk"],    ["co","uk"])      true
        //   MatchesTail(["dkfjvkfdjvfv","com"],            ["com"])          true
        //   MatchesTail(["www","example","com"],           [])               false (empty pattern)
        private static bool MatchesTail(string[] hostLabels, string[] patternLabels)
        {
            // A pattern with more labels than the host cannot be a suffix of it, and an empty
            // pattern would match everything, so both return false here.
            if (patternLabels.Length == 0 || patternLabels.Length > hostLabels.Length) return false;

            // Aligns the pattern with the end of the host. For a 4-label host and a 2-label
            // pattern the offset is 2, so pattern label k is compared with host label k+2.
            var offset = hostLabels.Length - patternLabels.Length;
            for (var k = patternLabels.Length - 1; k >= 0; k--)
            {
                if (!patternLabels[k].Equals(hostLabels[k + offset], StringComparison.OrdinalIgnoreCase))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Cached result of GetBaseDomainInternal. RequireHostMatch is its out flag, which
        /// CheckDomain reads as exactHostOnly.
        /// </summary>
        protected class CachedDomain
        {
            public string Domain { get; set; }
            public bool RequireHostMatch { get; set; }
        }


        // Перемен события обновления контейнера из хоста
        public bool IgnoreEvents { get; set; }

        // Событие импорта
        public event EventHandler<CookieContainerEventArgs> ImportCookie;
        // Событие экспорта
        public event EventHandler<CookieContainerEventArgs> ExportCookie;
        // Событие удаления
        public event EventHandler<CookieContainerEventArgs> RemoveCookie;
        // Событие очистки
        public event Action<string> ClearCookie;


        // Коллекция по базовому домену
        protected readonly Dictionary<string, List<ICookieItem>> _items = new Dictionary<string, List<ICookieItem>>();
        // Оптимизированный список доменов
        protected readonly List<string> _domains = new List<string>();
        /// <summary>
        /// CheckName rejects any name that contains at least one of these characters.
        /// </summary>
        protected static readonly char[] _illegalNameCharacters = new char[]
        {
            (char)0x01,
            (char)0x02,
            (char)0x03,
            (char)0x04,
            (char)0x05,
            (char)0x06,
            (char)0x07,
            (char)0x08,
            (char)0x09, // HT
            (char)0x0a, // LF
            (char)0x0b,
            (char)0x0c,
            (char)0x0d, // CR
            (char)0x0e,
            (char)0x0f,
            (char)0x10,
            (char)0x11,
            (char)0x12,
            (char)0x13,
            (char)0x14,
            (char)0x15,
            (char)0x16,
            (char)0x17,
            (char)0x18,
            (char)0x19,
            (char)0x1a,
            (char)0x1b,
            (char)0x1c,
            (char)0x1d,
            (char)0x1e,
            (char)0x1f,
            (char)0x00
        };
        
        /// <summary>
        /// CheckValue uses this set only for values that came from HTTP; it differs from the name
        /// set, so the two arrays are not interchangeable.
        /// </summary>
        protected static readonly char[] _illegalValueCharacters = new char[]
        {
            (char)0x01,
            (char)0x02,
            (char)0x03,
            (char)0x04,
            (char)0x05,
            (char)0x06,
            (char)0x07,
            (char)0x08,
            (char)0x0a, // LF
            (char)0x0b,
            (char)0x0c,
            (char)0x0d, // CR
            (char)0x0e,
            (char)0x0f,
            (char)0x10,
            (char)0x11,
            (char)0x12,
            (char)0x13,
            (char)0x14,
            (char)0x15,
            (char)0x16,
            (char)0x17,
            (char)0x18,
            (char)0x19,
            (char)0x1a,
            (char)0x1b,
            (char)0x1c,
            (char)0x1d,
            (char)0x1e,
            (char)0x1f,
            (char)0x3b,
            (char)0x00
        };

        /// <summary>
        /// UTC tick count of the last Refresh that was allowed to run; 0 means none has run yet, so
        /// the first call is never throttled.
        /// </summary>
        private long _lastRefreshTicks;

        /// <summary>
        /// Creates an empty container with no event handlers and no cookies.
        /// </summary>
        public CookieContainerBase()
        {

        }

        /// <summary>
        /// Copies through text: the source is exported and parsed again, so this container holds
        /// new CookieItem objects built from the lines and not the source's instances.
        /// </summary>
        public CookieContainerBase(ICookieContainer container)
        {
            Add(container);
        }

        /// <summary>
        /// Обновляет коллекцию из хоста
        /// </summary>
        public void UpdateCookieContainer()
        {
            // With events suppressed, the local content stays as it is and the host is not asked.
            if (IgnoreEvents) return;

            // The ImportCookie handler is expected to fill Cookies with the host's cookie text; if
            // no handler is attached or it leaves Cookies null, nothing is replaced.
            var arg = new CookieContainerEventArgs();
            OnImportCookie(arg);
            if (arg.Cookies == null) return;
            // Monitor locks are reentrant, so this is safe when called from methods that already
            // hold the _items lock on the same thread.
            lock (_items)
            {
                // IgnoreEvents is set to true while rebuilding so that Clear(false) raises no
                // clear event and the nested Add neither imports again (which would recurse) nor
                // exports the host's own data back to it. The previous value is restored even if
                // parsing throws.
                var prev = IgnoreEvents;
                try
                {
                    IgnoreEvents = true;
                    // The host's text fully replaces the local content; local changes that were
                    // never exported are lost at this point.
                    Clear(false);
                    Add(Parse(arg.Cookies));
                }
                finally
                {
                    IgnoreEvents = prev;
                }
            }
        }

        /// <summary>
        /// Обновляет коллекцию в хосте
        /// </summary>
        public void UpdateCookieInstance()
        {
            // Sends the full current export, not a diff, so the host's handler receives every
            // stored cookie, expired ones included.
            if (IgnoreEvents) return;
            var arg = new CookieContainerEventArgs{ Cookies = Export() };
            OnExportCookie(arg);
        }

        /// <summary>
        /// Create cookie item
        /// <para>host,path,name,value,expiry,isSecure,isHttpOnly,isSession</para>
        /// </summary>
        public ICookieItem Create(string host,
            string path,
            string name,
            string value,
            DateTime expiry,
            bool isSecure = false,
            bool isHttpOnly = false,
            bool isSession = false)
        {
            // IsDomain is derived from a leading dot, so ".example.com" makes a domain cookie and
            // "example.com" or a null/blank host a host-only one. SameSite and priority get the
            // same defaults that Parse uses when those columns are absent.
            return new CookieItem(host,
                path,
                name,
                value,
                expiry,
                !string.IsNullOrWhiteSpace(host) && host[0] == '.',
                isSecure,
                isHttpOnly,
                isSession : isSession ,
                sameSite: "Unspecified",
                priority: "Medium");
        }

        /// <inheritdoc />
        public ICookieItem Create(string host, string path, string name, string value, DateTime expiry,
            bool isSecure, bool isHttpOnly, bool isSession,
            string sameSite, string priority)
        {
            // Same leading-dot rule for IsDomain as the overload above, with caller-supplied
            // SameSite and priority.
            return new CookieItem(host, path, name, value, expiry,
                !string.IsNullOrWhiteSpace(host) && host[0] == '.',
                isSecure, isHttpOnly, isSession, sameSite, priority);
        }

        /// <summary>
        /// Add single cookie
        /// </summary>
        /// <param name="item"></param>
        public void Add(ICookieItem item)
        {
            // A null item returns before any sync, so no import or export events fire.
            if (item == null) return;

            lock (_items)
            {
                // Pulls the host's state first so the replace-by-key below runs against current
                // content and the export in finally does not overwrite newer host cookies.
                UpdateCookieContainer();
                try
                {
                    
                    // Cookies are bucketed by the base domain of their Host, so "a.example.com"
                    // and ".example.com" share the "example.com" list.
                    var domain = GetBaseDomain(item.Host);
                    if (!_items.ContainsKey(domain)) _items.Add(domain, new List<ICookieItem>());
                    var collection = _items[domain];
                    
                    // Identity is Host, Path and Name compared ordinally and case-sensitively; a
                    // match is removed and the new item is appended at the end, so replacing a
                    // cookie moves it to the end of its bucket.
                    var exist = collection.FirstOrDefault(c => c.Host == item.Host && c.Path == item.Path && c.Name == item.Name);
                    if (exist != null) collection.Remove(exist);

                    collection.Add(item);
                    // _domains keeps each distinct NormalizedHost once; Clear(string) filters
                    // against this list and the Domains property returns a copy of it.
                    if (!_domains.Contains(item.NormalizedHost)) _domains.Add(item.NormalizedHost);
                }
                catch (Exception e)
                {
                    // For example, a null Host makes GetBaseDomain throw; the item is then dropped
                    // with only a Debug log.
                    _log.Debug(e);
                }
                finally
                {
                    // Runs even after a failure, so the host always receives the current full
                    // export.
                    UpdateCookieInstance();
                }
            }
        }

        /// <inheritdoc />
        public virtual void Add(IEnumerable<ICookieItem> items)
        {
            // Materialized once so the input is not enumerated twice and a lazy sequence cannot
            // change between the emptiness check and the loop.
            var collection = items?.ToList();
            if(collection == null || !collection.Any()) return;
            
            lock (_items)
            {
                UpdateCookieContainer();
                try
                {
                    // Each item has its own try, so one bad item is logged and skipped without
                    // stopping the rest; the same Host/Path/Name replace rule as Add(ICookieItem)
                    // applies.
                    foreach (var item in collection)
                    {
                        try
                        {
                            var domain = GetBaseDomain(item.Host);
                            if (!_items.ContainsKey(domain)) _items.Add(domain, new List<ICookieItem>());
                            var c = _items[domain];
                            var exist = c.FirstOrDefault(x => x.Host == item.Host && x.Path == item.Path && x.Name == item.Name);
                            if (exist != null) c.Remove(exist);
                            c.Add(item);
                            if (!_domains.Contains(item.NormalizedHost)) _domains.Add(item.NormalizedHost);
                        }
                        catch (Exception e)
                        {
                            _log.Debug(e);
                        }
                    }
                }
                finally
                {
                    // One export for the whole batch rather than one per item.
                    UpdateCookieInstance();
                }
            }
        }

        /// <summary>
        /// Add container items to current
        /// </summary>
        /// <param name="container"></param>
        public void Add(ICookieContainer container)
        {
            if (container == null) return;
            lock (_items)
            {
                // Exported before this container syncs. Nothing happens, and no event fires, when
                // the source is empty or fails to export.
                var cookies = container.Export();
                if (cookies == null || cookies.Length == 0) return;
                UpdateCookieContainer();
                // Suppresses events so the inner Add(IEnumerable) neither re-imports nor exports;
                // the finally restores the flag and then exports once, which does nothing if
                // events were already off.
                var ignoreEvents = IgnoreEvents;
                IgnoreEvents = true;
                try
                {
                    // Parse cannot return null here because null bytes were rejected above.
                    Add(Parse(cookies));
                }
                finally
                {
                    IgnoreEvents = ignoreEvents;
                    UpdateCookieInstance();
                }
            }
        }

        /// <summary>
        /// Remove single cookie
        /// </summary>
        /// <param name="item"></param>
        public void Remove(ICookieItem item)
        {
            if (item == null) return;
            lock (_items)
            {
                UpdateCookieContainer();
                try
                {
                    var domain = GetBaseDomain(item.Host);
                    // Returning from inside the try still runs the finally, so the remove event
                    // fires even when the domain bucket does not exist.
                    if (!_items.ContainsKey(domain)) return;
                    var collection = _items[domain];
                    var exist = collection.FirstOrDefault(c => c.Host == item.Host && c.Path == item.Path && c.Name == item.Name);
                    if (exist != null)
                    {
                        collection.Remove(exist);
                        // Empty buckets are dropped so a base-domain key exists only while it
                        // holds cookies.
                        if (!collection.Any()) _items.Remove(domain);
                        // The host leaves _domains only when no cookie left in this bucket has the
                        // same normalized host; other buckets are not checked.
                        if (collection.All(i => i.NormalizedHost != exist.NormalizedHost)) _domains.Remove(item.NormalizedHost);
                    }
                }
                catch (Exception e)
                {
                    _log.Debug(e);
                }
                finally
                {
                    // The payload is this item's own text line in UTF-8 and is sent whether or not
                    // a stored cookie matched. Removal reports through RemoveCookie instead of
                    // calling UpdateCookieInstance.
                    if (!IgnoreEvents) OnRemoveCookie(new CookieContainerEventArgs{ Cookies = Encoding.UTF8.GetBytes(item.ToString()) });
                }
            }
        }

        /// <inheritdoc />
        public void Remove(IEnumerable<ICookieItem> items)
        {
            var collection = items?.ToList();
            if (collection == null || !collection.Any()) return;
            lock (_items)
            {
                UpdateCookieContainer();
                try
                {
                    foreach (var item in collection)
                    {
                        try
                        {
                            var domain = GetBaseDomain(item.Host);
                            // Items whose base domain has no bucket are skipped silently, but they
                            // still appear in the event payload below.
                            if (!_items.ContainsKey(domain)) continue;
                            var c = _items[domain];
                            var exist = c.FirstOrDefault(x => x.Host == item.Host && x.Path == item.Path && x.Name == item.Name);
                            if (exist != null)
                            {
                                c.Remove(exist);
                                if (!c.Any()) _items.Remove(domain);
                                if (c.All(i => i.NormalizedHost != exist.NormalizedHost)) _domains.Remove(item.NormalizedHost);
                            }
                        }
                        catch (Exception e)
                        {
                            _log.Debug(e);
                        }
                    }
                }
                finally
                {
                    // One event carrying the text lines of every requested item, matched or not.
                    if (!IgnoreEvents) OnRemoveCookie(new CookieContainerEventArgs { Cookies = Encoding.UTF8.GetBytes(ExportInternal(collection)) });
                }
            }
        }

        /// <summary>
        /// Removes items of container from current
        /// </summary>
        /// <param name="container"></param>
        public void Remove(ICookieContainer container)
        {
            if (container == null) return;
            lock (_items)
            {
                // Exported before syncing; an empty source returns with no event.
                var cookies = container.Export();
                if (cookies == null || cookies.Length == 0) return;
                UpdateCookieContainer();
                var ignoreEvents = IgnoreEvents;
                IgnoreEvents = true;
                try
                {
                    // The inner Remove(IEnumerable) runs with events off, so it raises no event of
                    // its own; the single notification is sent below.
                    Remove(Parse(cookies));
                }
                finally
                {
                    IgnoreEvents = ignoreEvents;
                    // Sent after IgnoreEvents is restored, so it fires only if events were on
                    // before; the payload is a fresh export of the source container.
                    OnRemoveCookie(new CookieContainerEventArgs { Cookies = container.Export() });
                }
            }
        }

        /// <inheritdoc />
        private void Clear(bool sendEvent)
        {
            lock (_items)
            {
                try
                {
                    // Each list is emptied before the dictionary is cleared.
                    foreach (var pair in _items)
                    {
                        pair.Value.Clear();
                    }
                    _items.Clear();
                    _domains.Clear();
                }
                catch (Exception e)
                {
                    _log.Debug(e);
                }
                finally
                {
                    // UpdateCookieContainer passes false so that replacing content from the host
                    // does not report a clear back to it. An empty filter in the event means
                    // everything was cleared, matching Clear(string) for null or empty input.
                    if (sendEvent) OnClearCookie(string.Empty);
                }
            }
        }

        /// <summary>
        /// Resets the current instance of the CookieContainer
        /// </summary>
        public void Clear() => Clear(true);

        /// <inheritdoc />
        public void Clear(string domainFilter)
        {
            // A null or empty filter means a full clear with its event.
            if (string.IsNullOrEmpty(domainFilter))
            {
                Clear(true);
                return;
            }
            lock (_items)
            {
                try
                {
                    // По регулярке формируем список удаляемых доменов
                    var regex = new System.Text.RegularExpressions.Regex(domainFilter, System.Text.RegularExpressions.RegexOptions.None, UserRegexTimeout);
                    // Matches are collected first because removing from _domains while enumerating
                    // it would throw InvalidOperationException.
                    var toDelete = new List<string>();
                    foreach (var domain in _domains)
                    {
                        // IsMatch finds the pattern anywhere in the string, so "example" matches
                        // "a.example.org" unless the pattern is anchored. Matching is against
                        // normalized hosts, not base domains.
                        if (regex.IsMatch(domain)) toDelete.Add(domain);
                    }

                    // Удаляем
                    foreach (var domain in toDelete)
                    {
                        _domains.Remove(domain);
                        // Each removed host is mapped back to its bucket; only cookies whose host
                        // equals it exactly are dropped (see DomainMatchesRemovedHost), and an
                        // emptied bucket is removed.
                        var baseDomain = GetBaseDomain(domain);
                        if (_items.TryGetValue(baseDomain, out var collection))
                        {
                            collection.RemoveAll(item => DomainMatchesRemovedHost(item, domain));
                            if (collection.Count == 0) _items.Remove(baseDomain);
                        }
                    }
                }
                catch (Exception e)
                {
                    _log.Debug(e);
                }
                finally
                {
                    // Fires with the original filter even if nothing matched or an exception
                    // occurred.
                    OnClearCookie(domainFilter);
                }
            }
        }

        /// <summary>
        /// Refreshes collection<br/>
        /// Handles ImportCookie
        /// </summary>
        public void Refresh()
        {
            lock (_items)
            {
                // Throttles host reads to at most one per second. For example, after a refresh at
                // time t, a call at t+0.5s returns at once and one at t+1.2s runs.
                long now = DateTime.UtcNow.Ticks;
                var last = Interlocked.Read(ref _lastRefreshTicks);
                if (last != 0 && (now - last) < TimeSpan.FromSeconds(1).Ticks) return;
                
                Interlocked.Exchange(ref _lastRefreshTicks, now);
                var ignoreEvents = IgnoreEvents;
                try
                {
                    // Forces the import to run even when the caller has events turned off, then
                    // restores the caller's setting.
                    IgnoreEvents = false;
                    UpdateCookieContainer();
                }
                finally
                {
                    IgnoreEvents = ignoreEvents;
                }
            }
        }
  
        /// <summary>
        /// List of all available domains
        /// </summary>
        public IEnumerable<string> Domains
        {
            get
            {
                lock (_items)
                {
                    // Syncs first, then returns a copy so the caller can enumerate it without
                    // holding the lock.
                    UpdateCookieContainer();
                    return _domains.ToList();
                }
            }
        }



        /// <inheritdoc />
        public IEnumerable<string> GetPairs(string host) => Get(host).Select(i => i.Name + "=" + i.Value).ToList();

        /// <inheritdoc />
        public IEnumerable<ICookieItem> Get(string host)
        {
            lock (_items)
            {
                // Always returns a new list, so callers never share the stored buckets.
                var collection = new List<ICookieItem>();
                UpdateCookieContainer();
                try
                {
                    // Expiry is compared with local time. Expired non-session cookies are left out
                    // here but stay stored and exported.
                    var now = DateTime.Now;
                    // Only the requested host's base-domain bucket is searched. A null host makes
                    // GetBaseDomain throw, which is caught below, so the result is an empty list.
                    var domain = GetBaseDomain(host);
                    if (_items.ContainsKey(domain))
                    {
                        foreach (var cookie in _items[domain])
                        {
                            if (cookie.Expiry >= now || cookie.IsSession)
                            {
                                if (cookie.NormalizedHost.Equals(host, StringComparison.OrdinalIgnoreCase) 
                                    || GetWwwNormalized(cookie.NormalizedHost).Equals(host, StringComparison.OrdinalIgnoreCase)
                                    || cookie.IsDomain && host.EndsWith(cookie.Host))
                                {
                                    collection.Add(cookie);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    _log.Debug(e);
                }
                // Results are ordered by CookieItemComparer before return, so callers see a sorted
                // list and not bucket order.
                collection.Sort(CookieItemComparer.Instance);
                return collection;
            }
        }

        /// <inheritdoc />
        public IEnumerable<string> GetPairs(string host, string path) => Get(host, path).Select(i => i.Name + "=" + i.Value).ToList();

        /// <inheritdoc />
        public IEnumerable<ICookieItem> Get(string host,  string path)
        {
            lock (_items)
            {
                var collection = new List<ICookieItem>();
                UpdateCookieContainer();
                try
                {
                    var now = DateTime.Now;
                    var domain = GetBaseDomain(host);
                    if (_items.ContainsKey(domain))
                    {
                        foreach (var cookie in _items[domain])
                        {
                            var cookiePath = cookie.Path;
                            // One trailing slash is removed: "/account/" becomes "/account", and
                            // "/" becomes "", which the blank test below treats as matching every
                            // path.
                            cookiePath = cookiePath.Length > 0 && cookiePath.Last() == '/' 
                                ? cookiePath.Substring(0, cookiePath.Length -1) 
                                : cookiePath;
                            if (cookie.Expiry >= now || cookie.IsSession)
                            {
                                if (cookie.NormalizedHost.Equals(host, StringComparison.OrdinalIgnoreCase) 
                                    || GetWwwNormalized(cookie.NormalizedHost).Equals(host, StringComparison.OrdinalIgnoreCase)
                                    || cookie.IsDomain && host.EndsWith(cookie.Host))
                                {
                                    // The path test is a case-insensitive prefix test with no
                                    // segment-boundary check; a null request path throws here and
                                    // gives an empty result through the catch.
                                    if (string.IsNullOrWhiteSpace(cookiePath) || path.StartsWith(cookiePath, StringComparison.OrdinalIgnoreCase)) collection.Add(cookie);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    _log.Debug(e);
                }
                collection.Sort(CookieItemComparer.Instance);
                return collection;
            }
        }

        /// <inheritdoc />
        public virtual IEnumerable<string> GetPairs(string host, string path, bool isSecure) => Get(host, path, isSecure).Select(i => i.Name + "=" + i.Value).ToList();

        /// <inheritdoc />
        public virtual IEnumerable<ICookieItem> Get(string host,  string path, bool isSecure)
        {
            lock (_items)
            {
                var collection = new List<ICookieItem>();
                UpdateCookieContainer();
                try
                {
                    var now = DateTime.Now;
                    var domain = GetBaseDomain(host);
                    if (_items.ContainsKey(domain))
                    {
                        foreach (var cookie in _items[domain])
                        {
                            var cookiePath = cookie.Path;
                            cookiePath = cookiePath.Length > 0 && cookiePath.Last() == '/' 
                                ? cookiePath.Substring(0, cookiePath.Length -1) 
                                : cookiePath;
                            // Secure cookies are returned only when isSecure is true; non-secure
                            // cookies are returned either way. The host, expiry and path rules
                            // match the two-argument overload.
                            if (!cookie.IsSecure || isSecure)
                            {
                                if (cookie.Expiry >= now || cookie.IsSession)
                                {
                                    if (cookie.NormalizedHost.Equals(host, StringComparison.OrdinalIgnoreCase) 
                                        || GetWwwNormalized(cookie.NormalizedHost).Equals(host, StringComparison.OrdinalIgnoreCase)
                                        || cookie.IsDomain && host.EndsWith(cookie.Host))
                                    {
                                        if (string.IsNullOrWhiteSpace(cookiePath) || path.StartsWith(cookiePath, StringComparison.OrdinalIgnoreCase)) collection.Add(cookie);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    _log.Debug(e);
                }
                collection.Sort(CookieItemComparer.Instance);
                return collection;
            }
        }



        /// <summary>
        /// Импортировать cookies из файла Netscape (Mozilla) cookies.txt
        /// </summary>
        /// <param name="cookies"></param>
        public void Import(byte[] cookies)
        {
            try
            {
                // Add syncs with the host and exports afterwards; lines that fail to parse are
                // skipped inside Parse, so a partly valid file still imports its good lines.
                Add(Parse(cookies));
            }
            catch (Exception e)
            {
                _log.Debug(e);
            }
        }

        /// <summary>
        /// Экспортировать cookies в файл Netscape (Mozilla) cookies.txt
        /// </summary>
        public byte[] Export()
        {
            try
            {
                // Returns null, not an empty array, when export fails; Add(ICookieContainer) and
                // Remove(ICookieContainer) treat null as nothing to copy.
                return Encoding.UTF8.GetBytes(ExportInternal());
            }
            catch(Exception e)
            {
                _log.Debug(e);
            }
            return null;
        }
        /// <summary>
        /// Экспортировать cookies в файл Netscape (Mozilla) cookies.txt
        /// </summary>
        public string ExportStr()
        {
            try
            {
                // String form of Export, again null on failure.
                return ExportInternal();
            }
            catch(Exception e)
            {
                _log.Debug(e);
            }
            return null;
        }


        /// <summary>
        /// Does not call UpdateCookieContainer, because UpdateCookieInstance uses it to build the
        /// export; pulling from the host here would start the import/export cycle again. Lines
        /// follow dictionary order, then insertion order within each bucket.
        /// </summary>
        protected string ExportInternal()
        {
            lock (_items)
            {
                var sb = new StringBuilder();
                foreach (var pair in _items)
                {
                    foreach (var item in pair.Value)
                    {
                        sb.AppendLine(item.ToString());
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Formats only the given items, with no lock and no filtering; a null sequence gives an
        /// empty string.
        /// </summary>
        protected string ExportInternal(IEnumerable<ICookieItem> items)
        {
            if (items == null) return String.Empty;
            var sb = new StringBuilder();
            foreach (var item in items)
            {
                sb.AppendLine(item.ToString());
            }
            return sb.ToString();
        }

        public IEnumerable<ICookieItem> Parse(byte[] cookiesBytes)
        {
            // Null in gives null out; the Add overloads treat null as no input.
            if (cookiesBytes == null) return null;
            var cookiesStr = Encoding.UTF8.GetString(cookiesBytes);
            // Handles both CRLF and LF endings; blank lines are dropped.
            var lines = cookiesStr.Split(new string[] {"\r\n", "\n"}, StringSplitOptions.RemoveEmptyEntries);
            var collection = new List<ICookieItem>();
            foreach (var line in lines)
            {
                if (!string.IsNullOrWhiteSpace(line))
                {
                    try
                    {
                        // Expected tab-separated columns: 0 host, 1 subdomain flag, 2 path, 3
                        // secure, 4 expiry, 5 name, 6 value, with optional 7 http-only, 8 session,
                        // 9 SameSite, 10 priority. A line with fewer than seven columns, such as a
                        // plain "#" comment line, throws on indexing and is skipped by the catch.
                        var split = line.Split('\t');
                        // Convert.ToBoolean accepts only "true" or "false" in any case, so "TRUE"
                        // parses, while "1" or "0" throws and the whole line is skipped.
                        var subdomains = Convert.ToBoolean(split[1]);
                        var secure = Convert.ToBoolean(split[3]);
                        var isSession = false;
                        var isHttpOnlyFromPlugin = false;

                        if (split.Length > 7)
                            isHttpOnlyFromPlugin = Convert.ToBoolean(split[7]);
                        if (split.Length > 8)
                            isSession = Convert.ToBoolean(split[8]);

                        DateTime expiry;
                        // A blank expiry gives DateTime.MinValue. Otherwise the column is tried as
                        // an invariant-culture date string first and then as a number converted
                        // through TimeUtils; if both fail it also falls back to MinValue.
                        if (string.IsNullOrWhiteSpace(split[4])) expiry = DateTime.MinValue;
                        else if (!DateTime.TryParse(split[4], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out expiry))
                        {
                            try { expiry = TimeUtils.FromSecondsSinceEpoch(TimeUtils.NormalizeToUnixSeconds(Convert.ToDouble(split[4], System.Globalization.CultureInfo.InvariantCulture))); }
                            catch { expiry = DateTime.MinValue; }
                        }

                        var host = split[0];
                        // A "#HttpOnly_" host prefix is removed and forces HttpOnly on, overriding
                        // column 7.
                        if (host.StartsWith("#HttpOnly_", StringComparison.OrdinalIgnoreCase))
                        {
                            host = host.Substring("#HttpOnly_".Length);
                            isHttpOnlyFromPlugin = true;
                        }

                        string sameSite = "Unspecified";
                        if (split.Length > 9) sameSite = split[9];
                        string priority = "Medium";
                        if (split.Length > 10) priority = split[10];

                        // IsDomain comes from column 1 as written, unlike Create, which derives it
                        // from a leading dot on the host.
                        collection.Add(new CookieItem(
                            host,
                            split[2],
                            split[5],
                            split[6],
                            expiry,
                            subdomains,
                            secure,
                            isHttpOnlyFromPlugin,
                            isSession,
                            sameSite,
                            priority
                        ));
                    }
                    catch (Exception e)
                    {
                        _log.Debug(e);
                    }
                }
            }
            return collection;
        }

        public IEnumerable<ICookieItem> ParseHeaders(IEnumerable<string> headers, string url)
        {
            var collection = new List<ICookieItem>();
            try
            {
                var now = DateTime.Now;
                // A null header sequence throws here and is caught by the outer handler, giving an
                // empty list. Any exception outside the per-attribute tries ends the loop, and
                // cookies collected so far are returned.
                foreach (var header in headers)
                {
                    var match = SetCookieHeaderRegex.Match(header);
                    if(match.Success)
                    {
                        var domain = String.Empty;
                        var path = "/";
                        var name = String.Empty;
                        var value = String.Empty;
                        DateTime expiry = DateTime.MinValue;
                        var secure = false;
                        var httpOnly = false;
                        string sameSite = "Unspecified";
                        string priority = "Medium";


                        // Attributes are split on ';' and trimmed; the first segment must be
                        // name=value.
                        var arr = match.Value.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
                        if (arr.Count > 0)
                        {
                            // Splits at the first '=' only, so "sid=a=b" gives name "sid" and
                            // value "a=b". A first segment without '=' drops the whole header.
                            var splits = arr[0].Split(new[] { "=" }, 2, StringSplitOptions.None);
                            if (splits.Length == 2)
                            {
                                name = splits[0];
                                value = splits[1];
                                // Max-Age wins over Expires in either order: an Expires seen after
                                // Max-Age is skipped, and a Max-Age seen after Expires overwrites
                                // it.
                                var hasSetMaxAge = false;
                                for (var i = 1; i < arr.Count; i++)
                                {
                                    var arg = arr[i];
                                    if (arg.StartsWith("Expires=", StringComparison.OrdinalIgnoreCase))
                                    {
                                        if (hasSetMaxAge) continue;
                                        try
                                        {
                                            // An Expires value that fails to parse is logged at
                                            // Trace and ignored, and expiry keeps its earlier
                                            // value.
                                            expiry = DateTime.Parse(arg.Substring("Expires=".Length), System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch (Exception e)
                                        {
                                            _log.Trace(e, "Error parse Expires in CookieContainer.ParseHeaders. " + header);
                                            continue;
                                        }
                                    }
                                    if (arg.StartsWith("Max-Age=", StringComparison.OrdinalIgnoreCase))
                                    {
                                        hasSetMaxAge = true;
                                        try
                                        {
                                            var seconds = Convert.ToInt32(arg.Substring("Max-Age=".Length));
                                            // Zero or negative Max-Age sets expiry one second in
                                            // the past, so the cookie is stored but already
                                            // expired and the Get methods leave it out.
                                            // Max-Age=3600 gives now plus one hour.
                                            if (seconds <= 0) { expiry = now.AddSeconds(-1); continue; }
                                            expiry = now.AddSeconds(seconds);
                                        }
                                        catch (Exception e)
                                        {
                                            _log.Trace(e, "Error parse Max-Age in CookieContainer.ParseHeader. " + header);
                                            continue;
                                        }
                                    }
                                    // These prefix tests are not exclusive and are checked for
                                    // every attribute; Domain and Path are kept raw here and
                                    // normalized by CheckDomain and CheckPath.
                                    if (arg.StartsWith("Domain=", StringComparison.OrdinalIgnoreCase)) domain = arg.Substring("Domain=".Length);
                                    if (arg.StartsWith("Path=", StringComparison.OrdinalIgnoreCase)) path = arg.Substring("Path=".Length);
                                    if (arg.StartsWith("Secure", StringComparison.OrdinalIgnoreCase)) secure = true;
                                    if (arg.StartsWith("HttpOnly", StringComparison.OrdinalIgnoreCase)) httpOnly = true;
                                    if (arg.StartsWith("SameSite=", StringComparison.OrdinalIgnoreCase)) sameSite = arg.Substring("SameSite=".Length);
                                    if (arg.StartsWith("Priority=", StringComparison.OrdinalIgnoreCase)) priority = arg.Substring("Priority=".Length);
                                }


                                Uri u = null;
                                try
                                {
                                    try
                                    {
                                        u = new Uri(url);
                                    }
                                    catch
                                    {
                                        if (!url.StartsWith("http", StringComparison.OrdinalIgnoreCase)) url = ("http://" + url);
                                        u = new Uri(url);
                                    }
                                } 
                                catch { }
                                // Order matters: CheckDomain may add a leading dot to domain, and
                                // CheckPrefixes relies on that dot to reject "__Host-" cookies
                                // that set Domain.
                                if (!CheckDomain(u, ref domain))
                                    _log.Trace("Check domain fail! url = " + url + formatHeaderForMsg());
                                else if (!CheckPath(u, ref path))
                                    _log.Trace("Check path fail! url = " + url + formatHeaderForMsg());
                                else if (!CheckPrefixes(u, name, domain, path, secure))
                                    _log.Trace("Check prefixes fail! url = " + url + formatHeaderForMsg());
                                else collection.Add(new CookieItem(domain, path, name, value, expiry, !string.IsNullOrWhiteSpace(domain) && domain[0] == '.', secure, httpOnly, expiry == DateTime.MinValue, sameSite, priority));
                            }
                        }
                    }
                    // Declared inside the loop so it reads the header of the current iteration.
                    string formatHeaderForMsg()
                    {
                        // ReSharper disable once AccessToModifiedClosure
                        return " header = " + header;
                    }
                }

            }
            catch(Exception e)
            {
                _log.Debug(e);
            }
            return collection;
        }


        #region VALIDATION

        /// <summary>
        /// Null or blank names pass; any other name fails if it contains a character from
        /// _illegalNameCharacters.
        /// </summary>
        protected static bool CheckName(string name)
        {
            if (String.IsNullOrWhiteSpace(name)) return true;
            return !name.Intersect(_illegalNameCharacters).Any();
        }

        /// <summary>
        /// Values that did not come from HTTP always pass; HTTP values fail if they contain a
        /// character from _illegalValueCharacters.
        /// </summary>
        protected static bool CheckValue(string value, bool fromHttp)
        {
            if (!fromHttp) return true;
            if (String.IsNullOrWhiteSpace(value)) return true;
            return !value.Intersect(_illegalValueCharacters).Any();
        }

        protected static bool CheckDomain(Uri uri, ref string host)
        {
            try
            {
                var uriHost = uri.Host.ToLowerInvariant();
                // exactHostOnly is the cached RequireHostMatch flag, which is true for IP literals
                // and single-label hosts such as "localhost".
                var uriDomain = GetBaseDomain(uriHost, out var exactHostOnly);
                if (!string.IsNullOrWhiteSpace(host))
                {
                    // One leading dot is removed before comparing; a lone "." is left as it is.
                    if (host.Length > 1 && host.StartsWith(".")) host = host.Substring(1);
                    host = host.ToLowerInvariant();

                    // For IP or single-label request hosts, Domain must equal the request host
                    // exactly, and the result keeps no dot, so the cookie stays host-only.
                    if (exactHostOnly)
                        return uriHost.Equals(host, StringComparison.OrdinalIgnoreCase);

                    // Both CheckSubDomain tests must pass: the Domain value against the request's
                    // base domain, and the request host against the Domain value.
                    if (host.CheckSubDomain(uriDomain) && uriHost.CheckSubDomain(host))
                    {
                        // Leading dot marks the cookie as a domain cookie (IsDomain = true).
                        host = "." + host;
                        return true;
                    }
                    return false;
                }
                host = uriHost;
                return true;
            }
            catch(Exception e)
            {
                _log.Trace(e, "Error in CheckDomain");
            }
            return false;
        }

        protected static bool CheckPath(Uri uri, ref string path)
        {
            try
            {
                // A missing path, or one not starting with "/", defaults to the request path up to
                // and including its last slash: "/a/b/page.html" gives "/a/b/", and "/" stays "/".
                if (string.IsNullOrWhiteSpace(path) || !path.StartsWith("/"))
                {
                    path = uri.AbsolutePath;
                    if (string.IsNullOrWhiteSpace(path)) path = "/";
                    else
                    {
                        var index = path.LastIndexOf('/');
                        if (index >= 0) path = path.Substring(0, index + 1);
                    }
                }
                // A tab is rejected because the export format separates columns with tabs, and
                // Parse would then split the line wrongly.
                if (path.Contains('\t')) return false;
                return true;
            }
            catch(Exception e)
            {
                _log.Trace(e, "Error in CheckPath");
            }
            return false;
        }

        /// <summary>
        /// https://www.chromium.org/updates/same-site/faq#what-are-cookie-prefixes
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="name"></param>
        /// <param name="host"></param>
        /// <param name="path"></param>
        /// <param name="isSecure"></param>
        /// <returns></returns>
        protected static bool CheckPrefixes(Uri uri, string name, string host, string path, bool isSecure)
        {
            try
            {
                // Prefixes are compared case-insensitively. A name with neither prefix always
                // passes; a null name or uri throws, which is caught and gives false.
                var isHttpsUri = uri.Scheme.Equals("https", StringComparison.OrdinalIgnoreCase);
                var securePrefix = name.StartsWith("__Secure-", StringComparison.OrdinalIgnoreCase);
                var hostPrefix = name.StartsWith("__Host-", StringComparison.OrdinalIgnoreCase);
                if (!securePrefix && !hostPrefix) return true;
                // Either prefix requires both an https request and the Secure attribute. For
                // example, "__Secure-id" set over http, or without Secure, is rejected.
                if (!isHttpsUri || !isSecure) return false;
                if (hostPrefix)
                {
                    // The "__Host-" prefix declares that a cookie should be treated as "host cookie".
                    // Such cookies must not have the "Domain" attribute and must specify "/" for the "Path" attribute.
                    // Leading dot denotes domain cookie
                    if (host.StartsWith(".") || !path.Equals("/")) return false;
                }
                return true;
            }
            catch(Exception e)
            {
                _log.Trace(e, "Error in CheckPath");
            }
            return false;
        }

        /// <summary>
        /// Decides whether a cookie should be removed when <see cref="Clear(string)"/>
        /// removes the domain <paramref name="removedHost"/>.
        /// <para>
        /// A cookie matches only when its normalized host or its host equals the removed
        /// host, so removing "example.org" does not delete cookies belonging to
        /// "a.example.org" or "b.example.org".
        /// </para>
        /// </summary>
        private static bool DomainMatchesRemovedHost(ICookieItem item, string removedHost)
        {
            // A null item or an empty host never matches. Otherwise NormalizedHost or Host must
            // equal the removed host, ignoring case.
            if (item == null || string.IsNullOrEmpty(removedHost)) return false;

            return string.Equals(item.NormalizedHost, removedHost, StringComparison.OrdinalIgnoreCase)
                || string.Equals(item.Host, removedHost, StringComparison.OrdinalIgnoreCase);
        }

        protected static string GetWwwNormalized(string host)
        {
            if (host.StartsWith("www.")) return host;
            return "www." + host;
        }

        protected static string UnescapeXmlSymbols(string text)
        {
            if (String.IsNullOrWhiteSpace(text)) return text;
            // Null or blank text is returned unchanged; otherwise the five entities are replaced
            // in this order, with "&amp;" first.
            return text.Replace("&amp;", "&")
                .Replace("&apos;", "'")
                .Replace("&quot;", "\"")
                .Replace("&lt;", "<")
                .Replace("&gt;", ">");
        }


        /// <summary>
        /// Получить базовый домен по адресу
        /// </summary>
        public static string GetBaseDomain(string host)
        {
            // The cache is keyed by the exact host string, so "Example.com" and "example.com" are
            // computed and stored separately even though they give the same result. A null host
            // makes ConcurrentDictionary throw ArgumentNullException; GetOrAdd may run the factory
            // more than once under contention, which is harmless because the result is
            // deterministic.
            return _cacheDomains.GetOrAdd(host, h => new CachedDomain { Domain = GetBaseDomainInternal(h, out var strictDomain), RequireHostMatch = strictDomain }).Domain;
        }

        protected static string GetBaseDomain(string host, out bool requireHostMatch)
        {
            // Same cache as the overload above, but it also returns the host-match flag that
            // CheckDomain needs.
            var cached = _cacheDomains.GetOrAdd(host, h => new CachedDomain { Domain = GetBaseDomainInternal(h, out var strictDomain), RequireHostMatch = strictDomain });
            requireHostMatch = cached.RequireHostMatch;
            return cached.Domain;
        }

        private static string GetBaseDomainInternal(string host, out bool requireHostMatch)
        {
            // Starts true, so the early returns for blank hosts, IP addresses and single-label
            // hosts all report that an exact host match is required.
            requireHostMatch = true;
            if (string.IsNullOrWhiteSpace(host)) return string.Empty;
            // One trailing dot is removed before matching and added back to the result, so
            // "example.com." gives "example.com.".
            var endDot = (host.LastOrDefault() == '.');
            if (endDot) host = host.Substring(0, host.Length - 1);
            if (string.IsNullOrWhiteSpace(host) || host == "." || host.LastOrDefault() == '.') return string.Empty;
            // IP literals are returned unchanged, in their original case, as their own base
            // domain.
            if (System.Net.IPAddress.TryParse(host, out var ip)) return host;
            if (host.All(x => x != '.')) return host;
            host = host.ToLowerInvariant();

            var hostLabels = SplitLabels(host);
            var tld = "";
            for (var i = 0; i < AllTldPatterns.Length; i++)
            {
                var pattern = AllTldPatterns[i];
                // Only patterns longer in characters than the current best are tried, so the
                // longest matching pattern wins and, among equal lengths, the first one found is
                // kept.
                if (pattern.Length <= tld.Length) continue;
                if (MatchesTail(hostLabels, AllTldLabels[i])) tld = pattern;
            }

            if ((string.IsNullOrWhiteSpace(tld))) tld = host.Split('.').LastOrDefault();
            if (string.IsNullOrWhiteSpace(tld)) return host;

            var tldArr = tld.Split('.');
            // Keeps the suffix plus one more label. If the longest match is "co.uk", then p is 3
            // and "shop.example.co.uk" gives "example.co.uk".
            var p = tldArr.Length + 1;
            var arr = host.Split('.');
            tld = "";
            for (var i = arr.Length - p; i < arr.Length; i++)
            {
                if (tld.Length > 0) tld += ".";
                tld += arr[i];
            }

            // This point is reached only for hosts that contain a dot, so arr has at least two
            // entries and the flag ends false; a true value comes only from the early returns
            // above.
            requireHostMatch = (arr.Length == 1);

            if (endDot) tld += ".";
            return tld.ToLowerInvariant();
        }

        #endregion


        #region EVENTS

        /// <summary>
        /// Handlers run synchronously on the calling thread, often while the _items lock is held,
        /// so a handler that calls back into the container on the same thread re-enters the lock,
        /// while another thread blocks until it is released.
        /// </summary>
        protected virtual void OnImportCookie(CookieContainerEventArgs e)
        {
            if (IgnoreEvents) return;
            ImportCookie?.Invoke(this, e);
        }

        /// <summary>
        /// Does nothing while IgnoreEvents is set, which is how nested operations stop the export
        /// from reaching the host.
        /// </summary>
        protected virtual void OnExportCookie(CookieContainerEventArgs e)
        {
            if (IgnoreEvents) return;
            ExportCookie?.Invoke(this, e);
        }

        /// <summary>
        /// The argument is the filter passed to Clear(string), or an empty string for a full clear.
        /// </summary>
        protected virtual void OnClearCookie(string doaminFilter)
        {
            if (IgnoreEvents) return;
            ClearCookie?.Invoke(doaminFilter);
        }

        /// <summary>
        /// Does nothing while IgnoreEvents is set; Remove(ICookieContainer) relies on this to
        /// suppress the inner event and send its own.
        /// </summary>
        protected virtual void OnRemoveCookie(CookieContainerEventArgs e)
        {
            if (IgnoreEvents) return;
            RemoveCookie?.Invoke(this, e);
        }
        #endregion
    }
}
