/*
 * Idle state: when entered, it disables the agent, applies the Idle action and sets a 1-second
 * wait. After the wait it moves to Working only when staffMgr.AutoStaff is on. Otherwise it stays
 * idle and re-checks on each tick. When left, it re-enables the agent.
 */
using UnityEngine;

namespace HotFix_Project.Staff
{
    public class StaffIdleState : StaffFSMState
    {
        /// <summary>
        /// 发呆时间
        /// </summary>
        private float stateTime = 3f;

        public StaffIdleState(StaffFSMSystem fsm) : base(fsm)
        {
            stateID = StaffStateID.Idle;
        }

        public override void DoAfterLeaving(StaffEntity npc)
        {
            base.DoAfterLeaving(npc);
            npc.SetAgent(true);
        }

        public override void DoBeforeEntering(StaffEntity npc)
        {
            base.DoBeforeEntering(npc);
            npc.SetAgent(false);
            npc.SetAction(StaffAction.Idle);
            // Overrides the field's initial 3, so every idle period waits 1 second.
            stateTime = 1;
        }

        public override void Act(StaffEntity npc)
        {
        }

        public override void Reason(StaffEntity npc)
        {
            stateTime -= Time.deltaTime;
            if (stateTime > 0)
                return;
            if (GameFacade.staffMgr.AutoStaff)
                fsm.PerformTransition(StaffTransition.DoWork, npc);
        }
    }
}
