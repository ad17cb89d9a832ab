/*
 * Instantiates a prefab loaded from Resources under "SpineEff/" as a child of t. When des is true,
 * it attaches DestoryLocal and calls DoDestory with destime.
 */
using UnityEngine;

namespace HotFix_Project
{
    public class EffCreater
    {
        public static GameObject SpineCreateEff(string resRoad, bool des = false, float destime = 0f, Transform t =null)
        {
            GameObject go = (GameObject.Instantiate(Resources.Load("SpineEff/" + resRoad), t) as GameObject);
            if (des)
            {
                go.AddComponent<DestoryLocal>().DoDestory(destime);
            }
            return go;
        }
    }
}
