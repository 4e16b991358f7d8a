namespace CyneRex.AI.Abstracts.Enums;

/// <summary>Chat mode of a turn; picks the runtime that serves it.</summary>
public enum ChatModeKind
{
    Agent,
    Assistant,
    ZenvalorAvatar,
}
