using System.Text.Json;
using CyneRex.AI.Domain.Entities.Chat;

namespace CyneRex.AI.Application.Services;

/// <summary>
/// Keeps each chat on disk as {sessionId}.json in one folder. A chat saved by an earlier run hands its
/// messages out once as seeds, so that the agent host, which has no history for it, starts from them.
/// </summary>
public sealed class ChatHistoryStore
{
    private static readonly JsonSerializerOptions JsonOptions = new() { PropertyNamingPolicy = JsonNamingPolicy.CamelCase };

    private readonly string _folder;
    private readonly object _lock = new();
    private readonly HashSet<string> _seeded = new();

    public ChatHistoryStore(string folder)
    {
        _folder = folder ?? throw new ArgumentNullException(nameof(folder));
        Directory.CreateDirectory(_folder);
    }

    public List<SeedMessageDto> TakeSeeds(string sessionId)
    {
        lock (_lock)
        {
            return _seeded.Add(sessionId) ? Load(sessionId)?.Messages ?? new List<SeedMessageDto>() : new List<SeedMessageDto>();
        }
    }

    public void AppendTurn(string sessionId, string userMessage, string reply, string service, string model, string mode,
        string projectName, string projectDirectory)
    {
        lock (_lock)
        {
            _seeded.Add(sessionId);
            var chat = Load(sessionId) ?? new ChatRecord { SessionId = sessionId, Title = userMessage };
            chat.Messages.Add(new SeedMessageDto { Role = "user", Content = userMessage });
            chat.Messages.Add(new SeedMessageDto { Role = "assistant", Content = reply });
            chat.Service = service;
            chat.Model = model;
            chat.Mode = mode;
            chat.ProjectName = projectName;
            chat.ProjectDirectory = projectDirectory;
            chat.UpdatedAt = DateTime.UtcNow;
            File.WriteAllText(PathOf(sessionId), JsonSerializer.Serialize(chat, JsonOptions));
        }
    }

    public List<SeedMessageDto> GetMessages(string sessionId)
    {
        lock (_lock)
        {
            return Load(sessionId)?.Messages ?? new List<SeedMessageDto>();
        }
    }

    public ChatSummary GetSummary(string sessionId)
    {
        lock (_lock)
        {
            return Load(sessionId);
        }
    }

    public List<ChatSummary> GetChatList()
    {
        lock (_lock)
        {
            return Directory.GetFiles(_folder, "*.json")
                .Select(f => (ChatSummary)Load(Path.GetFileNameWithoutExtension(f)))
                .OrderByDescending(c => c.UpdatedAt)
                .ToList();
        }
    }

    public void DeleteChat(string sessionId)
    {
        lock (_lock)
        {
            File.Delete(PathOf(sessionId));
        }
    }

    private ChatRecord Load(string sessionId)
    {
        var path = PathOf(sessionId);
        return File.Exists(path) ? JsonSerializer.Deserialize<ChatRecord>(File.ReadAllText(path), JsonOptions) : null;
    }

    private string PathOf(string sessionId) => Path.Combine(_folder, sessionId + ".json");
}
