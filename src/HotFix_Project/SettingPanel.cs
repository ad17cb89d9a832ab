/*
 * Settings dialog: Init wires close buttons, a language dropdown, music and sound toggles and a
 * clear-data button. OnPush syncs the dropdown to the saved language ID, shows the version string
 * and plays the bounce animation. The panel subscribes to the language-change event in Awake and
 * unsubscribes in OnDestroy. When HotConfig.enbGoldFinger is set, a time-scale slider is shown and
 * its value is applied to Time.timeScale when the panel is popped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HotFix_Project
{
    class SettingPanel : BasePanel
    {
        InputField inputField;
        Dropdown musicChangeDropdown;
        protected override void Awake()
        {
            base.Awake();
            UIPanelType = UIPanelType.Setting;
            uiMgr.RegisterUI(this);
            EventHandler.OnChangeLanguageTypeEvent += ChangeLanguage;

        }
        public override void Init(GameObject obj)
        {
            base.Init(obj);

            inputField = pb.GetObj<InputField>("InputText");


            pb.GetObj<Button>("SetCloseBtn").onClick.AddListener(delegate ()
            {
                uiMgr.PopPanel();
            });

            pb.GetObj<Button>("SettingHide").onClick.AddListener(delegate ()
            {
                uiMgr.PopPanel();
            });


            pb.GetObj<Dropdown>("Dropdown").onValueChanged.AddListener(delegate (int index)
            {
                OnLanguageDropdownChanged(index);
            });
            // The listener is attached first, so if the saved ID differs from the dropdown's
            // current value, this assignment fires OnLanguageDropdownChanged with it.
            pb.GetObj<Dropdown>("Dropdown").value = GameFacade.playerDataMgr.PlayerSettingData.LanguageID;

            pb.GetObj<Button>("QuitBtn").onClick.AddListener(delegate ()
            {
            });

            pb.GetObj<Button>("ClearBtn").onClick.AddListener(delegate ()
            {
                // Flags the restart and blocks player input, then quits the application only in
                // the completion callback of the data deletion.
                PlayerDataMgr.isReGame = true;
                GameFacade.uiMgr.DisablePlayerInput(3);
                GameFacade.playerDataMgr.DelAllDataAsync(() =>
                {
                    Application.Quit();
                });
                GameLogger.LogError("清除并退出执行");
            });

            pb.GetObj<Toggle>("MusicToggle").onValueChanged.AddListener(delegate (bool value)
            {
                OnMusicToggleClick(value);
            });

             pb.GetObj<Toggle>("SoundToggle").onValueChanged.AddListener(delegate (bool value)
            {
                OnSoundToggleClick(value);
            });

        }

        public void OnMusicToggleClick(bool value)
        {
            GameFacade.audioMgr.SetPlayBgSound(value, 0);
        }
        public void OnSoundToggleClick(bool value)
        {
            GameFacade.audioMgr.SetPlaySoundEffect(value); 
        }

        public void OnLanguageDropdownChanged(int index)
        {
            // The dropdown index is used directly as the language ID: it is saved to the player
            // settings first, then applied to LanguageMgr, and only then broadcast, so listeners
            // already see the new language.
            GameFacade.playerDataMgr.PlayerSettingData.LanguageID = index;
            LanguageMgr.instance.ChangeLanguageType(GameFacade.playerDataMgr.PlayerSettingData.LanguageID);
            EventHandler.CallOnChangeLanguageTypeEvent(index);
        }

        public void ChangeBgMusic(int index)
        {
            GameFacade.audioMgr.GetBgMuSicUrl(index);
        }


        public override void OnPause()
        {
        }

        public override void OnPop()
        {
            if (HotConfig.enbGoldFinger)
            {
                // Applied on close, so moving the slider does not change game speed until the
                // panel is popped.
                Time.timeScale=pb.GetObj<Slider>("TsSlider").value;
            }


            base.OnPop();
        }

        public override void OnPush()
        {
            base.OnPush();

            pb.GetObj<Dropdown>("Dropdown").value = GameFacade.playerDataMgr.PlayerSettingData.LanguageID;

            SettingDataInit();

            pb.GetObj<Text>("VersionText").text = VersionMgr.instance.appVersion;


            // The slider is shown only when the flag is set, matching the condition under which
            // OnPop reads it.
            pb.GetObj<Slider>("TsSlider").gameObject.SetActive(HotConfig.enbGoldFinger);
            OnEnterAnimation();
        }

        public override void OnResume()
        {
            OnEnterAnimation();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Matches the subscription in Awake, so a destroyed panel is no longer called on
            // language changes.
            EventHandler.OnChangeLanguageTypeEvent -= ChangeLanguage;

        }



        public override void OnEnterAnimation()
        {
            base.OnEnterAnimation();


            // pb sits on the panel object, so this finds the panel's own BG child.
            PopEnterAnim(pb.transform.Find("BG"));

        }

        public void SettingDataInit()
        {

        }

        /// <summary>
        /// 语言切换监听
        /// </summary>
        private void ChangeLanguage(int languageId)
        {
        }

        private void DropdownAddOptions(int languageID)
        {
            // The dropdown is looked up once and cached in the field.
            if (musicChangeDropdown == null)
            {
                musicChangeDropdown = pb.GetObj<Dropdown>("MusicChangeDropdown");
            }

            musicChangeDropdown.ClearOptions();
            List<string> list = new List<string>();
            // Language ID 0 gets the Chinese labels and any other ID gets the English ones; the
            // loop runs i = 1..4, so there are always four options, e.g. Music1 to Music4.
            if (languageID == 0)
            {
                for (int i = 1; i < 5; i++)
                {
                    list.Add("音乐" + i);
                }
            }
            else
            {
                for (int i = 1; i < 5; i++)
                {
                    list.Add("Music" + i);
                }
            }
            musicChangeDropdown.AddOptions(list);
            // Clearing listeners first keeps repeated calls from stacking handlers, so one
            // selection calls ChangeBgMusic once, with the option index.
            musicChangeDropdown.onValueChanged.RemoveAllListeners();
            musicChangeDropdown.onValueChanged.AddListener(delegate (int index) { ChangeBgMusic(index); });
        }
    }
}
