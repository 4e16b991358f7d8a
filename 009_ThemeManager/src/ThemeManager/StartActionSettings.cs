using System.Drawing;

namespace ThemeManager
{
    /// <summary>
    /// Цвета блоков начала и концов (хорошего и плохого) проекта.
    /// </summary>
    public class StartActionSettings
    {
        public Color BackgroundColor { get; set; }
        public Color BorderColor { get; set; }
        public Color FontColor { get; set; }
        public Color LineColor { get; set; }
    }
}
