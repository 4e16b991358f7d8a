using FluentValidation;
using FluentValidation.Results;
using Microsoft.AspNetCore.JsonPatch.Exceptions;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Xunit;

namespace CyneRex.Tests.OpenMetrics;

public sealed class LocalJobsTests
{
    public static TheoryData<Exception, string, string, int> Exceptions => new()
    {
        { new ArgumentNullException("name"), "General", "General", 1 },
        { new ValidationException([new ValidationFailure("Name", "empty"), new ValidationFailure("Age", "negative")]), "Validation", "General", 3 },
        { new ApiError(ErrorCode.Cancelled, "gone"), "BadRequest", "Cancelled", 1 },
        { new JsonPatchException("bad patch", null), "Validation", "General", 1 },
        { new TaskCanceledException(), "Cancelled", "Cancelled", 1 },
        { new OperationCanceledException(), "Cancelled", "Cancelled", 1 },
        { new InvalidOperationException("broken"), "FatalError", "FatalError", 1 },
    };

    [Theory]
    [MemberData(nameof(Exceptions))]
    public void ExceptionMapper_maps_each_exception_kind(Exception exception, string status, string code, int errors)
    {
        var (resultStatus, items) = ExceptionMapper.MapException(exception);

        Assert.Equal(status, resultStatus.ToString());
        Assert.Equal(code, items[0].Code.ToString());
        Assert.Equal(exception.Message, items[0].Message);
        Assert.Equal(errors, items.Length);
    }

    [Fact]
    public void ApplyOrderedPaging_orders_then_takes_the_page_and_gives_null_without_an_order()
    {
        var query = new[] { 5, 3, 9, 1, 7 }.AsQueryable();

        Assert.Equal([5, 7], query.ApplyOrderedPaging(new PageRequest<int>(q => q.OrderBy(x => x), 1, 2)));
        Assert.Equal([1], query.ApplyOrderedPaging(new PageRequest<int>(q => q.OrderByDescending(x => x), 2, 2)));
        Assert.Null(query.ApplyOrderedPaging(new PageRequest<int>(null, 0, 2)));
    }

    [Theory]
    [InlineData("", "{}")]
    [InlineData("size", """{"Label":"size"}""")]
    public void LabeledValue_leaves_an_empty_label_out_of_json(string label, string json)
    {
        Assert.Equal(json, JsonConvert.SerializeObject(new LabeledValue(label, "v")));
    }

    [Fact]
    public async Task Named_scopes_gather_in_the_default_scope_or_fall_back_to_logger_scopes()
    {
        var logger = new RecordingLogger();
        var closure = await Task.Run(() =>
        {
            using (logger.BeginDefaultScope())
            {
                logger.BeginNamedScope("step", "a");
                logger.BeginNamedScope("step", "a");
                logger.BeginNamedScope("step", "b");
                logger.BeginNamedScope("id", 7);
                return ExceptionTracker.GetClosureHolder();
            }
        });
        Assert.Equal(new List<object> { "a", "b" }, closure["step"]);
        Assert.Equal(7, closure["id"]);
        Assert.Same(closure, Assert.Single(logger.Scopes));

        var fallback = new RecordingLogger();
        await Task.Run(() => fallback.AddScopes([("step", "a"), ("id", 7)]).Dispose());
        Assert.Equal(["step", "id"], fallback.Scopes.Select(scope => scope.ToString()));
        Assert.Equal(2, fallback.Closed);
        Assert.Contains("legacy log closure", Assert.Single(fallback.Messages));
    }

    private sealed class RecordingLogger : ILogger, IDisposable
    {
        public List<object> Scopes { get; } = [];
        public List<string> Messages { get; } = [];
        public int Closed { get; private set; }

        public IDisposable BeginScope<TState>(TState state) where TState : notnull { Scopes.Add(state); return this; }
        public void Dispose() => Closed++;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) =>
            Messages.Add(formatter(state, exception));
    }
}
