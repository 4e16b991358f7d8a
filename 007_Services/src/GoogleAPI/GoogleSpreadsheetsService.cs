using Global;
using Google.Apis.Drive.v3;
using Google.Apis.Services;
using Google.Apis.Sheets.v4;

namespace GoogleAPI
{
    /// <summary>
    /// The program's Google Sheets and Drive clients, made when the host initializes them with its credentials
    /// </summary>
    public class GoogleSpreadsheetsService
    {
        public static GoogleSpreadsheetsService Instance { get; } = new GoogleSpreadsheetsService();

        public SheetsService SheetsService { get; private set; }
        public DriveService DriveService { get; private set; }

        public void Initialize(BaseClientService.Initializer initializer)
        {
            SheetsService = new SheetsService(initializer);
            DriveService = new DriveService(initializer);
        }
    }

    /// <summary>
    /// The clients as the file manager uses them: whether they are there yet, and how long an unused spreadsheet is kept
    /// </summary>
    public class GoogleSpreadsheetsServiceDecorator
    {
        private readonly GoogleSpreadsheetsService _service;

        private GoogleSpreadsheetsServiceDecorator(GoogleSpreadsheetsService service)
        {
            _service = service;
        }

        public static GoogleSpreadsheetsServiceDecorator Instance { get; } = new GoogleSpreadsheetsServiceDecorator(GoogleSpreadsheetsService.Instance);

        public bool IsInitialized => _service.SheetsService != null && _service.DriveService != null;
        public SheetsService SheetsService => _service.SheetsService;
        public DriveService DriveService => _service.DriveService;

        /// <summary>Minutes after which a spreadsheet that no running task uses is unloaded (as lists and tables are)</summary>
        public int ClearInactiveTimeout => GlobalSettings.Settings.ReadSetting<int>("ZenvalorPoster", "Instance", "InstanceClearDataSets", 2);
    }
}
