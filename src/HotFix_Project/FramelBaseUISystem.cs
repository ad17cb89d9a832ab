/// <summary>
/// Lists UI panels starting with None at 0, and a struct pairing one panel type with a string
/// array.
/// </summary>
public enum UIPanelType
{
    None,
    Prepare,
    MainMenu,
    Staff,
    Development,
    Decorate,
    GameEvent,
    Store,
    Offline,
    FingerGuess,
    Setting,
    Task,
    Guide,
    Explain,
    Select,
    Tips,
    CloseDay

}

namespace HotFix_Project
{
    public struct PushRoad
    {
        public UIPanelType type;
        public string[] road;
    }
}
