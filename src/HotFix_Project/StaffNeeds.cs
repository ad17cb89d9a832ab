/// <summary>
/// Staff enums for inform kinds, jobs, state IDs, transitions and actions, across the global
/// namespace, HotFix_Project and HotFix_Project.Staff.
/// </summary>
public enum StaffInformType
{
    Recruited,
    Recruitment
}

namespace HotFix_Project
{
    public enum StaffJobType
    {
        None,
        HappyCat,
        Bartender,
        Cleaner,
        Salesman,
        Singer,
        DJ,
        Aural
    }

    public enum StaffStateID
    {
        NullStateID,
        Enter,
        Idle,
        Working,
        Playing,
        Sleeping,
        Talking,
        Exiting
    }

    /// <summary>
    /// Same order as StaffStateID, so each transition shares its state's value, from Enter at 1 to
    /// DoExit at 7.
    /// </summary>
    public enum StaffTransition
    {
        NullTransition,
        Enter,
        DoIdle,
        DoWork,
        DoPlay,
        DoSleep,
        DoTalk,
        DoExit
    }
}

namespace HotFix_Project.Staff
{
    public enum StaffAction
    {
        None,
        Idle,
        Move,
        Following,
        Jump,
        Sitting,
        Sleep,
        Adopt
    }
}
