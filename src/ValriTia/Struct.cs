using System;
using System.Data;
using System.Text;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Cryptography;
using Microsoft.VisualBasic;

namespace ValriTia
{
    /// <summary>
    /// ランキングタイマー用クラス
    /// </summary>
    [DataContract]
    public class TimeRankTimerEntity
    {
        /// <summary>
        /// 店舗ID
        /// </summary>
        [DataMember(Name = "shop_id")]
        public Int64 ShopID { get; set; }

        /// <summary>
        /// テーマID
        /// </summary>
        [DataMember(Name = "theme_id")]
        public Int64 ThemeID { get; set; }

        /// <summary>
        /// テーマタイプ
        /// </summary>
        [DataMember(Name = "theme_type")]
        public string ThemeType { get; set; }

        /// <summary>
        /// タイマーID
        /// </summary>
        [DataMember(Name = "timer_id")]
        public int TimerID { get; set; }

        /// <summary>
        /// 時間
        /// </summary>
        [DataMember(Name = "time")]
        public string Time { get; set; }

        /// <summary>
        /// 登録日
        /// </summary>
        [DataMember(Name = "regist_date")]
        public DateTime RegistDate { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        [DataMember(Name = "update_date")]
        public DateTime UpdateDate { get; set; }

    }

    /// <summary>
    /// ランキング予約用クラス
    /// </summary>
    [DataContract]
    public class TimeRankScheduleEntity
    {
        /// <summary>
        /// テーマID
        /// </summary>
        [DataMember(Name = "theme_id")]
        public Int64 ThemeID { get; set; }

        /// <summary>
        /// サーバーID
        /// </summary>
        [DataMember(Name = "server_id")]
        public int ServerID { get; set; }

        /// <summary>
        /// スケジュール日
        /// </summary>
        [DataMember(Name = "schedule_date")]
        public DateTime ScheduleDate { get; set; }

        /// <summary>
        /// 最終取得日付
        /// </summary>
        [DataMember(Name = "last_schedule_date")]
        public DateTime LastScheduleDate { get; set; }

        /// <summary>
        /// 日付の差分
        /// </summary>
        [DataMember(Name = "between_day")]
        public int BetweenDay { get; set; }

        /// <summary>
        /// 登録日
        /// </summary>
        [DataMember(Name = "regist_date")]
        public DateTime RegistDate { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        [DataMember(Name = "update_date")]
        public DateTime UpdateDate { get; set; }

    }

    /// <summary>
    /// ランキング件数用クラス
    /// </summary>
    [DataContract]
    public class TimeRankShopNumEntity
    {
        /// <summary>
        /// テーマID
        /// </summary>
        [DataMember(Name = "theme_id")]
        public Int64 ThemeID { get; set; }

        /// <summary>
        /// テーマタイプ
        /// </summary>
        [DataMember(Name = "theme_type")]
        public string ThemeType { get; set; }

        /// <summary>
        /// 件数
        /// </summary>
        [DataMember(Name = "shop_num")]
        public int ShopNum { get; set; }

        /// <summary>
        /// 登録日
        /// </summary>
        [DataMember(Name = "regist_date")]
        public DateTime RegistDate { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        [DataMember(Name = "update_date")]
        public DateTime UpdateDate { get; set; }

    }

    /// <summary>
    /// 店舗情報用クラス
    /// </summary>
    [DataContract]
    public class ShopMasterEntity
    {
        /// <summary>
        /// 店舗ID
        /// </summary>
        [DataMember(Name = "shop_id")]
        public Int64 ShopID { get; set; }

        /// <summary>
        /// ユーザーID
        /// </summary>
        [DataMember(Name = "belmenia_id")]
        public string BelmeniaID { get; set; }

        /// <summary>
        /// グループID
        /// </summary>
        [DataMember(Name = "group_id")]
        public string GroupID { get; set; }

        /// <summary>
        /// 店舗名
        /// </summary>
        [DataMember(Name = "shop_name")]
        public string ShopName { get; set; }

