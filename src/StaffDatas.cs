/*
 * Holds a list of staff records. Each record keeps its job as an enum behind a string property, so
 * text data and code read the same value. The display name is looked up from localized text by ID.
 */
using HotFix_Project;
using System;
using System.Collections.Generic;

public class StaffDatas
{
    public List<ItemDetails> itemDetails { get; set; }

    public class ItemDetails
    {
        public int ID { get; set; }


        public string Name { get; set; }

        public string Description { get; set; }

        public string JobDescription { get; set; }

        #region 职业
        /// <summary>
        /// Starts at None, so Job reads "None" until it is set.
        /// </summary>
        private StaffJobType _staffJobTypeEnum = StaffJobType.None;

        public string Job
        {
            get { return _staffJobTypeEnum.ToString(); }
            set
            {
                // Throws for a name not in StaffJobType and keeps the old job.
                _staffJobTypeEnum = (StaffJobType)Enum.Parse(typeof(StaffJobType), value);
            }
        }

        public StaffJobType StaffJobTypeEnum
        {
            get { return _staffJobTypeEnum; }
            set { _staffJobTypeEnum = value; }
        }

        #endregion

        public int UnLockNeedCoin { get; set; }

        public string Wages { get; set; }

        public string GetDisplayName()
        {
            // ID 3 gives the key "staffName_3". The record's own Name is passed as the second
            // argument.
            return I18NUtils.GetText(string.Format("staffName_{0}", ID), this.Name);
        }
    }




}
