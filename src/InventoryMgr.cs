/*
 * Inventory rules as a manager. The constructor loads an icon table, a coin prefab and the drink
 * definitions. Static helpers read and change the player's coins, store score and drink stock in
 * the shared player data. Each coin change records its trade type with the game process and raises
 * the coin-change event that panels refresh from. The icon and coin-effect helpers read static
 * fields filled by the constructor, so an instance must exist before they are called.
 */
using DG.Tweening;
using LitJson;
using MTFrameWork;
using UnityEngine;

public class InventoryMgr : BaseMgr
{
    /// <summary>
    /// Static so the static helpers can reach them; assigned in the constructor and shared by every
    /// instance.
    /// </summary>
    private static SO.GameIconSO _icons;
    private static GameObject _coinObj;

    private AlcoholData _alcoholData;
    public AlcoholData AlcoholData
    {
        get { return _alcoholData; }
    }


    public InventoryMgr(GameFacade facade) : base(facade)
    {
        _icons = UnitySingleton<ResMgr>.Instance.GetAssetCache<SO.GameIconSO>("SO/InventoryIcon.asset");
        _coinObj = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("Invertory/Coin.prefab");
        LoadAlcoholData();
    }

    /// <summary>
    /// 与当前玩家的酒状态做对比
    /// </summary>
    /// <param name="targetDemand"></param>
    /// <param name="currentAlco"></param>
    /// <returns></returns>
    public static float ComparisonAlcohol(AlcoholDemandData targetDemand, AlcoholData.ItemDetail currentAlco)
    {
        // Score starts at 2.5 and adds 0.5 if NeedLevel is at least the demanded level, 1.5 if
        // NeedRarity is at least the demanded rarity, and 0.5 at random. Example: demand level 3
        // and rarity 2 against an item at 4 and 1 gives 2.5 + 0.5 = 3.0, or 3.5 with the bonus.
        // TasteType must not be null, since it is enumerated.
        float returnscore = 2.5f;
        foreach (var tasteType in targetDemand.TasteType)
        {
            bool tasteMatched = true;
            if (tasteMatched == false)
            {
                returnscore = 1f;
                break;
            }
           
        }
        if (targetDemand.LevelDemand<= currentAlco.NeedLevel) returnscore += 0.5f;
        if (targetDemand.RarityDemand <= currentAlco.NeedRarity) returnscore += 1.5f;

        // Integer Random.Range(0, 11) yields 0 to 10, so 8, 9 and 10 give the bonus: 3 chances in
        // 11.
        if(Random.Range(0,11)>7)
        {
            returnscore += 0.5f;
        }

        return returnscore;
    }

    public AlcoholData.ItemDetail GetRandomAlcoholData()
    {
        // Integer Random.Range excludes its upper bound, so every index up to Count - 1 can be
        // picked. An empty list gives index 0 and throws.
        return _alcoholData.itemDetails[Random.Range(0, _alcoholData.itemDetails.Count)];
    }

    public static Sprite FindNumIcon(int i)
    {
        // Number icons are keyed by their decimal text, e.g. 7 looks up "7".
        return _icons.Find(i.ToString());
    }

    public static Sprite FindIconByName(string type)
    {
        return _icons.Find(type);
    }

    public Sprite FindIcon(InventoryType type)
    {
        string key = type.ToString();
        if (string.IsNullOrEmpty(key)) return null;

        // if choiceGoods becomes larger some day, change condition
        if (type >= InventoryType.Goods2000 && type <= InventoryType.Goods2117)
        {
            // Types from Goods2000 to Goods2117 load a sprite by their numeric enum value, e.g.
            // 2005 loads Image/PetGoods/2005.png. All other types use the icon table keyed by enum
            // name.
            return SpriteTools.GetSprite("Image/PetGoods/" + (int) type + ".png");
        }

        return _icons.Find(key);
    }


    /// <summary>
    /// 新积分与原积分之和大于1时取其一半，否则积分为0.5
    /// </summary>
    /// <param name="newScore">线下吸收积分</param>
    public static void PushScoreByNewScore(double newScore)
    {
        // Example: 0.8 new plus 0.6 stored is 1.4, so the score becomes 0.7. 0.3 plus 0.4 is 0.7,
        // so it is reset to 0.5. A sum of exactly 1 also resets to 0.5.
        double tempVarScore = newScore + GameFacade.playerDataMgr.PlayerBasicData.StoreScore;
        if (tempVarScore > 1)
        {
            GameFacade.playerDataMgr.PlayerBasicData.StoreScore = tempVarScore * 0.5;
        }
        else
        {
            GameFacade.playerDataMgr.PlayerBasicData.StoreScore = 0.5;
        }

        EventHandler.CallRefashScoreEvent((float)GameFacade.playerDataMgr.PlayerBasicData.StoreScore);
    }

