/*
 * Reads and writes rows of two remote tables, a notice board and a message table, by posting JSON
 * to an HTTP endpoint, one endpoint path per table and operation. Each method builds a JSON
 * request, encrypts it with EncryptJsonString and posts it as the form field json through a client
 * from GetWebClient. Every call makes up to five attempts, catches any exception, and writes a
 * single error log only after all attempts fail. Readers decrypt the reply, deserialize it into
 * column dictionaries and validate each row into an entity, logging and skipping bad rows. Writers
 * serialize the entity with DataContractJsonSerializer, pass the text through ConvertDateFormat,
 * and accept only a literal "0" reply as success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;

using System.Runtime.Serialization.Json;
using System.IO;

using System.Web.Script.Serialization;
using System.Web;

namespace ValriTia
{
    /// <summary>
    /// PHP関数を扱う
    /// 2013.09.25
    /// </summary>
    public static partial class PhpAccess
    {
        #region ヒトサラのお知らせ
        /// <summary>
        /// ヒトサラのお知らせテーブルから１件取得
        /// </summary>
        /// <param name="prmShopId">店舗ID</param>
        /// <param name="prmSubContentId">サブコンテンツID</param>
        /// <param name="prmTemplateId">テンプレート</param>
        /// <returns>ヒトサラのお知らせEntity</returns>
        public static HitosaraOshiraseboardEntity SelectHitosaraOshiraseboard(
            long prmShopId,
            String prmSubContentId,
            int prmTemplateId)
        {
            // Set to true only after a nonempty decrypted reply has been parsed. It alone decides
            // whether the error log after the loop is written.
            bool isSuccess = false;
            // Holds the last reply or, after a caught exception, that exception's text, so the
            // final log shows whatever the last attempt produced.
            String jsonResponse = "";
            String jsonRequest = "";
            // Starts as a fresh default entity and is returned unchanged when no row passes
            // validation, so callers receive an empty entity rather than null.
            HitosaraOshiraseboardEntity ret = new HitosaraOshiraseboardEntity();

            // 5回リトライ
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                try
                {
                    // All three values are written as JSON strings, e.g. shop 12, sub content "a",
                    // template 3 gives
                    // [{"json":{"shop_id":"12","sub_content_id":"a","template_id":"3"}}].
                    jsonRequest = "[{\"json\":{" +
                                        "\"shop_id\":\"" + prmShopId.ToString() + "\"," +
                                        "\"sub_content_id\":\"" + prmSubContentId + "\"," +
                                        "\"template_id\":\"" + prmTemplateId.ToString() + "\"" +
                                        "}}]";

                    // A new client is created on each attempt and disposed before the reply is
                    // parsed.
                    using (WebClient webCli = GetWebClient())
                    {
                        webCli.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        // The encrypted request becomes the value of the form field json, matching
                        // the form-encoded Content-Type header added just above.
                        jsonResponse = webCli.UploadString("http://cp.service.example/blapi/table:t_hitosara_oshiraseboard/mode:select/", "json=" + EncryptJsonString(jsonRequest));
                        // The reply is decrypted before the emptiness check, so it is the
                        // decrypted text that must be nonempty.
                        jsonResponse = DecryptJsonString(jsonResponse);
                    }

                    // An empty reply leaves the try block without a break, so another attempt
                    // follows. After five empty replies the failure is logged and the default
                    // entity is returned.
                    if (jsonResponse != "")
                    {
                        var serializer = new JavaScriptSerializer();
                        // The top-level JSON array becomes a list of dictionaries keyed by column
                        // name. A reply that is not a JSON array throws, which sends this attempt
                        // to the catch and retries the request.
                        List<Dictionary<string, object>> result = serializer.Deserialize<List<Dictionary<string, object>>>(jsonResponse);

                        // Zero rows still counts as success below, leaving ret at its default.
                        if (result.Count > 0)
                        {
                            foreach (var d in result)
                            {
                                // Each indexer throws KeyNotFoundException when a column is
                                // missing. The cast throws when the value is not a JSON string,
                                // since JavaScriptSerializer gives numbers a numeric type. Either
                                // exception ends this attempt through the catch and the whole
                                // request is sent again. A JSON null becomes null and is handled
                                // like an empty value below.
                                String shop_id = (String)d["shop_id"];
                                String sub_content_id = (String)d["sub_content_id"];
                                String template_id = (String)d["template_id"];
                                String template_name = (String)d["template_name"];
                                String title = (String)d["title"];
                                String pr = (String)d["pr"];
                                String link_url = (String)d["link_url"];
                                String kikan_shitei_flg = (String)d["kikan_shitei_flg"];
                                String dayspan = (String)d["dayspan"];
                                String start_date = (String)d["start_date"];
                                String end_date = (String)d["end_date"];
                                String regist_date = (String)d["regist_date"];
                                String update_date = (String)d["update_date"];

                                // Collects one line per problem found in this row. A nonempty
                                // builder at the end means the row is skipped.
                                StringBuilder sb = new StringBuilder();
                                HitosaraOshiraseboardEntity entity = new HitosaraOshiraseboardEntity();
                                if (!String.IsNullOrEmpty(shop_id))
                                {
                                    Int64 val64 = 0;
                                    // For example "1024" gives ShopID 1024, while "12a" or a value
                                    // beyond the Int64 range appends shop_idエラー[12a].
                                    if (Int64.TryParse(shop_id, out val64))
                                    {
                                        entity.ShopID = val64;
                                    }
                                    else
                                    {
                                        sb.Append("shop_idエラー[" + shop_id + "]\r\n");
                                    }
                                }
                                else
                                {
                                    sb.Append("shop_idが空です\r\n");
                                }

                                // The sub content id is kept as a string and only checked for
                                // being nonempty.
                                if (!String.IsNullOrEmpty(sub_content_id))
                                {
                                    entity.SubContentID = sub_content_id;
                                }
                                else
                                {
                                    sb.Append("sub_content_idが空です\r\n");
                                }

                                if (!String.IsNullOrEmpty(template_id))
                                {
                                    int val = 0;
                                    // The template id must fit in an int; "7" gives 7, and
                                    // anything else is recorded as an error.
                                    if (int.TryParse(template_id, out val))
                                    {
                                        entity.TemplateID = val;
                                    }
                                    else
                                    {
                                        sb.Append("template_idエラー[" + template_id + "]\r\n");
                                    }
                                }
                                else
                                {
                                    sb.Append("template_idが空です\r\n");
                                }
                                // The template name is stored as received, with no emptiness check
                                // and no HTML decoding.
                                entity.TemplateName = template_name;
                                // Title, PR, link URL and flag are HTML-decoded, so "&amp;" in the
                                // reply becomes "&". They are not validated and never cause a
                                // skip.
                                entity.HitosaraOshiraseboardTitle = HttpUtility.HtmlDecode(title);
                                entity.HitosaraOshiraseboardPr = HttpUtility.HtmlDecode(pr);
                                entity.HitosaraOshiraseboardLinkUrl = HttpUtility.HtmlDecode(link_url);
                                entity.HitosaraOshiraseboardKikanShiteiFlg = HttpUtility.HtmlDecode(kikan_shitei_flg);


                                // An empty dayspan leaves the property at its default. A
                                // non-numeric value is not reported: TryParse sets val to 0, so
                                // "abc" stores 0.
                                if (!String.IsNullOrEmpty(dayspan))
                                {
                                    int val = 0;
                                    int.TryParse(dayspan, out val);
                                    entity.HitosaraOshiraseboardDaySpan = val;
                                }



                                // An empty start date leaves the property at the entity's default
                                // value.
                                if (!String.IsNullOrEmpty(start_date))
                                {
                                    DateTime val = CommonDefine.NullDate;
                                    if (DateTime.TryParse(start_date, out val))
                                    {
                                        entity.HitosaraOshiraseboardStartDate = val;
                                    }
                                    else
                                    {
                                        // The text "0000-00-00 00:00:00" fails TryParse because
                                        // month and day are zero. This exact text is accepted
                                        // silently and leaves the date unset, while any other
                                        // unparsable text is reported and skips the row.
                                        if (start_date != "0000-00-00 00:00:00")
                                        {
                                            sb.Append("start_dateエラー[" + start_date + "]\r\n");
                                        }
                                    }
                                }
                                // Follows the same rule as the start date, including the silent
                                // acceptance of the all-zero date text.
                                if (!String.IsNullOrEmpty(end_date))
                                {
                                    DateTime val = CommonDefine.NullDate;
                                    if (DateTime.TryParse(end_date, out val))
                                    {
                                        entity.HitosaraOshiraseboardEndDate = val;
                                    }
                                    else
                                    {
                                        if (end_date != "0000-00-00 00:00:00")
                                        {
                                            sb.Append("end_dateエラー[" + end_date + "]\r\n");
                                        }
                                    }
                                }
                                // Registration and update dates have no all-zero exception, so
                                // "0000-00-00 00:00:00" here makes the row be skipped.
                                if (!String.IsNullOrEmpty(regist_date))
                                {
                                    DateTime val = CommonDefine.NullDate;
                                    if (DateTime.TryParse(regist_date, out val))
                                    {
                                        entity.RegistDate = val;
                                    }
                                    else
                                    {
                                        sb.Append("regist_dateエラー[" + regist_date + "]\r\n");
                                    }
                                }
                                if (!String.IsNullOrEmpty(update_date))
                                {
                                    DateTime val = CommonDefine.NullDate;
                                    if (DateTime.TryParse(update_date, out val))
                                    {
                                        entity.UpdateDate = val;
                                    }
                                    else
                                    {
                                        sb.Append("update_dateエラー[" + update_date + "]\r\n");
                                    }
                                }

                                // Any recorded problem adds the row's identifiers to the message.
                                // The row then gets one error log and the loop moves to the next
                                // row, leaving ret unchanged.
                                if (!String.IsNullOrEmpty(sb.ToString()))
                                {
                                    sb.Append("ShopID[" + shop_id + "]" +
                                                    "SubContentID[" + sub_content_id + "]" +
                                                    "TemplateID[" + template_id + "]データをスキップします");
                                    Log.Output(Log.LogKindError, "データエラー", sb.ToString());
                                    continue;
                                }

                                // The first row that passes validation is returned and later rows
                                // are ignored. This break leaves only the foreach, not the retry
                                // loop.
                                ret = entity;
                                break;
                            }
                        }
                        // Reached for any nonempty parsed reply, even when every row was skipped,
                        // so rows with bad data do not cause a retry.
                        isSuccess = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    // Stores the exception text for the final log. The next attempt starts at
                    // once, with no delay between attempts.
                    jsonResponse = e.ToString();
                    continue;
                }
            }

            // Writes one entry holding the last request and the last reply or exception text.
            if (!isSuccess)
            {
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + jsonRequest + "\r\nResponse:\r\n" + jsonResponse);
            }

            // On failure this is still the default entity, so the return value cannot tell a
            // failure apart from finding no matching row.
            return ret;
        }

        /// <summary>
        /// ヒトサラのお知らせ挿入
        /// </summary>
        /// <param name="prmHitosaraOshiraseboard">ヒトサラのお知らせEntity</param>
        public static void InsertHitosaraOshiraseboard(HitosaraOshiraseboardEntity prmHitosaraOshiraseboard)
        {
            // Follows the same retry and logging pattern as the reader, but success depends only
            // on the raw reply text.
            bool isSuccess = false;
            String jsonResponse = "";
            String jsonRequest = "";
            // 5回リトライ
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                try
                {
                    // JSONシリアライズ
                    DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(HitosaraOshiraseboardEntity));
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // Writes the entity according to its data contract.
                        // DataContractJsonSerializer writes DateTime values in its own
                        // "\/Date(...)\/" form.
                        js.WriteObject(ms, prmHitosaraOshiraseboard);
                        // The stream holds UTF-8, which is DataContractJsonSerializer's default
                        // encoding, so it is decoded the same way.
                        jsonRequest = Encoding.UTF8.GetString(ms.ToArray());
                    }
                    // ConvertDateFormat runs on the entity JSON alone, before wrapping. Its result
                    // is both what is sent and what is logged on failure.
                    jsonRequest = ConvertDateFormat(jsonRequest);
                    // Wraps the entity as a one-element array under the json property, the same
                    // shape the select request uses.
                    jsonRequest = "[{\"json\":" + jsonRequest + "}]";

                    using (WebClient webCli = GetWebClient())
                    {
                        webCli.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        // Unlike the readers, the reply is not decrypted; it is compared as raw
                        // text.
                        jsonResponse = webCli.UploadString("http://cp.service.example/blapi/table:t_hitosara_oshiraseboard/mode:insert/", "json=" + EncryptJsonString(jsonRequest));
                    }
                    // Only the exact text "0" counts as success. Any other reply, such as "1" or
                    // error text, makes the loop post the same insert again, up to five times in
                    // all.
                    if (jsonResponse == "0")
                    {
                        isSuccess = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    // The exception text replaces the reply so the final log shows why the last
                    // attempt failed.
                    jsonResponse = e.ToString();
                    continue;
                }
            }

            if (!isSuccess)
            {
                // The method returns nothing, so this log entry is the only trace of a failed
                // insert.
                Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + jsonRequest + "\r\nResponse:\r\n" + jsonResponse);
            }
        }

        /// <summary>
        /// ヒトサラのお知らせ更新
        /// </summary>
        /// <param name="prmHitosaraOshiraseboard">ヒトサラのお知らせEntity</param>
        public static void UpdateHitosaraOshiraseboard(HitosaraOshiraseboardEntity prmHitosaraOshiraseboard)
        {
            // Uses the same five-attempt pattern as the insert; the difference is the key object
            // added to the request.
            bool isSuccess = false;
            String jsonResponse = "";
            String jsonRequest = "";
            // 5回リトライ
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                try
                {
                    // JSONシリアライズ
                    DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(HitosaraOshiraseboardEntity));
                    using (MemoryStream ms = new MemoryStream())
                    {
                        js.WriteObject(ms, prmHitosaraOshiraseboard);
                        jsonRequest = Encoding.UTF8.GetString(ms.ToArray());
                    }
                    // The date conversion runs before the key object is added, so the key values
                    // never pass through ConvertDateFormat.
                    jsonRequest = ConvertDateFormat(jsonRequest);

                    // The key picks the row by the entity's own shop, sub content and template
                    // ids, and json carries the full serialized entity, e.g.
                    // [{"key":{"shop_id":"12","sub_content_id":"a","template_id":"3"},"json":{...}}].
                    jsonRequest = "[{\"key\":{" +
                                        "\"shop_id\":\"" + prmHitosaraOshiraseboard.ShopID.ToString() + "\"," +
                                        "\"sub_content_id\":\"" + prmHitosaraOshiraseboard.SubContentID + "\"," +
                                        "\"template_id\":\"" + prmHitosaraOshiraseboard.TemplateID.ToString() + "\"" +
                                        "},\"json\":" + jsonRequest + "}]";

                    using (WebClient webCli = GetWebClient())
                    {
                        webCli.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        jsonResponse = webCli.UploadString("http://cp.service.example/blapi/table:t_hitosara_oshiraseboard/mode:update/", "json=" + EncryptJsonString(jsonRequest));
                    }
                    // Success again means the raw reply is exactly "0"; any other text leads to
                    // another attempt.
                    if (jsonResponse == "0")
                    {
                        isSuccess = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    jsonResponse = e.ToString();
                    continue;
                }
            }

            if (!isSuccess)
            {
                // Logs the full key-plus-json request, so the identifiers of the row that failed
                // to update are visible.
                Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + jsonRequest + "\r\nResponse:\r\n" + jsonResponse);
            }
        }
        /// <summary>
        /// ヒトサラのお知らせ削除
        /// </summary>
        /// <param name="prmShopId">店舗ID</param>
        /// <returns>成功可否</returns>
        public static bool DeleteHitosaraOshiraseboard(long prmShopId)
        {
            // This is the only writer whose outcome is returned to the caller rather than only
            // logged.
            bool isSuccess = false;
            String jsonResponse = "";
            String jsonRequest = "";
            // 5回リトライ
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                try
                {
                    // Only shop_id is sent, with no sub content or template id, unlike the select
                    // and update requests.
                    jsonRequest = "[{\"json\":{" +
                                    "\"shop_id\":\"" + prmShopId.ToString() + "\"" +
                                    "}}]";
                    using (WebClient webCli = GetWebClient())
                    {
                        webCli.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        jsonResponse = webCli.UploadString("http://cp.service.example/blapi/table:t_hitosara_oshiraseboard/mode:delete/", "json=" + EncryptJsonString(jsonRequest));
                    }
                    // Success requires the raw reply to be exactly "0", as in the other writers.
                    if (jsonResponse == "0")
                    {
                        isSuccess = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    jsonResponse = e.ToString();
                    continue;
                }
            }

            if (!isSuccess)
            {
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + jsonRequest + "\r\nResponse:\r\n" + jsonResponse);
            }

            // True only when some attempt got the reply "0". After five failed attempts it is
            // false and the error has already been logged.
            return isSuccess;
        }
        #endregion

        #region ホットペッパーメッセージ
        /// <summary>
        /// ホットペッパーメッセージテーブルの全件取得
        /// </summary>
        /// <returns>ホットペッパーメッセージテーブルListEntity</returns>
        public static List<HotpepperMessageEntity> FindHotpepperMessage()
        {
            // This method has no request variable, so its failure log can show only the last reply
            // or exception text.
            bool isSuccess = false;
            String jsonResponse = "";
            List<HotpepperMessageEntity> ret = new List<HotpepperMessageEntity>();
            // 5回リトライ
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                try
                {
                    using (WebClient webCli = GetWebClient())
                    {
                        // Posts the field json with an empty value and no encrypted payload. It
                        // also adds no Content-Type header here, unlike the other calls.
                        jsonResponse = webCli.UploadString("http://cp.service.example/blapi/table:t_hotpepper_message/mode:find/", "json=");
                        // The reply is decrypted before parsing, as in the select methods.
                        jsonResponse = DecryptJsonString(jsonResponse);
                    }

                    // An empty decrypted reply leaves the try block without a break, so the
                    // request is retried.
                    if (jsonResponse != "")
                    {
                        var serializer = new JavaScriptSerializer();
                        List<Dictionary<string, object>> result = serializer.Deserialize<List<Dictionary<string, object>>>(jsonResponse);

                        if (result.Count > 0)
                        {
                            foreach (var d in result)
                            {
                                // Column lookups and casts follow the same rules as in the notice
                                // board reader; a missing column or non-string value retries the
                                // whole request.
                                String shop_id = (String)d["shop_id"];
                                String sub_content_id = (String)d["sub_content_id"];
                                String template_id = (String)d["template_id"];
                                String template_name = (String)d["template_name"];
                                String message = (String)d["message"];
                                String regist_date = (String)d["regist_date"];
                                String update_date = (String)d["update_date"];

                                StringBuilder sb = new StringBuilder();
                                HotpepperMessageEntity entity = new HotpepperMessageEntity();
                                if (!String.IsNullOrEmpty(shop_id))
                                {
                                    Int64 val64 = 0;
                                    if (Int64.TryParse(shop_id, out val64))
                                    {
                                        entity.ShopID = val64;
                                    }
                                    else
                                    {
                                        sb.Append("shop_idエラー[" + shop_id + "]\r\n");
                                    }
                                }
                                else
                                {
                                    sb.Append("shop_idが空です\r\n");
                                }

                                if (!String.IsNullOrEmpty(sub_content_id))
                                {
                                    entity.SubContentID = sub_content_id;
                                }
                                else
                                {
                                    sb.Append("sub_content_idが空です\r\n");
                                }
                                
                                if (!String.IsNullOrEmpty(template_id))
                                {
                                    int val = 0;
                                    if (int.TryParse(template_id, out val))
                                    {
                                        entity.TemplateID = val;
                                    }
                                    else
                                    {
                                        sb.Append("template_idエラー[" + template_id + "]\r\n");
                                    }
                                }
                                else
                                {
                                    sb.Append("template_idが空です\r\n");
                                }
                                entity.TemplateName = template_name;
                                // The message is HTML-decoded and never causes a row to be
                                // skipped; an empty message is accepted.
                                entity.HotpepperMessage = HttpUtility.HtmlDecode(message);

                                // Message rows have no all-zero date exception, so any date text
                                // that is present must parse.
                                if (!String.IsNullOrEmpty(regist_date))
                                {
                                    DateTime val = CommonDefine.NullDate;
                                    if (DateTime.TryParse(regist_date, out val))
                                    {
                                        entity.RegistDate = val;
                                    }
                                    else
                                    {
                                        sb.Append("regist_dateエラー[" + regist_date + "]\r\n");
                                    }
                                }
                                if (!String.IsNullOrEmpty(update_date))
                                {
                                    DateTime val = CommonDefine.NullDate;
                                    if (DateTime.TryParse(update_date, out val))
                                    {
                                        entity.UpdateDate = val;
                                    }
                                    else
                                    {
                                        sb.Append("update_dateエラー[" + update_date + "]\r\n");
                                    }
                                }

                                // Each bad row is logged once with its identifiers and left out of
                                // the list, while the other rows are still added.
                                if (!String.IsNullOrEmpty(sb.ToString()))
                                {
                                    sb.Append("ShopID[" + shop_id + "]" +
                                                    "SubContentID[" + sub_content_id + "]" +
                                                    "TemplateID[" + template_id + "]データをスキップします");
                                    Log.Output(Log.LogKindError, "データエラー", sb.ToString());
                                    continue;
                                }

                                // Every valid row is added, in the order the reply lists them.
                                ret.Add(entity);
                            }
                        }

                        // Counts as success even when every row was skipped, so the caller gets an
                        // empty list without any retry.
                        isSuccess = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    jsonResponse = e.ToString();
                    continue;
                }
            }

            if (!isSuccess)
            {
                // Logs only the last reply or exception text, since no request body exists for
                // this call.
                Log.Output(Log.LogKindError, "全件取得失敗", jsonResponse);
            }


            // An empty list is returned both on failure and when the table has no usable rows.
            return ret;
        }

        /// <summary>
        /// ホットペッパーメッセージテーブルからListEntityを取得
        /// </summary>
        /// <param name="prmShopId">店舗ID</param>
        /// <returns>ホットペッパーメッセージテーブルListEntity</returns>
        public static List<HotpepperMessageEntity> SelectHotpepperMessage(long prmShopId)
        {
            bool isSuccess = false;
            String jsonResponse = "";
            String jsonRequest = "";
            // Collects every valid row for the shop; a failure or a reply with no rows both leave
            // it empty.
            List<HotpepperMessageEntity> ret = new List<HotpepperMessageEntity>();
            // 5回リトライ
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                try
                {
                    // Only shop_id is sent, so the reply can hold rows for several sub contents
                    // and templates.
                    jsonRequest = "[{\"json\":{" +
                                "\"shop_id\":\"" + prmShopId.ToString() + "\"" +
                                "}}]";

                    using (WebClient webCli = GetWebClient())
                    {
                        webCli.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        jsonResponse = webCli.UploadString("http://cp.service.example/blapi/table:t_hotpepper_message/mode:select/", "json=" + EncryptJsonString(jsonRequest));
                        jsonResponse = DecryptJsonString(jsonResponse);
                    }

                    // An empty decrypted reply triggers another attempt, as in the other readers.
                    if (jsonResponse != "")
                    {
                        var serializer = new JavaScriptSerializer();
                        List<Dictionary<string, object>> result = serializer.Deserialize<List<Dictionary<string, object>>>(jsonResponse);

                        if (result.Count > 0)
                        {
                            foreach (var d in result)
                            {
                                // Uses the same column set as the full read, with the same
                                // exception-driven retry when a column is missing or not a string.
                                String shop_id = (String)d["shop_id"];
                                String sub_content_id = (String)d["sub_content_id"];
                                String template_id = (String)d["template_id"];
                                String template_name = (String)d["template_name"];
                                String message = (String)d["message"];
                                String regist_date = (String)d["regist_date"];
                                String update_date = (String)d["update_date"];

                                StringBuilder sb = new StringBuilder();
                                HotpepperMessageEntity entity = new HotpepperMessageEntity();
                                if (!String.IsNullOrEmpty(shop_id))
                                {
                                    Int64 val64 = 0;
                                    if (Int64.TryParse(shop_id, out val64))
                                    {
                                        entity.ShopID = val64;
                                    }
                                    else
                                    {
                                        sb.Append("shop_idエラー[" + shop_id + "]\r\n");
                                    }
                                }
                                else
                                {
                                    sb.Append("shop_idが空です\r\n");
                                }

                                if (!String.IsNullOrEmpty(sub_content_id))
                                {
                                    entity.SubContentID = sub_content_id;
                                }
                                else
                                {
                                    sb.Append("sub_content_idが空です\r\n");
                                }

                                if (!String.IsNullOrEmpty(template_id))
                                {
                                    int val = 0;
                                    if (int.TryParse(template_id, out val))
                                    {
                                        entity.TemplateID = val;
                                    }
                                    else
                                    {
                                        sb.Append("template_idエラー[" + template_id + "]\r\n");
                                    }
                                }
                                else
                                {
                                    sb.Append("template_idが空です\r\n");
                                }
                                entity.TemplateName = template_name;
                                entity.HotpepperMessage = HttpUtility.HtmlDecode(message);

                                if (!String.IsNullOrEmpty(regist_date))
                                {
                                    DateTime val = CommonDefine.NullDate;
                                    if (DateTime.TryParse(regist_date, out val))
                                    {
                                        entity.RegistDate = val;
                                    }
                                    else
                                    {
                                        sb.Append("regist_dateエラー[" + regist_date + "]\r\n");
                                    }
                                }
                                if (!String.IsNullOrEmpty(update_date))
                                {
                                    DateTime val = CommonDefine.NullDate;
                                    if (DateTime.TryParse(update_date, out val))
                                    {
                                        entity.UpdateDate = val;
                                    }
                                    else
                                    {
                                        sb.Append("update_dateエラー[" + update_date + "]\r\n");
                                    }
                                }

                                // A row with any parse error is logged and left out, while the
                                // remaining rows are still collected.
                                if (!String.IsNullOrEmpty(sb.ToString()))
                                {
                                    sb.Append("ShopID[" + shop_id + "]" +
                                                    "SubContentID[" + sub_content_id + "]" +
                                                    "TemplateID[" + template_id + "]データをスキップします");
                                    Log.Output(Log.LogKindError, "データエラー", sb.ToString());
                                    continue;
                                }

                                // Unlike the single-row select, every valid row is kept instead of
                                // stopping at the first.
                                ret.Add(entity);
                            }
                        }

                        // Reached for any nonempty parsed reply, even when all rows were skipped.
                        isSuccess = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    jsonResponse = e.ToString();
                    continue;
                }
            }

            if (!isSuccess)
            {
                // Logs the request with the shop id and the last reply or exception text.
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + jsonRequest + "\r\nResponse:\r\n" + jsonResponse);
            }

            // The list may be partial when some rows were skipped for bad data.
            return ret;
        }

        /// <summary>
        /// ホットペッパーメッセージテーブルからEntityを取得
        /// </summary>
        /// <param name="prmShopId">店舗ID</param>
        /// <param name="prmSubContentId">サブコンテンツID</param>
        /// <param name="prmTemplateId">テンプレートID</param>
        /// <returns>ホットペッパーメッセージテーブルEntity</returns>
        public static HotpepperMessageEntity SelectHotpepperMessage(
                long prmShopId,
                String prmSubContentId,
                int prmTemplateId)
        {
            bool isSuccess = false;
            String jsonResponse = "";
            String jsonRequest = "";
            // Returned unchanged when no row is valid, so callers get a default entity rather than
            // null.
            HotpepperMessageEntity ret = new HotpepperMessageEntity();

            // 5回リトライ
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                try
                {
                    // Sends all three identifiers as JSON strings, the same request shape as the
                    // notice board select.
                    jsonRequest = "[{\"json\":{" +
                                "\"shop_id\":\"" + prmShopId.ToString() + "\"," +
                                "\"sub_content_id\":\"" + prmSubContentId + "\"," +
                                "\"template_id\":\"" + prmTemplateId.ToString() + "\"" +
                                "}}]";

                    using (WebClient webCli = GetWebClient())
                    {
                        webCli.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        jsonResponse = webCli.UploadString("http://cp.service.example/blapi/table:t_hotpepper_message/mode:select/", "json=" + EncryptJsonString(jsonRequest));
                        jsonResponse = DecryptJsonString(jsonResponse);
                    }

                    // An empty decrypted reply leaves the try block without a break, so another
                    // attempt follows.
                    if (jsonResponse != "")
                    {
                        var serializer = new JavaScriptSerializer();
                        List<Dictionary<string, object>> result = serializer.Deserialize<List<Dictionary<string, object>>>(jsonResponse);

                        if (result.Count > 0)
                        {
                            foreach (var d in result)
                            {
                                String shop_id = (String)d["shop_id"];
                                String sub_content_id = (String)d["sub_content_id"];
                                String template_id = (String)d["template_id"];
                                String template_name = (String)d["template_name"];
                                String message = (String)d["message"];
                                String regist_date = (String)d["regist_date"];
                                String update_date = (String)d["update_date"];

                                StringBuilder sb = new StringBuilder();
                                HotpepperMessageEntity entity = new HotpepperMessageEntity();
                                if (!String.IsNullOrEmpty(shop_id))
                                {
                                    Int64 val64 = 0;
                                    if (Int64.TryParse(shop_id, out val64))
                                    {
                                        entity.ShopID = val64;
                                    }
                                    else
                                    {
                                        sb.Append("shop_idエラー[" + shop_id + "]\r\n");
                                    }
                                }
                                else
                                {
                                    sb.Append("shop_idが空です\r\n");
                                }

                                if (!String.IsNullOrEmpty(sub_content_id))
                                {
                                    entity.SubContentID = sub_content_id;
                                }
                                else
                                {
                                    sb.Append("sub_content_idが空です\r\n");
                                }

                                if (!String.IsNullOrEmpty(template_id))
                                {
                                    int val = 0;
                                    if (int.TryParse(template_id, out val))
                                    {
                                        entity.TemplateID = val;
                                    }
                                    else
                                    {
                                        sb.Append("template_idエラー[" + template_id + "]\r\n");
                                    }
                                }
                                else
                                {
                                    sb.Append("template_idが空です\r\n");
                                }
                                entity.TemplateName = template_name;
                                entity.HotpepperMessage = HttpUtility.HtmlDecode(message);

                                if (!String.IsNullOrEmpty(regist_date))
                                {
                                    DateTime val = CommonDefine.NullDate;
                                    if (DateTime.TryParse(regist_date, out val))
                                    {
                                        entity.RegistDate = val;
                                    }
                                    else
                                    {
                                        sb.Append("regist_dateエラー[" + regist_date + "]\r\n");
                                    }
                                }
                                if (!String.IsNullOrEmpty(update_date))
                                {
                                    DateTime val = CommonDefine.NullDate;
                                    if (DateTime.TryParse(update_date, out val))
                                    {
                                        entity.UpdateDate = val;
                                    }
                                    else
                                    {
                                        sb.Append("update_dateエラー[" + update_date + "]\r\n");
                                    }
                                }

                                if (!String.IsNullOrEmpty(sb.ToString()))
                                {
                                    sb.Append("ShopID[" + shop_id + "]" +
                                                    "SubContentID[" + sub_content_id + "]" +
                                                    "TemplateID[" + template_id + "]データをスキップします");
                                    Log.Output(Log.LogKindError, "データエラー", sb.ToString());
                                    continue;
                                }

                                // The first valid row wins; this break leaves the foreach, and the
                                // break after it ends the retry loop.
                                ret = entity;
                                break;
                            }
                        }
                        // Counts as success even when every row was skipped, leaving the default
                        // entity in ret.
                        isSuccess = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    jsonResponse = e.ToString();
                    continue;
                }
            }
            if (!isSuccess)
            {
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + jsonRequest + "\r\nResponse:\r\n" + jsonResponse);
            }

            // A failed fetch and a missing row both return the default entity, so only the log
            // tells them apart.
            return ret;
        }

        /// <summary>
        /// ホットペッパメッセージ挿入
        /// </summary>
        /// <param name="prmHotpepperMessage">ホットペッパーメッセージEntity</param>
        public static void InsertHotpepperMessage(HotpepperMessageEntity prmHotpepperMessage)
        {
            // Follows the same pattern as the notice board insert, but serializes a message entity
            // and posts it to the message table path.
            bool isSuccess = false;
            String jsonResponse = "";
            String jsonRequest = "";
            // 5回リトライ
            for (int retryCount = 0; retryCount < 5; retryCount++)
            {
                try
                {
                    // JSONシリアライズ
                    DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(HotpepperMessageEntity));
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // DataContractJsonSerializer writes the entity's DateTime values in its
                        // "\/Date(...)\/" form before ConvertDateFormat runs.
                        js.WriteObject(ms, prmHotpepperMessage);
                        jsonRequest = Encoding.UTF8.GetString(ms.ToArray());
                    }
                    // ConvertDateFormat runs on the entity JSON alone, before it is wrapped under
                    // the json property.
                    jsonRequest = ConvertDateFormat(jsonRequest);
                    jsonRequest = "[{\"json\":" + jsonRequest + "}]";

                    using (WebClient webCli = GetWebClient())
                    {
                        webCli.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        jsonResponse = webCli.UploadString("http://cp.service.example/blapi/table:t_hotpepper_message/mode:insert/", "json=" + EncryptJsonString(jsonRequest));
                    }
                    // Only the raw reply "0" counts as success; any other reply makes the same
                    // insert be posted again.
                    if (jsonResponse == "0")
                    {
                        isSuccess = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    jsonResponse = e.ToString();
                    continue;
                }
            }

            if (!isSuccess)
            {
                // The method returns nothing, so this entry with the request and the last reply is
                // the only trace of a failed insert.
                Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + jsonRequest + "\r\nResponse:\r\n" + jsonResponse);
            }
        }
        #endregion
    }
}
