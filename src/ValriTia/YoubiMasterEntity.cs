/*
 * Data contract for one weekday table row: a weekday id and a name, both strings, plus
 * registration and update timestamps. DataMember maps each property to a snake_case JSON key.
 */
using System;
using System.Runtime.Serialization;

namespace ValriTia
{
    [DataContract()]
    public class YoubiMasterEntity
    {
        //曜日ID
        private string _youbiId;
        /// <summary>
        /// The id is a string, so values such as "1" and "01" stay distinct.
        /// </summary>
        [DataMember(Name = "youbi_id")]
        public string YoubiID
        {
            get
            {
                return _youbiId;
            }
            set
            {
                _youbiId = value;
            }
        }
        //曜日名
        private string _youbiName;
        [DataMember(Name = "youbi_name")]
        public string YoubiName
        {
            get
            {
                return _youbiName;
            }
            set
            {
                _youbiName = value;
            }
        }
        //登録日
        private DateTime _registDate;
        /// <summary>
        /// An unset DateTime stays at DateTime.MinValue, because the backing field has no
        /// initializer.
        /// </summary>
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
