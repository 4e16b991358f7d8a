using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using ThemeManager;
using ThemeManager.DiagramThemes;
using ThemeManager.Properties;
using Xunit;

namespace CyneRex.Desktop.Tests.Themes
{
    public class DiagramThemeTests
    {
        private static AEachActionsTheme Theme(Type type) => (AEachActionsTheme)Activator.CreateInstance(type);

        private static object Resource(string name) =>
            typeof(Resources).GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        [Theory]
        [InlineData(typeof(EATClassicDarkTheme), ColorType.Gray, 130, 140, 160, true, nameof(Resources.ClassicDarkAiAgent))]
        [InlineData(typeof(EATModern1DarkTheme), ColorType.Blue, 190, 80, 245, false, nameof(Resources.Modern1AiAgent))]
        [InlineData(typeof(EATModern1LightTheme), ColorType.Blue, 190, 80, 245, false, nameof(Resources.Modern1AiAgent))]
        public void Theme_styles_an_action(Type theme, ColorType color, int r, int g, int b, bool transparentIcon, string icon)
        {
            var settings = Theme(theme).AIActionSettings;

            Assert.Equal(color, settings.ActionBackgroundColorType);
            Assert.Equal(Color.FromArgb(r, g, b), settings.LineColor);
            Assert.Equal(transparentIcon, settings.IconBackgroundIsTransparent);
            Assert.Equal(transparentIcon ? Color.Empty : settings.LineColor, settings.IconBackgroundColor);
            Assert.Same(Resource(icon), settings.IconImage);
        }

        [Theory]
        [InlineData(typeof(EATClassicDarkTheme), nameof(Resources.ClassicAndroidSvg), false)]
        [InlineData(typeof(EATModern1DarkTheme), nameof(Resources.Modern2AndroidSvg), true)]
        [InlineData(typeof(EATModern1LightTheme), nameof(Resources.Modern2AndroidSvg), true)]
        public void Theme_finds_the_icon_for_a_creation_tag(Type theme, string icon, bool colored)
        {
            var settings = Theme(theme).IconsSettings.Single(s => s.TagForSearch == "action|DroidLSPosed|None");

            Assert.Same(Resource(icon), settings.SvgIcon);
            Assert.Equal(colored, settings.UseColorForSvg);
        }
    }
}