    /// <summary>
    /// 初始化积分
    /// </summary>
    /// <param name="score"></param>
    public static void InitStoreScore(float score)
    {
        GameFacade.playerDataMgr.PlayerBasicData.StoreScore = score;
        EventHandler.CallRefashScoreEvent((float)GameFacade.playerDataMgr.PlayerBasicData.StoreScore);
    }
    public static void InitPlayerCoin(int coin)
    {
        GameFacade.playerDataMgr.PlayerBasicData.coin = coin;
    }


    /// <summary>
    /// 金币增加
    /// </summary>
    /// <param name="coin"></param>
    /// <returns></returns>
    public static bool IncreaseCoin(int coin,TradeType tradeType= TradeType.Def,Transform trans=null)
    {
        // Adds with no check and always returns true. The game process record gets the amount and
        // trade type, and the event passes the amount and optional transform to listeners.
        GameFacade.playerDataMgr.PlayerBasicData.coin += coin;
        //统计钱花在哪
        GameFacade.gameProcessMgr.GameProcessEntity.AddEarnOrCost(coin,tradeType);
        EventHandler.CallCoinPushEvent(coin,trans);
        return true;
    }

    /// <summary>
    /// 判断金币够不够花
    /// </summary>
    /// <param name="coin"></param>
    /// <returns></returns>
    public static bool CheckCoin(int coin)
    {
        // Spending the exact balance is allowed: with 100 coins, CheckCoin(100) is true and
        // CheckCoin(101) is false.
        if (coin > GameFacade.playerDataMgr.PlayerBasicData.coin)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// 减少金币
    /// </summary>
    /// <param name="coin"></param>
    /// <returns></returns>
    public static bool CoulmeCoin(int coin, TradeType tradeType=TradeType.Def)
    {
        // Balance, record and event change only when CheckCoin passes. The record gets the
        // positive amount while the event carries its negative, e.g. spending 65 raises
        // CallCoinPushEvent(-65, null).
        if (CheckCoin(coin))
        {
            GameFacade.playerDataMgr.PlayerBasicData.coin -= coin;
            GameFacade.gameProcessMgr.GameProcessEntity.AddEarnOrCost(coin,tradeType);
            EventHandler.CallCoinPushEvent( - coin, null);
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void CreateCoinAniObj(Transform point)
    {
        GameObject.Instantiate<GameObject>(_coinObj, point);
    }

    public static void GoldFinger(Transform trans)
    {
        // Adds 99999 coins only while the HotConfig flag is on, passing trans to the coin-change
        // event.
        if (HotConfig.enbGoldFinger)
        {
            IncreaseCoin(99999,TradeType.Def,trans);
        }
    }

    /// <summary>
    /// 减少酒类的数量
    /// </summary>
    /// <param name="alcoholType"></param>
    /// <returns></returns>
    public static bool CoulmeAlcohol (AlcoholType alcoholType)
    {
        // Each case takes one unit only when stock is above zero, so a count never drops below
        // zero here. The consume event fires only on success, and a type with no case falls
        // through to false.
        switch (alcoholType)
        {
            case AlcoholType.Beer:
                if (GameFacade.playerDataMgr.PlayerInvertoryData.beerCount>0)
                {
                    GameFacade.playerDataMgr.PlayerInvertoryData.beerCount--;
                    //扣酒可能会有其它要处理的，用事件的方式处理把
                    EventHandler.CallCoulmeAlcoholEvent();
                    return true;
                }
                return false;
               
            case AlcoholType.Wine:
                if (GameFacade.playerDataMgr.PlayerInvertoryData.WineCount > 0)
                {
                    GameFacade.playerDataMgr.PlayerInvertoryData.WineCount--;
                    EventHandler.CallCoulmeAlcoholEvent();
                    return true;
                }
                return false;
                
            case AlcoholType.Whisky:
                if (GameFacade.playerDataMgr.PlayerInvertoryData.WhiskyCount > 0)
                {
                    GameFacade.playerDataMgr.PlayerInvertoryData.WhiskyCount--;
                    EventHandler.CallCoulmeAlcoholEvent();
                    return true;
                }
                return false;
             
            case AlcoholType.CockTail:
                if (GameFacade.playerDataMgr.PlayerInvertoryData.CockTailRawCount > 0)
                {
                    GameFacade.playerDataMgr.PlayerInvertoryData.CockTailRawCount--;
                    EventHandler.CallCoulmeAlcoholEvent();
                    return true;
                }
                return false;
        }

        return false;
    }

    public override void Init()
    {
        base.Init();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void Update()
    {
        base.Update();
    }

    private void LoadAlcoholData()
    {
        // Maps the cached JSON text into AlcoholData. When an item has a Synthesi key, the setter
        // splits it into the list during mapping.
        _alcoholData = JsonMapper.ToObject<AlcoholData>(UnitySingleton<ResMgr> .Instance .GetAssetCache<TextAsset>("GameData/AlcoholDatas.json").ToString());
    }
}
