/*
 * Contract for storing, reading and discarding per-task failure entries; FailurePointRegistry
 * implements it in memory with expiry and size limits.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CyneRex.LogLibrary.FailurePoint
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public interface IFailurePointRegistry
    {
        void Put(FailurePointEntry entry);
        IReadOnlyList<FailurePointEntry> Get(Guid taskId);
        void Clear(Guid taskId);
    }
}
