using System;
using System.Linq;
using CyneRex.InterfacesLibrary.Enums.Parser;
using Xunit;

namespace CyneRex.Desktop.Tests.CommandCenter
{
    /// <summary>
    /// The jobs of Instance, Tab, Document and HtmlElement, each run against the browser-instance stand-in.
    /// </summary>
    [Collection("CommandCenter")]
    public class TabTests
    {
        [Fact]
        public void Navigate_waits_for_the_page_and_reads_its_url_title_and_text_or_flags_a_missing_page()
        {
            using (var instance = Browser.Open())
            {
                var tab = Browser.Load(instance, "index.html");

                Assert.Equal(Browser.Url("index.html"), tab.URL);
                Assert.Equal("Shop", tab.Title);
                Assert.Contains("Welcome", tab.PageText);
                Assert.Contains("First Second", tab.PageText);
                Assert.False(tab.NavigateErrorDetected);

                tab.Navigate(Browser.Url("missing.html"));
                tab.WaitDownloading();
                Assert.True(tab.NavigateErrorDetected);
            }
        }

        [Fact]
        public void Elements_are_found_by_id_name_tag_attribute_xpath_and_css_selector()
        {
            using (var instance = Browser.Open())
            {
                var tab = Browser.Load(instance, "index.html");

                Assert.Equal("Welcome", tab.FindElementById("head").InnerText);
                Assert.Equal("q", tab.FindElementByName("q").Id);
                Assert.Equal("Second", tab.FindElementByTag("div", 1).InnerText);
                Assert.Equal("Second", tab.FindElementByAttribute("div", "data-kind", "b", "text", 0).InnerText);
                Assert.Equal("Second", tab.FindElementByAttribute("div", "class", "spec", "notext", 0).InnerText);
                Assert.Equal("q", tab.FindElementByAttribute("input:text", "value", "^st", "regexp", 0).Id);
                Assert.Equal("s", tab.FindElementByXPath("//form/select", 0).Id);
                Assert.Equal("Second", tab.QuerySelector("div.item.special").InnerText);
                Assert.Equal("c", tab.QuerySelector("form > input[type=checkbox]").Id);
                Assert.Equal("next", tab.QuerySelector("button ~ a[href$='.html']").Id);
                Assert.Equal(new[] { "Second" }, tab.MainDocument.ParseByCssSelector(SourceType.Mshtml, "div.item.special", null, false));

                var missing = tab.FindElementById("none");
                Assert.True(missing.IsVoid);
                Assert.False(tab.ErrorDetected);
            }
        }

        [Fact]
        public void Element_text_html_attributes_and_values_are_read_and_changed()
        {
            using (var instance = Browser.Open())
            {
                var tab = Browser.Load(instance, "index.html");
                var head = tab.FindElementById("head");

                Assert.Equal("<h1 id=\"head\">Welcome</h1>", head.OuterHtml);
                head.SetAttribute("innertext", "<Hi>");
                Assert.Equal("<Hi>", head.InnerText);
                Assert.Equal("&lt;Hi&gt;", head.InnerHtml);
                head.SetAttribute("title", "T");
                Assert.Equal("T", head.GetAttribute("title"));
                head.RemoveAttribute("title");
                Assert.False(head.HasAttribute("title"));

                var input = tab.FindElementById("q");
                Assert.Equal("start", input.GetValue());
                input.SetValue("abc", "None");
                input.SetValue("d", "None", append: true);
                Assert.Equal("abcd", input.GetValue());
                var select = tab.FindElementById("s");
                select.SetValue("Two", "None");
                Assert.Equal("2", select.GetValue());
                var text = tab.FindElementById("t");
                text.SetValue("a & b", "None");
                Assert.Equal("a & b", text.GetValue());
                Assert.False(text.ErrorDetected);
            }
        }

