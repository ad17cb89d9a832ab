/*
 * Named string keys, each field holding its own name as its value. They are static fields rather
 * than constants, so code can reassign them at runtime.
 */
namespace HotFix_Project.Pool
{
    /// <summary>
    /// 游戏池名字
    /// </summary>
    public static class PoolNamesMgr
    {
        public static string BathEff = "BathEff";
        public static string NewEff = "NewEff";
        public static string Gem = "Gem";
        public static string Goods = "Goods";
        public static string FlyCoin = "FlyCoin";
        public static string FlyDiamo = "FlyDiamo";
        public static string BeautyEff = "BeautyEff";
        public static string CleanUp1 = "CleanUp1";
        public static string CleanUp2 = "CleanUp2";
    }
}
