/*
 * Wraps a remote HTTP API as static data-access calls for three tables: hotpepper messages,
 * per-shop update counts and time rank schedules. Every request builds a JSON array payload,
 * encrypts it with EncryptJsonString where there is one, posts it as a form field named json
 * through a WebClient from GetWebClient, and makes at most five attempts. Write calls count only
 * the exact reply "0" as success. Read calls decrypt the reply with DecryptJsonString, parse it
 * into string dictionaries and turn each valid row into an entity. When every attempt fails, the
 * last payload and the last reply or exception text are logged as an error, and the method still
 * returns its default result.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Net;
using System.Web.Script.Serialization;

namespace ValriTia
{
    /// <summary>
    /// DBとのアクセスクラス
    /// </summary>
    public static partial class PhpAccess
    {

        #region HotpepperMessage

        /// <summary>
        /// Sends a message entity to the update mode of the message table, keyed by shop ID, sub
        /// content ID and template ID. The entity is serialized with DataContractJsonSerializer,
        /// passed through ConvertDateFormat and wrapped as [{"key":{...},"json":{...}}]. Up to five
        /// attempts are made. Nothing is returned, so a failure shows only in the error log.
        /// </summary>
        public static void UpdateHotpepperMessage(HotpepperMessageEntity prmHotpepperMessage)
        {
            // Set only when the server answers exactly "0". It decides whether the failure log is
            // written after the loop.
            bool comp = false;
            // Declared outside the loop so that the failure log can show the reply, or the
            // exception text, from the last attempt.
            string response = "";
            // Holds the payload of the latest attempt, which is what the failure log prints.
            string json = "";
            // At most five attempts. A thrown exception or any reply other than "0" moves on to
            // the next attempt, and there is no delay between attempts.
            for(int n = 0; n < 5; n++)
            {
                // JSON文字列に変換
                System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(HotpepperMessageEntity));
                // The stream is disposed on leaving the block, after its bytes have been read as
                // UTF-8 text, so each attempt serializes into a fresh buffer.
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    ser.WriteObject(ms, prmHotpepperMessage);
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }

                // ConvertDateFormat runs on the serialized text before it is wrapped. Every write
                // path in this class that serializes an entity applies it at this same point.
                json = ConvertDateFormat(json);

                // IDs are concatenated inside quotes, so numeric IDs travel as JSON strings. For
                // ShopID 12, SubContentID "a" and TemplateID 3 the key reads
                // {"shop_id":"12","sub_content_id":"a","template_id":"3"}, and the serialized
                // entity becomes the json member of the single array element.
                json = "[{\"key\":{\"shop_id\":\"" + prmHotpepperMessage.ShopID.ToString() + "\",\"sub_content_id\":\"" + prmHotpepperMessage.SubContentID + "\",\"template_id\":\"" + prmHotpepperMessage.TemplateID.ToString() + "\"},\"json\":" + json + "}]";

                // A new client is taken for each attempt and disposed in the finally block, so a
                // failed attempt's client is never used again.
                System.Net.WebClient wc = GetWebClient();
                // The body is a form field, so the header declares form encoding to match the
                // "json=" prefix below.
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    // The endpoint path picks the table and the update mode. The payload is
                    // encrypted by EncryptJsonString and appended after "json=".
                    response = wc.UploadString("http://cp.example/blapi/table:t_hotpepper_message/mode:update/", "json=" + (EncryptJsonString(json)));
                    // Only the exact reply "0" counts as success. Any other text stays in
                    // response, the flag stays false and the loop tries again.
                    if (response == "0")
                    {
                        comp = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    // The exception text replaces the reply, so the failure log after the loop
                    // shows the cause from the last attempt.
                    response = e.ToString();
                }
                finally
                {
                    if (wc != null)
                    {
                        // Runs whether the upload succeeded, returned another reply or threw. The
                        // break on success still passes through here first.
                        wc.Dispose();
                        wc = null;
                    }
                }
            }
            if (!comp)
            {
                // Written once, after all five attempts have failed, with the last payload and the
                // last reply or exception text.
                Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
        }

        /// <summary>
        /// Asks the message table's delete mode to remove the rows of one shop. Only shop_id is
        /// sent, placed inside json with no key object. Returns true as soon as a reply equals "0",
        /// and false after five failed attempts, which are also logged.
        /// </summary>
        public static bool DeleteHotpepperMessage(long prmShopId)
        {
            bool comp = false;
            string response = "";
            string json = "";
            for (int n = 0; n < 5; n++)
            {
                // For shop 42 this builds [{"json":{"shop_id":"42"}}]. The payload is rebuilt on
                // every attempt from the same shop ID.
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() +
                    "\"}}]";

                System.Net.WebClient wc = GetWebClient();
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    response = wc.UploadString("http://cp.example/blapi/table:t_hotpepper_message/mode:delete/", "json=" + (EncryptJsonString(json)));
                    // As with the updates, only "0" means the delete was accepted. Any other reply
                    // leads to another attempt.
                    if (response == "0")
                    {
                        comp = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    response = e.ToString();
                }
                finally
                {
                    if (wc != null)
                    {
                        wc.Dispose();
                        wc = null;
                    }
                }
            }
            if (!comp)
            {
                // Logs the last payload together with the last reply or exception text once all
                // attempts have failed.
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
            // The flag is returned, so callers can react to a failed delete. The update and insert
            // calls only log.
            return comp;
        }

        #endregion

        #region UpdateCount

        /// <summary>
        /// Reads every row of the update count table and returns the valid ones as entities. Each
        /// attempt posts an empty json field, decrypts the reply and parses it as a list of string
        /// dictionaries. Rows with bad or missing required fields are logged and left out. The
        /// first reply that parses ends the loop, even one with no rows or only bad rows. After
        /// five failed attempts the returned list is empty.
        /// </summary>
        public static List<UpdateCountEntity> FindUpdateCount()
        {
            bool comp = false;
            string response = "";
            // Created before the loop, so callers get an empty list rather than null when every
            // attempt fails.
            List<UpdateCountEntity> ret = new List<UpdateCountEntity>();
            for (int n = 0; n < 5; n++)
            {
                // No content type header is added on this call, unlike the calls that send an
                // encrypted payload.
                System.Net.WebClient wc = GetWebClient();
                try
                {
                    // The find mode gets the form field with no value, so no filter is sent.
                    response = wc.UploadString("http://cp.example/blapi/table:t_update_count/mode:find/", "json=");
                    // Decryption sits inside the try, so a failure there counts as a failed
                    // attempt, the same as a network error.
                    response = DecryptJsonString(response);
                }
                catch (Exception e)
                {
                    response = e.ToString();
                    // continue skips the parsing below. The finally block still disposes the
                    // client before the next attempt starts.
                    continue;
                }
                finally
                {
                    if (wc != null)
                    {
                        wc.Dispose();
                        wc = null;
                    }
                }

                // An empty decrypted reply is neither parsed nor marked complete, so the loop
                // simply tries again.
                if (response != "")
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    //JSONにパース
                    List<Dictionary<string, object>> resultList;
                    try
                    {
                        // Expects a JSON array of objects. Each object becomes a dictionary keyed
                        // by column name.
                        resultList = serializer.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        // A reply that is not such an array counts as a failed attempt, and the
                        // request is sent again.
                        continue;
                    }
                    // An empty array skips the row loop but still completes the call, giving an
                    // empty list.
                    if (resultList.Count > 0)
                    {
                        foreach (Dictionary<string, object> data in resultList)
                        {
                            // Each column is cast to string, so every value, numbers and dates
                            // included, is expected as a JSON string or null.
                            string dataShopId = (string)data["shop_id"];
                            string dataContentId = (string)data["content_id"];
                            string dataUpdateCount = (string)data["update_count"];
                            string dataRegistDate = (string)data["regist_date"];
                            string dataUpdateDate = (string)data["update_date"];

                            // The builder collects one message per bad field. If it is not empty
                            // at the end, the row is skipped.
                            StringBuilder builder = new StringBuilder();
                            UpdateCountEntity updateCount = new UpdateCountEntity();

                            // shop_id is required. An empty value and an unparsable one both
                            // record an error; for "abc" the builder gets shop_idエラー[abc].
                            if (!string.IsNullOrEmpty(dataShopId))
                            {
                                long id = 0;
                                if (long.TryParse(dataShopId, out id))
                                {
                                    updateCount.ShopID = id;
                                }
                                else
                                {
                                    builder.Append("shop_idエラー[" + dataShopId + "]\r\n");
                                }
                            }
                            else
                            {
                                builder.Append("shop_idが空です\r\n");
                            }

                            // content_id is required but is stored as text with no further checks.
                            if (!string.IsNullOrEmpty(dataContentId))
                            {
                                updateCount.ContentID = dataContentId;
                            }
                            else
                            {
                                builder.Append("content_idが空です\r\n");
                            }

                            // update_count is optional. An empty value leaves Count as the new
                            // entity holds it, while a non-integer such as "1.5" marks the row
                            // bad.
                            if (!string.IsNullOrEmpty(dataUpdateCount))
                            {
                                int num = 0;
                                if (int.TryParse(dataUpdateCount, out num))
                                {
                                    updateCount.Count = num;
                                }
                                else
                                {
                                    builder.Append("update_countエラー[" + dataUpdateCount + "]\r\n");
                                }
                            }

                            // Dates are parsed with DateTime.TryParse under the current culture.
                            // An empty value leaves the property as the new entity holds it, and a
                            // malformed one rejects the row.
                            if (!string.IsNullOrEmpty(dataRegistDate))
                            {
                                // TryParse overwrites this initial value, and the value is read
                                // only when parsing succeeds.
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(dataRegistDate, out date))
                                {
                                    updateCount.RegistDate = date;
                                }
                                else
                                {
                                    builder.Append("regist_dateエラー[" + dataRegistDate + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(dataUpdateDate))
                            {
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(dataUpdateDate, out date))
                                {
                                    updateCount.UpdateDate = date;
                                }
                                else
                                {
                                    builder.Append("update_dateエラー[" + dataUpdateDate + "]\r\n");
                                }
                            }

                            // Any recorded error drops the whole row. The raw shop and content IDs
                            // are added to the message so the row can be found.
                            if (!string.IsNullOrEmpty(builder.ToString()))
                            {
                                builder.Append("ShopID[" + dataShopId + "]ContentID[" + dataContentId + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", builder.ToString());
                            }
                            else
                            {
                                // Only rows with no recorded error reach the result, in the order
                                // the server sent them.
                                ret.Add(updateCount);
                            }
                        }
                    }

                    // A parsed reply ends the attempts even if some or all rows were skipped,
                    // because bad rows are data errors, not transport failures.
                    comp = true;
                    break;
                }
            }
            if (!comp)
            {
                // Only the last reply or exception text is logged, since this request carries no
                // payload.
                Log.Output(Log.LogKindError, "全件取得失敗", response);
            }
            return ret;
        }

        /// <summary>
        /// Reads the update count row for one shop and content ID. The request and the row checks
        /// follow FindUpdateCount, but the payload carries both IDs as a filter and the first row
        /// that passes validation is returned. When no row comes back, when every row is bad, or
        /// after five failed attempts, a new UpdateCountEntity is returned.
        /// </summary>
        public static UpdateCountEntity SelectUpdateCount(long prmShopId, string prmContentId)
        {
            bool comp = false;
            string response = "";
            string json = "";
            // The default result, returned whenever no valid row is found. It is never null.
            UpdateCountEntity ret = new UpdateCountEntity();
            for (int n = 0; n < 5; n++)
            {
                // For shop 7 and content "c1" this builds
                // [{"json":{"shop_id":"7","content_id":"c1"}}].
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() +
                    "\",\"content_id\":\"" + prmContentId +
                    "\"}}]";

                System.Net.WebClient wc = GetWebClient();
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    response = wc.UploadString("http://cp.example/blapi/table:t_update_count/mode:select/", "json=" + (EncryptJsonString(json)));
                    // The reply is decrypted inside the try, so a decryption failure also leads to
                    // another attempt.
                    response = DecryptJsonString(response);
                }
                catch (Exception e)
                {
                    response = e.ToString();
                    continue;
                }
                finally
                {
                    if (wc != null)
                    {
                        wc.Dispose();
                        wc = null;
                    }
                }

                // An empty reply is not parsed and the loop tries again.
                if (response != "")
                {
                    JavaScriptSerializer jserializer = new JavaScriptSerializer();
                    //JSONにパース
                    List<Dictionary<string, object>> resultList;
                    try
                    {
                        resultList = jserializer.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        // A reply that does not parse as an array of objects counts as a failed
                        // attempt.
                        continue;
                    }
                    // An empty array leaves ret at its default but still ends the attempts as
                    // complete.
                    if (resultList.Count > 0)
                    {
                        foreach (Dictionary<string, object> data in resultList)
                        {
                            string dataShopId = (string)data["shop_id"];
                            string dataContentId = (string)data["content_id"];
                            string dataUpdateCount = (string)data["update_count"];
                            string dataRegistDate = (string)data["regist_date"];
                            string dataUpdateDate = (string)data["update_date"];

                            StringBuilder builder = new StringBuilder();
                            UpdateCountEntity updateCount = new UpdateCountEntity();

                            if (!string.IsNullOrEmpty(dataShopId))
                            {
                                long id = 0;
                                if (long.TryParse(dataShopId, out id))
                                {
                                    updateCount.ShopID = id;
                                }
                                else
                                {
                                    builder.Append("shop_idエラー[" + dataShopId + "]\r\n");
                                }
                            }
                            else
                            {
                                builder.Append("shop_idが空です\r\n");
                            }

                            if (!string.IsNullOrEmpty(dataContentId))
                            {
                                updateCount.ContentID = dataContentId;
                            }
                            else
                            {
                                builder.Append("content_idが空です\r\n");
                            }

                            if (!string.IsNullOrEmpty(dataUpdateCount))
                            {
                                int num = 0;
                                if (int.TryParse(dataUpdateCount, out num))
                                {
                                    updateCount.Count = num;
                                }
                                else
                                {
                                    builder.Append("update_countエラー[" + dataUpdateCount + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(dataRegistDate))
                            {
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(dataRegistDate, out date))
                                {
                                    updateCount.RegistDate = date;
                                }
                                else
                                {
                                    builder.Append("regist_dateエラー[" + dataRegistDate + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(dataUpdateDate))
                            {
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(dataUpdateDate, out date))
                                {
                                    updateCount.UpdateDate = date;
                                }
                                else
                                {
                                    builder.Append("update_dateエラー[" + dataUpdateDate + "]\r\n");
                                }
                            }

                            // A row with any recorded error is logged and skipped, and the next
                            // row is checked instead.
                            if (!string.IsNullOrEmpty(builder.ToString()))
                            {
                                builder.Append("ShopID[" + dataShopId + "]ContentID[" + dataContentId + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", builder.ToString());
                            }
                            else
                            {
                                // The first valid row wins. This break leaves the row loop, and
                                // the break below then leaves the retry loop.
                                ret = updateCount;
                                break;
                            }
                        }
                    }

                    // Reached after any parsed reply, so a reply made only of bad rows is not
                    // retried.
                    comp = true;
                    break;
                }
            }
            if (!comp)
            {
                // Unlike the find call, this log includes the filter payload that was sent.
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
            return ret;
        }

        /// <summary>
        /// Writes an update count entity back, keyed by its ShopID and ContentID. The payload is
        /// the serialized entity under json, with a key object beside it. It is sent up to five
        /// times until the reply is "0", and failures are only logged.
        /// </summary>
        public static void UpdateUpdateCount(UpdateCountEntity prmUpdateCount)
        {
            bool comp = false;
            string response = "";
            string json = "";
            for (int n = 0; n < 5; n++)
            {
                // JSON文字列に変換
                System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(UpdateCountEntity));
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    ser.WriteObject(ms, prmUpdateCount);
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }

                json = ConvertDateFormat(json);

                // ShopID 7 and ContentID "c1" give the key {"shop_id":"7","content_id":"c1"}.
                // ShopID is joined by string concatenation, so it is written as its ToString text.
                json = "[{\"key\":{\"shop_id\":\"" + prmUpdateCount.ShopID +
                    "\",\"content_id\":\"" + prmUpdateCount.ContentID +
                    "\"},\"json\":" + json +
                    "}]";

                System.Net.WebClient wc = GetWebClient();
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    response = wc.UploadString("http://cp.example/blapi/table:t_update_count/mode:update/", "json=" + (EncryptJsonString(json)));
                    // Only the exact reply "0" ends the attempts as a success.
                    if (response == "0")
                    {
                        comp = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    // The exception text is kept for the failure log, and the loop continues with
                    // a freshly serialized payload.
                    response = e.ToString();
                }
                finally
                {
                    if (wc != null)
                    {
                        wc.Dispose();
                        wc = null;
                    }
                }
            }
            if (!comp)
            {
                // Logged once, with the last payload and the last reply, after every attempt has
                // failed.
                Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
        }

        /// <summary>
        /// Inserts a new update count row. The payload holds only the serialized entity under json,
        /// with no key object, so the entity's serialized fields are all the server receives. Up to
        /// five attempts are made, and failures are logged, not returned.
        /// </summary>
        public static void InsertUpdateCount(UpdateCountEntity prmUpdateCount)
        {
            bool comp = false;
            string response = "";
            string json = "";
            for (int n = 0; n < 5; n++)
            {
                // JSON文字列に変換
                System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(UpdateCountEntity));
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    ser.WriteObject(ms, prmUpdateCount);
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }

                json = ConvertDateFormat(json);

                // The same wrapping as the delete payloads, but with the whole serialized entity
                // in place of a single filter field.
                json = "[{\"json\":" + json + "}]";

                System.Net.WebClient wc = GetWebClient();
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    response = wc.UploadString("http://cp.example/blapi/table:t_update_count/mode:insert/", "json=" + (EncryptJsonString(json)));
                    // The insert counts as accepted only on the exact reply "0".
                    if (response == "0")
                    {
                        comp = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    response = e.ToString();
                }
                finally
                {
                    if (wc != null)
                    {
                        wc.Dispose();
                        wc = null;
                    }
                }
            }
            if (!comp)
            {
                // Logged after all five attempts have failed.
                Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response); 
            }
        }

        /// <summary>
        /// Asks the update count table's delete mode to remove the rows of one shop. It works like
        /// DeleteHotpepperMessage: only shop_id is sent, and the method returns true on the first
        /// "0" reply or false after five failed attempts.
        /// </summary>
        public static bool DeleteUpdateCount(long prmShopId)
        {
            bool comp = false;
            string response = "";
            string json = "";
            for (int n = 0; n < 5; n++)
            {
                // For shop 42 this builds [{"json":{"shop_id":"42"}}].
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() +
                    "\"}}]";

                System.Net.WebClient wc = GetWebClient();
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    response = wc.UploadString("http://cp.example/blapi/table:t_update_count/mode:delete/", "json=" + (EncryptJsonString(json)));
                    if (response == "0")
                    {
                        comp = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    response = e.ToString();
                }
                finally
                {
                    if (wc != null)
                    {
                        wc.Dispose();
                        wc = null;
                    }
                }
            }
            if (!comp)
            {
                // Logged only when no attempt returned "0". The same outcome is also returned as
                // false.
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
            return comp;
        }

        #endregion

        #region ScheduleSend

        /// <summary>
        /// Reads every row of the time rank schedule table and returns the valid ones. The request,
        /// retry and parse steps match FindUpdateCount, but the row checks differ. theme_id is
        /// required. server_id and the two stored dates are optional. The two schedule dates and
        /// between_day get explicit fallback values when empty.
        /// </summary>
        public static List<TimeRankScheduleEntity> FindTimeRankSchedule()
        {
            bool comp = false;
            string response = "";
            List<TimeRankScheduleEntity> ret = new List<TimeRankScheduleEntity>();
            for (int n = 0; n < 5; n++)
            {
                System.Net.WebClient wc = GetWebClient();
                try
                {
                    response = wc.UploadString("http://cp.example/blapi/table:t_timerank_schedule/mode:find/", "json=");
                    response = DecryptJsonString(response);
                }
                catch (Exception e)
                {
                    response = e.ToString();
                    continue;
                }
                finally
                {
                    if (wc != null)
                    {
                        wc.Dispose();
                        wc = null;
                    }
                }

                if (response != "")
                {
                    JavaScriptSerializer jserializer = new JavaScriptSerializer();
                    //JSONにパース
                    List<Dictionary<string, object>> resultList;
                    try
                    {
                        resultList = jserializer.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                    if (resultList.Count > 0)
                    {
                        foreach (Dictionary<string, object> data in resultList)
                        {
                            // The schedule columns are read as strings like the update count
                            // columns. Any column that holds a non-string value fails this cast.
                            string dataThemeCode = (string)data["theme_id"];
                            string dataServerId = (string)data["server_id"];
                            string dataScheduleDate = (string)data["schedule_date"];
                            string dataLastDate = (string)data["last_schedule_date"];
                            string dataBetween = (string)data["between_day"];
                            string dataRegistDate = (string)data["regist_date"];
                            string dataUpdateDate = (string)data["update_date"];

                            StringBuilder builder = new StringBuilder();
                            // Despite its name, this variable holds the schedule entity being
                            // filled for the current row.
                            TimeRankScheduleEntity updateCount = new TimeRankScheduleEntity();

                            // theme_id is required and must parse as a long. An empty or
                            // unparsable value rejects the row.
                            if (!string.IsNullOrEmpty(dataThemeCode))
                            {
                                long id = 0;
                                if (long.TryParse(dataThemeCode, out id))
                                {
                                    updateCount.ThemeID = id;
                                }
                                else
                                {
                                    builder.Append("theme_idエラー[" + dataThemeCode + "]\r\n");
                                }
                            }
                            else
                            {
                                builder.Append("theme_idが空です\r\n");
                            }

                            // server_id is optional. An empty value leaves ServerID as the new
                            // entity holds it, and a non-integer rejects the row.
                            if (!string.IsNullOrEmpty(dataServerId))
                            {
                                int num = 0;
                                if (int.TryParse(dataServerId, out num))
                                {
                                    updateCount.ServerID = num;
                                }
                                else
                                {
                                    builder.Append("server_idエラー[" + dataServerId + "]\r\n");
                                }
                            }

                            // Both an empty value and the all-zero date string map to
                            // CommonDefine.NullDate instead of being an error. DateTime.TryParse
                            // would reject the zero date, since it has month 0.
                            if (!string.IsNullOrEmpty(dataScheduleDate) && dataScheduleDate != "0000-00-00 00:00:00")
                            {
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(dataScheduleDate, out date))
                                {
                                    updateCount.ScheduleDate = date;
                                }
                                else
                                {
                                    builder.Append("schedule_dateエラー[" + dataScheduleDate + "]\r\n");
                                }
                            }
                            else
                            {
                                // Set explicitly, so an empty or zero schedule date always ends up
                                // as NullDate.
                                updateCount.ScheduleDate = CommonDefine.NullDate;
                            }

                            // last_schedule_date follows the same rule: empty or all-zero becomes
                            // NullDate, and any other unparsable text rejects the row.
                            if (!string.IsNullOrEmpty(dataLastDate) && dataLastDate != "0000-00-00 00:00:00")
                            {
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(dataLastDate, out date))
                                {
                                    updateCount.LastScheduleDate = date;
                                }
                                else
                                {
                                    builder.Append("last_schedule_dateエラー[" + dataLastDate + "]\r\n");
                                }
                            }
                            else
                            {
                                updateCount.LastScheduleDate = CommonDefine.NullDate;
                            }

                            // An empty between_day becomes 0 explicitly. A non-integer such as
                            // "two" rejects the row.
                            if (!string.IsNullOrEmpty(dataBetween))
                            {
                                int num = 0;
                                if (int.TryParse(dataBetween, out num))
                                {
                                    updateCount.BetweenDay = num;
                                }
                                else
                                {
                                    builder.Append("between_dayエラー[" + dataBetween + "]\r\n");
                                }
                            }
                            else
                            {
                                updateCount.BetweenDay = 0;
                            }

                            if (!string.IsNullOrEmpty(dataRegistDate))
                            {
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(dataRegistDate, out date))
                                {
                                    updateCount.RegistDate = date;
                                }
                                else
                                {
                                    builder.Append("regist_dateエラー[" + dataRegistDate + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(dataUpdateDate))
                            {
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(dataUpdateDate, out date))
                                {
                                    updateCount.UpdateDate = date;
                                }
                                else
                                {
                                    builder.Append("update_dateエラー[" + dataUpdateDate + "]\r\n");
                                }
                            }

                            // Only the theme ID is written into the skip message, since it is the
                            // row's only required key.
                            if (!string.IsNullOrEmpty(builder.ToString()))
                            {
                                builder.Append("ThemeID[" + dataThemeCode + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", builder.ToString());
                            }
                            else
                            {
                                // Valid schedules are added in the order the server sent them.
                                ret.Add(updateCount);
                            }
                        }
                    }

                    // Any parsed reply ends the attempts, even one where every row was skipped.
                    comp = true;
                    break;
                }
            }
            if (!comp)
            {
                // Only the last reply or exception text is logged, since the request has no
                // payload.
                Log.Output(Log.LogKindError, "全件取得失敗", response);
            }
            return ret;
        }

        /// <summary>
        /// Reads the schedule for one theme ID. It applies the same row checks as
        /// FindTimeRankSchedule and returns the first valid row. When there is no row, when every
        /// row is bad, or after five failed attempts, a new TimeRankScheduleEntity is returned.
        /// </summary>
        public static TimeRankScheduleEntity SelectTimeRankSchedule(long prmThemeId)
        {
            bool comp = false;
            string response = "";
            string json = "";
            // The default result, returned whenever no valid row is found. It is never null.
            TimeRankScheduleEntity ret = new TimeRankScheduleEntity();
            for (int n = 0; n < 5; n++)
            {
                // For theme 5 this builds [{"json":{"theme_id":"5"}}].
                json = "[{\"json\":{\"theme_id\":\"" + prmThemeId.ToString() + "\"}}]";

                System.Net.WebClient wc = GetWebClient();
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    response = wc.UploadString("http://cp.example/blapi/table:t_timerank_schedule/mode:select/", "json=" + (EncryptJsonString(json)));
                    // Decryption is inside the try, so its failure leads to another attempt.
                    response = DecryptJsonString(response);
                }
                catch (Exception e)
                {
                    response = e.ToString();
                    continue;
                }
                finally
                {
                    if (wc != null)
                    {
                        wc.Dispose();
                        wc = null;
                    }
                }

                if (response != "")
                {
                    JavaScriptSerializer jserializer = new JavaScriptSerializer();
                    //JSONにパース
                    List<Dictionary<string, object>> resultList;
                    try
                    {
                        resultList = jserializer.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        // A reply that cannot be parsed counts as a failed attempt and is sent
                        // again.
                        continue;
                    }
                    if (resultList.Count > 0)
                    {
                        foreach (Dictionary<string, object> data in resultList)
                        {
                            string dataThemeId = (string)data["theme_id"];
                            string dataServerId = (string)data["server_id"];
                            string dataScheduleDate = (string)data["schedule_date"];
                            string dataLastDate = (string)data["last_schedule_date"];
                            string dataBetween = (string)data["between_day"];
                            string dataRegistDate = (string)data["regist_date"];
                            string dataUpdateDate = (string)data["update_date"];

                            StringBuilder builder = new StringBuilder();
                            TimeRankScheduleEntity updateCount = new TimeRankScheduleEntity();

                            if (!string.IsNullOrEmpty(dataThemeId))
                            {
                                long id = 0;
                                if (long.TryParse(dataThemeId, out id))
                                {
                                    updateCount.ThemeID = id;
                                }
                                else
                                {
                                    builder.Append("theme_idエラー[" + dataThemeId + "]\r\n");
                                }
                            }
                            else
                            {
                                builder.Append("theme_idが空です\r\n");
                            }

                            if (!string.IsNullOrEmpty(dataServerId))
                            {
                                int num = 0;
                                if (int.TryParse(dataServerId, out num))
                                {
                                    updateCount.ServerID = num;
                                }
                                else
                                {
                                    builder.Append("server_idエラー[" + dataServerId + "]\r\n");
                                }
                            }

                            // As in the find call, an empty or all-zero schedule date becomes
                            // CommonDefine.NullDate.
                            if (!string.IsNullOrEmpty(dataScheduleDate) && dataScheduleDate != "0000-00-00 00:00:00")
                            {
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(dataScheduleDate, out date))
                                {
                                    updateCount.ScheduleDate = date;
                                }
                                else
                                {
                                    builder.Append("schedule_dateエラー[" + dataScheduleDate + "]\r\n");
                                }
                            }
                            else
                            {
                                updateCount.ScheduleDate = CommonDefine.NullDate;
                            }

                            if (!string.IsNullOrEmpty(dataLastDate) && dataLastDate != "0000-00-00 00:00:00")
                            {
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(dataLastDate, out date))
                                {
                                    updateCount.LastScheduleDate = date;
                                }
                                else
                                {
                                    builder.Append("last_schedule_dateエラー[" + dataLastDate + "]\r\n");
                                }
                            }
                            else
                            {
                                updateCount.LastScheduleDate = CommonDefine.NullDate;
                            }

                            // An empty between_day becomes 0. Any other non-integer text rejects
                            // the row.
                            if (!string.IsNullOrEmpty(dataBetween))
                            {
                                int num = 0;
                                if (int.TryParse(dataBetween, out num))
                                {
                                    updateCount.BetweenDay = num;
                                }
                                else
                                {
                                    builder.Append("between_dayエラー[" + dataBetween + "]\r\n");
                                }
                            }
                            else
                            {
                                updateCount.BetweenDay = 0;
                            }

                            if (!string.IsNullOrEmpty(dataRegistDate))
                            {
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(dataRegistDate, out date))
                                {
                                    updateCount.RegistDate = date;
                                }
                                else
                                {
                                    builder.Append("regist_dateエラー[" + dataRegistDate + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(dataUpdateDate))
                            {
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(dataUpdateDate, out date))
                                {
                                    updateCount.UpdateDate = date;
                                }
                                else
                                {
                                    builder.Append("update_dateエラー[" + dataUpdateDate + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(builder.ToString()))
                            {
                                builder.Append("ThemeID[" + dataThemeId + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", builder.ToString());
                            }
                            else
                            {
                                // The first valid row is returned. The break leaves the row loop,
                                // and the outer break ends the attempts.
                                ret = updateCount;
                                break;
                            }
                        }
                    }

                    comp = true;
                    break;
                }
            }
            if (!comp)
            {
                // The log includes the theme filter that was sent and the last reply or exception
                // text.
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
            return ret;
        }

        /// <summary>
        /// Writes a schedule entity back through the update mode of the schedule table. Unlike the
        /// other update calls, the payload has no key object: the theme identity travels only
        /// inside the serialized entity. Up to five attempts are made until the reply is "0", and
        /// failures are only logged.
        /// </summary>
        public static void UpdateTimeRankSchedule(TimeRankScheduleEntity prmSchedule)
        {
            bool comp = false;
            string response = "";
            string json = "";
            for (int n = 0; n < 5; n++)
            {
                // JSON文字列に変換
                System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(TimeRankScheduleEntity));
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    ser.WriteObject(ms, prmSchedule);
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }

                json = ConvertDateFormat(json);

                // Only the serialized entity is wrapped, in the same shape as the insert payload.
                json = "[{\"json\":" + json + "}]";

                System.Net.WebClient wc = GetWebClient();
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    response = wc.UploadString("http://cp.example/blapi/table:t_timerank_schedule/mode:update/", "json=" + (EncryptJsonString(json)));
                    // Only the exact reply "0" counts as success.
                    if (response == "0")
                    {
                        comp = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    response = e.ToString();
                }
                finally
                {
                    if (wc != null)
                    {
                        wc.Dispose();
                        wc = null;
                    }
                }
            }
            if (!comp)
            {
                // Logged once, with the last payload and reply, after all attempts have failed.
                Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
        }
        #endregion
    }
}
