/*
 * Holds one theme record for data-contract serialization. Each property is a plain get/set over a
 * private field with no validation. The DataMember attribute gives each property the snake_case
 * name used when serializing, so ThemeID is read and written as "theme_id".
 */
using System;
using System.Runtime.Serialization;


namespace ValriTia
{
    /// <summary>
    /// With DataContract, only members marked DataMember are serialized, so the private backing
    /// fields are not written themselves.
    /// </summary>
    [DataContractAttribute()]
    public class ThemeMasterEntity
    {
        /// テーマID
        private long m_ThemeID;
        /// テーマID
        [DataMemberAttribute(Name = "theme_id")]
        public long ThemeID
        {
            get { return this.m_ThemeID; }
            set { this.m_ThemeID = value; }
        }

        /// <summary>
        /// PrefID is a string, unlike the numeric ThemeID.
        /// </summary>
        private string m_PrefID;
        [DataMemberAttribute(Name = "pref_id")]
        public string PrefID
        {
            get { return this.m_PrefID; }
            set { this.m_PrefID = value; }
        }

        /// テーマ名称
        private string m_ThemeName;
        /// テーマ名称
        [DataMemberAttribute(Name = "theme_name")]
        public string ThemeName
        {
            get { return this.m_ThemeName; }
            set { this.m_ThemeName = value; }
        }

        /// テーマURL
        private string m_ThemeUrl;
        /// テーマURL
        [DataMemberAttribute(Name = "theme_url")]
        public string ThemeUrl
        {
            get { return this.m_ThemeUrl; }
            set { this.m_ThemeUrl = value; }
        }

        /// テーマページチェック
        private string m_CheckError;
        /// テーマページチェック
        [DataMemberAttribute(Name = "check_error")]
        public string CheckError
        {
            get { return this.m_CheckError; }
            set { this.m_CheckError = value; }
        }

        /// 登録日時
        private DateTime m_RegistDate;
        /// 登録日時
        [DataMemberAttribute(Name = "regist_date")]
        public DateTime RegistDate
        {
            get { return this.m_RegistDate; }
            set { this.m_RegistDate = value; }
        }

        /// 更新日時
        private DateTime m_UpdateDate;
        /// 更新日時
        [DataMemberAttribute(Name = "update_date")]
        public DateTime UpdateDate
        {
            get { return this.m_UpdateDate; }
            set { this.m_UpdateDate = value; }
        }
    }
}
