/*
 * Data contract for a usage record: who used something, kept as the string belmenia_id, plus
 * registration and update timestamps. DataMember maps the properties to the snake_case keys
 * belmenia_id, regist_date and update_date.
 */
using System;
using System.Runtime.Serialization;

namespace ValriTia
{
    [DataContract()]
    public class UsedCustomerMasterEntity
    {
        //誰が利用したか
        private string _belmeniaId;
        /// <summary>
        /// Kept as text with no format check, so any string value is accepted.
        /// </summary>
        [DataMember(Name = "belmenia_id")]
        public string BelmeniaID
        {
            get
            {
                return _belmeniaId;
            }
            set
            {
                _belmeniaId = value;
            }
        }
        //日付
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
