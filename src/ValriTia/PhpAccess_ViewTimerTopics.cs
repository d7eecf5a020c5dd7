/*
 * Reads view-timer rows and topic rows from a remote HTTP API and writes topic rows back, each
 * method posting a form field named json to a table/mode endpoint through a WebClient from
 * GetWebClient. Parameterised requests pass their JSON through EncryptJsonString, and read replies
 * go through DecryptJsonString and JavaScriptSerializer into a list of string-keyed dictionaries.
 * Those dictionaries are checked column by column into ViewTimerEntity or TopicsEntity objects.
 * Every method makes at most five attempts, and its failure log is written only after all attempts
 * are spent. Rows that fail their checks are logged and dropped one at a time, so a returned list
 * can be shorter than the server's reply.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Media;

namespace ValriTia
{
    public static partial class PhpAccess
    {
        #region ------------------------------------------------<ViewTimer>
        /// <summary>
        /// Gets all view timer rows
        /// </summary>
        /// <returns></returns>
        public static List<ViewTimerEntity> FindViewTimer()
        {
            // Stays false until one attempt's reply parses as JSON; it alone decides whether the
            // final failure log is written, since row-level rejections do not clear it.
            bool isGetOK = false;
            string resultData = "";
            List<ViewTimerEntity> resultEntity = new List<ViewTimerEntity>();

            // Up to five attempts (count 0 through 4); an attempt is repeated after a transport
            // exception, an empty decrypted reply or a reply that does not parse.
            for (int count = 0; count < 5; count++)
            {
                // A fresh client is taken on each attempt, because the one from the previous
                // attempt was disposed in its finally block.
                WebClient wc = GetWebClient();

                try
                {
                    // The find request sends the json field with nothing after the equals sign and
                    // no encryption, so the server gets no filter.
                    resultData = wc.UploadString("http://cp.shopapi.example/blapi/table:v_timer/mode:find/", "json=");

                    // The reply is decrypted before anything else reads it; an empty result here
                    // is treated below as no answer and causes another attempt.
                    resultData = DecryptJsonString(resultData);
                }
                catch (Exception e)
                {
                    // The exception text is kept so that, if this turns out to be the last
                    // attempt, it becomes the body of the failure log.
                    resultData = e.ToString();

                    continue;
                }
                finally
                {
                    // Runs before the continue above takes effect, so each attempt's client is
                    // disposed before the next one is created.
                    if (wc != null) { wc.Dispose(); wc = null; }
                }

                // An empty reply skips the whole block and falls through to the next attempt; if
                // the last attempt ends here, the failure log body is empty.
                if (resultData != "")
                {
                    System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    List<Dictionary<string, object>> resultJson;
                    try
                    {
                        // The reply must be a JSON array of objects; anything else throws and is
                        // retried like a transport error.
                        resultJson = serializer.Deserialize<List<Dictionary<string, object>>>(resultData);
                    }
                    catch (Exception e)
                    {
                        // A parse error replaces the reply text with the exception text, so the
                        // final log shows the parse failure rather than the raw reply.
                        resultData = e.ToString();
                        continue;
                    }
                    // An empty array adds no rows but still counts as success below, so an empty
                    // return list can mean no rows, all rows rejected, or total failure.
                    if (resultJson.Count > 0)
                    {
                        foreach (var row in resultJson)
                        {
                            // Each column is read by key and cast to string; a JSON null becomes a
                            // null string, which the IsNullOrEmpty checks below treat the same as
                            // an empty value.
                            string col_shop_id = (string)row["shop_id"];
                            string col_time = (string)row["time"];
                            string col_content_id = (string)row["content_id"];
                            string col_sub_content_id = (string)row["sub_content_id"];
                            string col_template_id = (string)row["template_id"];
                            string col_shop_name = (string)row["shop_name"];
                            string col_login_id = (string)row["login_id"];
                            string col_login_password = (string)row["login_password"];
                            string col_login_id_tabelog = (string)row["login_id_tabelog"];
                            string col_login_password_tabelog = (string)row["login_password_tabelog"];
                            string col_login_id_hotpepper = (string)row["login_id_hotpepper"];
                            string col_login_password_hotpepper = (string)row["login_password_hotpepper"];
                            string col_login_id_hitosara = (string)row["login_id_hitosara"];
                            string col_login_password_hitosara = (string)row["login_password_hitosara"];
                            string col_server_id = (string)row["server_id"];
                            string col_kuuseki_id = (string)row["kuuseki_id"];
                            string col_youbi_id = (string)row["youbi_id"];

                            // Collects every problem found in this row so they are logged
                            // together, instead of stopping at the first bad column.
                            var sbErrors = new StringBuilder();

                            ViewTimerEntity entity = new ViewTimerEntity();

                            // shop_id is required: empty or null rejects the row, and so does text
                            // that long.TryParse refuses; "00123" becomes 123, while "12a" logs
                            // shop_idエラー[12a].
                            if (!string.IsNullOrEmpty(col_shop_id))
                            {
                                long shop_id = 0;
                                if (long.TryParse(col_shop_id, out shop_id))
                                {
                                    entity.ShopID = shop_id;
                                }
                                else
                                {
                                    sbErrors.Append("shop_idエラー[" + col_shop_id + "]\r\n");
                                }
                            }
                            else
                            {
                                sbErrors.Append("shop_idが空です\r\n");
                            }

                            // time is copied as received, with no check, so an empty or null value
                            // still produces a kept row.
                            entity.Time = col_time;

                            // content_id is required but stays a string; only emptiness is
                            // checked, not its form.
                            if (!string.IsNullOrEmpty(col_content_id))
                            {
                                entity.ContentID = col_content_id;
                            }
                            else
                            {
                                sbErrors.Append("content_idが空です\r\n");
                            }

                            // sub_content_id is optional here and copied unchecked.
                            entity.SubContentID = col_sub_content_id;

                            // template_id is optional: empty leaves TemplateID at the entity's
                            // default with no error, while text int.TryParse refuses, such as
                            // "3.5", rejects the row.
                            if (!string.IsNullOrEmpty(col_template_id))
                            {
                                int template_id = 0;
                                if (int.TryParse(col_template_id, out template_id))
                                {
                                    entity.TemplateID = template_id;
                                }
                                else
                                {
                                    sbErrors.Append("template_idエラー[" + col_template_id + "]\r\n");
                                }
                            }

                            entity.ShopName = col_shop_name;

                            // The login columns are copied as received, with no check; any of them
                            // may be null if the JSON value was null.
                            entity.LoginID = col_login_id;
                            entity.LoginPassword = col_login_password;
                            entity.LoginIDTabelog = col_login_id_tabelog;
                            entity.LoginPasswordTabelog = col_login_password_tabelog;
                            entity.LoginIDHotpepper = col_login_id_hotpepper;
                            entity.LoginPasswordHotpepper = col_login_password_hotpepper;
                            entity.LoginIDHitosara = col_login_id_hitosara;
                            entity.LoginPasswordHitosara = col_login_password_hitosara;

                            // server_id follows the same rule as template_id: empty is allowed and
                            // leaves the default, non-numeric text rejects the row.
                            if (!string.IsNullOrEmpty(col_server_id))
                            {
                                int server_id = 0;
                                if (int.TryParse(col_server_id, out server_id))
                                {
                                    entity.ServerID = server_id;
                                }
                                else
                                {
                                    sbErrors.Append("server_idエラー[" + col_server_id + "]\r\n");
                                }
                            }

                            // kuuseki_id and youbi_id are copied unchecked here, unlike
                            // SelectViewTimer, which requires a youbi id.
                            entity.KuusekiId = col_kuuseki_id;
                            entity.YoubiID = col_youbi_id;

                            // Any collected message rejects the row; this continue belongs to the
                            // foreach, so it skips just this row and does not start a new attempt.
                            if (!string.IsNullOrEmpty(sbErrors.ToString()))
                            {
                                Log.Output(Log.LogKindError, "データエラー", sbErrors.ToString());

                                continue;
                            }

                            resultEntity.Add(entity);
                        }
                    }

                    // Reached once the reply has parsed, however many rows were kept or rejected;
                    // the break ends the retry loop.
                    isGetOK = true;

                    break;
                }
            }

            // Written only when no attempt produced parseable JSON; resultData then holds the last
            // exception text or the last empty reply.
            if (!isGetOK)
            {
                Log.Output(Log.LogKindError, "全件取得失敗", resultData);
            }

            // Never null: on total failure the caller gets the empty list created at the start.
            return resultEntity;
        }

        /// <summary>
        /// Selects view-timer rows by time, server id and youbi id, with the same retry and row
        /// checks as FindViewTimer, except that server_id and youbi_id on each entity come from the
        /// arguments rather than from the reply.
        /// </summary>
        public static List<ViewTimerEntity> SelectViewTimer(string prmTime, string prmServerId, string prmYoubiId)
        {
            bool isGetOK = false;
            string resultData = "";
            string json = "";
            List<ViewTimerEntity> resultEntity = new List<ViewTimerEntity>();

            // The request JSON is rebuilt on every attempt with the same content; it lives outside
            // the loop so the failure log can show what was sent.
            for (int count = 0; count < 5; count++)
            {
                // Built by plain concatenation, so the arguments are inserted as they are; with
                // server "3" and youbi "2" the body is
                // [{"json":{"time":…,"server_id":"3","youbi_id":"2"}}].
                json = "[{\"json\":{\"time\":\"" + prmTime + "\",\"server_id\":\"" + prmServerId + "\",\"youbi_id\":\"" + prmYoubiId + "\"}}]";

                WebClient wc = GetWebClient();
                // The parameterised requests set this content type on the client explicitly; the
                // find requests in this file do not.
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                try
                {
                    // The whole JSON is encrypted and sent as the single json form field; the
                    // reply is decrypted before it is parsed.
                    resultData = wc.UploadString("http://cp.shopapi.example/blapi/table:v_timer/mode:select/", "json=" + EncryptJsonString(json));

                    resultData = DecryptJsonString(resultData);
                }
                catch (Exception e)
                {
                    resultData = e.ToString();

                    continue;
                }
                finally
                {
                    if (wc != null) { wc.Dispose(); wc = null; }
                }

                // From here the flow matches FindViewTimer: an empty reply means another attempt,
                // a parse error means another attempt, and a parsed reply ends the loop.
                if (resultData != "")
                {
                    System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    List<Dictionary<string, object>> resultJson;
                    try
                    {
                        resultJson = serializer.Deserialize<List<Dictionary<string, object>>>(resultData);
                    }
                    catch (Exception e)
                    {
                        resultData = e.ToString();
                        continue;
                    }
                    if (resultJson.Count > 0)
                    {
                        foreach (var row in resultJson)
                        {
                            string col_shop_id = (string)row["shop_id"];
                            string col_time = (string)row["time"];
                            string col_content_id = (string)row["content_id"];
                            string col_sub_content_id = (string)row["sub_content_id"];
                            string col_template_id = (string)row["template_id"];
                            string col_shop_name = (string)row["shop_name"];
                            string col_login_id = (string)row["login_id"];
                            string col_login_password = (string)row["login_password"];
                            string col_login_id_tabelog = (string)row["login_id_tabelog"];
                            string col_login_password_tabelog = (string)row["login_password_tabelog"];
                            string col_login_id_hotpepper = (string)row["login_id_hotpepper"];
                            string col_login_password_hotpepper = (string)row["login_password_hotpepper"];
                            string col_login_id_hitosara = (string)row["login_id_hitosara"];
                            string col_login_password_hitosara = (string)row["login_password_hitosara"];
                            // The server id comes from the argument, so every row gets the same
                            // value and the same check below: a non-numeric prmServerId such as
                            // "x" rejects every row and the call returns an empty list while still
                            // counting as success.
                            string col_server_id = prmServerId;
                            string col_kuuseki_id = (string)row["kuuseki_id"];
                            // The youbi id also comes from the argument, so every returned row
                            // carries the value the caller asked for.
                            string col_youbi_id = prmYoubiId;

                            var sbErrors = new StringBuilder();

                            ViewTimerEntity entity = new ViewTimerEntity();

                            if (!string.IsNullOrEmpty(col_shop_id))
                            {
                                long shop_id = 0;
                                if (long.TryParse(col_shop_id, out shop_id))
                                {
                                    entity.ShopID = shop_id;
                                }
                                else
                                {
                                    sbErrors.Append("shop_idエラー[" + col_shop_id + "]\r\n");
                                }
                            }
                            else
                            {
                                sbErrors.Append("shop_idが空です\r\n");
                            }

                            entity.Time = col_time;

                            if (!string.IsNullOrEmpty(col_content_id))
                            {
                                entity.ContentID = col_content_id;
                            }
                            else
                            {
                                sbErrors.Append("content_idが空です\r\n");
                            }

                            entity.SubContentID = col_sub_content_id;

                            if (!string.IsNullOrEmpty(col_template_id))
                            {
                                int template_id = 0;
                                if (int.TryParse(col_template_id, out template_id))
                                {
                                    entity.TemplateID = template_id;
                                }
                                else
                                {
                                    sbErrors.Append("template_idエラー[" + col_template_id + "]\r\n");
                                }
                            }

                            entity.ShopName = col_shop_name;

                            entity.LoginID = col_login_id;
                            entity.LoginPassword = col_login_password;
                            entity.LoginIDTabelog = col_login_id_tabelog;
                            entity.LoginPasswordTabelog = col_login_password_tabelog;
                            entity.LoginIDHotpepper = col_login_id_hotpepper;
                            entity.LoginPasswordHotpepper = col_login_password_hotpepper;
                            entity.LoginIDHitosara = col_login_id_hitosara;
                            entity.LoginPasswordHitosara = col_login_password_hitosara;

                            // An empty prmServerId leaves ServerID at its default on every entity
                            // without any error.
                            if (!string.IsNullOrEmpty(col_server_id))
                            {
                                int server_id = 0;
                                if (int.TryParse(col_server_id, out server_id))
                                {
                                    entity.ServerID = server_id;
                                }
                                else
                                {
                                    sbErrors.Append("server_idエラー[" + col_server_id + "]\r\n");
                                }
                            }

                            entity.KuusekiId = col_kuuseki_id;

                            // Unlike FindViewTimer, the youbi id is required here; an empty
                            // prmYoubiId rejects every row and the log shows empty brackets.
                            if (!string.IsNullOrEmpty(col_youbi_id))
                            {
                                entity.YoubiID = col_youbi_id;
                            }
                            else
                            {
                                sbErrors.Append("youbiIdエラー[" + col_youbi_id + "]\r\n");
                            }

                            // Rejected rows are logged one by one and skipped; the retry loop is
                            // not affected.
                            if (!string.IsNullOrEmpty(sbErrors.ToString()))
                            {
                                Log.Output(Log.LogKindError, "データエラー", sbErrors.ToString());

                                continue;
                            }

                            resultEntity.Add(entity);
                        }
                    }

                    // Marks success once the reply parsed, even if every row was rejected by the
                    // argument checks above.
                    isGetOK = true;

                    break;
                }
            }

            // The failure log carries both the request JSON and the last reply or exception text,
            // so the sent parameters can be compared with the answer.
            if (!isGetOK)
            {
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + resultData);
            }

            // Returns the kept rows, or an empty list after total failure; never null.
            return resultEntity;
        }
        #endregion

        #region ------------------------------------------------<Topics>
        /// <summary>
        /// Gets all topics
        /// </summary>
        /// <returns></returns>
        public static List<TopicsEntity> FindTopics()
        {
            bool isGetOK = false;
            string resultData = "";
            List<TopicsEntity> resultEntity = new List<TopicsEntity>();

            // Same five-attempt pattern as the view-timer methods; only the endpoint table and the
            // row checks differ.
            for (int count = 0; count < 5; count++)
            {
                WebClient wc = GetWebClient();

                try
                {
                    // Like FindViewTimer, the find request sends an empty, unencrypted json field.
                    resultData = wc.UploadString("http://cp.shopapi.example/blapi/table:t_topics/mode:find/", "json=");

                    resultData = DecryptJsonString(resultData);
                }
                catch (Exception e)
                {
                    resultData = e.ToString();

                    continue;
                }
                finally
                {
                    if (wc != null) { wc.Dispose(); wc = null; }
                }

                if (resultData != "")
                {
                    System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    List<Dictionary<string, object>> resultJson;
                    try
                    {
                        resultJson = serializer.Deserialize<List<Dictionary<string, object>>>(resultData);
                    }
                    catch (Exception e)
                    {
                        resultData = e.ToString();
                        continue;
                    }
                    if (resultJson.Count > 0)
                    {
                        foreach (var row in resultJson)
                        {
                            // Each row must carry all eight keys shown here; every value is read
                            // as a string before the checks below.
                            string col_shop_id = (string)row["shop_id"];
                            string col_sub_content_id = (string)row["sub_content_id"];
                            string col_template_id = (string)row["template_id"];
                            string col_template_name = (string)row["template_name"];
                            string col_topics = (string)row["topics"];
                            string col_term_id = (string)row["term_id"];
                            string col_regist_date = (string)row["regist_date"];
                            string col_update_date = (string)row["update_date"];

                            var sbErrors = new StringBuilder();

                            TopicsEntity entity = new TopicsEntity();
                            
                            // shop_id is required and must parse as a long, as in the view-timer
                            // rows.
                            if (!string.IsNullOrEmpty(col_shop_id))
                            {
                                long shop_id = 0;
                                if (long.TryParse(col_shop_id, out shop_id))
                                {
                                    entity.ShopID = shop_id;
                                }
                                else
                                {
                                    sbErrors.Append("shop_idエラー[" + col_shop_id + "]\r\n");
                                }
                            }
                            else
                            {
                                sbErrors.Append("shop_idが空です\r\n");
                            }

                            // sub_content_id is required for topics, unlike view-timer rows where
                            // it is optional.
                            if (!string.IsNullOrEmpty(col_sub_content_id))
                            {
                                entity.SubContentID = col_sub_content_id;
                            }
                            else
                            {
                                sbErrors.Append("sub_content_idが空です\r\n");
                            }
                            
                            // template_id is required here: empty is an error as well as
                            // non-numeric text, so a topic row always ends up with a parsed
                            // TemplateID.
                            if (!string.IsNullOrEmpty(col_template_id))
                            {
                                int template_id = 0;
                                if (int.TryParse(col_template_id, out template_id))
                                {
                                    entity.TemplateID = template_id;
                                }
                                else
                                {
                                    sbErrors.Append("template_idエラー[" + col_template_id + "]\r\n");
                                }
                            }
                            else
                            {
                                sbErrors.Append("template_idが空です\r\n");
                            }

                            entity.TemplateName = col_template_name;
                            // The topic text is HTML-decoded before it is stored, so "&lt;b&gt;"
                            // in the reply becomes "<b>" in TopicsContent; template name and term
                            // id are kept as received.
                            entity.TopicsContent = System.Web.HttpUtility.HtmlDecode(col_topics);
                            entity.TermID = col_term_id;

                            // Dates are optional: empty leaves RegistDate at the entity's default,
                            // while text DateTime.TryParse refuses under the current culture
                            // rejects the row.
                            if (!string.IsNullOrEmpty(col_regist_date))
                            {
                                DateTime regist_date = CommonDefine.NullDate;
                                if (DateTime.TryParse(col_regist_date, out regist_date))
                                {
                                    entity.RegistDate = regist_date;
                                }
                                else
                                {
                                    sbErrors.Append("regist_dateエラー[" + col_regist_date + "]\r\n");
                                }
                            }

                            // update_date follows the same rule as regist_date.
                            if (!string.IsNullOrEmpty(col_update_date))
                            {
                                DateTime update_date = CommonDefine.NullDate;
                                if (DateTime.TryParse(col_update_date, out update_date))
                                {
                                    entity.UpdateDate = update_date;
                                }
                                else
                                {
                                    sbErrors.Append("update_dateエラー[" + col_update_date + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(sbErrors.ToString()))
                            {
                                // Appended only to rejected rows, so the log names the key triple
                                // of the row being dropped along with every column problem found
                                // in it.
                                sbErrors.Append("ShopID[" + col_shop_id + "]SubContentID[" + col_sub_content_id + "]TemplateID[" + col_template_id + "]データをスキップします");
                                
                                Log.Output(Log.LogKindError, "データエラー", sbErrors.ToString());

                                continue;
                            }

                            resultEntity.Add(entity);
                        }
                    }

                    // Success is set once the reply parsed, whatever the number of rows kept.
                    isGetOK = true;

                    break;
                }
            }

            // Same failure rule as FindViewTimer: logged only after five attempts without a
            // parseable reply.
            if (!isGetOK)
            {
                Log.Output(Log.LogKindError, "全件取得失敗", resultData);
            }

            // Never null; an empty list after total failure.
            return resultEntity;
        }

        /// <summary>
        /// Gets the topics of a shop
        /// </summary>
        /// <returns></returns>
        public static List<TopicsEntity> SelectTopics(long prmShopId)
        {
            bool isGetOK = false;
            string resultData = "";
            string json = "";
            List<TopicsEntity> resultEntity = new List<TopicsEntity>();

            for (int count = 0; count < 5; count++)
            {
                // Only the shop id is sent as a filter; for a shop id of 42 the body is
                // [{"json":{"shop_id":"42"}}] before encryption.
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId + "\"}}]";
                
                WebClient wc = GetWebClient();
                // Set on each new client, as in the other parameterised requests.
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                try
                {
                    // Same endpoint as the three-key overload below; the two differ only in which
                    // keys the JSON carries and how many rows they return.
                    resultData = wc.UploadString("http://cp.shopapi.example/blapi/table:t_topics/mode:select/", "json=" + EncryptJsonString(json));

                    resultData = DecryptJsonString(resultData);
                }
                catch (Exception e)
                {
                    resultData = e.ToString();

                    continue;
                }
                finally
                {
                    if (wc != null) { wc.Dispose(); wc = null; }
                }

                // An empty decrypted reply skips parsing and leads to another attempt.
                if (resultData != "")
                {
                    System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    List<Dictionary<string, object>> resultJson;
                    try
                    {
                        resultJson = serializer.Deserialize<List<Dictionary<string, object>>>(resultData);
                    }
                    catch (Exception e)
                    {
                        resultData = e.ToString();
                        continue;
                    }
                    if (resultJson.Count > 0)
                    {
                        foreach (var row in resultJson)
                        {
                            string col_shop_id = (string)row["shop_id"];
                            string col_sub_content_id = (string)row["sub_content_id"];
                            string col_template_id = (string)row["template_id"];
                            string col_template_name = (string)row["template_name"];
                            string col_topics = (string)row["topics"];
                            string col_term_id = (string)row["term_id"];
                            string col_regist_date = (string)row["regist_date"];
                            string col_update_date = (string)row["update_date"];

                            var sbErrors = new StringBuilder();

                            TopicsEntity entity = new TopicsEntity();

                            if (!string.IsNullOrEmpty(col_shop_id))
                            {
                                long shop_id = 0;
                                if (long.TryParse(col_shop_id, out shop_id))
                                {
                                    entity.ShopID = shop_id;
                                }
                                else
                                {
                                    sbErrors.Append("shop_idエラー[" + col_shop_id + "]\r\n");
                                }
                            }
                            else
                            {
                                sbErrors.Append("shop_idが空です\r\n");
                            }

                            // The row checks here are the same as in FindTopics, so rows the find
                            // call rejects are rejected here too.
                            if (!string.IsNullOrEmpty(col_sub_content_id))
                            {
                                entity.SubContentID = col_sub_content_id;
                            }
                            else
                            {
                                sbErrors.Append("sub_content_idが空です\r\n");
                            }

                            if (!string.IsNullOrEmpty(col_template_id))
                            {
                                int template_id = 0;
                                if (int.TryParse(col_template_id, out template_id))
                                {
                                    entity.TemplateID = template_id;
                                }
                                else
                                {
                                    sbErrors.Append("template_idエラー[" + col_template_id + "]\r\n");
                                }
                            }
                            else
                            {
                                sbErrors.Append("template_idが空です\r\n");
                            }

                            entity.TemplateName = col_template_name;
                            // The topic text is HTML-decoded here too, so callers of either method
                            // get the same form of text.
                            entity.TopicsContent = System.Web.HttpUtility.HtmlDecode(col_topics);
                            entity.TermID = col_term_id;

                            if (!string.IsNullOrEmpty(col_regist_date))
                            {
                                DateTime regist_date = CommonDefine.NullDate;
                                if (DateTime.TryParse(col_regist_date, out regist_date))
                                {
                                    entity.RegistDate = regist_date;
                                }
                                else
                                {
                                    sbErrors.Append("regist_dateエラー[" + col_regist_date + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(col_update_date))
                            {
                                DateTime update_date = CommonDefine.NullDate;
                                if (DateTime.TryParse(col_update_date, out update_date))
                                {
                                    entity.UpdateDate = update_date;
                                }
                                else
                                {
                                    sbErrors.Append("update_dateエラー[" + col_update_date + "]\r\n");
                                }
                            }

                            // A rejected row is logged with its keys and skipped; the other rows
                            // of the same reply are still kept.
                            if (!string.IsNullOrEmpty(sbErrors.ToString()))
                            {
                                sbErrors.Append("ShopID[" + col_shop_id + "]SubContentID[" + col_sub_content_id + "]TemplateID[" + col_template_id + "]データをスキップします");

                                Log.Output(Log.LogKindError, "データエラー", sbErrors.ToString());

                                continue;
                            }

                            resultEntity.Add(entity);
                        }
                    }

                    // Reached once the reply parsed; the break stops further attempts.
                    isGetOK = true;

                    break;
                }
            }

            if (!isGetOK)
            {
                // The failure log includes the request JSON, which shows the shop id that was
                // asked for.
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + resultData);
            }

            // Returns the kept rows for the shop, or an empty list; never null.
            return resultEntity;
        }

        /// <summary>
        /// Looks up one topic by shop id, sub content id and template id, returning the first row
        /// of the reply that passes every check.
        /// </summary>
        public static TopicsEntity SelectTopics(long prmShopId, string prmSubContentId, int prmTemplateId)
        {
            bool isGetOK = false;
            string resultData = "";
            string json = "";
            // Starts as an empty TopicsEntity and is returned unchanged when no row passes or
            // every attempt fails, so the result is never null and callers must check its fields
            // to tell a found row from none.
            TopicsEntity resultEntity = new TopicsEntity();

            for (int count = 0; count < 5; count++)
            {
                // All three keys go into the request as strings; with 42, "a" and 7 the body is
                // [{"json":{"shop_id":"42","sub_content_id":"a","template_id":"7"}}].
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId + "\",\"sub_content_id\":\"" + prmSubContentId + "\",\"template_id\":\"" + prmTemplateId + "\"}}]";

                WebClient wc = GetWebClient();
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                try
                {
                    resultData = wc.UploadString("http://cp.shopapi.example/blapi/table:t_topics/mode:select/", "json=" + EncryptJsonString(json));

                    resultData = DecryptJsonString(resultData);
                }
                catch (Exception e)
                {
                    resultData = e.ToString();

                    continue;
                }
                finally
                {
                    if (wc != null) { wc.Dispose(); wc = null; }
                }

                if (resultData != "")
                {
                    System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    List<Dictionary<string, object>> resultJson;
                    try
                    {
                        resultJson = serializer.Deserialize<List<Dictionary<string, object>>>(resultData);
                    }
                    catch (Exception e)
                    {
                        resultData = e.ToString();
                        continue;
                    }
                    if (resultJson.Count > 0)
                    {
                        // Rows are checked in reply order; rejected rows before the first good one
                        // are logged and passed over.
                        foreach (var row in resultJson)
                        {
                            string col_shop_id = (string)row["shop_id"];
                            string col_sub_content_id = (string)row["sub_content_id"];
                            string col_template_id = (string)row["template_id"];
                            string col_template_name = (string)row["template_name"];
                            string col_topics = (string)row["topics"];
                            string col_term_id = (string)row["term_id"];
                            string col_regist_date = (string)row["regist_date"];
                            string col_update_date = (string)row["update_date"];

                            var sbErrors = new StringBuilder();

                            TopicsEntity entity = new TopicsEntity();

                            if (!string.IsNullOrEmpty(col_shop_id))
                            {
                                long shop_id = 0;
                                if (long.TryParse(col_shop_id, out shop_id))
                                {
                                    entity.ShopID = shop_id;
                                }
                                else
                                {
                                    sbErrors.Append("shop_idエラー[" + col_shop_id + "]\r\n");
                                }
                            }
                            else
                            {
                                sbErrors.Append("shop_idが空です\r\n");
                            }

                            if (!string.IsNullOrEmpty(col_sub_content_id))
                            {
                                entity.SubContentID = col_sub_content_id;
                            }
                            else
                            {
                                sbErrors.Append("sub_content_idが空です\r\n");
                            }

                            if (!string.IsNullOrEmpty(col_template_id))
                            {
                                int template_id = 0;
                                if (int.TryParse(col_template_id, out template_id))
                                {
                                    entity.TemplateID = template_id;
                                }
                                else
                                {
                                    sbErrors.Append("template_idエラー[" + col_template_id + "]\r\n");
                                }
                            }
                            else
                            {
                                sbErrors.Append("template_idが空です\r\n");
                            }

                            entity.TemplateName = col_template_name;
                            entity.TopicsContent = System.Web.HttpUtility.HtmlDecode(col_topics);
                            entity.TermID = col_term_id;

                            if (!string.IsNullOrEmpty(col_regist_date))
                            {
                                DateTime regist_date = CommonDefine.NullDate;
                                if (DateTime.TryParse(col_regist_date, out regist_date))
                                {
                                    entity.RegistDate = regist_date;
                                }
                                else
                                {
                                    sbErrors.Append("regist_dateエラー[" + col_regist_date + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(col_update_date))
                            {
                                DateTime update_date = CommonDefine.NullDate;
                                if (DateTime.TryParse(col_update_date, out update_date))
                                {
                                    entity.UpdateDate = update_date;
                                }
                                else
                                {
                                    sbErrors.Append("update_dateエラー[" + col_update_date + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(sbErrors.ToString()))
                            {
                                sbErrors.Append("ShopID[" + col_shop_id + "]SubContentID[" + col_sub_content_id + "]TemplateID[" + col_template_id + "]データをスキップします");

                                Log.Output(Log.LogKindError, "データエラー", sbErrors.ToString());

                                continue;
                            }

                            // The first row that passes every check becomes the result; later rows
                            // in the reply are not looked at.
                            resultEntity = entity;

                            // This break leaves only the foreach; the retry loop is ended by the
                            // break after isGetOK below.
                            break;
                        }
                    }

                    // Success is set even when every row was rejected, in which case the empty
                    // entity from the start is returned.
                    isGetOK = true;

                    break;
                }
            }

            if (!isGetOK)
            {
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + resultData);
            }

            // Returns the matched entity or the empty one; a missing row and a failed request look
            // the same to the caller, apart from the error log.
            return resultEntity;
        }

        /// <summary>
        /// Sends the whole entity as a new topic row; nothing is returned, so a failed insert shows
        /// only in the error log.
        /// </summary>
        public static void InsertTopics(TopicsEntity prmTopics)
        {
            // Becomes true only when the server's reply is exactly "0".
            bool isPostOK = false;
            string resultData = "";
            string json = "";

            for (int count = 0; count < 5; count++)
            {
                // The entity is serialized again on each attempt; the output is the same each
                // time, since the entity is not changed in the loop.
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(TopicsEntity));
                using (MemoryStream ms = new MemoryStream())
                {
                    serializer.WriteObject(ms, prmTopics);
                    // The serializer writes UTF-8 bytes, which are turned back into a string so
                    // they can be wrapped and encrypted.
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }

                // The serialized text goes through ConvertDateFormat before wrapping, so the date
                // fields are sent in the form that helper leaves them.
                json = ConvertDateFormat(json);
                // Wrapped in the same array-with-json envelope that the select requests use.
                json = "[{\"json\":" + json + "}]";

                WebClient wc = GetWebClient();
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                try
                {
                    // The reply to a write is not decrypted; its raw text is compared directly
                    // below.
                    resultData = wc.UploadString("http://cp.shopapi.example/blapi/table:t_topics/mode:insert/", "json=" + EncryptJsonString(json));
                }
                catch (Exception e)
                {
                    // A transport exception counts as a failed attempt, and the same payload is
                    // posted again on the next one.
                    resultData = e.ToString();

                    continue;
                }
                finally
                {
                    if (wc != null) { wc.Dispose(); wc = null; }
                }

                // Only the exact reply "0" counts as success; any other text, including an empty
                // reply, leads to the same payload being posted again, up to five times in all.
                if (resultData == "0")
                {
                    isPostOK = true;
                    break;
                }
            }

            if (!isPostOK)
            {
                // Logs the sent JSON and the last reply or exception text once all five attempts
                // have failed.
                Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + resultData);
            }
        }

        /// <summary>
        /// Writes the entity over an existing topic row; like InsertTopics it returns nothing and
        /// reports failure only through the log.
        /// </summary>
        public static void UpdateTopics(TopicsEntity prmTopics)
        {
            bool isPostOK = false;
            string resultData = "";
            string json = "";

            for (int count = 0; count < 5; count++)
            {
                // Serialized on each attempt, as in InsertTopics.
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(TopicsEntity));
                using (MemoryStream ms = new MemoryStream())
                {
                    serializer.WriteObject(ms, prmTopics);
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }

                json = ConvertDateFormat(json);
                // The key object is built from the entity's own ShopID, SubContentID and
                // TemplateID, so those three values pick the target row and also appear in the
                // json body; with 42, "a" and 7 the key is
                // {"shop_id":"42","sub_content_id":"a","template_id":"7"}.
                json = "[{\"key\":{\"shop_id\":\"" + prmTopics.ShopID + "\",\"sub_content_id\":\"" + prmTopics.SubContentID + "\",\"template_id\":\"" + prmTopics.TemplateID + "\"},\"json\":" + json + "}]";

                WebClient wc = GetWebClient();
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                try
                {
                    // Sent to the update endpoint; the reply is compared raw, without decryption.
                    resultData = wc.UploadString("http://cp.shopapi.example/blapi/table:t_topics/mode:update/", "json=" + EncryptJsonString(json));
                }
                catch (Exception e)
                {
                    resultData = e.ToString();

                    continue;
                }
                finally
                {
                    if (wc != null) { wc.Dispose(); wc = null; }
                }

                // Same success rule as InsertTopics: only the exact reply "0" stops the retries.
                if (resultData == "0")
                {
                    isPostOK = true;
                    break;
                }
            }

            if (!isPostOK)
            {
                // Logged only after five attempts without a "0" reply, with the full request JSON
                // including the key object.
                Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + resultData);
            }
        }

        /// <summary>
        /// Sends a delete request carrying only the shop id; unlike InsertTopics and UpdateTopics
        /// it returns whether the server confirmed the delete.
        /// </summary>
        public static bool DeleteTopics(long prmShopId)
        {
            bool isPostOK = false;
            string resultData = "";
            string json = "";

            for (int count = 0; count < 5; count++)
            {
                // Only shop_id is sent, with no sub content id or template id, so the request does
                // not name a single topic row.
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId + "\"}}]";

                WebClient wc = GetWebClient();
                wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                try
                {
                    // The request is encrypted as in the other writes, and the reply is read raw.
                    resultData = wc.UploadString("http://cp.shopapi.example/blapi/table:t_topics/mode:delete/", "json=" + EncryptJsonString(json));
                }
                catch (Exception e)
                {
                    resultData = e.ToString();

                    continue;
                }
                finally
                {
                    if (wc != null) { wc.Dispose(); wc = null; }
                }

                // The exact reply "0" is the only success; anything else leads to another attempt
                // with the same payload.
                if (resultData == "0")
                {
                    isPostOK = true;
                    break;
                }
            }

            if (!isPostOK)
            {
                // Logs the sent JSON and the last reply or exception text after five failed
                // attempts.
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + resultData);
            }

            // True only when an attempt got the reply "0"; false after five failed attempts, with
            // the details in the log written above.
            return isPostOK;
        }
        #endregion
    }
}
