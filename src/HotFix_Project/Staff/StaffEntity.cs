/*
 * Drives one staff character in the bar. OnInit wires a NavMeshAgent, a state machine and global
 * event handlers, then starts a coroutine that calls Update every frame. Each tick, the state
 * machine's current state chooses what the staff does. A state asks for movement or standing still
 * through SetAction, which fills a queue that ExecuteAction drains into the single current
 * StaffAction. SetTarget stores the point that the agent walks to. GetTargetDistance is the
 * arrival test that states use to decide when to change state. OnDestroy detaches the character
 * and hands it back to staffMgr.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

namespace HotFix_Project.Staff
{
    /// <summary>
    /// Holds per-character state only. Everything it touches in the scene goes through thisGO,
    /// which becomes null once OnDestroy has run.
    /// </summary>
    public class StaffEntity : BaseEntity
    {
        /// <summary>
        /// 执行动作时是否在状态内
        /// </summary>
        private bool inStateExecute = false;

        /// <summary>
        ///  看向哪边
        /// </summary>
        private bool lookLeft = false;


        /// <summary>
        /// npc的目标
        /// </summary>
        public Vector2 target = Vector2.zero;

        /// <summary>
        /// Reference position for DoRot's facing test. SetTarget resets it when a walk begins, and
        /// DoRot resets it only when a flip actually happens.
        /// </summary>
        public Vector2 lastPos = Vector2.zero;

        /// <summary>
        /// 员工数据
        /// </summary>
        private StaffDatas.ItemDetails _staffData;

        /// <summary>
        /// 这个员工的渲染
        /// </summary>
        private SpriteRenderer _render;

        /// <summary>
        /// 动作队列
        /// </summary>
        private Queue<StaffAction> actionQueue;

        /// <summary>
        /// 当前动作
        /// </summary>
        private StaffAction currentAction;

        /// <summary>
        /// 导航代理
        /// </summary>
        private NavMeshAgent agent;

        private bool isWalking = false;

        #region 条件

        /// <summary>
        /// Gate for OnStaffLeave: isConditionalLeave is raised only while this is true.
        /// </summary>
        public bool isConditional = false;
        public bool isConditionalLeave = false;
        public bool isConditionalRecruit = false;

        #endregion

        #region 状态机

        /// <summary>
        /// 状态机
        /// </summary>
        private StaffFSMSystem fsm;

        #endregion

        #region UI

        public Transform UIPoint;

        #endregion
        /// <summary>
        /// 离开后删除
        /// </summary>
        public void CustomerExit()
        {
            OnDestroy();
        }

        /// <summary>
        /// Order matters here: base setup and the agent lookup must come before InitFSMState,
        /// because fsm.Start receives this entity. The IUpdate coroutine is started last, so its
        /// first Update already finds fsm and the agent assigned.
        /// </summary>
        public  void OnInit(StaffDatas.ItemDetails staffData, GameObject obj)
        {
            base.OnAwake(obj);
            base.OnInit(obj);
            UIPoint = obj.transform.Find("UIPoint");
            actionQueue = new Queue<StaffAction>();
            _staffData = staffData;
            obj.AddComponent<AudioSource>();
            _render = obj.GetComponent<SpriteRenderer>();
            isConditionalLeave = false;
            fsm = new StaffFSMSystem();

            agent = obj.GetComponent<NavMeshAgent>();
            // Turning off agent rotation and up-axis alignment keeps the NavMeshAgent from
            // rotating the sprite or tilting the transform in a 2D scene. Facing is handled by
            // flipX in DoRot instead.
            agent.updateRotation = false;
            agent.updateUpAxis = false;

            // Subscribes to the global lose and click events. ClickEvent is removed again in
            // OnDestroy.
            EventHandler.GameLoseEvent += OnCollect;
            InitFSMState();

            EventHandler.ClickEvent += OnClickEvent;
            // The coroutine runs on the shared IEnumeratorTool host, not on this character's
            // GameObject.
            MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(IUpdate());
        }

        public int StaffID
        {
            get { return _staffData.ID; }
        }

        public StaffJobType StaffJob
        {
            get { return _staffData.StaffJobTypeEnum; }
        }

        /// <summary>
        /// 友好名称
        /// </summary>
        /// <returns></returns>
        public string GetDisplayName()
        {
            return _staffData.GetDisplayName();
        }

        #region 皮囊状态

        /// <summary>
        /// Seconds left in the skill state. Any value above zero counts as active, and Update
        /// counts it down.
        /// </summary>
        private float _inSkillState = 0;
        private ParticleSystem _skillParticle;

        /// <summary>
        /// Runs once when the skill timer crosses zero and stops the skill particle effect.
        /// </summary>
        private void OnSkillStateLevel()
        {
            _skillParticle.Stop();
        }

        public bool IsInSkillState()
        {
            return _inSkillState > 0;
        }

        #endregion

        private void OnClickEvent(GameObject obj)
        {
            // ClickEvent is broadcast to every staff member, so each one ignores clicks on other
            // objects.
            if (obj != thisGO) return;
            switch (_staffData.StaffJobTypeEnum)
            {
                case StaffJobType.HappyCat:
                    // Clicking a HappyCat moves it at once to a random hall floor point and grants
                    // 1000 coins. Other jobs do nothing on click.
                    Teleport(GameFacade.sceneEntityMgr.GetSceneEntityByType(SceneEntityType.Hall_Floor)
                        .GetCusRandomPath());
                    GameLogger.LogError("抓到了一只happy猫");
                    InventoryMgr.IncreaseCoin(1000);
                    break;
            }
        }

        /// <summary>
        /// Sets the leave flag only for staff with a condition attached. Otherwise it has no
        /// effect.
        /// </summary>
        private void OnStaffLeave()
        {
            if (isConditional)
            {
                isConditionalLeave = true;
            }
        }

        #region 状态机相关

        /// <summary>
        /// Builds the transition graph. Idle goes to Working or Talking. Working goes to Idle,
        /// Sleeping or Talking. Talking returns to Idle, and Sleeping goes to Working. A
        /// PerformTransition call whose transition is not registered on the current state has no
        /// entry here to follow.
        /// </summary>
        private void InitFSMState()
        {
            //初始化状态
            StaffIdleState idle = new StaffIdleState(fsm);
            idle.AddTransition(StaffTransition.DoWork, StaffStateID.Working);
            idle.AddTransition(StaffTransition.DoTalk, StaffStateID.Talking);
            fsm.AddState(idle);

            StaffWorkingState working = new StaffWorkingState(fsm);
            working.AddTransition(StaffTransition.DoIdle, StaffStateID.Idle);
            working.AddTransition(StaffTransition.DoSleep, StaffStateID.Sleeping);
            working.AddTransition(StaffTransition.DoTalk, StaffStateID.Talking);
            fsm.AddState(working);

            StaffTalkingState talking = new StaffTalkingState(fsm);
            talking.AddTransition(StaffTransition.DoIdle, StaffStateID.Idle);
            fsm.AddState(talking);

            StaffSleepingState sleeping = new StaffSleepingState(fsm);
            sleeping.AddTransition(StaffTransition.DoWork, StaffStateID.Working);
            fsm.AddState(sleeping);

            // Exit is registered with no outgoing transitions, so once entered it is final.
            StaffFSMState exit = new StaffExitState(fsm);
            fsm.AddState(exit);
            fsm.Start(this);
        }

        /// <summary>
        /// Destroys the GameObject, clears thisGO and tells staffMgr the staff has exited. From
        /// then on DoRot and GetTargetDistance see a null thisGO and fall back to their guards.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            thisGO.AddComponent<DestoryLocal>().DoDestory();
            thisGO = null;
            GameFacade.staffMgr.TemporaryStaffsDoExit(this);
            EventHandler.ClickEvent -= OnClickEvent;

        }

        private IEnumerator IUpdate()
        {
            // One Update a frame, so the states' countdowns by deltaTime take their set time, until
            // the entity is collected or destroyed (both clear thisGO).
            while (thisGO != null)
            {
                Update();
                yield return null;
            }
        }


        /// <summary>
        /// Per tick, the state machine acts and reasons first. The continuous part of the current
        /// action follows, then the debug text and the skill countdown.
        /// </summary>
        public override void Update()
        {
            base.Update();
            fsm.Update(this);
            DoingAction();
            if (_testText != null)
            {
                WriteTextForTest(string.Format("Job:{0} \n 状态：{1} \n 运动状态：{2} ", StaffJob,
                    GetCurrentState,currentAction));
            }
            if (IsInSkillState())
            {
                // Subtracts the frame's deltaTime on each tick. OnSkillStateLevel fires on the
                // tick where the value first drops to zero or below.
                _inSkillState -= Time.deltaTime;
                //结束皮囊时间后，调用皮囊继承效果
                if (_inSkillState <= 0)
                {
                    OnSkillStateLevel();
                }
            }
        }

        public StaffTransition GetRandomStaffTransition(List<StaffTransition> transitions)
        {
            // Uniform pick, because the integer Random.Range excludes the upper bound. For a list
            // of 3, the index is 0, 1 or 2. An empty list makes the indexer throw.
            return transitions[UnityEngine.Random.Range(0, transitions.Count)];
        }

        private void DoRot()
        {
            if (thisGO != null)
            {
                // z is how far the character has moved left since lastPos. Example: lastPos.x 1.0
                // and current x 0.9 give z 0.1, which is over 0.05, so flipX becomes false and
                // lastPos moves to 0.9. Moves within ±0.05 change nothing, which keeps small agent
                // jitter from flipping the sprite.
                float z = lastPos.x - thisGO.transform.position.x;
                if (z > 0.05f)
                {
                    lastPos = thisGO.transform.position;
                    if (_render != null)
                        _render.flipX = false;
                }

                if (z < -0.05f)
                {
                    lastPos = thisGO.transform.position;
                    if (_render != null)
                        _render.flipX = true;
                }
            }
        }


        /// <summary>
        /// 看向
        /// </summary>
        /// <param name="target"></param>
        public void LookAtTarget(Transform target)
        {
            Vector3 toTarget = target.position - thisGO.transform.position;
            // Cross(forward, v).y equals v.x, so the sign tells whether the target is to the
            // right. Example: the target is at x 3 and self at x 1, so z is 2 and the Chara child
            // is turned 180° around Y.
            float z = Vector3.Cross(Vector3.forward, toTarget).y;

            if (z > 0)
            {
                lastPos = thisGO.transform.position;
                thisGO.transform.Find("Chara").eulerAngles = new Vector3(0, 180, 0);
                GameLogger.LogWarning("宠物在右");
            }
            else if (z < 0)
            {
                lastPos = thisGO.transform.position;
                thisGO.transform.Find("Chara").eulerAngles = new Vector3(0, 0, 0);
                GameLogger.LogWarning("宠物在左");
            }
        }


        /// <summary>
        /// 获取当前状态
        /// </summary>
        public StaffStateID GetCurrentState
        {
            get { return fsm.GetCurrentStateID(); }
        }


        /// <summary>
        /// 传送
        /// </summary>
        /// <param name="pos"></param>
        public void Teleport(Vector2 pos)
        {
            // The agent is switched off while the transform is moved, so it is not driving the
            // position during the jump. Switching it back on places it at the new spot.
            SetAgentEnabled(false);
            thisGO.transform.position = pos;
            SetAgentEnabled(true);
        }

        private void SetAgentEnabled(bool enabled)
        {
            agent.enabled = enabled;
        }

        #endregion

        /// <summary>
        /// Tip payout: adds coins as TipEarn, adds the amount to total revenue and plays the coin
        /// animation at UIPoint. It then shows a job-specific message. None, HappyCat and Salesman
        /// get the coins but no message.
        /// </summary>
        public void WorkPrice(int price)
        {
            InventoryMgr.IncreaseCoin(price,TradeType.TipEarn);
            GameFacade.gameProcessMgr.GameProcessEntity.Allrevenue += price;
            InventoryMgr.CreateCoinAniObj(UIPoint);
            switch (_staffData.StaffJobTypeEnum)
            {
                case StaffJobType.None:
                    break;
                case StaffJobType.HappyCat:
                    break;
                case StaffJobType.Bartender:
                    GameFacade.uiMgr.Tips(string.Format("调酒师好帅！【客人打赏：{0}】", price));
                    break;
                case StaffJobType.Cleaner:
                    GameFacade.uiMgr.Tips(string.Format("Oiiai!【客人打赏：{0}】", price));
                    break;
                case StaffJobType.Salesman:
                    break;
                case StaffJobType.Singer:
                    GameFacade.uiMgr.Tips(string.Format("唱的好哇~【客人打赏：{0}】", price));
                    break;
                case StaffJobType.DJ:
                    GameFacade.uiMgr.Tips(string.Format("打碟打high了【客人打赏：{0}】", price));
                    break;
                case StaffJobType.Aural:
                    GameFacade.uiMgr.Tips(string.Format("气氛组捡到了钱【{0}】", price));
                    break;
                default:
                    // Any job value without a case here throws, so a new StaffJobType needs a
                    // case.
                    throw new ArgumentOutOfRangeException();
            }
        }

        #region 动作

        /// <summary>
        /// 停止当前动作，并队列执行新动作
        /// </summary>
        /// <param name="action">执行动作</param>
        /// <param name="immediate">是否即刻就执行这个动作</param>
        /// <param name="lookLeft">移动运动朝向</param>
        public void SetAction(StaffAction action, bool immediate = true, bool lookLeft = false)
        {
            // lookLeft is stored on every call but is not read by the action code.
            this.lookLeft = lookLeft;
            if (immediate)
            {
                // Immediate mode drops whatever is queued and starts a fresh run with only the new
                // action.
                ExitCurrentAction();
                if (actionQueue.Count > 0)
                {
                    actionQueue.Clear();
                }

                actionQueue.Enqueue(action);

                MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(ExecuteAction());
            }
            else
            {
                // Queued mode appends to the queue and starts a run only when none is in progress.
                // Otherwise the running loop picks up the new action.
                actionQueue.Enqueue(action);
                if (!inStateExecute)
                {
                    MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(ExecuteAction());
                }
            }
        }

        /// <summary>
        /// Same as the single-action overload, but enqueues the whole list in order.
        /// </summary>
        public void SetAction(List<StaffAction> actions, bool immediate = true, bool lookLeft = false)
        {
            this.lookLeft = lookLeft;
            if (immediate)
            {
                ExitCurrentAction();
                if (actionQueue.Count > 0)
                {
                    actionQueue.Clear();
                }

                foreach (var item in actions)
                {
                    actionQueue.Enqueue(item);
                }

                MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(ExecuteAction());
            }
            else
            {
                foreach (var item in actions)
                {
                    actionQueue.Enqueue(item);
                }

                if (!inStateExecute)
                {
                    MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(ExecuteAction());
                }
            }
        }

        /// <summary>
        /// StartCoroutine runs this body up to its only yield at once, so the whole queue is
        /// drained synchronously within the SetAction call. Each action is applied in turn, and the
        /// last one stays as the currentAction that DoingAction reads.
        /// </summary>
        private IEnumerator ExecuteAction()
        {
            inStateExecute = true;
            while (actionQueue.Count > 0)
            {
                // Peek then Dequeue reads the same item, so currentAction always matches the case
                // being applied.
                currentAction = actionQueue.Peek();
                switch (actionQueue.Dequeue())
                {
                    case StaffAction.Idle:
                        SetAgent(false);
                        break;
                    case StaffAction.Move:
                        // The agent must be enabled before SetTarget, because SetTarget only hands
                        // a destination to an enabled agent. This re-issues the stored target.
                        SetAgent(true);
                        SetTarget(target);
                        break;
                    case StaffAction.Following:
                        SetAgent(false);
                        break;
                    case StaffAction.Jump:
                        SetAgent(false);
                        break;
                    case StaffAction.Sitting:
                        SetAgent(false);
                        break;
                    case StaffAction.Sleep:
                        SetAgent(false);
                        break;
                    case StaffAction.None:
                        break;
                    case StaffAction.Adopt:
                        break;
                }
            }

            // The flag is true only while draining, so a queued SetAction made after this point
            // starts a new run.
            inStateExecute = false;
            yield return null;
        }

        /// <summary>
        /// Only Move has per-tick work: it updates sprite facing from movement.
        /// </summary>
        private void DoingAction()
        {
            switch (currentAction)
            {
                case StaffAction.None:
                    break;
                case StaffAction.Idle:
                    break;
                case StaffAction.Move:
                    DoRot();
                    break;
                case StaffAction.Following:
                    break;
                case StaffAction.Jump:
                    break;
                case StaffAction.Sitting:
                    break;
                case StaffAction.Sleep:
                    break;
                case StaffAction.Adopt:
                    break;
            }
        }

        /// <summary>
        /// Resets currentAction to None, so DoingAction stops its Move work until a new action is
        /// applied.
        /// </summary>
        private void ExitCurrentAction()
        {
            MonoBehaviourInstance<IEnumeratorTool>.instance.StopCoroutine(ExecuteAction());
            switch (currentAction)
            {
                case StaffAction.None:
                    break;
                case StaffAction.Idle:
                    break;
                case StaffAction.Move:
                    break;
                case StaffAction.Following:
                    break;
                case StaffAction.Jump:
                    break;
                case StaffAction.Sitting:
                    break;
                case StaffAction.Sleep:
                    break;
                case StaffAction.Adopt:
                    break;
            }

            currentAction = StaffAction.None;
        }

        /// <summary>
        /// Speed defaults to 2, and Aural staff pass 6.
        /// </summary>
        public void SetTarget(Vector2 targetPos, float speed = 2f)
        {
            // Resetting lastPos here makes DoRot measure facing from where this walk starts.
            lastPos = thisGO.transform.position;
            target = targetPos;
            // While the agent is disabled, the target is only stored. A later Move action or
            // SetAgent(true) plus SetTarget is needed to actually walk there.
            if (agent != null && agent.enabled)
            {
                agent.destination = targetPos;
                agent.isStopped = false;
                agent.speed = speed; // 设置自定义速度
            }
        }

        /// <summary>
        /// Same disable, move and re-enable sequence as Teleport.
        /// </summary>
        public void SetPos(Vector2 pos)
        {
            SetAgent(false);
            thisGO.transform.position = (pos);
            SetAgent(true);
        }

        public void SetAgent(bool enabled)
        {
            agent.enabled = enabled;
        }

        public NavMeshAgent GetAgent()
        {
            return agent;
        }

        /// <summary>
        /// States compare this against their arrival radius. Once the character is destroyed it
        /// returns 0, which reads as arrived.
        /// </summary>
        public float GetTargetDistance()
        {
            if (thisGO == null)
            {
                return 0;
            }

            return Vector2.Distance(thisGO.transform.position, target);
        }

        #endregion
    }
}
