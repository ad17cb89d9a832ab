/*
 * Gives every scene object shared state and helpers. InitWithGo binds the item data, collects
 * customer spots, handles the appear particle and keeps the sprite renderer. Spots live in
 * pathDic, where a null value means free: EnterCusPath takes the first free one and ExitCustomer
 * frees it, and both keep the manager's hall entity list in step. Random point helpers read child
 * transforms, and ShowAppearAnim drives shader properties from a curve asset.
 */
using System.Collections.Generic;
using DG.Tweening;
using Carotaa.Code;
using HotFix_Project.Monster;
using UnityEngine;
using Object = UnityEngine.Object;

//GameObject SceneEntityBase
//提供场景实体的基类
namespace HotFix_Project.SceneEntity
{
    public class SceneEntityBase : BaseEntity
    {
        //SceneEntityType
        public SceneEntityType seType;
        //GO 当前实体Item数据
        public SceneEntityDatas.ItemDetails sceneEntityItem;
        //存储当前SceneEntity可站人数据结构
        Dictionary<Vector2, MonsterEntity> pathDic = new Dictionary<Vector2, MonsterEntity>();

        // 最大值
        public int maxCount;

        Transform cusPosList = null;

        // Shader变量
        private static readonly int SaoguangPower = Shader.PropertyToID("_SaoguangPower");
        private SpriteRenderer _renderer;


        public virtual void InitWithGo(SceneEntityDatas.ItemDetails sceneEntitysItem, GameObject busGO)
        {
            // OnInit！
            base.OnInit(busGO);
            seType = sceneEntitysItem.SceneEntityTypeEnum;
            sceneEntityItem = sceneEntitysItem;

            cusPosList = thisGO.transform.Find("CusPosList");
            if (cusPosList != null)
            {
                for (int i = 0; i < cusPosList.childCount; i++)
                {
                    // Children at the same position collapse into one spot, so a repeated
                    // InitWithGo or two overlapping children add no extra key.
                    if (!pathDic.TryGetValue(cusPosList.GetChild(i).transform.position, out _))
                    {
                        pathDic.Add(cusPosList.GetChild(i).transform.position, null);
                    }
                }
            }

            //获取该transform下的子对象中特效的部分，进行相关处理
            Transform appearParticle = busGO.transform.Find("AppearParticle");
            if (appearParticle)
            {
                var particle = appearParticle.GetComponent<ParticleSystem>();
                // The particle is always stopped first and only replayed when the manager's
                // InitShowAnim is set.
                particle.Stop();
                if (GameFacade.sceneEntityMgr.InitShowAnim)
                {
                    particle.Play();
                }
            }
            InitMaterial(busGO.GetComponent<SpriteRenderer>());
        }


        public virtual int GetMaxCount()
        {
            return 0;
        }

        /// <summary>
        /// Util获取CusPathPos随机点
        /// </summary>
        /// <returns></returns>
        public virtual Vector2 GetCusRandomPath()
        {
            cusPosList = thisGO.transform.Find("CusPosList");
            if (cusPosList == null)
            {
                GameLogger.LogError(thisGO.name + "错误！某个SceneEntityBase不存在路径");
                return Vector2.zero;
            }
            // Random.Range with int bounds excludes the upper one, so any child from 0 to
            // childCount - 1 can be picked. The node needs at least one child.
            int ranIndex = Random.Range(0, cusPosList.childCount);
            return cusPosList.GetChild(ranIndex).position;
        }

