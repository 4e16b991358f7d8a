using System;
using System.Drawing;
using System.Threading;
using CyneRex.CommandCenter;
using CyneRex.CommandCenter.Classes;
using CyneRex.CommandCenter.ProxyOutputIpResolving;
using CyneRex.Communication.BaseService;
using CyneRex.InterfacesLibrary.Enums.Browser;
using CyneRex.InterfacesLibrary.Enums.Integration;
using Global.Args;
using Xunit;

namespace CyneRex.Desktop.Tests.CommandCenter
{
    /// <summary>
    /// Launch settings, WebRTC devices, output-IP resolvers, the message format, the BaseService and the connection watchdog.
    /// </summary>
    [Collection("CommandCenter")]
    public class CommandCenterTests
    {
        [Theory]
        [InlineData(BrowserType.WithoutBrowser, typeof(WithoutBrowserBrowserLaunchSettings))]
        [InlineData(BrowserType.Chromium, typeof(BuiltInBrowserLaunchSettings))]
        [InlineData(BrowserType.AndroidEmulator, typeof(BuiltInBrowserLaunchSettings))]
        [InlineData(BrowserType.Integrated, typeof(IntegratedBrowserLaunchSettings))]
        [InlineData(BrowserType.ConnectTo, null)]
        public void BrowserLaunchSettingsFactory_creates_the_settings_of_each_browser_type(BrowserType type, Type expected)
        {
            if (expected == null)
                Assert.Throws<ArgumentException>(() => BrowserLaunchSettingsFactory.Create(type));
            else
                Assert.IsType(expected, BrowserLaunchSettingsFactory.Create(type));
        }

        [Fact]
        public void BrowserLaunchSettingsMapper_turns_settings_into_the_instance_start_request()
        {
            var builtIn = (BuiltInBrowserLaunchSettings)BrowserLaunchSettingsFactory.Create(BrowserType.Chromium);
            builtIn.CachePath = @"C:\profiles\one";
            var withArgs = Assert.IsType<InstanceStartParamsWithArgsEventArgs>(BrowserLaunchSettingsMapper.Map(builtIn));
            Assert.Equal("--exact-profile-dir=\"C:/profiles/one\"", withArgs.SpecialArguments);
            Assert.True(withArgs.UsePrevBrowserArguments);
            Assert.True(withArgs.UseProfile);

            var integrated = new IntegratedBrowserLaunchSettings(BrowserType.Integrated)
            {
                IntegrationProfileId = new IntegrationProfileId { ProfileId = "p1", WorkspaceId = "w1" },
                ProxyOptions = new CyneRex.CommandCenter.Classes.IntegrationProxyOptions { ProxyOverride = "socks5://127.0.0.1:1080", ProxyUsageKind = IntegrationProxyUsageKind.Override }
            };
            var withIntegration = Assert.IsType<InstanceStartParamsWithIntegrationEventArgs>(BrowserLaunchSettingsMapper.Map(integrated));
            Assert.Equal("p1", withIntegration.ProfileId);
            Assert.Equal(IntegrationProxyUsageKind.Override, withIntegration.ProxyOptions.ProxyUsageKind);

            var connectTo = new ConnectToBrowserLaunchSettings { WsConnectionString = "ws://localhost:7771/" };
            Assert.Equal("ws://localhost:7771/", Assert.IsType<InstanceStartParamsWithConnectionStringEventArgs>(BrowserLaunchSettingsMapper.Map(connectTo)).WsConnectionString);
            Assert.False(BrowserLaunchSettingsMapper.Map(new WithoutBrowserBrowserLaunchSettings { UseProfile = false }).UseProfile);
        }

        [Fact]
        public void WebRtcDeviceItem_parses_its_text_form_ignoring_the_kind_case_and_compares_by_value()
        {
            var device = WebRtcDeviceItem.Parse("AudioInput¶Mic¶id1");

            Assert.Equal(WebRtcDeviceKind.audioinput, device.Kind);
            Assert.Equal("audioinput¶Mic¶id1", device.ToString());
            Assert.Equal(new WebRtcDeviceItem("Mic", "id1", WebRtcDeviceKind.audioinput), device);
            Assert.NotEqual(new WebRtcDeviceItem("Mic", "id1", WebRtcDeviceKind.videoinput), device);
            Assert.Null(WebRtcDeviceItem.Parse("videoinput¶Cam").Name);
        }

        [Fact]
        public void Output_ip_resolvers_take_a_valid_address_and_refuse_another_with_the_resource_message()
        {
            Assert.Equal("127.0.0.1", new ManualResolving("127.0.0.1").OutputIp);
            var error = Assert.Throws<ArgumentException>(() => new ManualResolving("not-an-ip"));
            Assert.StartsWith("outputIp указан в неверном формате", error.Message);
            Assert.Equal(ResolvingType.Auto, ResolvingBase.Default.ResolvingType);
            Assert.True(((AutoResolving)ResolvingBase.Default).IgnoreErrors);
        }

        [Fact]
        public void A_message_ends_its_lines_with_crlf_on_every_platform_so_its_command_name_is_found()
        {
            var message = CommandTransfer.CreateMessage("BotChrome.Instance", "Tab_Navigate", "zp_id", "1", "url", "u");

            Assert.Equal("BotChrome.Instance\r\nTab_Navigate\r\ntrue\r\nfalse\r\nzp_id\r\n1\r\nurl\r\nu", message);
            Assert.Equal("Tab_Navigate", CommandTransfer.GetCommandName(message));
        }

        [Fact]
        public void BaseServiceViaCommandCenter_keeps_the_windows_of_the_instances()
        {
            using (var service = new BaseServiceViaCommandCenter(Browser.NextPort(), ConnectionType.MemoryObject))
            {
                Assert.True(service.TestConnection());
                service.CreateForm(5001, new Point(10, 20), new Size(300, 200));
                Assert.True(service.Contains(5001));
                Assert.Equal(1, service.Count());
                Assert.NotEqual(IntPtr.Zero, service.GetHandle(5001));
                service.ShowServerForms(new[] { 5001 }, 5, 6, 0, 0);
                Assert.Equal(new Point(5, 6), service.GetServerFormLocation(5001));
                var snapshot = service.GetInstanceSnapshot(5001, out var size);
                Assert.Equal(new Size(300, 200), size);
                Assert.NotEmpty(snapshot);
                service.CloseForm(5001);
                Assert.False(service.Contains(5001));
            }
        }

        [Fact]
        public void The_watchdog_raises_InstanceErrorTransfer_when_the_instance_stops_answering()
        {
            var port = Browser.NextPort();
            using (var instance = new Instance(port, ConnectionType.MemoryObject))
            using (var raised = new ManualResetEventSlim())
            {
                Assert.False(instance.ActiveTab.IsVoid);
                Action<int> handler = p =>
                {
                    if (p == port)
                        raised.Set();
                };
                CommandTransfer.InstanceErrorTransfer += handler;
                try
                {
                    Browser.Factory.Kill(port);
                    Assert.True(raised.Wait(TimeSpan.FromSeconds(30)));
                    Assert.True(instance.ActiveTab.IsVoid);
                    Assert.True(instance.ErrorDetected);
                }
                finally
                {
                    CommandTransfer.InstanceErrorTransfer -= handler;
                }
            }
        }
    }
}
