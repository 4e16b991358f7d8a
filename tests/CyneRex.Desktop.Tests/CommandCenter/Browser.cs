using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using CyneRex.CommandCenter;
using CyneRex.CommunicationInterfaces;
using CyneRex.ServiceLocator;
using CyneRex.Stubs.BrowserInstance;
using Global;

namespace CyneRex.Desktop.Tests.CommandCenter
{
    /// <summary>
    /// The browser-instance stand-in registered as the host does, the test pages, and a fresh port for each instance.
    /// </summary>
    internal static class Browser
    {
        internal static readonly BrowserInstanceFactory Factory = new BrowserInstanceFactory();

        internal static readonly string Pages = Path.Combine(Path.GetTempPath(), "cynerex-commandcenter-pages");

        private static int _port = 30800;

        static Browser()
        {
            // the watchdog gives up on an instance at its first failed check
            var settings = GlobalSettings.Settings;
            var ini = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllText(ini, "[ZenvalorPoster\\Threads]\nInstanceMaxFailsScore=0\n");
            GlobalSettings.Settings = new SettingsStore(ini);
            RuntimeHelpers.RunClassConstructor(typeof(CommandTransfer).TypeHandle);
            GlobalSettings.Settings = settings;
            File.Delete(ini);
            ZServiceLocator.Register<IMessagePerformerFactory>(Factory);

            Directory.CreateDirectory(Pages);
            File.WriteAllText(Path.Combine(Pages, "index.html"), @"<html><head><title>Shop</title></head><body>
<h1 id=""head"">Welcome</h1>
<form id=""f""><input type=""text"" name=""q"" id=""q"" value=""start""><input type=""checkbox"" id=""c"">
<select id=""s""><option value=""1"">One</option><option value=""2"">Two</option></select><textarea id=""t"">old</textarea></form>
<div class=""item"" data-kind=""a"">First</div><div class=""item special"" data-kind=""b"">Second</div>
<button id=""b"" onclick=""document.getElementById('head').innerText = 'Clicked ' + this.id"">Go</button>
<input id=""k"" onkeyup=""document.title = this.value"">
<a id=""next"" href=""second.html"">Next</a>
<iframe id=""fr"" src=""frame.html""></iframe>
</body></html>");
            File.WriteAllText(Path.Combine(Pages, "second.html"), "<html><head><title>Second</title></head><body><p>Page two</p></body></html>");
            File.WriteAllText(Path.Combine(Pages, "frame.html"), "<html><head><title>Frame</title></head><body><p id=\"inner\">Inside</p></body></html>");
        }

        internal static string Url(string page) => new Uri(Path.Combine(Pages, page)).AbsoluteUri;

        internal static int NextPort() => Interlocked.Increment(ref _port);

        internal static Instance Open() => new Instance(NextPort(), ConnectionType.MemoryObject);

        /// <summary>
        /// The active tab of <paramref name="instance"/> with the page loaded.
        /// </summary>
        internal static Tab Load(Instance instance, string page)
        {
            var tab = instance.ActiveTab;
            tab.Navigate(Url(page));
            tab.WaitDownloading();
            return tab;
        }
    }
}
