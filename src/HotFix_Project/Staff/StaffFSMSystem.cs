/*
 * Holds a set of staff states keyed by id and drives one of them at a time, the same way
 * MonsterFSMSystem drives the customers. The first state added becomes the current one. Start
 * enters it, and Update runs its Act then its Reason on each call. A state moves on by calling
 * PerformTransition, which asks the current state which id the transition leads to, then leaves
 * the old state and enters the new one. A transition the current state has no entry for is refused
 * and the current state is kept.
 */
using System.Collections.Generic;

namespace HotFix_Project.Staff
{
    public class StaffFSMSystem
    {
        private Dictionary<StaffStateID, StaffFSMState> states =
            new Dictionary<StaffStateID, StaffFSMState>();

        private StaffStateID currentStateID;

        private StaffFSMState currentState;

        /// <summary>
        /// 获取当前状态ID
        /// </summary>
        public StaffStateID GetCurrentStateID()
        {
            return currentStateID;
        }

        /// <summary>
        /// At least one state must be added first, since currentState is only set by AddState.
        /// </summary>
        public void Start(StaffEntity npc)
        {
            currentState.DoBeforeEntering(npc);
        }

        public void Update(StaffEntity npc)
        {
            if (currentState != null)
            {
                currentState.Act(npc);
                currentState.Reason(npc);
            }
        }

        /// <summary>
        /// 调用这个方法给FSM添加状态
        /// </summary>
        /// <param name="s">需要添加的状态 </param>
        public void AddState(StaffFSMState s)
        {
            //错误检测：要加入的状态无效
            if (s is null)
            {
                GameLogger.LogError($"FSMState不能为空");
                return;
            }

            //第一个被加入的状态就是默认状态
            if (currentState is null)
            {
                currentState = s;
                currentStateID = s.ID;
            }

            //进行重复检测
            if (states.ContainsKey(s.ID))
            {
                GameLogger.LogError($"状态{s.ID}已经存在，无法重复添加");
                return;
            }

            states.Add(s.ID, s);
        }

        /// <summary>
        /// 完成状态之间的转化
        /// </summary>
        /// <param name="trans">转换条件 </param>
        /// <param name="entity">需要转换状态的角色 </param>
        public void PerformTransition(StaffTransition trans, StaffEntity entity)
        {
            if (trans == StaffTransition.NullTransition)
            {
                GameLogger.LogError("无法执行空的转换条件");
                return;
            }

            //根据转换条件取得需要转换去的状态。
            var id = currentState.GetOutputState(trans);
            //错误检测：当前状态没有这个转换条件，保持当前状态
            if (id == StaffStateID.NullStateID)
            {
                GameLogger.LogWarning($"当前状态{currentStateID}无法根据转换条件{trans}发生转换");
                return;
            }

            //错误检测：新状态号在FSM里不存在
            if (!states.ContainsKey(id))
            {
                GameLogger.LogError($"在状态机里面不存在状态{id}，无法进行状态转换！");
                return;
            }

            var state = states[id];

            //调用当前状态的善后方法
            currentState.DoAfterLeaving(entity);
            //把当前状态变成新状态并设置状态的ID号
            currentState = state;
            currentStateID = id;
            //对当前状态做好准备工作
            currentState.DoBeforeEntering(entity);
        }
    }
}