        /// <summary>
        /// ログインID
        /// </summary>
        [DataMember(Name = "login_id")]
        public string LoginID { get; set; }

        /// <summary>
        /// ログインパスワード
        /// </summary>
        [DataMember(Name = "login_password")]
        public string LoginPassword { get; set; }

        /// <summary>
        /// ログインID(食べログ)
        /// </summary>
        [DataMember(Name = "login_id_tabelog")]
        public string LoginIDTabelog { get; set; }

        /// <summary>
        /// ログインパスワード(食べログ)
        /// </summary>
        [DataMember(Name = "login_password_tabelog")]
        public string LoginPasswordTabelog { get; set; }

        /// <summary>
        /// ログインID(ホットペッパー)
        /// </summary>
        [DataMember(Name = "login_id_hotpepper")]
        public string LoginIDHotpepper { get; set; }

        /// <summary>
        /// ログインパスワード(ホットペッパー)
        /// </summary>
        [DataMember(Name = "login_password_hotpepper")]
        public string LoginPasswordHotpepper { get; set; }

        /// <summary>
        /// ログインID(ひとさら)
        /// </summary>
        [DataMember(Name = "login_id_hitosara")]
        public string LoginIDHitosara { get; set; }

        /// <summary>
        /// ログインパスワード(ひとさら)
        /// </summary>
        [DataMember(Name = "login_password_hitosara")]
        public string LoginPasswordHitosara { get; set; }

        /// <summary>
        /// ログインチェック可否
        /// </summary>
        [DataMember(Name = "login_check")]
        public string LoginCheck { get; set; }

        /// <summary>
        /// ログインチェック可否(ぐるなび)
        /// </summary>
        [DataMember(Name = "login_check_gurunavi")]
        public string LoginCheckGurunavi  { get; set; }

        /// <summary>
        /// ログインチェック可否(食べログ)
        /// </summary>
        [DataMember(Name = "login_check_tabelog")]
        public string LoginCheckTabelog { get; set; }

        /// <summary>
        /// ログインチェック可否(ホットペッパー)
        /// </summary>
        [DataMember(Name = "login_check_hotpepper")]
        public string LoginCheckHotPepper { get; set; }

        /// <summary>
        /// ログインチェック可否(ひとさら)
        /// </summary>
        [DataMember(Name = "login_check_hitosara")]
        public string LoginCheckHitosara { get; set; }


        /// <summary>
        /// ソート番号
        /// </summary>
        [DataMember(Name = "sort_num")]
        public int SortNum { get; set; }

        /// <summary>
        /// サーバーID
        /// </summary>
        [DataMember(Name = "server_id")]
        public int ServerID { get; set; }

        /// <summary>
        /// 削除予定日
        /// </summary>
        [DataMember(Name = "del_schedule_date")]
        public DateTime DelScheduleDate { get; set; }

        /// <summary>
        /// リストモード
        /// </summary>
        [DataMember(Name = "always_timerank")]
        public string AlwaysTimerank { get; set; }

        /// <summary>
        /// 登録日
        /// </summary>
        [DataMember(Name = "regist_date")]
        public DateTime RegistDate { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        [DataMember(Name = "update_date")]
        public DateTime UpdateDate { get; set; }
    }

    /// <summary>
    /// アイコン用クラス
    /// </summary>
    [DataContract]
    public class IconMasterEntity
    {
        /// <summary>
        /// アイコンID
        /// </summary>
        [DataMember(Name = "icon_id")]
        public string IconID { get; set; }

        /// <summary>
        /// アイコン表示名
        /// </summary>
        [DataMember(Name = "icon_name")]
        public string IconName { get; set; }

        /// <summary>
        /// アイコン値
        /// </summary>
        [DataMember(Name = "icon_value")]
        public string IconValue { get; set; }

        /// <summary>
        /// 登録日
        /// </summary>
        [DataMember(Name = "regist_date")]
        public DateTime RegistDate { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        [DataMember(Name = "update_date")]
        public DateTime UpdateDate { get; set; }
    }

