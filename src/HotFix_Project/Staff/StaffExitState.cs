/*
 * Exit state: walks the staff to the hall entrance. Once the staff is within 1 unit of it, Reason
 * removes the character through CustomerExit.
 */
using HotFix_Project.SceneEntity;
using UnityEngine;

namespace HotFix_Project.Staff
{
    public class StaffExitState : StaffFSMState
    {
        public StaffExitState(StaffFSMSystem fsm) : base(fsm)
        {
            stateID = StaffStateID.Exiting;
        }

        public override void DoAfterLeaving(StaffEntity npc)
        {
            base.DoAfterLeaving(npc);
        }

        private bool isRemove = false;

        public override void DoBeforeEntering(StaffEntity npc)
        {
            base.DoBeforeEntering(npc);
            npc.SetAction(StaffAction.Move);
            npc.SetTarget(SceneEntityMgr.HallEntrance);
        }

        public override void Act(StaffEntity npc)
        {
        }

        public override void Reason(StaffEntity npc)
        {
            //如果到达位置，或对比位置小于1，那么对象死亡
            if (npc.GetTargetDistance() <= 1)
            {
                // Reason keeps running while removal is under way, and GetTargetDistance returns 0
                // once the object is gone. isRemove makes sure CustomerExit is called only once.
                if (!isRemove)
                {
                    isRemove = true;
                    npc.CustomerExit();
                }
            }
        }
    }
}
