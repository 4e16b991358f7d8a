// Stand-in for Google.Apis.Drive.v3 (not served here; Google can't be reached): the file's version is all that
// the file manager (007) asks of Drive, read from the LocalStore of the folder that the initializer's BaseUri names.
using Google.Apis.Services;
using Google.Apis.Sheets.v4;

namespace Google.Apis.Drive.v3
{
    public class DriveService
    {
        public DriveService(BaseClientService.Initializer initializer)
        {
            Files = new FilesResource(LocalStore.Of(initializer));
        }

        public FilesResource Files { get; }
    }

    public class FilesResource
    {
        private readonly LocalStore _store;

        internal FilesResource(LocalStore store)
        {
            _store = store;
        }

        public StoreRequest<Data.File> Get(string fileId) =>
            new StoreRequest<Data.File>(() => _store.Read("drive", fileId, s => new Data.File { Id = s.Id, Version = s.Version }));
    }
}

namespace Google.Apis.Drive.v3.Data
{
    public class File
    {
        public string Id { get; set; }
        /// <summary>Raised by every change of the file</summary>
        public long? Version { get; set; }
    }
}