    /// <summary>
    /// ジャンル用クラス
    /// </summary>
    [DataContract]
    public class GenreMasterEntity
    {
        /// <summary>
        /// ジャンルID
        /// </summary>
        [DataMember(Name = "genre_id")]
        public string GenreID { get; set; }

        /// <summary>
        /// ジャンル表示名
        /// </summary>
        [DataMember(Name = "genre_name")]
        public string GenreName { get; set; }

        /// <summary>
        /// ジャンル値
        /// </summary>
        [DataMember(Name = "genre_value")]
        public string GenreValue { get; set; }

        /// <summary>
        /// 登録日
        /// </summary>
        [DataMember(Name = "regist_date")]
        public DateTime RegistDate { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        [DataMember(Name = "update_date")]
        public DateTime UpdateDate { get; set; }
    }

    /// <summary>
    /// 検索対象期間用クラス
    /// </summary>
    [DataContract]
    public class TermMasterEntity
    {
        /// <summary>
        /// 期間ID
        /// </summary>
        [DataMember(Name = "term_id")]
        public string TermID { get; set; }

        /// <summary>
        /// 期間表示名
        /// </summary>
        [DataMember(Name = "term_name")]
        public string TermName { get; set; }

        /// <summary>
        /// 期間値
        /// </summary>
        [DataMember(Name = "term_value")]
        public string TermValue { get; set; }
    }

    /// <summary>
    /// コンテンツ用クラス
    /// </summary>
    [DataContract]
    public class ContentMasterEntity
    {
        /// <summary>
        /// コンテンツID
        /// </summary>
        [DataMember(Name = "content_id")]
        public string ContentID { get; set; }

        /// <summary>
        /// コンテンツ表示名
        /// </summary>
        [DataMember(Name = "content_name")]
        public string ContentName { get; set; }

        /// <summary>
        /// 更新可能回数
        /// </summary>
        [DataMember(Name = "updatable_count")]
        public int UpdatableCount { get; set; }
    }

    /// <summary>
    /// トピックス用クラス
    /// </summary>
    [DataContract]
    public class TopicsEntity
    {
        /// <summary>
        /// 店舗ID
        /// </summary>
        [DataMember(Name = "shop_id")]
        public Int64 ShopID { get; set; }

        /// <summary>
        /// サブコンテンツID
        /// </summary>
        [DataMember(Name = "sub_content_id")]
        public string SubContentID { get; set; }

        /// <summary>
        /// テンプレートID
        /// </summary>
        [DataMember(Name = "template_id")]
        public int TemplateID { get; set; }

        /// <summary>
        /// テンプレート名
        /// </summary>
        [DataMember(Name = "template_name")]
        public string TemplateName { get; set; }

        /// <summary>
        /// トピックス内容
        /// </summary>
        [DataMember(Name = "topics")]
        public string TopicsContent { get; set; }

        /// <summary>
        /// 期間ID
        /// </summary>
        [DataMember(Name = "term_id")]
        public string TermID { get; set; }

        /// <summary>
        /// 登録日
        /// </summary>
        [DataMember(Name = "regist_date")]
        public DateTime RegistDate { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        [DataMember(Name = "update_date")]
        public DateTime UpdateDate { get; set; }
    }

    /// <summary>
    /// 空席情報用クラス
    /// </summary>
    [DataContract]
    public class KuusekiEntity
    {
        /// <summary>
        /// 店舗ID
        /// </summary>
        [DataMember(Name = "shop_id")]
        public Int64 ShopID { get; set; }

        /// <summary>
        /// コンテンツID
        /// </summary>
        [DataMember(Name = "content_id")]
        public string ContentID { get; set; }

        /// <summary>
        /// タイマーID
        /// </summary>
        [DataMember(Name = "timer_id")]
        public int TimerID { get; set; }

