namespace ThemeManager
{
    /// <summary>
    /// Цвет блока действия на диаграмме.
    /// </summary>
    public enum ColorType
    {
        Blue,
        Gray,
        Green,
        Orange,
        Purple,
        Red
    }
}
