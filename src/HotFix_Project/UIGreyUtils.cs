/*
 * Greys out UI by swapping Graphic materials to one shared material built from the
 * UI/ImageGreyShader shader. It restores them by setting the material to null, so Unity's default
 * UI material applies.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HotFix_Project {

    public class UIGreyUtils
    {
        private static Material _uiGreyMat;
        private static Material uiGreyMat => GetUIGreyMat();

        public static void SetUIGreyForChild(GameObject uiObj, bool isGrey = true)
        {
            // Includes the object itself but skips inactive children.
            var graphics = uiObj.GetComponentsInChildren<Graphic>();
            for (int i = 0, iMax = graphics.Length; i < iMax; i++)
            {
                var graphic = graphics[i];
                graphic.material = isGrey ? uiGreyMat : null;
            }
        }
        public static void SetUIGrey(GameObject uiObj, bool isGrey = true)
        {
            var graphic = uiObj.GetComponent<Graphic>();
                graphic.material = isGrey ? uiGreyMat : null;
        }

        private static Material GetUIGreyMat()
        {
            // Unity's bool check also treats a destroyed material as missing, so it is rebuilt. If
            // the shader is absent, null is returned and grey calls fall back to the default
            // material.
            if (!_uiGreyMat)
            {
                var shader = Shader.Find("UI/ImageGreyShader");
                if (shader)
                {
                    _uiGreyMat = new Material(shader);
                    _uiGreyMat.hideFlags = HideFlags.HideAndDontSave;
                }
            }
            return _uiGreyMat;
        }
    }
}
