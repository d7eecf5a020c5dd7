/*
 * Plain holder pairing a version string with the date it is to be applied. It has no data-contract
 * attributes, so it is not mapped to JSON keys the way the entity classes are.
 */
using System;

namespace ValriTia
{
    /// <summary>
    /// アップスケジュールテーブルのデータクラス
    /// </summary>
    public class UpSchedule
    {
        //アップ対象のバージョン
        private string _version;
        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }
        //実施日
        private DateTime _executionDate;
        public DateTime ExecutionDate
        {
            get
            {
                return _executionDate;
            }
            set
            {
                _executionDate = value;
            }
        }
    }
}
