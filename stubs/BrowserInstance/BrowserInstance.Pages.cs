// Stand-in for the browser engine: pages are loaded (file, http, about:blank), parsed by HtmlAgilityPack and kept with their frames;
// elements, documents and tabs are known by their zp_id. There is no layout: nothing here has a size or a place on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using HtmlAgilityPack;

namespace CyneRex.Stubs.BrowserInstance
{
    public sealed partial class BrowserInstance
    {
        private const string None = "-1";

        private static readonly HashSet<string> BlockTags = new HashSet<string>
        {
            "br", "p", "div", "li", "ul", "ol", "tr", "td", "th", "table", "h1", "h2", "h3", "h4", "h5", "h6",
            "section", "article", "header", "footer", "form", "option", "title", "body", "hr", "pre", "blockquote"
        };

        internal sealed class TabState
        {
            public int Id;
            public PageDocument Main;
            public bool Busy;
            public bool NavigateError;
            public int NavigateTimeout = 60;
            public int Generation;
            public HtmlNode Focused;
            public readonly Stack<Uri> History = new Stack<Uri>();
        }

        internal sealed class PageDocument
        {
            public int Id;
            public TabState Tab;
            public HtmlDocument Html;
            public Uri Url;
            public string Referrer;
            public PageDocument Parent;
            public HtmlNode Frame;
            public readonly List<PageDocument> Frames = new List<PageDocument>();
            public PageScript Script;
        }

        private readonly Dictionary<int, TabState> _tabs = new Dictionary<int, TabState>();
        private readonly Dictionary<int, PageDocument> _documents = new Dictionary<int, PageDocument>();
        private readonly Dictionary<HtmlDocument, PageDocument> _documentsByHtml = new Dictionary<HtmlDocument, PageDocument>();
        private readonly Dictionary<int, HtmlNode> _elements = new Dictionary<int, HtmlNode>();
        private readonly Dictionary<HtmlNode, int> _elementIds = new Dictionary<HtmlNode, int>();
        private int _nextId;
        private int _activeTab;

        static BrowserInstance()
        {
            // options and forms hold their children, as in a browser
            HtmlNode.ElementsFlags.Remove("option");
            HtmlNode.ElementsFlags.Remove("form");
        }

