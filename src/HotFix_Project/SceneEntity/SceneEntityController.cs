/*
 * Creates, parents and swaps scene object instances. CreateSceneEntity instantiates an item's
 * prefab, puts it under a scene root and registers it with a matching entity class.
 * PushSceneEntity swaps an existing entity to a new level's prefab, keeping the same entity object
 * and cross-fading the old and new sprites through a shader property in a coroutine. Root
 * GameObjects are made lazily and then reused.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace HotFix_Project.SceneEntity
{
    public class SceneEntityController
    {
        GameObject hallParent;
        GameObject cosmeticParent;
        GameObject otherParent;
        GameObject medicalParent;


        public void CreateSceneEntity(SceneEntityDatas.ItemDetails seItem, bool isInit)
        {
            //创建场景实例
            GameLogger.Log($"创建场景实例{seItem.SceneEntityTypeEnum}");
            var prefab = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>(seItem.GetPrefabsRoad());
            // Uses the prefab's own position and rotation, so placement comes from the prefab
            // asset.
            var instanceObj = Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
            SetSenceEntity(seItem, instanceObj);
            // Types with an empty case, and any type not listed, keep this plain SceneEntityBase.
            SceneEntityBase entity = new SceneEntityBase();
            switch (seItem.SceneEntityTypeEnum)
            {
                case SceneEntityType.None:
                    break;
                case SceneEntityType.Hall_Stage:
                    break;
                case SceneEntityType.Hall_Billboard:
                    break;
                case SceneEntityType.Hall_Cashier:
                    entity = new CashierEntity();
                    break;
                case SceneEntityType.Hall_Clock:
                    break;
                case SceneEntityType.Hall_Couch1:
                    break;
                case SceneEntityType.Hall_Floor:
                    break;
                case SceneEntityType.Hall_PottedPlant:
                    break;
                case SceneEntityType.Hall_Table1:
                    entity = new HallTableEntity();
                    break;
                case SceneEntityType.Hall_Table2:
                    entity = new HallTableEntity();
                    break;
                case SceneEntityType.Hall_Table3:
                    entity = new HallTableEntity();
                    break;
                case SceneEntityType.Hall_Table4:
                    entity = new HallTableEntity();
                    break;
                case SceneEntityType.Hall_TeaTable1:
                    break;
                case SceneEntityType.Hall_Wall:
                    break;
                case SceneEntityType.Hall_WineCabinet:
                    break;
                case SceneEntityType.Hall_OrderScreen:
                    entity = new HallOrderScreenEntity();
                    break;
                case SceneEntityType.OutDoor_Billboard:
                    break;
                case SceneEntityType.OutDoor_CoreBuilding:
                    entity = new OutDoorCoreBuildingEntity();
                    break;
                case SceneEntityType.OutDoor_Floor:
                    entity = new OutDoorFloorEntity();
                    break;
                case SceneEntityType.OutDoor_GreenPlants:
                    break;
            }
            // The last argument is the inverse of isInit, so creation during initialization passes
            // false.
            GameFacade.sceneEntityMgr.RegisterSceneEntity(instanceObj, entity, seItem, !isInit);
        }

        void SetSenceEntity(SceneEntityDatas.ItemDetails seItem, GameObject go)
        {
            //设置父节点问题
            if (seItem.SceneType == "Hall" || seItem.SceneType == "Pet")
            {
                // A root is made on first need and then reused. If it was destroyed, Unity's null
                // comparison reports null and a new one is made.
                if (hallParent == null)
                {
                    hallParent = new GameObject();
                    hallParent.name = "HallParent";
                }
                go.transform.SetParent(hallParent.transform);
            }
            else if (seItem.SceneType == "Cosmetic")
            {
                if (cosmeticParent == null)
                {
                    cosmeticParent = new GameObject();
                    cosmeticParent.name = "CosmeticParent";
                }
                go.transform.SetParent(cosmeticParent.transform);
            }
            else
            {
                if (otherParent == null)
                {
                    otherParent = new GameObject();
                    otherParent.name = "OtherParent";
                }
                go.transform.SetParent(otherParent.transform);
            }

            // MedicalParent is created on the first call whatever the scene type, and nothing is
            // parented to it here.
            if (medicalParent == null)
            {
                medicalParent = new GameObject();
                medicalParent.name = "MedicalParent";
            }
        }

        public void PushSceneEntity(SceneEntityBase oldSceneEntity, SceneEntityDatas.ItemDetails newSeItem)
        {
            // Switches the camera to the new item's scene, using the old object's x position,
            // before the swap starts.
            GameFacade.cameraMgr.ChangeSceneByPos(newSeItem.SceneTypeEnum, oldSceneEntity.thisGO.transform.position.x);
            DestoryAndNew(oldSceneEntity, newSeItem, newSeItem.Level);
        }

        void DestoryAndNew(SceneEntityBase oldSceneEntity, SceneEntityDatas.ItemDetails seItem, int level)
        {
            //创建场景实例
            var prefab = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>(seItem.GetPrefabsRoad(level));
            var instanceObj = Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
            SetSenceEntity(seItem, instanceObj);

            // 这里替换单纯的消除代替 有一个渐显动画
            //将两个组件对象传给协程方法，进行相关初始化。
            instanceObj.GetComponent<SpriteRenderer>().material.SetFloat("_DirectionalGlowFadeFade", -15f);
            // oldSceneEntity.thisGO is read here before it is reassigned below, so the coroutine
            // keeps the old object to fade out and destroy.
            MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(DoMsEff(oldSceneEntity.thisGO, instanceObj));

            // The same entity object is kept and re-pointed at the new instance, then registered
            // again with true as the last argument.
            oldSceneEntity.thisGO = instanceObj;
            GameFacade.sceneEntityMgr.RegisterSceneEntity(instanceObj, oldSceneEntity, seItem, true);
        }

        // 之前显示动画
        private IEnumerator DoEff(GameObject oldGO, GameObject newGo)
        {
            // 放到上层准备渐显动画
            newGo.GetComponent<SpriteRenderer>().sortingOrder = 1;
            // A zero-duration fade makes the new sprite transparent at once, while sortingOrder 1
            // draws it above the old one.
            newGo.GetComponent<SpriteRenderer>().DOFade(0f, 0f);
            // 等待一秒
            yield return new WaitForSeconds(1);

            // After the first one-second wait, this one-second fade runs during the second wait.
            // The old object is removed about two seconds after the start, once the fade is done.
            newGo.GetComponent<SpriteRenderer>().DOFade(1f, 1f);
            // 等待一秒 删除之前的对象
            yield return new WaitForSeconds(1);

            // 原先对象使用自动销毁
            oldGO.AddComponent<DestoryLocal>().DoDestory();

            // 将之前那层降下来 正常排序
            newGo.GetComponent<SpriteRenderer>().sortingOrder = 0;
            yield return null;
        }

        // 使用shader进行处理直接渐变动画
        private IEnumerator DoMsEff(GameObject oldGO, GameObject newGo)
        {
            float i = 0;
            // Runs 30 steps, one per fixed update. i goes from -1 to -30, so the old sprite's
            // value goes from -2 to -60 and the new one's from -14 to 15. At Unity's default fixed
            // timestep of 0.02 s, that takes about 0.6 s.
            while (i > -30f)
            {
                i--;
                yield return new WaitForFixedUpdate();
                oldGO.GetComponent<SpriteRenderer>().material.SetFloat("_DirectionalGlowFadeFade", i * 2);
                newGo.GetComponent<SpriteRenderer>().material.SetFloat("_DirectionalGlowFadeFade", -15f - i);
            }

            // 原先对象使用自动销毁
            oldGO.AddComponent<DestoryLocal>().DoDestory();

            yield return null;
        }
    }
}
