/*
 * Talking state with no behaviour of its own. Reason never fires a transition, so it holds until
 * something outside calls PerformTransition. Idle and Working can enter it through DoTalk, and it
 * leaves only through DoIdle.
 */
using HotFix_Project.Monster;
using UnityEngine;

namespace HotFix_Project.Staff
{
    public class StaffTalkingState : StaffFSMState
    {
        public StaffTalkingState(StaffFSMSystem fsm) : base(fsm)
        {
            stateID = StaffStateID.Talking;
        }

        public override void DoAfterLeaving(StaffEntity npc)
        {
            base.DoAfterLeaving(npc);
        }

        public override void DoBeforeEntering(StaffEntity npc)
        {
            base.DoBeforeEntering(npc);
        }

        public override void Act(StaffEntity npc)
        {
        }

        public override void Reason(StaffEntity npc)
        {
        }
    }
}