        private void RegisterPageCommands()
        {
            _commands["Instance_ActiveTab"] = r => Id(_activeTab);
            _commands["Instance_BrowserType"] = r => "Chromium";

            _commands["Tab_URL"] = r => TabOf(r).Main.Url.AbsoluteUri;
            _commands["Tab_Title"] = r => Text(TabOf(r).Main.Html.DocumentNode.SelectSingleNode("//title"));
            _commands["Tab_Domain"] = r => TabOf(r).Main.Url.Host;
            _commands["Tab_MainDomain"] = r => MainDomain(TabOf(r).Main.Url);
            _commands["Tab_IsBusy"] = r => Bool(TabOf(r).Busy);
            _commands["Tab_IsInteractive"] = r => Bool(!TabOf(r).Busy);
            _commands["Tab_IsPreComplete"] = r => Bool(!TabOf(r).Busy);
            _commands["Tab_IsNull"] = r => Bool(false);
            _commands["Tab_NavigateErrorDetected"] = r => Bool(TabOf(r).NavigateError);
            _commands["Tab_NavigateTimeout_Get"] = r => Id(TabOf(r).NavigateTimeout);
            _commands["Tab_NavigateTimeout_Set"] = r => { TabOf(r).NavigateTimeout = r.Int("value"); return string.Empty; };
            _commands["Tab_Navigate"] = r => Navigate(TabOf(r), Resolve(TabOf(r).Main.Url, r["url"]), r["referrer"], true);
            _commands["Tab_GoBack"] = r =>
            {
                var tab = TabOf(r);
                return tab.History.Count == 0 ? string.Empty : Navigate(tab, tab.History.Pop(), string.Empty, false);
            };
            _commands["Tab_Stop"] = r => { var tab = TabOf(r); tab.Generation++; tab.Busy = false; return string.Empty; };
            _commands["Tab_DomText"] = r => TabOf(r).Main.Html.DocumentNode.OuterHtml;
            _commands["Tab_GetSourceText"] = r => TabOf(r).Main.Html.DocumentNode.OuterHtml;
            _commands["Tab_SetSourceText"] = r => { Show(TabOf(r), Parse(TabOf(r).Main.Url, r["value"], TabOf(r).Main.Referrer, 0)); return string.Empty; };
            _commands["Tab_PageText"] = r => Text(Body(TabOf(r).Main));
            _commands["Tab_MainDocument"] = r => Id(TabOf(r).Main.Id);
            _commands["Tab_MainBody"] = r => ElementId(Body(TabOf(r).Main));
            _commands["Tab_AllDocuments"] = r => Ids(AllDocuments(TabOf(r).Main).Select(d => d.Id));
            _commands["Tab_GetDocumentByAddress"] = r =>
            {
                var documents = AllDocuments(TabOf(r).Main).ToList();
                var index = r.Int("docAddress", -1);
                return index >= 0 && index < documents.Count ? Id(documents[index].Id) : None;
            };
            _commands["Tab_Activate"] = r => { _activeTab = TabOf(r).Id; return string.Empty; };
            _commands["Tab_Close"] = r =>
            {
                _tabs.Remove(TabOf(r).Id);
                if (_tabs.Count == 0)
                    NewTab();
                _activeTab = _tabs.ContainsKey(_activeTab) ? _activeTab : _tabs.Keys.First();
                return string.Empty;
            };
            _commands["Tab_KeyEvent"] = r => KeyEvent(TabOf(r), r["key"], r["keyEvent"]);

            _commands["Doc_URL"] = r => DocOf(r).Url.AbsoluteUri;
            _commands["Doc_Domain"] = r => DocOf(r).Url.Host;
            _commands["Doc_MainDomain"] = r => MainDomain(DocOf(r).Url);
            _commands["Doc_Referrer"] = r => DocOf(r).Referrer;
            _commands["Doc_ReadyState"] = r => DocOf(r).Tab.Busy ? "loading" : "complete";
            _commands["Doc_IsNull"] = r => Bool(false);
            _commands["Doc_Body"] = r => ElementId(Body(DocOf(r)));
            _commands["Doc_Head"] = r => ElementId(DocOf(r).Html.DocumentNode.SelectSingleNode("//head"));
            _commands["Doc_FirstChild"] = r => ElementId(Elements(DocOf(r).Html.DocumentNode.ChildNodes).FirstOrDefault());
            _commands["Doc_Forms"] = r => ElementIds(Descendants(DocOf(r).Html.DocumentNode).Where(n => n.Name == "form"));
            _commands["Doc_MainForm"] = r => ElementId(Descendants(DocOf(r).Html.DocumentNode).FirstOrDefault(n => n.Name == "form"));
            _commands["Doc_ParentTab"] = r => Id(DocOf(r).Tab.Id);
            _commands["Doc_ParentDocument"] = r => DocOf(r).Parent == null ? None : Id(DocOf(r).Parent.Id);
            _commands["Doc_GetFrames"] = r => Ids((r.Flag("recursive") ? AllDocuments(DocOf(r)).Skip(1) : DocOf(r).Frames).Select(d => d.Id));
            _commands["Doc_GetPageText"] = r => string.Join(" ", (r.Flag("recursive") ? AllDocuments(DocOf(r)) : new[] { DocOf(r) }).Select(d => Text(Body(d))));
            _commands["Doc_GetDomText"] = r => string.Join(LineEnd, (r.Flag("recursive") ? AllDocuments(DocOf(r)) : new[] { DocOf(r) }).Select(d => d.Html.DocumentNode.OuterHtml));
            _commands["Doc_EvaluateScript"] = r => ScriptOf(DocOf(r)).Evaluate(r["script"]);
            _commands["Doc_RemoveElement"] = r => { ElementOf(r, "element").Remove(); return string.Empty; };

            RegisterSearch("Tab_FindElement", "Tab_FindElements", r => TabOf(r).Main.Html.DocumentNode);
            RegisterSearch("Doc_FindElement", "Doc_FindElements", r => DocOf(r).Html.DocumentNode);
            RegisterSearch("HE_FindChild", "HE_FindChildren", r => ElementOf(r));
            _commands["Tab_QuerySelector"] = r => One(Select(TabOf(r).Main.Html.DocumentNode, r["selector"]), r);
            _commands["Tab_QuerySelectorAll"] = r => ElementIds(Select(TabOf(r).Main.Html.DocumentNode, r["selector"]));
            _commands["Doc_QuerySelector"] = r => One(Select(DocOf(r).Html.DocumentNode, r["selector"]), r);
            _commands["Doc_QuerySelectorAll"] = r => ElementIds(Select(DocOf(r).Html.DocumentNode, r["selector"]));

            _commands["HE_IsNull"] = r => Bool(false);
            _commands["HE_OuterHtml"] = r => ElementOf(r).OuterHtml;
            _commands["HE_InnerHtml"] = r => ElementOf(r).InnerHtml;
            _commands["HE_InnerText"] = r => Text(ElementOf(r));
            _commands["HE_TagName"] = r => ElementOf(r).Name;
            _commands["HE_FullTagName"] = r => FullTagName(ElementOf(r));
            _commands["HE_Name"] = r => ElementOf(r).GetAttributeValue("name", string.Empty);
            _commands["HE_Id"] = r => ElementOf(r).GetAttributeValue("id", string.Empty);
            _commands["HE_GetAttribute"] = r => GetAttribute(ElementOf(r), r["attrName"]);
            _commands["HE_HasAttribute"] = r => Bool(ElementOf(r).Attributes[r["attrName"]] != null);
            _commands["HE_SetAttribute"] = r => { SetAttribute(ElementOf(r), r["attrName"], r["attrValue"]); return string.Empty; };
            _commands["HE_RemoveAttribute"] = r => { ElementOf(r).Attributes.Remove(r["attrName"]); return string.Empty; };
            _commands["HE_GetValue"] = r => GetValue(ElementOf(r));
            _commands["HE_SetValue"] = r => { SetValue(ElementOf(r), r.Flag("append") ? GetValue(ElementOf(r)) + r["value"] : r["value"]); return string.Empty; };
            _commands["HE_Focus"] = r => { Focus(ElementOf(r)); return string.Empty; };
            _commands["HE_Click"] = r => Click(ElementOf(r));
            _commands["HE_RizeEvent"] = r =>
            {
                var eventName = r["eventName"].StartsWith("on", StringComparison.OrdinalIgnoreCase) ? r["eventName"].Substring(2) : r["eventName"];
                return eventName == "click" ? Click(ElementOf(r)) : RunHandler(ElementOf(r), "on" + eventName);
            };
            _commands["HE_ParentElement"] = r => ElementId(ElementOf(r).ParentNode?.NodeType == HtmlNodeType.Element ? ElementOf(r).ParentNode : null);
            _commands["HE_ParentForm"] = r => ElementId(ElementOf(r).Ancestors("form").FirstOrDefault());
            _commands["HE_ParentBody"] = r => ElementId(Body(PageOf(ElementOf(r))));
            _commands["HE_ParentDocument"] = r => Id(PageOf(ElementOf(r)).Id);
            _commands["HE_ParentTab"] = r => Id(PageOf(ElementOf(r)).Tab.Id);
            _commands["HE_ContentWindow"] = r =>
            {
                var node = ElementOf(r);
                var frame = PageOf(node).Frames.FirstOrDefault(d => d.Frame == node);
                return frame == null ? None : Id(frame.Id);
            };
            _commands["HE_FirstChild"] = r => ElementId(Elements(ElementOf(r).ChildNodes).FirstOrDefault());
            _commands["HE_LastChild"] = r => ElementId(Elements(ElementOf(r).ChildNodes).LastOrDefault());
            _commands["HE_NextSibling"] = r => ElementId(Elements(ElementOf(r).ParentNode.ChildNodes).SkipWhile(n => n != ElementOf(r)).Skip(1).FirstOrDefault());
            _commands["HE_PreviousSibling"] = r => ElementId(Elements(ElementOf(r).ParentNode.ChildNodes).TakeWhile(n => n != ElementOf(r)).LastOrDefault());
            _commands["HE_GetChildren"] = r => ElementIds(r.Flag("recursive") ? Descendants(ElementOf(r)) : Elements(ElementOf(r).ChildNodes));
            _commands["HE_RemoveChild"] = r => { ElementOf(r, "child").Remove(); return string.Empty; };

            _commands["EC_AttributesToString"] = r => AttributesToString(r, LineEnd);
            _commands["EC_AttributesToString_WhisDelemiter"] = r => AttributesToString(r, r["delemiter"]);
        }