        /// <summary>
        /// 空席ID
        /// </summary>
        [DataMember(Name = "kuuseki_id")]
        public string KuusekiId { get; set; }

        /// <summary>
        /// 登録日
        /// </summary>
        [DataMember(Name = "regist_date")]
        public DateTime RegistDate { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        [DataMember(Name = "update_date")]
        public DateTime UpdateDate { get; set; }
    }

    /// <summary>
    /// ページビュー用クラス
    /// </summary>
    [DataContract]
    public class PageViewEntity
    {
        /// <summary>
        /// 店舗ID
        /// </summary>
        [DataMember(Name = "shop_id")]
        public Int64 ShopID { get; set; }

        /// <summary>
        /// PV時間
        /// </summary>
        [DataMember(Name = "pv_time")]
        public string PvTime { get; set; }

        /// <summary>
        /// PV数
        /// </summary>
        [DataMember(Name = "pv_time_count")]
        public int PvTimeCount { get; set; }

        /// <summary>
        /// 登録日
        /// </summary>
        [DataMember(Name = "regist_date")]
        public DateTime RegistDate { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        [DataMember(Name = "update_date")]
        public DateTime UpdateDate { get; set; }
    }

    /// <summary>
    /// グループ用クラス
    /// </summary>
    [DataContract]
    public class GroupMasterEntity
    {
        /// <summary>
        /// ユーザーID
        /// </summary>
        [DataMember(Name = "belmenia_id")]
        public string BelmeniaID { get; set; }

        /// <summary>
        /// グループID
        /// </summary>
        [DataMember(Name = "group_id")]
        public string GroupID { get; set; }

        /// <summary>
        /// グループ名
        /// </summary>
        [DataMember(Name = "group_name")]
        public string GroupName { get; set; }

        /// <summary>
        /// 登録日
        /// </summary>
        [DataMember(Name = "regist_date")]
        public DateTime RegistDate { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        [DataMember(Name = "update_date")]
        public DateTime UpdateDate { get; set; }
    }

    /// <summary>
    /// タイマービュー用クラス（読込専用）
    /// </summary>
    [DataContract]
    public class ViewTimerEntity
    {
        /// <summary>
        /// 店舗ID
        /// </summary>
        [DataMember(Name = "shop_id")]
        public Int64 ShopID { get; set; }

        /// <summary>
        /// 時間
        /// </summary>
        [DataMember(Name = "time")]
        public string Time { get; set; }

        /// <summary>
        /// コンテンツID
        /// </summary>
        [DataMember(Name = "content_id")]
        public string ContentID { get; set; }

        /// <summary>
        /// サブコンテンツID
        /// </summary>
        [DataMember(Name = "sub_content_id")]
        public string SubContentID { get; set; }

        /// <summary>
        /// テンプレートID
        /// </summary>
        [DataMember(Name = "template_id")]
        public int TemplateID { get; set; }

        /// <summary>
        /// 店舗名
        /// </summary>
        [DataMember(Name = "shop_name")]
        public string ShopName { get; set; }

        /// <summary>
        /// ログインID
        /// </summary>
        [DataMember(Name = "login_id")]
        public string LoginID { get; set; }

        /// <summary>
        /// ログインパスワード
        /// </summary>
        [DataMember(Name = "login_password")]
        public string LoginPassword { get; set; }

        /// <summary>
        /// ログインID(食べログ)
        /// </summary>
        [DataMember(Name = "login_id_tabelog")]
        public string LoginIDTabelog { get; set; }

        /// <summary>
        /// ログインパスワード(食べログ)
        /// </summary>
        [DataMember(Name = "login_password_tabelog")]
        public string LoginPasswordTabelog { get; set; }

        /// <summary>
        /// ログインID(ホットペッパー)
        /// </summary>
        [DataMember(Name = "login_id_hotpepper")]
        public string LoginIDHotpepper { get; set; }

        /// <summary>
        /// ログインパスワード(ホットペッパー)
        /// </summary>
        [DataMember(Name = "login_password_hotpepper")]
        public string LoginPasswordHotpepper { get; set; }

