/*
 * Deserialisation shape for the ingredient JSON: a list of entries, each with an ID, name,
 * description and a taste that can be set as a string or as the enum.
 */
using System.Collections.Generic;

namespace HotFix_Project
{
    public class RawDatas
    {
        public List<ItemDetail> itemDetails { get; set; }

        public class ItemDetail
        {
            public int ID { get; set; }
            public string RawName { get; set; }

            public string Type
            {
                get { return _tasteType.ToString(); }
                // Enum.Parse is case-sensitive here and throws for null or for a name that is not
                // a TasteType member.
                set { _tasteType = (TasteType) (System.Enum.Parse(typeof(TasteType), value)); }
            }

            public TasteType TasteType
            {
                get { return _tasteType; }
                set { _tasteType = value; }
            }

            public string Description { get; set; }

            /// <summary>
            /// Shared by Type and TasteType; an entry with no Type stays None and is skipped by
            /// LoadRawData.
            /// </summary>
            TasteType _tasteType = TasteType.None;
        }
    }
}