        private void NewTab()
        {
            var tab = new TabState { Id = ++_nextId };
            _tabs[tab.Id] = tab;
            _activeTab = tab.Id;
            Show(tab, Parse(new Uri("about:blank"), "<html><head></head><body></body></html>", string.Empty, 0));
        }

        private static string Id(int id) => id.ToString(CultureInfo.InvariantCulture);

        private TabState TabOf(Request r) =>
            _tabs.TryGetValue(r.Int("zp_id", -1), out var tab) ? tab : throw new KeyNotFoundException("No tab " + r["zp_id"]);

        private PageDocument DocOf(Request r) =>
            _documents.TryGetValue(r.Int("zp_id", -1), out var document) ? document : throw new KeyNotFoundException("No document " + r["zp_id"]);

        private HtmlNode ElementOf(Request r, string name = "zp_id") =>
            _elements.TryGetValue(r.Int(name, -1), out var node) ? node : throw new KeyNotFoundException("No element " + r[name]);

        private PageDocument PageOf(HtmlNode node) => _documentsByHtml[node.OwnerDocument];

        private PageScript ScriptOf(PageDocument document) => document.Script ?? (document.Script = new PageScript(this, document));

        private string ElementId(HtmlNode node)
        {
            if (node == null)
                return None;
            if (!_elementIds.TryGetValue(node, out var id))
            {
                id = ++_nextId;
                _elementIds[node] = id;
                _elements[id] = node;
            }
            return Id(id);
        }

