/*
 * Rock-paper-scissors mini game against the monster passed in PushParams[0], played until one side
 * has 2 points. Each round runs as a coroutine. State 0 lasts 3 seconds while the countdown clip
 * plays. The guest's hand is then revealed and state 1 lasts 1 second. State 2 follows for 0.5
 * seconds, and then the round is settled. A button press only records a hand during state 1; a
 * press in state 0 or 2 marks the player as too early or too late. After the drink animation the
 * next round starts. At the end coins are charged or paid and the panel pops itself. OnPop clears
 * the monster's inGaming flag and stops the running round.
 */
using System.Collections;
using HotFix_Project.Monster;
using UnityEngine;
using UnityEngine.UI;

namespace HotFix_Project
{
    class FingerGuessPanel : BasePanel
    {
        enum Hand
        {
            None,
            Rock,
            Paper,
            Scissors
        }

        private Animation _gameAnimation;

        private int _gameState; //0=Wait //1=Show //2=Result
        private int _playerState; //-1=游戏中 // 0=超时 // 1=快了 ， 2=输出
        /// <summary>
        /// Round wins on each side. They are reset in OnPush and shown as "player:computer" in the
        /// Score text.
        /// </summary>
        private int playerScore;
        private int computerScore;

        private Hand _playerHand = Hand.None;
        private MonsterEntity _monster;
        /// <summary>
        /// Handle of the latest round's coroutine. StartPlayGame replaces it every round, so OnPop
        /// stops whichever round is currently running.
        /// </summary>
        private Coroutine _gameCoroutine;

        protected override void Awake()
        {
            base.Awake();
            UIPanelType = UIPanelType.FingerGuess;
            uiMgr.RegisterUI(this);
        }

        public override void Init(GameObject obj)
        {
            base.Init(obj);
            _playerHand = Hand.None;
            _gameAnimation = pb.GetObj<Animation>("GameViewAni");
            pb.GetObj<Button>("CloseBtn").onClick.AddListener(() => { uiMgr.PopPanel(); });
            pb.GetObj<Button>("PanelBtn").onClick.AddListener(() => { GameFacade.uiMgr.Tips("陪我玩别想跑！"); });
            // The buttons map as Btn1 = Rock, Btn2 = Scissors, Btn3 = Paper.
            pb.GetObj<Button>("Btn1").onClick.AddListener(() => { SetAndChackHand(Hand.Rock); });
            pb.GetObj<Button>("Btn2").onClick.AddListener(() => { SetAndChackHand(Hand.Scissors); });
            pb.GetObj<Button>("Btn3").onClick.AddListener(() => { SetAndChackHand(Hand.Paper); });
        }

        private void StartPlayGame()
        {
            _gameCoroutine = MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(PlayGame());
        }

        private void SetAndChackHand(Hand hand)
        {
            // Only one press per round counts. Once _playerState leaves -1, or the buttons have
            // been disabled, later presses do nothing until PlayGame turns them back on.
            if (_playerState != -1) return;
            //禁用所有交互按钮 
            pb.GetObj<Button>("Btn1").enabled = false;
            pb.GetObj<Button>("Btn2").enabled = false;
            pb.GetObj<Button>("Btn3").enabled = false;
            //出拳
            if (_gameState == 1)
            {
                _playerHand = hand;
                GameFacade.uiMgr.Tips("出：" + _playerHand.ToString());
                pb.GetObj<Image>("P1").sprite = InventoryMgr.FindIconByName($"Happy_UI_{_playerHand}");
                pb.GetObj<Image>("P1").SetNativeSize();
            }
            else if (_gameState == 0)
            {
                // A press during the countdown (state 0) leaves _playerHand as None and marks the
                // player as too fast, which costs the round.
                _playerState = 1;
            }
            else if (_gameState == 2)
            {
                // A press after the reveal window (state 2) also leaves the hand as None. The
                // round is scored the same as not pressing at all.
                _playerState = 2;
            }
        }

