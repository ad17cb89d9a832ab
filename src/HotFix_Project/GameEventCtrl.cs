/*
 * Applies the outcome string of an event choice and returns the tip text for the player. The
 * string is a comma-separated list of "Type#value" pairs. For example,
 * "AddCoin#100,UpBeerPrice#-2" pays 100 coins, lowers the beer price by 2, and returns the two
 * bracketed fragments joined in that order. Every pair is parsed before any is applied, so a
 * malformed pair throws without changing any state. An unsupported type, however, throws only in
 * the apply loop, after the earlier pairs have already taken effect.
 */
using System;
using System.Collections.Generic;

namespace HotFix_Project
{
    /// <summary>
    /// 事件转换器
    /// 事件的逻辑处理控制类
    /// </summary>
    public class GameEventCtrl
    {
        /// <summary>
        /// 事件处理类
        /// </summary>
        private class GameEventData
        {
           public GameEventType eventType {get; set; }
           public float value { get; set; }
        }
        /// <summary>
        /// 处理选择导致的事件
        /// </summary>
        /// <param name="eventStr"></param>
        public string DisposeGameEvent(string eventStr)
        {
            List<GameEventData> gameEvents=new List<GameEventData>();
            // An empty string or a pair without '#' fails here: Enum.Parse rejects the empty name,
            // and a missing value makes parts[1] out of range.
            string[] eventStrs = eventStr.Split(',');
            string tips = "";
            foreach (string s in eventStrs)
            {
                string[] parts = s.Split('#');
                // The type text must match a GameEventType member name exactly.
                var gameEvent = (GameEventType)Enum.Parse(typeof(GameEventType), parts[0]);
                var  value = float.Parse(parts[1]);
                gameEvents.Add(
                    new GameEventData()
                    {
                        eventType = gameEvent,
                        value =value
                    }
                );
            }

            foreach (var gameEvent in gameEvents)
            {
                switch (gameEvent.eventType)
                {
                    case GameEventType.AddCoin:
                        {
                            // Zero goes to the fine branch, which consumes 0 coins. Values are
                            // truncated before the coins change: 12.7 pays 12 while the tip shows
                            // 12.7, and -50.5 consumes 50.
                            if (gameEvent.value > 0)
                            {
                                InventoryMgr.IncreaseCoin((int)gameEvent.value, TradeType.OtherEarn);
                                tips += $"【奖励{gameEvent.value}元】";
                            }
                            else
                            {
                                InventoryMgr.CoulmeCoin(-(int)gameEvent.value, TradeType.EventCost);
                                tips += $"【罚款{gameEvent.value}元】";
                            }
                            break;
                        }
                    case GameEventType.AddFire:
                        {
                            // The new store score is the current StoreScore plus the value, so a
                            // negative value lowers it.
                            InventoryMgr.PushScoreByNewScore(
                                GameFacade.playerDataMgr.PlayerBasicData.StoreScore + gameEvent.value);
                            if (gameEvent.value > 0)
                                tips += $"【人气值+{gameEvent.value}】";
                            else
                                tips += $"【人气值{gameEvent.value}】";
                            break;
                        }
                    case GameEventType.UpBeerPrice:
                        {
                            // Prices change by the truncated value. The tip adds '+' only for
                            // positive values, because negative numbers already print their own
                            // sign.
                            GameFacade.playerDataMgr.PlayerInvertoryData.beerPrice += (int)gameEvent.value;
                            if (gameEvent.value > 0)
                                tips += $"【啤酒价格+{gameEvent.value}】";
                            else
                                tips += $"【啤酒价格{gameEvent.value}】";
                            break;
                        }

                    case GameEventType.UpWinePrice:
                    {
                        GameFacade.playerDataMgr.PlayerInvertoryData.WinePrice += (int)gameEvent.value;
                        if (gameEvent.value > 0)
                            tips += $"【红酒价格+{gameEvent.value}】";
                        else
                            tips += $"【红酒价格{gameEvent.value}】";
                        break;
                    }
                    case GameEventType.UpWhiskeyPrice:
                    {
                        GameFacade.playerDataMgr.PlayerInvertoryData.WhiskyPrice += (int)gameEvent.value;
                        if (gameEvent.value > 0)
                            tips += $"【威士忌价格+{gameEvent.value}】";
                        else
                            tips += $"【威士忌价格{gameEvent.value}】";
                        break;
                    }
                    // Any other event type throws ArgumentOutOfRangeException, and pairs handled
                    // earlier in this loop stay applied.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return tips;
        }
        public GameEventCtrl()
        {
        }
    }
}
