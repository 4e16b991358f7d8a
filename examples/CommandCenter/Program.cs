using System;
using System.Drawing;
using System.Linq;
using CyneRex.CommandCenter;
using CyneRex.Communication.BaseService;
using CyneRex.CommunicationInterfaces;
using CyneRex.ServiceLocator;
using CyneRex.Stubs.BrowserInstance;

// 006/011's example: registers the browser-instance stand-in for the MemoryObject transport, opens an instance,
// lets its BaseService keep a window for it, loads the page named on the command line in the active tab and prints
// what the command center reads from it: URL, title, text, links, frames, the elements of a CSS selector, a script's value.
internal static class Program
{
    private const int Port = 30700;

    private static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: CommandCenter.exe PAGE(path or URL) [CSS-SELECTOR] [SCRIPT]");
            return 1;
        }

        ZServiceLocator.Register<IMessagePerformerFactory>(new BrowserInstanceFactory());
        using (var instance = new Instance(Port, ConnectionType.MemoryObject))
        using (var baseService = new BaseServiceViaCommandCenter(Port, ConnectionType.MemoryObject))
        {
            baseService.CreateForm(Port, new Point(0, 0), new Size(1024, 768));
            Console.WriteLine($"BaseService windows: {baseService.Count()}, handle of ours: {baseService.GetHandle(Port)}");

            var tab = instance.ActiveTab;
            tab.Navigate(args[0]);
            tab.WaitDownloading();
            if (tab.NavigateErrorDetected)
            {
                Console.WriteLine($"could not load {tab.URL}: {tab.Title}");
                return 2;
            }

            Console.WriteLine($"URL: {tab.URL}");
            Console.WriteLine($"title: {tab.Title}");
            var text = tab.PageText;
            Console.WriteLine($"text: {(text.Length > 300 ? text.Substring(0, 300) + "..." : text)}");

            var links = tab.FindElementsByTags("a");
            Console.WriteLine($"links: {(links.ErrorDetected ? 0 : links.Count)}");
            foreach (var link in links.Elements.Take(10))
                Console.WriteLine($"  {link.InnerText} -> {link.GetAttribute("href")}");
            Console.WriteLine($"documents (page and frames): {tab.AllDocuments.Count}");

            if (args.Length > 1)
            {
                var found = tab.QuerySelectorAll(args[1]);
                Console.WriteLine($"{args[1]}: {(found.ErrorDetected ? 0 : found.Count)} elements");
                foreach (var element in found.Elements.Take(10))
                    Console.WriteLine($"  <{element.FullTagName}> {element.InnerText}");
            }

            var script = args.Length > 2 ? args[2] : "document.title.length";
            Console.WriteLine($"{script} = {tab.MainDocument.EvaluateScript(script)}");
        }
        return 0;
    }
}
