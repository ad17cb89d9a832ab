/*
 * Builds a new Sprite covering a whole cached texture loaded through ResMgr, using either a given
 * pivot or the bottom-left corner. Each call creates a fresh Sprite, and a missing texture logs a
 * warning and returns null.
 */
using UnityEngine;

namespace HotFix_Project
{
    public static class SpriteTools
    {
        /// <summary>
        /// 获取锚点SPrite
        /// </summary>
        /// <param name="path">请求的地址</param>
        /// <param name="pivot">锚点传入的值</param>
        /// <returns></returns>
        public static Sprite GetPivotSprite(string path, Vector2 pivot)
        {
            var texture2D = UnitySingleton<ResMgr>.Instance.GetAssetCache<Texture2D>(path);
            if (texture2D != null)
            {
                // Sprite.Create reads the pivot as a fraction of the rect, so (0.5, 0.5) centres
                // the sprite.
                return Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), pivot);
            }

            GameLogger.LogWarning("获取的图片资源路径不对请检查！");
            return null;
        }


        public static Sprite GetSprite(string path)
        {
            var texture2D = UnitySingleton<ResMgr>.Instance.GetAssetCache<Texture2D>(path);
            if (texture2D != null)
            {
                return Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height),
                    Vector2.zero);
            }

            GameLogger.LogWarning("获取的图片资源路径不对请检查！");
            return null;
        }
    }
}
