using System.Drawing;
using DevExpress.Utils.Svg;

namespace ThemeManager
{
    /// <summary>
    /// SVG-иконка для тега создания ("action|Категория|Опция" или "block|Имя").
    /// </summary>
    public class SvgIconSettings
    {
        public string TagForSearch { get; set; }
        public SvgImage SvgIcon { get; set; }

        /// <summary>
        /// Красить иконку цветом <see cref="IconColor"/>; темы отключают это только для иконок без цвета.
        /// </summary>
        public bool UseColorForSvg { get; set; } = true;
        public Color IconColor { get; set; }
    }
}
