/*
 * Downloads an HTTP resource through the Chilkat library and returns the outcome as out
 * parameters. The static DownloadDirectly creates one ResourceExecutorCK per call and stores the
 * ParseData on it. It runs Execute either inline or on a background thread while polling
 * ParseData.IsAborted, then builds the result text, bytes, response code and cookies from the
 * executor's fields according to the requested response type. Chilkat callbacks drive an abort
 * deadline and a progress log, and helper methods derive download file paths from the response
 * header and target URL. Settings flags and regexes are loaded once in the static constructor and
 * shared by all instances.
 */
using Chilkat;
using CommonTypes;
using Global;
using Global.Browser;
using Global.FileSystem;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using ProgressInfoEventArgs = Chilkat.ProgressInfoEventArgs;

namespace HttpExecutor
{
	public sealed partial class ResourceExecutorChilkat : IResourceExecutor
	{
		/// <summary>
		/// Single shared instance through which callers reach the IResourceExecutor implementation.
		/// </summary>
		public static readonly ResourceExecutorChilkat Instance = new ResourceExecutorChilkat();

		public sealed partial class ResourceExecutorCK
		{
			/// <summary>
			/// Static state below is set once in the static constructor and shared by every
			/// executor instance.
			/// </summary>
			private static readonly Logger Log;

			private static readonly HttpLogger httpLogger;

			private static readonly bool primaryOption;

			private Chilkat.HttpRequest request;

			private Chilkat.HttpResponse response;

			private bool isError;

			private ParseData data;

			private byte[] resultBytes;

			private byte[] headerBytes;

			public string TmpResultPath;

			private string executorName = l.da(-1537089002);

			internal bool useLegacyMultipartHandler = true;

			private static readonly FileHelper fileHelper;

			private bool isCompleted;

			private DateTime startTime;

			/// <summary>
			/// Collects progress lines from OnProgressInfo; RequestString reports an empty string
			/// while this is null.
			/// </summary>
			private StringBuilder requestLog;

			private static volatile int requestCounter;

			private static bool secondaryOption;

			private int responseCode;

			private string resultHeader;

			private string resultString;

			private string resultPath;

			private string resultError;

			private static readonly Regex patternRegex1;

			private static readonly Regex patternRegex2;

			private static readonly Regex patternRegex3;

			private static readonly Regex patternRegex4;

			private static readonly Regex patternRegex5;

			private static readonly Regex patternRegex6;

			/// <summary>
			/// Cookie strings gathered for the response; ResultCookie joins them with a separator
			/// only between entries, so an empty list yields an empty string.
			/// </summary>
			private readonly List<string> cookies = new List<string>();

			public bool IsError
			{
				get
				{
					return isError;
				}
				private set
				{
					isError = value;
				}
			}

			public ParseData Data
			{
				get
				{
					return data;
				}
				set
				{
					data = value;
				}
			}

			public byte[] ResultBytes
			{
				get
				{
					return resultBytes;
				}
				private set
				{
					resultBytes = value;
				}
			}

			private byte[] GetHeaderBytes()
			{
				return headerBytes;
			}

			private void SetHeaderBytes(byte[] value)
			{
				headerBytes = value;
			}

			public int ResponseCode
			{
				get
				{
					return responseCode;
				}
				set
				{
					responseCode = value;
				}
			}

			public string ResultHeader
			{
				get
				{
					return resultHeader;
				}
				set
				{
					resultHeader = value;
				}
			}

			public string ResultString
			{
				get
				{
					return resultString;
				}
				set
				{
					resultString = value;
				}
			}

			public string ResultPath
			{
				get
				{
					return resultPath;
				}
				set
				{
					resultPath = value;
				}
			}

			public string ResultError
			{
				get
				{
					return resultError;
				}
				set
				{
					resultError = value;
				}
			}

			public string RequestString
			{
				get
				{
					if (requestLog != null)
					{
						return requestLog.ToString();
					}
					return string.Empty;
				}
			}

