/*
 * Reads and writes rows of the t_log and t_kuuseki tables through a remote HTTP API, POSTing an
 * encrypted, URL-encoded JSON array as the form field json. Every public method runs the same loop
 * of up to five attempts and creates a fresh WebClient from GetWebClient on each one. A thrown
 * exception or an unusable reply moves on to the next attempt, and only after all five fail are
 * the last request and reply written to Log. Select methods decrypt the reply, deserialize it into
 * dictionaries and copy validated fields into entities, skipping and logging any record that fails
 * to parse. Insert methods serialize an entity with DataContractJsonSerializer and pass it through
 * ConvertDateFormat before encrypting; insert and delete treat a raw reply of "0" as success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Script.Serialization;

namespace ValriTia
{
    public static partial class PhpAccess
    {
        #region テーブルログ
        /// <summary>
        /// ログテーブル取得
        /// </summary>
        /// <param name="prmShopId"></param>
        /// <param name="prmContentId"></param>
        /// <returns></returns>
        public static List<LogTableEntity> SelectLogTable(long prmShopId, string prmContentId)
        {
            // Result turns true only once a reply has been decoded as a JSON list, even an empty
            // one. ResultData and JsonKey outlive the loop so the failure log can show the last
            // request and the last reply or exception text.
            bool Result = false;
            string ResultData = "";
            string JsonKey = "";
            List<LogTableEntity> LogList = new List<LogTableEntity>();

            //エラー時再作成
            for (int i = 0; i < 5; i++)
            {
                // The request is an array holding one object whose json member carries the filter,
                // with both ids sent as JSON strings. For shop 12 and content A1 the text is
                // [{"json":{"shop_id":"12","content_id":"A1"}}].
                JsonKey = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\",\"content_id\":\"" + prmContentId + "\"}}]";

                // A new client is created for each attempt, and the using block disposes it before
                // the reply is parsed.
                using (WebClient wc = GetWebClient())
                {
                    //content-typeを指定する
                    //ヘッダの追加にはAddメソッドを使用します
                    //"application/x-www-form-urlencoded"を指定すると
                    //一般的なフォームでのPOSTとなります
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    //POST送信して、レスポンスをダウンロード
                    try
                    {
                        //UploadStringはPOST送信後、その返答をダウンロードしてテキストにして返してくれるメソッド
                        ResultData = wc.UploadString("http://cp.shop-data.example/api/table:t_log/mode:select/", "json=" + EncryptJsonString(JsonKey));
                        // Decryption runs inside the same try, so a decryption error counts as a
                        // failed attempt, just like a network error.
                        ResultData = DecryptJsonString(ResultData);
                    }
                    catch (Exception e)
                    {

                        // The exception text replaces the reply so the final log shows why the
                        // last attempt failed; continue then starts the next attempt.
                        ResultData = e.ToString();
                        continue;
                    }
                }

                // An empty decrypted reply is neither accepted nor skipped with continue. It falls
                // through the loop body, and the loop tries again.
                if (ResultData != "")
                {
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    List<Dictionary<string, object>> list;
                    try
                    {
                        // A top-level JSON array of objects is expected; any other shape throws
                        // and counts as a failed attempt.
                        list = js.Deserialize<List<Dictionary<string, object>>>(ResultData);
                    }
                    catch (Exception e)
                    {
                        ResultData = e.ToString();
                        continue;
                    }
                    if (list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            // A JSON null arrives here as a null string. The IsNullOrEmpty checks
                            // below treat it as absent and leave the entity's default value in
                            // place.
                            string strBelmeniaID = (string)item["belmenia_id"];
                            string strShopID = (string)item["shop_id"];
                            string strContentID = (string)item["content_id"];
                            string strLogText = (string)item["log_text"];
                            string strRegistDate = (string)item["regist_date"];
                            string strUpdateDate = (string)item["update_date"];

                            //詰める前にエラーチェック
                            StringBuilder ErrorMsg = new StringBuilder();

                            LogTableEntity log = new LogTableEntity();

                            // BelmeniaID, ContentID and LogText are copied as received, without
                            // any validation.
                            log.BelmeniaID = strBelmeniaID;
                            if (!string.IsNullOrEmpty(strShopID))
                            {
                                long work = 0;
                                // TryParse rejects text such as 12a, or a number beyond the long
                                // range, and the failure is recorded instead of thrown.
                                if (long.TryParse(strShopID, out work))
                                {
                                    log.ShopID = work;
                                }
                                else
                                {
                                    ErrorMsg.Append("shop_idエラー[" + strShopID + "]\r\n");
                                }
                            }
                            log.ContentID = strContentID;
                            log.LogText = strLogText;
                            if (!string.IsNullOrEmpty(strRegistDate))
                            {
                                DateTime work = CommonDefine.NullDate;
                                // DateTime.TryParse uses the current culture, so the accepted date
                                // layouts depend on the machine's regional settings.
                                if (DateTime.TryParse(strRegistDate, out work))
                                {
                                    log.RegistDate = work;
                                }
                                else
                                {
                                    ErrorMsg.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
                                }
                            }
                            if (!string.IsNullOrEmpty(strUpdateDate))
                            {
                                DateTime work = CommonDefine.NullDate;
                                if (DateTime.TryParse(strUpdateDate, out work))
                                {
                                    log.UpdateDate = work;
                                }
                                else
                                {
                                    ErrorMsg.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
                                }
                            }

                            // A rejected record is logged with its shop id and update date and
                            // then left out; the other records are still returned.
                            if (!string.IsNullOrEmpty(ErrorMsg.ToString()))
                            {
                                //エラーチェックに引っかかったレコードはスキップ
                                ErrorMsg.Append("ShopID[" + strShopID + "]update_date[" + strUpdateDate + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", ErrorMsg.ToString());
                            }
                            else
                            {
                                LogList.Add(log);
                            }
                        }
                    }
                    // Any list that decodes ends the retries. An empty list also ends them, and
                    // the method then returns an empty list without writing a failure log.
                    Result = true;
                    break;
                }
            }
            if (!Result)
            {
                // Reached only when all five attempts ended in an exception, a decode error or an
                // empty reply; the caller still receives the empty list.
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + JsonKey + "\r\nResponse:\r\n" + ResultData);
            }
            return LogList;
        }

        /// <summary>
        /// ログテーブル挿入
        /// </summary>
        /// <param name="prmLog"></param>
        public static void InsertLogTable(LogTableEntity prmLog)
        {
            bool Result = false;
            string ResultData = "";
            string JsonKey = "";

            //エラー時再作成
            for (int i = 0; i < 5; i++)
            {
                // The entity is serialized again on each attempt. The text comes out the same
                // every time because prmLog is not modified in this method.
                DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(LogTableEntity));
                using (MemoryStream ms = new MemoryStream())
                {
                    js.WriteObject(ms, prmLog);
                    // The serializer writes UTF-8 bytes, so they are decoded as UTF-8 before the
                    // date tokens are rewritten.
                    JsonKey = Encoding.UTF8.GetString(ms.ToArray());
                }
                // DateTime members come out as \/Date(...)\/ tokens, and ConvertDateFormat turns
                // them into date-time text or null before the payload is wrapped.
                JsonKey = ConvertDateFormat(JsonKey);
                // Wrapped the same way as the select filters: an array holding one object whose
                // json member is the serialized entity.
                JsonKey = "[{\"json\":" + JsonKey + "}]";
                using (WebClient wc = GetWebClient())
                {
                    //content-typeを指定する
                    //ヘッダの追加にはAddメソッドを使用します
                    //"application/x-www-form-urlencoded"を指定すると
                    //一般的なフォームでのPOSTとなります
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    //POST送信して、レスポンスをダウンロード
                    try
                    {
                        //UploadStringはPOST送信後、その返答をダウンロードしてテキストにして返してくれるメソッド
                        ResultData = wc.UploadString("http://cp.shop-data.example/api/table:t_log/mode:insert/", "json=" + EncryptJsonString(JsonKey));
                    }
                    catch (Exception e)
                    {
                        ResultData = e.ToString();
                        continue;
                    }
                }
                // Success is a raw reply of exactly "0". This reply is not decrypted, and any
                // other text, including an empty reply, leads to another attempt.
                if (ResultData == "0")
                {
                    Result = true;
                    break;
                }
            }
            if (!Result)
            {
                // The method returns nothing, so this log entry is the only trace of a failed
                // insert.
                Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + JsonKey + "\r\nResponse:\r\n" + ResultData);
            }
        }
        #endregion

        #region 空席情報
        /// <summary>
        /// 空席情報取得
        /// </summary>
        /// <param name="prmShopId"></param>
        /// <param name="prmContentId"></param>
        /// <param name="prmTimerId"></param>
        /// <returns></returns>
        public static KuusekiEntity SelectKuuseki(long prmShopId, string prmContentId, int prmTimerId)
        {
            bool Result = false;
            string ResultData = "";
            string JsonKey = "";
            var kuuseki = new KuusekiEntity();
            // This value is returned unchanged when no record is accepted, whether the reply list
            // is empty, every record is rejected or all attempts fail.
            kuuseki.KuusekiId = "0";//この値ならデータなしで

            //エラー時再作成
            for (int i = 0; i < 5; i++)
            {
                // Adds timer_id to the shop and content filter, and all three values are sent as
                // JSON strings.
                JsonKey = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\",\"content_id\":\"" + prmContentId + "\",\"timer_id\":\"" + prmTimerId.ToString() + "\"}}]";

                using (WebClient wc = GetWebClient())
                {
                    //content-typeを指定する
                    //ヘッダの追加にはAddメソッドを使用します
                    //"application/x-www-form-urlencoded"を指定すると
                    //一般的なフォームでのPOSTとなります
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    //POST送信して、レスポンスをダウンロード
                    try
                    {
                        //UploadStringはPOST送信後、その返答をダウンロードしてテキストにして返してくれるメソッド
                        ResultData = wc.UploadString("http://cp.shop-data.example/api/table:t_kuuseki/mode:select/", "json=" + EncryptJsonString(JsonKey));
                        ResultData = DecryptJsonString(ResultData);
                    }
                    catch (Exception e)
                    {
                        ResultData = e.ToString();
                        continue;
                    }
                }

                if (ResultData != "")
                {
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    List<Dictionary<string, object>> list;
                    try
                    {
                        list = js.Deserialize<List<Dictionary<string, object>>>(ResultData);
                    }
                    catch (Exception e)
                    {
                        ResultData = e.ToString();
                        continue;
                    }
                    if (list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            string strShopID = (string)item["shop_id"];
                            string strContentID = (string)item["content_id"];
                            string strTimerID = (string)item["timer_id"];
                            string strKuusekiID = (string)item["kuuseki_id"];
                            string strRegistDate = (string)item["regist_date"];
                            string strUpdateDate = (string)item["update_date"];

                            //詰める前にエラーチェック
                            StringBuilder ErrorMsg = new StringBuilder();

                            KuusekiEntity entity = new KuusekiEntity();

                            if (!string.IsNullOrEmpty(strShopID))
                            {
                                long work = 0;
                                if (long.TryParse(strShopID, out work))
                                {
                                    entity.ShopID = work;
                                }
                                else
                                {
                                    ErrorMsg.Append("shop_idエラー[" + strShopID + "]\r\n");
                                }
                            }
                            entity.ContentID = strContentID;
                            if (!string.IsNullOrEmpty(strTimerID))
                            {
                                int work = 0;
                                // timer_id must fit in an int. For example, 3000000000 fails
                                // TryParse, and the record is rejected.
                                if (int.TryParse(strTimerID, out work))
                                {
                                    entity.TimerID = work;
                                }
                                else
                                {
                                    ErrorMsg.Append("timer_idエラー[" + strTimerID + "]\r\n");
                                }
                            }
                            entity.KuusekiId = strKuusekiID;
                            if (!string.IsNullOrEmpty(strRegistDate))
                            {
                                DateTime work = CommonDefine.NullDate;
                                if (DateTime.TryParse(strRegistDate, out work))
                                {
                                    entity.RegistDate = work;
                                }
                                else
                                {
                                    ErrorMsg.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
                                }
                            }
                            if (!string.IsNullOrEmpty(strUpdateDate))
                            {
                                DateTime work = CommonDefine.NullDate;
                                if (DateTime.TryParse(strUpdateDate, out work))
                                {
                                    entity.UpdateDate = work;
                                }
                                else
                                {
                                    ErrorMsg.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(ErrorMsg.ToString()))
                            {
                                //エラーチェックに引っかかったレコードはスキップ
                                ErrorMsg.Append("ShopID[" + strShopID + "]update_date[" + strUpdateDate + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", ErrorMsg.ToString());
                            }
                            else
                            {
                                // Each accepted record replaces the previous one, so when several
                                // rows match, the last accepted one in reply order is returned.
                                kuuseki = entity;
                            }
                        }
                    }
                    Result = true;
                    break;
                }
            }
            if (!Result)
            {
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + JsonKey + "\r\nResponse:\r\n" + ResultData);
            }
            return kuuseki;
        }

        /// <summary>
        /// 空席情報取得
        /// </summary>
        /// <param name="prmShopId"></param>
        /// <returns></returns>
        public static List<KuusekiEntity> SelectKuuseki(long prmShopId)
        {
            bool Result = false;
            string ResultData = "";
            string JsonKey = "";
            // Stays empty when nothing is accepted. Unlike the three-argument overload, this
            // method has no marker record to signal that no data came back.
            var KuusekiList = new List<KuusekiEntity>();//この値ならデータなしで

            //エラー時再作成
            for (int i = 0; i < 5; i++)
            {
                // Filters by shop only, so the reply can hold records for any content and timer of
                // that shop.
                JsonKey = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";

                using (WebClient wc = GetWebClient())
                {
                    //content-typeを指定する
                    //ヘッダの追加にはAddメソッドを使用します
                    //"application/x-www-form-urlencoded"を指定すると
                    //一般的なフォームでのPOSTとなります
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    //POST送信して、レスポンスをダウンロード
                    try
                    {
                        //UploadStringはPOST送信後、その返答をダウンロードしてテキストにして返してくれるメソッド
                        ResultData = wc.UploadString("http://cp.shop-data.example/api/table:t_kuuseki/mode:select/", "json=" + EncryptJsonString(JsonKey));
                        ResultData = DecryptJsonString(ResultData);
                    }
                    catch (Exception e)
                    {
                        ResultData = e.ToString();
                        continue;
                    }
                }

                if (ResultData != "")
                {
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    List<Dictionary<string, object>> list;
                    try
                    {
                        list = js.Deserialize<List<Dictionary<string, object>>>(ResultData);
                    }
                    catch (Exception e)
                    {
                        ResultData = e.ToString();
                        continue;
                    }
                    if (list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            string strShopID = (string)item["shop_id"];
                            string strContentID = (string)item["content_id"];
                            string strTimerID = (string)item["timer_id"];
                            string strKuusekiID = (string)item["kuuseki_id"];
                            string strRegistDate = (string)item["regist_date"];
                            string strUpdateDate = (string)item["update_date"];

                            //詰める前にエラーチェック
                            StringBuilder ErrorMsg = new StringBuilder();

                            KuusekiEntity entity = new KuusekiEntity();

                            if (!string.IsNullOrEmpty(strShopID))
                            {
                                long work = 0;
                                if (long.TryParse(strShopID, out work))
                                {
                                    entity.ShopID = work;
                                }
                                else
                                {
                                    ErrorMsg.Append("shop_idエラー[" + strShopID + "]\r\n");
                                }
                            }
                            entity.ContentID = strContentID;
                            if (!string.IsNullOrEmpty(strTimerID))
                            {
                                int work = 0;
                                if (int.TryParse(strTimerID, out work))
                                {
                                    entity.TimerID = work;
                                }
                                else
                                {
                                    ErrorMsg.Append("timer_idエラー[" + strTimerID + "]\r\n");
                                }
                            }
                            entity.KuusekiId = strKuusekiID;
                            if (!string.IsNullOrEmpty(strRegistDate))
                            {
                                DateTime work = CommonDefine.NullDate;
                                if (DateTime.TryParse(strRegistDate, out work))
                                {
                                    entity.RegistDate = work;
                                }
                                else
                                {
                                    ErrorMsg.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
                                }
                            }
                            if (!string.IsNullOrEmpty(strUpdateDate))
                            {
                                DateTime work = CommonDefine.NullDate;
                                if (DateTime.TryParse(strUpdateDate, out work))
                                {
                                    entity.UpdateDate = work;
                                }
                                else
                                {
                                    ErrorMsg.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(ErrorMsg.ToString()))
                            {
                                //エラーチェックに引っかかったレコードはスキップ
                                ErrorMsg.Append("ShopID[" + strShopID + "]update_date[" + strUpdateDate + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", ErrorMsg.ToString());
                            }
                            else
                            {
                                // Every accepted record is kept, in reply order.
                                KuusekiList.Add(entity);
                            }
                        }
                    }
                    Result = true;
                    break;
                }
            }
            if (!Result)
            {
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + JsonKey + "\r\nResponse:\r\n" + ResultData);
            }
            return KuusekiList;
        }

        /// <summary>
        /// 空席情報挿入
        /// </summary>
        /// <param name="prmKuuseki"></param>
        public static void InsertKuuseki(KuusekiEntity prmKuuseki)
        {
            bool Result = false;
            string ResultData = "";
            string JsonKey = "";

            //エラー時再作成
            for (int i = 0; i < 5; i++)
            {
                // Uses the same serialize, date-rewrite and wrap steps as InsertLogTable, applied
                // here to a KuusekiEntity.
                DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(KuusekiEntity));
                using (MemoryStream ms = new MemoryStream())
                {
                    js.WriteObject(ms, prmKuuseki);
                    JsonKey = Encoding.UTF8.GetString(ms.ToArray());
                }
                JsonKey = ConvertDateFormat(JsonKey);
                JsonKey = "[{\"json\":" + JsonKey + "}]";
                using (WebClient wc = GetWebClient())
                {
                    //content-typeを指定する
                    //ヘッダの追加にはAddメソッドを使用します
                    //"application/x-www-form-urlencoded"を指定すると
                    //一般的なフォームでのPOSTとなります
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    //POST送信して、レスポンスをダウンロード
                    try
                    {
                        //UploadStringはPOST送信後、その返答をダウンロードしてテキストにして返してくれるメソッド
                        ResultData = wc.UploadString("http://cp.shop-data.example/api/table:t_kuuseki/mode:insert/", "json=" + EncryptJsonString(JsonKey));
                    }
                    catch (Exception e)
                    {
                        ResultData = e.ToString();
                        continue;
                    }
                }
                // Same rule as the log insert: only an undecrypted reply of "0" counts as success.
                if (ResultData == "0")
                {
                    Result = true;
                    break;
                }
            }
            if (!Result)
            {
                Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + JsonKey + "\r\nResponse:\r\n" + ResultData);
            }
        }

        /// <summary>
        /// 空席情報削除
        /// </summary>
        /// <param name="prmShopId"></param>
        /// <returns></returns>
        public static bool DeleteKuuseki(long prmShopId)
        {
            bool Result = false;
            string ResultData = "";
            string JsonKey = "";

            //エラー時再作成
            for (int i = 0; i < 5; i++)
            {
                // The delete filter names only the shop id.
                JsonKey = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";
                using (WebClient wc = GetWebClient())
                {
                    //content-typeを指定する
                    //ヘッダの追加にはAddメソッドを使用します
                    //"application/x-www-form-urlencoded"を指定すると
                    //一般的なフォームでのPOSTとなります
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    //POST送信して、レスポンスをダウンロード
                    try
                    {
                        //UploadStringはPOST送信後、その返答をダウンロードしてテキストにして返してくれるメソッド
                        ResultData = wc.UploadString("http://cp.shop-data.example/api/table:t_kuuseki/mode:delete/", "json=" + EncryptJsonString(JsonKey));
                    }
                    catch (Exception e)
                    {
                        ResultData = e.ToString();
                        continue;
                    }
                }
                if (ResultData == "0")
                {
                    Result = true;
                    break;
                }
            }
            if (!Result)
            {
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + JsonKey + "\r\nResponse:\r\n" + ResultData);
            }
            // True only when one of the five attempts got the reply "0". Otherwise the method
            // returns false after logging the last request and reply.
            return Result;
        }
        #endregion

        #region 共通
        /// <summary>
        /// .Net形式に変換できない日付を修正
        /// </summary>
        /// <param name="prmJsonText"></param>
        /// <returns></returns>
        static private string ConvertDateFormat(string prmJsonText)
        {
            string Result = prmJsonText;
            // Matches tokens as they appear inside JSON text with escaped slashes, such as
            // \/Date(0+0900)\/. Group 1 captures the text between the parentheses, and the lazy
            // match keeps each token separate.
            var reg = new Regex(@"\\/Date\((?<1>.+?)\)\\/");
            var matches = reg.Matches(prmJsonText);

            foreach (Match match in matches)
            {
                string date = match.Groups[1].Value;
                // Only a token with a '+' offset splits into two parts. A token with no offset or
                // with a '-' offset is left in the text unchanged.
                string[] division = date.Split('+');
                if (division != null && division.Length == 2)
                {
                    var time = new DateTime(1970, 01, 01);
                    try
                    {

                        // The digits before '+' are read as milliseconds since 1970-01-01, and the
                        // offset digits are not used.
                        var milliseconds = long.Parse(division[0]);
                        time = time.AddMilliseconds(milliseconds);
                        // A fixed nine hours is added. For example, \/Date(86400000+0900)\/ gives
                        // 1970-01-02 00:00, plus nine hours, written as 1970-01-02 09:00:00 inside
                        // the original quotes, so the value stays a JSON string.
                        time = time.AddHours(9);

                        //1970/1/1になるのに何故かStringにすると変わるので回避
                        if (DateTime.Compare(time, CommonDefine.NullDate) != 0)
                            Result = Result.Replace(match.ToString(), time.ToString("yyyy-MM-dd HH:mm:ss",
                                System.Globalization.DateTimeFormatInfo.InvariantInfo));
                        else
                        {
                            // A time equal to CommonDefine.NullDate becomes a JSON null, replacing
                            // the token together with its surrounding quotes.
                            Result = Result.Replace("\"" + match.ToString() + "\"", "null");
                        }
                    }
                    catch
                    {
                        // Text before '+' that long.Parse rejects, or a millisecond count that
                        // pushes the date out of range, also turns the quoted token into null.
                        Result = Result.Replace("\"" + match.ToString() + "\"", "null");
                    }

                }
            }

            // Replace swaps every occurrence, so identical tokens are all converted when the first
            // of them is processed.
            return Result;
        }

        static private string EncryptJsonString(string prmInput)
        {
            // Encrypts the JSON with CryptString, then URL-encodes the result so that characters
            // with meaning in a form body, such as '&', '+' or '=', are escaped.
            return System.Web.HttpUtility.UrlEncode(CryptString.EncryptString(prmInput));
        }

        static private string DecryptJsonString(string prmInput)
        {
            // Applied only to select replies; insert and delete replies are compared exactly as
            // received.
            return CryptString.DecryptString(prmInput);
        }

        /// <summary>
        /// PHP通信用のWebClientを生成
        /// </summary>
        /// <returns></returns>
        static private WebClient GetWebClient()
        {
            WebClient Result = new WebClient();

            // UTF-8 controls both how UploadString encodes the request body and how it decodes the
            // reply.
            Result.Encoding = Encoding.UTF8;

            return Result;
        }

        /// <summary>
        /// オブジェクトを破棄
        /// </summary>
        /// <param name="prmObj"></param>
        static private void DisposeObj(IDisposable prmObj)
        {
            // A null argument is accepted and does nothing.
            if (prmObj != null)
            {
                prmObj.Dispose();
            }
        }
        #endregion
    }
}
