using System;
using System.IO;
using System.Linq;
using CyneRex.FileManager;
using CyneRex.InterfacesLibrary;
using CyneRex.InterfacesLibrary.Enums.Table;
using Google.Apis.Services;
using GoogleAPI;

// 007's example: reads a text table (rows by line, cells by ';') as a list and as a synchronised table, changes
// the table and dumps it back, saves it as xlsx, xls, ods and csv and reads each back, then binds a Google
// spreadsheet made in a local store (the Google Sheets stand-in) and dumps the table's rows into it.
internal static class Program
{
    private sealed class RunningTasks : ICommonTaskManager
    {
        public bool IsTasksActive(Guid[] taskIds) => true;
    }

    private static int Main(string[] args)
    {
        if (args.Length < 1 || !File.Exists(args[0]))
        {
            Console.WriteLine("usage: FileManager.exe TABLE.txt [OUTPUT-FOLDER]   (rows by line, cells by ';')");
            return 1;
        }
        var output = Path.GetFullPath(args.Length > 1 ? args[1] : "FileManagerOutput");
        Directory.CreateDirectory(output);
        var manager = Manager.Instance;
        manager.TaskManager = new RunningTasks();
        try
        {
            var list = manager.PreviewListFile(args[0], "{-String.Enter-}", true);
            Console.WriteLine($"list: {list.Count} lines, first: {list.FirstOrDefault()}");

            var copy = Path.Combine(output, "table.txt");
            File.Copy(args[0], copy, true);
            var rowSeparator = File.ReadAllText(copy).Contains("\r\n") ? "{-String.Enter-}" : "\n";
            manager.MakeTableOfFile(copy, rowSeparator, SeparatorType.ByString, ";", SeparatorType.ByString, true, false, false);
            var table = manager.GetTableFile(copy);
            Console.WriteLine($"table: {table.RowCount} rows x {table.ColCount} columns, A1 = {table.GetCell("A", 0)}");
            table.AddRow(new[] { "added", DateTime.Now.ToString("yyyy-MM-dd") });
            manager.DumpFiles();
            Console.WriteLine($"dumped {copy}: {File.ReadAllLines(copy).Count(line => line.Length > 0)} lines");

            foreach (var extension in new[] { ".xlsx", ".xls", ".ods", ".csv" })
            {
                var path = Path.Combine(output, "table" + extension);
                Manager.SaveInFile(table, path);
                var read = manager.MakeInMemorySpecializedFormatTable(path, false);
                Console.WriteLine($"{extension}: {read.RowCount} rows x {read.ColCount} columns, last row: {string.Join(" | ", read.GetRow(read.RowCount - 1))}");
            }

            GoogleSpreadsheetsService.Instance.Initialize(new BaseClientService.Initializer
            {
                ApplicationName = "CyneRex", BaseUri = Path.Combine(output, "google-store")
            });
            var url = manager.CreateNewGoogleSpreadsheet("FileManager example", "Rows");
            var sheet = manager.MakeGoogleSpreadsheet(url, ";", SeparatorType.ByString, "{-String.Enter-}", SeparatorType.ByString, false, false);
            for (var row = 0; row < table.RowCount; row++)
                sheet.AddRow(string.Join(";", table.GetRow(row)));
            manager.DumpGoogleSheets();
            manager.DeleteGoogleSpreadsheet(url);
            var reread = manager.MakeGoogleSpreadsheet(url, ";", SeparatorType.ByString, "{-String.Enter-}", SeparatorType.ByString, false, false);
            Console.WriteLine($"google spreadsheet {url}: {reread.RowCount} rows, column A: {manager.GetDefaultItems(reread).Split(';')[0]}");
            return 0;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
            Environment.ExitCode = 1;
            return 1;
        }
        finally
        {
            manager.Dispose();
            Console.Out.Flush();
            // The manager's threads wake up every 1, 10 and 60 seconds to see that it is disposed; don't wait for them.
            Environment.Exit(Environment.ExitCode);
        }
    }
}