			public string ResultCookie
			{
				get
				{
					StringBuilder stringBuilder = new StringBuilder();
					foreach (string item in cookies)
					{
						if (stringBuilder.Length > 0)
						{
							stringBuilder.Append(l.da(-1537088990));
						}
						stringBuilder.Append(item);
					}
					return stringBuilder.ToString();
				}
			}
			protected void InvokeRequestNotify(CyneRex.EventArguments.TrafficMonitor.RequestNotifyEventArgs args, ParseData parseData)
			{
				HttpExecutorWorker.Instance.InvokeRequestNotify(args, parseData);
			}

			protected void InvokeResponseNotify(CyneRex.EventArguments.TrafficMonitor.ResponseNotifyEventArgs args, ParseData parseData)
			{
				HttpExecutorWorker.Instance.InvokeResponsetNotify(args, parseData);
			}

			static ResourceExecutorCK()
			{
				Log = LogManager.GetCurrentClassLogger();
				httpLogger = new HttpLogger();
				fileHelper = new FileHelper();
				// With no settings object, primaryOption falls back to true, while the settings
				// default is false.
				if (GlobalSettings.Settings != null)
				{
					primaryOption = GlobalSettings.Settings.ReadSetting<bool>(l.da(-1537088232), l.da(-1537089010), l.da(-1537089000), false, false);
				}
				else
				{
					primaryOption = true;
				}
				// secondaryOption has no fallback branch, so without settings it keeps the default
				// false of a static bool.
				if (GlobalSettings.Settings != null)
				{
					secondaryOption = GlobalSettings.Settings.ReadSetting<bool>(l.da(-1537088232), l.da(-1537088214), l.da(-1537088217), true, false);
				}
				// The patterns are built once here so every instance reuses the same Regex
				// objects.
				patternRegex1 = new Regex(l.da(-1537088804));
				patternRegex2 = new Regex(l.da(-1537088775));
				patternRegex3 = new Regex(l.da(-1537088889));
				patternRegex4 = new Regex(l.da(-1537088863));
				patternRegex5 = new Regex(l.da(-1537088929));
				patternRegex6 = new Regex(l.da(-1537088911));
			}

			/// <summary>
			/// Each call uses a fresh executor, so no result state carries over between downloads;
			/// any exception is turned into empty outputs plus its message in error.
			/// </summary>
			public static void DownloadDirectly(ParseData data, out string result, out byte[] bytes, out int respCode, out bool timeoutExpired, out string cookie, out string error, bool needThread = false, bool needDoEvents = false, Func<bool> fCheckFunc = null, bool useLegacyMultipartHandler = true)
			{
				try
				{
					timeoutExpired = false;
					ResourceExecutorCK executor = new ResourceExecutorCK
					{
						Data = data
					};
					executor.useLegacyMultipartHandler = useLegacyMultipartHandler;
					// On the threaded path, the caller polls every 50 ms and stops waiting as soon
					// as Data.IsAborted turns true, which is how the abort deadline ends the wait.
					if (needThread)
					{
						DownloadCheck checkDelegate = null;
						if (fCheckFunc != null)
						{
							checkDelegate = fCheckFunc.Invoke;
						}
						AsyncMethodCallerThread asyncMethodCaller = executor.ExecuteThread;
						IAsyncResult asyncResult = asyncMethodCaller.BeginInvoke(needDoEvents, checkDelegate, null, null);
						while (!asyncResult.IsCompleted && !timeoutExpired)
						{
							Thread.Sleep(50);
							timeoutExpired = executor.Data.IsAborted;
						}
						// EndInvoke is skipped after an abort, so the caller returns without
						// waiting for the worker to finish.
						if (!timeoutExpired)
						{
							asyncMethodCaller.EndInvoke(asyncResult);
						}
					}
					else
					{
						executor.Execute();
						timeoutExpired = executor.Data.IsAborted;
					}
					// Output is built only if the run reported no error and produced at least one
					// of header, text or file path; otherwise the empty defaults below are used.
					if (!executor.IsError && (!string.IsNullOrEmpty(executor.ResultHeader) || !string.IsNullOrEmpty(executor.ResultString) || !string.IsNullOrEmpty(executor.ResultPath)))
					{
						// The default case covers plain and header-plus-body responses: the header
						// and text are joined by a separator, or the text alone is used when there
						// is no header.
						switch (executor.Data.Responce)
						{
						default:
							result = (string.IsNullOrEmpty(executor.ResultHeader) ? executor.ResultString : (executor.ResultHeader + l.da(-1537088467) + executor.ResultString));
							break;
						case ResponceType.ResponceToFile:
							result = executor.ResultPath;
							break;
						case ResponceType.ResponceHeaderAndFile:
							result = executor.ResultHeader + l.da(-1537088467) + executor.ResultPath;
							break;
						}
						// Header-only types replace the byte result with the header bytes;
						// header-plus-body concatenates header, the ASCII separator and the body
						// bytes; other types keep the bytes as they are.
						if (data.NeedReturnResultBytes)
						{
							switch (executor.Data.Responce)
							{
							case ResponceType.ResponceHeader:
							case ResponceType.ResponceHeaderAndFile:
								executor.ResultBytes = executor.GetHeaderBytes().ToArray();
								break;
							case ResponceType.ResponceHeaderAndBody:
								executor.ResultBytes = executor.GetHeaderBytes().Concat(Encoding.ASCII.GetBytes(l.da(-1537088467))).Concat(executor.ResultBytes).ToArray();
								break;
							}
						}
						bytes = executor.ResultBytes;
						respCode = executor.ResponseCode;
						// Cookies are returned only when the caller asked for them, and are null
						// otherwise.
						cookie = (data.NeedReturnResultCookie ? executor.ResultCookie : null);
					}
					else
					{
						result = string.Empty;
						bytes = null;
						respCode = 0;
						cookie = string.Empty;
					}
					// The error text is copied on both branches, so a failed run still reports its
					// message.
					error = executor.ResultError;
				}
				catch (Exception ex)
				{
					// timeoutExpired counts as true when data is missing, so callers treat that
					// case as aborted.
					timeoutExpired = data == null || data.IsAborted;
					result = string.Empty;
					bytes = null;
					respCode = 0;
					cookie = string.Empty;
					error = ex.Message;
				}
			}

