/*
 * Wraps a remote HTTP API for the group master, theme master and shop-theme tables in static
 * methods, each making up to five attempts against one endpoint. Most requests build a JSON array
 * holding one {"json": …} object, encrypt it with EncryptJsonString and post it as the form field
 * json through a WebClient from GetWebClient. Replies to select and find calls go through
 * DecryptJsonString and are deserialized into dictionaries. Delete, update and insert replies
 * count as success only when the raw body is exactly "0". Read methods check each record field by
 * field, log and drop bad records, and return the valid entities they built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Net;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;

namespace ValriTia
{
    /// <summary>
    /// phpとの通信メソッド
    /// </summary>
    public static partial class PhpAccess
    {
        /// <summary>
        /// グループマスター検索メソッド
        /// </summary>
        /// <returns></returns>
        public static List<GroupMasterEntity> SelectGroupMaster(string prmBelmeniaId)
        {
            // Becomes true only when a non-empty reply deserializes, and it decides whether the
            // failure entry is logged after the loop.
            bool isSuccess = false;
            // Holds the last reply or, after a failed attempt, the exception text, so the final
            // log shows what happened on the last attempt.
            string responseStr = "";
            string jsonString = "";
            // Created before the loop so that five failures return an empty list rather than null;
            // records are added only during the one attempt that ends the loop.
            List<GroupMasterEntity> retList = new List<GroupMasterEntity>();
            // Every failure path uses continue, so the loop tries at most five times: if attempts
            // one and two throw and attempt three returns parsable JSON, the loop ends after
            // attempt three.
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                // Example: prmBelmeniaId "abc" gives [{"json":{"belmenia_id":"abc"}}]; the string
                // lives outside the loop so the failure log can show it.
                jsonString = "[{\"json\":{\"belmenia_id\":\"" + prmBelmeniaId + "\"}}]";
                // A new WebClient for each attempt; the using block disposes it even when continue
                // leaves the block early.
                using (WebClient wc = GetWebClient())
                {
                    // The form content type matches the json=… body posted below.
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Decryption sits inside the same try as the upload, so a reply that
                        // cannot be decrypted is retried like a network error.
                        responseStr = wc.UploadString("http://api.example/blapi/table:m_group/mode:select/", "json=" + EncryptJsonString(jsonString));
                        responseStr = DecryptJsonString(responseStr);
                    }
                    catch (Exception ex)
                    {
                        // The exception text takes the place of the reply so the final log carries
                        // it, and continue skips parsing for this attempt.
                        responseStr = ex.ToString();
                        continue;
                    }
                }

                //jsonをListにコンバート
                if (responseStr != "")
                {
                    // JavaScriptSerializer maps a JSON array of objects onto a list of
                    // string-keyed dictionaries, with JSON strings arriving as string values.
                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    List<Dictionary<string, Object>> dataList;
                    try
                    {
                        // A reply that is not a JSON array of objects is handled like a transport
                        // failure: its exception text is kept and the next attempt starts.
                        dataList = ser.Deserialize<List<Dictionary<string, Object>>>(responseStr);
                    }
                    catch (Exception ex)
                    {
                        responseStr = ex.ToString();
                        continue;
                    }
                    // An empty array is still a successful reply; control falls through to the
                    // break below with an empty list.
                    if (dataList.Count > 0)
                    {
                        foreach (Dictionary<string, Object> data in dataList)
                        {
                            // All five keys must be present in every record, and each value must
                            // be a JSON string or null for these casts to succeed; the lookups are
                            // outside any try block.
                            string belmenia_id = (string)data["belmenia_id"];
                            string group_id = (string)data["group_id"];
                            string group_name = (string)data["group_name"];
                            string regist_date = (string)data["regist_date"];
                            string update_date = (string)data["update_date"];

                            // Collects this record's validation messages; if it is still empty at
                            // the end, the record is accepted.
                            StringBuilder sb = new StringBuilder();
                            // Fields keep the entity's defaults unless the matching value passes
                            // its check; group_name is copied without any check, so it may be
                            // null.
                            GroupMasterEntity ent = new GroupMasterEntity();

                            //belmenia_id
                            if (!string.IsNullOrEmpty(belmenia_id))
                                ent.BelmeniaID = belmenia_id;
                            else
                                sb.Append("belmenia_idが空です\r\n");

                            //group_id
                            if (!string.IsNullOrEmpty(group_id))
                                ent.GroupID = group_id;
                            else
                                sb.Append("group_idが空です\r\n");

                            //group_name
                            ent.GroupName = group_name;

                            //regist_date
                            if (!string.IsNullOrEmpty(regist_date))
                            {
                                // TryParse always assigns date through its out parameter, and only
                                // a successful parse reaches RegistDate.
                                DateTime date = CommonDefine.NullDate;
                                // TryParse follows the current culture. An empty regist_date skips
                                // this block and leaves RegistDate unset with no error, while
                                // unparsable text adds an error.
                                if (DateTime.TryParse(regist_date, out date))
                                    ent.RegistDate = date;
                                else
                                    sb.Append("regist_dateエラー[" + regist_date + "]\r\n");
                            }

                            //update_date
                            if (!string.IsNullOrEmpty(update_date))
                            {
                                // Same rule as regist_date: an empty value is allowed and
                                // unparsable text rejects the record.
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(update_date, out date))
                                    ent.UpdateDate = date;
                                else
                                    sb.Append("update_dateエラー[" + update_date + "]\r\n");
                            }

                            //登録するデータにエラーがないかチェック
                            if (!string.IsNullOrEmpty(sb.ToString()))
                            {
                                // The request's belmenia id is appended, not the record's: a
                                // record with an empty group_id, fetched for "abc", logs the
                                // group_id message followed by BelmeniaID[abc]データをスキップします.
                                sb.Append("BelmeniaID[" + prmBelmeniaId + "]データをスキップします");
                                // One error entry for each rejected record; the loop moves on to
                                // the next record without retrying.
                                Log.Output(Log.LogKindError, "データエラー", sb.ToString());
                            }
                            else
                                retList.Add(ent);
                        }
                    }
                    // Reached for any non-empty reply that parses, even if every record was
                    // rejected, so bad data never causes a retry.
                    isSuccess = true;
                    break;
                }
                // Reached only when the decrypted reply was an empty string, which is treated as a
                // failed attempt.
                continue;
            }
            // After five failed attempts the log holds the request JSON and the last reply or
            // exception text.
            if (!isSuccess)
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + jsonString + "\r\nResponse:\r\n" + responseStr);

            // Failure and "no rows" both return an empty list; only the log tells them apart.
            return retList;
        }

        /// <summary>
        /// グループマスター削除メソッド
        /// </summary>
        /// <param name="prmGroup"></param>
        /// <returns></returns>
        public static bool DeleteGroupMaster(GroupMasterEntity prmGroup)
        {
            // Also the return value, so callers get false after five failed attempts.
            bool isSuccess = false;
            string responseStr = "";
            string jsonString = "";
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                // Example: BelmeniaID "abc" and GroupID "g1" give
                // [{"json":{"belmenia_id":"abc","group_id":"g1"}}].
                jsonString = "[{\"json\":{\"belmenia_id\":\"" + prmGroup.BelmeniaID + "\",\"group_id\":\"" + prmGroup.GroupID + "\"}}]";
                using (WebClient wc = GetWebClient())
                {
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // This reply is not passed through DecryptJsonString; the raw body is
                        // compared below.
                        responseStr = wc.UploadString("http://api.example/blapi/table:m_group/mode:delete/", "json=" + EncryptJsonString(jsonString));
                    }
                    catch (Exception ex)
                    {
                        // The exception text is kept for the final log, and continue starts the
                        // next attempt.
                        responseStr = ex.ToString();
                        continue;
                    }
                }

                //結果が"0"以外はエラーのためリトライ
                if (responseStr == "0")
                {
                    // Only the exact body "0" counts as success; "0" followed by a newline, or an
                    // empty body, does not.
                    isSuccess = true;
                    break;
                }
                // Any other reply leads to another attempt, so the same delete request may be sent
                // up to five times.
                continue;
            }
            // Logs the request and the last reply after the fifth failure.
            if (!isSuccess)
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + jsonString + "\r\nResponse:\r\n" + responseStr);

            // True only when one attempt returned "0".
            return isSuccess;
        }

        /// <summary>
        /// テーママスター検索メソッド
        /// （全件）
        /// </summary>
        /// <returns></returns>
        public static List<ThemeMasterEntity> FindThemeMaster()
        {
            // Set only when a non-empty reply deserializes.
            bool isSuccess = false;
            string responseStr = "";
            // Stays empty if all five attempts fail.
            List<ThemeMasterEntity> retList = new List<ThemeMasterEntity>();
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                // Unlike the other methods, no Content-Type header is added here, and no filter
                // values are sent.
                using (WebClient wc = GetWebClient())
                {
                    try
                    {
                        // The body is just "json=" with nothing encrypted, but the reply is still
                        // decrypted.
                        responseStr = wc.UploadString("http://api.example/blapi/table:m_theme/mode:find/", "json=");
                        responseStr = DecryptJsonString(responseStr);
                    }
                    catch (Exception ex)
                    {
                        // Exception text is kept for the final log, and the attempt is retried.
                        responseStr = ex.ToString();
                        continue;
                    }
                }

                //jsonをListにコンバート
                if (responseStr != "")
                {
                    // Same parsing path as SelectGroupMaster: deserialize into dictionaries, then
                    // check each record.
                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    List<Dictionary<string, Object>> dataList;
                    try
                    {
                        // A reply that cannot be parsed as a JSON array of objects is retried.
                        dataList = ser.Deserialize<List<Dictionary<string, Object>>>(responseStr);
                    }
                    catch (Exception ex)
                    {
                        responseStr = ex.ToString();
                        continue;
                    }
                    // An empty array ends the loop successfully with an empty list.
                    if (dataList.Count > 0)
                    {
                        foreach (Dictionary<string, Object> data in dataList)
                        {
                            // All seven keys must exist in every record, each holding a string or
                            // null.
                            string theme_id = (string)data["theme_id"];
                            string pref_id = (string)data["pref_id"];
                            string theme_name = (string)data["theme_name"];
                            string theme_url = (string)data["theme_url"];
                            string check_error = (string)data["check_error"];
                            string regist_date = (string)data["regist_date"];
                            string update_date = (string)data["update_date"];

                            // Validation messages for this record; any message means the record is
                            // dropped.
                            StringBuilder sb = new StringBuilder();
                            // Fields stay at their defaults unless their values pass the checks
                            // below.
                            ThemeMasterEntity ent = new ThemeMasterEntity();

                            //theme_id
                            if (!string.IsNullOrEmpty(theme_id))
                            {
                                // theme_id must parse as a long: "12a" fails and appends
                                // theme_idエラー[12a], so the record is skipped.
                                long num = 0;
                                if (long.TryParse(theme_id, out num))
                                    ent.ThemeID = num;
                                else
                                    sb.Append("theme_idエラー[" + theme_id + "]\r\n");
                            }
                            else
                                sb.Append("theme_idが空です\r\n");

                            //pref_id
                            ent.PrefID = pref_id;

                            //theme_name
                            ent.ThemeName = theme_name;

                            //theme_url
                            ent.ThemeUrl = theme_url;

                            //check_error
                            ent.CheckError = check_error;

                            //regist_date
                            if (!string.IsNullOrEmpty(regist_date))
                            {
                                // Only a successful parse is stored; an empty regist_date is
                                // allowed.
                                DateTime date = CommonDefine.NullDate;
                                // Parsing follows the current culture.
                                if (DateTime.TryParse(regist_date, out date))
                                    ent.RegistDate = date;
                                else
                                    sb.Append("regist_dateエラー[" + regist_date + "]\r\n");
                            }

                            //update_date
                            if (!string.IsNullOrEmpty(update_date))
                            {
                                // Same handling as regist_date.
                                DateTime date = CommonDefine.NullDate;
                                // Unparsable text adds an error and rejects the record.
                                if (DateTime.TryParse(update_date, out date))
                                    ent.UpdateDate = date;
                                else
                                    sb.Append("update_dateエラー[" + update_date + "]\r\n");
                            }

                            //登録するデータにエラーがないかチェック
                            if (!string.IsNullOrEmpty(sb.ToString()))
                            {
                                // No request parameter exists here, so the message names the
                                // record's raw theme_id text.
                                sb.Append("ThemeID[" + theme_id + "]データをスキップします");
                                // One error entry for each dropped record.
                                Log.Output(Log.LogKindError, "データエラー", sb.ToString());
                            }
                            else
                                retList.Add(ent);

                        }
                    }
                    // Reached for any parsed, non-empty reply, whether or not records survived.
                    isSuccess = true;
                    // Leaves the retry loop.
                    break;
                }
                // Reached only for an empty reply, which is retried.
                continue;
            }
            // Logs only the last reply or exception text, because this method sends no request
            // JSON.
            if (!isSuccess)
                Log.Output(Log.LogKindError, "全件取得失敗", responseStr);

            // All valid themes, or an empty list after five failures.
            return retList;
        }

        /// <summary>
        /// テーママスター検索メソッド
        /// </summary>
        /// <param name="prmShopId"></param>
        /// <returns></returns>
        public static ThemeMasterEntity SelectThemeMaster(long prmShopId)
        {
            // Set once a non-empty reply parses.
            bool isSuccess = false;
            string responseStr = "";
            string jsonString = "";
            // Returned unchanged when all attempts fail or no record passes validation, so callers
            // get a default entity, not null.
            ThemeMasterEntity retEnt = new ThemeMasterEntity();
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                // The parameter value is sent as theme_id: 42 gives [{"json":{"theme_id":"42"}}].
                jsonString = "[{\"json\":{\"theme_id\":\"" + prmShopId.ToString() + "\"}}]";
                using (WebClient wc = GetWebClient())
                {
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Posts to the m_theme select endpoint; decryption failures are retried
                        // like network errors.
                        responseStr = wc.UploadString("http://api.example/blapi/table:m_theme/mode:select/", "json=" + EncryptJsonString(jsonString));
                        responseStr = DecryptJsonString(responseStr);
                    }
                    catch (Exception ex)
                    {
                        // Exception text is kept for the final log.
                        responseStr = ex.ToString();
                        continue;
                    }
                }

                //jsonをListにコンバート
                if (responseStr != "")
                {
                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    List<Dictionary<string, Object>> dataList;
                    try
                    {
                        // A reply that cannot be parsed is retried.
                        dataList = ser.Deserialize<List<Dictionary<string, Object>>>(responseStr);
                    }
                    catch (Exception ex)
                    {
                        responseStr = ex.ToString();
                        continue;
                    }
                    // An empty array still ends the loop, leaving the default entity in retEnt.
                    if (dataList.Count > 0)
                    {
                        foreach (Dictionary<string, Object> data in dataList)
                        {
                            // The same seven keys as in FindThemeMaster must be present in each
                            // record.
                            string theme_id = (string)data["theme_id"];
                            string pref_id = (string)data["pref_id"];
                            string theme_name = (string)data["theme_name"];
                            string theme_url = (string)data["theme_url"];
                            string check_error = (string)data["check_error"];
                            string regist_date = (string)data["regist_date"];
                            string update_date = (string)data["update_date"];

                            StringBuilder sb = new StringBuilder();
                            ThemeMasterEntity ent = new ThemeMasterEntity();

                            //theme_id
                            if (!string.IsNullOrEmpty(theme_id))
                            {
                                // "12a" fails the long parse, and the record is logged and
                                // skipped.
                                long num = 0;
                                if (long.TryParse(theme_id, out num))
                                    ent.ThemeID = num;
                                else
                                    sb.Append("theme_idエラー[" + theme_id + "]\r\n");
                            }
                            else
                                sb.Append("theme_idが空です\r\n");

                            //pref_id
                            ent.PrefID = pref_id;

                            //theme_name
                            ent.ThemeName = theme_name;

                            //theme_url
                            ent.ThemeUrl = theme_url;

                            //check_error
                            ent.CheckError = check_error;

                            //regist_date
                            if (!string.IsNullOrEmpty(regist_date))
                            {
                                // An empty regist_date is allowed; only a parse result is stored.
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(regist_date, out date))
                                    ent.RegistDate = date;
                                else
                                    sb.Append("regist_dateエラー[" + regist_date + "]\r\n");
                            }

                            //update_date
                            if (!string.IsNullOrEmpty(update_date))
                            {
                                // Same handling for update_date.
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(update_date, out date))
                                    ent.UpdateDate = date;
                                else
                                    sb.Append("update_dateエラー[" + update_date + "]\r\n");
                            }

                            //登録するデータにエラーがないかチェック
                            if (!string.IsNullOrEmpty(sb.ToString()))
                            {
                                // Uses the record's theme_id text in the message.
                                sb.Append("ThemeID[" + theme_id + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sb.ToString());
                            }
                            else
                            {
                                // The first valid record wins. Invalid records before it are
                                // logged, and records after it are never examined.
                                retEnt = ent;
                                // This break leaves only the foreach; the outer loop ends at the
                                // break after isSuccess is set.
                                break;
                            }
                        }
                    }
                    // Set even when no record was valid, so no retry follows.
                    isSuccess = true;
                    break;
                }
                // Only an empty reply reaches here and is retried.
                continue;
            }
            // Logs the request and the last reply after five failed attempts.
            if (!isSuccess)
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + jsonString + "\r\nResponse:\r\n" + responseStr);

            // The first valid entity, or the default entity created above.
            return retEnt;
        }

        /// <summary>
        /// テーママスター更新メソッド
        /// </summary>
        /// <param name="prmTheme"></param>
        public static void UpdateThemeMaster(ThemeMasterEntity prmTheme)
        {
            // Checked after the loop only for logging; the method returns nothing.
            bool isSuccess = false;
            string responseStr = "";
            string jsonString = "";
            // Incremented by hand on each failure path; the success path breaks before any
            // increment, so every other path must add one or the loop would not end.
            int retryCount = 0;

            // Five attempts at most: three failures and then "0" stop after the fourth attempt.
            while (retryCount < 5)
            {
                //jsonstringに変換
                DataContractJsonSerializer ms = new DataContractJsonSerializer(typeof(ThemeMasterEntity));
                // The MemoryStream receives the serializer's UTF-8 output and is disposed after it
                // is read.
                using (MemoryStream stream = new MemoryStream())
                {
                    // Serializes prmTheme with ThemeMasterEntity's data contract; this repeats on
                    // each attempt, though prmTheme is not changed here.
                    ms.WriteObject(stream, prmTheme);
                    // Decodes the stream bytes back into a string so they can be edited and
                    // wrapped below.
                    jsonString = Encoding.UTF8.GetString(stream.ToArray());
                }
                //DateTimeは空文字だとエラーになるので空文字ならnullを入れる
                jsonString = ConvertDateFormat(jsonString);
                // Wraps the object in the same envelope the other requests use, [{"json":{…}}].
                jsonString = "[{\"json\":" + jsonString + "}]";

                // Both the break and the continue below leave this using block, which disposes the
                // WebClient either way.
                using (WebClient wc = GetWebClient())
                {
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // The reply is not decrypted before the "0" comparison.
                        responseStr = wc.UploadString("http://api.example/blapi/table:m_theme/mode:update/", "json=" + EncryptJsonString(jsonString));
                    }
                    catch (Exception ex)
                    {
                        // The exception text is kept for the final log.
                        responseStr = ex.ToString();
                        // A thrown upload counts as one attempt.
                        retryCount++;
                        continue;
                    }

                    //結果が"0"以外はエラーのためリトライ
                    if (responseStr == "0")
                    {
                        // The break leaves the while loop, not only the using block.
                        isSuccess = true;
                        break;
                    }
                    // Any reply other than the exact text "0" counts as one failed attempt.
                    retryCount++;
                    continue;
                }
            }
            // Logs the serialized request and the last reply; callers get no failure signal.
            if (!isSuccess)
                Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + jsonString + "\r\nResponse:\r\n" + responseStr);
        }

        /// <summary>
        /// テーママスター挿入メソッド
        /// </summary>
        /// <param name="prmTheme"></param>
        public static void InsertThemeMaster(ThemeMasterEntity prmTheme)
        {
            // Used only to decide whether to log.
            bool isSuccess = false;
            string responseStr = "";
            string jsonString = "";
            // Same manual counting as UpdateThemeMaster: every failure path increments before
            // continue.
            int retryCount = 0;

            // Up to five attempts.
            while (retryCount < 5)
            {
                //jsonstringに変換
                DataContractJsonSerializer ms = new DataContractJsonSerializer(typeof(ThemeMasterEntity));
                // Serialization is the same as in UpdateThemeMaster.
                using (MemoryStream stream = new MemoryStream())
                {
                    // Serialized again on each attempt.
                    ms.WriteObject(stream, prmTheme);
                    // The UTF-8 bytes are turned back into a string.
                    jsonString = Encoding.UTF8.GetString(stream.ToArray());
                }

                //DateTimeは空文字だとエラーになるので空文字ならnullを入れる
                jsonString = ConvertDateFormat(jsonString);
                // Same [{"json":…}] envelope as the update request.
                jsonString = "[{\"json\":" + jsonString + "}]";
                
                // Disposed on every path out of the block.
                using (WebClient wc = GetWebClient())
                {
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Posts to the m_theme insert endpoint; a failed attempt sends the same
                        // insert again, up to five times.
                        responseStr = wc.UploadString("http://api.example/blapi/table:m_theme/mode:insert/", "json=" + EncryptJsonString(jsonString));
                    }
                    catch (Exception ex)
                    {
                        // The exception text is kept for the final log.
                        responseStr = ex.ToString();
                        // Counts the failed attempt.
                        retryCount++;
                        continue;
                    }

                    //結果が"0"以外はエラーのためリトライ
                    if (responseStr == "0")
                    {
                        // Success requires the exact body "0".
                        isSuccess = true;
                        break;
                    }
                    // Other replies count as a failed attempt.
                    retryCount++;
                    continue;
                }
            }
            // Logged once after the fifth failure; nothing is returned.
            if (!isSuccess)
                Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + jsonString + "\r\nResponse:\r\n" + responseStr);
        }

        /// <summary>
        /// テーママスター削除メソッド
        /// </summary>
        /// <param name="prmThemeId"></param>
        public static void DeleteThemeMaster(long prmThemeId)
        {
            // Checked only for the final log.
            bool isSuccess = false;
            string responseStr = "";
            string jsonString = "";
            // Counted by hand in each failure branch below.
            int retryCount = 0;

            // At most five delete requests.
            while (retryCount < 5)
            {
                // Example: prmThemeId 42 gives [{"json":{"theme_id":"42"}}].
                jsonString = "[{\"json\":{\"theme_id\":\"" + prmThemeId.ToString() + "\"}}]";

                // Disposed when either continue or break leaves the block.
                using (WebClient wc = GetWebClient())
                {
                    // Form content type for the json=… body.
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // The raw reply is compared without decryption.
                        responseStr = wc.UploadString("http://api.example/blapi/table:m_theme/mode:delete/", "json=" + EncryptJsonString(jsonString));
                    }
                    catch (Exception ex)
                    {
                        // The exception text is kept for the final log.
                        responseStr = ex.ToString();
                        // Counts the failed attempt.
                        retryCount++;
                        continue;
                    }

                    //結果が"0"以外はエラーのためリトライ
                    if (responseStr != "0")
                    {
                        // The condition is inverted here compared with the other methods, but the
                        // effect is the same: anything other than "0" is counted and retried.
                        retryCount++;
                        continue;
                    }
                    // Reached only for an exact "0" reply.
                    isSuccess = true;
                    break;
                }
            }
            // Logs the request and the last reply; the caller is not told of the failure.
            if (!isSuccess)
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + jsonString + "\r\nResponse:\r\n" + responseStr);
        }

        /// <summary>
        /// 店舗テーマ検索メソッド
        /// </summary>
        /// <param name="prmShopId"></param>
        /// <returns></returns>
        public static List<ShopThemeEntity> SelectShopTheme(long prmShopId)
        {
            // Set once a non-empty reply parses.
            bool isSuccess = false;
            string responseStr = "";
            string jsonString = "";
            // Empty after five failures.
            List<ShopThemeEntity> retList = new List<ShopThemeEntity>();
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                // Filters t_shop_theme by shop_id: 7 gives [{"json":{"shop_id":"7"}}].
                jsonString = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";
                using (WebClient wc = GetWebClient())
                {
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Same select-and-decrypt call as the other reads, against the
                        // t_shop_theme table.
                        responseStr = wc.UploadString("http://api.example/blapi/table:t_shop_theme/mode:select/", "json=" + EncryptJsonString(jsonString));
                        responseStr = DecryptJsonString(responseStr);
                    }
                    catch (Exception ex)
                    {
                        // The exception text is kept, and the next attempt runs.
                        responseStr = ex.ToString();
                        continue;
                    }
                }

                //jsonをListにコンバート
                if (responseStr != "")
                {
                    // Same dictionary-based parsing as the other select methods.
                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    List<Dictionary<string, Object>> dataList;
                    try
                    {
                        // An unparsable reply is retried.
                        dataList = ser.Deserialize<List<Dictionary<string, Object>>>(responseStr);
                    }
                    catch (Exception ex)
                    {
                        responseStr = ex.ToString();
                        continue;
                    }
                    // An empty array means success with no rows.
                    if (dataList.Count > 0)
                    {
                        foreach (Dictionary<string, Object> data in dataList)
                        {
                            // All five keys must be present in each record and hold a string or
                            // null.
                            string shop_id = (string)data["shop_id"];
                            string theme_id = (string)data["theme_id"];
                            string timerank_timer_exists = (string)data["timerank_timer_exists"];
                            string regist_date = (string)data["regist_date"];
                            string update_date = (string)data["update_date"];

                            // Any message here rejects the record.
                            StringBuilder sb = new StringBuilder();
                            // Unset fields keep the entity's defaults.
                            ShopThemeEntity ent = new ShopThemeEntity();

                            //shop_id
                            if (!string.IsNullOrEmpty(shop_id))
                            {
                                // shop_id must parse as a long; an empty value or text such as
                                // "7x" adds an error.
                                long num = 0;
                                if (long.TryParse(shop_id, out num))
                                    ent.ShopID = num;
                                else
                                    sb.Append("shop_idエラー[" + shop_id + "]\r\n");
                            }
                            else
                                sb.Append("shop_idが空です\r\n");

                            //theme_id
                            if (!string.IsNullOrEmpty(theme_id))
                            {
                                // theme_id has the same rule; a record with both IDs bad logs two
                                // messages in one entry.
                                long num = 0;
                                if (long.TryParse(theme_id, out num))
                                    ent.ThemeID = num;
                                else
                                    sb.Append("theme_idエラー[" + theme_id + "]\r\n");
                            }
                            else
                                sb.Append("theme_idが空です\r\n");

                            //timerank_timer_exists
                            ent.TimeRankTimerExists = timerank_timer_exists;

                            //regist_date
                            if (!string.IsNullOrEmpty(regist_date))
                            {
                                // An empty regist_date is allowed; only a parsed value is stored.
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(regist_date, out date))
                                    ent.RegistDate = date;
                                else
                                    sb.Append("regist_dateエラー[" + regist_date + "]\r\n");
                            }

                            //update_date
                            if (!string.IsNullOrEmpty(update_date))
                            {
                                // Same rule for update_date.
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(update_date, out date))
                                    ent.UpdateDate = date;
                                else
                                    sb.Append("update_dateエラー[" + update_date + "]\r\n");
                            }

                            //登録するデータにエラーがないかチェック
                            if (!string.IsNullOrEmpty(sb.ToString()))
                            {
                                // Names both raw ID texts so the dropped row can be found.
                                sb.Append("ShopID[" + shop_id + "]ThemeID[" + theme_id + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sb.ToString());
                            }
                            else
                                retList.Add(ent);

                        }
                    }
                    // Any parsed, non-empty reply ends the loop, even with every record rejected.
                    isSuccess = true;
                    break;
                }
                continue;
            }
            if (!isSuccess)
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + jsonString + "\r\nResponse:\r\n" + responseStr);

            return retList;
        }

        /// <summary>
        /// 店舗テーマ検索メソッド
        /// （引数：テーマID）
        /// </summary>
        /// <param name="prmThemeId"></param>
        /// <returns></returns>
        public static List<ShopThemeEntity> SelectShopThemeByThemeId(long prmThemeId)
        {
            // Set once a non-empty reply parses.
            bool isSuccess = false;
            string responseStr = "";
            string jsonString = "";
            // Empty after five failures.
            List<ShopThemeEntity> retList = new List<ShopThemeEntity>();
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                // Same endpoint as SelectShopTheme, filtered by theme_id instead of shop_id.
                jsonString = "[{\"json\":{\"theme_id\":\"" + prmThemeId.ToString() + "\"}}]";
                using (WebClient wc = GetWebClient())
                {
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Decryption failures are retried with the network errors.
                        responseStr = wc.UploadString("http://api.example/blapi/table:t_shop_theme/mode:select/", "json=" + EncryptJsonString(jsonString));
                        responseStr = DecryptJsonString(responseStr);
                    }
                    catch (Exception ex)
                    {
                        // The exception text is kept for the final log.
                        responseStr = ex.ToString();
                        continue;
                    }
                }

                //jsonをListにコンバート
                if (responseStr != "")
                {
                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    List<Dictionary<string, Object>> dataList;
                    try
                    {
                        // An unparsable reply is retried.
                        dataList = ser.Deserialize<List<Dictionary<string, Object>>>(responseStr);
                    }
                    catch (Exception ex)
                    {
                        responseStr = ex.ToString();
                        continue;
                    }
                    // An empty array ends the loop with no rows.
                    if (dataList.Count > 0)
                    {
                        foreach (Dictionary<string, Object> data in dataList)
                        {
                            // All five keys are required in each record.
                            string shop_id = (string)data["shop_id"];
                            string theme_id = (string)data["theme_id"];
                            string timerank_timer_exists = (string)data["timerank_timer_exists"];
                            string regist_date = (string)data["regist_date"];
                            string update_date = (string)data["update_date"];

                            StringBuilder sb = new StringBuilder();
                            ShopThemeEntity ent = new ShopThemeEntity();

                            //shop_id
                            if (!string.IsNullOrEmpty(shop_id))
                            {
                                // A shop_id that does not parse as a long rejects the record.
                                long num = 0;
                                if (long.TryParse(shop_id, out num))
                                    ent.ShopID = num;
                                else
                                    sb.Append("shop_idエラー[" + shop_id + "]\r\n");
                            }
                            else
                                sb.Append("shop_idが空です\r\n");

                            //theme_id
                            if (!string.IsNullOrEmpty(theme_id))
                            {
                                // theme_id must also parse as a long.
                                long num = 0;
                                if (long.TryParse(theme_id, out num))
                                    ent.ThemeID = num;
                                else
                                    sb.Append("theme_idエラー[" + theme_id + "]\r\n");
                            }
                            else
                                sb.Append("theme_idが空です\r\n");

                            //timerank_timer_exists
                            ent.TimeRankTimerExists = timerank_timer_exists;

                            //regist_date
                            if (!string.IsNullOrEmpty(regist_date))
                            {
                                // An empty regist_date passes; unparsable text rejects the record.
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(regist_date, out date))
                                    ent.RegistDate = date;
                                else
                                    sb.Append("regist_dateエラー[" + regist_date + "]\r\n");
                            }

                            //update_date
                            if (!string.IsNullOrEmpty(update_date))
                            {
                                // Same handling for update_date.
                                DateTime date = CommonDefine.NullDate;
                                if (DateTime.TryParse(update_date, out date))
                                    ent.UpdateDate = date;
                                else
                                    sb.Append("update_dateエラー[" + update_date + "]\r\n");
                            }

                            //登録するデータにエラーがないかチェック
                            if (!string.IsNullOrEmpty(sb.ToString()))
                            {
                                // Both raw ID texts identify the dropped row in the log.
                                sb.Append("ShopID[" + shop_id + "]ThemeID[" + theme_id + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sb.ToString());
                            }
                            else
                                retList.Add(ent);

                        }
                    }
                    // Success means a non-empty, parsable reply, whatever the records held.
                    isSuccess = true;
                    break;
                }
                // Only an empty reply reaches here, and it is retried.
                continue;
            }
            // Logs the request and the last reply after five failures.
            if (!isSuccess)
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + jsonString + "\r\nResponse:\r\n" + responseStr);

            // Valid shop-theme rows for the theme, or an empty list.
            return retList;
        }
    }
 }
