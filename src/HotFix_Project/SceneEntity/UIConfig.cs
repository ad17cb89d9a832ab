/*
 * Holds a list of entries that pair a UI panel type name with a Road string, both plain settable
 * properties.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HotFix_Project.SceneEntity
{
    public class UIConfig
    {
        public List<ItemDetails> itemDetails { get; set; }
        
        public class ItemDetails
        {
            public string UIPanelType { get; set; }
            public string Road { get; set; }
        }
    }
}
