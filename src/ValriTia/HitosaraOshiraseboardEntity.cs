using System;
using System.Runtime.Serialization;

namespace ValriTia
{
    /// <summary>
    /// ヒトサラのお知らせボードEntityクラス
    /// </summary>
    [DataContract]
    public class HitosaraOshiraseboardEntity
    {
        /// <summary>
        /// ヒトサラのお知らせボード取得（セット）　ひとさらid
        /// </summary>
        [DataMember(Name = "shop_id")]
        public Int64 ShopID { get; set; }

        /// <summary>
        /// ヒトサラのお知らせボード取得（セット）　ひとさら機能カテゴリID
        /// </summary>
        [DataMember(Name = "sub_content_id")]
        public String SubContentID { get; set; }

        /// <summary>
        /// ヒトサラのお知らせボード取得（セット）　テンプレートID
        /// </summary>
        [DataMember(Name = "template_id")]
        public Int32 TemplateID { get; set; }

        /// <summary>
        /// ヒトサラのお知らせボード取得（セット）　テンプレート名
        /// </summary>
        [DataMember(Name = "template_name")]
        public string TemplateName { get; set; }

        /// <summary>
        /// ヒトサラのお知らせボード取得（セット）　ヒトサラのお知らせボードタイトル
        /// </summary>
        [DataMember(Name = "title")]
        public string HitosaraOshiraseboardTitle { get; set; }

        /// <summary>
        /// ヒトサラのお知らせボード取得（セット）　ヒトサラのお知らせボードPR文
        /// </summary>
        [DataMember(Name = "pr")]
        public string HitosaraOshiraseboardPr { get; set; }

        /// <summary>
        /// ヒトサラのお知らせボード取得（セット）　ヒトサラのお知らせボードURL
        /// </summary>
        [DataMember(Name = "link_url")]
        public string HitosaraOshiraseboardLinkUrl { get; set; }

        /// <summary>
        /// ヒトサラのお知らせボード取得（セット）　期間指定FLG
        /// </summary>
        [DataMember(Name = "kikan_shitei_flg")]
        public string HitosaraOshiraseboardKikanShiteiFlg { get; set; }

        /// <summary>
        /// ヒトサラのお知らせボード取得（セット）　ヒトサラのお知らせボード日数
        /// </summary>
        [DataMember(Name = "dayspan")]
        public Int32 HitosaraOshiraseboardDaySpan { get; set; }

        /// <summary>
        /// ヒトサラのお知らせボード取得（セット）　開始日付
        /// </summary>
        [DataMember(Name = "start_date")]
        public DateTime HitosaraOshiraseboardStartDate { get; set; }

        /// <summary>
        /// ヒトサラのお知らせボード取得（セット）　終了日付
        /// </summary>
        [DataMember(Name = "end_date")]
        public DateTime HitosaraOshiraseboardEndDate { get; set; }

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
