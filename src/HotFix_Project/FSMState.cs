/*
 * Base of every state of the customer and staff FSMs. Each state keeps its own transition map from
 * a transition to the state ID it leads to, and the FSM it belongs to, so Reason can call
 * fsm.PerformTransition. GetOutputState answers the null state ID (the enums' first value) for a
 * transition the state has no entry for, which the FSM then refuses. Subclasses set stateID in
 * their constructor.
 */
using System;
using System.Collections.Generic;

namespace HotFix_Project
{
    public abstract class FSMState<TEntity, TStateID, TTransition, TSystem>
        where TStateID : struct, Enum
        where TTransition : struct, Enum
    {
        /// <summary>
        /// 转换条件 -> 目标状态
        /// </summary>
        private Dictionary<TTransition, TStateID> map =
            new Dictionary<TTransition, TStateID>();

        /// <summary>
        /// 当前状态的ID，由子类构造时赋值
        /// </summary>
        protected TStateID stateID;

        public TStateID ID
        {
            get { return stateID; }
        }

        /// <summary>
        /// 所属状态机
        /// </summary>
        protected TSystem fsm;

        protected FSMState(TSystem fsm)
        {
            this.fsm = fsm;
        }

        /// <summary>
        /// 添加转换条件
        /// </summary>
        /// <param name="trans">转换条件</param>
        /// <param name="id">转换到的状态</param>
        public void AddTransition(TTransition trans, TStateID id)
        {
            //错误检测：空的转换条件或空状态
            if (trans.Equals(default(TTransition)))
            {
                GameLogger.LogError("不允许添加空的转换条件");
                return;
            }

            if (id.Equals(default(TStateID)))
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
        public TStateID GetOutputState(TTransition trans)
        {
            TStateID id;
            if (map.TryGetValue(trans, out id))
            {
                return id;
            }

            return default(TStateID);
        }

        /// <summary>
        /// 进入状态之前
        /// </summary>
        public virtual void DoBeforeEntering(TEntity npc)
        {
        }

        /// <summary>
        /// 离开状态之后
        /// </summary>
        public virtual void DoAfterLeaving(TEntity npc)
        {
        }

        /// <summary>
        /// 状态内每次刷新要做的事
        /// </summary>
        public abstract void Act(TEntity npc);

        /// <summary>
        /// 判断是否需要转换状态
        /// </summary>
        public abstract void Reason(TEntity npc);
    }
}
