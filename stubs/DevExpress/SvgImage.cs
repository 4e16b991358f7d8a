// Stand-in for DevExpress.Utils.Svg.SvgImage (DevExpress is not served here).
// The diagram themes (009) only hold SVG icons as values of their settings and call no member of them,
// so an instance stands for one icon and carries nothing else.
namespace DevExpress.Utils.Svg
{
    public class SvgImage
    {
    }
}
