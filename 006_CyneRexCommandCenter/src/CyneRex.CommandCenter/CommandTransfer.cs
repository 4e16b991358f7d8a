/*
 * Sends text commands to a remote instance identified by a port and blocks the caller until a
 * matching answer arrives, the wait times out or the connection is declared failed. Every
 * CommandTransfer for the same port shares one TransferParams from a static dictionary, plus
 * per-port pending-event and fail-score dictionaries, all guarded by one per-port lock object. A
 * caller registers a CommandTransferEvent under a new Guid, sends the message through the shared
 * params and waits on the event. Performed and ResponseTasksIds later complete or fail that event.
 * A static background thread periodically calls RequestTasksIds per port, fails all pending events
 * when that call throws, and raises InstanceErrorTransfer after repeated failures.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using NLog;
using CyneRex.CommandCenter.Transfer;

namespace CyneRex.CommandCenter
{
    /// <summary>
    /// Per-port transport state shared by every CommandTransfer on that port; subclasses supply the
    /// actual send, reinitialisation and task-id request, and this base class turns answers into
    /// completed CommandTransferEvent objects.
    /// </summary>
    public abstract class TransferParams
    {
        #region Nested types

        protected static readonly NLog.Logger _log =
            NLog.LogManager.GetLogger("CyneRex.CommandCenter.CommandTransfer") ??
            NLog.LogManager.GetCurrentClassLogger();

        #endregion

        #region Fields

        /// <summary>
        /// Reference count of CommandTransfer objects using these params; CheckConnection skips the
        /// port while it is zero.
        /// </summary>
        protected int _commandTransferCount;
        /// <summary>
        /// Consecutive failures of the connection check; CheckConnection clears it on success and
        /// compares it with the instance max score after each failure.
        /// </summary>
        protected int _errorTransferCount;
        protected int _errorInstanceCount;
        /// <summary>
        /// Exposed as Disposing; while true, IsReady is false and Performed and ResponseTasksIds
        /// ignore their input.
        /// </summary>
        protected bool _disposedValue;

        #endregion

        #region Abstract Methods

        public abstract void SendMessage(string message, Guid id);
        public abstract void Reinit(int timeOut, Exception ex);
        public abstract void RequestTasksIds();

        #endregion

        #region Properties

        public string Address { get; set; }
        public string FullAddress { get; set; }

        /// <summary>
        /// Set by each CommandTransfer constructor, so the last-constructed owner's values win for
        /// the shared port.
        /// </summary>
        public int MessageTimeout { get; internal set; }
        public int OperationTimeout { get; internal set; }
        public CommandTransfer Parent { get; protected set; }
        public int Port { get; set; }
        public string Url { get; set; }
        public int WaitTickCount { get; set; }
        public bool Disposing => _disposedValue;
        /// <summary>
        /// Both Performed and ResponseTasksIds bail out unless this holds, since they reach the
        /// per-port dictionaries through Parent.
        /// </summary>
        public bool IsReady => (Parent != null) && !Disposing;
        public bool IsProjectMakerInstnaceInitialized { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Rebinds the shared params to a new owner; the CommandTransfer constructor calls it when
        /// the current owner has started disposing.
        /// </summary>
        public void UpdateParent(CommandTransfer newParent)
        {
            Parent = newParent;
        }

        /// <summary>
        /// Increment usage counter
        /// </summary>
        /// <remarks>Thread-safe</remarks>
        public void IncrementUsage() => Interlocked.Increment(ref _commandTransferCount);

        /// <summary>
        /// Decrement usage counter
        /// </summary>
        /// <remarks>Thread-safe</remarks>
        public void DecrementUsage() => Interlocked.Decrement(ref _commandTransferCount);

        /// <summary>
        /// Reset usage counter
        /// </summary>
        /// <remarks>Thread-safe</remarks>
        public void ClearUsage() => Interlocked.Exchange(ref _commandTransferCount, 0);

        /// <summary>
        /// Increment transfer error counter
        /// </summary>
        /// <remarks>Thread-safe</remarks>
        public void IncrementTransferError() => Interlocked.Increment(ref _errorTransferCount);

        /// <summary>
        /// Reset transfer error counter
        /// </summary>
        /// <remarks>Thread-safe</remarks>
        public void ClearTransferError() => Interlocked.Exchange(ref _errorTransferCount, 0);

        /// <summary>
        /// Increment remote instance error counter
        /// </summary>
        /// <remarks>Thread-safe</remarks>
        public void IncrementInstanceError() => Interlocked.Increment(ref _errorInstanceCount);
        /// <summary>
        /// Reset remote instance error counter
        /// </summary>
        /// <remarks>Thread-safe</remarks>
        public void ClearInstanceError() => Interlocked.Exchange(ref _errorInstanceCount, 0);

        #endregion

        #region Properties

        /// <summary>
        /// Usage counter
        /// </summary>
        public int CommandTransferCount
        {
            // Reads are not interlocked; a value read here may lag a concurrent Increment or
            // Decrement.
            get => _commandTransferCount;
            protected set => _commandTransferCount = value;
        }

        public int ErrorTransferCount
        {
            get => _errorTransferCount;
            protected set => _errorTransferCount = value;
        }

        public int ErrorInstanceCount
        {
            get => _errorInstanceCount;
            protected set => _errorInstanceCount = value;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Completes the pending event registered under id for this port, using a CRLF-separated
        /// answer whose first line is an error flag and whose third line is the payload or the
        /// error text.
        /// </summary>
        internal void Performed(string result, int port, Guid id)
        {
            if (!IsReady)
            {
                return;
            }
            // The same per-port lock SendMessageWait uses to register and remove events, so an
            // answer cannot race the registration.
            lock (Parent.GetSyncObjectInternal(port))
            {
                // An unknown id (already timed out, removed, or never registered) is silently
                // ignored.
                if (Parent.EventsAsyncTryGetValue(port, out var events)
                    && events.TryGetValue(id, out var handler))
                {
                    try
                    {
                        // The event is removed before parsing so a later duplicate answer for the
                        // same id finds nothing.
                        events.Remove(id);
                        if (Parent.FailsScoreTryGetValue(port, out var failsScore) && failsScore.ContainsKey(id))
                        {
                            failsScore.Remove(id);
                        }

                        // At most three parts, so a payload containing CRLF stays whole in
                        // answers[2]; e.g. "False\r\nx\r\na\r\nb" gives {"False","x","a\r\nb"}.
                        var answers = result.Split(new[] { "\r\n" }, 3, StringSplitOptions.None);
                        // An empty string, as passed by SendMessageWait after a failed send,
                        // splits into one part and takes the error branch.
                        if (answers.Length == 3)
                        {
                            // The first line means "error occurred": "False" stores the payload as
                            // Result. A first line that isn't a boolean string makes
                            // Convert.ToBoolean throw FormatException, which propagates after the
                            // finally runs.
                            if (!Convert.ToBoolean(answers[0]))
                            {
                                // ok
                                handler.Result = answers[2];
                            }
                            else
                            {
                                // On a "True" flag the third line is kept as the error text for
                                // the waiting caller.
                                handler.ErrorMessage = answers[2];
                                _log.Trace(
                                    "CommandTransfer: Empty or wrong answer. Message: {0} Answer: {1}",
                                    handler.Message,
                                    result);
                                handler.ErrorDetected = true;
                            }
                        }
                        else
                        {
                            // Fewer than three parts means no usable flag or payload, so the event
                            // is only marked as failed.
                            _log.Trace(
                                "CommandTransfer: Empty or wrong answer. Message: {0} Answer: {1}",
                                handler.Message,
                                result);
                            handler.ErrorDetected = true;
                        }
                    }
                    finally
                    {
                        // Runs on every path, including a parse exception, so the waiting thread
                        // is always released once the id was found.
                        handler.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Reconciles pending events for a port against the ids the remote reports as known; any
        /// pending id missing from the list gains a fail point, and one exceeding the max score is
        /// failed and dropped.
        /// </summary>
        internal void ResponseTasksIds(IList<Guid> ids, int port)
        {
            if (!IsReady)
            {
                return;
            }
            lock (Parent.GetSyncObjectInternal(port))
            {
                try
                {
                    // Nothing happens unless both per-port dictionaries exist, i.e.
                    // SendMessageWait has registered at least once for this port.
                    if (Parent.EventsAsyncTryGetValue(port, out var events)
                        && Parent.FailsScoreTryGetValue(port, out var failsScore))
                    {
                        // get missing tasks
                        var idsToRemove = new List<Guid>();
                        // Removal is deferred to idsToRemove because removing from a Dictionary
                        // while enumerating its Keys throws InvalidOperationException.
                        foreach (var key in events.Keys)
                        {
                            // List.Contains is linear, so this check costs pending count times
                            // reported count.
                            if (!ids.Contains(key))
                            {
                                // increment tasks failsCounter
                                if (!failsScore.ContainsKey(key))
                                {
                                    failsScore.Add(key, 0);
                                }

                                // Points are cumulative: a report that includes the id does not
                                // reset them. With the default max of 5, the sixth report missing
                                // the id fails it, because the test is fails > max.
                                failsScore[key]++;

                                // missing task can be not registered yet,
                                // so wait serveral times in other thread
                                if (Parent.IsExceededFailsScore(failsScore[key]))
                                {
                                    // Setting Handled after ErrorDetected wakes the waiter, which
                                    // then reads ErrorDetected as true.
                                    try
                                    {
                                        var handler = events[key];
                                        handler.ErrorDetected = true;
                                        handler.Handled = true;
                                    }
                                    catch (Exception ex)
                                    {
                                        _log.Trace(ex, "CommandTransfer: ResponseTasksIds failed");
                                    }

                                    // The id is queued for removal even if failing the handler
                                    // threw, so it cannot be counted again.
                                    idsToRemove.Add(key);
                                }
                            }
                        }

                        //remove it
                        if (idsToRemove.Any())
                        {
                            // Both dictionaries are cleaned so SendMessageWait's own removal
                            // afterwards finds nothing and does nothing.
                            foreach (var itdToRemove in idsToRemove)
                            {
                                events.Remove(itdToRemove);
                                failsScore.Remove(itdToRemove);
                            }

                            _log.Trace("CommandTransfer: Some task failed and was removed from the waiting");
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Trace(ex, "CommandTransfer: ResponseTasksIds failed");
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// One pending command: holds the message, the outcome fields set by the answering side, and a
    /// signal the sending thread blocks on until Handled becomes true or the wait times out.
    /// </summary>
    public class CommandTransferEvent :IDisposable
    {
        /// <summary>
        /// Tick length in milliseconds; WaitTickCount times this gives the wait timeout.
        /// </summary>
        public const int WaitTickMs = 15;

        /// <summary>
        /// Starts unsignalled with spin count 0, so Wait blocks on the kernel handle without
        /// spinning first.
        /// </summary>
        private readonly ManualResetEventSlim _signal = new ManualResetEventSlim(false, 0);
        /// <summary>
        /// Volatile so a thread reading Handled after a disposed-signal wait sees the latest write.
        /// </summary>
        private volatile bool _handled;
        /// <summary>
        /// 0 or 1; flipped with Interlocked.Exchange so only the first Dispose call releases the
        /// signal.
        /// </summary>
        private int _disposed;

        public CommandTransferEvent()
        {
            Result = string.Empty;
            ErrorMessage = string.Empty;
        }

        public string Message { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>
        /// A field rather than a property because SendMessageWait passes it directly as an out
        /// argument.
        /// </summary>
        public bool ErrorDetected;
        public int Timeout { get; set; }
        public int WaitTickCount { get; set; }
        public string Result { get; set; }
        /// <summary>
        /// Setting true records the flag and releases any waiter; the signal is one-way, so setting
        /// false afterwards does not reset it.
        /// </summary>
        public bool Handled
        {
            get => _handled;
            set
            {
                _handled = value;
                // False only clears the flag; the signal keeps whatever state it already had.
                if (value == false)
                {
                    return;
                }
                // Completion may arrive after SendMessageWait disposed the event; the
                // ObjectDisposedException is swallowed so late answers are harmless.
                try
                {
                    _signal.Set();
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// Zero or negative ticks mean wait forever; e.g. 8000 ticks give 8000 × 15 = 120000 ms.
        /// </summary>
        public TimeSpan WaitTimeout => WaitTickCount <= 0
            ? System.Threading.Timeout.InfiniteTimeSpan
            : TimeSpan.FromMilliseconds(WaitTickCount * (double)WaitTickMs);

        public bool WaitHandled() => WaitHandled(WaitTimeout);

        /// <summary>
        /// Returns true if Handled was set before the timeout and false on timeout.
        /// </summary>
        public bool WaitHandled(TimeSpan timeout)
        {
            try
            {
                return _signal.Wait(timeout);
            }
            catch (ObjectDisposedException)
            {
                // After disposal there is no signal to wait on, so the recorded flag is the best
                // answer.
                return _handled;
            }
        }

        public void Dispose()
        {
            // Exchange returns the previous value, so a second or concurrent call sees 1 and
            // returns without disposing again.
            if (Interlocked.Exchange(ref _disposed, 1) != 0)
            {
                return;
            }
            _signal.Dispose();
        }
    }

    /// <summary>
    /// Client-side handle for one port: constructing it joins or creates the shared per-port
    /// TransferParams, and disposing it releases that share and, for the last user, tears down all
    /// per-port state.
    /// </summary>
    public class CommandTransfer : MarshalByRefObject, IDisposable
    {
        #region Fields

        private static readonly NLog.Logger _log =
            NLog.LogManager.GetLogger("CyneRex.CommandCenter.CommandTransfer") ??
            NLog.LogManager.GetCurrentClassLogger();

        //check connection
        internal const int MESSAGE_TIMEOUT = 10;
        internal const int WAIT_TICK_MS = 15;

        /// <summary>
        /// Single process-wide thread running CheckConnection, created by Start.
        /// </summary>
        private static Thread _connectionDiagnosticThread;
        /// <summary>
        /// Pause between CheckConnection sweeps, set in the static constructor.
        /// </summary>
        private static int _coonectionDiagnosticThreadTimeout;
        /// <summary>
        /// Per-task limit of missing-id reports before ResponseTasksIds fails the task.
        /// </summary>
        private static int _failsMaxScore;
        /// <summary>
        /// Per-port limit of consecutive connection-check failures before InstanceErrorTransfer is
        /// raised.
        /// </summary>
        private static int _instanceMaxScore;
        /// <summary>
        /// One TransferParams per port, shared by every CommandTransfer created for that port.
        /// </summary>
        private static readonly ConcurrentDictionary<int, TransferParams> _transferParamsDict =
            new ConcurrentDictionary<int, TransferParams>();

        /// <summary>
        /// Serialises creation of new TransferParams so two constructors for the same port don't
        /// both build transports.
        /// </summary>
        private static readonly object _transferParamsSync = new object();
        /// <summary>
        /// Per port, the pending events keyed by command id. The inner Dictionary is not
        /// thread-safe and is only touched under that port's sync object.
        /// </summary>
        private static readonly ConcurrentDictionary<int, Dictionary<Guid, CommandTransferEvent>> _eventsAsyncDict =
            new ConcurrentDictionary<int, Dictionary<Guid, CommandTransferEvent>>();

        /// <summary>
        /// Per port, the fail score per pending command id, kept in step with _eventsAsyncDict
        /// under the same lock.
        /// </summary>
        private static readonly ConcurrentDictionary<int, Dictionary<Guid, int>> _failsScoreDict =
            new ConcurrentDictionary<int, Dictionary<Guid, int>>();

        /// <summary>
        /// Per-port lock objects. ClearCommandTransfer removes the entry, so a later GetSyncObject
        /// for that port creates a fresh object.
        /// </summary>
        private static readonly ConcurrentDictionary<int, object> _syncEventsDict =
            new ConcurrentDictionary<int, object>();

        /// <summary>
        /// The shared params for this instance's port; read-only, but the object itself may be
        /// rebound to another parent or disposed by ClearCommandTransfer.
        /// </summary>
        private readonly TransferParams _curTransferParam;
        /// <summary>
        /// The setting is passed as the minutes argument of TimeSpan(days, hours, minutes,
        /// seconds); e.g. 2 gives 120000 ms.
        /// </summary>
        private readonly TimeSpan _operationTimeout =
            new TimeSpan(0, 0, Global.GlobalSettings.InstanceCommandTimeout, 0);
        /// <summary>
        /// Set once by Dispose; makes CheckDisposing refuse new sends and marks this owner as
        /// replaceable in the constructor.
        /// </summary>
        private bool _disposing;
        private bool _stopped;
        #endregion

        #region Properties

        public bool IsStopped => _stopped;
        public ConnectionType ConnectionType { get; private set; }

        /// <summary>
        /// Forwards to the shared params so CheckConnection can see it; false when there are no
        /// params.
        /// </summary>
        public bool IsProjectMakerInstnaceInitialized
        {
            get => _curTransferParam?.IsProjectMakerInstnaceInitialized ?? false;
            set
            {
                if (_curTransferParam != null)
                {
                    _curTransferParam.IsProjectMakerInstnaceInitialized = value;
                }
            }
        }

        #endregion
        #region Event

        /// <summary>
        /// Raised by CheckConnection with the port when its consecutive failures exceed the
        /// instance max score, on each failing sweep until a success clears the count.
        /// </summary>
        public static event Action<int> InstanceErrorTransfer;

        private static void OnInstanceErrorTransfer(int port)
        {
            InstanceErrorTransfer?.Invoke(port);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Reads the sweep interval and both max scores once per process; later setting changes
        /// have no effect.
        /// </summary>
        static CommandTransfer()
        {
            // Sweep every 1000 ms when the IsProjectMaker flag is set, otherwise every 5000 ms.
            _coonectionDiagnosticThreadTimeout = Global.Variables.IsProjectMaker ? 1000 : 5000;
            // Both scores come from the settings store and default to 5 when absent.
            _instanceMaxScore = Global.GlobalSettings.Settings.ReadSetting<int>("ZenvalorPoster", "Threads", "InstanceMaxFailsScore", 5, false);
            _failsMaxScore = Global.GlobalSettings.Settings.ReadSetting<int>("ZenvalorPoster", "Threads", "TasksMaxFailsScore", 5, false);
        }

        /// <summary>
        /// Must be called for the connection check to run; only the first call with no existing
        /// thread creates and starts it, and as a background thread it does not keep the process
        /// alive.
        /// </summary>
        public static void Start()
        {
            if (_connectionDiagnosticThread == null)
            {
                _connectionDiagnosticThread = new Thread(CheckConnection)
                {
                    IsBackground = true,
                    Name = "CommandTransfer.CheckConnection"
                };
                _connectionDiagnosticThread.Start();
            }
        }
        #endregion

        /// <summary>
        /// Shortcut for a local pipe connection on the given port.
        /// </summary>
        public CommandTransfer(int port) : this("127.0.0.1", port, "server", ConnectionType.Pipe)
        {
        }

        /// <summary>
        /// Для инициализации 
        /// </summary>
        public CommandTransfer(string url, int port, string address, ConnectionType connectionType)
        {
            // Joins or creates the shared params for the port, counts this instance as a user, and
            // refreshes the shared timeouts. The connection type only matters when the params are
            // created; an existing entry is reused whatever its type.
            ConnectionType = connectionType;
            // Fast path without the lock; the lookup is repeated inside the lock because another
            // thread may have added the port meanwhile.
            if (!_transferParamsDict.TryGetValue(port, out _curTransferParam))
            {
                // Unsupported connection types throw NotSupportedException here, before anything
                // is added for the port.
                lock (_transferParamsSync)
                {
                    if (!_transferParamsDict.TryGetValue(port, out _curTransferParam))
                    {
                        TransferParams newParams;
                        switch (connectionType)
                        {
                            case ConnectionType.Pipe:
                                newParams = new WcfPipeParams(this, url, port, address);
                                break;
                            case ConnectionType.MemoryObject:
                                newParams = new MemoryObjectParams(this, url, port, address);
                                break;
                            default:
                                throw new NotSupportedException(
                                    $"Connection type {connectionType} is not supported.");
                        }
                        // GetOrAdd rather than a plain add, so the dictionary keeps a single entry
                        // even if it was filled outside this lock.
                        _curTransferParam = _transferParamsDict.GetOrAdd(port, newParams);
                    }
                }
            }
            else if (_curTransferParam.Parent._disposing)
            {
                // The current owner is disposing, so this new instance takes over as Parent. The
                // check is repeated under the params lock so only one constructor rebinds it.
                lock (_curTransferParam)
                {
                    if (_curTransferParam.Parent._disposing)
                    {
                        _curTransferParam.UpdateParent(this);
                    }
                }
            }
            // Counted on every path; Dispose decrements and the last user clears the port's state.
            _curTransferParam.IncrementUsage();
            // Converts the operation timeout into 15 ms ticks, e.g. 120000 / 15 = 8000, which
            // CommandTransferEvent turns back into a 120000 ms wait.
            _curTransferParam.WaitTickCount = (int)(_operationTimeout.TotalMilliseconds / WAIT_TICK_MS);
            _curTransferParam.OperationTimeout = (int)_operationTimeout.TotalMilliseconds;
            _curTransferParam.MessageTimeout = MESSAGE_TIMEOUT;
        }

        /// <summary>
        /// Leaves _curTransferParam null, so members that dereference it need a derived class that
        /// overrides them.
        /// </summary>
        protected CommandTransfer()
        {
        }

        /// <summary>
        /// Builds a command as CRLF-separated lines: address, command name, "true", then an is-xml
        /// flag and data. Name/value pairs and vector items go into one XMLC element; with both
        /// arrays null the data is empty.
        /// </summary>
        public static string CreateMessage(
            string address,
            string commandName,
            string[] simplParameters,
            string[] vectorParameter)
        {
            var sb = new StringBuilder();

            sb.Append(address).Append("\r\n"); //source id
            sb.Append(commandName).Append("\r\n"); //name
            sb.Append("true").Append("\r\n"); //with params

            // Example: ("server", "Click", {"X","10"}, null) gives
            // "server\r\nClick\r\ntrue\r\ntrue\r\n<XMLC><X>10</X></XMLC>".
            if (simplParameters != null || vectorParameter != null)
            {
                sb.Append("true").Append("\r\n"); //is xml

                var documentt = new XmlDocument();

                XmlNode nodec = documentt.CreateElement("XMLC");
                documentt.AppendChild(nodec);

                if (simplParameters != null)
                {
                    // Reads pairs, so the array needs an even length or the last name throws
                    // IndexOutOfRangeException. Each name must be a valid XML element name or
                    // CreateElement throws XmlException.
                    for (var i = 0; i < simplParameters.Length; i = i + 2)
                    {
                        XmlNode n = documentt.CreateElement(simplParameters[i]);
                        n.InnerText = simplParameters[i + 1];
                        nodec.AppendChild(n);
                    }
                }

                if (vectorParameter != null)
                {
                    // All vector values go into a single Array element of Item children, after the
                    // simple parameters.
                    XmlNode n = documentt.CreateElement("Array");
                        foreach (var t in vectorParameter)
                        {
                            XmlNode n2 = documentt.CreateElement("Item");
                            n2.InnerText = t;
                            n.AppendChild(n2);
                        }
                    nodec.AppendChild(n);
                }
                // OuterXml of the element alone, with no XML declaration, placed directly after
                // the flag line.
                sb.Append(documentt.OuterXml);
            }
            else
            {
                // Without parameters the message ends with the is-xml "false" line and its CRLF,
                // leaving empty data.
                sb.Append("false").Append("\r\n"); //is xml
                sb.Append(""); //data
            }

            return sb.ToString();
        }

        /// <summary>
        /// Single named parameter form: the fourth line "false" marks a non-XML payload, followed
        /// by the parameter name line and its value.
        /// </summary>
        public static string CreateMessage(
            string address,
            string commandName,
            string singlParameterName,
            string singlParameter)
        {
            var sb = new StringBuilder();

            sb.Append(address).Append("\r\n"); //source id
            sb.Append(commandName).Append("\r\n"); //name
            sb.Append("true").Append("\r\n"); //with params
            sb.Append("false").Append("\r\n"); //not collection
            sb.Append(singlParameterName).Append("\r\n");
            sb.Append(singlParameter);
            return sb.ToString();
        }

        /// <summary>
        /// Returns the second line of a message (the command name); used for tracing. Example:
        /// "server\r\nClick\r\ntrue" gives n = 6, i = 8, i2 = 13 and so "Click".
        /// </summary>
        public static string GetCommandName(string message)
        {
            if (string.IsNullOrEmpty(message))
                return string.Empty;

            // No CRLF means there is no second line, so the name is empty.
            var n = message.IndexOf("\r\n", StringComparison.Ordinal);

            if (n < 0)
                return string.Empty;

            // Skips the two-character CRLF separator.
            var i = n + 2;

            var i2 = message.IndexOf("\r\n", i, StringComparison.Ordinal);

            if (i2 >= 0)
                return message.Substring(i, i2 - i);

            return message.Substring(i);
        }

        /// <summary>
        /// Non-XML form with any number of raw lines after the header. A call with exactly two
        /// extra strings binds to the named-parameter overload instead, which produces the same
        /// text.
        /// </summary>
        public static string CreateMessage(string address, string commandName, params string[] singlParameters)
        {
            var sb = new StringBuilder();

            sb.Append(address).Append("\r\n"); //source id
            sb.Append(commandName).Append("\r\n"); //name
            sb.Append("true").Append("\r\n"); //with params
            sb.Append("false").Append("\r\n"); //not collection

            // An empty array leaves the message ending in "false\r\n", matching the parameterless
            // XML form's layout.
            sb.Append(string.Join("\r\n", singlParameters));

            return sb.ToString();
        }

        /// <summary>
        /// Sends one command and blocks until it is answered, fails or times out: register the
        /// event, send, wait, then unregister. The result is the answer payload, or empty on error,
        /// with the reason in errorMessage where one was given.
        /// </summary>
        public virtual string SendMessageWait(string message, out bool errorDetected, out string errorMessage)
        {
            // Cheap check before any per-port work; repeated under the lock because disposal can
            // happen in between.
            if (CheckDisposing())
            {
                errorDetected = true;
                errorMessage = "CommandTransfer has been disposed.";
                return string.Empty;
            }

            errorMessage = string.Empty;

            // Create event. Event is working on any single method.
            var ev = new CommandTransferEvent
            {
                Message = message,
                Timeout = MESSAGE_TIMEOUT,
                WaitTickCount = _curTransferParam.WaitTickCount
            };
            // Generate a new id for a new event.
            var id = Guid.NewGuid();
            // The shared params' port keys every per-port dictionary and lock used below.
            var port = _curTransferParam.Port;
            using (var activity = CommandCenterTracing.Source.StartActivity("browser.command", ActivityKind.Internal))
            {
                if (activity != null && activity.IsAllDataRequested)
                {
                    activity.SetTag("zp.command.id", id.ToString());
                    activity.SetTag("zp.command.name", GetCommandName(message));
                    activity.SetTag("zp.instance.port", port);
                }

                // Held only around registration and cleanup, never during the send or the wait, so
                // answers for other commands on the port can still complete.
                var remoteInstanceSync = GetSyncObject(port);
                lock (remoteInstanceSync)
                {
                    // If disposal started meanwhile, the event was never registered, so it is
                    // disposed here and nothing is left behind.
                    if (CheckDisposing())
                    {
                        errorDetected = true;
                        errorMessage = "CommandTransfer has been disposed.";
                        ev.Dispose();
                        return string.Empty;
                    }

                    // Registration happens before sending, so an answer that arrives before
                    // SendMessageLongWait2 returns still finds its event.
                    _eventsAsyncDict
                        .GetOrAdd(port, new Func<int, Dictionary<Guid, CommandTransferEvent>>(_ => new Dictionary<Guid, CommandTransferEvent>()))
                        .Add(id, ev);
                    // Starts the command's fail score at 0 for ResponseTasksIds; Add throws on a
                    // duplicate id, which a fresh Guid avoids.
                    _failsScoreDict
                        .GetOrAdd(port, new Func<int, Dictionary<Guid, int>>(_ => new Dictionary<Guid, int>()))
                        .Add(id, 0);
                }
                // Remote instance processes this message request and should send answer using ResponseClient.
                SendMessageLongWait2(ev.Message, ev.Timeout, id, out ev.ErrorDetected);

                //observer is registered before SENDING
                if (ev.ErrorDetected)
                {
                    // An empty answer routes through Performed's error branch, which marks the
                    // event failed and handled, so the wait below returns at once.
                    _curTransferParam.Performed(string.Empty, port, id);
                }

                // After that keep waiting until event handled.
                WaitEventAsync(ev);

                // Extract result
                errorDetected = ev.ErrorDetected;
                errorMessage = ev.ErrorMessage;
                var result = ev.Result;
                if (activity != null && activity.IsAllDataRequested && ev.ErrorDetected)
                {
                    activity.SetStatus(ActivityStatusCode.Error, ev.ErrorMessage);
                    activity.SetTag("zp.command.error", true);
                }

                // Cleanup is needed after a timeout or after Performed already removed the entry;
                // both removals are guarded, so either case is fine.
                lock (remoteInstanceSync)
                {
                    if (_eventsAsyncDict.TryGetValue(port, out var taskTransfer) && taskTransfer.ContainsKey(id))
                    {
                        taskTransfer.Remove(id);
                    }

                    if (_failsScoreDict.TryGetValue(port, out var faildTimesCounter) && faildTimesCounter.ContainsKey(id))
                    {
                        faildTimesCounter.Remove(id);
                    }

                    // Disposed under the lock; a late Handled set or wait on it swallows
                    // ObjectDisposedException.
                    ev.Dispose();
                }

                return result;
            }
        }



        /// <summary>
        /// Same as the three-argument form but discards the error message.
        /// </summary>
        public virtual string SendMessageWait(string message, out bool errorDetected)
        {
            string errorMessage;
            return SendMessageWait(message, out errorDetected, out errorMessage);
        }

        /// <summary>
        /// Blocks the calling thread until the event is handled or its WaitTimeout passes; a
        /// timeout marks it failed and handled. When trace logging is on, it also logs duration and
        /// outcome.
        /// </summary>
        private static void WaitEventAsync(CommandTransferEvent ev)
        {
            // Tells an attached debugger that this thread waits on another one, so evaluating it
            // does not just freeze.
            Debugger.NotifyOfCrossThreadDependency();
            // Total and last interation number can be logged.
            var stopwatch = _log.IsTraceEnabled ? new Stopwatch() : null;
            var timeout = false;
            try
            {
                if (_log.IsTraceEnabled)
                {
                    stopwatch.Start();
                }
                // Keep waiting until event is marked as handled or
                // error is detected to stop waiting.
                if (!ev.WaitHandled())
                {
                    // Setting Handled after ErrorDetected leaves the event in the same state a
                    // failed answer would.
                    timeout = true;
                    ev.ErrorDetected = true;
                    ev.Handled = true;
                }
            }
            finally
            {
                if (_log.IsTraceEnabled)
                {
                    stopwatch.Stop();
                    // Takes only the second line (the command name) for the log, not the whole
                    // message.
                    var data = ev.Message.Split(new[] { "\r\n" }, 5, StringSplitOptions.None);
                    var message = data.Length > 1 ? data[1] : String.Empty;
                    _log.Trace(ev.ErrorDetected
                        ? $"CommandTransfer: Event: {Environment.NewLine}{message}{Environment.NewLine}Time: {stopwatch.ElapsedMilliseconds}ms{Environment.NewLine}IsTimeout: {timeout}{Environment.NewLine}Handled: {ev.Handled}{Environment.NewLine}ErrorDetected: {ev.ErrorDetected}{Environment.NewLine}Error: {ev.ErrorMessage}"
                        : $"CommandTransfer: Event: {Environment.NewLine}{message}{Environment.NewLine}Time: {stopwatch.ElapsedMilliseconds}ms{Environment.NewLine}Handled: {ev.Handled}{Environment.NewLine}HasResult: {ev.Result?.Length > 0}");
                }
            }
        }

        [Obsolete("Not used now")]
        public virtual string SendMessageLongWait(string message, int timeOut, out bool errorDetected)
        {
            string errorMessage;
            return SendMessageLongWait(message, timeOut, out errorDetected, out errorMessage);
        }

        [Obsolete("Not used now")]
        public virtual string SendMessageLongWait(string message, int timeOut, out bool errorDetected, out string errorMessages)
        {
            errorDetected = true;
            errorMessages = "Obsolete";
            return string.Empty;
        }

        /// <summary>
        /// Sends one already registered message through the shared params. A timeout or
        /// cancellation fails at once; any other exception reinitialises the transport and retries
        /// the send once. The outcome is only errorDetected, since the answer arrives later through
        /// Performed.
        /// </summary>
        public virtual void SendMessageLongWait2(string message, int timeOut, Guid id, out bool errorDetected)
        {
            errorDetected = false;
            try
            {
                if (CheckDisposing())
                {
                    errorDetected = true;
                    return;
                }
                // Returns once the message is handed over; it does not wait for the answer.
                _curTransferParam.SendMessage(message, id);
            }
            catch (TimeoutException ex)
            {
                _log.Trace(ex, "CommandTransfer: Timeout. Message: " + message);
                errorDetected = true;
            }
            catch (OperationCanceledException ex)
            {
                _log.Trace(ex, "CommandTransfer: Operation cancelled. Message: " + message);
                errorDetected = true;
            }
            catch (Exception ex)
            {
                // Generic faults are treated as a broken transport, unlike timeouts and
                // cancellation, which are reported without a retry.
                _log.Trace(ex, "CommandTransfer: Pipe fault. Message: " + message);
                try
                {
                    if (CheckDisposing())
                    {
                        errorDetected = true;
                        return;
                    }
                    // The same id is resent after Reinit, so the registered event still matches
                    // the answer; a second failure of either step is final.
                    _curTransferParam.Reinit(timeOut, ex);
                    _curTransferParam.SendMessage(message, id);
                }
                catch (Exception exc)
                {
                    _log.Trace(exc, "CommandTransfer: Pipe fault second time. Message: " + message);
                    errorDetected = true;
                }
            }
        }
        /// <summary>
        /// True when this owner is disposing or stopped, or when the shared params have no parent
        /// or are disposed.
        /// </summary>
        private bool CheckDisposing()
        {
            // Checks this owner's flags as well as the shared params, since the params may already
            // belong to a newer owner.
            if (_disposing || _stopped || !_curTransferParam.IsReady)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Body of the diagnostic thread: it runs forever, sweeping every port each interval,
        /// asking live ports for their task ids, and on failure reinitialising, failing all pending
        /// commands and counting the error.
        /// </summary>
        private static void CheckConnection()
        {
            // The outer catch keeps one failed sweep from ending the thread.
            while (true)
            {
                try
                {
                    foreach (var t in _transferParamsDict)
                    {
                        var port = t.Key;
                        var curTransferParam = t.Value;
                        try
                        {
                            // With the IsProjectMaker flag set, ports are skipped until the
                            // instance is marked initialised.
                            if (Global.Variables.IsProjectMaker && !curTransferParam.IsProjectMakerInstnaceInitialized)
                            {
                                continue;
                            }

                            // Ports with no users or disposed params are not probed, and their
                            // error count is left unchanged.
                            if ((curTransferParam.CommandTransferCount == 0) || curTransferParam.Disposing)
                            {
                                continue;
                            }

                            // A throw here is what counts as a connection failure; returning
                            // normally clears the error count on the next line.
                            curTransferParam.RequestTasksIds();
                            curTransferParam.ClearTransferError();
                        }
                        catch (Exception ex)
                        {
                            try
                            {
                                // The same users/disposal check repeated, because it may have
                                // changed after the probe failed. Any exception from Reinit is
                                // swallowed so the cleanup in finally still runs.
                                if ((curTransferParam.CommandTransferCount != 0) && !curTransferParam.Disposing)
                                { curTransferParam.Reinit(MESSAGE_TIMEOUT, ex); }
                            }
                            catch
                            {
                            }
                            finally
                            {
                                // Same per-port lock as SendMessageWait, so no command registers
                                // or unregisters while the port's waits are failed.
                                lock (GetSyncObject(port))
                                {
                                    if (_eventsAsyncDict.TryGetValue(port, out var eventsAsyncTemp))
                                    {
                                        _failsScoreDict.TryGetValue(port, out var failsScoreTemp);
                                        if (eventsAsyncTemp.Any())
                                        {
                                            foreach (var handler in eventsAsyncTemp)
                                            {
                                                handler.Value.ErrorDetected = true;
                                                handler.Value.Handled = true;
                                            }

                                            // The inner dictionaries are emptied but stay in
                                            // place, so the port keeps working once the connection
                                            // recovers.
                                            eventsAsyncTemp.Clear();
                                            failsScoreTemp?.Clear();
                                        }
                                    }
                                }

                                _log.Trace("CommandTransfer: Pipe connection fault, all task was removed from the waiting");
                                // Counts this failure; it keeps growing until a successful probe
                                // clears it.
                                curTransferParam.IncrementTransferError();
                                // With the default limit of 5, the sixth consecutive failure
                                // raises the event, and each further failure raises it again.
                                if (curTransferParam.ErrorTransferCount > _instanceMaxScore)
                                {
                                    OnInstanceErrorTransfer(curTransferParam.Port);
                                    _log.Trace($"CommandTransfer: Pipe connection fault, error count exceeded {_instanceMaxScore} times. Stop the instance with {port} port");
                                }
                            }
                        }
                    }

                    // The pause is inside the try, so a sweep that throws skips it and starts the
                    // next sweep immediately.
                    Thread.Sleep(_coonectionDiagnosticThreadTimeout);
                }
                catch (Exception ex)
                {
                    _log.Trace(ex, "CommandTransfer: Check instance failed");
                }
            }
        }

        /// <summary>
        /// GetOrAdd with a ready object allocates on every call, but only the first one stored for
        /// the port is ever returned.
        /// </summary>
        private static object GetSyncObject(int pipeNumber) => _syncEventsDict.GetOrAdd(pipeNumber, new object());

        internal object GetSyncObjectInternal(int pipeNumber) => GetSyncObject(pipeNumber);
        internal bool EventsAsyncTryGetValue(
            int key,
            out Dictionary<Guid, CommandTransferEvent> value)
            => _eventsAsyncDict.TryGetValue(key, out value);
        internal bool FailsScoreTryGetValue(
            int key,
            out Dictionary<Guid, int> value)
            => _failsScoreDict.TryGetValue(key, out value);
        /// <summary>
        /// Strictly greater: with a limit of 5, a score of 6 fails the task.
        /// </summary>
        internal bool IsExceededFailsScore(int fails) => fails > _failsMaxScore;

        /// <summary>
        /// Called when the remote instance has stopped: fails all pending commands and drops the
        /// port's state whatever the number of users, then disposes this owner.
        /// </summary>
        public void InstanceStopped()
        {
            if (_stopped)
            {
                return;
            }

            // Set before Dispose so Dispose does not decrement the usage count that was just
            // cleared.
            _stopped = true;
            if (_curTransferParam != null)
            {
                // Zeroing the shared count stops CheckConnection probing the port even if other
                // owners still exist.
                _curTransferParam.ClearUsage();
                ClearCommandTransfer();
            }
            Dispose();
        }

        /// <summary>
        /// Releases this owner's share of the port; the user who brings the count to zero tears
        /// down the port's state. Only the first call does anything.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposing)
            {
                // For code analysis.
                _disposing = true;
                // A stopped owner or a zero count is skipped, so the count never goes below zero
                // through this path.
                if (!_stopped && _curTransferParam != null && (_curTransferParam.CommandTransferCount > 0))
                {
                    _curTransferParam.DecrementUsage();
                    // The decrement and this check are separate operations, so they are not atomic
                    // with respect to other owners.
                    if (_curTransferParam.CommandTransferCount == 0)
                    {
                        ClearCommandTransfer();
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Fails every pending command on the port, removes its event, fail-score and lock entries
        /// and its params from the static maps, then disposes the params if they implement
        /// IDisposable.
        /// </summary>
        private void ClearCommandTransfer()
        {
            var port = _curTransferParam.Port;
            TransferParams temp;
            lock (GetSyncObject(port))
            {
                if (_eventsAsyncDict.TryRemove(port, out var eventsAsyncTemp))
                {
                    foreach (var handler in eventsAsyncTemp)
                    {
                        handler.Value.ErrorDetected = true;
                        handler.Value.Handled = true;
                    }

                    eventsAsyncTemp.Clear();
                }
                if (_failsScoreDict.TryRemove(port, out var faildTimesCounter))
                {
                    faildTimesCounter.Clear();
                }
                // Dropping the lock object means the next user of this port locks on a new object.
                _syncEventsDict.TryRemove(port, out _);
            }
            // Removed outside the lock; a later constructor for the port will create new params.
            _transferParamsDict.TryRemove(port, out temp);
            (temp as IDisposable)?.Dispose();
            (_curTransferParam as IDisposable)?.Dispose();
        }
    }
}
