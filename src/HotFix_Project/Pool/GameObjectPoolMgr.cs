/*
 * Reuses scene objects per string key, where an instance counts as free while it is inactive.
 * CreateObject looks for a free instance and instantiates a new one under the GameObjectPool root
 * if none exists, then places and activates it. CollectObject hides it again, either at once or
 * after a coroutine delay. When HotConfig.isUseObiectPool is off, nothing is cached: every create
 * instantiates and every collect destroys through DestoryLocal. Clear and ClearAll destroy the
 * cached instances of one key or of all keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HotFix_Project.Pool
{
    /// <summary>
    /// 游戏物体池管理
    /// </summary>
    public class GameObjectPoolMgr : BaseMgr
    {
        /// <summary>
        /// Holds both active and inactive instances per key; only AddObject adds entries and only
        /// Clear removes them.
        /// </summary>
        private Dictionary<string, List<GameObject>> objCache; //游戏物体缓存
        private GameObject PoolGb;

        public GameObjectPoolMgr(GameFacade facade) : base(facade)
        {
            objCache = new Dictionary<string, List<GameObject>>();
            // Root object that new instances are parented under by default.
            PoolGb = new GameObject {name = "GameObjectPool"};
        }

        /// <summary>
        /// 创建游戏物体
        /// </summary>
        public GameObject CreateObject(string key, GameObject prefab, Vector3 pos, Transform par = null)
        {
            // Resolves to the Quaternion overload, so the object is placed first. SetParent then
            // keeps its world position, so the new parent does not move it.
            var go = CreateObject(key, prefab, pos , Quaternion.identity);
            go.transform.SetParent(par == null ? PoolGb.transform : par);
            // Scale is forced to one after reparenting, overriding whatever scale the parent
            // change produced.
            go.transform.transform.localScale = Vector3.one;
            return go;
        }

        /// <summary>
        /// 创建游戏物体
        /// </summary>
		public GameObject CreateObject(string key, GameObject prefab, Vector3 pos, Quaternion rotate)
		{
			GameObject go;
			if(HotConfig.isUseObiectPool)
			{
				go = FindUsableObject(key);
				if(go == null)
				{
					go = AddObject(key , prefab);
				}
			}
			else
			{
				go = AddObject(key, prefab);
			}
			UseObject(go ,pos, rotate);
			return go;
		}

        /// <summary>
        /// 寻找可用物体
        /// </summary>
        private GameObject FindUsableObject(string key)
        {
            //缓存池中存在该key的列表
            if (objCache.ContainsKey(key))
            {
                // Returns the first inactive instance, or null when all of them are in use.
                return objCache[key].Find(go => go.activeSelf == false);
            }

            return null;
        }

        /// <summary>
        /// 添加物体
        /// </summary>
        private GameObject AddObject(string key, GameObject prefab)
        {
            // Passing true keeps the prefab's world position rather than treating it as local to
            // the root.
            GameObject go = Object.Instantiate<GameObject>(prefab, PoolGb.transform, true);
			go.name = key;
            // Starts inactive so it is not shown before UseObject places it.
            go.SetActive(false);
            if (HotConfig.isUseObiectPool)
            {
                if (!objCache.ContainsKey(key))
                    objCache.Add(key, new List<GameObject>());
                objCache[key].Add(go);
            }

            return go;
        }

        /// <summary>
        /// 使用物体
        /// </summary>
        private void UseObject(GameObject go, Vector3 pos, Quaternion rotate)
        {
            go.transform.position = pos;
            go.transform.rotation = rotate;
            go.SetActive(true);
        }

        /// <summary>
        /// 收集物体
        /// </summary>
        public void CollectObject(GameObject go, float delay = 0)
        {
            if (HotConfig.isUseObiectPool)
            {
                if (delay > 0)
                {
                    MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(CollectObjectDelay(go,  delay));
                    return;
                }

                // Picks the private one-argument overload, which hides the object immediately.
                CollectObject(go);
            }
            else
            {
                go.AddComponent<DestoryLocal>().DoDestory();
            }
        }

        /// <summary>
        /// 立即回收物体（隐藏）
        /// </summary>
        private void CollectObject(GameObject go)
        {
            go.SetActive(false);
        }

        /// <summary>
        /// 收集物体延时
        /// </summary>
        private IEnumerator CollectObjectDelay(GameObject go, float delay)
        {
            yield return new WaitForSeconds(delay);
            go.SetActive(false);
        }

        /// <summary>
        /// 清除key对应的空间
        /// </summary>
        public void Clear(string key)
        {
            // key对应的缓存容器存在
            if (objCache.ContainsKey(key))
            {
                foreach (GameObject go in objCache[key])
                    go.AddComponent<DestoryLocal>().DoDestory();
                objCache.Remove(key);
            }
        }

        /// <summary>
        /// 清除全部
        /// </summary>
        public void ClearAll()
        {
            // Keys are copied first because Clear removes entries from the dictionary being
            // iterated.
            foreach (string key in new List<string>(objCache.Keys))
                Clear(key);
        }
        
        public override void Init()
        {
            
        }
        
    }
}
