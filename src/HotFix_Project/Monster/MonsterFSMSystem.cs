/*
 * Holds a set of monster states keyed by id and drives one of them at a time. The first state
 * added becomes the current one. Start enters it, and Update runs its Act then its Reason on each
 * call. A state moves on by calling PerformTransition, which asks the current state which id the
 * transition leads to, then leaves the old state and enters the new one.
 */
using System.Collections.Generic;

namespace HotFix_Project.Monster
{
    public class MonsterFSMSystem
    {
        private Dictionary<MonsterStateID, MonsterFSMState> states =
            new Dictionary<MonsterStateID, MonsterFSMState>();

        private MonsterStateID currentStateID;

        public MonsterStateID CurrentStateID => currentStateID;

        private MonsterFSMState currentState;

        /// <summary>
        /// At least one state must be added first, since currentState is only set by AddState.
        /// </summary>
        public void Start(MonsterEntity npc)
        {
            currentState.DoBeforeEntering(npc);
        }

        public void Update(MonsterEntity npc)
        {
            if(currentState != null)
            {
                currentState.Act(npc);
                // Reason runs after Act, so a transition it triggers finishes, including the new
                // state's DoBeforeEntering, inside this same Update call.
                currentState.Reason(npc);
            }
        }
        
        /// <summary>
        /// 调用这个方法给FSM添加状态 
        /// </summary>
        /// <param name="s">需要添加的状态 </param>
        public void AddState(MonsterFSMState s)
        {
            //错误检测：要加入的状态无效
            if(s is null)
            {
                GameLogger.LogError($"FSMState不能为空");
                return;
            }
      
            //第一个被加入的状态就是默认状态
            if(currentState is null)
            {
                // The first state added becomes the current one without calling DoBeforeEntering;
                // that happens only when Start is called.
                currentState = s;
                currentStateID = s.ID;
            }
      
            //进行重复检测
            if(states.ContainsKey(s.ID))
            {
                GameLogger.LogError($"状态{s.ID}已经存在，无法重复添加");
                return;
            }
      
            states.Add(s.ID, s);
        }
  
        /// <summary>
        /// 这个方法用删除状态机的状态
        /// </summary>
        /// <param name="id">需要删除的状态ID </param>
        public void DeleteState(MonsterStateID id)
        {
            //错误检测，不能删除空状态 
            if(id == MonsterStateID.NullStateID)
            {
                GameLogger.LogError("无法删除空状态");
                return;
            }
      
            //在状态号里面查找这个需要删除的id，若不存在则报错
            if(!states.ContainsKey(id))
            {
                GameLogger.LogError("无法删除不存在的状态：" + id);
                return;
            }
      
            // Only the table entry is removed. currentState and currentStateID stay as they are,
            // even when they hold this id.
            states.Remove(id);
        }
  
        /// <summary>
        /// 完成状态之间的转化
        /// </summary>
        /// <param name="trans">需要转换过去的状态 </param>
        /// <param name="entity">需要转换状态的角色 </param>
        public void PerformTransition(MonsterTransition trans, MonsterEntity entity)
        {
            if(trans == MonsterTransition.NullTransition)
            {
                GameLogger.LogError("无法执行空的转换条件");
                return;
            }
      
            //根据转换条件取得需要转换去的状态。
            var id = currentState.GetOutputState(trans);
            //错误检测
            if(id == MonsterStateID.NullStateID)
            {
                // Each state keeps its own transition map. A transition the current state has no
                // entry for returns NullStateID and is only logged as a warning.
                GameLogger.LogWarning($"当前状态{currentStateID}无法根据转换条件{trans}发生转换");
                return;
            }
      
            //错误检测：新状态号在FSM里不存在！首先要看看该状态有没有创建，如果创建了把FSM创建了没？没有的话加入到FSM里面去
            if(!states.ContainsKey(id))
            {
                GameLogger.LogError($"在状态机里面不存在状态{id}，无法进行状态转换！");
                return ;
            }
      
            //开始执行，通过状态号在所有状态集中找到需要的状态
            var state = states[id];
      
            //调用当前状态的善后方法
            currentState.DoAfterLeaving(entity);
            //把当前状态变成新状态并设置状态的ID号
            currentState = state;
            // The old state's DoAfterLeaving has already run and the new state's DoBeforeEntering
            // runs next. Exit effects such as closing UI or freeing a seat therefore happen before
            // entry effects.
            currentStateID = id;
            //对当前状态做好准备工作
            currentState.DoBeforeEntering(entity);
        }
    }
}