			/// <summary>
			/// Runs Execute on a new thread and blocks until isCompleted becomes true or checkFunc
			/// returns true; breaking early leaves the worker thread running.
			/// </summary>
			public void ExecuteThread(bool needDoEvents = false, DownloadCheck checkFunc = null)
			{
				isCompleted = false;
				new Thread(Execute).Start();
				// Polling is slower when needDoEvents is set (50 ms instead of 15 ms).
				int sleepInterval = (needDoEvents ? 50 : 15);
				while (!isCompleted)
				{
					Thread.Sleep(sleepInterval);
					if (checkFunc != null && checkFunc())
					{
						break;
					}
				}
			}

			/// <summary>
			/// Chilkat abort callback that enforces a deadline measured from startTime with a grace
			/// margin: Timeout 40000 gives 43000 ms, and Timeout 10000 gives 10000 + 1000 = 11000
			/// ms.
			/// </summary>
			private void OnAbortCheck(object sender, AbortCheckEventArgs e)
			{
				int timeout = ((Data.Timeout > 30000) ? (Data.Timeout + 3000) : (Data.Timeout + Data.Timeout / 10));
				if (!(DateTime.Now - startTime <= new TimeSpan(0, 0, 0, 0, timeout)))
				{
					// Setting IsAborted is what the polling loop in DownloadDirectly watches,
					// alongside telling Chilkat to stop.
					Data.IsAborted = true;
					e.Abort = true;
				}
			}

			/// <summary>
			/// Each progress name/value pair goes to the HTTP logger, tagged with the thread id,
			/// and is also appended to requestLog when it exists.
			/// </summary>
			private void OnProgressInfo(object sender, ProgressInfoEventArgs e)
			{
				httpLogger.Write(Thread.CurrentThread.ManagedThreadId, e.Name + l.da(-1537085951) + e.Value);
				requestLog?.AppendLine(e.Name + l.da(-1537085951) + e.Value);
			}

