namespace HotFix_Project.Staff
{
    /// <summary>
    /// Base of every staff state.
    /// </summary>
    public abstract class StaffFSMState : FSMState<StaffEntity, StaffStateID, StaffTransition, StaffFSMSystem>
    {
        protected StaffFSMState(StaffFSMSystem fsm) : base(fsm)
        {
        }
    }
}
