/*
 * Holds the player's currently selected BaseEntity in a settable property.
 */
namespace HotFix_Project
{
    /// <summary>
    /// 玩家控制
    /// </summary>
    public class PlayerCtrl
    {
        private BaseEntity _selectEntity;

        public BaseEntity SelectEntity { get; set; }
    }
}
