/*
 * Reads, inserts, updates and deletes rows of a remote timer template table by posting encrypted
 * JSON to per-mode web API endpoints. Each method builds its request JSON by hand, or for writes
 * with DataContractJsonSerializer. It makes up to five attempts, each with a fresh WebClient from
 * GetWebClient, and writes one error log entry only if every attempt fails. Select decrypts the
 * reply and validates each returned row field by field before using it, while insert, update and
 * delete treat only the literal reply "0" as success. Nothing is shared between calls beyond the
 * helpers EncryptJsonString, DecryptJsonString, ConvertDateFormat and Log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Web.Script.Serialization;

namespace ValriTia
{
    public static partial class PhpAccess
    {
        #region TimerTemplate
        /// <summary>
        /// タイマーテンプレートテーブルの選択を行います
        /// </summary>
        /// <param name="prmShopId">店舗ID</param>
        /// <param name="prmContentId">親HTMLコンテンツID</param>
        /// <param name="prmYoubiId">曜日ID</param>
        public static TimerTemplateEntity SelectTimerTemplate(Int64 prmShopId, String prmContentId, String prmYoubiId)
        {
            // isSuccess turns true only once a response has been deserialized, and it alone
            // decides whether the failure log at the end is written.
            bool isSuccess = false;
            // Holds the last raw reply, or the text of the last exception, so the failure log can
            // show what went wrong on the final attempt.
            string stResponse = "";

            // This is the fallback result, returned as-is when the call fails, the server returns
            // no rows, or every row fails validation; apart from the KuusekiId slots it keeps the
            // entity's defaults.
            TimerTemplateEntity retTimerTemplateEntity = new TimerTemplateEntity();
            // All 24 KuusekiId slots start as "0" only on this fallback entity; a row that passes
            // validation replaces the whole object, so these defaults never mix with returned
            // data.
            retTimerTemplateEntity.KuusekiId1 = "0";
            retTimerTemplateEntity.KuusekiId2 = "0";
            retTimerTemplateEntity.KuusekiId3 = "0";
            retTimerTemplateEntity.KuusekiId4 = "0";
            retTimerTemplateEntity.KuusekiId5 = "0";
            retTimerTemplateEntity.KuusekiId6 = "0";
            retTimerTemplateEntity.KuusekiId7 = "0";
            retTimerTemplateEntity.KuusekiId8 = "0";
            retTimerTemplateEntity.KuusekiId9 = "0";
            retTimerTemplateEntity.KuusekiId10 = "0";
            retTimerTemplateEntity.KuusekiId11 = "0";
            retTimerTemplateEntity.KuusekiId12 = "0";
            retTimerTemplateEntity.KuusekiId13 = "0";
            retTimerTemplateEntity.KuusekiId14 = "0";
            retTimerTemplateEntity.KuusekiId15 = "0";
            retTimerTemplateEntity.KuusekiId16 = "0";
            retTimerTemplateEntity.KuusekiId17 = "0";
            retTimerTemplateEntity.KuusekiId18 = "0";
            retTimerTemplateEntity.KuusekiId19 = "0";
            retTimerTemplateEntity.KuusekiId20 = "0";
            retTimerTemplateEntity.KuusekiId21 = "0";
            retTimerTemplateEntity.KuusekiId22 = "0";
            retTimerTemplateEntity.KuusekiId23 = "0";
            retTimerTemplateEntity.KuusekiId24 = "0";

            // The three key values are placed between quotes without escaping. For shop 12,
            // content "abc" and youbi "1" the body is
            // [{"json":{"shop_id":"12","content_id":"abc","youbi_id":"1"}}], so content and youbi
            // IDs must not contain characters that need JSON escaping.
            string jsonString = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\",\"content_id\":\"" + prmContentId + "\",\"youbi_id\":\"" + prmYoubiId + "\"}}]";
            // Up to five attempts with no delay between them; an attempt ends early through
            // continue on a transport or parse exception, and the loop is left through break once
            // a response parses.
            for (int i = 0; i < 5; i++)
            {
                // A new client is created and disposed on each attempt, so headers added below
                // never pile up across retries.
                using (WebClient webClient = GetWebClient())
                {
                    // The body is sent as a form field named json, so the server reads the
                    // encrypted payload from that field.
                    webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    try
                    {
                        // The request JSON is encrypted before posting to the select endpoint.
                        stResponse = webClient.UploadString("http://cp.shopservice.example/blapi/table:t_timer_template/mode:select/", "json=" + EncryptJsonString(jsonString));
                        // The reply is decrypted before it is treated as JSON; if decryption
                        // throws, the catch below treats it like a network failure and retries.
                        stResponse = DecryptJsonString(stResponse);
                    }
                    catch (Exception ex)
                    {
                        // Replacing the response with the exception text keeps the latest failure
                        // for the final log; continue skips the parse and starts the next attempt.
                        stResponse = ex.ToString();
                        continue;
                    }
                }

                // An empty reply neither sets isSuccess nor breaks, so the loop simply moves on to
                // the next attempt; five empty replies end in the failure log with an empty
                // Response section.
                if (stResponse != "")
                {
                    //JavaScriptSerializerのインスタンスを生成
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    //JSONデータをデシリアライズ
                    List<Dictionary<string, object>> json;
                    try
                    {
                        // The decrypted reply must be a JSON array of objects; a single object or
                        // malformed text throws here and triggers another attempt.
                        json = serializer.Deserialize<List<Dictionary<string, object>>>(stResponse);
                    }
                    catch (Exception ex)
                    {
                        // Parse failures are recorded and retried in the same way as transport
                        // failures.
                        stResponse = ex.ToString();
                        continue;
                    }

                    //取得したデータがあるならば
                    if (json.Count > 0)
                    {
                        // Rows are scanned in server order and the first one that passes every
                        // check becomes the result; rows with errors are logged and skipped.
                        foreach (var jsonItem in json)
                        {
                            // Every key read here must be present in the row, or the dictionary
                            // indexer throws KeyNotFoundException outside any try block and the
                            // exception leaves the method. Each value must be a JSON string or
                            // null, because JavaScriptSerializer turns JSON numbers into numeric
                            // types and the String cast would then throw InvalidCastException.
                            String id_shop_id = (String)jsonItem["shop_id"];
                            String id_content_id = (String)jsonItem["content_id"];
                            String id_youbi = (String)jsonItem["youbi_id"];
                            String id_valid = (String)jsonItem["valid"];
                            String id_time1 = (String)jsonItem["time1"];
                            String id_time2 = (String)jsonItem["time2"];
                            String id_time3 = (String)jsonItem["time3"];
                            String id_time4 = (String)jsonItem["time4"];
                            String id_time5 = (String)jsonItem["time5"];
                            String id_time6 = (String)jsonItem["time6"];
                            String id_time7 = (String)jsonItem["time7"];
                            String id_time8 = (String)jsonItem["time8"];
                            String id_time9 = (String)jsonItem["time9"];
                            String id_time10 = (String)jsonItem["time10"];
                            String id_time11 = (String)jsonItem["time11"];
                            String id_time12 = (String)jsonItem["time12"];
                            String id_time13 = (String)jsonItem["time13"];
                            String id_time14 = (String)jsonItem["time14"];
                            String id_time15 = (String)jsonItem["time15"];
                            String id_time16 = (String)jsonItem["time16"];
                            String id_time17 = (String)jsonItem["time17"];
                            String id_time18 = (String)jsonItem["time18"];
                            String id_time19 = (String)jsonItem["time19"];
                            String id_time20 = (String)jsonItem["time20"];
                            String id_time21 = (String)jsonItem["time21"];
                            String id_time22 = (String)jsonItem["time22"];
                            String id_time23 = (String)jsonItem["time23"];
                            String id_time24 = (String)jsonItem["time24"];
                            String id_sub_content_id1 = (String)jsonItem["sub_content_id1"];
                            String id_sub_content_id2 = (String)jsonItem["sub_content_id2"];
                            String id_sub_content_id3 = (String)jsonItem["sub_content_id3"];
                            String id_sub_content_id4 = (String)jsonItem["sub_content_id4"];
                            String id_sub_content_id5 = (String)jsonItem["sub_content_id5"];
                            String id_sub_content_id6 = (String)jsonItem["sub_content_id6"];
                            String id_sub_content_id7 = (String)jsonItem["sub_content_id7"];
                            String id_sub_content_id8 = (String)jsonItem["sub_content_id8"];
                            String id_sub_content_id9 = (String)jsonItem["sub_content_id9"];
                            String id_sub_content_id10 = (String)jsonItem["sub_content_id10"];
                            String id_sub_content_id11 = (String)jsonItem["sub_content_id11"];
                            String id_sub_content_id12 = (String)jsonItem["sub_content_id12"];
                            String id_sub_content_id13 = (String)jsonItem["sub_content_id13"];
                            String id_sub_content_id14 = (String)jsonItem["sub_content_id14"];
                            String id_sub_content_id15 = (String)jsonItem["sub_content_id15"];
                            String id_sub_content_id16 = (String)jsonItem["sub_content_id16"];
                            String id_sub_content_id17 = (String)jsonItem["sub_content_id17"];
                            String id_sub_content_id18 = (String)jsonItem["sub_content_id18"];
                            String id_sub_content_id19 = (String)jsonItem["sub_content_id19"];
                            String id_sub_content_id20 = (String)jsonItem["sub_content_id20"];
                            String id_sub_content_id21 = (String)jsonItem["sub_content_id21"];
                            String id_sub_content_id22 = (String)jsonItem["sub_content_id22"];
                            String id_sub_content_id23 = (String)jsonItem["sub_content_id23"];
                            String id_sub_content_id24 = (String)jsonItem["sub_content_id24"];
                            String id_template_id1 = (String)jsonItem["template_id1"];
                            String id_template_id2 = (String)jsonItem["template_id2"];
                            String id_template_id3 = (String)jsonItem["template_id3"];
                            String id_template_id4 = (String)jsonItem["template_id4"];
                            String id_template_id5 = (String)jsonItem["template_id5"];
                            String id_template_id6 = (String)jsonItem["template_id6"];
                            String id_template_id7 = (String)jsonItem["template_id7"];
                            String id_template_id8 = (String)jsonItem["template_id8"];
                            String id_template_id9 = (String)jsonItem["template_id9"];
                            String id_template_id10 = (String)jsonItem["template_id10"];
                            String id_template_id11 = (String)jsonItem["template_id11"];
                            String id_template_id12 = (String)jsonItem["template_id12"];
                            String id_template_id13 = (String)jsonItem["template_id13"];
                            String id_template_id14 = (String)jsonItem["template_id14"];
                            String id_template_id15 = (String)jsonItem["template_id15"];
                            String id_template_id16 = (String)jsonItem["template_id16"];
                            String id_template_id17 = (String)jsonItem["template_id17"];
                            String id_template_id18 = (String)jsonItem["template_id18"];
                            String id_template_id19 = (String)jsonItem["template_id19"];
                            String id_template_id20 = (String)jsonItem["template_id20"];
                            String id_template_id21 = (String)jsonItem["template_id21"];
                            String id_template_id22 = (String)jsonItem["template_id22"];
                            String id_template_id23 = (String)jsonItem["template_id23"];
                            String id_template_id24 = (String)jsonItem["template_id24"];
                            String id_kuuseki_id1 = (String)jsonItem["kuuseki_id1"];
                            String id_kuuseki_id2 = (String)jsonItem["kuuseki_id2"];
                            String id_kuuseki_id3 = (String)jsonItem["kuuseki_id3"];
                            String id_kuuseki_id4 = (String)jsonItem["kuuseki_id4"];
                            String id_kuuseki_id5 = (String)jsonItem["kuuseki_id5"];
                            String id_kuuseki_id6 = (String)jsonItem["kuuseki_id6"];
                            String id_kuuseki_id7 = (String)jsonItem["kuuseki_id7"];
                            String id_kuuseki_id8 = (String)jsonItem["kuuseki_id8"];
                            String id_kuuseki_id9 = (String)jsonItem["kuuseki_id9"];
                            String id_kuuseki_id10 = (String)jsonItem["kuuseki_id10"];
                            String id_kuuseki_id11 = (String)jsonItem["kuuseki_id11"];
                            String id_kuuseki_id12 = (String)jsonItem["kuuseki_id12"];
                            String id_kuuseki_id13 = (String)jsonItem["kuuseki_id13"];
                            String id_kuuseki_id14 = (String)jsonItem["kuuseki_id14"];
                            String id_kuuseki_id15 = (String)jsonItem["kuuseki_id15"];
                            String id_kuuseki_id16 = (String)jsonItem["kuuseki_id16"];
                            String id_kuuseki_id17 = (String)jsonItem["kuuseki_id17"];
                            String id_kuuseki_id18 = (String)jsonItem["kuuseki_id18"];
                            String id_kuuseki_id19 = (String)jsonItem["kuuseki_id19"];
                            String id_kuuseki_id20 = (String)jsonItem["kuuseki_id20"];
                            String id_kuuseki_id21 = (String)jsonItem["kuuseki_id21"];
                            String id_kuuseki_id22 = (String)jsonItem["kuuseki_id22"];
                            String id_kuuseki_id23 = (String)jsonItem["kuuseki_id23"];
                            String id_kuuseki_id24 = (String)jsonItem["kuuseki_id24"];
                            String id_regist_date = (String)jsonItem["regist_date"];
                            String id_update_date = (String)jsonItem["update_date"];

                            // sb collects one line per problem found in this row; if it is
                            // non-empty after all checks, the row is rejected as a whole rather
                            // than partly used.
                            StringBuilder sb = new StringBuilder();
                            // Each row fills its own fresh entity, so a rejected row leaves
                            // nothing in the result.
                            TimerTemplateEntity timerTemplateEntity = new TimerTemplateEntity();

                            #region エラーチェック
                            // shop_id is required and must parse as Int64: "12" gives ShopID 12,
                            // while "12a" or an empty value adds an error line and the row is
                            // skipped.
                            if (!String.IsNullOrEmpty(id_shop_id))
                            {
                                Int64 int64_shop_id = 0;
                                if (Int64.TryParse(id_shop_id, out int64_shop_id))
                                {
                                    timerTemplateEntity.ShopID = int64_shop_id;
                                }
                                else
                                {
                                    sb.Append("shop_idエラー[" + id_shop_id + "]\r\n");
                                }
                            }
                            else
                            {
                                sb.Append("shop_idが空です\r\n");
                            }

                            // content_id is required but only checked for presence; any non-empty
                            // text is accepted as-is.
                            if (!String.IsNullOrEmpty(id_content_id))
                            {
                                timerTemplateEntity.ContentID = id_content_id;
                            }
                            else
                            {
                                sb.Append("content_idが空です\r\n");
                            }

                            // youbi_id is required in the same way as content_id: any non-empty
                            // value is kept unchanged, null or empty rejects the row.
                            if (!String.IsNullOrEmpty(id_youbi))
                            {
                                timerTemplateEntity.YoubiID = id_youbi;
                            }
                            else
                            {
                                sb.Append("youbi_idが空です\r\n");
                            }

                            // Only the exact text "1" makes the row valid; "0", "true", "01", null
                            // or any other value give false without raising an error.
                            timerTemplateEntity.Valid = (id_valid == "1" ? true : false);

                            // The 24 time values and, below, the 24 sub content IDs are copied
                            // without checks, so they may be null or empty in the returned entity.
                            timerTemplateEntity.Time1 = id_time1;
                            timerTemplateEntity.Time2 = id_time2;
                            timerTemplateEntity.Time3 = id_time3;
                            timerTemplateEntity.Time4 = id_time4;
                            timerTemplateEntity.Time5 = id_time5;
                            timerTemplateEntity.Time6 = id_time6;
                            timerTemplateEntity.Time7 = id_time7;
                            timerTemplateEntity.Time8 = id_time8;
                            timerTemplateEntity.Time9 = id_time9;
                            timerTemplateEntity.Time10 = id_time10;
                            timerTemplateEntity.Time11 = id_time11;
                            timerTemplateEntity.Time12 = id_time12;
                            timerTemplateEntity.Time13 = id_time13;
                            timerTemplateEntity.Time14 = id_time14;
                            timerTemplateEntity.Time15 = id_time15;
                            timerTemplateEntity.Time16 = id_time16;
                            timerTemplateEntity.Time17 = id_time17;
                            timerTemplateEntity.Time18 = id_time18;
                            timerTemplateEntity.Time19 = id_time19;
                            timerTemplateEntity.Time20 = id_time20;
                            timerTemplateEntity.Time21 = id_time21;
                            timerTemplateEntity.Time22 = id_time22;
                            timerTemplateEntity.Time23 = id_time23;
                            timerTemplateEntity.Time24 = id_time24;
                            timerTemplateEntity.SubContentID1 = id_sub_content_id1;
                            timerTemplateEntity.SubContentID2 = id_sub_content_id2;
                            timerTemplateEntity.SubContentID3 = id_sub_content_id3;
                            timerTemplateEntity.SubContentID4 = id_sub_content_id4;
                            timerTemplateEntity.SubContentID5 = id_sub_content_id5;
                            timerTemplateEntity.SubContentID6 = id_sub_content_id6;
                            timerTemplateEntity.SubContentID7 = id_sub_content_id7;
                            timerTemplateEntity.SubContentID8 = id_sub_content_id8;
                            timerTemplateEntity.SubContentID9 = id_sub_content_id9;
                            timerTemplateEntity.SubContentID10 = id_sub_content_id10;
                            timerTemplateEntity.SubContentID11 = id_sub_content_id11;
                            timerTemplateEntity.SubContentID12 = id_sub_content_id12;
                            timerTemplateEntity.SubContentID13 = id_sub_content_id13;
                            timerTemplateEntity.SubContentID14 = id_sub_content_id14;
                            timerTemplateEntity.SubContentID15 = id_sub_content_id15;
                            timerTemplateEntity.SubContentID16 = id_sub_content_id16;
                            timerTemplateEntity.SubContentID17 = id_sub_content_id17;
                            timerTemplateEntity.SubContentID18 = id_sub_content_id18;
                            timerTemplateEntity.SubContentID19 = id_sub_content_id19;
                            timerTemplateEntity.SubContentID20 = id_sub_content_id20;
                            timerTemplateEntity.SubContentID21 = id_sub_content_id21;
                            timerTemplateEntity.SubContentID22 = id_sub_content_id22;
                            timerTemplateEntity.SubContentID23 = id_sub_content_id23;
                            timerTemplateEntity.SubContentID24 = id_sub_content_id24;

                            // Template IDs are optional: null or empty leaves TemplateID1 at the
                            // entity default with no error, while text that does not parse as
                            // Int32, such as "x" or "3000000000", adds the line
                            // "template_id1エラー[x]" and rejects the row.
                            if (!String.IsNullOrEmpty(id_template_id1))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id1, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID1 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id1エラー[" + id_template_id1 + "]\r\n");
                                }
                            }

                            // Slot 2 follows the same optional parse-or-reject rule as slot 1;
                            // each of the 24 slots is checked on its own, so several bad slots
                            // each add their own line to sb.
                            if (!String.IsNullOrEmpty(id_template_id2))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id2, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID2 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id2エラー[" + id_template_id2 + "]\r\n");
                                }
                            }
                            
                            // Same optional Int32 check for slot 3; a parsed value such as "7"
                            // sets TemplateID3 to 7.
                            if (!String.IsNullOrEmpty(id_template_id3))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id3, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID3 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id3エラー[" + id_template_id3 + "]\r\n");
                                }
                            }
                            
                            // Same optional Int32 check for slot 4.
                            if (!String.IsNullOrEmpty(id_template_id4))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id4, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID4 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id4エラー[" + id_template_id4 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 5.
                            if (!String.IsNullOrEmpty(id_template_id5))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id5, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID5 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id5エラー[" + id_template_id5 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 6.
                            if (!String.IsNullOrEmpty(id_template_id6))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id6, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID6 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id6エラー[" + id_template_id6 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 7.
                            if (!String.IsNullOrEmpty(id_template_id7))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id7, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID7 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id7エラー[" + id_template_id7 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 8.
                            if (!String.IsNullOrEmpty(id_template_id8))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id8, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID8 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id8エラー[" + id_template_id8 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 9.
                            if (!String.IsNullOrEmpty(id_template_id9))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id9, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID9 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id9エラー[" + id_template_id9 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 10; the error text includes the
                            // slot number so the log shows which slot failed.
                            if (!String.IsNullOrEmpty(id_template_id10))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id10, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID10 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id10エラー[" + id_template_id10 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 11.
                            if (!String.IsNullOrEmpty(id_template_id11))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id11, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID11 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id11エラー[" + id_template_id11 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 12.
                            if (!String.IsNullOrEmpty(id_template_id12))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id12, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID12 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id12エラー[" + id_template_id12 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 13.
                            if (!String.IsNullOrEmpty(id_template_id13))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id13, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID13 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id13エラー[" + id_template_id13 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 14.
                            if (!String.IsNullOrEmpty(id_template_id14))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id14, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID14 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id14エラー[" + id_template_id14 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 15.
                            if (!String.IsNullOrEmpty(id_template_id15))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id15, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID15 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id15エラー[" + id_template_id15 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 16.
                            if (!String.IsNullOrEmpty(id_template_id16))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id16, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID16 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id16エラー[" + id_template_id16 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 17.
                            if (!String.IsNullOrEmpty(id_template_id17))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id17, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID17 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id17エラー[" + id_template_id17 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 18.
                            if (!String.IsNullOrEmpty(id_template_id18))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id18, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID18 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id18エラー[" + id_template_id18 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 19.
                            if (!String.IsNullOrEmpty(id_template_id19))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id19, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID19 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id19エラー[" + id_template_id19 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 20.
                            if (!String.IsNullOrEmpty(id_template_id20))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id20, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID20 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id20エラー[" + id_template_id20 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 21.
                            if (!String.IsNullOrEmpty(id_template_id21))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id21, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID21 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id21エラー[" + id_template_id21 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 22.
                            if (!String.IsNullOrEmpty(id_template_id22))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id22, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID22 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id22エラー[" + id_template_id22 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for slot 23.
                            if (!String.IsNullOrEmpty(id_template_id23))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id23, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID23 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id23エラー[" + id_template_id23 + "]\r\n");
                                }
                            }

                            // Same optional Int32 check for the last slot, 24; after this every
                            // template slot has either a parsed value, the entity default, or an
                            // error line in sb.
                            if (!String.IsNullOrEmpty(id_template_id24))
                            {
                                Int32 int32_template_id = 0;
                                if (Int32.TryParse(id_template_id24, out int32_template_id))
                                {
                                    timerTemplateEntity.TemplateID24 = int32_template_id;
                                }
                                else
                                {
                                    sb.Append("template_id24エラー[" + id_template_id24 + "]\r\n");
                                }
                            }

                            // KuusekiId values are copied as-is onto the fresh entity, so a null
                            // from the server becomes null here rather than the "0" used by the
                            // fallback entity.
                            timerTemplateEntity.KuusekiId1 = id_kuuseki_id1;
                            timerTemplateEntity.KuusekiId2 = id_kuuseki_id2;
                            timerTemplateEntity.KuusekiId3 = id_kuuseki_id3;
                            timerTemplateEntity.KuusekiId4 = id_kuuseki_id4;
                            timerTemplateEntity.KuusekiId5 = id_kuuseki_id5;
                            timerTemplateEntity.KuusekiId6 = id_kuuseki_id6;
                            timerTemplateEntity.KuusekiId7 = id_kuuseki_id7;
                            timerTemplateEntity.KuusekiId8 = id_kuuseki_id8;
                            timerTemplateEntity.KuusekiId9 = id_kuuseki_id9;
                            timerTemplateEntity.KuusekiId10 = id_kuuseki_id10;
                            timerTemplateEntity.KuusekiId11 = id_kuuseki_id11;
                            timerTemplateEntity.KuusekiId12 = id_kuuseki_id12;
                            timerTemplateEntity.KuusekiId13 = id_kuuseki_id13;
                            timerTemplateEntity.KuusekiId14 = id_kuuseki_id14;
                            timerTemplateEntity.KuusekiId15 = id_kuuseki_id15;
                            timerTemplateEntity.KuusekiId16 = id_kuuseki_id16;
                            timerTemplateEntity.KuusekiId17 = id_kuuseki_id17;
                            timerTemplateEntity.KuusekiId18 = id_kuuseki_id18;
                            timerTemplateEntity.KuusekiId19 = id_kuuseki_id19;
                            timerTemplateEntity.KuusekiId20 = id_kuuseki_id20;
                            timerTemplateEntity.KuusekiId21 = id_kuuseki_id21;
                            timerTemplateEntity.KuusekiId22 = id_kuuseki_id22;
                            timerTemplateEntity.KuusekiId23 = id_kuuseki_id23;
                            timerTemplateEntity.KuusekiId24 = id_kuuseki_id24;

                            // Dates are optional; DateTime.TryParse uses the current culture, so
                            // the accepted text formats depend on the machine's culture settings,
                            // and unparsable text adds an error line that rejects the row.
                            if (!String.IsNullOrEmpty(id_regist_date))
                            {
                                // The NullDate starting value is only a placeholder for the out
                                // argument; RegistDate is set only when parsing succeeds, so a
                                // failed parse never writes it.
                                DateTime dt_regist_date = CommonDefine.NullDate;
                                if (DateTime.TryParse(id_regist_date, out dt_regist_date))
                                {
                                    timerTemplateEntity.RegistDate = dt_regist_date;
                                }
                                else
                                {
                                    sb.Append("regist_dateエラー[" + id_regist_date + "]\r\n");
                                }
                            }

                            // update_date follows the same optional, culture-dependent parse rule
                            // as regist_date.
                            if (!String.IsNullOrEmpty(id_update_date))
                            {
                                DateTime dt_update_date = CommonDefine.NullDate;
                                if (DateTime.TryParse(id_update_date, out dt_update_date))
                                {
                                    timerTemplateEntity.UpdateDate = dt_update_date;
                                }
                                else
                                {
                                    sb.Append("update_dateエラー[" + id_update_date + "]\r\n");
                                }
                            }
                            #endregion

                            // Any collected error line rejects the row as a whole, so partly valid
                            // rows are never returned.
                            if (!String.IsNullOrEmpty(sb.ToString()))
                            {
                                // The row's shop, content and youbi values are appended so the log
                                // entry identifies the skipped row even when one of those fields
                                // caused the error.
                                sb.Append("ShopID[" + id_shop_id + "]" + "ContentID[" + id_content_id + "]" + "YoubiID[" + id_youbi + "]" + "データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sb.ToString());
                                // continue moves on to the next row of the same reply; it does not
                                // start a new request.
                                continue;
                            }

                            // The first valid row replaces the fallback entity, and break stops
                            // scanning, so later rows are ignored even if they are valid.
                            retTimerTemplateEntity = timerTemplateEntity;
                            break;//データ完了の場合は終了する
                        }
                    }

                    // Reached for every reply that deserialized, including an empty array or one
                    // where all rows were rejected; in those cases the fallback entity is returned
                    // and no failure log is written.
                    isSuccess = true;
                    break;
                }
            }

            // Written only when no attempt produced a parsable reply; the log carries the
            // plaintext request JSON and the last reply or exception text.
            if (isSuccess == false)
            {
                Log.Output(Log.LogKindError, "取得失敗", "json:" + "\r\n" + jsonString + "\r\n" + "Response:" + "\r\n" + stResponse);
            }
            return retTimerTemplateEntity;
        }

        /// <summary>
        /// Sends one entity to the insert endpoint; it returns nothing, so callers cannot tell
        /// success from failure except through the error log.
        /// </summary>
        public static void InsertTimerTemplate(TimerTemplateEntity prmTimerTemplate)
        {
            bool isSuccess = false;
            string stResponse = "";

            string jsonString = "";

            // The body is rebuilt on every attempt from the same entity, so each retry posts
            // identical content.
            for (int i = 0; i < 5; i++)
            {
                // DataContractJsonSerializer writes the entity using its data contract, and
                // DateTime members come out in the serializer's \/Date(...)\/ form.
                System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(TimerTemplateEntity));
                using (MemoryStream mStream = new MemoryStream())
                {
                    ser.WriteObject(mStream, prmTimerTemplate);
                    // The serialized bytes are read back as UTF-8 text so they can be embedded in
                    // the outer JSON string.
                    jsonString = Encoding.UTF8.GetString(mStream.ToArray());
                }
                // The serialized text goes through ConvertDateFormat before it is wrapped, so the
                // date values the server receives are whatever that helper produces.
                jsonString = ConvertDateFormat(jsonString);

                // Wraps the payload with a key object built from the entity itself; for ShopID 12,
                // ContentID "abc" and YoubiID "1" the result is
                // [{"key":{"shop_id":"12","content_id":"abc","youbi_id":"1"},"json":{...}}]. The
                // key values are inserted without escaping, and a null ContentID or YoubiID
                // becomes an empty string.
                jsonString = "[{\"key\":{\"shop_id\":\"" + prmTimerTemplate.ShopID.ToString() + "\",\"content_id\":\"" + prmTimerTemplate.ContentID + "\",\"youbi_id\":\"" + prmTimerTemplate.YoubiID + "\"},\"json\":" + jsonString + "}]";

                using (WebClient webClient = GetWebClient())
                {
                    webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    try
                    {
                        // Unlike select, the reply is not decrypted here; it is compared as raw
                        // text.
                        stResponse = webClient.UploadString("http://cp.shopservice.example/blapi/table:t_timer_template/mode:insert/", "json=" + EncryptJsonString(jsonString));
                    }
                    catch (Exception ex)
                    {
                        // A failed post keeps the exception text for the final log and retries.
                        stResponse = ex.ToString();
                        continue;
                    }
                }

                // Only the exact reply "0" counts as success; any other text, including an empty
                // reply, leads to another attempt.
                if (stResponse == "0")
                {
                    isSuccess = true;
                    break;
                }
            }

            if (isSuccess == false)
            {
                // The log shows the last request JSON built before encryption and the last reply
                // or exception.
                Log.Output(Log.LogKindError, "挿入失敗", "json:" + "\r\n" + jsonString + "\r\n" + "Response:" + "\r\n" + stResponse);
            }
        }

        /// <summary>
        /// Sends one entity to the update endpoint with the same retry, success and logging rules
        /// as insert, and likewise returns nothing.
        /// </summary>
        public static void UpdateTimerTemplate(TimerTemplateEntity prmTimerTemplate)
        {
            bool isSuccess = false;
            string stResponse = "";

            string jsonString = "";

            for (int i = 0; i < 5; i++)
            {
                // Serialization is the same as for insert, so both endpoints receive the same
                // payload shape for a given entity.
                System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(TimerTemplateEntity));
                using (MemoryStream mStream = new MemoryStream())
                {
                    ser.WriteObject(mStream, prmTimerTemplate);
                    jsonString = Encoding.UTF8.GetString(mStream.ToArray());
                }
                // Dates are rewritten by ConvertDateFormat here as well, keeping the update
                // payload consistent with insert.
                jsonString = ConvertDateFormat(jsonString);

                // YoubiID has ToString called on it here, so it must not be null: a null throws
                // NullReferenceException outside the try block, and the exception leaves the
                // method without retrying or logging.
                jsonString = "[{\"key\":{\"shop_id\":\"" + prmTimerTemplate.ShopID.ToString() + "\",\"content_id\":\"" + prmTimerTemplate.ContentID + "\",\"youbi_id\":\"" + prmTimerTemplate.YoubiID.ToString() + "\"},\"json\":" + jsonString + "}]";

                using (WebClient webClient = GetWebClient())
                {
                    webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    try
                    {
                        // The same encrypted form post as insert, sent to the update mode of the
                        // table endpoint.
                        stResponse = webClient.UploadString("http://cp.shopservice.example/blapi/table:t_timer_template/mode:update/", "json=" + EncryptJsonString(jsonString));
                    }
                    catch (Exception ex)
                    {
                        // Transport errors are recorded and retried, as in the other methods.
                        stResponse = ex.ToString();
                        continue;
                    }
                }

                // As with insert, only the literal reply "0" ends the loop as a success.
                if (stResponse == "0")
                {
                    isSuccess = true;
                    break;
                }
            }

            if (isSuccess == false)
            {
                // Logged only after all five attempts fail to return "0".
                Log.Output(Log.LogKindError, "更新失敗", "json:" + "\r\n" + jsonString + "\r\n" + "Response:" + "\r\n" + stResponse);
            }
        }

        /// <summary>
        /// Deletes by shop ID alone, with no content or youbi key, and reports through its return
        /// value whether the server answered "0" within five attempts.
        /// </summary>
        public static Boolean DeleteTimerTemplate(Int64 prmShopId)
        {
            bool isSuccess = false;
            string stResponse = "";

            string jsonString = "";

            for (int i = 0; i < 5; i++)
            {
                // For shop 12 the body is [{"json":{"shop_id":"12"}}]; Int64.ToString yields only
                // digits and an optional minus sign, so no escaping is needed.
                jsonString = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";

                using (WebClient webClient = GetWebClient())
                {
                    webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    try
                    {
                        // The reply is compared raw without decryption, as in insert and update.
                        stResponse = webClient.UploadString("http://cp.shopservice.example/blapi/table:t_timer_template/mode:delete/", "json=" + EncryptJsonString(jsonString));
                    }
                    catch (Exception ex)
                    {
                        // The exception text is kept for the final log, and the next attempt
                        // begins.
                        stResponse = ex.ToString();
                        continue;
                    }
                }

                // Any reply other than exactly "0" triggers another attempt.
                if (stResponse == "0")
                {
                    isSuccess = true;
                    break;
                }
            }

            if (isSuccess == false)
            {
                Log.Output(Log.LogKindError, "削除失敗", "json:" + "\r\n" + jsonString + "\r\n" + "Response:" + "\r\n" + stResponse);
            }

            // false means all five attempts either threw or returned something other than "0", and
            // the failure has already been logged.
            return isSuccess;
        }

        #endregion
    }
}
