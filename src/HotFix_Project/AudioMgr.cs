/*
 * Plays background music, UI sounds and sounds on other objects, and switches the background track
 * when the game process changes. The constructor creates one GameObject, and Init adds two
 * AudioSource components to it, one for background music and one for UI sounds. Init then takes
 * the saved track index, turns it into a resource path, and plays or stops that track according to
 * the saved setting. Every playback and toggle reads or writes the player's settings through
 * GameFacade.playerDataMgr, so those settings must be loaded before Init runs. All clips come from
 * ResMgr's asset cache.
 */
using UnityEngine;

namespace HotFix_Project
{
    /// <summary>
    /// 音频管理器
    /// </summary>
    public class AudioMgr : BaseMgr
    {
        /// <summary>
        /// Resource path of the current background track, not its index. GetBgMuSicUrl sets it, and
        /// SetPlayBgSound replays it when music is switched back on.
        /// </summary>
        private string curPlayingBgMusic;
        /// <summary>
        /// Holds both AudioSource components. Because of that, PlaySound's activeSelf check gives
        /// the same answer for background and UI sounds.
        /// </summary>
        private GameObject audioSourceGo;
        private AudioSource bgAudioSource;

        private AudioSource UIAudioSource;

        #region 背景音乐

        public const string BG_SOUND_0 = "Sounds/BaseAudios/MainTheme.ogg";
        public const string BG_SOUND_1 = "Sounds/BaseAudios/WineBar.ogg";
        public const string BG_SOUND_2 = "Sounds/BaseAudios/HappySong.ogg";

        public const string UICLICK_SOUND = "Sounds/BaseAudios/Click.ogg";

        public const string BG_WIN = "Sounds/BaseAudios/Win.ogg";
        public const string BG_LOSE = "Sounds/BaseAudios/Lose.ogg";
        public const string CRY = "Sounds/BaseAudios/CryBanana.ogg";

        // 酒保音效
        public const string DRINK1 = "Sounds/BaseAudios/Drink1.ogg";
        public const string DRINK2 = "Sounds/BaseAudios/Drink2.ogg";
        public const string CHIRS = "Sounds/BaseAudios/Chirs.ogg";
        public const string PLAYSHAIZI = "Sounds/BaseAudios/PlayShaiZi.ogg";

        //合成
        public const string SYNTHESISSUCCESS_SOUND = "Sounds/BaseAudios/happy.ogg";
        public const string TASKCOMPLE_SOUND = "Sounds/BaseAudios/";

        #endregion

        public AudioMgr(GameFacade facade) : base(facade)
        {
            audioSourceGo = new GameObject("AudioSource(GameObject)");
        }

        /// <summary>
        /// Stores the index in the settings before the switch, so any index is saved. Only 0, 1 and
        /// 2 change the path. For example, an index of 5 is stored, but the path keeps its previous
        /// value, which is null before any valid call.
        /// </summary>
        public void GetBgMuSicUrl(int bgIndex)
        {
            GameFacade.playerDataMgr.PlayerSettingData.curPlayingBgMusic = bgIndex;
            switch (bgIndex)
            {
                case 0:
                    curPlayingBgMusic = BG_SOUND_0;
                    break;
                case 1:
                    curPlayingBgMusic = BG_SOUND_1;
                    break;
                case 2:
                    curPlayingBgMusic = BG_SOUND_2;
                    break;
            }
        }

        /// <summary>
        /// Does nothing while background music is disabled in the settings. Loop defaults to true,
        /// so the track repeats until it is replaced or stopped.
        /// </summary>
        public void PlayBgSound(string url, float volume = 1f, bool loop = true)
        {
            if (GameFacade.playerDataMgr.PlayerSettingData.isPlayBgSound)
            {
                PlaySound(bgAudioSource, url, volume, loop);
            }
        }

        public void PlayUISound(string url, float volume = 1f, bool loop = false)
        {
            if (GameFacade.playerDataMgr.PlayerSettingData.isPlaySoundEffect)
            {
                PlaySound(UIAudioSource, url, volume, loop);
            }
        }

