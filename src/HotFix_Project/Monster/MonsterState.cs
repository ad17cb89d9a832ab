/*
 * Defines the customer states driven by MonsterFSMSystem; each state is given the FSM it belongs
 * to so it can request its own transitions. A customer first walks past outside. If a seat is
 * found, it enters the hall, walks to the seat and waits for a drink. After drinking it either
 * waits for another round, checks out, or gets drunk and waits for the tap mini-game. Entry hooks
 * set the animation, target and UI, Act handles per-tick movement details, and Reason decides when
 * to call PerformTransition. Timers are re-armed on entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HotFix_Project.Monster
{
    public class MonsterPassbyState : MonsterFSMState
    {
        /// <summary>
        /// The timer is re-armed to one second on each entry, and Reason ignores arrival while it
        /// is still running.
        /// </summary>
        private TimerTools timerTools = new TimerTools();
        public MonsterPassbyState(MonsterFSMSystem fsm) : base(fsm) { stateID = MonsterStateID.Passbying; }
        
        private bool isEnter = false;
    
        public override void DoAfterLeaving(MonsterEntity npc)
        {
            base.DoAfterLeaving(npc);
        }
    
        public override void DoBeforeEntering(MonsterEntity npc)
        {
            base.DoBeforeEntering(npc);
            npc.SetAction(new List<MonsterAction>() { MonsterAction.Move},true, false);
            // The customer only tries for a seat during Part1 or Part2, while the process timer
            // still has time and GetRanDomSorceInf returns true. Otherwise it just walks across
            // the street.
            if((GameFacade.gameProcessMgr.GameProcessEntity.GameProcess == GameProcess.Part1 ||
                GameFacade.gameProcessMgr.GameProcessEntity.GameProcess == GameProcess.Part2) &&
                GameFacade.gameProcessMgr.GameProcessEntity.TimerTools.isTimeExist && 
                GameFacade.gameProcessMgr.GetRanDomSorceInf())
            {
                npc.SEOccupy = GameFacade.sceneEntityMgr.FindAvailableSceneEntityForCustomer(npc);
                // A seType of None means no seat was available. The customer then walks to the far
                // side and is collected there instead of entering.
                if (npc.SEOccupy.seType != SceneEntityType.None)
                {
                    npc.SetTarget(SceneEntityMgr.OutDoorEntrance);
                }
                else
                {
                    // birthPoint 0 spawned on the right, so the target is the left side, and vice
                    // versa.
                    npc.SetTarget(npc.birthPoint == 0 ? SceneEntityMgr.LeftWordPosRandom : SceneEntityMgr.RightWordPosRandom);
                }
            }
            else
            {
                npc.SetTarget(npc.birthPoint == 0 ? SceneEntityMgr.LeftWordPosRandom : SceneEntityMgr.RightWordPosRandom);
            }
            timerTools.SetTime(1, true);
        }

        public override void Act(MonsterEntity npc)
        {
            if (!isEnter)
            {
                isEnter = true;
            }
        }

        public override void Reason(MonsterEntity npc)
        {
            // Arrival is not checked until the one-second timer has finished.
            if (timerTools.Run())
                return;
            // Within 0.5 units of the target, a customer holding a seat enters the hall, while one
            // without a seat is returned through OnCollect.
            if (npc.GetTargetDistance() <= 0.5f)
            {
                if (npc.SEOccupy.seType!=SceneEntityType.None)
                    EnterRoom(npc);
                else npc.OnCollect();
            }
        }

        /// <summary>
        /// Entering is a teleport. The area switches to Hall and the customer jumps to the hall
        /// entrance, then heads for its seat in the next state.
        /// </summary>
        private void EnterRoom(MonsterEntity npc)
        {
            npc.SetArea(SceneType.Hall);
            npc.Teleport(SceneEntityMgr.HallEntrance);
            fsm.PerformTransition(MonsterTransition.FindOccupy, npc);
        }
    }
    public class MonsterFindOccupyTransState : MonsterFSMState
    {
        
        public MonsterFindOccupyTransState(MonsterFSMSystem fsm) : base(fsm) { stateID = MonsterStateID.FindOccupyTrans; }
        /// <summary>
        /// Leaving this state, which happens on reaching the seat, creates the customer's UI
        /// through the monster manager.
        /// </summary>
        public override void DoAfterLeaving(MonsterEntity npc)
        {
            base.DoAfterLeaving(npc);
            GameFacade.monsterMgr.CreateMonsterUI(npc);
        }

        public override void DoBeforeEntering(MonsterEntity npc)
        {
            base.DoBeforeEntering(npc);
            npc.SetAction(new List<MonsterAction>() { MonsterAction.Move},true, false);
            // The customer walks to the transform of the seat found while passing by.
            npc.SetTarget(npc.SEOccupy.seTrans);
        }

        public override void Act(MonsterEntity npc)
        {        
        }

        public override void Reason(MonsterEntity npc)
        {
            if (npc.GetTargetDistance() <= 0.5f)
            {
                // This is a weighted pick whose only candidate is WaitShop with weight 1. Further
                // outcomes would be added as extra entries with their own weights.
                var tupleDic = new Dictionary<MonsterTransition, float>();
                tupleDic.Add(MonsterTransition.WaitShop, 1);
                fsm.PerformTransition(RandomUtils.ChoiceFromDic(tupleDic),npc);
            }
        }
    }
    
    public class MonsterTalkingState : MonsterFSMState
    {
        private float talkingTime;
        public MonsterTalkingState(MonsterFSMSystem fsm) : base(fsm) { stateID = MonsterStateID.Talking; }
        
        public override void DoAfterLeaving(MonsterEntity npc)
        {
            base.DoAfterLeaving(npc);
        }

        public override void DoBeforeEntering(MonsterEntity npc)
        {
            base.DoBeforeEntering(npc);
        }

        public override void Act(MonsterEntity npc)
        {
        }

        public override void Reason(MonsterEntity npc)
        {
        }
    }

    public class MonsterStrollingState : MonsterFSMState
    {
        private float stateTime;
        public MonsterStrollingState(MonsterFSMSystem fsm) : base(fsm) { stateID = MonsterStateID.Strolling; }
        
        public override void DoAfterLeaving(MonsterEntity npc)
        {
            base.DoAfterLeaving(npc);
        }

        public override void DoBeforeEntering(MonsterEntity npc)
        {
            base.DoBeforeEntering(npc);
            isEnter = false;
            npc.ShowDialogue(2);
            npc.SetTarget(GameFacade.sceneEntityMgr.GetSceneEntityByType(SceneEntityType.Hall_Floor).GetCusRandomPath());
            npc.SetAction(new List<MonsterAction>() { MonsterAction.Move},true, false);
            // Float Random.Range gives a duration between 3 and 8 seconds, which Reason counts
            // down by Time.deltaTime before returning to WaitShop.
            stateTime = Random.Range(3f, 8f);
        }

        private bool isEnter;
        public override void Act(MonsterEntity npc)
        {
            // Within 1 unit of the random floor point, the target is set to the current position
            // so the customer stops. isEnter, reset on entry, makes this happen once per visit.
            if (npc.GetTargetDistance() <= 1 && !isEnter)
            {
                npc.SetTarget(npc.thisGO.transform.position);
                isEnter = true;
            }
        }

        public override void Reason(MonsterEntity npc)
        {
            stateTime -= Time.deltaTime;
            if (stateTime <= 0)
            {
                fsm.PerformTransition(MonsterTransition.WaitShop, npc);
            }
        }
    }
    
    public class MonsterWaitShopState : MonsterFSMState
    {
        public MonsterWaitShopState(MonsterFSMSystem fsm) : base(fsm)
        {
            stateID = MonsterStateID.WaitingShop;
        }

        public override void DoAfterLeaving(MonsterEntity npc)
        {
            base.DoAfterLeaving(npc);
        }

        public override void DoBeforeEntering(MonsterEntity npc)
        {
            base.DoBeforeEntering(npc);
            npc.SetAction(new List<MonsterAction>() { MonsterAction.Cry}, true, false);
            // The need is set to alcohol before the concrete order is generated. The point UI is
            // then opened and the wait event is raised.
            npc.NeedsType = NeedsType.Alcohol;
            npc.GenteAlcoholNeeds();
            npc.OpenPointUI();
            EventHandler.CallMonsetrWaitEvent();
        }
        /// <summary>
        /// Act and Reason are empty here, so the customer stays in this state until
        /// PerformTransition is called on its FSM from outside the state.
        /// </summary>
        public override void Act(MonsterEntity npc)
        {
        }

        public override void Reason(MonsterEntity npc)
        {
        }
    }
    public class MonsterGameingState : MonsterFSMState
    {
        private TimerTools _timerTools = new TimerTools();
        public MonsterGameingState(MonsterFSMSystem fsm) : base(fsm) { stateID = MonsterStateID.Gaming; }

        public override void DoAfterLeaving(MonsterEntity npc)
        {
            base.DoAfterLeaving(npc);
        }

        public override void DoBeforeEntering(MonsterEntity npc)
        {
            base.DoBeforeEntering(npc);
            npc.inGaming = true;
            npc.SetAction(new List<MonsterAction>() { MonsterAction.Cry}, true, false);
            // The integer range gives 0 to 9. Values 6 to 9 (four in ten) produce a new alcohol
            // order with the point UI; values 0 to 5 (six in ten) open the game UI.
            var chance = Random.Range(0, 10);
            _timerTools.SetTime(2, false);
            if(chance > 5)
            {
                npc.GenteAlcoholNeeds();
                npc.OpenPointUI();
            }
            else
            {
                npc.OpenGameUI();
            }
            EventHandler.CallMonsetrWaitEvent();
        }
        public override void Act(MonsterEntity npc)
        {
        }

        /// <summary>
        /// Nothing happens until inGaming is cleared from outside this state. After that the
        /// two-second timer runs, and once it reports no time left the customer returns to
        /// WaitShop.
        /// </summary>
        public override void Reason(MonsterEntity npc)
        {
            if (!npc.inGaming)
            {
                _timerTools.Run();
                if(!_timerTools.isTimeExist)
                {
                    fsm.PerformTransition(MonsterTransition.WaitShop, npc);
                }
            }
        }
    }
    public class MonsterDrinkingState : MonsterFSMState
    {
        private float time;
        private TimerTools _timerTools = new TimerTools();
        public MonsterDrinkingState(MonsterFSMSystem fsm) : base(fsm) { stateID = MonsterStateID.Drinking; }


        public override void DoAfterLeaving(MonsterEntity npc)
        {
            base.DoAfterLeaving(npc);
        }

        public override void DoBeforeEntering(MonsterEntity npc)
        {
            base.DoBeforeEntering(npc);
            npc.SetAction(new List<MonsterAction>() { MonsterAction.Idle},true,false);
            // Beer, wine and whisky share one drinking clip and cocktails use another. Any other
            // alcohol type throws ArgumentOutOfRangeException, so a new type needs its own case
            // here.
            switch (npc.NeedAlcohol)
            {
                case AlcoholType.Beer:
                    //msg：声音播放模块
                    GameFacade.audioMgr.PlayEntitySound(npc.thisGO, AudioMgr.DRINK1,0.5f, false);
                    break;
                case AlcoholType.Wine:
                    GameFacade.audioMgr.PlayEntitySound(npc.thisGO, AudioMgr.DRINK1,0.5f, false);
                    break;
                case AlcoholType.Whisky:
                    GameFacade.audioMgr.PlayEntitySound(npc.thisGO, AudioMgr.DRINK1,0.5f, false);
                    break;
                case AlcoholType.CockTail:
                    GameFacade.audioMgr.PlayEntitySound(npc.thisGO, AudioMgr.DRINK2,0.5f, false);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
            // With the integer overload, time is a whole number from 5 to 9 seconds. It is kept to
            // choose the outcome in Reason.
            time = Random.Range(5,10);
            _timerTools.SetTime(time, false);
        }
        public override void Act(MonsterEntity npc)
        {
        }

        public override void Reason(MonsterEntity npc)
        {
            if (_timerTools.Run())
                return;
            // A drunk customer goes to the drunk state. Otherwise, time 8 or 9 plays Chirs.ogg and
            // checks out. Time 5, 6 or 7 plays PlayShaiZi.ogg and goes back to WaitShop for
            // another order; for example, time 6 orders again.
            if(npc.GetDurnkState())
            {
                fsm.PerformTransition(MonsterTransition.Durnk, npc);
            }    
            else if (time > 7)
            {
                GameFacade.audioMgr.PlayEntitySound(npc.thisGO, AudioMgr.CHIRS,0.5f, false);
                fsm.PerformTransition(MonsterTransition.ChackOut, npc);
            }
            else
            {
                GameFacade.audioMgr.PlayEntitySound(npc.thisGO, AudioMgr.PLAYSHAIZI,0.5f, false);
                fsm.PerformTransition(MonsterTransition.WaitShop, npc);
            }
        }
    }
    public class MonsterDurnkState : MonsterFSMState
    {
        private TimerTools _timerTools = new TimerTools();
        public MonsterDurnkState(MonsterFSMSystem fsm) : base(fsm) { stateID = MonsterStateID.Durnking; }

        public override void DoAfterLeaving(MonsterEntity npc)
        {
            base.DoAfterLeaving(npc);
            npc.CloseUI();
        }

        public override void DoBeforeEntering(MonsterEntity npc)
        {
            base.DoBeforeEntering(npc);
            var chance = Random.Range(0, 10);
            // The need switches to the game and the game UI opens for the tap mini-game.
            npc.NeedsType = NeedsType.Game;
            npc.OpenGameUI();
            npc.SetAction(MonsterAction.Durnk,true, false);
            GameFacade.audioMgr.PlayEntitySound(npc.thisGO, AudioMgr.CRY,0.5f, false);
            _timerTools.SetTime(3, false);
        }
        public override void Act(MonsterEntity npc)
        {    
            // The three-second timer only counts down on ticks where npc.startTap is set, so
            // waiting before the first tap does not use up the time.
            if(npc.startTap)
                _timerTools.Run();
        }

        public override void Reason(MonsterEntity npc)
        {
            // Once the timer has run out, CloseShop is taken, and DoAfterLeaving then closes the
            // UI.
            if (!_timerTools.isTimeExist)
                fsm.PerformTransition(MonsterTransition.CloseShop, npc);
        }
    }
    public class MonsterChackOutingState : MonsterFSMState
    {
        private TimerTools _timerTools = new TimerTools();
        public MonsterChackOutingState(MonsterFSMSystem fsm) : base(fsm) { stateID = MonsterStateID.ChackOuting; }

        public override void DoAfterLeaving(MonsterEntity npc)
        {
            base.DoAfterLeaving(npc);
            npc.CloseUI();
            // The seat is released through its scene entity after checkout, so another customer
            // can be assigned to it.
            npc.SEOccupy.seEntity.ExitCustomer(npc);
        }

        public override void DoBeforeEntering(MonsterEntity npc)
        {
            base.DoBeforeEntering(npc);
            npc.ChackOut();
            // A zero duration means Reason takes CloseShop as soon as Run reports the timer
            // finished.
            _timerTools.SetTime(0, false);
        }
        public override void Act(MonsterEntity npc)
        {
        }

        public override void Reason(MonsterEntity npc)
        {
            if(!_timerTools.Run())
            {
                fsm.PerformTransition(MonsterTransition.CloseShop, npc);
            }
        }
    }
    public class MonsterExitState : MonsterFSMState
    {
        private bool inOut = false;
        private bool isRemove = false;
        public MonsterExitState(MonsterFSMSystem fsm) : base(fsm) { stateID = MonsterStateID.Exit; }
        public override void DoAfterLeaving(MonsterEntity npc)
        {
            base.DoAfterLeaving(npc);
        }

        public override void DoBeforeEntering(MonsterEntity npc)
        {
            base.DoBeforeEntering(npc);
            // Both flags are reset on every entry, so each visit starts by walking to the hall
            // entrance.
            inOut = false;
            isRemove = false;
            npc.SetAction(MonsterAction.Move, false, false);
            npc.SetTarget(SceneEntityMgr.HallEntrance);
        }
        public override void Act(MonsterEntity npc)
        {
            if(!inOut)
            {
                // At the hall entrance, the area switches to OutDoor and the customer is
                // teleported outside, mirroring EnterRoom.
                if(npc.GetTargetDistance() <= 0.5f)
                {
                    npc.SetArea(SceneType.OutDoor);
                    npc.Teleport(SceneEntityMgr.OutDoorEntrance);
                    inOut = true;
                }
            }
        }

        public override void Reason(MonsterEntity npc)
        {
            if(inOut)
            {
                // Once outside, every Reason call re-enables the agent and sets the target again
                // to the side opposite the spawn side.
                npc.SetAgentEnabled(true);
                npc.SetTarget(npc.birthPoint == 0 ? SceneEntityMgr.LeftWordPosRandom : SceneEntityMgr.RightWordPosRandom);
            }
            if(npc.GetTargetDistance() <= 1 && inOut)
            {
                // isRemove makes OnCollect run only once, even though Reason keeps being called
                // while the customer is within 1 unit.
                if(!isRemove)
                {
                    isRemove = true;
                    npc.OnCollect();
                }
            }
        }
    }
}
