/*
 * Keeps one int counter in a four-byte file under the user's application data folder, shared
 * between processes through a memory-mapped view and a named mutex. Construction ensures the
 * folder exists, then zeroes the counter if the file was last written on an earlier UTC day.
 * Public methods log and swallow failures, and ReadCounter then returns int.MaxValue.
 */
using System.IO.MemoryMappedFiles;
using Microsoft.Extensions.Logging;

internal sealed class SharedCounterStore
{
    private readonly ILogger<AmplitudeBackgroundService> _logger;
    private readonly string _analyticsPathSharedFile;
    private readonly string _analyticsPathMutexName;

    public SharedCounterStore(ILogger<AmplitudeBackgroundService> logger)
    {
        _logger = logger;
        var analyticsPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CyneRex", "OpenMetrics", "sentAnalytics"
        );

        if (!Directory.Exists(analyticsPath))
        {
            Directory.CreateDirectory(analyticsPath);
        }

        _analyticsPathSharedFile = Path.Combine(analyticsPath, "analytics.bin");
        // Separators are stripped so the path becomes a valid mutex name, because a backslash in a
        // named mutex is read as a kernel namespace prefix.
        _analyticsPathMutexName = _analyticsPathSharedFile.Replace(@"\", string.Empty).Replace("/", string.Empty);

        ResetDailyCounter();
    }

    public void ResetDailyCounter()
    {
        try
        {
            var fileInfo = new FileInfo(_analyticsPathSharedFile);

            if (!fileInfo.Exists)
            {
                return;
            }

            var date = fileInfo.LastWriteTimeUtc;

            // A file written earlier today keeps its count; a file written yesterday at 23:00 UTC
            // is zeroed here.
            if (date.Date == DateTime.UtcNow.Date)
            {
                return;
            }

            SafeWriteCounter(0);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception.Message, []);
        }
    }

    public void SafeWriteCounter(int count)
    {
        try
        {
            UpdateCountToSend(count);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception.Message, []);
        }
    }

    public int ReadCounter()
    {
        try
        {
            return ReadCountToSend();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception.Message, []);
        }

        return int.MaxValue;
    }

    private void UpdateCountToSend(int count)
    {
        using var mutex = new Mutex(false, _analyticsPathMutexName);
        try
        {
            mutex.WaitOne(TimeSpan.FromSeconds(1));

            // OpenOrCreate with a capacity of sizeof(int) creates a missing file and maps exactly
            // its first four bytes.
            using (var memoryMappedFile = MemoryMappedFile.CreateFromFile(_analyticsPathSharedFile, FileMode.OpenOrCreate, WellKnown.Empty, sizeof(int), MemoryMappedFileAccess.ReadWrite))
            using (var viewAccessor = memoryMappedFile.CreateViewAccessor(0, sizeof(int)))
            {
                viewAccessor.Write(0, count);
            }

            // Stamping the write time keeps the same-day check in ResetDailyCounter correct,
            // because writes through a mapped view may leave that time unchanged.
            File.SetLastWriteTimeUtc(_analyticsPathSharedFile, DateTime.UtcNow);
        }
        finally
        {
            mutex.ReleaseMutex();
        }
    }

    private int ReadCountToSend()
    {
        using var mutex = new Mutex(false, _analyticsPathMutexName);
        try
        {
            mutex.WaitOne(TimeSpan.FromSeconds(1));

            // A missing file is created here as well, so a first read returns zero.
            using var memoryMappedFile = MemoryMappedFile.CreateFromFile(_analyticsPathSharedFile, FileMode.OpenOrCreate, WellKnown.Empty, sizeof(int), MemoryMappedFileAccess.ReadWrite);
            using var viewAccessor = memoryMappedFile.CreateViewAccessor(0, sizeof(int), MemoryMappedFileAccess.Read);
            return viewAccessor.ReadInt32(0);
        }
        finally
        {
            mutex.ReleaseMutex();
        }
    }
}
