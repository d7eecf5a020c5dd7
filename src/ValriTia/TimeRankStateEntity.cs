using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Runtime.Serialization;

namespace ValriTia
{
    /// <summary>
    /// タイムランクとステージの状態Entityクラス
    /// </summary>
    [DataContract]
    public class TimeRankStateEntity
    {
        /// <summary>
        /// ひとさらID
        /// </summary>
        [DataMember(Name = "shop_id")]
        public Int64 ShopID { get; set; }

        /// <summary>
        /// ひとさら機能カテゴリID
        /// </summary>
        [DataMember(Name = "content_id")]
        public String ContentID { get; set; }

        /// <summary>
        /// 都道府県ID
        /// </summary>
        [DataMember(Name = "pref_id")]
        public String PrefID { get; set; }

        /// <summary>
        /// テーマID
        /// </summary>
        [DataMember(Name = "theme_id")]
        public Int64 ThemeID { get; set; }


        /// <summary>
        /// 画面種別
        /// </summary>
        [DataMember(Name = "theme_type")]
        public String ThemeType { get; set; }

        /// <summary>
        /// タイマー連動状態
        /// </summary>
        [DataMember(Name = "timer_state")]
        public String TimerState { get; set; }

        /// <summary>
        /// 登録日時
        /// </summary>
        [DataMember(Name = "regist_date")]
        public DateTime RegistDate { get; set; }

        /// <summary>
        ///  更新日時
        /// </summary>
        [DataMember(Name = "update_date")]
        public DateTime UpdateDate { get; set; }

    }
}
