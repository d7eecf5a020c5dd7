/*
 * Holds one row of a prefecture table: an id and a name, both kept as strings, plus registration
 * and update timestamps. DataContract and DataMember map each property to a snake_case key, so a
 * data-contract serializer reads and writes pref_id, pref_name, regist_date and update_date.
 */
using System;
using System.Runtime.Serialization;

namespace ValriTia
{
    #region PrefMaster
    /// <summary>
    /// 都道府県テーブルのデータクラス
    /// </summary>
    [DataContract()]
    public class PrefMasterEntity
    {
        //都道府県ID
        private string _prefId;
        /// <summary>
        /// The id is a string, so it is carried as text and never parsed as a number here.
        /// </summary>
        [DataMember(Name = "pref_id")]
        public string PrefID
        {
            get
            {
                return _prefId;
            }
            set
            {
                _prefId = value;
            }
        }
        //都道府県名
        private string _prefName;
        [DataMember(Name = "pref_name")]
        public string PrefName
        {
            get
            {
                return _prefName;
            }
            set
            {
                _prefName = value;
            }
        }
        //登録日
        private DateTime _registDate;
        /// <summary>
        /// When written with DataContractJsonSerializer, a DateTime member appears as a
        /// \/Date(...)\/ token rather than plain date text.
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
    #endregion
}
