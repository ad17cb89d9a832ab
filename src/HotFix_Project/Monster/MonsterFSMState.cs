/*
 * Base of every customer state. Each state keeps its own transition map from MonsterTransition to
 * the MonsterStateID it leads to, and the FSM it belongs to, so Reason can call
 * fsm.PerformTransition. GetOutputState answers NullStateID for a transition the state has no
 * entry for, which MonsterFSMSystem then refuses. Subclasses set stateID in their constructor.
 */
using System.Collections.Generic;

namespace HotFix_Project.Monster
{
    public abstract class MonsterFSMState
    {
        /// <summary>
        /// 转换条件 -> 目标状态
        /// </summary>
        private Dictionary<MonsterTransition, MonsterStateID> map =
            new Dictionary<MonsterTransition, MonsterStateID>();

        /// <summary>
        /// 当前状态的ID，由子类构造时赋值
        /// </summary>
        protected MonsterStateID stateID;

        public MonsterStateID ID
        {
            get { return stateID; }
        }

        /// <summary>
        /// 所属状态机
        /// </summary>
        protected MonsterFSMSystem fsm;

        protected MonsterFSMState(MonsterFSMSystem fsm)
        {
            this.fsm = fsm;
        }

        /// <summary>
        /// 添加转换条件
        /// </summary>
        /// <param name="trans">转换条件</param>
        /// <param name="id">转换到的状态</param>
        public void AddTransition(MonsterTransition trans, MonsterStateID id)
        {
            //错误检测：空的转换条件或空状态
            if (trans == MonsterTransition.NullTransition)
            {
                GameLogger.LogError("不允许添加空的转换条件");
                return;
            }

            if (id == MonsterStateID.NullStateID)
            {
                GameLogger.LogError("不允许转换到空状态");
                return;
            }

            //同一个转换条件只能对应一个状态
            if (map.ContainsKey(trans))
            {
                GameLogger.LogError($"状态{stateID}已经存在转换条件{trans}，无法重复添加");
                return;
            }

            map.Add(trans, id);
        }

        /// <summary>
        /// 根据转换条件获取要转换到的状态，没有则返回NullStateID
        /// </summary>
        /// <param name="trans">转换条件</param>
        public MonsterStateID GetOutputState(MonsterTransition trans)
        {
            MonsterStateID id;
            if (map.TryGetValue(trans, out id))
            {
                return id;
            }

            return MonsterStateID.NullStateID;
        }

        /// <summary>
        /// 进入状态之前
        /// </summary>
        public virtual void DoBeforeEntering(MonsterEntity npc)
        {
        }

        /// <summary>
        /// 离开状态之后
        /// </summary>
        public virtual void DoAfterLeaving(MonsterEntity npc)
        {
        }

        /// <summary>
        /// 状态内每次刷新要做的事
        /// </summary>
        public abstract void Act(MonsterEntity npc);

        /// <summary>
        /// 判断是否需要转换状态
        /// </summary>
        public abstract void Reason(MonsterEntity npc);
    }
}
