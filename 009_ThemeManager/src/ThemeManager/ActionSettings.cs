using System.Collections.ObjectModel;
using System.Drawing;

namespace ThemeManager
{
    /// <summary>
    /// Оформление блока действия: цвет блока, фон иконки, цвет линии и иконка.
    /// </summary>
    public class ActionSettings
    {
        public ColorType ActionBackgroundColorType { get; set; }
        public bool IconBackgroundIsTransparent { get; set; }
        public Color IconBackgroundColor { get; set; }
        public Color LineColor { get; set; }
        public Image IconImage { get; set; }

        /// <summary>
        /// Оформление вариантов действия (например, каждой настройки браузера).
        /// </summary>
        public ReadOnlyCollection<ActionSettings> AdditionalActionSettings { get; set; }
    }
}
