namespace ThemeManager
{
    /// <summary>
    /// Светлая тема диаграммы с оформлением каждого действия.
    /// </summary>
    public abstract class AEachActionsLightTheme : AEachActionsTheme
    {
    }
}
