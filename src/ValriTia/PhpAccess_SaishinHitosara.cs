/*
 * Fetches and writes two kinds of remote table rows (coupon issue status and notice-board entries)
 * by posting JSON over HTTP, and maps each reply back into entity objects. Every method makes up
 * to five attempts, each with a fresh WebClient from GetWebClient, and writes one error log only
 * if all attempts fail. The read methods decrypt the reply, deserialize it into dictionaries, and
 * validate each row, logging and skipping rows that fail. The write methods serialize an entity
 * with DataContractJsonSerializer, pass it through ConvertDateFormat and EncryptJsonString, and
 * treat a reply of exactly "0" as success. The methods share no state, so they can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Web;

namespace ValriTia
{
    /// <summary>
    /// PHPアクセスクラス
    /// </summary>
    public static partial class PhpAccess
    {
        /// <summary>----------------------------------------
        /// 最新クーポン発行状況,店舗別取得
        /// </summary>
        /// <param name="prmShopId">絞り込み条件,店ID</param>
        /// <returns>最新クーポン発行状況リスト</returns>
        public static List<SaishinEntity> SelectSaishin(long prmShopId)
        {
            // Becomes true only once a reply has been parsed as a JSON array. It alone decides
            // whether the failure log after the loop is written.
            bool isSuccess = false;

            // Holds the last reply, or the exception text after a failed attempt, so the failure
            // log shows the cause of the final attempt.
            string serverJson = "";
            string localJson = "";

            // Valid rows collect here. If every attempt fails, this list is returned empty rather
            // than null.
            List<SaishinEntity> l = new List<SaishinEntity>();

            // Up to five attempts. Example: attempts 1 and 2 throw and attempt 3 returns a
            // parsable array; the rows are mapped, the loop ends, and nothing is logged as a
            // failure. If all five fail, the empty list is returned.
            for (int lp = 0; lp < 5; lp++)
            {
                // The filter is an array holding one object whose json member carries the shop id
                // as a string. Example: 42 gives [{"json":{"shop_id":"42"}}].
                localJson = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";

                //接続
                using (WebClient wc = PhpAccess.GetWebClient())
                {
                    // The body is form-encoded: the field json= followed by the encrypted request
                    // text.
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    try
                    {
                        //送受信
                        serverJson = wc.UploadString(
                            "http://cp.coupon-api.example/blapi/table:t_saishin/mode:select/",
                            "json=" + PhpAccess.EncryptJsonString(localJson));
                        //復号
                        serverJson = PhpAccess.DecryptJsonString(serverJson);
                    }
                    catch (Exception ex)
                    {
                        // The exception text is kept for the failure log. continue leaves the
                        // using block, which disposes this client, and starts the next attempt.
                        serverJson = ex.ToString();
                        continue;
                    }
                }

                // An empty reply is not a success. The loop goes round again without breaking, so
                // five empty replies end in the failure log.
                if (serverJson != "")
                {
                    //デシリアライズ
                    JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
                    List<Dictionary<string, object>> list;
                    try
                    {
                        // Each object in the reply array becomes one dictionary keyed by column
                        // name, with loosely typed values.
                        list = jsSerialize.Deserialize<List<Dictionary<string, object>>>(serverJson);
                    }
                    catch (Exception ex)
                    {
                        // A reply that is not a JSON array of objects counts as a failed attempt
                        // and is retried, the same as a network error.
                        serverJson = ex.ToString();
                        continue;
                    }

                    // An empty array is still a successful read. Control falls through to the
                    // success flag with no rows added.
                    if (list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            //取得
                            string shop_id = (string)item["shop_id"];
                            // Every column below must be present in each row as a string or JSON
                            // null. These lookups and casts sit outside any try block, so any
                            // other shape raises an exception out of the method instead of causing
                            // a retry.
                            string sub_content_id = (string)item["sub_content_id"];
                            string template_id = (string)item["template_id"];
                            string template_name = (string)item["template_name"];
                            string main_image = (string)item["main_image"];
                            string genre_id = (string)item["genre_id"];
                            string pr = (string)item["pr"];
                            string start_flg = (string)item["start_flg"];
                            string start_date = (string)item["start_date"];
                            string end_flg = (string)item["end_flg"];
                            string end_date = (string)item["end_date"];
                            string regist_date = (string)item["regist_date"];
                            string update_date = (string)item["update_date"];

                            // Collects every problem found in this row, so one log entry can
                            // report several faults. A non-empty builder at the end means the row
                            // is skipped.
                            StringBuilder errMsg = new StringBuilder();

                            SaishinEntity s = new SaishinEntity();
                            #region 非NULL列
                            // The three identity columns are required. Each must be non-empty and,
                            // for the numeric ones, parsable. Example: shop_id "12a" adds
                            // "shop_idエラー[12a]" and the row will be skipped.
                            if (string.IsNullOrEmpty(shop_id) == false)
                            {
                                long vall = 0;
                                if (long.TryParse(shop_id, out vall))
                                {
                                    s.ShopID = vall;
                                }
                                else
                                {
                                    errMsg.Append("shop_idエラー[" + shop_id + "]\r\n");
                                }
                            }
                            else
                            {
                                errMsg.Append("shop_idが空です\r\n");
                            }
                            // sub_content_id is kept as text and is only checked for being
                            // non-empty.
                            if (string.IsNullOrEmpty(sub_content_id) == false)
                            {
                                s.SubContentID = sub_content_id;
                            }
                            else
                            {
                                errMsg.Append("sub_content_idが空です\r\n");
                            }
                            // template_id must parse as an int. Example: "007" gives TemplateID 7,
                            // while "7.5" adds an error.
                            if (string.IsNullOrEmpty(template_id) == false)
                            {
                                int vall = 0;
                                if (int.TryParse(template_id, out vall))
                                {
                                    s.TemplateID = vall;
                                }
                                else
                                {
                                    errMsg.Append("template_idエラー[" + template_id + "]\r\n");
                                }
                            }
                            else
                            {
                                errMsg.Append("template_idが空です\r\n");
                            }
                            #endregion 非NULL列
                            // These optional columns are copied unvalidated and may be null.
                            s.TemplateName = template_name;
                            s.MainImage = main_image;
                            s.GenreID = genre_id;
                            // The PR text is stored with HTML entities decoded. Example:
                            // "&lt;b&gt;" becomes "<b>".
                            s.PR = HttpUtility.HtmlDecode(pr);
                            s.StartFlg = start_flg;
                            // Start and end dates are lenient. A value that does not parse leaves
                            // the property at whatever the new entity held, and the row is still
                            // accepted.
                            if (string.IsNullOrEmpty(start_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(start_date, out vald))
                                {
                                    s.StartDate = vald;
                                }
                            }
                            s.EndFlg = end_flg;
                            if (string.IsNullOrEmpty(end_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(end_date, out vald))
                                {
                                    s.EndDate = vald;
                                }
                            }
                            // Registration and update dates are stricter. An empty value is
                            // accepted and leaves the property unset, but a non-empty value that
                            // does not parse rejects the row.
                            if (string.IsNullOrEmpty(regist_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(regist_date, out vald))
                                {
                                    s.RegistDate = vald;
                                }
                                else
                                {
                                    errMsg.Append("regist_dateエラー[" + regist_date + "]\r\n");
                                }
                            }
                            if (string.IsNullOrEmpty(update_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(update_date, out vald))
                                {
                                    s.UpdateDate = vald;
                                }
                                else
                                {
                                    errMsg.Append("update_dateエラー[" + update_date + "]\r\n");
                                }
                            }

                            // A row is kept only if no message was recorded. Otherwise its
                            // identity values are appended, the whole text is logged as one error,
                            // and the remaining rows are still processed.
                            if (string.IsNullOrEmpty(errMsg.ToString()) == false)
                            {
                                errMsg.Append("ShopID[" + shop_id + "]SubContentID[" + sub_content_id +
                                    "]TemplateID[" + template_id + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", errMsg.ToString());
                            }
                            else
                            {
                                l.Add(s);
                            }
                        }
                    }

                    // Reaching here means the reply parsed, even if every row was skipped. That is
                    // enough to stop retrying.
                    isSuccess = true;
                    break;
                }
            }

            // The failure log pairs the request JSON as it was before encryption with the last
            // reply or exception text.
            if (isSuccess == false)
            {
                Log.Output(Log.LogKindError, "取得失敗",
                    "json:\r\n" + localJson + "\r\nResponse:\r\n" + serverJson);
            }

            return l;
        }

        /// <summary>----------------------------------------
        /// 最新クーポン発行状況,取得
        /// </summary>
        /// <param name="prmShopId">絞り込み条件,店ID</param>
        /// <param name="prmSubContentId">絞り込み条件,副店ID</param>
        /// <param name="prmTemplateId">絞り込み条件.テンプレート</param>
        /// <returns>最新クーポン発行状況</returns>
        public static SaishinEntity SelectSaishin(long prmShopId, string prmSubContentId, int prmTemplateId)
        {
            // Same success rule as the list version: set once a reply parses, whether or not any
            // row matched.
            bool isSuccess = false;

            string serverJson = "";
            string localJson = "";

            // Starts as a newly constructed entity, so the method never returns null. When no
            // valid row comes back, the caller gets this untouched object.
            SaishinEntity r = new SaishinEntity();

            for (int lp = 0; lp < 5; lp++)
            {
                // The filter carries all three identity columns as strings. Example: 5, "A", 3
                // gives [{"json":{"shop_id":"5","sub_content_id":"A","template_id":"3"}}].
                localJson = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() +
                    "\",\"sub_content_id\":\"" + prmSubContentId +
                    "\",\"template_id\":\"" + prmTemplateId.ToString() + "\"}}]";

                //接続
                using (WebClient wc = PhpAccess.GetWebClient())
                {
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    try
                    {
                        //送受信
                        serverJson = wc.UploadString(
                            "http://cp.coupon-api.example/blapi/table:t_saishin/mode:select/",
                            "json=" + PhpAccess.EncryptJsonString(localJson));
                        //復号
                        serverJson = PhpAccess.DecryptJsonString(serverJson);
                    }
                    catch (Exception ex)
                    {
                        serverJson = ex.ToString();
                        continue;
                    }
                }

                // As in the list version, an empty reply causes another attempt rather than
                // success.
                if (serverJson != "")
                {
                    //デシリアライズ
                    JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
                    List<Dictionary<string, object>> list;
                    try
                    {
                        list = jsSerialize.Deserialize<List<Dictionary<string, object>>>(serverJson);
                    }
                    catch (Exception ex)
                    {
                        serverJson = ex.ToString();
                        continue;
                    }

                    // Rows are checked in reply order. The first row that passes validation is
                    // returned, and any invalid rows before it are logged as data errors.
                    if (list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            //取得
                            string shop_id = (string)item["shop_id"];
                            string sub_content_id = (string)item["sub_content_id"];
                            string template_id = (string)item["template_id"];
                            string template_name = (string)item["template_name"];
                            string main_image = (string)item["main_image"];
                            string genre_id = (string)item["genre_id"];
                            string pr = (string)item["pr"];
                            string start_flg = (string)item["start_flg"];
                            string start_date = (string)item["start_date"];
                            string end_flg = (string)item["end_flg"];
                            string end_date = (string)item["end_date"];
                            string regist_date = (string)item["regist_date"];
                            string update_date = (string)item["update_date"];

                            StringBuilder errMsg = new StringBuilder();

                            SaishinEntity s = new SaishinEntity();
                            #region 非NULL列
                            if (string.IsNullOrEmpty(shop_id) == false)
                            {
                                long vall = 0;
                                if (long.TryParse(shop_id, out vall))
                                {
                                    s.ShopID = vall;
                                }
                                else
                                {
                                    errMsg.Append("shop_idエラー[" + shop_id + "]\r\n");
                                }
                            }
                            else
                            {
                                errMsg.Append("shop_idが空です\r\n");
                            }
                            if (string.IsNullOrEmpty(sub_content_id) == false)
                            {
                                s.SubContentID = sub_content_id;
                            }
                            else
                            {
                                errMsg.Append("sub_content_idが空です\r\n");
                            }
                            if (string.IsNullOrEmpty(template_id) == false)
                            {
                                int vall = 0;
                                if (int.TryParse(template_id, out vall))
                                {
                                    s.TemplateID = vall;
                                }
                                else
                                {
                                    errMsg.Append("template_idエラー[" + template_id + "]\r\n");
                                }
                            }
                            else
                            {
                                errMsg.Append("template_idが空です\r\n");
                            }
                            #endregion 非NULL列
                            // Optional columns are mapped exactly as in the list version: copied
                            // text, HTML-decoded PR, and lenient start and end dates.
                            s.TemplateName = template_name;
                            s.MainImage = main_image;
                            s.GenreID = genre_id;
                            s.PR = HttpUtility.HtmlDecode(pr);
                            s.StartFlg = start_flg;
                            if (string.IsNullOrEmpty(start_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(start_date, out vald))
                                {
                                    s.StartDate = vald;
                                }
                            }
                            s.EndFlg = end_flg;
                            if (string.IsNullOrEmpty(end_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(end_date, out vald))
                                {
                                    s.EndDate = vald;
                                }
                            }
                            // A bad registration or update date rejects this row, so the search
                            // moves on to the next row.
                            if (string.IsNullOrEmpty(regist_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(regist_date, out vald))
                                {
                                    s.RegistDate = vald;
                                }
                                else
                                {
                                    errMsg.Append("regist_dateエラー[" + regist_date + "]\r\n");
                                }
                            }
                            if (string.IsNullOrEmpty(update_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(update_date, out vald))
                                {
                                    s.UpdateDate = vald;
                                }
                                else
                                {
                                    errMsg.Append("update_dateエラー[" + update_date + "]\r\n");
                                }
                            }

                            if (string.IsNullOrEmpty(errMsg.ToString()) == false)
                            {
                                errMsg.Append("ShopID[" + shop_id + "]SubContentID[" + sub_content_id +
                                    "]TemplateID[" + template_id + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", errMsg.ToString());
                            }
                            else
                            {
                                // This break leaves only the foreach. The outer retry loop ends at
                                // the break after the success flag below.
                                r = s;
                                break;
                            }
                        }
                    }

                    // Success is recorded even when no row passed validation. In that case the
                    // caller receives the initial empty entity and no failure log is written.
                    isSuccess = true;
                    break;
                }
            }

            if (isSuccess == false)
            {
                Log.Output(Log.LogKindError, "取得失敗",
                    "json:\r\n" + localJson + "\r\nResponse:\r\n" + serverJson);
            }

            return r;
        }

        /// <summary>----------------------------------------
        /// 最新クーポン発行状況,挿入
        /// </summary>
        /// <param name="prmSaishin">挿入対象</param>
        /// <returns>無し</returns>
        public static void InsertSaishin(SaishinEntity prmSaishin)
        {
            // Set only when the server replies "0".
            bool isSuccess = false;

            string serverJson = "";
            string localJson = "";
            
            // Serialization is repeated on each attempt. It yields the same text every time
            // because the entity is not changed inside the loop.
            for (int lp = 0; lp < 5; lp++)
            {
                //シリアライズ
                DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(SaishinEntity));
                MemoryStream ms = new MemoryStream();
                using (ms)
                {
                    // The entity is written according to its data contract. The bytes are read
                    // back as UTF-8, which is the encoding this serializer writes by default.
                    js.WriteObject(ms, prmSaishin);
                    localJson = Encoding.UTF8.GetString(ms.ToArray());
                }
                // ConvertDateFormat is applied to the bare entity JSON, before the wrapper is
                // added, so it sees only the entity's own fields.
                localJson = ConvertDateFormat(localJson);
                // The wrapper matches the shape of the select filter: an array of one object whose
                // json member holds the whole entity.
                localJson = "[{\"json\":" + localJson + "}]";

                //接続
                using (WebClient wc = PhpAccess.GetWebClient())
                {
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    try
                    {
                        //送受信
                        serverJson = wc.UploadString(
                            "http://cp.coupon-api.example/blapi/table:t_saishin/mode:insert/",
                            "json=" + PhpAccess.EncryptJsonString(localJson));
                    }
                    catch (Exception ex)
                    {
                        serverJson = ex.ToString();
                        continue;
                    }
                }

                // Only the exact reply "0" counts as success, and the reply is compared without
                // decryption. Anything else, such as "1" or an empty string, triggers another
                // attempt. Five such replies end in the failure log, and the caller is not told.
                if (serverJson == "0")
                {
                    isSuccess = true;
                    break;
                }
            }

            if (isSuccess == false)
            {
                Log.Output(Log.LogKindError, "挿入失敗",
                    "json:\r\n" + localJson + "\r\nResponse:\r\n" + serverJson);
            }
        }

        /// <summary>----------------------------------------
        /// 最新クーポン発行状況,更新
        /// </summary>
        /// <param name="prmSaishin">更新対象</param>
        /// <returns>無し</returns>
        public static void UpdateSaishin(SaishinEntity prmSaishin)
        {
            bool isSuccess = false;

            string serverJson = "";
            string localJson = "";

            // A date whose year is 1 is the DateTime default, meaning it was never set, so it is
            // replaced with CommonDefine.NullDate before serialization. The change is made on the
            // caller's object and remains after the call.
            if (prmSaishin.StartDate.Year == 1)
            {
                prmSaishin.StartDate = CommonDefine.NullDate;
            }
            if (prmSaishin.EndDate.Year == 1)
            {
                prmSaishin.EndDate = CommonDefine.NullDate;
            }

            for (int lp = 0; lp < 5; lp++)
            {
                //シリアライズ
                DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(SaishinEntity));
                MemoryStream ms = new MemoryStream();
                using (ms)
                {
                    js.WriteObject(ms, prmSaishin);
                    localJson = Encoding.UTF8.GetString(ms.ToArray());
                }
                localJson = ConvertDateFormat(localJson);
                // The key object picks the row by its three identity columns, and json carries the
                // full entity. Example: ShopID 5, SubContentID "A", TemplateID 3 gives
                // [{"key":{"shop_id":"5","sub_content_id":"A","template_id":"3"},"json":{...}}].
                localJson = "[{\"key\":{\"shop_id\":\"" + prmSaishin.ShopID.ToString() +
                    "\",\"sub_content_id\":\"" + prmSaishin.SubContentID +
                    "\",\"template_id\":\"" + prmSaishin.TemplateID.ToString() + "\"},\"json\":" + localJson + "}]";

                //接続
                using (WebClient wc = PhpAccess.GetWebClient())
                {
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    try
                    {
                        //送受信
                        serverJson = wc.UploadString(
                            "http://cp.coupon-api.example/blapi/table:t_saishin/mode:update/",
                            "json=" + PhpAccess.EncryptJsonString(localJson));
                    }
                    catch (Exception ex)
                    {
                        serverJson = ex.ToString();
                        continue;
                    }
                }

                // Same success rule as insert: the reply must be exactly "0", without decryption.
                if (serverJson == "0")
                {
                    isSuccess = true;
                    break;
                }
            }

            if (isSuccess == false)
            {
                Log.Output(Log.LogKindError, "更新失敗",
                    "json:\r\n" + localJson + "\r\nResponse:\r\n" + serverJson);
            }
        }

        /// <summary>----------------------------------------
        /// 最新クーポン発行状況,削除
        /// </summary>
        /// <param name="prmShopId">店舗.ID</param>
        /// <returns>結果</returns>
        public static bool DeleteSaishin(long prmShopId)
        {
            // Serves as both the success flag and the return value. It becomes true only after a
            // "0" reply.
            bool r = false;

            string serverJson = "";
            string localJson = "";

            for (int lp = 0; lp < 5; lp++)
            {
                // The filter holds only the shop id, so the request targets every row of that shop
                // rather than a single identity key.
                localJson = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";

                using (WebClient wc = PhpAccess.GetWebClient())
                {
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    try
                    {
                        serverJson = wc.UploadString(
                            "http://cp.coupon-api.example/blapi/table:t_saishin/mode:delete/",
                            "json=" + PhpAccess.EncryptJsonString(localJson));
                    }
                    catch (Exception ex)
                    {
                        serverJson = ex.ToString();
                        continue;
                    }
                }

                // Any reply other than "0", including error text, leads to another attempt.
                if (serverJson == "0")
                {
                    r = true;
                    break;
                }
            }

            if (r == false)
            {
                Log.Output(Log.LogKindError, "削除失敗",
                    "json:\r\n" + localJson + "\r\nResponse:\r\n" + serverJson);
            }

            // Returns false after five failed attempts, once the failure has been logged.
            return r;
        }

        /// <summary>----------------------------------------
        /// 1人さらお知らせボード,全件取得
        /// </summary>
        /// <returns>1人さらお知らせボードリスト</returns>
        public static List<HitosaraOshiraseboardEntity> FindHitosaraOshiraseboard()
        {
            // Set once a reply parses as JSON, even if it holds no rows.
            bool isSuccess = false;

            string serverJson = "";

            // The result list is empty when all attempts fail or every row is rejected.
            List<HitosaraOshiraseboardEntity> r = new List<HitosaraOshiraseboardEntity>();

            for (int lp = 0; lp < 5; lp++)
            {
                //接続
                using (WebClient wc = PhpAccess.GetWebClient())
                {
                    // This request carries no filter. The body is just "json=" with nothing
                    // encrypted, and no Content-Type header is added here, unlike the other
                    // methods.
                    try
                    {
                        //送受信
                        serverJson = wc.UploadString(
                            "http://cp.coupon-api.example/blapi/table:t_hitosara_oshiraseboard/mode:find/",
                            "json=");
                        //復号
                        serverJson = PhpAccess.DecryptJsonString(serverJson);
                    }
                    catch (Exception ex)
                    {
                        serverJson = ex.ToString();
                        continue;
                    }
                }

                // An empty decrypted reply is retried, not treated as an empty table.
                if (serverJson != "")
                {
                    //デシリアライズ
                    JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
                    List<Dictionary<string, object>> list;
                    try
                    {
                        // The reply must be a JSON array of objects. Anything else is caught and
                        // retried.
                        list = jsSerialize.Deserialize<List<Dictionary<string, object>>>(serverJson);
                    }
                    catch (Exception ex)
                    {
                        serverJson = ex.ToString();
                        continue;
                    }

                    if (list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            //取得
                            string shop_id = (string)item["shop_id"];
                            string sub_content_id = (string)item["sub_content_id"];
                            string template_id = (string)item["template_id"];
                            string template_name = (string)item["template_name"];
                            string title = (string)item["title"];
                            string pr = (string)item["pr"];
                            string link_url = (string)item["link_url"];
                            string kikan_shitei_flg = (string)item["kikan_shitei_flg"];
                            string dayspan = (string)item["dayspan"];
                            string start_date = (string)item["start_date"];
                            string end_date = (string)item["end_date"];
                            string regist_date = (string)item["regist_date"];
                            string update_date = (string)item["update_date"];

                            StringBuilder errMsg = new StringBuilder();

                            HitosaraOshiraseboardEntity s = new HitosaraOshiraseboardEntity();
                            #region 非NULL列
                            // The identity columns are validated exactly as in the coupon status
                            // reads, and a failure here skips the row.
                            if (string.IsNullOrEmpty(shop_id) == false)
                            {
                                long vall = 0;
                                if (long.TryParse(shop_id, out vall))
                                {
                                    s.ShopID = vall;
                                }
                                else
                                {
                                    errMsg.Append("shop_idエラー[" + shop_id + "]\r\n");
                                }
                            }
                            else
                            {
                                errMsg.Append("shop_idが空です\r\n");
                            }
                            if (string.IsNullOrEmpty(sub_content_id) == false)
                            {
                                s.SubContentID = sub_content_id;
                            }
                            else
                            {
                                errMsg.Append("sub_content_idが空です\r\n");
                            }
                            if (string.IsNullOrEmpty(template_id) == false)
                            {
                                int vall = 0;
                                if (int.TryParse(template_id, out vall))
                                {
                                    s.TemplateID = vall;
                                }
                                else
                                {
                                    errMsg.Append("template_idエラー[" + template_id + "]\r\n");
                                }
                            }
                            else
                            {
                                errMsg.Append("template_idが空です\r\n");
                            }
                            #endregion 非NULL列
                            s.TemplateName = template_name;
                            // All four notice-board text fields are HTML-decoded, including the
                            // flag and the link. Example: "a&amp;b" becomes "a&b".
                            s.HitosaraOshiraseboardTitle = HttpUtility.HtmlDecode(title);
                            s.HitosaraOshiraseboardPr = HttpUtility.HtmlDecode(pr);
                            s.HitosaraOshiraseboardLinkUrl = HttpUtility.HtmlDecode(link_url);
                            s.HitosaraOshiraseboardKikanShiteiFlg = HttpUtility.HtmlDecode(kikan_shitei_flg);
                            // dayspan is lenient. The TryParse result is ignored, so "abc" stores
                            // 0 without rejecting the row. An empty value leaves the property
                            // untouched.
                            if (string.IsNullOrEmpty(dayspan) == false)
                            {
                                int valDayspan = 0;
                                int.TryParse(dayspan, out valDayspan);
                                s.HitosaraOshiraseboardDaySpan = valDayspan;
                            }
                            // Start and end dates are stricter here than in the coupon status
                            // reads. A value that does not parse rejects the row, except the
                            // zero-date text "0000-00-00 00:00:00", which leaves the property
                            // unset without an error.
                            if (string.IsNullOrEmpty(start_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(start_date, out vald))
                                {
                                    s.HitosaraOshiraseboardStartDate = vald;
                                }
                                else
                                {
                                    if (start_date != "0000-00-00 00:00:00")
                                    {
                                        errMsg.Append("start_dateエラー[" + start_date + "]\r\n");
                                    }
                                }
                            }

                            if (string.IsNullOrEmpty(end_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(end_date, out vald))
                                {
                                    s.HitosaraOshiraseboardEndDate = vald;
                                }
                                else
                                {
                                    if (end_date != "0000-00-00 00:00:00")
                                    {
                                        errMsg.Append("end_dateエラー[" + end_date + "]\r\n");
                                    }
                                }
                            }
                            // Registration and update dates follow the same rule as elsewhere:
                            // empty is allowed, and a non-empty value that does not parse rejects
                            // the row.
                            if (string.IsNullOrEmpty(regist_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(regist_date, out vald))
                                {
                                    s.RegistDate = vald;
                                }
                                else
                                {
                                    errMsg.Append("regist_dateエラー[" + regist_date + "]\r\n");
                                }
                            }
                            if (string.IsNullOrEmpty(update_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(update_date, out vald))
                                {
                                    s.UpdateDate = vald;
                                }
                                else
                                {
                                    errMsg.Append("update_dateエラー[" + update_date + "]\r\n");
                                }
                            }

                            // A row with any recorded problem is logged with its identity values
                            // and left out of the result.
                            if (string.IsNullOrEmpty(errMsg.ToString()) == false)
                            {
                                errMsg.Append("ShopID[" + shop_id + "]SubContentID[" + sub_content_id +
                                    "]TemplateID[" + template_id + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", errMsg.ToString());
                            }
                            else
                            {
                                r.Add(s);
                            }
                        }
                    }

                    // A parsed reply ends the retries even when every row was skipped.
                    isSuccess = true;
                    break;
                }
            }

            if (isSuccess == false)
            {
                // Only the last reply or exception text is logged here, because this request has
                // no JSON body to show.
                Log.Output(Log.LogKindError, "全件取得失敗", serverJson);
            }

            return r;
        }

        /// <summary>----------------------------------------
        /// 1人さらお知らせボード,取得
        /// </summary>
        /// <param name="prmShopId">絞り込み条件,店ID</param>
        /// <returns>1人さらお知らせボードリスト</returns>
        public static List<HitosaraOshiraseboardEntity> SelectHitosaraOshiraseboard(long prmShopId)
        {
            // Same success rule as the full read: set once the reply parses.
            bool isSuccess = false;

            string serverJson = "";
            string localJson = "";

            // Returned empty when all five attempts fail.
            List<HitosaraOshiraseboardEntity> r = new List<HitosaraOshiraseboardEntity>();

            for (int lp = 0; lp < 5; lp++)
            {
                // The filter holds the shop id as a string inside the usual array-and-json
                // wrapper. Example: 42 gives [{"json":{"shop_id":"42"}}].
                localJson = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";

                //接続
                using (WebClient wc = PhpAccess.GetWebClient())
                {
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    try
                    {
                        //送受信
                        serverJson = wc.UploadString(
                            "http://cp.coupon-api.example/blapi/table:t_hitosara_oshiraseboard/mode:select/",
                            "json=" + PhpAccess.EncryptJsonString(localJson));
                        //復号
                        serverJson = PhpAccess.DecryptJsonString(serverJson);
                    }
                    catch (Exception ex)
                    {
                        serverJson = ex.ToString();
                        continue;
                    }
                }

                // An empty reply is retried rather than counted as success.
                if (serverJson != "")
                {
                    //デシリアライズ
                    JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
                    List<Dictionary<string, object>> list;
                    try
                    {
                        // A reply that cannot be deserialized as a list of objects counts as a
                        // failed attempt.
                        list = jsSerialize.Deserialize<List<Dictionary<string, object>>>(serverJson);
                    }
                    catch (Exception ex)
                    {
                        serverJson = ex.ToString();
                        continue;
                    }

                    if (list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            //取得
                            string shop_id = (string)item["shop_id"];
                            string sub_content_id = (string)item["sub_content_id"];
                            string template_id = (string)item["template_id"];
                            string template_name = (string)item["template_name"];
                            string title = (string)item["title"];
                            string pr = (string)item["pr"];
                            string link_url = (string)item["link_url"];
                            string kikan_shitei_flg = (string)item["kikan_shitei_flg"];
                            string dayspan = (string)item["dayspan"];
                            string start_date = (string)item["start_date"];
                            string end_date = (string)item["end_date"];
                            string regist_date = (string)item["regist_date"];
                            string update_date = (string)item["update_date"];

                            StringBuilder errMsg = new StringBuilder();

                            HitosaraOshiraseboardEntity s = new HitosaraOshiraseboardEntity();
                            #region 非NULL列
                            if (string.IsNullOrEmpty(shop_id) == false)
                            {
                                long vall = 0;
                                if (long.TryParse(shop_id, out vall))
                                {
                                    s.ShopID = vall;
                                }
                                else
                                {
                                    errMsg.Append("shop_idエラー[" + shop_id + "]\r\n");
                                }
                            }
                            else
                            {
                                errMsg.Append("shop_idが空です\r\n");
                            }
                            if (string.IsNullOrEmpty(sub_content_id) == false)
                            {
                                s.SubContentID = sub_content_id;
                            }
                            else
                            {
                                errMsg.Append("sub_content_idが空です\r\n");
                            }
                            if (string.IsNullOrEmpty(template_id) == false)
                            {
                                int vall = 0;
                                if (int.TryParse(template_id, out vall))
                                {
                                    s.TemplateID = vall;
                                }
                                else
                                {
                                    errMsg.Append("template_idエラー[" + template_id + "]\r\n");
                                }
                            }
                            else
                            {
                                errMsg.Append("template_idが空です\r\n");
                            }
                            #endregion 非NULL列
                            s.TemplateName = template_name;
                            s.HitosaraOshiraseboardTitle = HttpUtility.HtmlDecode(title);
                            s.HitosaraOshiraseboardPr = HttpUtility.HtmlDecode(pr);
                            s.HitosaraOshiraseboardLinkUrl = HttpUtility.HtmlDecode(link_url);
                            s.HitosaraOshiraseboardKikanShiteiFlg = HttpUtility.HtmlDecode(kikan_shitei_flg);
                            // As in the full read, an unparsable dayspan quietly becomes 0.
                            if (string.IsNullOrEmpty(dayspan) == false)
                            {
                                int valDayspan = 0;
                                int.TryParse(dayspan, out valDayspan);
                                s.HitosaraOshiraseboardDaySpan = valDayspan;
                            }
                            // An unparsable start date rejects the row unless it is the zero-date
                            // text, which leaves the property unset.
                            if (string.IsNullOrEmpty(start_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(start_date, out vald))
                                {
                                    s.HitosaraOshiraseboardStartDate = vald;
                                }
                                else
                                {
                                    if (start_date != "0000-00-00 00:00:00")
                                    {
                                        errMsg.Append("start_dateエラー[" + start_date + "]\r\n");
                                    }
                                }
                            }

                            if (string.IsNullOrEmpty(end_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(end_date, out vald))
                                {
                                    s.HitosaraOshiraseboardEndDate = vald;
                                }
                                else
                                {
                                    if (end_date != "0000-00-00 00:00:00")
                                    {
                                        errMsg.Append("end_dateエラー[" + end_date + "]\r\n");
                                    }
                                }
                            }
                            if (string.IsNullOrEmpty(regist_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(regist_date, out vald))
                                {
                                    s.RegistDate = vald;
                                }
                                else
                                {
                                    errMsg.Append("regist_dateエラー[" + regist_date + "]\r\n");
                                }
                            }
                            if (string.IsNullOrEmpty(update_date) == false)
                            {
                                DateTime vald = CommonDefine.NullDate;
                                if (DateTime.TryParse(update_date, out vald))
                                {
                                    s.UpdateDate = vald;
                                }
                                else
                                {
                                    errMsg.Append("update_dateエラー[" + update_date + "]\r\n");
                                }
                            }

                            // Rows with errors are logged and skipped, and valid rows are added in
                            // reply order.
                            if (string.IsNullOrEmpty(errMsg.ToString()) == false)
                            {
                                errMsg.Append("ShopID[" + shop_id + "]SubContentID[" + sub_content_id +
                                    "]TemplateID[" + template_id + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", errMsg.ToString());
                            }
                            else
                            {
                                r.Add(s);
                            }
                        }
                    }

                    // Parsing the reply is enough for success, even if every row was rejected.
                    isSuccess = true;
                    break;
                }
            }

            // The failure log shows the plain request JSON and the last reply or exception text.
            if (isSuccess == false)
            {
                Log.Output(Log.LogKindError, "取得失敗",
                    "json:\r\n" + localJson + "\r\nResponse:\r\n" + serverJson);
            }

            // The list holds only rows that passed every check, and it may be empty.
            return r;
        }
    }
}
