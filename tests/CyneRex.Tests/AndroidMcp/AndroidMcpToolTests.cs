using System.Text.Json;
using System.Xml.Linq;
using Xunit;

namespace CyneRex.Tests.AndroidMcp;

public class AndroidMcpToolTests(AndroidMcpFixture fx) : IClassFixture<AndroidMcpFixture>
{
    private async Task<JsonElement> JsonAsync(string tool)
    {
        var (text, isError) = await fx.CallAsync(tool);
        Assert.False(isError, text);
        return JsonDocument.Parse(text).RootElement;
    }

    [Fact]
    public async Task StartDevice_brings_the_device_up()
    {
        Assert.True((await JsonAsync("StartDevice")).GetBoolean());
        Assert.True((await JsonAsync("GetMetadata")).GetProperty("isRunning").GetBoolean());
    }

    [Fact]
    public async Task GetMetadata_describes_the_configured_device()
    {
        var metadata = await JsonAsync("GetMetadata");

        Assert.Equal("emulator-5554", metadata.GetProperty("id").GetString());
        Assert.Equal("Pixel_7_API_34", metadata.GetProperty("name").GetString());
        Assert.Equal("Pixel 7 (Android 14)", metadata.GetProperty("title").GetString());
    }

    [Fact]
    public async Task GetScreenSize_gives_the_device_resolution()
    {
        await JsonAsync("StartDevice");
        var size = await JsonAsync("GetScreenSize");

        Assert.Equal(1080, size.GetProperty("width").GetInt32());
        Assert.Equal(2400, size.GetProperty("height").GetInt32());
    }

    [Fact]
    public async Task GetRawSource_gives_the_screen_xml()
    {
        await JsonAsync("StartDevice");
        var (text, isError) = await fx.CallAsync("GetRawSource");

        Assert.False(isError, text);
        var root = XDocument.Parse(text).Root!;
        Assert.Equal("2400", root.Attribute("height")!.Value);
        Assert.Equal(new[] { "Chrome", "Settings", "WhatsApp" }, root.Descendants("android.widget.TextView").Select(e => e.Attribute("text")!.Value));
    }

    [Fact]
    public async Task GetApplicationsInfo_lists_the_installed_applications()
    {
        await JsonAsync("StartDevice");
        var (text, isError) = await fx.CallAsync("GetApplicationsInfo");

        Assert.False(isError, text);
        var apps = JsonDocument.Parse(text).RootElement.EnumerateArray().ToList();
        Assert.Equal(new[] { "com.android.chrome", "com.android.settings", "com.whatsapp" }, apps.Select(a => a.GetProperty("packageName").GetString()));
        Assert.False(apps[2].GetProperty("isSystem").GetBoolean());
    }
}
