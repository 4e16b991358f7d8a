/*
 * Keeps the latest failure entry for each thread of each task in memory, in a concurrent two-level
 * map from TaskId to ThreadId. Put overwrites the thread's slot, then trims that task's map: first
 * expired entries, then, if it is still over the size cap, the oldest ones. At most once per
 * live-time interval, Put also sweeps every task and drops tasks left empty. Get filters out
 * expired entries as it reads, so callers don't see stale ones even before a sweep runs. Clear
 * drops a whole task at once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CyneRex.LogLibrary.FailurePoint
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public sealed class FailurePointRegistry : IFailurePointRegistry
    {
        public static readonly TimeSpan DefaultLiveTime = TimeSpan.FromHours(2);
        public const int DefaultMaxEntriesPerTask = 64;

        private readonly TimeSpan _liveTime;
        private readonly int _maxEntriesPerTask;
        private readonly ConcurrentDictionary<Guid, ConcurrentDictionary<int, FailurePointEntry>> _byTask = new ConcurrentDictionary<Guid, ConcurrentDictionary<int, FailurePointEntry>>();

        // Делаем два этапа чистки: time-декей per-entry(sweep при Put) и
        // periodic global-sweep(ленивый, раз в _liveTime) для осиротевших TaskId.
        private long _lastGlobalSweepTicks = DateTime.MinValue.Ticks;

        public FailurePointRegistry() : this(DefaultLiveTime, DefaultMaxEntriesPerTask)
        {
        }

        public FailurePointRegistry(TimeSpan liveTime, int maxEntriesPerTask)
        {
            _liveTime = liveTime;
            _maxEntriesPerTask = maxEntriesPerTask;
        }

        public void Put(FailurePointEntry entry)
        {
            if (entry == null)
            {
                return;
            }
            var byThread = _byTask.GetOrAdd(entry.TaskId, _ => new ConcurrentDictionary<int, FailurePointEntry>());
            // A second failure on the same thread replaces the first, so each thread holds only
            // its latest entry.
            byThread[entry.ThreadId] = entry;
            SweepIfNeeded(byThread);
            MaybeSweepOrphanedTasks();
        }

        public IReadOnlyList<FailurePointEntry> Get(Guid taskId)
        {
            if (!_byTask.TryGetValue(taskId, out var byThread))
            {
                return Array.Empty<FailurePointEntry>();
            }
            var now = DateTime.Now;
            // An entry exactly at its expiry instant is still returned. Ordering by ThreadId gives
            // the same order no matter how the dictionary enumerates.
            return byThread.Values
                .Where(e => e.Timestamp.Add(_liveTime) >= now)
                .OrderBy(e => e.ThreadId)
                .ToList();
        }

        public void Clear(Guid taskId)
        {
            _byTask.TryRemove(taskId, out _);
        }

        private void SweepIfNeeded(ConcurrentDictionary<int, FailurePointEntry> byThread)
        {
            var now = DateTime.Now;
            foreach (var kvp in byThread)
            {
                if (kvp.Value.Timestamp.Add(_liveTime) < now)
                {
                    byThread.TryRemove(kvp.Key, out _);
                }
            }
            // With the default cap of 64 and 70 entries left after expired ones are removed, the 6
            // with the oldest Timestamp are removed.
            if (byThread.Count <= _maxEntriesPerTask)
            {
                return;
            }
            // too many in one task — drop oldest by timestamp, keep maxEntriesPerTask newest
            foreach (var kvp in byThread
                .OrderBy(kvp => kvp.Value.Timestamp)
                .Take(byThread.Count - _maxEntriesPerTask)
                .Select(kvp => kvp.Key)
                .ToList())
            {
                byThread.TryRemove(kvp, out _);
            }
        }

        private void MaybeSweepOrphanedTasks()
        {
            var now = DateTime.Now.Ticks;
            var last = System.Threading.Interlocked.Read(ref _lastGlobalSweepTicks);
            // The stamp starts at DateTime.MinValue, so with the default two-hour live time the
            // first Put runs a global sweep.
            if (now - last < _liveTime.Ticks)
            {
                return;
            }
            // Only the thread whose compare-exchange succeeds runs the sweep; the others return,
            // so concurrent Puts don't sweep twice in one interval.
            if (System.Threading.Interlocked.CompareExchange(
                ref _lastGlobalSweepTicks, now, last) != last)
            {
                return; // кто-то другой уже сейчас sweep'ит
            }
            var cutoff = new DateTime(now);
            foreach (var taskId in _byTask.Keys.ToList())
            {
                if (!_byTask.TryGetValue(taskId, out var byThread))
                {
                    continue;
                }
                foreach (var kvp in byThread)
                {
                    if (kvp.Value.Timestamp.Add(_liveTime) < cutoff)
                    {
                        byThread.TryRemove(kvp.Key, out _);
                    }
                }
                // A task is removed only once all its entries have expired; Get on a removed task
                // then returns an empty list.
                if (byThread.IsEmpty)
                {
                    _byTask.TryRemove(taskId, out _);
                }
            }
        }
    }
}
