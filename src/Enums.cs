// Namespaces the scripts import; nothing of the game lives in them yet.
namespace Bravivia { }
namespace UnityCore { }

public enum SessionCount
{
    Print1 = 1
}

public enum UserProfileStatus
{
    Authh = 1
}

public enum Tagging
{
    Tag = 0,
    Skip = 1
}
