using System;
using CyneRex.LogLibrary.FailurePoint;

// 008's example: records a failure point per "threadId:actionId:message" argument for one task,
// prints what the registry holds for it, then clears it.
internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: FailurePoints.exe threadId:actionId:message [...]");
            return 1;
        }

        var registry = new FailurePointRegistry();
        var taskId = Guid.NewGuid();
        foreach (var arg in args)
        {
            var parts = arg.Split(new[] { ':' }, 3);
            registry.Put(new FailurePointEntry
            {
                TaskId = taskId,
                ThreadId = int.Parse(parts[0]),
                ActionId = parts.Length > 1 ? parts[1] : null,
                ExceptionMessage = parts.Length > 2 ? parts[2] : null,
            });
        }

        foreach (var entry in registry.Get(taskId))
            Console.WriteLine($"task {entry.TaskId} thread {entry.ThreadId}: action {entry.ActionId} failed at {entry.Timestamp:HH:mm:ss}: {entry.ExceptionMessage}");

        registry.Clear(taskId);
        Console.WriteLine($"cleared: {registry.Get(taskId).Count} entries left");
        return 0;
    }
}
