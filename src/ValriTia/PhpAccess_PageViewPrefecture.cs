/*
 * Wraps HTTP endpoints that read and write the t_timerank_state, t_pageview, m_prefecture and
 * m_server tables, each method posting to a URL of the form table:<name>/mode:<op>/. Writes
 * serialize an entity with DataContractJsonSerializer, pass the text through ConvertDateFormat,
 * wrap it in a one-element JSON array (with a key object for updates), and post it as an encrypted
 * json form field; only a reply of exactly "0" counts as success. Reads decrypt the reply, parse
 * it with JavaScriptSerializer into dictionaries and turn each row into an entity, logging and
 * skipping rows that fail validation. Every method makes up to five attempts back to back, opening
 * a new WebClient from GetWebClient for each, and writes the last payload and reply to Log.Output
 * when all attempts fail.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Web;
using System.Web.Script.Serialization;
namespace ValriTia
{
    /// <summary>
    /// オープンソースのPHPにDBアクセスしてもらうためのクラス
    /// </summary>
    public static partial class PhpAccess
    {
        #region t_timerank_stateテーブル
        /// <summary>
        /// テーブルとubdloadする、失敗の場合再試行する
        /// </summary>
        /// <param name="prmTimeRankState">t_timerank_stateのデータ</param>
        public static void UpdateTimeRankState(TimeRankStateEntity prmTimeRankState)
        {
            // isSuccess turns true only on a "0" reply; response and json are declared outside the
            // loop so the failure log after it can show what the last attempt sent and got back.
            bool isSuccess = false;
            string response = "";
            string json = "";
            // Up to five attempts with no pause between them; each attempt rebuilds the payload
            // and opens its own client, so nothing from a failed attempt carries into the next.
            for (int i = 0; i < 5; i++) //几次再试
            {
                // The whole entity is serialized by its data contract, and the bytes are read back
                // as UTF-8 text so they can be embedded in the outer JSON string.
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(TimeRankStateEntity));
                using (MemoryStream ms = new MemoryStream())
                {
                    serializer.WriteObject(ms, prmTimeRankState);
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }
                // ConvertDateFormat rewrites the serializer's output before wrapping, so the
                // rewritten text, not the raw serializer output, is what reaches the server and
                // what the failure log shows.
                json = ConvertDateFormat(json);
                // The key object picks the row to update by shop_id and content_id, both written
                // as JSON strings; for example ShopID 12 and ContentID 3 give
                // [{"key":{"shop_id":"12","content_id":"3"},"json":{...}}]. The json part carries
                // the full entity with the new values.
                json = "[{\"key\":{\"shop_id\":\"" + prmTimeRankState.ShopID + "\",\"content_id\":\"" + prmTimeRankState.ContentID + "\"},\"json\":" + json + "}]";
                using (WebClient client = GetWebClient())
                {
                    // The body is sent as an HTML form field, so the header declares form encoding
                    // before UploadString posts it.
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // The encrypted JSON goes in the json form field; UploadString posts the
                        // body and returns the reply body as a string.
                        response = client.UploadString("http://cp.webshop.example/blapi/table:t_timerank_state/mode:update/", "json=" + EncryptJsonString(json));
                    }
                    catch (Exception e)
                    {
                        // On any exception its text replaces response, so a final failure logs the
                        // cause; continue then skips the success check and starts the next
                        // attempt.
                        response = e.ToString();
                        continue;
                    }
                }
                // Only the exact string "0" is success; any other reply, including an empty body
                // or an error message from the server, leads to another attempt.
                if (response == "0") //成功の場合
                {
                    isSuccess = true;
                    break;
                }
            }
            //失敗記録
            if(!isSuccess)
                Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
        }

        /// <summary>
        /// テーブルとinsertする、失敗の場合再試行する
        /// </summary>
        /// <param name="prmTimeRankState">t_timerank_stateのデータ</param>
        public static void InsertTimeRankState(TimeRankStateEntity prmTimeRankState)
        {
            // Same flow as UpdateTimeRankState, but the reply decides whether a new row was
            // inserted; failure is only logged, and the caller is not told.
            bool isSuccess = false;
            string response = "";
            string json = "";
            // Five attempts; if an earlier attempt reached the server but its reply was not "0", a
            // later attempt posts the same row again.
            for (int i = 0; i < 5; i++) //几次再试
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(TimeRankStateEntity));
                using (MemoryStream ms = new MemoryStream())
                {
                    serializer.WriteObject(ms, prmTimeRankState);
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }
                json = ConvertDateFormat(json);
                // Insert still sends a key object with shop_id and content_id in front of the
                // entity, in the same layout as the update payload.
                json = "[{\"key\":{\"shop_id\":\"" + prmTimeRankState.ShopID + "\",\"content_id\":\"" + prmTimeRankState.ContentID + "\"},\"json\":" + json + "}]";
                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Differs from the update call only in the mode:insert segment of the URL.
                        response = client.UploadString("http://cp.webshop.example/blapi/table:t_timerank_state/mode:insert/", "json=" + EncryptJsonString(json));
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                }
                // A "0" reply ends the loop at once; anything else, even a reply the server meant
                // as success in another form, counts as failure.
                if (response == "0") //成功の場合
                {
                    isSuccess = true;
                    break;
                }
            }
            //失敗記録
            if (!isSuccess)
                Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
        }

        /// <summary>
        /// テーブルから削除する、失敗の場合再試行する
        /// </summary>
        /// <param name="prmShopId">ShopID</param>
        /// <returns>失敗の場合、falseを返す</returns>
        public static bool DeleteTimeRankState(Int64 prmShopId)
        {
            // Unlike the insert and update methods, this one reports its result: true after a "0"
            // reply, false after five failed attempts.
            bool isSuccess = false;
            string response = "";
            string json = "";
            for (int i = 0; i < 5; i++) //几次再试
            {
                // Only shop_id is sent, with no content_id, so the request names every
                // t_timerank_state row of that shop; for example prmShopId 12 gives
                // [{"json":{"shop_id":"12"}}].
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";
                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // The same encrypted form field as the other writes, posted to
                        // mode:delete.
                        response = client.UploadString("http://cp.webshop.example/blapi/table:t_timerank_state/mode:delete/", "json=" + EncryptJsonString(json));
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                }
                // The reply is not decrypted here; success is judged on the raw "0" text, the same
                // as for the other writes.
                if (response == "0") //成功の場合
                {
                    isSuccess = true;
                    break;
                }
            }
            //失敗記録
            if (!isSuccess)
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            // Callers get false only after all five attempts failed, by the time the failure has
            // already been logged.
            return isSuccess;
        }
        #endregion

        #region t_pageviewテーブル
        /// <summary>
        /// テーブル全件取得
        /// </summary>
        /// <returns>テーブルのデータ、失敗の場合空のリストを返す</returns>
        public static List<PageViewEntity> FindPageView()
        {
            // Returns whatever rows were parsed; after five failures the list is still empty, so
            // an empty result can mean either an empty table or an unreachable server.
            bool isSuccess = false;
            string response = "";
            List<PageViewEntity> results = new List<PageViewEntity>();
            // Five attempts; a reply that is empty or will not parse as a JSON array counts as
            // failure and is retried.
            for (int i = 0; i < 5; i++) //几次再试
            {
                using (WebClient client = GetWebClient())
                {
                    try
                    {
                        // The find call sends an empty json field and sets no Content-Type header,
                        // so the server gets no filter and all rows of t_pageview come back.
                        response = client.UploadString("http://cp.webshop.example/blapi/table:t_pageview/mode:find/", "json=");
                        // The reply is decrypted inside the try, so a decryption exception is also
                        // caught and retried like a network error.
                        response = DecryptJsonString(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                }
                // Any non-empty decrypted text counts as a reply, but it must still parse below
                // before the attempt counts as success.
                if (response != "") //成功の場合
                {
                    // JavaScriptSerializer turns the reply into a list of plain dictionaries, so
                    // each column is read by name rather than bound to the entity's contract.
                    JavaScriptSerializer jss = new JavaScriptSerializer();
                    List<Dictionary<string, object>> responses;
                    try
                    {
                        // The reply must be a JSON array of objects; anything else throws here,
                        // and its message becomes the response that gets logged if no later
                        // attempt succeeds.
                        responses = jss.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        // A parse failure starts another attempt, and the next attempt fetches the
                        // whole table again.
                        continue;
                    }
                    // An empty array is still a success: the loop ends and the method returns an
                    // empty list.
                    if(responses.Count > 0)
                    {
                        foreach (Dictionary<string, object> temp in responses)
                        {
                            // Every column is cast to string, so the server must send all values,
                            // numbers and dates included, as JSON strings or null. A row lacking
                            // any of these five keys throws out of the method, since these lookups
                            // are outside the try blocks.
                            string strShopID = (string)temp["shop_id"];
                            string strPvTime = (string)temp["pv_time"];
                            string strPvTimeCount = (string)temp["pv_time_count"];
                            string strRegistDate = (string)temp["regist_date"];
                            string strUpdateDate = (string)temp["update_date"];
                            // sErrors collects every problem in the row, so one log entry lists
                            // them all instead of stopping at the first.
                            StringBuilder sErrors = new StringBuilder();
                            PageViewEntity info = new PageViewEntity();
                            // shop_id is required: an empty or null value or one that is not a
                            // valid Int64 marks the row as bad, e.g. "abc" adds shop_idエラー[abc].
                            if (!string.IsNullOrEmpty(strShopID))
                            {
                                Int64 nShopID = 0;
                                if (Int64.TryParse(strShopID, out nShopID))
                                    info.ShopID = nShopID;
                                else
                                    sErrors.Append("shop_idエラー[" + strShopID + "]\r\n");
                            }
                            else
                                sErrors.Append("shop_idが空です\r\n");
                            // pv_time is kept as text with no format check; only an empty or null
                            // value is an error.
                            if (!string.IsNullOrEmpty(strPvTime))
                                info.PvTime = strPvTime;
                            else
                                sErrors.Append("timeが空です\r\n");
                            // pv_time_count is optional: if it is empty the property keeps
                            // whatever a new entity holds, and only a present value that is not a
                            // valid Int32 is an error, e.g. "1.5" fails.
                            if (!string.IsNullOrEmpty(strPvTimeCount))
                            {
                                int nPvTimeCount = 0;
                                if (Int32.TryParse(strPvTimeCount, out nPvTimeCount))
                                    info.PvTimeCount = nPvTimeCount;
                                else
                                    sErrors.Append("pv_time_countエラー[" + strPvTimeCount + "]\r\n");
                            }
                            // The dates are optional as well; DateTime.TryParse uses the current
                            // culture, so a value the local settings cannot read makes the row
                            // bad.
                            if (!string.IsNullOrEmpty(strRegistDate))
                            {
                                // The NullDate start value is overwritten by TryParse in any case,
                                // and the property is set only when parsing succeeds.
                                DateTime tRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(strRegistDate, out tRegistDate))
                                    info.RegistDate = tRegistDate;
                                else
                                    sErrors.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
                            }
                            if (!string.IsNullOrEmpty(strUpdateDate))
                            {
                                DateTime tUpdateDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(strUpdateDate, out tUpdateDate))
                                    info.UpdateDate = tUpdateDate;
                                else
                                    sErrors.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
                            }
                            // A row with any error is left out of the result and logged with its
                            // raw shop_id; the other rows of the same reply are still returned.
                            if (!string.IsNullOrEmpty(sErrors.ToString()))
                            {
                                sErrors.Append("ShopID[" + strShopID + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sErrors.ToString());
                            }
                            else
                                results.Add(info);
                        }
                    }
                    // Once the reply parses, the attempt counts as a success even if every row was
                    // skipped, so skipped rows are never retried.
                    isSuccess = true;
                    break;
                }
            }
            //失敗記録
            if (!isSuccess)
                Log.Output(Log.LogKindError, "全件取得失敗", response);
            // After five failures the last response, an exception text or an empty string, has
            // been logged, and the list is empty.
            return results;
        }

        /// <summary>
        /// テーブルから該当ShopIDの行を取得する、失敗の場合再試行する
        /// </summary>
        /// <param name="prmShopId">ShopID</param>
        /// <returns>テーブルのデータ、失敗の場合空のリストを返す</returns>
        public static List<PageViewEntity> SelectPageView(Int64 prmShopId)
        {
            // Same reading and validation as FindPageView, but the request carries a shop_id
            // filter, so only that shop's rows are returned.
            bool isSuccess = false;
            string response = "";
            string json = "";
            List<PageViewEntity> results = new List<PageViewEntity>();
            for (int i = 0; i < 5; i++) //几次再试
            {
                // The filter has the same form as the delete payload; for example prmShopId 12
                // gives [{"json":{"shop_id":"12"}}].
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";
                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Unlike the find call, this request is encrypted and sent with the form
                        // Content-Type header.
                        response = client.UploadString("http://cp.webshop.example/blapi/table:t_pageview/mode:select/", "json=" + EncryptJsonString(json));
                        // Decryption sits inside the same try as the post, so a failure in either
                        // starts the next attempt.
                        response = DecryptJsonString(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                }
                // An empty decrypted reply is treated as failure and retried rather than read as
                // "no rows"; a shop with no rows comes back as an empty array.
                if (response != "") //成功の場合
                {
                    JavaScriptSerializer jss = new JavaScriptSerializer();
                    List<Dictionary<string, object>> responses;
                    try
                    {
                        responses = jss.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                    if (responses.Count > 0)
                    {
                        foreach (Dictionary<string, object> temp in responses)
                        {
                            // The row layout and checks match FindPageView; a change to one should
                            // be made in both.
                            string strShopID = (string)temp["shop_id"];
                            string strPvTime = (string)temp["pv_time"];
                            string strPvTimeCount = (string)temp["pv_time_count"];
                            string strRegistDate = (string)temp["regist_date"];
                            string strUpdateDate = (string)temp["update_date"];
                            StringBuilder sErrors = new StringBuilder();
                            PageViewEntity info = new PageViewEntity();
                            if (!string.IsNullOrEmpty(strShopID))
                            {
                                Int64 nShopID = 0;
                                if (Int64.TryParse(strShopID, out nShopID))
                                    info.ShopID = nShopID;
                                else
                                    sErrors.Append("shop_idエラー[" + strShopID + "]\r\n");
                            }
                            else
                                sErrors.Append("shop_idが空です\r\n");
                            if (!string.IsNullOrEmpty(strPvTime))
                                info.PvTime = strPvTime;
                            else
                                sErrors.Append("timeが空です\r\n");
                            if (!string.IsNullOrEmpty(strPvTimeCount))
                            {
                                int nPvTimeCount = 0;
                                if (Int32.TryParse(strPvTimeCount, out nPvTimeCount))
                                    info.PvTimeCount = nPvTimeCount;
                                else
                                    sErrors.Append("pv_time_countエラー[" + strPvTimeCount + "]\r\n");
                            }
                            if (!string.IsNullOrEmpty(strRegistDate))
                            {
                                DateTime tRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(strRegistDate, out tRegistDate))
                                    info.RegistDate = tRegistDate;
                                else
                                    sErrors.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
                            }
                            if (!string.IsNullOrEmpty(strUpdateDate))
                            {
                                DateTime tUpdateDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(strUpdateDate, out tUpdateDate))
                                    info.UpdateDate = tUpdateDate;
                                else
                                    sErrors.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
                            }
                            if (!string.IsNullOrEmpty(sErrors.ToString()))
                            {
                                sErrors.Append("ShopID[" + strShopID + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sErrors.ToString());
                            }
                            else
                                results.Add(info);
                        }
                    }
                    // A parsed reply ends the loop even if every row failed validation and was
                    // skipped.
                    isSuccess = true;
                    break;
                }
            }
            //失敗記録
            if (!isSuccess)
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            // The list is empty after a failure or when no row of the shop passed validation.
            return results;
        }

        /// <summary>
        /// テーブルとinsertする、失敗の場合再試行する
        /// </summary>
        /// <param name="prmPageView">t_pageviewのデータ</param>
        public static void InsertPageView(PageViewEntity prmPageView)
        {
            // Adds a page-view row; as with the other inserts, failure is only logged and nothing
            // is returned to the caller.
            bool isSuccess = false;
            string response = "";
            string json = "";
            for (int i = 0; i < 5; i++) //几次再试
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(PageViewEntity));
                using (MemoryStream ms = new MemoryStream())
                {
                    serializer.WriteObject(ms, prmPageView);
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }
                json = ConvertDateFormat(json);
                // Insert sends no key object, only the entity itself: [{"json":{...}}], so the
                // row's identity comes from the serialized fields.
                json = "[{\"json\":" + json + "}]";
                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Posted to mode:insert of t_pageview with the same encrypted form field
                        // as the other writes.
                        response = client.UploadString("http://cp.webshop.example/blapi/table:t_pageview/mode:insert/", "json=" + EncryptJsonString(json));
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                }
                // A retried insert can post the same row again if an earlier attempt reached the
                // server but did not return "0".
                if (response == "0") //成功の場合
                {
                    isSuccess = true;
                    break;
                }
            }
            //失敗記録
            if (!isSuccess)
                Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
        }

        /// <summary>
        /// テーブルとubdloadする、失敗の場合再試行する
        /// </summary>
        /// <param name="prmPageView">t_pageviewのデータ</param>
        public static void UpdatePageView(PageViewEntity prmPageView)
        {
            // Updates one page-view row, named by its shop and time bucket, with the full
            // serialized entity as the new values.
            bool isSuccess = false;
            string response = "";
            string json = "";
            for (int i = 0; i < 5; i++) //几次再试
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(PageViewEntity));
                using (MemoryStream ms = new MemoryStream())
                {
                    serializer.WriteObject(ms, prmPageView);
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }
                json = ConvertDateFormat(json);
                // The key names the row by shop_id and pv_time, so the entity's ShopID and PvTime
                // must match an existing row; for example ShopID 12 and PvTime "10" give
                // "key":{"shop_id":"12","pv_time":"10"}.
                json = "[{\"key\":{\"shop_id\":\"" + prmPageView.ShopID + "\",\"pv_time\":\"" + prmPageView.PvTime + "\"},\"json\":" + json + "}]";
                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Posted to mode:update of t_pageview; the server's reply is checked as
                        // raw text, without decryption.
                        response = client.UploadString("http://cp.webshop.example/blapi/table:t_pageview/mode:update/", "json=" + EncryptJsonString(json));
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                }
                if (response == "0") //成功の場合
                {
                    isSuccess = true;
                    break;
                }
            }
            //失敗記録
            if (!isSuccess)
                Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
        }

        /// <summary>
        /// テーブルから削除する、失敗の場合再試行する
        /// </summary>
        /// <param name="prmShopId">ShopID</param>
        /// <returns>失敗の場合、falseを返す</returns>
        public static bool DeletePageView(Int64 prmShopId)
        {
            // Returns true after a "0" reply and false after five failures, the same contract as
            // DeleteTimeRankState.
            bool isSuccess = false;
            string response = "";
            string json = "";
            for (int i = 0; i < 5; i++) //几次再试
            {
                // Only shop_id is sent, with no pv_time, so the request names every t_pageview row
                // of that shop.
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";
                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Posted to mode:delete of t_pageview.
                        response = client.UploadString("http://cp.webshop.example/blapi/table:t_pageview/mode:delete/", "json=" + EncryptJsonString(json));
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                }
                if (response == "0") //成功の場合
                {
                    isSuccess = true;
                    break;
                }
            }
            //失敗記録
            if (!isSuccess)
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            return isSuccess;
        }
        #endregion

        #region m_prefectureテーブル
        /// <summary>
        /// テーブル全件取得
        /// </summary>
        /// <returns>テーブルのデータ、失敗の場合空のリストを返す</returns>
        public static List<PrefMasterEntity> FindPrefMaster()
        {
            // Reads all of m_prefecture; the retry, decryption and parse steps are the same as in
            // FindPageView.
            bool isSuccess = false;
            string response = "";
            List<PrefMasterEntity> results = new List<PrefMasterEntity>();
            for (int i = 0; i < 5; i++) //几次再试
            {
                using (WebClient client = GetWebClient())
                {
                    try
                    {
                        // An empty json field and no explicit Content-Type, the same as the other
                        // find calls.
                        response = client.UploadString("http://cp.webshop.example/blapi/table:m_prefecture/mode:find/", "json=");
                        response = DecryptJsonString(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                }
                if (response != "") //成功の場合
                {
                    JavaScriptSerializer jss = new JavaScriptSerializer();
                    List<Dictionary<string, object>> responses;
                    try
                    {
                        responses = jss.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                    if (responses.Count > 0)
                    {
                        foreach (Dictionary<string, object> temp in responses)
                        {
                            // All four columns must be present as strings or null; a missing key
                            // throws out of the method.
                            string strPrefID = (string)temp["pref_id"];
                            string strPrefName = (string)temp["pref_name"];
                            string strRegistDate = (string)temp["regist_date"];
                            string strUpdateDate = (string)temp["update_date"];
                            StringBuilder sErrors = new StringBuilder();
                            PrefMasterEntity info = new PrefMasterEntity();
                            // pref_id is kept as text with no numeric check; only an empty or null
                            // value makes the row bad.
                            if (!string.IsNullOrEmpty(strPrefID))
                                info.PrefID = strPrefID;
                            else
                                sErrors.Append("pref_idが空です\r\n");
                            // pref_name is copied as is, so a null or empty name is accepted
                            // without an error.
                            info.PrefName = strPrefName;
                            // Dates are optional; a present date that does not parse under the
                            // current culture makes the row bad.
                            if (!string.IsNullOrEmpty(strRegistDate))
                            {
                                DateTime tRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(strRegistDate, out tRegistDate))
                                    info.RegistDate = tRegistDate;
                                else
                                    sErrors.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
                            }
                            if (!string.IsNullOrEmpty(strUpdateDate))
                            {
                                DateTime tUpdateDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(strUpdateDate, out tUpdateDate))
                                    info.UpdateDate = tUpdateDate;
                                else
                                    sErrors.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
                            }
                            // A bad row is logged with its raw pref_id and skipped, and the rest
                            // of the reply is still kept.
                            if (!string.IsNullOrEmpty(sErrors.ToString()))
                            {
                                sErrors.Append("PrefID[" + strPrefID + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sErrors.ToString());
                            }
                            else
                                results.Add(info);
                        }
                    }
                    // A parsed reply ends the retries even if every row was skipped.
                    isSuccess = true;
                    break;
                }
            }
            //失敗記録
            if (!isSuccess)
                Log.Output(Log.LogKindError, "全件取得失敗", response);
            // The list is empty after five failures or when the table holds no valid rows.
            return results;
        }

        /// <summary>
        /// テーブルとinsertする、失敗の場合再試行する
        /// </summary>
        /// <param name="prmPref">PrefMasterEntityのデータ</param>
        public static void InsertPrefMaster(PrefMasterEntity prmPref)
        {
            // Adds one prefecture row; failure is only logged.
            bool isSuccess = false;
            string response = "";
            string json = "";
            for (int i = 0; i < 5; i++) //几次再试
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(PrefMasterEntity));
                using (MemoryStream ms = new MemoryStream())
                {
                    serializer.WriteObject(ms, prmPref);
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }
                json = ConvertDateFormat(json);
                // No key object, only the serialized entity: [{"json":{...}}].
                json = "[{\"json\":" + json + "}]";
                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Posted to mode:insert of m_prefecture.
                        response = client.UploadString("http://cp.webshop.example/blapi/table:m_prefecture/mode:insert/", "json=" + EncryptJsonString(json));
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                }
                if (response == "0") //成功の場合
                {
                    isSuccess = true;
                    break;
                }
            }
            //失敗記録
            if (!isSuccess)
                Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
        }

        /// <summary>
        /// テーブルから削除する、失敗の場合再試行する
        /// </summary>
        /// <param name="prmPref">PrefMasterEntityのデータ</param>
        public static void DeletePrefMaster(PrefMasterEntity prmPref)
        {
            // Deletes by sending the whole serialized entity rather than an id alone, so the
            // server matches on what the entity holds.
            bool isSuccess = false;
            string response = "";
            string json = "";
            for (int i = 0; i < 5; i++) //几次再试
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(PrefMasterEntity));
                using (MemoryStream ms = new MemoryStream())
                {
                    serializer.WriteObject(ms, prmPref);
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }
                json = ConvertDateFormat(json);
                // The payload layout matches the insert: [{"json":{...}}], with the dates passed
                // through ConvertDateFormat first.
                json = "[{\"json\":" + json + "}]";
                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Posted to mode:delete of m_prefecture; unlike the other deletes, the
                        // result is only logged, not returned.
                        response = client.UploadString("http://cp.webshop.example/blapi/table:m_prefecture/mode:delete/", "json=" + EncryptJsonString(json));
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                }
                if (response == "0") //成功の場合
                {
                    isSuccess = true;
                    break;
                }
            }
            //失敗記録
            if (!isSuccess)
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
        }
        #endregion

        #region m_serverテーブル
        /// <summary>
        /// テーブル全件取得
        /// </summary>
        /// <returns>テーブルのデータ、失敗の場合空のリストを返す</returns>
        public static List<ServerMasterEntity> FindServerMaster()
        {
            // Reads all of m_server; retry, decryption and parse steps are the same as in the
            // other find methods.
            bool isSuccess = false;
            string response = "";
            List<ServerMasterEntity> results = new List<ServerMasterEntity>();
            for (int i = 0; i < 5; i++) //几次再试
            {
                using (WebClient client = GetWebClient())
                {
                    try
                    {
                        // An empty json field with no filter, so every server row is requested.
                        response = client.UploadString("http://cp.webshop.example/blapi/table:m_server/mode:find/", "json=");
                        response = DecryptJsonString(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                }
                if (response != "") //成功の場合
                {
                    JavaScriptSerializer jss = new JavaScriptSerializer();
                    List<Dictionary<string, object>> responses;
                    try
                    {
                        responses = jss.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                    if (responses.Count > 0)
                    {
                        foreach (Dictionary<string, object> temp in responses)
                        {
                            // All nine columns are cast to string, so each must be present as a
                            // string or null; a missing key throws out of the method.
                            string strServerID = (string)temp["server_id"];
                            string strIPAddress = (string)temp["ip_address"];
                            string strUserID = (string)temp["user_id"];
                            string strUserPass = (string)temp["user_password"];
                            string strControlPanelUrl = (string)temp["control_panel_url"];
                            string strServerState = (string)temp["server_state"];
                            string strServerNote = (string)temp["server_note"];
                            string strRegistDate = (string)temp["regist_date"];
                            string strUpdateDate = (string)temp["update_date"];
                            StringBuilder sErrors = new StringBuilder();
                            ServerMasterEntity info = new ServerMasterEntity();
                            // server_id is required and must parse as Int32; for example "7" is
                            // accepted and "x" makes the row bad.
                            if (!string.IsNullOrEmpty(strServerID))
                            {
                                int nServerID = 0;
                                if (int.TryParse(strServerID, out nServerID))
                                    info.ServerID = nServerID;
                                else
                                    sErrors.Append("server_idエラー[" + strServerID + "]\r\n");
                            }
                            else
                                sErrors.Append("server_idが空です\r\n");
                            // These six text columns are copied as is, with no checks; null or
                            // empty values are accepted.
                            info.IPAddress = strIPAddress;
                            info.UserID = strUserID;
                            info.UserPassword = strUserPass;
                            info.ControlPanelUrl = strControlPanelUrl;
                            info.ServerState = strServerState;
                            info.ServerNote = strServerNote;
                            // Dates are optional; a present date that does not parse under the
                            // current culture makes the row bad.
                            if (!string.IsNullOrEmpty(strRegistDate))
                            {
                                DateTime tRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(strRegistDate, out tRegistDate))
                                    info.RegistDate = tRegistDate;
                                else
                                    sErrors.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
                            }
                            if (!string.IsNullOrEmpty(strUpdateDate))
                            {
                                DateTime tUpdateDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(strUpdateDate, out tUpdateDate))
                                    info.UpdateDate = tUpdateDate;
                                else
                                    sErrors.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
                            }
                            // A bad row is logged with its raw server_id and left out, while the
                            // other rows are still returned.
                            if (!string.IsNullOrEmpty(sErrors.ToString()))
                            {
                                sErrors.Append("ServerID[" + strServerID + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sErrors.ToString());
                            }
                            else
                                results.Add(info);
                        }
                    }
                    // A parsed reply counts as success even when no row passed validation.
                    isSuccess = true;
                    break;
                }
            }
            //失敗記録
            if (!isSuccess)
                Log.Output(Log.LogKindError, "全件取得失敗", response);
            // An empty list means either five failed attempts, which were logged, or no valid
            // rows.
            return results;
        }
        #endregion
    }
}
