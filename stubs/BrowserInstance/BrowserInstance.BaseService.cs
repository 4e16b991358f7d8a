// Stand-in for the BaseService host's windows: the forms are kept as records (place, size, shown), no window is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CyneRex.Stubs.BrowserInstance
{
    public sealed partial class BrowserInstance
    {
        private sealed class Form
        {
            public int Handle;
            public Point Location;
            public Size Size;
            public Point ServerLocation;
            public bool ServerShown;
        }

        private readonly Dictionary<int, Form> _forms = new Dictionary<int, Form>();

        private readonly HashSet<int> _processes = new HashSet<int>();

        private int _nextHandle = 0x10000;

        private void RegisterBaseServiceCommands()
        {
            _commands["BaseService_TestConnection"] = r => Bool(true);
            _commands["BaseService_CreateForm"] = r =>
            {
                _forms[r.Int("port")] = new Form
                {
                    Handle = _nextHandle += 2,
                    Location = new Point(r.Int("locationX"), r.Int("locationY")),
                    Size = new Size(r.Int("sizeWidth"), r.Int("sizeHeight"))
                };
                return string.Empty;
            };
            _commands["BaseService_Contains"] = r => Bool(_forms.ContainsKey(r.Int("port")));
            _commands["BaseService_Count"] = r => _forms.Count.ToString(CultureInfo.InvariantCulture);
            _commands["BaseService_ActivateForm"] = r => { FormOf(r); return string.Empty; };
            _commands["BaseService_CloseForm"] = r => { _forms.Remove(r.Int("port")); return string.Empty; };
            _commands["BaseService_GetHandle"] = r => FormOf(r).Handle.ToString(CultureInfo.InvariantCulture);
            _commands["BaseService_GetServerFormHandle"] = r => (FormOf(r).Handle + 1).ToString(CultureInfo.InvariantCulture);
            _commands["BaseService_GetServerFormLocation"] = r => PointText(FormOf(r).ServerLocation);
            _commands["BaseService_ShowServerForm"] = r => ShowServerForm(FormOf(r), r.Int("x"), r.Int("y"));
            _commands["BaseService_ShowServerForms"] = r =>
            {
                var ports = r["ports"].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                for (var i = 0; i < ports.Count; i++)
                {
                    if (_forms.TryGetValue(ports[i], out var form))
                        ShowServerForm(form, r.Int("x") + i * r.Int("shiftX"), r.Int("y") + i * r.Int("shiftY"));
                }
                return string.Empty;
            };
            _commands["BaseService_HideServerForm"] = r => { FormOf(r).ServerShown = false; return string.Empty; };
            _commands["BaseService_HideServerForms"] = r =>
            {
                foreach (var form in _forms.Values)
                    form.ServerShown = false;
                return string.Empty;
            };
            _commands["BaseService_ProcessStarted"] = r =>
            {
                _processes.UnionWith(r["ids"].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse));
                return string.Empty;
            };
            _commands["BaseService_ProcessStopped"] = r => { _processes.Remove(r.Int("pid")); return string.Empty; };
            _commands["BaseService_GetInstanceSnapshot"] = r => Snapshot(FormOf(r).Size);
            // the windows load nothing from the network here, so their proxy has no effect
            _commands["BaseServiceUIConfigurator_SetProxy"] = r => string.Empty;
        }

        private Form FormOf(Request r) =>
            _forms.TryGetValue(r.Int("port"), out var form) ? form : throw new KeyNotFoundException("No form for port " + r["port"]);

        private static string ShowServerForm(Form form, int x, int y)
        {
            form.ServerLocation = new Point(x, y);
            form.ServerShown = true;
            return string.Empty;
        }

        private static string PointText(Point point) =>
            point.X.ToString(CultureInfo.InvariantCulture) + ":" + point.Y.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// "width:height" and, on the next line, a blank white PNG of the window's size in base64.
        /// </summary>
        private static string Snapshot(Size size)
        {
            using (var bitmap = new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1)))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(Color.White);
                bitmap.Save(stream, ImageFormat.Png);
                return size.Width + ":" + size.Height + LineEnd + Convert.ToBase64String(stream.ToArray());
            }
        }
    }
}
