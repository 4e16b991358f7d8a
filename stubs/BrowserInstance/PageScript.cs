// Part of the browser-instance stand-in: page scripts (EvaluateScript, on* handlers, javascript: links) run by Jint
// over a small DOM of the page (document, location and the element members named below).
using System;
using System.Linq;
using HtmlAgilityPack;
using Jint;

#pragma warning disable IDE1006 // the members carry their JavaScript names

namespace CyneRex.Stubs.BrowserInstance
{
    internal sealed class PageScript
    {
        private readonly BrowserInstance _owner;

        private readonly Engine _engine;

        public PageScript(BrowserInstance owner, BrowserInstance.PageDocument page)
        {
            _owner = owner;
            _engine = new Engine(options => options.TimeoutInterval(TimeSpan.FromSeconds(10)));
            var document = new ScriptDocument(owner, page);
            _engine.SetValue("document", document);
            _engine.SetValue("location", document.location);
        }

        /// <summary>
        /// The value of the script's last expression as text ("" for undefined and null).
        /// </summary>
        public string Evaluate(string script)
        {
            var value = _engine.Evaluate(script);
            return value.IsUndefined() || value.IsNull() ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Runs a handler with <c>this</c> bound to its element.
        /// </summary>
        public void Run(string script, HtmlNode element)
        {
            _engine.SetValue("__element", new ScriptElement(_owner, element));
            _engine.Execute("(function () {\n" + script + "\n}).call(__element);");
        }
    }

    internal sealed class ScriptDocument
    {
        private readonly BrowserInstance.PageDocument _page;

        public ScriptDocument(BrowserInstance owner, BrowserInstance.PageDocument page)
        {
            Owner = owner;
            _page = page;
            location = new ScriptLocation(this);
        }

        internal BrowserInstance Owner { get; }

        internal BrowserInstance.PageDocument Page => _page;

        public ScriptLocation location { get; }

        public string URL => _page.Url.AbsoluteUri;

        public string title
        {
            get => BrowserInstance.Text(_page.Html.DocumentNode.SelectSingleNode("//title"));
            set
            {
                var title = _page.Html.DocumentNode.SelectSingleNode("//title");
                if (title != null)
                    BrowserInstance.SetAttribute(title, "innertext", value);
            }
        }

        public ScriptElement body => Wrap(_page.Html.DocumentNode.SelectSingleNode("//body"));

        public ScriptElement getElementById(string id) =>
            Wrap(_page.Html.DocumentNode.Descendants().FirstOrDefault(n => n.GetAttributeValue("id", null) == id));

        public ScriptElement querySelector(string selector) => querySelectorAll(selector).FirstOrDefault();

        public ScriptElement[] querySelectorAll(string selector) =>
            ScriptElement.Select(Owner, _page.Html.DocumentNode, selector);

        public ScriptElement[] getElementsByTagName(string tag) =>
            _page.Html.DocumentNode.Descendants(tag.ToLowerInvariant()).Select(n => new ScriptElement(Owner, n)).ToArray();

        private ScriptElement Wrap(HtmlNode node) => node == null ? null : new ScriptElement(Owner, node);
    }

    internal sealed class ScriptLocation
    {
        private readonly ScriptDocument _document;

        public ScriptLocation(ScriptDocument document)
        {
            _document = document;
        }

        public string href
        {
            get => _document.URL;
            set => _document.Owner.NavigateFromScript(_document.Page, value);
        }

        public override string ToString() => href;
    }

    internal sealed class ScriptElement
    {
        private readonly BrowserInstance _owner;

        private readonly HtmlNode _node;

        public ScriptElement(BrowserInstance owner, HtmlNode node)
        {
            _owner = owner;
            _node = node;
        }

        internal static ScriptElement[] Select(BrowserInstance owner, HtmlNode root, string selector) =>
            ((System.Collections.Generic.IEnumerable<HtmlNode>)root.SelectNodes(CssSelector.ToXPath(selector)) ?? new HtmlNode[0])
                .Select(n => new ScriptElement(owner, n)).ToArray();

        public string id => _node.GetAttributeValue("id", string.Empty);

        public string tagName => _node.Name.ToUpperInvariant();

        public string innerText
        {
            get => BrowserInstance.Text(_node);
            set => BrowserInstance.SetAttribute(_node, "innertext", value);
        }

        public string textContent
        {
            get => innerText;
            set => innerText = value;
        }

        public string innerHTML
        {
            get => _node.InnerHtml;
            set => _node.InnerHtml = value;
        }

        public string value
        {
            get => BrowserInstance.GetValue(_node);
            set => BrowserInstance.SetValue(_node, value);
        }

        public bool @checked
        {
            get => _node.Attributes["checked"] != null;
            set
            {
                if (value)
                    _node.SetAttributeValue("checked", "checked");
                else
                    _node.Attributes.Remove("checked");
            }
        }

        public ScriptElement parentElement => _node.ParentNode?.NodeType == HtmlNodeType.Element ? new ScriptElement(_owner, _node.ParentNode) : null;

        public string getAttribute(string name) => _node.Attributes[name] == null ? null : BrowserInstance.GetAttribute(_node, name);

        public void setAttribute(string name, string value) => _node.SetAttributeValue(name, value);

        public void removeAttribute(string name) => _node.Attributes.Remove(name);

        public void click() => _owner.Click(_node);

        public ScriptElement querySelector(string selector) => querySelectorAll(selector).FirstOrDefault();

        public ScriptElement[] querySelectorAll(string selector) => Select(_owner, _node, selector);
    }
}