        private IEnumerator PlayGame()
        {
            // Every round resets both states and re-enables the buttons before the countdown clip
            // plays.
            _gameState = 0;
            _playerState = -1;
            //启用所有交互按钮 
            pb.GetObj<Button>("Btn1").enabled = true;
            pb.GetObj<Button>("Btn2").enabled = true;
            pb.GetObj<Button>("Btn3").enabled = true;
            _gameAnimation.clip = _gameAnimation.GetClip("GameRockPaperScissors");
            _gameAnimation.Play();

            yield return new WaitForSeconds(3);

            //客人选择
            Hand computerHand = (Hand)Random.Range(1, 4); // randomly pick a hand

            // The sprite is looked up by the enum's name, for example "Happy_UI_Rock".
            pb.GetObj<Image>("P2").sprite = InventoryMgr.FindIconByName($"Happy_UI_{computerHand}");
            pb.GetObj<Image>("P2").SetNativeSize();

            // Reveal the chosen hand
            _gameState = 1;

            yield return new WaitForSeconds(0.5f);
            yield return new WaitForSeconds(0.5f); // Wait for the count-up
            _gameState = 2; // Start the counting
            yield return new WaitForSeconds(0.5f); // Wait for the count-up, again
            //游戏结算
            if (_playerHand != Hand.None)
            {
                // A tie gives no point to either side, so a match can take more than three rounds.
                if (_playerHand == computerHand)
                {
                    GameFacade.uiMgr.Tips("平局！");
                    GameLogger.Log("It's a tie!");
                }
                else if (_playerHand == Hand.Rock && computerHand == Hand.Scissors ||
                         _playerHand == Hand.Paper && computerHand == Hand.Rock ||
                         _playerHand == Hand.Scissors && computerHand == Hand.Paper)
                {
                    GameFacade.uiMgr.Tips("赢咯！");
                    ++playerScore;
                }
                else
                {
                    GameFacade.uiMgr.Tips("输了！555");
                    ++computerScore;
                }

                // The hand is cleared so the next round starts from None.
                _playerHand = Hand.None;
            }
            else
            {
                if (_playerState == 1)
                {
                    GameFacade.uiMgr.Tips("你出快了！");
                }
                else
                {
                    GameFacade.uiMgr.Tips("你出慢了！");
                }

                // Any round without a recorded hand goes to the computer, whether the press was
                // early, late or missing.
                ++computerScore;
            }

            pb.GetObj<Text>("Score").text = $"{playerScore}:{computerScore}";
            yield return new WaitForSeconds(1.0f);
            _gameAnimation.clip = _gameAnimation.GetClip("DrinkGame");
            _gameAnimation.Play();
            yield return new WaitForSeconds(_gameAnimation.clip.length);
            //循环
            _playerState = -1;
            _gameState = 0;
            // The match ends as soon as either side reaches 2. At that point the side with 2 has
            // strictly more, so the else branch always means the player won.
            if (!(computerScore < 2) || playerScore >= 2)
            {
                if (computerScore > playerScore)
                {
                    // The integer range excludes its upper bound: the loss costs 666 to 998 coins,
                    // and a win pays 999 to 2047 coins.
                    int randomCoin = Random.Range(666, 999);
                    InventoryMgr.CoulmeCoin(randomCoin,TradeType.EventCost);
                    GameFacade.uiMgr.Tips($"输了~你为香蕉猫买单{randomCoin}元");
                }
                else
                {
                    int randomCoin = Random.Range(999, 2048);
                    InventoryMgr.IncreaseCoin(randomCoin,TradeType.OtherEarn);
                    GameFacade.uiMgr.Tips($"赢了！客人买单{randomCoin}元");
                }

                // Popping triggers OnPop, which stops this same coroutine.
                GameFacade.uiMgr.PopPanel();
            }
            else
            {
                StartPlayGame();
            }
        }

        public override void OnPause()
        {
        }

        public override void OnPop()
        {
            // The monster is released from the game before the coroutine stops; OnPush must have
            // set _monster first.
            _monster.inGaming = false;
            base.OnPop();
            MonoBehaviourInstance<IEnumeratorTool>.instance.StopCoroutine(_gameCoroutine);
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnPush()
        {
            base.OnPush();
            MonsterEntity monster = PushParams[0] as MonsterEntity;
            _monster = monster;
            // The first round starts at once. Scores are reset right after, before the 3-second
            // wait ends, so the round sees zeroed scores.
            StartPlayGame();
            playerScore = 0;
            computerScore = 0;
            pb.GetObj<Text>("Score").text = $"{playerScore}:{computerScore}";
        }

        public override void OnEnterAnimation()
        {
            base.OnEnterAnimation();
            PopEnterAnim(_panelObj.transform.Find("BG"));
        }
    }
}