        /// <summary>
        /// ログインID(ひとさら)
        /// </summary>
        [DataMember(Name = "login_id_hitosara")]
        public string LoginIDHitosara { get; set; }

        /// <summary>
        /// ログインパスワード(ひとさら)
        /// </summary>
        [DataMember(Name = "login_password_hitosara")]
        public string LoginPasswordHitosara { get; set; }

        /// <summary>
        /// サーバーID
        /// </summary>
        [DataMember(Name = "server_id")]
        public int ServerID { get; set; }

        /// <summary>
        /// 空席ID
        /// </summary>
        [DataMember(Name = "kuuseki_id")]
        public string KuusekiId { get; set; }

        /// <summary>
        /// 曜日ID
        /// </summary>
        [DataMember(Name = "youbi_id")]
        public string YoubiID { get; set; }
    }

    /// <summary>
    /// ログ送信用クラス
    /// </summary>
    [DataContract]
    public class LogTableEntity
    {
        /// <summary>
        /// ユーザーID
        /// </summary>
        [DataMember(Name = "belmenia_id")]
        public string BelmeniaID { get; set; }

        /// <summary>
        /// 店舗ID
        /// </summary>
        [DataMember(Name = "shop_id")]
        public Int64 ShopID { get; set; }

        /// <summary>
        /// コンテンツID
        /// </summary>
        [DataMember(Name = "content_id")]
        public string ContentID { get; set; }

        /// <summary>
        /// ログテキスト
        /// </summary>
        [DataMember(Name = "log_text")]
        public string LogText { get; set; }

        /// <summary>
        /// 登録日
        /// </summary>
        [DataMember(Name = "regist_date")]
        public System.DateTime RegistDate { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        [DataMember(Name = "update_date")]
        public System.DateTime UpdateDate { get; set; }
    }

    /// <summary>
    /// ログ保存用クラス
    /// </summary>
    public class LogData
    {
        /// <summary>
        /// ログ日時
        /// </summary>
        public DateTime Date { get; set; }
        /// <summary>
        /// ログ種類
        /// </summary>
        public string Kind { get; set; }
        /// <summary>
        /// ログ出力関数
        /// </summary>
        public string Function { get; set; }
        /// <summary>
        /// ログ表題
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// ログ詳細
        /// </summary>
        public string Detail { get; set; }
    }

    /// <summary>
    /// 変換クラス
    /// </summary>
    public static class Convert
    {
        public static string GetJsonValue(string htmlText, string key)
        {
            // Stays empty when no pattern matches, so a missing key and an empty value both give
            // "".
            string result = "";
            // The capture takes either a backslash with any one character after it, or any
            // character other than a quote, backslash or newline. An escaped \" therefore does not
            // end the value, but a raw newline stops the match.
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("\"" + key + "\":\"(?<1>(?:\\\\.|[^\"\\\\\n])*)\"");
            System.Text.RegularExpressions.Match m = r.Match(htmlText);

            if (m != null && m.Success) 
            {
                // Group 1 is the text between the quotes, with its escapes still raw;
                // DecodeUnicode turns them into real characters.
                result = m.Groups[1].Value;
                result = ValriTia.Convert.DecodeUnicode(result);
            }
            else
            {
                // Fallback for values without quotes: the lazy .*? takes the shortest run up to
                // the next comma. The comma must be on the same line, because . does not cross
                // newlines. Example: "n":3, gives "3".
                r = new System.Text.RegularExpressions.Regex("\"" + key + "\":(?<1>.*?),");
                m = r.Match(htmlText);

                if (m != null && m.Success)
                {
                    result = m.Groups[1].Value;
                    result = ValriTia.Convert.DecodeUnicode(result);
                }
            }

            return result;
        }

