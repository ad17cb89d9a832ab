/*
 * Runs the staff list popup. Init finds the Content container and makes both close buttons pop the
 * panel. OnPush starts a coroutine that creates one StaffItem row per staff entry inside Content,
 * then plays the pop-in animation on BG. OnPop destroys every row, so the next push rebuilds the
 * list from current data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace HotFix_Project
{
    internal class StaffPanel : BasePanel
    {
        private RectTransform rect;

        protected override void Awake()
        {
            base.Awake();
            UIPanelType = UIPanelType.Staff;
            uiMgr.RegisterUI(this);
        }

        public override void Init(GameObject obj)
        {
            base.Init(obj);

            rect = pb.GetObj<RectTransform>("Content");

            //关闭按钮
            pb.GetObj<Button>("StaffCloseBtn").onClick.AddListener(() =>
            {
                uiMgr.PopPanel();
            });

            pb.GetObj<Button>("StaffPanelBtn").onClick.AddListener(() =>
            {
                uiMgr.PopPanel();
            });
        }

        public override void OnPause()
        {
            return;
        }

        public override void OnPop()
        {
            base.OnPop();
            ClearStaffView();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnPush()
        {
            // StartCoroutine runs InitStaffData up to its single yield straight away, so all rows
            // exist before base.OnPush runs.
            MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(InitStaffData());
            base.OnPush();
            OnEnterAnimation();
        }

        public override void OnEnterAnimation()
        {
            base.OnEnterAnimation();
            PopEnterAnim(_panelObj.transform.Find("BG"));
        }

        /// <summary>
        /// 初始化员工数据
        /// </summary>
        private IEnumerator InitStaffData()
        {
            foreach (StaffDatas.ItemDetails item in GameFacade.staffMgr.GetAllStaffData())
            {
                PushLine(item);
            }

            yield return null;
        }

        public void PushLine(StaffDatas.ItemDetails staffItemDetails)
        {
            // The prefab comes from ResMgr's asset cache, and each row is a new instance parented
            // to Content.
            GameObject itemPrefab = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("GUI/StaffItem.prefab");
            GameObject actionItem = UnityEngine.Object.Instantiate(itemPrefab, rect);

            actionItem.transform.localPosition = Vector3.zero;
            actionItem.transform.localScale = Vector3.one;

            actionItem.transform.Find("Head").GetComponent<Image>().sprite =
                InventoryMgr.FindIconByName($"UI_Staff{staffItemDetails.ID}");
            actionItem.transform.Find("Head").GetComponent<Image>().SetNativeSize();
            actionItem.transform.Find("Name").GetComponent<Text>().text = staffItemDetails.Name;
            actionItem.transform.Find("Context").GetComponent<Text>().text = staffItemDetails.Description;
            // The stamp marks staff the player already owns.
            if (GameFacade.playerDataMgr.PlayerStaffData.FindStaffDataByID(staffItemDetails.ID) != null)
            {
                actionItem.transform.Find("Stamp").gameObject.SetActive(true);
            }
            else
            {
                actionItem.transform.Find("Stamp").gameObject.SetActive(false);
            }

            UIMgr.SetAllTextFont(actionItem.transform);
        }

        public void ClearStaffView()
        {
            for (int i = 0; i < rect.childCount; i++)
            {
                // Rows are removed through a DestoryLocal component added to each child of
                // Content.
                rect.GetChild(i).gameObject.AddComponent<DestoryLocal>().DoDestory();
            }
        }
    }
}
