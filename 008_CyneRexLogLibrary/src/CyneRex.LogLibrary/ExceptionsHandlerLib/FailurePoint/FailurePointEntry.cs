/*
 * Serializable records describing where a task failed: task and unit-of-work IDs, thread, action
 * and error-target identifiers, the exception's type and message, and captured name/value variable
 * pairs. The registry keys each entry by TaskId and then by ThreadId, so at most one entry per
 * thread per task is kept. The Timestamp drives expiry there: entries older than the registry's
 * live time are hidden from reads and later removed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CyneRex.LogLibrary.FailurePoint
{
    [Serializable]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class FailurePointVariableEntry
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    [Serializable]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class FailurePointEntry
    {
        public Guid TaskId { get; set; }
        public Guid UowId { get; set; }
        public int ThreadId { get; set; }
        public int Port { get; set; } = -1;
        public bool IsHardStop { get; set; }

        /// <summary>
        /// Когда зафиксирован этот entry. Нужен для time-декей: старые entry устаревают.
        /// </summary>
        public DateTime Timestamp { get; set; } = DateTime.Now;

        /// <summary>
        /// Starts as an empty array rather than null, so an entry with no captured variables still
        /// yields an empty list.
        /// </summary>
        public IReadOnlyList<FailurePointVariableEntry> Variables { get; set; } = Array.Empty<FailurePointVariableEntry>();

        public string ActionId { get; set; }
        public string ActionGroupId { get; set; }
        public string ActionComment { get; set; }
        public string OnErrorTargetGroupId { get; set; }
        public string OnErrorTargetActionId { get; set; }
        public string ExceptionType { get; set; }
        public string ExceptionMessage { get; set; }
        public string ProjectName { get; set; }
    }
}
