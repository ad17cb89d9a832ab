/*
 * Gives a single GameObject a shared lifecycle. OnInit stores the object in thisGO and activates
 * it, and OnAwake can add a debug text view. Teardown either destroys the object through
 * DestoryLocal or returns it to the shared object pool. Subclasses override the virtual hooks, and
 * every step works on the object held in thisGO.
 */
using HotFix_Project;

using UnityEngine;

namespace HotFix_Project
{
    public class BaseEntity
    {
        public virtual void OnInit(GameObject gameObject)
        {
            thisGO = gameObject;
            thisGO.SetActive(true);
        }

        protected TestText _testText;

        public GameObject thisGO;

        public virtual void OnAwake(GameObject gameObject)
        {
            if (HotConfig.enbTest)
            {
                _testText = LogUtils.CreateTestTextInView(gameObject.transform);
            }
        }

        public virtual void Update()
        {
        }

        protected virtual void FixedUpdate()
        {
        }

        public virtual void OnDestroy()
        {
            // Detaches Update from the global per-frame event before the object is removed.
            EventHandler.UpdateEvent -= Update;
            if (thisGO != null)
            {
                GameLogger.Log("OnDestroy" + thisGO.name);
                thisGO.AddComponent<DestoryLocal>().DoDestory();
            }
        }
        public virtual void OnDestroy(float delayTime=0)
        {
            GameLogger.Log("OnDestroy:{"+delayTime+"}" + thisGO.name);
            thisGO.AddComponent<DestoryLocal>().DoDestory(delayTime);
        }

        //回收对象
        public virtual void OnCollect()
        {
            // Returns the object to the pool instead of destroying it. thisGO is cleared below, so
            // a later OnDestroy() skips its destroy step.
            GameFacade.gameObjectPoolMgr.CollectObject(thisGO);
            EventHandler.GameLoseEvent -= OnCollect;
            thisGO = null;
        }

        /// <summary>
        /// 处理点击事件
        /// </summary>
        protected virtual void OnClick()
        {
            GameLogger.Log("OnClick" + thisGO.name);
        }

        /// <summary>
        /// 给物体身上的Text组件赋值，用于打印信息
        /// </summary>
        /// <param name="text"></param>
        public void WriteTextForTest(string text)
        {
            // Does nothing unless OnAwake ran while HotConfig.enbTest was set.
            if (_testText != null)
            {
                _testText.WriteText(text);
            }
        }
    }

}
