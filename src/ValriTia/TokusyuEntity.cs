using System;
using System.Runtime.Serialization;

namespace ValriTia
{
    /// <summary>
    /// 特集Entityクラス
    /// </summary>
    [DataContract]
    public class TokusyuEntity
    {
        /// <summary>
        /// 特集取得（セット）　ひとさらID
        /// </summary>
        [DataMember(Name = "shop_id")]
        public Int64 ShopID { get; set; }

        /// <summary>
        /// 特集取得（セット）　ひとさら機能カテゴリID
        /// </summary>
        [DataMember(Name = "sub_content_id")]
        public String SubContentID { get; set; }

        /// <summary>
        /// 特集取得（セット）　テンプレートID
        /// </summary>
        [DataMember(Name = "template_id")]
        public Int32 TemplateID { get; set; }

        /// <summary>
        /// 特集取得（セット）　テンプレート名
        /// </summary>
        [DataMember(Name = "template_name")]
        public string TemplateName { get; set; }

        /// <summary>
        /// 特集取得（セット）　コンテンツアイコンID
        /// </summary>
        [DataMember(Name = "icon_id")]
        public string IconID { get; set; }

        /// <summary>
        /// 特集取得（セット）　コンテンツアイコンキャッチ
        /// </summary>
        [DataMember(Name = "catchcopy")]
        public string CatchCopy { get; set; }

        /// <summary>
        /// 特集取得（セット）　メイン画像
        /// </summary>
        [DataMember(Name = "main_image")]
        public string MainImage { get; set; }

        /// <summary>
        /// 特集取得（セット）　PR文
        /// </summary>
        [DataMember(Name = "pr")]
        public string PR { get; set; }

        /// <summary>
        /// 特集取得（セット）　左カラム画像
        /// </summary>
        [DataMember(Name = "sp_image_left")]
        public string ImageLeftSP { get; set; }

        /// <summary>
        /// 特集取得（セット）　中央カラム画像
        /// </summary>
        [DataMember(Name = "sp_image_center")]
        public string ImageCenterSP { get; set; }

        /// <summary>
        /// 特集取得（セット）　右カラム画像
        /// </summary>
        [DataMember(Name = "sp_image_right")]
        public string ImageRightSP { get; set; }

        /// <summary>
        /// 特集取得（セット）　左カラム見出し
        /// </summary>
        [DataMember(Name = "sp_caption_left")]
        public string CaptionLeftSP { get; set; }

        /// <summary>
        /// 特集取得（セット）　中央カラム見出し
        /// </summary>
        [DataMember(Name = "sp_caption_center")]
        public string CaptionCenterSP { get; set; }

        /// <summary>
        /// 特集取得（セット）　右カラム見出し
        /// </summary>
        [DataMember(Name = "sp_caption_right")]
        public string CaptionRightSP { get; set; }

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
