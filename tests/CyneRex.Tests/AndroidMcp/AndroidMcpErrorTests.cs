using Xunit;

namespace CyneRex.Tests.AndroidMcp;

public class AndroidMcpErrorTests
{
    [Fact]
    public async Task A_service_answer_with_success_false_makes_the_tool_fail()
    {
        // A fresh device is stopped, and the management service refuses its screen size.
        using var fx = new AndroidMcpFixture();

        var (_, isError) = await fx.CallAsync("GetScreenSize");
        var (metadata, _) = await fx.CallAsync("GetMetadata");

        Assert.True(isError);
        Assert.Contains("\"isRunning\":false", metadata);
    }
}
