/*
 * Plain holder of ReddotUI references, one public field per button that can show a red dot. It has
 * no logic and assigns none of the fields itself.
 */
namespace HotFix_Project.RedDot
{
    public class ReddotUIController
    {
        public ReddotUI reddotUI_TaskBtn;
        public ReddotUI reddotUI_ShopInformaBtn;
        public ReddotUI reddotUI_StaffBtn;
        public ReddotUI reddotUI_PetMainBtn;
        public ReddotUI reddotUI_ShopBtn;
        public ReddotUI reddotUI_ResearchBtn;
        public ReddotUI reddotUI_FurnishButton;
        public ReddotUI reddotUI_HallSignBtn;
        public ReddotUI reddotUI_HallPointTastBtn;
        public ReddotUI reddotUI_HallVipTastBtn;
        public ReddotUI reddotUI_RelocateToBtn;//迁移花店红点
    }
}