        public static string DecodeUnicode(string input)
        {
            string output = "";
            string[] split = { @"\u" };
            string tmpOutput = "";

            System.Text.Encoding encoding = System.Text.Encoding.Unicode;

            if (!input.Equals(""))
            {
                string[] parts = input.Split(split, StringSplitOptions.None);
                int literal = 0;

                foreach (string str in parts)
                {
                    if (!(input.StartsWith(@"\u") || literal != 0))
                    {
                        tmpOutput = str;
                        // The three named escapes are replaced before the backslashes are
                        // stripped. In the other order, \n would become a plain n. A doubled
                        // backslash followed by n is also turned into a newline here.
                        tmpOutput = tmpOutput.Replace("\\t", "\t");
                        tmpOutput = tmpOutput.Replace("\\r", "\r");
                        tmpOutput = tmpOutput.Replace("\\n", "\n");
                        // Every backslash still left is removed, so \" becomes " and \/ becomes /.
                        tmpOutput = tmpOutput.Replace("\\", "");

                        output += tmpOutput;
                    }
                    else
                    {
                        // More than four characters: the first four are the hex code and the rest
                        // is ordinary text, unescaped the same way. For 0041\nb this appends "A",
                        // then a newline and "b", so the whole input gives "aA" + newline + "b".
                        if (str.Length > 4)
                        {
                            output += ValriTia.Convert.GetUnicodeCharacter(str.Substring(0, 4));
                            tmpOutput = str.Substring(4);
                            tmpOutput = tmpOutput.Replace("\\t", "\t");
                            tmpOutput = tmpOutput.Replace("\\r", "\r");
                            tmpOutput = tmpOutput.Replace("\\n", "\n");
                            tmpOutput = tmpOutput.Replace("\\", "");

                            output += tmpOutput;
                        }
                        else
                        {
                            if (str.Length == 4)
                            {
                                // Exactly four characters: the whole part is the code and there is
                                // no text after it.
                                output += ValriTia.Convert.GetUnicodeCharacter(str);
                            }
                            else
                            {
                                output += str;
                            }
                        }
                    }

                    literal += 1;
                }
            }

            return output;
        }


        /// <summary>
        /// Turns four hex digits into one UTF-16 character. Any bad input returns the input
        /// unchanged rather than throwing.
        /// </summary>
        public static string GetUnicodeCharacter(string input)
        {
            try
            {
                char[] tmpArray = input.ToCharArray();
                byte[] toByteArray;

                // Combines each pair of hex digits into one byte value, 0 to 255. For 0041, byte0
                // is 0x00 (high) and byte1 is 0x41 (low).
                int byte0 = (System.Convert.ToByte((tmpArray[0]).ToString(), 16) * 0x10) + System.Convert.ToByte((tmpArray[1]).ToString(), 16);
                int byte1 = (System.Convert.ToByte((tmpArray[2]).ToString(), 16) * 0x10) + System.Convert.ToByte((tmpArray[3]).ToString(), 16);

                // Encoding.Unicode is UTF-16 little-endian, so the low byte goes first: {0x41,
                // 0x00} decodes to "A".
                toByteArray = new byte[]{(byte)byte1, (byte)byte0};

                return System.Text.Encoding.Unicode.GetString(toByteArray);                     
            }
            catch
            {
                // A non-hex digit raises FormatException, and fewer than four characters raises
                // IndexOutOfRangeException. Both land here, and the raw digits pass through.
                return input;
            }
        }


        /// <summary>
        /// 日付型の値を文字列に変換する
        /// </summary>
        /// <param name="prmDate">日付型の値</param>
        /// <returns>文字列に変換した値</returns>
        public static string GetDateString(DateTime prmDate)
        {
            // Stays empty for the sentinel date, so a caller shows a blank rather than the
            // sentinel's value.
            string rtnDate = "";

            // Only a value equal to CommonDefine.NullDate is treated as "no date"; any other
            // value, including DateTime.MinValue if it differs, is formatted.
            if (prmDate != CommonDefine.NullDate)
            {
                // In a custom .NET format the / is the current culture's date separator, so the
                // output is year, month and day, zero-padded to four, two and two digits, joined
                // by that separator.
                rtnDate = prmDate.ToString("yyyy/MM/dd");
            }

            return rtnDate;
        }

    }