        private string ElementIds(IEnumerable<HtmlNode> nodes) => string.Join(":", nodes.Select(ElementId));

        private string One(IEnumerable<HtmlNode> nodes, Request r) => ElementId(nodes.Skip(r.Int("number")).FirstOrDefault());

        private static IEnumerable<HtmlNode> Elements(IEnumerable<HtmlNode> nodes) => nodes.Where(n => n.NodeType == HtmlNodeType.Element);

        private static IEnumerable<HtmlNode> Descendants(HtmlNode node) => Elements(node.Descendants());

        private static HtmlNode Body(PageDocument document) => document.Html.DocumentNode.SelectSingleNode("//body");

        private static IEnumerable<PageDocument> AllDocuments(PageDocument document) =>
            new[] { document }.Concat(document.Frames.SelectMany(AllDocuments));

        private static string MainDomain(Uri url)
        {
            var labels = url.Host.Split('.');
            return string.Join(".", labels.Skip(Math.Max(0, labels.Length - 2)));
        }

        #region Search

        private void RegisterSearch(string one, string many, Func<Request, HtmlNode> root)
        {
            var kinds = new Dictionary<string, Func<HtmlNode, Request, IEnumerable<HtmlNode>>>
            {
                ["Id"] = (n, r) => Descendants(n).Where(e => e.GetAttributeValue("id", null) == r["id"]),
                ["Name"] = (n, r) => Descendants(n).Where(e => e.GetAttributeValue("name", null) == r["name"]),
                ["Tag"] = (n, r) => Descendants(n).Where(e => HasTag(e, r["tag"])),
                ["Tags"] = (n, r) => Descendants(n).Where(e => HasTag(e, r["tags"])),
                ["Attribute"] = (n, r) => Descendants(n).Where(e => HasTag(e, r["tags"]) && Matches(GetAttribute(e, r["attrName"]), r["attrValue"], r["searchKind"])),
                ["XPath"] = (n, r) => Elements((IEnumerable<HtmlNode>)n.SelectNodes(r["xpath"]) ?? new HtmlNode[0]),
            };
            foreach (var kind in kinds)
            {
                if (kind.Key != "Tags")
                    _commands[one + "By" + kind.Key] = r => One(kind.Value(root(r), r), r);
                if (kind.Key != "Tag")
                    _commands[many + "By" + kind.Key] = r => ElementIds(kind.Value(root(r), r));
            }
        }