        /// <summary>
        /// Plays through the AudioSource already attached to the given object. If that object has
        /// none, or sound effects are off, nothing happens and no error is raised.
        /// </summary>
        public void PlayEntitySound(GameObject gameObject, string url, float volume = 0.5f, bool loop = false)
        {
            if (GameFacade.playerDataMgr.PlayerSettingData.isPlaySoundEffect &&
                gameObject.TryGetComponent<AudioSource>(out var audioSource))
                PlaySound(audioSource, url, volume, loop);
        }

        /// <summary>
        /// Writes the flag to the settings, then acts on it straight away. Switching on replays the
        /// stored track at 0.7 volume, looping.
        /// </summary>
        public void SetPlayBgSound(bool isPlay, int bgIndex = 0)
        {
            if (isPlay)
            {
                GameFacade.playerDataMgr.PlayerSettingData.isPlayBgSound = true;
                PlayBgSound(curPlayingBgMusic, 0.7f);
            }
            else
            {
                GameFacade.playerDataMgr.PlayerSettingData.isPlayBgSound = false;
                // The stored track's clip is still assigned before Stop, so the background source
                // holds the right clip while silent.
                bgAudioSource.clip = LoadSoundLocal(curPlayingBgMusic);
                bgAudioSource.Stop();
            }
        }

        /// <summary>
        /// Changes only the stored flag. A sound that is already playing keeps playing, and only
        /// later PlayUISound and PlayEntitySound calls check the flag.
        /// </summary>
        public void SetPlaySoundEffect(bool isPlay)
        {
            if (isPlay)
            {
                GameFacade.playerDataMgr.PlayerSettingData.isPlaySoundEffect = true;
            }
            else
            {
                GameFacade.playerDataMgr.PlayerSettingData.isPlaySoundEffect = false;
            }
        }

        public override void Init()
        {
            base.Init();
            // The path must be resolved and both sources created before SetPlayBgSound, which
            // reads curPlayingBgMusic and uses bgAudioSource.
            GetBgMuSicUrl(GameFacade.playerDataMgr.PlayerSettingData.curPlayingBgMusic);
            Init_BGAudio();
            Init_UIAudioSource();
            SetPlayBgSound(GameFacade.playerDataMgr.PlayerSettingData.isPlayBgSound);

            // OnDestroy removes this subscription, so a destroyed manager no longer reacts to
            // process changes.
            EventHandler.GameProcessEvent += GameProcessChangeBgMusic;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            EventHandler.GameProcessEvent -= GameProcessChangeBgMusic;
        }

        /// <summary>
        /// Maps each game process to a fixed track and ignores all other values. It neither updates
        /// curPlayingBgMusic nor the saved index, so switching music back on later replays the
        /// saved track rather than this one. GameOver's track also loops, because PlayBgSound loops
        /// by default.
        /// </summary>
        private void GameProcessChangeBgMusic(GameProcess gp)
        {
            switch (gp)
            {
                case GameProcess.Prepare:
                    PlayBgSound(BG_SOUND_0);
                    break;
                case GameProcess.Part1:
                    PlayBgSound(BG_SOUND_1);
                    break;
                case GameProcess.Part2:
                    PlayBgSound(BG_SOUND_2);
                    break;
                case GameProcess.GameOver:
                    PlayBgSound(BG_WIN);
                    break;
            }
        }

        private AudioClip LoadSoundLocal(string url)
        {
            return ResMgr.Instance.GetAssetCache<AudioClip>(url);
        }

        /// <summary>
        /// Replaces the source's clip on every call, so a new sound on the same source cuts off the
        /// one already playing. If the source's GameObject is inactive, the call is ignored.
        /// </summary>
        private void PlaySound(AudioSource audioSource, string audioName, float volume, bool loop = false)
        {
            if (audioSource.gameObject.activeSelf)
            {
                audioSource.clip = LoadSoundLocal(audioName);
                audioSource.volume = volume;
                audioSource.loop = loop;
                audioSource.Play();
            }
        }

        private void Init_BGAudio()
        {
            bgAudioSource = audioSourceGo.AddComponent<AudioSource>();
        }

        private void Init_UIAudioSource()
        {
            UIAudioSource = audioSourceGo.AddComponent<AudioSource>();
        }
    }
}