			/// <summary>
			/// Writes the method, URL, the RemoveDefaultHeaders flag and every request header as
			/// one log entry; failures are only logged at debug level so logging cannot break the
			/// request.
			/// </summary>
			private void LogRequest(string url)
			{
				try
				{
					StringBuilder stringBuilder = new StringBuilder(l.da(-1537085925));
					stringBuilder.Append(Data.HttpMethod).Append(' ').Append(url).Append(l.da(-1537085920))
						.Append(Data.RemoveDefaultHeaders);
					int headerCount = request.NumHeaderFields;
					for (int i = 0; i < headerCount; i++)
					{
						stringBuilder.Append(l.da(-1537085503)).Append(request.GetHeaderName(i)).Append(l.da(-1537085854))
							.Append(request.GetHeaderValue(i));
					}
					httpLogger.Write(Thread.CurrentThread.ManagedThreadId, stringBuilder.ToString());
				}
				catch (Exception ex)
				{
					Log.Debug(ex, l.da(-1537085477));
				}
			}

			/// <summary>
			/// Repeats Execute unconditionally countOfTry times; zero or a negative count runs
			/// nothing, and each run overwrites the previous result fields.
			/// </summary>
			public void Execute(int countOfTry)
			{
				for (int i = 0; i < countOfTry; i++)
				{
					Execute();
				}
			}

			/// <summary>
			/// Strips a fixed set of substrings one after another, so each one is removed wherever
			/// it appears in the name.
			/// </summary>
			private string RemoveInvalidChars(string value)
			{
				return value.Replace(l.da(-1537085555), string.Empty).Replace(l.da(-1537089536), string.Empty).Replace(l.da(-1537088616), string.Empty)
					.Replace(l.da(-1537085563), string.Empty)
					.Replace(l.da(-1537085539), string.Empty)
					.Replace(l.da(-1537085547), string.Empty)
					.Replace(l.da(-1537085523), string.Empty)
					.Replace(l.da(-1537088307), string.Empty)
					.Replace(l.da(-1537085531), string.Empty)
					.Replace(l.da(-1537088483), string.Empty)
					.Replace(l.da(-1537088467), string.Empty)
					.Replace(l.da(-1537088491), string.Empty);
			}

			/// <summary>
			/// Chooses the download path from the response header, which is lowercased first, so a
			/// name taken from it is lowercase too.
			/// </summary>
			private string GetResultFilePath()
			{
				string directory = GetDownloadDirectory();
				string fileName = string.Empty;
				string extension = string.Empty;
				bool alreadyhasextension = false;
				if (!string.IsNullOrEmpty(ResultHeader))
				{
					string header = ResultHeader.ToLowerInvariant();
					// When the first marker is present, the regex match becomes the file name with
					// its own extension, and URL-based naming is skipped.
					if (header.Contains(l.da(-1537085507)))
					{
						Match match = new Regex(l.da(-1537085625)).Match(header);
						if (match.Success)
						{
							string name = RemoveInvalidChars(match.Value);
							fileName = fileName + directory + name;
							alreadyhasextension = true;
						}
					}
					else if (header.Contains(l.da(-1537085637)))
					{
						// Otherwise the last match is split into exactly two parts that look up an
						// extension in FileExtensions.Extensions; with no matching entry the
						// extension stays empty.
						MatchCollection matchCollection = new Regex(l.da(-1537087284)).Matches(header);
						if (matchCollection.Count > 0)
						{
							Match lastMatch = matchCollection[matchCollection.Count - 1];
							if (lastMatch.Success)
							{
								string[] splittingextension = lastMatch.Value.Trim().Split(new string[1] { l.da(-1537089536) }, StringSplitOptions.RemoveEmptyEntries);
								if (splittingextension.Length == 2 && FileExtensions.Extensions.ContainsKey(splittingextension[0]))
								{
									Tuple<string, string> tuple = FileExtensions.Extensions[splittingextension[0]].Find((Tuple<string, string> item) => item.Item1.Equals(splittingextension[1]));
									if (tuple != null)
									{
										extension = tuple.Item2;
									}
								}
							}
						}
					}
				}
				return BuildFilePath(alreadyhasextension, extension, fileName, directory);
			}

