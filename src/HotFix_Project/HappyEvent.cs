/*
 * Deserialisation shape of HappyEvent.json, one row per event, keyed by ID in GameProcessMgr.
 * SelectA and SelectB hold "Type#value" outcome strings of the form GameEventCtrl parses.
 * SelecrtAorB records the player's choice, and GetSelectByBool turns it into the sentence shown in
 * GameEventPanel.
 */
using System.Collections.Generic;

namespace HotFix_Project
{
    /// <summary>
    /// 每天事件
    /// </summary>
    public class HappyEvent
    {
        public List<ItemDetail> itemDetails { get; set; }

        public class ItemDetail
        {
            //ID
            public int ID { get; set; }
            
            //事件名称
            public string Name { get; set; }
            
            //事件描述
            public string Description { get; set; }
            
             /// <summary>
             /// Button labels and outcome texts for the two options; GetSelectByBool joins the
             /// chosen label with its outcome text.
             /// </summary>
             public string  SelectAButtonText { get; set; }
             public string  SelectBButtonText { get; set; }
             public string  SelectATipsText { get; set; }
             public string  SelectBTipsText { get; set; }

            //A选项触发事件
            public string SelectA { get; set; }
            
            //B选项触发事件
            public string SelectB { get; set; }
            
            //ture为A,false为B
            public bool SelecrtAorB { get; set; }

            /// <summary>
            /// 根据BOOL获取描述
            /// </summary>
            public string GetSelectByBool()
            {
                // True selects the A texts and false the B texts; left at its default of false,
                // the B sentence is shown.
                if (SelecrtAorB)
                {
                    return "你选择了"+SelectAButtonText+"导致"+SelectATipsText;
                }
                return "你选择了"+SelectBButtonText+"导致"+SelectBTipsText;
            }
        }
    }
}
