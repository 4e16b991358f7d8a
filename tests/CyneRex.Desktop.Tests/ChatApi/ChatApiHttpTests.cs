using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace CyneRex.Desktop.Tests.ChatApi
{
    public class ChatApiHttpTests : IClassFixture<ChatApiFixture>
    {
        private readonly ChatApiFixture _fx;

        public ChatApiHttpTests(ChatApiFixture fx) => _fx = fx;

        private static string NewId() => Guid.NewGuid().ToString("N");

        private async Task<JsonElement> GetAsync(string path) => (await _fx.SendAsync(HttpMethod.Get, path)).Body;

        private static string[] Contents(JsonElement messages) =>
            messages.EnumerateArray().Select(m => m.GetProperty("content").GetString()).ToArray();

        [Theory]
        [InlineData("Agent")]
        [InlineData("Assistant")]
        [InlineData("ZenvalorAvatar")]
        public async Task Chat_in_each_mode_answers_with_the_llm_reply_saves_the_turn_and_reports_it(string mode)
        {
            var session = NewId();
            var (status, body) = await _fx.ChatAsync(session, "hello " + mode, mode);

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal("You said: hello " + mode, body.GetProperty("response").GetString());
            Assert.Equal(new[] { "hello " + mode, "You said: hello " + mode }, Contents(await GetAsync($"chats/{session}/messages")));

            // The usage reporter's queue is flushed to the statistics stand-in.
            JsonElement? report = null;
            for (var i = 0; i < 100 && report == null; i++, await Task.Delay(100))
            {
                var reports = JsonSerializer.Deserialize<JsonElement[]>(await _fx.Http.GetStringAsync(_fx.Statistics.Url + "api/statistics/chat"));
                report = reports.Where(r => r.GetProperty("sessionId").GetString() == session).Cast<JsonElement?>().FirstOrDefault();
            }
            Assert.NotNull(report);
            Assert.Equal(mode, report.Value.GetProperty("mode").GetString());
            Assert.Equal("hello " + mode, report.Value.GetProperty("requestText").GetString());
            Assert.Equal("You said: hello " + mode, report.Value.GetProperty("responseText").GetString());
            Assert.Equal("zp7", report.Value.GetProperty("product").GetString());
        }

        [Fact]
        public async Task Chat_stream_sends_server_sent_events_and_saves_the_turn_on_the_final_line()
        {
            var session = NewId();
            var body = JsonSerializer.Serialize(new { sessionId = session, message = "stream me", mode = "Agent", service = "LlmStub", model = "stub-model" });
            var response = await _fx.Http.PostAsync(_fx.Host.Url + "api/ai/chat/stream", new StringContent(body, Encoding.UTF8, "application/json"));

            Assert.Equal("text/event-stream", response.Content.Headers.ContentType.MediaType);
            var events = (await response.Content.ReadAsStringAsync()).Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.All(events, e => Assert.StartsWith("data: {", e));
            var final = JsonSerializer.Deserialize<JsonElement>(events.Last().Substring("data: ".Length));
            Assert.Equal("final", final.GetProperty("type").GetString());
            Assert.Equal("You said: stream me", final.GetProperty("message").GetString());
            Assert.Equal(new[] { "stream me", "You said: stream me" }, Contents(await GetAsync($"chats/{session}/messages")));
        }

        [Fact]
        public async Task Chat_cancel_is_passed_on_for_a_session_and_needs_one()
        {
            Assert.Equal(HttpStatusCode.OK, (await _fx.SendAsync(HttpMethod.Post, "chat/cancel", new { sessionId = NewId() })).Status);
            Assert.Equal(HttpStatusCode.BadRequest, (await _fx.SendAsync(HttpMethod.Post, "chat/cancel", new { })).Status);
        }

        [Theory]
        [InlineData("", "LlmStub", "Agent", HttpStatusCode.BadRequest, "Message is required")]
        [InlineData("hi", "Nope", "Agent", HttpStatusCode.NotFound, "Service 'Nope' not found")]
        [InlineData("hi", "LlmStub", "Chatty", HttpStatusCode.BadRequest, "Invalid or missing 'mode'")]
        public async Task Chat_refuses_an_empty_message_an_unknown_service_and_a_bad_mode(
            string message, string service, string mode, HttpStatusCode expected, string error)
        {
            var (status, body) = await _fx.ChatAsync(NewId(), message, mode, service);

            Assert.Equal(expected, status);
            Assert.StartsWith(error, body.GetProperty("error").GetString());
        }

        [Fact]
        public async Task Read_only_routes_answer_health_tools_ui_config_config_and_services()
        {
            Assert.Equal("healthy", (await GetAsync("health")).GetProperty("status").GetString());
            Assert.StartsWith("http://127.0.0.1:", (await GetAsync("tools")).GetProperty("Android").GetString());
            Assert.Equal(4, (await GetAsync("ui-config")).GetProperty("quickActions").GetArrayLength());
            Assert.Equal("LlmStub", (await GetAsync("config")).GetProperty("defaultService").GetString());
            Assert.Equal(new[] { "LlmStub False", "MyProvider True" }, (await GetAsync("services")).EnumerateArray()
                .Select(s => s.GetProperty("id").GetString() + " " + s.GetProperty("isCustom").GetBoolean()));
        }

        [Fact]
        public async Task Session_is_created_and_deleted()
        {
            var (status, body) = await _fx.SendAsync(HttpMethod.Post, "session");
            var session = body.GetProperty("sessionId").GetString();

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.False(string.IsNullOrEmpty(session));
            Assert.Equal(HttpStatusCode.NoContent, (await _fx.SendAsync(HttpMethod.Delete, "session/" + session)).Status);
        }

        [Fact]
        public async Task Chats_are_listed_selected_and_deleted()
        {
            var session = NewId();
            await _fx.ChatAsync(session, "remember me", "Assistant");

            var listed = (await GetAsync("chats")).EnumerateArray().Single(c => c.GetProperty("sessionId").GetString() == session);
            Assert.Equal("remember me", listed.GetProperty("title").GetString());

            var (status, selected) = await _fx.SendAsync(HttpMethod.Post, $"chats/{session}/select");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal("LlmStub stub-model Assistant", string.Join(" ",
                new[] { "service", "model", "mode" }.Select(p => selected.GetProperty(p).GetString())));
            Assert.Equal(new[] { "remember me", "You said: remember me" }, Contents(selected.GetProperty("messages")));

            Assert.Equal(HttpStatusCode.NoContent, (await _fx.SendAsync(HttpMethod.Delete, "chats/" + session)).Status);
            Assert.DoesNotContain((await GetAsync("chats")).EnumerateArray(), c => c.GetProperty("sessionId").GetString() == session);
            Assert.Empty(Contents(await GetAsync($"chats/{session}/messages")));
        }

        [Fact]
        public async Task Models_merge_the_providers_list_with_added_ones_and_keep_the_factory_defaults()
        {
            async Task<string> ModelsAsync() => string.Join(" ", (await GetAsync("models?serviceId=LlmStub")).EnumerateArray()
                .Select(m => m.GetProperty("id").GetString() + (m.GetProperty("isUserAdded").GetBoolean() ? "*" : "")));

            Assert.Equal("stub-model stub-model-mini", await ModelsAsync());

            Assert.Equal(HttpStatusCode.NoContent, (await _fx.SendAsync(HttpMethod.Post, "models", new { serviceId = "LlmStub", modelId = "my-model" })).Status);
            Assert.Equal("stub-model stub-model-mini my-model*", await ModelsAsync());
            Assert.Contains("my-model", File.ReadAllText(Path.Combine(_fx.Folder, "AIServices", "LlmStub.json")));

            Assert.Equal(HttpStatusCode.NoContent, (await _fx.SendAsync(HttpMethod.Delete, "models?serviceId=LlmStub&modelId=my-model")).Status);
            Assert.Equal("stub-model stub-model-mini", await ModelsAsync());

            var (status, body) = await _fx.SendAsync(HttpMethod.Delete, "models?serviceId=LlmStub&modelId=stub-model");
            Assert.Equal(HttpStatusCode.BadRequest, status);
            Assert.Contains("factory default", body.GetProperty("error").GetString());
        }
    }
}
