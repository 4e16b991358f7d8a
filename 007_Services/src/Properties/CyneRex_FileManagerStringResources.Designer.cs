using System.Globalization;
using System.Resources;

namespace CyneRex.FileManager.Properties
{
    /// <summary>
    /// The file manager's messages (CyneRex_FileManagerStringResources.resx)
    /// </summary>
    internal static class CyneRex_FileManagerStringResources
    {
        internal static ResourceManager ResourceManager { get; } =
            new ResourceManager("CyneRex.FileManager.Properties.CyneRex_FileManagerStringResources", typeof(CyneRex_FileManagerStringResources).Assembly);

        internal static CultureInfo Culture { get; set; }

        internal static string таблица => ResourceManager.GetString("таблица", Culture);

        internal static string открытие_файла => ResourceManager.GetString("открытие_файла", Culture);

        internal static string ошибка_открытия_файла => ResourceManager.GetString("ошибка_открытия_файла", Culture);

        internal static string не_удалось_создать_таблицу => ResourceManager.GetString("не_удалось_создать_таблицу", Culture);

        internal static string ошибка_чтения_ячейки => ResourceManager.GetString("ошибка_чтения_ячейки", Culture);

        internal static string не_удалось_прочитать_ячейку => ResourceManager.GetString("не_удалось_прочитать_ячейку", Culture);

        internal static string ошибка_записи_ячейки => ResourceManager.GetString("ошибка_записи_ячейки", Culture);

        internal static string не_удалось_записать_в_ячейку => ResourceManager.GetString("не_удалось_записать_в_ячейку", Culture);

        internal static string ошибка_получения_колонок => ResourceManager.GetString("ошибка_получения_колонок", Culture);

        internal static string ошибка_сохранения_файла => ResourceManager.GetString("ошибка_сохранения_файла", Culture);
    }
}