    /// <summary>
    /// データ暗号用クラス
    /// </summary>
    public static class CryptString
    {
        /// <summary>
        /// Both sizes are in bits. 128 is the only block size AES allows and gives a 16-byte IV,
        /// which is the 16 that DecryptString hard-codes when it splits the IV off.
        /// </summary>
        private static int keySize = 128;
        private static int blockSize = 128;
        /// <summary>
        /// Its UTF-8 bytes become the AES key in both methods. Changing it means text encrypted
        /// before the change can no longer be decrypted correctly. Its byte length must be a valid
        /// AES key length, or assigning aes.Key throws, which is logged and gives "".
        /// </summary>
        private static String pass = "PLACEHOLDER_KEY_";

        /// <summary>
        /// 文字列の暗号化処理
        /// </summary>
        /// <param name="prmInput">暗号する文字列</param>
        /// <returns>暗号化した文字列</returns>
        public static string EncryptString(string prmInput)
        {
            // Returns base64 ciphertext, or "" after logging when anything throws. Even "" as
            // input gives a non-empty result: the 16-byte IV alone is one full block, which makes
            // 16 bytes and 24 base64 characters. So an empty return always means failure.
            string returnString = "";

            try
            {
                AesCryptoServiceProvider aes = new AesCryptoServiceProvider();

                aes.BlockSize = blockSize;
                aes.KeySize = keySize;
                // A new random IV on each call makes repeated encryptions of the same text differ.
                // DecryptString does not need this IV passed in; the ciphertext layout below
                // recovers it.
                aes.GenerateIV();
                // Setting Key after KeySize replaces the key with these bytes; the key size then
                // follows the byte array's length.
                aes.Key = System.Text.Encoding.UTF8.GetBytes(pass);
                aes.Mode = CipherMode.CBC;
                // Zero padding fills the last block with 0x00 bytes and adds no block when the
                // length is already a multiple of 16. DecryptString strips these bytes.
                aes.Padding = PaddingMode.Zeros;

                byte[] source = System.Text.Encoding.UTF8.GetBytes(prmInput);
                // The plaintext buffer is the IV followed by the UTF-8 text. Example: "abc" is 3
                // bytes, giving 19 bytes, which pads to 32 bytes and 44 base64 characters.
                byte[] encrypted = new byte[aes.IV.Length + source.Length];

                System.Array.Copy(aes.IV, encrypted, aes.IV.Length);
                System.Array.Copy(source, 0, encrypted, aes.IV.Length, source.Length);

                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    // The whole IV+text buffer is encrypted under that same IV. The first cipher
                    // block is therefore the encryption of an all-zero block, and it acts as the
                    // chaining value for the next block. DecryptString uses that first cipher
                    // block as its IV for the rest, which yields exactly the original text.
                    byte[] dest = encryptor.TransformFinalBlock(encrypted, 0, encrypted.Length);
                    returnString = System.Convert.ToBase64String(dest);
                }
                aes.Dispose();
            }
            catch (Exception exp)
            {
                // The error is logged with its full exception text, and the empty returnString is
                // returned.
                ValriTia.Log.Output(ValriTia.Log.LogKindError, "文字列暗号化時にエラー発生", exp.ToString());
            }

            return returnString;
        }

