/*
 * Spawns street customers on a repeating countdown. Init sets a 0.2 s cooldown and starts an
 * endless coroutine that calls GenerateMonster each time the countdown reaches zero. Each spawn
 * takes random customer data and gives it a serial number. It then picks a street side and one of
 * three prefabs, builds the object from the object pool and registers the entity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HotFix_Project.Monster
{
    public class MonsterCtrl
    {
        private MonsterMgr _monsterMgr;
        private float _generateCusTime;
        private float _generateCusTimeCd;
        private float _generatePassyTime;
        private float _generatePassyTimeCd;
        private int _monsterSerialNum;
        private List<GameObject> _monsterObjPool = new List<GameObject>();

        public MonsterCtrl(MonsterMgr mgr)
        {_monsterMgr = mgr;}
        public void Init()
        {
            SetCusGenerateTimeCd(0.2f);
            MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(MonsterGenerate());
        }

        private IEnumerator MonsterGenerate()
        {
            while(true)
            {
                _generateCusTime -= Time.deltaTime;
                if(_generateCusTime <= 0)
                {
                    // The countdown is reloaded before spawning, so a failed spawn (no customer
                    // data) still waits a full cooldown before the next try.
                    _generateCusTime = _generateCusTimeCd;
                    GenerateMonster(false);
                }

                yield return null; //每帧减去这一帧的时间
            }
        }
        
        public bool GenerateMonster(bool isPassy)
        {
            var monsterData = GameFacade.monsterMgr.GetRandomCusData();
            if (monsterData == null)
                return false;
            // Post-increment means the first customer gets serial 0, the next 1, and so on.
            monsterData.SetUnitData(_monsterSerialNum ++);
            MonsterEntity monsterEntity = new MonsterEntity();
            // Integer Random.Range excludes the upper bound, so birthPoint is 0 (right side) or 1
            // (left side).
            monsterEntity.birthPoint = Random.Range(0, 2);
            Vector2 pos;
            if (monsterEntity.birthPoint == 0)
                pos = SceneEntityMgr.RightWordPosRandom;
            else pos = SceneEntityMgr.LeftWordPosRandom;

            // The integer range 1 to 3 gives Monster_001, Monster_002 or Monster_003.
            var name = $"Monster_00{Random.Range(1, 4)}";
            var monsterObj = GameFacade.gameObjectPoolMgr.CreateObject(name, UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("Charactors/Monster/"+name+".prefab"), pos, Quaternion.identity);
            monsterEntity.OnInit(monsterObj, monsterData);
            GameFacade.monsterMgr.RegisterMonster(monsterEntity);
            return true;
        }
        
        public void SetCusGenerateTimeCd(float t)
        {
            // The running countdown is reset along with the cooldown, so the new pace applies from
            // now rather than after the old countdown ends.
            _generateCusTime = t;
            _generateCusTimeCd = t;
        }
    }
}
