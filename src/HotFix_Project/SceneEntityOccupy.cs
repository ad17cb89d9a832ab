/*
 * Value type that ties a scene entity type to a 2D position and an entity instance. The
 * constructor sets all three.
 */
using UnityEngine;

namespace HotFix_Project
{
    /// <summary>
    /// 场景物体占位
    /// </summary>
    public struct SceneEntityOccupy
    {
        public SceneEntityType seType { get; set; }

        /// <summary>
        /// Being a struct, each copy carries its own position. Changing a copy does not change the
        /// original.
        /// </summary>
        public Vector2 seTrans { get; set; }

        public SceneEntity.SceneEntityBase seEntity { get; set; }

        public SceneEntityOccupy(SceneEntityType sceneEntityTypeEnum, Vector2 pos, SceneEntity.SceneEntityBase seEntity)
        {
            seType = sceneEntityTypeEnum;
            seTrans = pos;
            this.seEntity = seEntity;
        }
    }
}
