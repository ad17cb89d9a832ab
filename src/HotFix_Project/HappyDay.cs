/*
 * Deserialisation shape of HappyDay.json, one row per day, keyed by Day in GameProcessMgr.
 * Stage1Events and Stage2Events hold "id#weight" lists for GetRandomHappyEvent.
 * MonsterNeedsWineWeights holds at least four comma-separated weights for GetAlcoholWeight. The
 * part times are cast to float for the process entity.
 */
using System.Collections.Generic;

namespace HotFix_Project
{
    /// <summary>
    /// 每天信息获取
    /// </summary>
    public class HappyDay
    {
        public List<ItemDetail> itemDetails { get; set; }

        public class ItemDetail
        {
            //天数
            public int Day { get; set; }
            
            //基础花销
            public int BasicSpend { get; set; }
            
            //总体描述
            public string Description { get; set; }
            
            //第一阶段事件权重
            public string Stage1Events { get; set; }
            
            //第二阶段事件权重
            public string Stage2Events { get; set; }
            
            //第一阶段时间
            public double Part1Time { get; set; }
            
            //第二阶段时间
            public double Part2Time { get; set; }

            //怪物选择酒的权重
            public string MonsterNeedsWineWeights { get; set; }
        }
    }
}
