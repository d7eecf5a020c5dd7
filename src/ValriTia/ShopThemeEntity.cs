/*
 * Data contract for one shop-to-theme row, pairing a shop id and a theme id, both long, with a
 * text flag and registration and update timestamps. Each property maps through DataMember to a
 * snake_case JSON key, so the serialized names differ from the C# names.
 */
using System;
using System.Runtime.Serialization;

namespace ValriTia
{
    /// <summary>
    /// Only members marked DataMember take part in data-contract serialization; the private backing
    /// fields are not serialized on their own.
    /// </summary>
    [DataContract()]
    public class ShopThemeEntity
    {
        //店舗ID
        private long _shopID;
        [DataMember(Name = "shop_id")]
        public long ShopID
        {
            get
            {
                return _shopID;
            }
            set
            {
                _shopID = value;
            }
        }
        //テーマID
        private long _themeID;
        [DataMember(Name = "theme_id")]
        public long ThemeID
        {
            get
            {
                return _themeID;
            }
            set
            {
                _themeID = value;
            }
        }
        //TimeRankTimerの有無
        private string _timeRankTimerExists;
        /// <summary>
        /// Kept as a string rather than a bool, so whatever text arrives under
        /// timerank_timer_exists passes through unchanged.
        /// </summary>
        [DataMember(Name = "timerank_timer_exists")]
        public string TimeRankTimerExists
        {
            get
            {
                return _timeRankTimerExists;
            }
            set
            {
                _timeRankTimerExists = value;
            }
        }
        //登録日
        private DateTime _registDate;
        [DataMember(Name = "regist_date")]
        public DateTime RegistDate
        {
            get
            {
                return _registDate;
            }
            set
            {
                _registDate = value;
            }
        }

        //更新日
        private DateTime _updateDate;
        [DataMember(Name = "update_date")]
        public DateTime UpdateDate
        {
            get
            {
                return _updateDate;
            }
            set
            {
                _updateDate = value;
            }
        }
    }
}
