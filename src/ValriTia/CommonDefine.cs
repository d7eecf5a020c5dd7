/*
 * Holds program-wide settings as public static fields: a document-folder path, a shared save
 * folder, two fixed dates, server status codes paired with display strings, a column count, six
 * name strings, five minute intervals and a flag. Initializers run once, the first time the class
 * is touched.
 */
using System;

namespace ValriTia
{
    /// <summary>
    /// None of these fields is const or readonly, so an assignment anywhere changes the value every
    /// later reader sees.
    /// </summary>
    public static class CommonDefine
    {
        /// <summary>マイドキュメント パス </summary>
        public static String MyDocumentPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        /// <summary>利用許諾書保存先共有フォルダ </summary>
        public static String KyodakusyoSavePath = @"\\192.168.24.9\admin$\Msystem\BENLEE利用許諾書";

        /// <summary>NULL日付</summary>
        public static DateTime NullDate = DateTime.Parse("1970/01/01");
        /// <summary>サーバ起動待日付</summary>
        public static DateTime WaitingDate = DateTime.Parse("1970/01/02");

        /// <summary>サーバ状態（停止中） </summary>
        public static String ServerStatusStop = "0";
        /// <summary>サーバ状態（停止中）文字列</summary>
        public static String ServerStatusStopStr = "停止中";
        /// <summary>サーバ状態（稼働中） </summary>
        public static String ServerStatusMove = "1";
        /// <summary>サーバ状態（稼働中）文字列</summary>
        public static String ServerStatusMoveStr = "稼働中";
        /// <summary>サーバ状態（利用中止） </summary>
        public static String ServerStatusAbort = "2";
        /// <summary>サーバ状態（利用中止）文字列</summary>
        public static String ServerStatusAbortStr = "利用中止";

        //ツール起動時に自動更新する情報列数
        public static int ColumnNum = 40;
        /// <summary>
        /// Each string is a fixed lowercase name and must match exactly wherever it is compared.
        /// </summary>
        public static string CounterTn = "counter";
        public static string ListTn = "list";
        public static string UptimeTn = "uptime";
        public static string UptimeSpTn = "uptimesp";
        public static string StateTn = "state";
        public static string ReferListTn = "referlist";

        //起動時に自動取得する情報グループ毎の間隔
        public static int Interval1 = 1; //小間隔（分）
        /// <summary>
        /// Intervals rise 1, 5, 10, 30, 60 minutes; 60 is a whole multiple of the other four, so
        /// all five periods line up every hour.
        /// </summary>
        public static int Interval2 = 5; //中間隔（分）
        public static int Interval3 = 10; //大間隔（分）
        public static int Interval4 = 30; //特大間隔（分）
        public static int Interval5 = 60; //超特大間隔（分）

        /// <summary>
        /// Starts as true.
        /// </summary>
        public static bool KakumeiFlg = true;
    }
}
