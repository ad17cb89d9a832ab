/*
 * Creates staff characters and keeps conditional hires waiting. InitGenerateStaff places an
 * already hired staff at its job's entrance and registers it. CreateConditional spawns a staff at
 * the hall entrance and keeps it only in temporaryStaffs. GenerateStaff first promotes a waiting
 * staff with the same ID, and otherwise instantiates a new one at a position chosen by job type.
 * Prefabs are looked up by staff ID under Charactors/Staffs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HotFix_Project.Staff
{
    public class StaffCtrl
    {
        private StaffMgr staffMgr;
        public List<StaffEntity> temporaryStaffs = new List<StaffEntity>();
        public StaffCtrl(StaffMgr staffMgr)
        {
            this.staffMgr = staffMgr;
        }

        public void InitGenerateStaff(PlayerStaffData.ItemDetails itemDetails)
        {
            var data = GameFacade.staffMgr.GetStaffDataByID(itemDetails.ID);
            var birthPos = SceneEntityMgr.GetStaffEntrance(data.StaffJobTypeEnum);
            var entity = CreateStaff(birthPos,data, itemDetails);
            GameFacade.staffMgr.RegisterStaff(entity);
        }

        public void GenerateStaff(PlayerStaffData.ItemDetails itemDetails)
        {
            var staffData = GameFacade.staffMgr.GetStaffDataByID(itemDetails.ID);
            foreach (var temporaryStaff in temporaryStaffs)
            {
                // thisGO != null uses Unity's object comparison, so a waiting staff whose
                // GameObject was destroyed is skipped and a fresh one is built instead.
                if (temporaryStaff.thisGO != null && temporaryStaff.StaffID == itemDetails.ID)
                {
                    GameFacade.staffMgr.RegisterStaff(temporaryStaff);
                    // Returning right after Remove stops the foreach before it advances over the
                    // changed list, which would throw InvalidOperationException.
                    temporaryStaffs.Remove(temporaryStaff);
                    // The waiting flag is copied into isConditionalRecruit and then cleared.
                    // Entries added by CreateConditional carry isConditional true, so they end
                    // with isConditionalRecruit true.
                    if (temporaryStaff.isConditional)
                    {
                        temporaryStaff.isConditionalRecruit = true;
                    }
                    else
                    {
                        temporaryStaff.isConditionalRecruit = false;
                    }

                    temporaryStaff.isConditional = false;
                    return;
                }
            }
            StaffEntity entity = new StaffEntity();
            GameObject charactor = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("Charactors/Staffs/" + itemDetails.ID+ "_Staff.prefab");
            var pos = SceneEntityMgr.GetStaffEntrance(staffData.StaffJobTypeEnum);
            // The job entrance is the default position. Bartenders start at the cashier's staff
            // position and salesmen at the hall entrance.
            switch (staffData.StaffJobTypeEnum)
            {
                case StaffJobType.Bartender:
                    pos = GameFacade.sceneEntityMgr.CashierEntity.StaffPos;
                    break;
                case StaffJobType.Salesman:
                    pos = SceneEntityMgr.HallEntrance;
                    break;
                default:    
                break;
            }
            GameObject obj =GameObject.Instantiate(charactor, pos,Quaternion.identity);
            obj.name = GameFacade.staffMgr.GetStaffDataByID(itemDetails.ID).Name;
            entity.OnInit(staffData, obj);    
            GameFacade.staffMgr.RegisterStaff(entity);
        }
        
        /// <summary>
        /// This helper is used by InitGenerateStaff. Unlike GenerateStaff, it spawns at the given
        /// position without checking the waiting list.
        /// </summary>
        private static StaffEntity CreateStaff(Vector3 pos, StaffDatas.ItemDetails staffData,PlayerStaffData.ItemDetails itemDetails)
        {
            StaffEntity entity = new StaffEntity();
            GameObject charactor = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("Charactors/Staffs/" + itemDetails.ID+ "_Staff.prefab");
            GameObject obj =GameObject.Instantiate(charactor, pos,Quaternion.identity);
            obj.name = staffData.Name;
            entity.OnInit(staffData, obj);
            return entity;
        }


        public void CreateConditional(PlayerStaffData.ItemDetails itemDetails)
        {
            var staffData = GameFacade.staffMgr.GetStaffDataByID(itemDetails.ID);
            StaffEntity entity = new StaffEntity();
            // The staff is marked as conditional before OnInit and is not registered with the
            // staff manager. It becomes a registered staff only when GenerateStaff is called with
            // the same ID.
            entity.isConditional = true;
            GameObject charactor = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("Charactors/Staffs/" + itemDetails.ID+ "_Staff.prefab");
            GameObject obj =GameObject.Instantiate(charactor);
            obj.transform.position = SceneEntityMgr.HallEntrance;
            obj.name = GameFacade.staffMgr.GetStaffDataByID(itemDetails.ID).Name;
            entity.OnInit(staffData, obj);    
            temporaryStaffs.Add(entity);       
        }
    }
}
