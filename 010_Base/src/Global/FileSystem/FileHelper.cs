using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Global.FileSystem
{
    /// <summary>
    /// File writes that take the file's lock first, so that readers and writers of one path (in any thread or
    /// process of the program) don't meet halfway.
    /// </summary>
    public class FileHelper
    {
        private static readonly Encoding Utf8WithoutBom = new UTF8Encoding(false);

        /// <summary>
        /// Holds the named lock of one file path until disposed; the lock is re-entrant in the thread that holds it.
        /// </summary>
        public sealed class MutexLocker : IDisposable
        {
            private readonly Mutex _mutex;

            public MutexLocker(string path)
            {
                _mutex = new Mutex(false, MutexName(path));
                try
                {
                    _mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // the previous holder ended without releasing: the lock is ours now
                }
            }

            public void Dispose()
            {
                _mutex.ReleaseMutex();
                _mutex.Dispose();
            }

            private static string MutexName(string path)
            {
                var full = System.IO.Path.GetFullPath(path ?? string.Empty).ToLowerInvariant();
                using (var sha = SHA1.Create())
                    return "CyneRex.File." + BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(full))).Replace("-", "");
            }
        }

        /// <summary>Writes the text as UTF-8 without a byte order mark</summary>
        public static void WriteAllText(string path, string text, bool useLock = true)
        {
            using (useLock ? new MutexLocker(path) : null)
                File.WriteAllText(path, text, Utf8WithoutBom);
        }

        public static void WriteAllBytes(string path, byte[] bytes, bool useLock = true)
        {
            using (useLock ? new MutexLocker(path) : null)
                File.WriteAllBytes(path, bytes);
        }

        /// <summary>Writes the whole stream, from its start, to the file</summary>
        public static void WriteAllStream(string path, Stream stream, int? bufferSize = null, bool useLock = true)
        {
            using (useLock ? new MutexLocker(path) : null)
            using (var file = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                if (stream.CanSeek)
                    stream.Position = 0;
                stream.CopyTo(file, bufferSize ?? 81920);
            }
        }
    }
}
