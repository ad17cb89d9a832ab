/*
 * Walk-in state: when entered, the staff starts moving. On the first Act, a bartender's target is
 * set to the cashier's staff spot, and the Move action is re-applied if that spot is farther than
 * 0.5. Reason then waits until the staff is within 0.5 of its target and fires DoWork.
 */
using System.Collections.Generic;
using DG.Tweening;
using HotFix_Project.SceneEntity;
using UnityEngine;

namespace HotFix_Project.Staff
{
    public class StaffEnterState : StaffFSMState
    {
        private bool isEnter = false;
        private bool isIdle = false;
        private float dialogueTime = 0;

        /// <summary>
        /// 是否存在条件
        /// </summary>
        private bool isConditional = false;

        public StaffEnterState(StaffFSMSystem fsm) : base(fsm)
        {
            stateID = StaffStateID.Enter;
        }

        public override void DoAfterLeaving(StaffEntity npc)
        {
            base.DoAfterLeaving(npc);
        }

        public override void DoBeforeEntering(StaffEntity npc)
        {
            base.DoBeforeEntering(npc);
            isIdle = false;
            npc.SetAction(StaffAction.Move);
        }

        public override void Act(StaffEntity npc)
        {
            // isEnter is never reset, so this one-time setup runs once per state instance. Jobs
            // other than Bartender keep whatever target they already had.
            if (!isEnter)
            {
                switch (npc.StaffJob)
                {
                    case StaffJobType.None:
                        break;
                    case StaffJobType.Bartender:
                        npc.SetTarget((GameFacade.sceneEntityMgr.GetSceneEntityByType(SceneEntityType.Hall_Cashier) as
                            CashierEntity).StaffPos);
                        break;
                }

                if (npc.GetTargetDistance() > 0.5f)
                {
                    npc.SetAction(StaffAction.Move);
                }

                isEnter = true;
            }
        }

        public override void Reason(StaffEntity npc)
        {
            if (isEnter && npc.GetTargetDistance() <= 0.5f)
            {
                // The list has a single entry, so the random pick always yields DoWork.
                List<StaffTransition> transitions = new List<StaffTransition>();
                transitions.Add(StaffTransition.DoWork);
                fsm.PerformTransition(npc.GetRandomStaffTransition(transitions), npc);
            }
        }
    }
}
