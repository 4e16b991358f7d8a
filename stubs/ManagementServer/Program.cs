// Stand-in for the Android management service that the Android MCP server (015) drives: POST
// /api/android/start, /metadata, /screen/size, /rawsource and /apps/info, each answering the envelope
// { success, error, result }. Its virtual devices come from the "Devices" setting; the one it manages
// is named by the "Device" setting. A device is stopped until /start brings it up; the screen size,
// the UI source (a launcher screen built from the device's screen and applications) and the list of
// installed applications need a running device, as on a real one.
using System.Text.Json;
using System.Xml.Linq;

var app = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory }).Build();
var deviceName = app.Configuration["Device"];
var device = app.Configuration.GetSection("Devices").Get<VirtualDevice[]>()?.FirstOrDefault(d => d.Name == deviceName);
var running = false;

IResult Answer(Func<object> result, bool needsRunning = true)
{
    if (device is null)
        return Results.Json(new { success = false, error = $"No virtual device named '{deviceName}' is configured." });
    if (needsRunning && !running)
        return Results.Json(new { success = false, error = $"Device '{device.Name}' is not running." });
    return Results.Json(new { success = true, error = (string?)null, result = result() });
}

app.MapPost("/api/android/start", () => Answer(() => running = true, needsRunning: false));
app.MapPost("/api/android/metadata", () => Answer(() => new { device!.Id, device.Name, device.Title, IsRunning = running }, needsRunning: false));
app.MapPost("/api/android/screen/size", () => Answer(() => new { device!.Width, device.Height }));
app.MapPost("/api/android/rawsource", () => Answer(() => LauncherSource(device!)));
app.MapPost("/api/android/apps/info", () => Answer(() => JsonSerializer.Serialize(device!.Apps, new JsonSerializerOptions(JsonSerializerDefaults.Web))));

app.Run();

// The page source of the home screen: one launcher icon per application with a launch activity, four to a row.
static string LauncherSource(VirtualDevice device)
{
    const string launcher = "com.android.launcher3";
    var cell = device.Width / 4;
    var icons = device.Apps.Where(a => !string.IsNullOrEmpty(a.LaunchActivity)).Select((a, i) =>
        new XElement("android.widget.TextView",
            new XAttribute("index", i), new XAttribute("package", launcher), new XAttribute("class", "android.widget.TextView"),
            new XAttribute("text", a.DisplayName), new XAttribute("content-desc", a.DisplayName), new XAttribute("clickable", "true"),
            new XAttribute("bounds", $"[{i % 4 * cell},{i / 4 * cell}][{(i % 4 + 1) * cell},{(i / 4 + 1) * cell}]")));
    var root = new XElement("hierarchy",
        new XAttribute("index", 0), new XAttribute("class", "hierarchy"), new XAttribute("rotation", 0),
        new XAttribute("width", device.Width), new XAttribute("height", device.Height),
        new XElement("android.widget.FrameLayout",
            new XAttribute("index", 0), new XAttribute("package", launcher), new XAttribute("class", "android.widget.FrameLayout"),
            new XAttribute("bounds", $"[0,0][{device.Width},{device.Height}]"), icons));
    return new XDeclaration("1.0", "UTF-8", "yes") + Environment.NewLine + root;
}

class VirtualDevice
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    public string Title { get; set; } = "";
    public int Width { get; set; }
    public int Height { get; set; }
    public List<InstalledApp> Apps { get; set; } = new();
}

class InstalledApp
{
    public string PackageName { get; set; } = "";
    public string LaunchActivity { get; set; } = "";
    public string DisplayName { get; set; } = "";
    public string Version { get; set; } = "";
    public bool IsSystem { get; set; }
}
