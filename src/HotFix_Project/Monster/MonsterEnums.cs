/*
 * Three monster enums for actions, state IDs and transitions, each opening with a None or Null
 * member at value 0.
 */
namespace HotFix_Project.Monster
{
    public enum MonsterAction
    {
        None,
        Idle,
        Move,
        Following,
        Cry,
        Sitting,
        Sleep,
        Durnk
    }

    public enum MonsterStateID
    {
        NullStateID,
        Passbying,
        Durnking,
        Drinking,
        Talking,
        Strolling,
        FindOccupyTrans,
        Gaming,
        WaitingShop,
        ChackOuting,
        Exit
    }

    /// <summary>
    /// Unlike the staff transitions, these do not pair one-to-one with states: eight members here
    /// against eleven in MonsterStateID.
    /// </summary>
    public enum MonsterTransition
    {
        NullTransition,
        Durnk,
        WaitShop,
        FindOccupy,
        Play,
        Shop,
        ChackOut,
        CloseShop
    }
}