        /// <summary>
        /// 文字列の暗号を復号化する処理
        /// </summary>
        /// <param name="prmInput">復号化する文字列</param>
        /// <returns>復号化した文字列</returns>
        public static string DecryptString(string prmInput)
        {
            // Reverses EncryptString: base64 in, original text out. Any exception is logged and
            // gives "". A successful decryption of empty text also gives "", so callers cannot
            // tell the two apart by the result alone.
            string returnString = "";

            try
            {
                AesCryptoServiceProvider aes = new AesCryptoServiceProvider();

                aes.BlockSize = blockSize;
                aes.KeySize = keySize;
                aes.Key = System.Text.Encoding.UTF8.GetBytes(pass);
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.Zeros;

                // Text that is not valid base64 throws FormatException here, which is logged and
                // gives "".
                byte[] source = System.Convert.FromBase64String(prmInput);
                byte[] iv = new byte[16];
                // The first 16 bytes are the first cipher block, not EncryptString's random IV.
                // Used as the IV for the rest, they give the plaintext directly, and the copied IV
                // block never appears in the output. Input shorter than 16 bytes makes this copy
                // throw.
                System.Array.Copy(source, 0, iv, 0, 16);
                aes.IV = iv;

                byte[] toDecrypt = new byte[source.Length - 16];
                System.Array.Copy(source, 16, toDecrypt, 0, source.Length - 16);

                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    // The decryptor's Zeros padding leaves the pad bytes in place, so they arrive
                    // here as NUL characters.
                    byte[] dest = decryptor.TransformFinalBlock(toDecrypt, 0, toDecrypt.Length);
                    returnString = System.Text.Encoding.UTF8.GetString(dest);
                    // Removes every NUL, both the padding and any NUL that was in the original
                    // text.
                    returnString = returnString.Replace("\0", "");
                }
                aes.Dispose();
            }
            catch (Exception exp)
            {
                ValriTia.Log.Output(ValriTia.Log.LogKindError, "文字列復号化時にエラー発生", exp.ToString());
            }

            return returnString;
        }
    }


    /// <summary>
    /// Finds the executable path from the registry's default command for opening http links.
    /// </summary>
    public class Browser
    {
        /// <summary>
        /// デフォルトブラウザの実行ファイルパスを取得する
        /// </summary>
        /// <returns>デフォルトブラウザの実行ファイルパス</returns>
        public static string GetDefaultBrowserExePath()
        {
            // The key is read under HKEY_CLASSES_ROOT. Its default value is a command line such as
            // a quoted exe path followed by arguments.
            return _GetDefaultExePath(@"http\shell\open\command");
        }

        /// <summary>
        /// レジストリを操作してデフォルトブラウザの実行ファイルパスを取得する
        /// </summary>
        /// <param name="prmKeyPath"></param>
        /// <returns></returns>
        public static string _GetDefaultExePath(string prmKeyPath)
        {
            // Returns "" when the key is missing, the default value is absent, blank or an
            // unclosed quote, and otherwise the first token of the command. A default value that
            // is not a string makes the cast throw, and nothing here catches it.
            string retPath = "";

            // The using releases the registry handle on every exit, including the early returns
            // inside the if.
            using (Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(prmKeyPath))
            if (regkey != null)
            {
                // String.Empty names the key's default, unnamed value.
                string value = (string)regkey.GetValue(String.Empty);

                if (value == null)
                {
                    return retPath;
                }

                value = value.Trim();

                if (value.Length == 0)
                {
                    return retPath;
                }

                // パスが引用符で囲まれているかチェック
                if (value[0] == '"')
                {
                    // Looks for the closing quote from index 1, so the opening quote is not
                    // matched again. If there is no closing quote, retPath stays "".
                    int index = value.IndexOf('"', 1);

                    if (index != -1)
                    {
                        // Takes the text between the quotes. Example: "C:\Program Files\x\x.exe"
                        // -- "%1" gives C:\Program Files\x\x.exe, with its spaces kept.
                        retPath = value.Substring(1, index - 1);
                    }
                }
                else
                {
                    int index = value.IndexOf(' ');

                    // 空白を含まない場合はそのままパスとする
                    if (index != -1)
                    {
                        // An unquoted command is cut at its first space. Example: C:\x.exe -url %1
                        // gives C:\x.exe, and a path that contains a space would be cut short as
                        // well.
                        retPath = value.Substring(0, index);
                    }
                    else 
                    {
                        retPath = value;
                    }
                }
            }

            return retPath;
        }
    }
}
