/*
 * Empty manager that only hands the game facade to its BaseMgr constructor.
 */
namespace HotFix_Project
{
    public class ActivitiesMgr : BaseMgr
    {
        public ActivitiesMgr(GameFacade facade) : base(facade)
        {
        }
    }
}
