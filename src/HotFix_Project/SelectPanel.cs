/*
 * Two-choice dialog: a caller pushes the panel with a SelectData at PushParams[0], and OnPush
 * fills the title, tips and button labels from it and optionally shows an icon. Each button is
 * bound so that a click first pops the panel and then runs the matching SelectData action. OnPop
 * replaces both bound actions with empty ones, so clicks after closing do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace HotFix_Project
{
    public class SelectData
    {
        /// <summary>
        /// Both actions are added onto unset properties, so they simply become yesDo and noDo; an
        /// empty dayIconImage means the dialog shows no image, and isStartUI is kept as isCompel.
        /// </summary>
        public SelectData(Action yesDo, Action noDo, string yesText, string noText, bool isStartUI, string title, string content, string dayIconImage="")
        {
            ActionA += yesDo;
            ActionB += noDo;
            this.Atext = yesText;
            this.Btext = noText;
            this.isCompel = isStartUI;
            this.ActionTitle = title;
            this.ActionTipsText = content;
            this.Image = dayIconImage;

        }
        public Action ActionA { get; set; }
        public Action ActionB { get; set; }
        public string Atext { get; set; }
        public string Btext { get; set; }
        public bool isCompel { get; set; }
        public string ActionTitle { get; set; }
        public string ActionTipsText { get; set; }
        public string Image { get; set; }
    }

    class SelectPanel : BasePanel
    {
        Action a;
        Action b;
        Text aText;
        Text bText;

        Button btnA;
        Button btnB;

        Image _image;
        GameObject _panel;

        private Transform pos1;
        private Transform pos2;

        protected override void Awake()
        {
            base.Awake();
            UIPanelType = UIPanelType.Select;
            uiMgr.RegisterUI(this);
        }
        public override void Init(GameObject obj)
        {
            base.Init(obj);
            btnA = pb.GetObj<Button>("ABtn");
            btnA.onClick.AddListener(delegate ()
            {
                SelectA();
            });

            // The label is the first child of each button, so the prefab's hierarchy must keep the
            // Text there.
            aText = pb.GetObj<Button>("ABtn").transform.GetChild(0).GetComponent<Text>();
            btnB = pb.GetObj<Button>("BBtn");
            btnB.onClick.AddListener(delegate ()
            {
                SelectB();
            });


            bText = pb.GetObj<Button>("BBtn").transform.GetChild(0).GetComponent<Text>();

            _image = pb.GetObj<Image>("Image");
            _panel = pb.GetObj<GameObject>("Panel");

            pos1 = pb.GetObj<RectTransform>("pos1");
            pos2 = pb.GetObj<RectTransform>("pos2");
        }

        public void LoadImage(string iconName)
        {
            // With an image, the text block moves under pos2; OnPush moves it back under pos1 each
            // time, so one dialog's layout does not carry into the next.
            _panel.transform.SetParent(pos2);

            _panel.transform.localPosition = Vector3.zero;
            _image.gameObject.SetActive(true);
            _image.sprite = InventoryMgr.FindIconByName(iconName);
            // Sizes the image to the sprite's own pixel size.
            _image.SetNativeSize();
        }
        public void SetActionA(Action cb)
        {
            a = cb;
        }

        public void SetActionB(Action cb)
        {
            b = cb;
        }

        public void SelectA()
        {
            // Null-conditional, so a click before the first push does nothing.
            a?.Invoke();
        }

        public void SelectB()
        {
            b?.Invoke();
        }

        public override void OnPause()
        {
        }

        public override void OnPop()
        {
            base.OnPop();
            a = new Action(() => { });
            b = new Action(() => { });
        }

        public override void OnPush()
        {
            base.OnPush();

            _image.gameObject.SetActive(false);
            _panel.transform.SetParent(pos1);
            
            _panel.transform.localPosition = Vector3.zero;
            btnA.gameObject.SetActive(true);
            btnB.gameObject.SetActive(true);

            // The first push argument must be a SelectData; any other value makes the cast yield
            // null and the next line fail.
            SelectData selectData = PushParams[0] as SelectData;
            pb.GetObj<Text>("Title").text = selectData.ActionTitle;
            pb.GetObj<Text>("Tips").text = selectData.ActionTipsText;

            if (selectData.Image != "")
                LoadImage(selectData.Image);

            aText.text = selectData.Atext;

            // The video icon appears only when the label equals this exact literal; any other text
            // hides it.
            if (aText.text == "看广告复活")
            {
                btnA.transform.Find("VideoIcon").gameObject.SetActive(true);
            }
            else
            {
                btnA.transform.Find("VideoIcon").gameObject.SetActive(false);

            }
            // An empty B label hides the second button, leaving a single-choice notice; both
            // buttons were reactivated above, so a previous one-button dialog does not persist.
            if (selectData.Btext == "")
            {
                btnB.gameObject.SetActive(false);
            }
            bText.text = selectData.Btext;
            if (bText.text == "看广告复活")
            {
                btnB.transform.Find("VideoIcon").gameObject.SetActive(true);
            }
            else
            {
                btnB.transform.Find("VideoIcon").gameObject.SetActive(false);

            }
            SetActionA(delegate ()
            {
                // Popping first means the dialog is already closed when the caller's action runs;
                // the actions are called without a null check, so SelectData must carry non-null
                // ones.
                uiMgr.PopPanel();
                selectData.ActionA();
            });
            SetActionB(delegate ()
            {
                uiMgr.PopPanel();
                selectData.ActionB();
            });
        }

        public override void OnResume()
        {
        }
    }
}