        private static IEnumerable<HtmlNode> Select(HtmlNode root, string selector) =>
            Elements((IEnumerable<HtmlNode>)root.SelectNodes(CssSelector.ToXPath(selector)) ?? new HtmlNode[0]);

        /// <summary>
        /// Tags as the command center names them: "a;img", "input:text", "*" or empty for any.
        /// </summary>
        private static bool HasTag(HtmlNode node, string tags)
        {
            if (string.IsNullOrEmpty(tags) || tags == "*")
                return true;
            return tags.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Any(tag =>
            {
                var parts = tag.Trim().Split(':');
                return node.Name == parts[0].ToLowerInvariant()
                    && (parts.Length == 1 || string.Equals(node.GetAttributeValue("type", "text"), parts[1], StringComparison.OrdinalIgnoreCase));
            });
        }

        /// <summary>
        /// searchKind "text": the whole value; "notext": a part of it; "regexp": a regular expression.
        /// </summary>
        private static bool Matches(string actual, string expected, string searchKind)
        {
            switch (searchKind)
            {
                case "notext": return actual.Contains(expected);
                case "regexp": return Regex.IsMatch(actual, expected);
                default: return actual == expected;
            }
        }

        #endregion

        #region Elements

        private static string FullTagName(HtmlNode node) =>
            node.Name == "input" ? "input:" + node.GetAttributeValue("type", "text").ToLowerInvariant() : node.Name;

        /// <summary>
        /// An attribute, or the pseudo-attributes innertext, innerhtml and outerhtml.
        /// </summary>
        internal static string GetAttribute(HtmlNode node, string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "innertext": return Text(node);
                case "innerhtml": return node.InnerHtml;
                case "outerhtml": return node.OuterHtml;
                default: return HtmlEntity.DeEntitize(node.GetAttributeValue(name, string.Empty));
            }
        }

        internal static void SetAttribute(HtmlNode node, string name, string value)
        {
            switch (name.ToLowerInvariant())
            {
                case "innertext": node.InnerHtml = WebUtility.HtmlEncode(value); break;
                case "innerhtml": node.InnerHtml = value; break;
                default: node.SetAttributeValue(name, value); break;
            }
        }

        internal static string GetValue(HtmlNode node)
        {
            switch (node.Name)
            {
                case "textarea":
                    return HtmlEntity.DeEntitize(node.InnerText);
                case "select":
                    var options = node.Descendants("option").ToList();
                    var selected = options.FirstOrDefault(o => o.Attributes["selected"] != null) ?? options.FirstOrDefault();
                    return selected == null ? string.Empty : HtmlEntity.DeEntitize(selected.GetAttributeValue("value", null) ?? Text(selected));
                default:
                    return HtmlEntity.DeEntitize(node.GetAttributeValue("value", string.Empty));
            }
        }

        internal static void SetValue(HtmlNode node, string value)
        {
            switch (node.Name)
            {
                case "textarea":
                    node.InnerHtml = WebUtility.HtmlEncode(value);
                    break;
                case "select":
                    foreach (var option in node.Descendants("option"))
                    {
                        option.Attributes.Remove("selected");
                        if ((option.GetAttributeValue("value", null) ?? Text(option)) == value || Text(option) == value)
                            option.SetAttributeValue("selected", "selected");
                    }
                    break;
                default:
                    node.SetAttributeValue("value", value);
                    break;
            }
        }

