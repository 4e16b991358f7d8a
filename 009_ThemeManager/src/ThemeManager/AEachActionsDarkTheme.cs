namespace ThemeManager
{
    /// <summary>
    /// Тёмная тема диаграммы с оформлением каждого действия.
    /// </summary>
    public abstract class AEachActionsDarkTheme : AEachActionsTheme
    {
    }
}
