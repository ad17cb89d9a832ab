/*
 * Adds no behavior to SceneEntityBase; its InitWithGo override only forwards to the base
 * initialization.
 */
using UnityEngine;

namespace HotFix_Project.SceneEntity
{
    public class Floor1Entity : SceneEntityBase
    {

        public override void InitWithGo(SceneEntityDatas.ItemDetails sceneEntitysItem, GameObject busGO)
        {
            base.InitWithGo(sceneEntitysItem, busGO);
        }
    }
}
