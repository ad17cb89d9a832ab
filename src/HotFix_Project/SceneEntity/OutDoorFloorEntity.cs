/*
 * Reads lineup and waiting positions for the outdoor floor from named child transforms when
 * InitWithGo runs, and hands the waiting spots out by side.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HotFix_Project.SceneEntity
{
    public class OutDoorFloorEntity : SceneEntityBase
    {
        List<Vector2> posLeftQueue = new List<Vector2>();
        List<Vector2> posRightQueue = new List<Vector2>();
        Vector2[] _leftWordPos = new Vector2[0];
        Vector2[] _rightWordPos = new Vector2[0];

        public override void InitWithGo(SceneEntityDatas.ItemDetails sceneEntityItem, GameObject busGO)
        {
            base.InitWithGo(sceneEntityItem, busGO);
            thisGO = busGO;

            Transform leftPos0 = busGO.transform.Find("LeftLineupPos");
            // Takes exactly the first four children of LeftLineupPos, so that node needs at least
            // four. Positions already in the list are skipped, which also stops a repeated
            // InitWithGo from adding them twice.
            for (int i = 0; i < 4; i++)
            {
                if (!posLeftQueue.Contains(leftPos0.GetChild(i).position))
                    posLeftQueue.Add(leftPos0.GetChild(i).position);
            }

            Transform rightPos0 = busGO.transform.Find("RightLineupPos");
            for (int i = 0; i < 4; i++)
            {
                if (!posRightQueue.Contains(rightPos0.GetChild(i).position))
                    posRightQueue.Add(rightPos0.GetChild(i).position);
            }

            Transform leftWordPosTransform = thisGO.transform.Find("leftWordPos");
            for (int i = 0; i < leftWordPosTransform.childCount; i++)
            {
                // Grows the array by one per child, so after the first call it holds one position
                // per child in child order. The Vector3 to Vector2 conversion drops z.
                Array.Resize(ref _leftWordPos, _leftWordPos.Length + 1);
                _leftWordPos[i] = leftWordPosTransform.GetChild(i).position;
            }
            Transform rightWordPosTransform = thisGO.transform.Find("rightWordPos");
            for (int i = 0; i < rightWordPosTransform.childCount; i++)
            {
                Array.Resize(ref _rightWordPos, _rightWordPos.Length + 1);
                _rightWordPos[i] = rightWordPosTransform.GetChild(i).position;
            }

        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        //获取场景的等待地点的位置列表
        public Vector2[] GetLeftOrRightWordPos(int leftOrRight)
        {
            // 0 selects the left array and any other value the right. The stored array itself is
            // returned, so a caller writing into it changes this entity's data.
            if (leftOrRight == 0) return _leftWordPos;
            else return _rightWordPos;

        }
    }
}
