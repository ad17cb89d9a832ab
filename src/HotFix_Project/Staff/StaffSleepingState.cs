/*
 * Sleep state: when entered, it applies the Idle action and draws a nap length. Reason counts it
 * down and then fires DoIdle.
 */
using UnityEngine;

namespace HotFix_Project.Staff
{
    public class StaffSleepingState : StaffFSMState
    {
        /// <summary>
        /// 发呆时间
        /// </summary>
        private float stateTime = 6;

        public StaffSleepingState(StaffFSMSystem fsm) : base(fsm)
        {
            stateID = StaffStateID.Sleeping;
        }

        public override void DoAfterLeaving(StaffEntity npc)
        {
            base.DoAfterLeaving(npc);
        }

        public override void DoBeforeEntering(StaffEntity npc)
        {
            base.DoBeforeEntering(npc);
            npc.SetAction(StaffAction.Idle);
            // Integer Random.Range gives whole seconds from 8 to 19. This overrides the field's
            // initial 6.
            stateTime = Random.Range(8,20);
        }

        public override void Act(StaffEntity npc)
        {
        }

        public override void Reason(StaffEntity npc)
        {
            stateTime -= Time.deltaTime;
            if (stateTime <= 0)
                fsm.PerformTransition(StaffTransition.DoIdle, npc);
        }
    }
}