        [Fact]
        public void Clicks_run_handlers_toggle_checkboxes_and_follow_links_and_keys_type_into_the_focused_element()
        {
            using (var instance = Browser.Open())
            {
                var tab = Browser.Load(instance, "index.html");

                tab.FindElementById("b").Click();
                Assert.Equal("Clicked b", tab.FindElementById("head").InnerText);
                var checkbox = tab.FindElementById("c");
                checkbox.Click();
                Assert.True(checkbox.HasAttribute("checked"));

                tab.FindElementById("k").Focus();
                tab.KeyEvent("x", "press", "");
                tab.KeyEvent("y", "press", "");
                tab.KeyEvent("y", "up", "");
                Assert.Equal("xy", tab.FindElementById("k").GetValue());
                Assert.Equal("xy", tab.Title);

                tab.FindElementById("next").Click();
                tab.WaitDownloading();
                Assert.Equal("Second", tab.Title);
                tab.GoBack();
                tab.WaitDownloading();
                Assert.Equal(Browser.Url("index.html"), tab.URL);
            }
        }

        [Fact]
        public void Documents_and_frames_are_reached_from_the_tab_the_document_and_the_frame_element()
        {
            using (var instance = Browser.Open())
            {
                var tab = Browser.Load(instance, "index.html");
                var main = tab.MainDocument;

                Assert.Equal(Browser.Url("index.html"), main.URL);
                Assert.Equal("body", main.Body.TagName);
                var frames = main.GetFrames(false);
                Assert.Equal(1, frames.Count);
                var frame = frames.GetByNumber(0);
                Assert.Equal(Browser.Url("frame.html"), frame.URL);
                Assert.Equal("Inside", frame.FindElementById("inner").InnerText);
                Assert.Equal(frame.ZP_ID, main.FindElementById("fr").ContentDocument.ZP_ID);
                Assert.Equal(main.ZP_ID, frame.ParentDocument.ZP_ID);
                Assert.Equal(frame.ZP_ID, tab.GetDocumentByAddress("1").ZP_ID);
                Assert.Equal(2, tab.AllDocuments.Count);
                var documents = tab.AllDocuments;
                documents.AddRange(documents);
                Assert.Equal(4, documents.Count);
                Assert.True(main.FindElementById("inner").IsVoid);
            }
        }

        [Fact]
        public void Element_and_document_collections_hold_what_was_found_and_flag_empty_results()
        {
            using (var instance = Browser.Open())
            {
                var tab = Browser.Load(instance, "index.html");

                var items = tab.FindElementsByAttribute("div", "class", "item", "notext");
                Assert.Equal(2, items.Count);
                Assert.Equal(new[] { "First", "Second" }, items.Select(e => e.InnerText).ToArray());
                Assert.Equal("a\r\nb", items.AttributesToString("data-kind"));
                Assert.Equal("a|b", items.AttributesToString("data-kind", "|"));
                Assert.True(items.GetByNumber(5).IsVoid);
                Assert.True(items.ErrorDetected);

                var none = tab.QuerySelectorAll(".nothing");
                Assert.Equal(0, none.Count);
                Assert.True(none.ErrorDetected);

                var documents = tab.AllDocuments;
                Assert.Equal(new[] { Browser.Url("index.html"), Browser.Url("frame.html") }, documents.Documents.Select(d => d.URL).ToArray());
                Assert.Equal(1, documents.IndexOf(documents.GetByNumber(1)));
            }
        }

        [Fact]
        public void EvaluateScript_returns_the_value_of_a_script_over_the_page_and_reports_its_error()
        {
            using (var instance = Browser.Open())
            {
                var document = Browser.Load(instance, "index.html").MainDocument;

                Assert.Equal("2:Shop", document.EvaluateScript("document.querySelectorAll('div.item').length + ':' + document.title"));
                Assert.Equal(string.Empty, document.EvaluateScript("throw new Error('bad')"));
                Assert.True(document.ErrorDetected);
                var error = Assert.Throws<Exception>(() => document.EvaluateScript("throw new Error('bad')", throwException: true));
                Assert.Contains("bad", error.Message);
            }
        }
    }
}