        private void Focus(HtmlNode node) => PageOf(node).Tab.Focused = node;

        /// <summary>
        /// Runs the element's onclick, toggles a checkbox or radio button, and follows a link.
        /// </summary>
        internal string Click(HtmlNode node)
        {
            var page = PageOf(node);
            Focus(node);
            RunHandler(node, "onclick");
            var type = node.GetAttributeValue("type", string.Empty).ToLowerInvariant();
            if (node.Name == "input" && type == "checkbox")
            {
                if (node.Attributes["checked"] == null)
                    node.SetAttributeValue("checked", "checked");
                else
                    node.Attributes.Remove("checked");
            }
            else if (node.Name == "input" && type == "radio")
            {
                foreach (var radio in Descendants(page.Html.DocumentNode).Where(n => n.Name == "input" && n.GetAttributeValue("name", null) == node.GetAttributeValue("name", null)))
                    radio.Attributes.Remove("checked");
                node.SetAttributeValue("checked", "checked");
            }
            var link = node.AncestorsAndSelf().FirstOrDefault(n => n.Name == "a" && n.Attributes["href"] != null);
            var href = link == null ? string.Empty : HtmlEntity.DeEntitize(link.GetAttributeValue("href", string.Empty));
            if (href.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
                ScriptOf(page).Run(href.Substring("javascript:".Length), link);
            else if (href.Length > 0 && !href.StartsWith("#"))
                Navigate(page.Tab, Resolve(page.Url, href), page.Url.AbsoluteUri, true);
            return string.Empty;
        }

        private string RunHandler(HtmlNode node, string attribute)
        {
            var handler = node.GetAttributeValue(attribute, null);
            if (handler != null)
                ScriptOf(PageOf(node)).Run(HtmlEntity.DeEntitize(handler), node);
            return string.Empty;
        }

        /// <summary>
        /// A key on the focused element: "press" or "down" of a character types it ("Backspace" deletes one); the element's onkey* handler runs.
        /// </summary>
        private string KeyEvent(TabState tab, string key, string keyEvent)
        {
            var node = tab.Focused;
            if (node == null)
                return string.Empty;
            RunHandler(node, "onkey" + keyEvent.ToLowerInvariant());
            if ((keyEvent == "press" || keyEvent == "down") && (node.Name == "input" || node.Name == "textarea"))
            {
                var value = GetValue(node);
                if (key == "Backspace" || key == "Back")
                    SetValue(node, value.Length > 0 ? value.Substring(0, value.Length - 1) : value);
                else if (key.Length == 1)
                    SetValue(node, value + key);
            }
            return string.Empty;
        }

        private string AttributesToString(Request r, string delimiter)
        {
            var ids = r["ids"].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse);
            return string.Join(delimiter, ids.Select(id => GetAttribute(_elements[id], r["attrName"])));
        }

        /// <summary>
        /// The text that the element shows: the text of its nodes without scripts and styles, blocks apart, spaces collapsed.
        /// </summary>
        internal static string Text(HtmlNode node)
        {
            if (node == null)
                return string.Empty;
            var text = new StringBuilder();
            AppendText(node, text);
            return Regex.Replace(text.ToString(), @"\s+", " ").Trim();
        }

        private static void AppendText(HtmlNode node, StringBuilder text)
        {
            if (node.NodeType == HtmlNodeType.Text)
            {
                text.Append(HtmlEntity.DeEntitize(((HtmlTextNode)node).Text));
                return;
            }
            if (node.NodeType == HtmlNodeType.Comment || node.Name == "script" || node.Name == "style")
                return;
            var block = BlockTags.Contains(node.Name);
            if (block)
                text.Append(' ');
            foreach (var child in node.ChildNodes)
                AppendText(child, text);
            if (block)
                text.Append(' ');
        }

