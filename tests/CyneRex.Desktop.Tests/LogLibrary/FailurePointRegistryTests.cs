using System;
using System.Linq;
using CyneRex.LogLibrary.FailurePoint;
using Xunit;

namespace CyneRex.Desktop.Tests.LogLibrary
{
    public class FailurePointRegistryTests
    {
        private static FailurePointEntry Entry(Guid task, int thread, string action, DateTime? at = null) =>
            new FailurePointEntry { TaskId = task, ThreadId = thread, ActionId = action, Timestamp = at ?? DateTime.Now };

        [Fact]
        public void Put_get_keeps_the_last_entry_per_thread_and_clear_drops_the_task()
        {
            var registry = new FailurePointRegistry();
            var task = Guid.NewGuid();
            var other = Guid.NewGuid();
            registry.Put(Entry(task, 2, "b"));
            registry.Put(Entry(task, 1, "a"));
            registry.Put(Entry(task, 1, "a2"));
            registry.Put(Entry(other, 1, "x"));
            registry.Put(null);

            Assert.Equal(new[] { "a2", "b" }, registry.Get(task).Select(e => e.ActionId));
            Assert.Empty(registry.Get(Guid.NewGuid()));

            registry.Clear(task);
            Assert.Empty(registry.Get(task));
            Assert.Single(registry.Get(other));
        }

        [Fact]
        public void Entries_expire_after_their_live_time_and_each_task_keeps_only_its_newest()
        {
            var registry = new FailurePointRegistry(TimeSpan.FromMinutes(10), 3);
            var task = Guid.NewGuid();
            registry.Put(Entry(task, 1, "expired", DateTime.Now.AddMinutes(-11)));
            Assert.Empty(registry.Get(task));

            for (var thread = 10; thread < 15; thread++)
                registry.Put(Entry(task, thread, "t" + thread, DateTime.Now.AddSeconds(thread)));

            Assert.Equal(new[] { "t12", "t13", "t14" }, registry.Get(task).Select(e => e.ActionId));
        }
    }
}
