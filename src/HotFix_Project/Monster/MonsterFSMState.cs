namespace HotFix_Project.Monster
{
    /// <summary>
    /// Base of every customer state.
    /// </summary>
    public abstract class MonsterFSMState : FSMState<MonsterEntity, MonsterStateID, MonsterTransition, MonsterFSMSystem>
    {
        protected MonsterFSMState(MonsterFSMSystem fsm) : base(fsm)
        {
        }
    }
}