        /// <summary>
        /// Util是否还存在该路径
        /// </summary>
        /// <returns></returns>
        public virtual bool HaveCusPath()
        {
            foreach (var keyValue in pathDic)
            {
                // A level 0 entity never reports a free spot, even when it has null entries.
                if (keyValue.Value == null && sceneEntityItem.Level > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public Vector2 GetRandomMovePath()
        {
            Transform mRandomMovePoint = thisGO.transform.Find("RandomMovePoint");
            if (mRandomMovePoint == null)
            {
                GameLogger.LogError(thisGO.name + "错误！某个SceneEntityBase不存在路径");
                return Vector2.zero;
            }
            int ranIndex = Random.Range(0, mRandomMovePoint.childCount);
            return mRandomMovePoint.GetChild(ranIndex).position;
        }


        public Vector2 GetthisGOPos()
        {
            if (thisGO != null)
                return thisGO.transform.position;
            else
            {
                GameLogger.LogError("错误！某个SceneEntityBase不存在");
                return Vector2.zero;
            }
        }


        public SceneEntityOccupy EnterCusPath(MonsterEntity customerEntity)
        {
            // Removal from the hall list happens on the call that finds no free spot, not on the
            // call that fills the last one.
            foreach (var keyValue in pathDic)
            {
                if (keyValue.Value == null)
                {
                    // Returning straight after this write means the enumeration never continues
                    // over the changed dictionary.
                    pathDic[keyValue.Key] = customerEntity;
                    return new SceneEntityOccupy(seType, keyValue.Key, this);
                }
            }
            //当前SceneEntity已全部被占有 不再允许交互
            GameFacade.sceneEntityMgr.RemoveHallSceneEntity(this);
            //返回一个SceneEntityType.None的 占位
            return new SceneEntityOccupy { seType = SceneEntityType.None };
        }


        public bool ExitCustomer(MonsterEntity customerEntity)
        {
            foreach (var keyValue in pathDic)
            {
                // Matches by reference. A customer holding no spot leaves everything unchanged and
                // gets false back. Re-adding to the hall list makes the entity selectable again
                // once a spot frees up.
                if (keyValue.Value == customerEntity)
                {
                    pathDic[keyValue.Key] = null;
                    GameFacade.sceneEntityMgr.AddHallSceneEntity(this);

                    return true;
                }
            }
            return false;
        }

        private void InitMaterial(SpriteRenderer renderer)
        {
            _renderer = renderer;
        }

        // 设置shader属性动画
        private void ShowAppearAnim()
        {
            // Every curve setter writes into this one block, and OnUpdate pushes it to _renderer
            // each frame, so InitWithGo must have stored the renderer first.
            MaterialPropertyBlock mpb = new MaterialPropertyBlock();
            _renderer.GetPropertyBlock(mpb);
            var mask = thisGO.transform.Find("Mask");
            // The Mask child is hidden while the animation plays and shown again in OnComplete.
            if (mask)
            {
                mask.gameObject.SetActive(false);
            }

            var config = UnitySingleton<ResMgr>.Instance.GetAssetCache<DoTweenClip>("SO/BuildFadeAnim.asset");
            DoTweenClipCurve[] curves = config.Curves;
            List<IPropertyBridge> list = new List<IPropertyBridge>();

            // 遍历所有属性
            foreach (var curve in curves)
            {
                var shaderProperty = Shader.PropertyToID(curve.PropertyName);
                // 创建计算缓冲变量
                float value = 0;
                // 创建可执行属性闭包
                IPropertyBridge propertyBridge = new DOTweenBezier.DynamicPropertyBridge(() => value, x =>
                {
                    value = x;
                    mpb.SetFloat(shaderProperty, x);
                }, curve.Curve.Evaluate);
                // 将属性添加到列表中
                list.Add(propertyBridge);
            }


            // 这个是执行动画的地方 List<IPropertyBridge>是里面的属性，后面是执行的总时间，对应当前动画的长度
            var tweener = DOTweenBezier.DOPropertyBridges(list, config.Duration);
            // 绑定事件
            // 每帧执行更新数值
            tweener.OnUpdate(() =>
                {
                    _renderer.SetPropertyBlock(mpb);
                }
            );
            // 动画结束后开启遮罩
            tweener.OnComplete(() =>
            {
                if (mask)
                {
                    mask.gameObject.SetActive(true);
                }
            });
        }
    }
}
