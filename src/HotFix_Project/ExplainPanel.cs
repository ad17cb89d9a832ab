/*
 * Help panel with three pages, named One, Two and Three. Awake registers it with the UI manager.
 * Init wires the buttons: the Next buttons move forward a page, and the page and Close buttons pop
 * the panel. Each push resets the panel to page One and reloads its images for the current
 * language.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HotFix_Project
{
	internal class ExplainPanel : BasePanel
	{
		protected override void Awake()
		{
			base.Awake();
			this.UIPanelType = global::UIPanelType.Explain;
			uiMgr.RegisterUI(this);
		}

		public override void Init(GameObject obj)
		{
			base.Init(obj);
			// The listeners are added once here. OnPush only resets page visibility, so pushing
			// the panel again does not stack up handlers.
			pb.GetObj<Button>("OneBtn").onClick.AddListener(() =>
			{
				uiMgr.PopPanel();
			});
			pb.GetObj<Button>("TwoBtn").onClick.AddListener(() =>
			{
				uiMgr.PopPanel();
			});
			pb.GetObj<Button>("ThreeBtn").onClick.AddListener(() =>
			{
				uiMgr.PopPanel();
			});
			// Goes from page One to page Two. Next2Btn then goes from Two to Three, so the pages
			// can only be walked forward.
			pb.GetObj<Button>("NextBtn").onClick.AddListener(() =>
			{
				pb.GetObj<GameObject>("One").SetActive(false);
				pb.GetObj<GameObject>("Two").SetActive(true);
			});
			pb.GetObj<Button>("Next2Btn").onClick.AddListener(() =>
			{
				pb.GetObj<GameObject>("Three").SetActive(true);
				pb.GetObj<GameObject>("Two").SetActive(false);
			});

			pb.GetObj<Button>("CloseBtn").onClick.AddListener(() =>
            {
                uiMgr.PopPanel();
            });
		}

		public override void OnPush()
		{
			base.OnPush();
			// Every time the panel opens, it starts again from the first page with images for the
			// current language.
			InitDataHide();
        }
		/// <summary>
		/// Left empty and without a base call, so whatever the base class does on pause is skipped.
		/// OnResume does the same.
		/// </summary>
		public override void OnPause()
        {
        }
		public void InitDataHide()
        {
            pb.GetObj<GameObject>("One").SetActive(true);
            pb.GetObj<GameObject>("Two").SetActive(false);
            pb.GetObj<GameObject>("Three").SetActive(false);
            ExplainSprite();
        }
        /// <summary>
        /// Builds paths from the language value. For a language X, Sprite2 gets
        /// "Image/Explain/X_2.png", both Next images get "X_Next.png" and the close button gets
        /// "X_Sure.png".
        /// </summary>
        public void ExplainSprite()
		{
			for(int i=0;i<3;i++)
			{
				pb.GetObj<Image>("Sprite" + (i + 1).ToString()).sprite = SpriteTools.GetSprite("Image/Explain/" + LanguageMgr.instance.language.ToString() + "_" + (i + 1).ToString() + ".png");
			}
			for(int i=0;i<2;i++)
			{
				pb.GetObj<Image>("Next" + (i + 1).ToString()).sprite = SpriteTools.GetSprite("Image/Explain/" + LanguageMgr.instance.language.ToString() + "_Next.png");
			}
			pb.GetObj<Button>("CloseBtn").GetComponent<Image>().sprite = SpriteTools.GetSprite("Image/Explain/" + LanguageMgr.instance.language.ToString() + "_Sure.png");
		}
		public override void OnPop()
		{
			base.OnPop();
		}

		public override void OnResume()
		{
		}
	}
}
