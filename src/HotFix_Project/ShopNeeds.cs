/*
 * Shop enums: alcohol kinds, taste categories with four ingredient enums of four members each,
 * event kinds, game phases, need kinds and trade kinds.
 */
namespace HotFix_Project
{
    public enum AlcoholType
    {
        Beer,
        Wine,
        Whisky,
        CockTail
    }

    /// <summary>
    /// Apart from None, each member matches by name one ingredient enum below: SourType, SweetType,
    /// SpicyType or SeasoningType.
    /// </summary>
    public enum TasteType
    {
        None,
        Sour,
        Sweet,
        Spicy,
        Seasoning
    }

    public enum GameEventType
    {
        AddCoin,
        AddFire,
        UpBeerPrice,
        UpWinePrice,
        UpWhiskeyPrice
    }

    public enum SweetType
    {
        Honey,
        Sugar,
        Syrup,
        TonicWater
    }

    public enum SpicyType
    {
        BlackPepper,
        Ginger,
        Mint,
        Soda
    }

    public enum SeasoningType
    {
        Almond,
        Cinnamon,
        Cream,
        RoseSalt
    }

    public enum SourType
    {
        Grapefruit,
        GreenLemon,
        Olive,
        Orange
    }

    public enum GameProcess
    {
        Prepare,
        Part1,
        Part2,
        GameOver
    }

    public enum NeedsType
    {
        None,
        Alcohol,
        Game,
        Other,
    }

    /// <summary>
    /// Def sits at 0, then the cost members, then the earn members.
    /// </summary>
    public enum TradeType
    {
        Def,
        StaffCost,
        AlcoholCost,
        BasicCost,
        EventCost,
        AlcoholEarn,
        TipEarn,
        OtherEarn
    }
}