        #endregion

        #region Loading

        /// <summary>
        /// An absolute URL, a local path, or a URL relative to the page.
        /// </summary>
        private static Uri Resolve(Uri page, string url)
        {
            if (string.IsNullOrEmpty(url))
                return new Uri("about:blank");
            var rootedOnWeb = url.StartsWith("/") && (page?.Scheme == Uri.UriSchemeHttp || page?.Scheme == Uri.UriSchemeHttps);
            if (!rootedOnWeb && Uri.TryCreate(url, UriKind.Absolute, out var absolute))
                return absolute;
            if (page != null && page.Scheme != "about")
                return new Uri(page, url);
            return new Uri(Path.GetFullPath(url));
        }

        /// <summary>
        /// Loads the page and its frames in the background; the tab is busy until the page is shown.
        /// </summary>
        private string Navigate(TabState tab, Uri url, string referrer, bool remember)
        {
            if (remember && tab.Main.Url.Scheme != "about")
                tab.History.Push(tab.Main.Url);
            var generation = ++tab.Generation;
            tab.Busy = true;
            Task.Run(() =>
            {
                PageDocument page;
                var failed = false;
                try
                {
                    page = Load(url, referrer, 0);
                }
                catch (Exception ex) when (ex is IOException || ex is WebException || ex is UnauthorizedAccessException || ex is NotSupportedException)
                {
                    failed = true;
                    page = Parse(url, "<html><head><title>" + WebUtility.HtmlEncode(ex.Message) + "</title></head><body></body></html>", referrer, 0);
                }
                lock (_sync)
                {
                    if (tab.Generation != generation)
                        return;
                    Show(tab, page);
                    tab.NavigateError = failed;
                    tab.Busy = false;
                }
            });
            return string.Empty;
        }

        internal void NavigateFromScript(PageDocument page, string url) => Navigate(page.Tab, Resolve(page.Url, url), page.Url.AbsoluteUri, true);

        private void Show(TabState tab, PageDocument page)
        {
            foreach (var document in AllDocuments(page))
            {
                document.Id = ++_nextId;
                document.Tab = tab;
                _documents[document.Id] = document;
                _documentsByHtml[document.Html] = document;
            }
            tab.Main = page;
            tab.Focused = null;
        }

        private static PageDocument Load(Uri url, string referrer, int depth)
        {
            string html;
            if (url.Scheme == "about")
                html = "<html><head></head><body></body></html>";
            else if (url.IsFile)
                html = File.ReadAllText(url.LocalPath);
            else
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    if (!string.IsNullOrEmpty(referrer))
                        client.Headers[HttpRequestHeader.Referer] = referrer;
                    html = client.DownloadString(url);
                }
            }
            return Parse(url, html, referrer, depth);
        }

        /// <summary>
        /// Parses the page and loads the documents of its frames (three levels deep at most).
        /// </summary>
        private static PageDocument Parse(Uri url, string html, string referrer, int depth)
        {
            var document = new HtmlDocument();
            document.LoadHtml(html);
            var page = new PageDocument { Html = document, Url = url, Referrer = referrer ?? string.Empty };
            if (depth >= 3)
                return page;
            foreach (var frame in Descendants(document.DocumentNode).Where(n => (n.Name == "iframe" || n.Name == "frame") && n.Attributes["src"] != null))
            {
                PageDocument child;
                try
                {
                    child = Load(Resolve(url, HtmlEntity.DeEntitize(frame.GetAttributeValue("src", string.Empty))), url.AbsoluteUri, depth + 1);
                }
                catch (Exception ex) when (ex is IOException || ex is WebException || ex is UnauthorizedAccessException || ex is NotSupportedException)
                {
                    child = Parse(new Uri("about:blank"), "<html><head></head><body></body></html>", url.AbsoluteUri, depth + 1);
                }
                child.Parent = page;
                child.Frame = frame;
                page.Frames.Add(child);
            }
            return page;
        }

        #endregion
    }
}
