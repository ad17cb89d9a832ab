/*
 * Working state: entering it picks the job's work. It may pay a random tip, may choose a target
 * and sets how long the work lasts on _timerTools. Act advances the timer and runs the job's
 * per-tick work; only the Salesman has any. Reason moves back to Idle as soon as the timer reports
 * that its time is over. So the value set on entry, or the shortened one set after serving, is the
 * whole length of the working period.
 */
using System;
using HotFix_Project.Monster;
using HotFix_Project.SceneEntity;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace HotFix_Project.Staff
{
    public class StaffWorkingState : StaffFSMState
    {
        /// <summary>
        /// 服务对象
        /// </summary>
        private MonsterEntity customerEntity;

        /// <summary>
        /// 代打加载条
        /// </summary>
        private Image loadUI;

        /// <summary>
        /// 是否清洁
        /// </summary>
        private bool isClean;

        /// <summary>
        /// 正在服务的怪物顾客
        /// </summary>
        private MonsterEntity monster;

        public StaffWorkingState(StaffFSMSystem fsm) : base(fsm)
        {
            stateID = StaffStateID.Working;
        }

        public override void DoAfterLeaving(StaffEntity npc)
        {
            base.DoAfterLeaving(npc);
            // Clears the service flags and the customer so the next entry starts fresh.
            isInService = false;
            isCosmeticWork = false;
            monster = null;
            if (npc.StaffJob == StaffJobType.Aural)
            {
                npc.thisGO.transform.localScale /= 2;
            }
        }

        /// <summary>
        /// 是否代打
        /// </summary>
        private bool isCosmeticWork = false;

        /// <summary>
        /// 是否已经开始计时
        /// </summary>
        private bool isInService = false;

        /// <summary>
        /// 是否要求走路
        /// </summary>
        private bool isWalk = false;

        /// <summary>
        /// 记录临时NPC影响点位
        /// </summary>
        private SceneEntityType sceneEntityType = SceneEntityType.None;

        private bool workWait = false;

        private float talkTime = 4f;

        private TimerTools _timerTools = new TimerTools();
        public override void DoBeforeEntering(StaffEntity npc)
        {
            base.DoBeforeEntering(npc);
            sceneEntityType = SceneEntityType.None;
            workWait = false;
            // The integer Random.Range(0, 10) returns 0 to 9, and values 6 to 9 pass, so each
            // entry has a 4-in-10 chance of a tip for the jobs that check it.
            bool isRemuneration = Random.Range(0, 10) > 5;
            // Default duration for jobs that set none of their own: None, HappyCat, and a Salesman
            // who finds no waiting customer.
            _timerTools.SetTime(1f, false);
            switch (npc.StaffJob)
            {
                case StaffJobType.Bartender:
                    if (isRemuneration)
                    {
                        // Integer range with exclusive upper bound: tips from 10 to 39. The other
                        // jobs follow the same rule.
                        npc.WorkPrice(Random.Range(10, 40));
                    }

                    npc.SetAction(StaffAction.Idle);
                    _timerTools.SetTime(5f, false);
                    break;
                case StaffJobType.Cleaner:
                    if (isRemuneration)
                    {
                        npc.WorkPrice(Random.Range(50, 100));
                    }

                    _timerTools.SetTime(3f, false);
                    npc.SetAction(StaffAction.Idle);
                    break;
                case StaffJobType.Salesman:
                    MonsterEntity monsterEntity = GameFacade.monsterMgr.FindWaitSettleMonster();
                    if (monsterEntity != null)
                    {
                        GameLogger.LogError("酒侍找到了一个怪物顾客" + monsterEntity.Data.unitData.priviteID);
                        monster = monsterEntity;
                        // Stands 0.3 to the left of the customer. The timer is set to 5 seconds,
                        // so the serve must happen before it runs out.
                        npc.SetTarget(monsterEntity.thisGO.transform.position + new Vector3(-0.3f, 0, 0));
                        npc.SetAction(StaffAction.Move);
                        _timerTools.SetTime(5f, false);
                        talkTime = 0;
                        workWait = false;
                    }

                    break;
                case StaffJobType.Aural:
                    // Doubles the scale while working; DoAfterLeaving halves it again.
                    npc.thisGO.transform.localScale *= 2;
                    _timerTools.SetTime(5f, false);
                    // Walks to a random hall floor point at speed 6 for 5 seconds.
                    npc.SetTarget(GameFacade.sceneEntityMgr.GetSceneEntityByType(SceneEntityType.Hall_Floor)
                        .GetCusRandomPath(), 6);

                    break;
                case StaffJobType.None:
                    break;
                case StaffJobType.HappyCat:
                    break;
                case StaffJobType.Singer:
                    _timerTools.SetTime(4f, false);
                    if (isRemuneration)
                    {
                        npc.WorkPrice(Random.Range(50,500));
                    }
                    break;
                case StaffJobType.DJ:
                    _timerTools.SetTime(3f, false);
                    if (isRemuneration)
                    {
                        npc.WorkPrice(Random.Range(200,800));
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void CashierDoWorking(StaffEntity npc)
        {
        }

        private void OiiaiDoWorking(StaffEntity npc)
        {
        }

        /// <summary>
        /// Serves once: when within 2 of the target, it stops and makes the customer drink. It cuts
        /// the timer to 0.1 s so the state ends almost at once, and clears monster. workWait stops
        /// a second serve during the same stay. With no customer, or one already removed (the day close), it
        /// re-applies Idle on each tick.
        /// </summary>
        private void SalesmanDoWorking(StaffEntity npc)
        {
            if (monster != null && monster.thisGO != null)
            {
                if (npc.GetTargetDistance() <= 2f)
                {
                    if (!workWait)
                    {
                        npc.SetAction(StaffAction.Idle);

                        if (monster != null)
                        {
                            monster.DrinkAlcohol();
                            _timerTools.SetTime(0.1f, false);
                            monster = null;
                        }

                        workWait = true;
                    }
                }
            }
            else
            {
                npc.SetAction(StaffAction.Idle);
            }
        }

        private void CleanerDoWorking(StaffEntity npc)
        {
            if (npc.GetTargetDistance() <= 2f)
            {
            }
        }

        public override void Act(StaffEntity npc)
        {
            _timerTools.Run();
            switch (npc.StaffJob)
            {
                case StaffJobType.Bartender:
                    CashierDoWorking(npc);
                    break;
                case StaffJobType.Cleaner:
                    CleanerDoWorking(npc);
                    break;
                case StaffJobType.Salesman:
                    SalesmanDoWorking(npc);
                    break;
                case StaffJobType.Aural:
                    OiiaiDoWorking(npc);
                    break;
            }
        }

        public override void Reason(StaffEntity npc)
        {
            // Fires on the first tick after the timer stops reporting isTimeExist.
            if (!_timerTools.isTimeExist)
            {
                fsm.PerformTransition(StaffTransition.DoIdle, npc);
            }
        }
    }
}