			/// <summary>
			/// The temp path is always derived from the URL and always gets the fixed suffix,
			/// because needAddPostFix forces it.
			/// </summary>
			private string GetTempResultFilePath()
			{
				string directory = GetDownloadDirectory();
				return BuildFilePath(alreadyhasextension: false, l.da(-1537087349), string.Empty, directory, needAddPostFix: true);
			}

			/// <summary>
			/// Falls back to the system temp folder, makes sure the path ends with a separator so
			/// names can be appended directly, and creates the folder if needed.
			/// </summary>
			private string GetDownloadDirectory()
			{
				string directory = Path.GetTempPath();
				if (!string.IsNullOrEmpty(Data.DownloadsPath))
				{
					directory = Data.DownloadsPath;
				}
				if (!directory.EndsWith(l.da(-1537085555)))
				{
					directory += l.da(-1537085555);
				}
				if (!Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}
				return directory;
			}

			private string BuildFilePath(bool alreadyhasextension, string ext, string fileName, string dstPath, bool needAddPostFix = false)
			{
				// A name already taken from the header is used as is; otherwise the name comes
				// from the last URL segment, or from the whole address when that segment is empty
				// or a single separator.
				if (!alreadyhasextension)
				{
					Uri uri = new Uri(Data.TargetAddress);
					string lastSegment = uri.Segments.LastOrDefault();
					string name = lastSegment;
					if (string.IsNullOrEmpty(lastSegment) || lastSegment == l.da(-1537089536))
					{
						name = Data.TargetAddress;
					}
					name = RemoveInvalidChars(HttpUtility.UrlDecode(name));
					if (lastSegment == l.da(-1537089536))
					{
						name = name.Replace(l.da(-1537087333), string.Empty);
					}
					// The non-short-circuit | evaluates both operands; the extension is added when
					// the name lacks the marker or a postfix is forced.
					if (!name.Contains(l.da(-1537087333)) | needAddPostFix)
					{
						name += ext;
					}
					fileName = dstPath + name;
					// Long paths are trimmed from the front of the name so the full path becomes
					// 259 characters; for example, a 20-char folder and a 280-char name give
					// Substring(41), leaving a 239-char name.
					if (fileName.Length >= 260)
					{
						name = name.Substring(fileName.Length - 259);
						fileName = dstPath + name;
					}
				}
				return fileHelper.CreatePath(fileName, dstPath, l.da(-1537087341), 255);
			}

			/// <summary>
			/// Null or whitespace input is returned unchanged; otherwise five fixed substitutions
			/// are applied in order.
			/// </summary>
			private static string ReplaceSpecialChars(string value)
			{
				if (!string.IsNullOrWhiteSpace(value))
				{
					return value.Replace(l.da(-1537087314), l.da(-1537087302)).Replace(l.da(-1537087310), l.da(-1537087423)).Replace(l.da(-1537087399), l.da(-1537088307))
						.Replace(l.da(-1537087404), l.da(-1537085547))
						.Replace(l.da(-1537087391), l.da(-1537085523));
				}
				return value;
			}

			public delegate void AsyncMethodCaller();

			/// <summary>
			/// Signature matching ExecuteThread, so DownloadDirectly can start it with BeginInvoke.
			/// </summary>
			public delegate void AsyncMethodCallerThread(bool needDoEvents, DownloadCheck checkFunc);

			/// <summary>
			/// Wraps the caller's Func&lt;bool&gt; so ExecuteThread can stop waiting early.
			/// </summary>
			public delegate bool DownloadCheck();
		}

		/// <summary>
		/// Instance entry point that forwards every argument to the static
		/// ResourceExecutorCK.DownloadDirectly.
		/// </summary>
		public void DownloadDirectly(ParseData data, out string result, out byte[] bytes, out int respCode, out bool timeoutExpired, out string cookie, out string error, bool needThread = false, bool needDoEvents = false, Func<bool> checkFunc = null, bool useLegacyMultipartHandler = true)
		{
			ResourceExecutorCK.DownloadDirectly(data, out result, out bytes, out respCode, out timeoutExpired, out cookie, out error, needThread, needDoEvents, checkFunc, useLegacyMultipartHandler);
		}
	}
}
