/*
 * Reads and writes rows of the t_tokusyu table, and reads all rows of t_saishin, by posting form
 * bodies of the shape json=... to a remote PHP endpoint through a fresh WebClient from
 * GetWebClient. Every method makes up to five attempts. An exception, an empty or unparseable
 * reply for reads, or any reply other than "0" for writes moves control to the next attempt, and
 * only after the fifth failure is the last response written through Log.Output. Read methods pass
 * the reply through DecryptJsonString, deserialize it as a list of string-keyed dictionaries and
 * validate each row into an entity, logging and skipping rows whose keys or dates do not parse.
 * Insert and update serialize the entity with DataContractJsonSerializer and run it through
 * ConvertDateFormat; every request except the two find calls wraps its JSON and passes it through
 * EncryptJsonString before sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using Microsoft.VisualBasic;
using System.Data.OleDb;
using System.Web;
using System.Security.Cryptography;

namespace ValriTia
{
    public static partial class PhpAccess
    {
        #region 特集
        /// <summary>
        /// テーブルの全データを取得し、TokusyuEntityのリストを返す
        /// </summary>
        /// <returns></returns>
        public static List<TokusyuEntity> FindTokusyu()
        {
            //エラー発生判定
            bool IsSuccess = false;
            //レスポンス内容
            string Response = "";
            //結果格納用
            List<TokusyuEntity> ret = new List<TokusyuEntity>();

            //5回まで試行
            for (int i = 0; i < 5; i++)
            {
                //PHP通信用クラス呼び出し
                using (WebClient client = GetWebClient())
                {
                    // The try covers only the upload and DecryptJsonString; a failure in either
                    // stores the exception text in Response, so it can appear in the final log if
                    // no later attempt succeeds.
                    try
                    {
                        //PHPへデータ送信
                        //送信データはjson=
                        Response = client.UploadString("http://cp.belmenia.example/blapi/table:t_tokusyu/mode:find/", "json=");
                        // The empty check below looks at the output of DecryptJsonString, not at
                        // the raw reply.
                        Response = DecryptJsonString(Response);
                    }
                    catch (Exception ex)
                    {
                        Response = ex.ToString();
                        // Leaving the using block through continue still disposes the client
                        // before the next attempt opens a new one.
                        continue;
                    }
                }

                // An empty response neither sets IsSuccess nor breaks, so the loop simply moves
                // on; after five empty replies ret is returned empty and the failure log receives
                // an empty Response.
                if (Response != "")
                {
                    //JSONデータをDictionaryに分解
                    JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
                    // The reply must be a JSON array of objects, such as [{"shop_id":"1",...}]; a
                    // bare object or malformed text throws in Deserialize and is retried as a
                    // failed attempt.
                    List<Dictionary<string, object>> jsonResult;
                    try
                    {
                        // Deserialization happens before any row is added, so a retry never leaves
                        // rows from an earlier attempt in ret.
                        jsonResult = jsSerialize.Deserialize<List<Dictionary<string, object>>>(Response);
                    }
                    catch (Exception ex)
                    {
                        Response = ex.ToString();
                        // The deserializer's exception text replaces the response, so the final
                        // log shows the parse error rather than the reply that caused it.
                        continue;
                    }
                    
                    //取得件数(0件の場合はDictionaryの要素数が0)
                    if (jsonResult.Count > 0)
                    {
                        // Rows are appended only during the attempt that reaches the break below,
                        // because every retry path leaves before this loop; ret therefore cannot
                        // hold the same row twice from repeated attempts.
                        foreach (Dictionary<string, object> row in jsonResult)
                        {
                            // Each key is read with the indexer and cast to string outside any
                            // try, so a row lacking one of these keys, or holding a JSON number or
                            // boolean there, raises an exception that leaves the method instead of
                            // starting a retry; a JSON null becomes a null string.
                            string ShopID = (string)row["shop_id"];
                            string SubContentID = (string)row["sub_content_id"];
                            string TemplateID = (string)row["template_id"];
                            string TemplateName = (string)row["template_name"];
                            string IconID = (string)row["icon_id"];
                            string CatchCopy = (string)row["catchcopy"];
                            string MainImage = (string)row["main_image"];
                            string PR = (string)row["pr"];
                            string ImageLeftSP = (string)row["sp_image_left"];
                            string ImageCenterSP = (string)row["sp_image_center"];
                            string ImageRightSP = (string)row["sp_image_right"];
                            string CaptionLeftSP = (string)row["sp_caption_left"];
                            string CaptionCenterSP = (string)row["sp_caption_center"];
                            string CaptionRightSP = (string)row["sp_caption_right"];
                            string RegistDate = (string)row["regist_date"];
                            string UpdateDate = (string)row["update_date"];

                            //エラーチェック
                            StringBuilder errMsg = new StringBuilder();
                            // A new entity is built per row; fields that fail to parse keep
                            // whatever TokusyuEntity's constructor gave them, but such rows are
                            // discarded below anyway.
                            TokusyuEntity tokusyu = new TokusyuEntity();
                            // shop_id must be non-empty and parse as a long: "1024" becomes 1024,
                            // while "10a" records an error and the row is later skipped.
                            if (string.IsNullOrEmpty(ShopID))
                            {
                                errMsg.Append("shop_idが空です\r\n");
                            }
                            else
                            {
                                long wrk = 0;
                                if (long.TryParse(ShopID, out wrk))
                                {
                                    tokusyu.ShopID = wrk;
                                }
                                else
                                {
                                    errMsg.Append("shop_idエラー[" + ShopID + "]\r\n");
                                }
                            }
                            // sub_content_id is kept as text; only emptiness is checked, no
                            // format.
                            if (string.IsNullOrEmpty(SubContentID))
                            {
                                errMsg.Append("sub_content_idが空です\r\n");
                            }
                            else
                            {
                                tokusyu.SubContentID = SubContentID;
                            }
                            if (string.IsNullOrEmpty(TemplateID))
                            {
                                errMsg.Append("template_idが空です\r\n");
                            }
                            else
                            {
                                // template_id is parsed as int, so a numeric value beyond the int
                                // range such as "3000000000" fails TryParse and rejects the row.
                                int wrk = 0;
                                if (int.TryParse(TemplateID, out wrk))
                                {
                                    tokusyu.TemplateID = wrk;
                                }
                                else
                                {
                                    errMsg.Append("template_idエラー[" + TemplateID + "]\r\n");
                                }
                            }
                            //nullを許容 1:1
                            tokusyu.TemplateName = TemplateName;
                            tokusyu.IconID = IconID;
                            // Display text fields (catch copy, PR, SP captions) are HTML-decoded,
                            // so "&lt;b&gt;" becomes "<b>"; IDs, template name and image fields
                            // are stored exactly as received.
                            tokusyu.CatchCopy = System.Web.HttpUtility.HtmlDecode(CatchCopy);
                            tokusyu.MainImage = MainImage;
                            tokusyu.PR = System.Web.HttpUtility.HtmlDecode(PR);
                            tokusyu.ImageLeftSP = ImageLeftSP;
                            tokusyu.ImageCenterSP = ImageCenterSP;
                            tokusyu.ImageRightSP = ImageRightSP;
                            tokusyu.CaptionLeftSP = System.Web.HttpUtility.HtmlDecode(CaptionLeftSP);
                            tokusyu.CaptionCenterSP = System.Web.HttpUtility.HtmlDecode(CaptionCenterSP);
                            tokusyu.CaptionRightSP = System.Web.HttpUtility.HtmlDecode(CaptionRightSP);
                            // An empty or null date leaves the entity property untouched and is
                            // not an error; only a non-empty value that DateTime.TryParse rejects
                            // under the current culture, such as "abc", marks the row.
                            if (!string.IsNullOrEmpty(RegistDate))
                            {
                                // The initial NullDate is overwritten by TryParse whatever the
                                // outcome; the property is assigned only on success.
                                DateTime wrk = CommonDefine.NullDate;
                                if (DateTime.TryParse(RegistDate, out wrk))
                                {
                                    tokusyu.RegistDate = wrk;
                                }
                                else
                                {
                                    errMsg.Append("regist_dateエラー[" + RegistDate + "]\r\n");
                                }
                            }
                            else
                            {
                                // nullを許容
                            }
                            // update_date follows the same rule as regist_date: empty is accepted,
                            // unparseable text rejects the row.
                            if (!string.IsNullOrEmpty(UpdateDate))
                            {
                                DateTime wrk = CommonDefine.NullDate;
                                if (DateTime.TryParse(UpdateDate, out wrk))
                                {
                                    tokusyu.UpdateDate = wrk;
                                }
                                else
                                {
                                    errMsg.Append("update_dateエラー[" + UpdateDate + "]\r\n");
                                }
                            }
                            else
                            {
                                // nullを許容
                            }

                            //ユニークキーは空欄ではないため、エラーメッセージが１件でも表示されたらその行のデータはスキップする
                            if (!string.IsNullOrEmpty(errMsg.ToString()))
                            {
                                // A single error is enough to reject the whole row; the log entry
                                // lists every error line followed by the three key values as
                                // received, so the row can be located.
                                errMsg.Append("ShopID[" + ShopID + "]" + "SubContentID[" + SubContentID + "]" + "TemplateID[" + TemplateID + "]" + "データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", errMsg.ToString());
                                // continue skips only this row; the remaining rows are still
                                // processed and the attempt still counts as a success.
                                continue;
                            }

                            //結果格納
                            ret.Add(tokusyu);
                        }
                    }

                    //エラー発生無し
                    IsSuccess = true;
                    // Success means a reply was received and parsed as a list, even if the list
                    // was empty or every row was skipped.
                    break;
                }
            }

            //エラー発生？
            if (IsSuccess == false)
            {
                // Response holds the last attempt's outcome: exception text from the upload or
                // from deserialization, or an empty string.
                Log.Output(Log.LogKindError, "全件取得失敗", Response);
            }

            // The caller receives an empty list both after total failure and when no row passed
            // validation; the difference is visible only in the log.
            return ret;
        }
        /// <summary>
        /// テーブルのshop_idで指定した１件のデータを取得し、最終的にTokusyuEntityのリストを返す
        /// </summary>
        /// <param name="prmShopId">選択するshop_id</param>
        /// <returns></returns>
        public static List<TokusyuEntity> SelectTokusyu(long prmShopId)
        {
            //エラー発生判定
            bool IsSuccess = false;
            //レスポンス内容
            string Response = "";
            //送信用json
            string json = "";
            //結果格納用
            List<TokusyuEntity> ret = new List<TokusyuEntity>();

            //5回まで試行
            for (int i = 0; i < 5; i++)
            {
                // The ID is sent as a quoted string; for prmShopId 42 the JSON before
                // EncryptJsonString is [{"json":{"shop_id":"42"}}]. It is set outside the try so
                // the failure log can show it.
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";

                //PHP通信用クラス呼び出し
                using (WebClient client = GetWebClient())
                {
                    // Each attempt's new client gets the form content type so the body is sent as
                    // a url-encoded field named json.
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    // The request JSON goes through EncryptJsonString after "json=", and the reply
                    // through DecryptJsonString; an exception from the upload or either helper
                    // goes to the catch and the next attempt.
                    try
                    {
                        //PHPへデータ送信
                        //送信データはjson=
                        Response = client.UploadString("http://cp.belmenia.example/blapi/table:t_tokusyu/mode:select/", "json=" + EncryptJsonString(json));
                        //暗号化解除
                        Response = DecryptJsonString(Response);
                    }
                    catch (Exception ex)
                    {
                        Response = ex.ToString();
                        continue;
                    }
                }

                // Same rule as FindTokusyu: an empty decoded reply is treated as a failed attempt
                // and retried.
                if (Response != "")
                {
                    //JSONデータをDictionaryに分解
                    JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
                    List<Dictionary<string, object>> jsonResult;
                    try
                    {
                        // A reply that is not a JSON array of objects fails here and triggers
                        // another attempt with the same request.
                        jsonResult = jsSerialize.Deserialize<List<Dictionary<string, object>>>(Response);
                    }
                    catch (Exception ex)
                    {
                        Response = ex.ToString();
                        continue;
                    }

                    //取得件数(0件の場合はDictionaryの要素数が0)
                    if (jsonResult.Count > 0)
                    {
                        // Every row the endpoint returns that passes validation is added, so the
                        // list may hold more than one entry for the given shop_id.
                        foreach (Dictionary<string, object> row in jsonResult)
                        {
                            // Row mapping and validation are the same as in FindTokusyu; any
                            // change to field handling has to be repeated in all three Tokusyu
                            // readers.
                            string ShopID = (string)row["shop_id"];
                            string SubContentID = (string)row["sub_content_id"];
                            string TemplateID = (string)row["template_id"];
                            string TemplateName = (string)row["template_name"];
                            string IconID = (string)row["icon_id"];
                            string CatchCopy = (string)row["catchcopy"];
                            string MainImage = (string)row["main_image"];
                            string PR = (string)row["pr"];
                            string ImageLeftSP = (string)row["sp_image_left"];
                            string ImageCenterSP = (string)row["sp_image_center"];
                            string ImageRightSP = (string)row["sp_image_right"];
                            string CaptionLeftSP = (string)row["sp_caption_left"];
                            string CaptionCenterSP = (string)row["sp_caption_center"];
                            string CaptionRightSP = (string)row["sp_caption_right"];
                            string RegistDate = (string)row["regist_date"];
                            string UpdateDate = (string)row["update_date"];

                            //エラーチェック
                            StringBuilder errMsg = new StringBuilder();
                            TokusyuEntity tokusyu = new TokusyuEntity();
                            // The returned shop_id is validated again rather than trusted to equal
                            // prmShopId; a row with an empty or non-numeric value is skipped.
                            if (string.IsNullOrEmpty(ShopID))
                            {
                                errMsg.Append("shop_idが空です\r\n");
                            }
                            else
                            {
                                long wrk = 0;
                                if (long.TryParse(ShopID, out wrk))
                                {
                                    tokusyu.ShopID = wrk;
                                }
                                else
                                {
                                    errMsg.Append("shop_idエラー[" + ShopID + "]\r\n");
                                }
                            }
                            if (string.IsNullOrEmpty(SubContentID))
                            {
                                errMsg.Append("sub_content_idが空です\r\n");
                            }
                            else
                            {
                                tokusyu.SubContentID = SubContentID;
                            }
                            // template_id must fit an int, the same range rule as in FindTokusyu.
                            if (string.IsNullOrEmpty(TemplateID))
                            {
                                errMsg.Append("template_idが空です\r\n");
                            }
                            else
                            {
                                int wrk = 0;
                                if (int.TryParse(TemplateID, out wrk))
                                {
                                    tokusyu.TemplateID = wrk;
                                }
                                else
                                {
                                    errMsg.Append("template_idエラー[" + TemplateID + "]\r\n");
                                }
                            }
                            //nullを許容 1:1
                            tokusyu.TemplateName = TemplateName;
                            tokusyu.IconID = IconID;
                            tokusyu.CatchCopy = System.Web.HttpUtility.HtmlDecode(CatchCopy);
                            tokusyu.MainImage = MainImage;
                            tokusyu.PR = System.Web.HttpUtility.HtmlDecode(PR);
                            tokusyu.ImageLeftSP = ImageLeftSP;
                            tokusyu.ImageCenterSP = ImageCenterSP;
                            tokusyu.ImageRightSP = ImageRightSP;
                            tokusyu.CaptionLeftSP = System.Web.HttpUtility.HtmlDecode(CaptionLeftSP);
                            tokusyu.CaptionCenterSP = System.Web.HttpUtility.HtmlDecode(CaptionCenterSP);
                            tokusyu.CaptionRightSP = System.Web.HttpUtility.HtmlDecode(CaptionRightSP);
                            // Empty dates are accepted; unparseable ones reject the row.
                            if (!string.IsNullOrEmpty(RegistDate))
                            {
                                DateTime wrk = CommonDefine.NullDate;
                                if (DateTime.TryParse(RegistDate, out wrk))
                                {
                                    tokusyu.RegistDate = wrk;
                                }
                                else
                                {
                                    errMsg.Append("regist_dateエラー[" + RegistDate + "]\r\n");
                                }
                            }
                            else
                            {
                                // nullを許容
                            }
                            if (!string.IsNullOrEmpty(UpdateDate))
                            {
                                DateTime wrk = CommonDefine.NullDate;
                                if (DateTime.TryParse(UpdateDate, out wrk))
                                {
                                    tokusyu.UpdateDate = wrk;
                                }
                                else
                                {
                                    errMsg.Append("update_dateエラー[" + UpdateDate + "]\r\n");
                                }
                            }
                            else
                            {
                                // nullを許容
                            }

                            //ユニークキーは空欄ではないため、エラーメッセージが１件でも表示されたらその行のデータはスキップする
                            if (!string.IsNullOrEmpty(errMsg.ToString()))
                            {
                                // The skip message uses the raw strings from the reply, not the
                                // parsed values.
                                errMsg.Append("ShopID[" + ShopID + "]" + "SubContentID[" + SubContentID + "]" + "TemplateID[" + TemplateID + "]" + "データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", errMsg.ToString());
                                continue;
                            }

                            //結果格納
                            ret.Add(tokusyu);
                        }
                    }

                    //エラー発生無し
                    IsSuccess = true;
                    // Reached only after a successful parse, whether or not any row was added.
                    break;
                }
            }

            //エラー発生？
            if (IsSuccess == false)
            {
                // The failure log includes the request JSON as it was before EncryptJsonString,
                // followed by the last response or exception text.
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + Response);
            }

            // Empty list after failure, when no rows came back, or when every row was rejected.
            return ret;
        }
        /// <summary>
        /// テーブルの指定した１件のデータを取得し、TokusyuEntityを返す
        /// </summary>
        /// <param name="prmShopId">選択するshop_id</param>
        /// <param name="prmSubContentId">選択するsub_content_id</param>
        /// <param name="prmTemplateId">選択するtemplate_id</param>
        /// <returns></returns>
        public static TokusyuEntity SelectTokusyu(long prmShopId, string prmSubContentId, int prmTemplateId)
        {
            //エラー発生判定
            bool IsSuccess = false;
            //レスポンス内容
            string Response = "";
            //送信用json
            string json = "";
            //結果格納用
            TokusyuEntity ret = new TokusyuEntity();

            //5回まで試行
            for (int i = 0; i < 5; i++)
            {
                // All three keys are sent as quoted strings; shop 42, sub content "A1" and
                // template 3 give
                // [{"json":{"shop_id":"42","sub_content_id":"A1","template_id":"3"}}].
                // prmSubContentId is inserted as-is between the quotes.
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\",\"sub_content_id\":\"" + prmSubContentId + "\",\"template_id\":\"" + prmTemplateId.ToString() + "\"}}]";

                //PHP通信用クラス呼び出し
                using (WebClient client = GetWebClient())
                {
                    // Same form content type as the other select, set on each new client.
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    try
                    {
                        //PHPへデータ送信
                        //送信データはjson=
                        Response = client.UploadString("http://cp.belmenia.example/blapi/table:t_tokusyu/mode:select/", "json=" + EncryptJsonString(json));
                        //暗号化解除
                        Response = DecryptJsonString(Response);
                    }
                    catch (Exception ex)
                    {
                        Response = ex.ToString();
                        continue;
                    }
                }

                // An empty decoded reply is retried like a transport error.
                if (Response != "")
                {
                    //JSONデータをDictionaryに分解
                    JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
                    List<Dictionary<string, object>> jsonResult;
                    try
                    {
                        jsonResult = jsSerialize.Deserialize<List<Dictionary<string, object>>>(Response);
                    }
                    catch (Exception ex)
                    {
                        Response = ex.ToString();
                        continue;
                    }

                    //取得件数(0件の場合はDictionaryの要素数が0)
                    if (jsonResult.Count > 0)
                    {
                        // The first row that passes validation is taken; invalid rows ahead of it
                        // are logged and skipped, and rows after it are never looked at.
                        foreach (Dictionary<string, object> row in jsonResult)
                        {
                            // The same casts as the list readers apply, so a missing key or
                            // non-string value throws out of the method.
                            string ShopID = (string)row["shop_id"];
                            string SubContentID = (string)row["sub_content_id"];
                            string TemplateID = (string)row["template_id"];
                            string TemplateName = (string)row["template_name"];
                            string IconID = (string)row["icon_id"];
                            string CatchCopy = (string)row["catchcopy"];
                            string MainImage = (string)row["main_image"];
                            string PR = (string)row["pr"];
                            string ImageLeftSP = (string)row["sp_image_left"];
                            string ImageCenterSP = (string)row["sp_image_center"];
                            string ImageRightSP = (string)row["sp_image_right"];
                            string CaptionLeftSP = (string)row["sp_caption_left"];
                            string CaptionCenterSP = (string)row["sp_caption_center"];
                            string CaptionRightSP = (string)row["sp_caption_right"];
                            string RegistDate = (string)row["regist_date"];
                            string UpdateDate = (string)row["update_date"];

                            //エラーチェック
                            StringBuilder errMsg = new StringBuilder();
                            TokusyuEntity tokusyu = new TokusyuEntity();
                            if (string.IsNullOrEmpty(ShopID))
                            {
                                errMsg.Append("shop_idが空です\r\n");
                            }
                            else
                            {
                                long wrk = 0;
                                if (long.TryParse(ShopID, out wrk))
                                {
                                    tokusyu.ShopID = wrk;
                                }
                                else
                                {
                                    errMsg.Append("shop_idエラー[" + ShopID + "]\r\n");
                                }
                            }
                            if (string.IsNullOrEmpty(SubContentID))
                            {
                                errMsg.Append("sub_content_idが空です\r\n");
                            }
                            else
                            {
                                tokusyu.SubContentID = SubContentID;
                            }
                            // A template_id outside the int range rejects the row here, so it
                            // cannot be returned even if it matches on the server side.
                            if (string.IsNullOrEmpty(TemplateID))
                            {
                                errMsg.Append("template_idが空です\r\n");
                            }
                            else
                            {
                                int wrk = 0;
                                if (int.TryParse(TemplateID, out wrk))
                                {
                                    tokusyu.TemplateID = wrk;
                                }
                                else
                                {
                                    errMsg.Append("template_idエラー[" + TemplateID + "]\r\n");
                                }
                            }
                            //nullを許容 1:1
                            tokusyu.TemplateName = TemplateName;
                            tokusyu.IconID = IconID;
                            tokusyu.CatchCopy = System.Web.HttpUtility.HtmlDecode(CatchCopy);
                            tokusyu.MainImage = MainImage;
                            tokusyu.PR = System.Web.HttpUtility.HtmlDecode(PR);
                            tokusyu.ImageLeftSP = ImageLeftSP;
                            tokusyu.ImageCenterSP = ImageCenterSP;
                            tokusyu.ImageRightSP = ImageRightSP;
                            tokusyu.CaptionLeftSP = System.Web.HttpUtility.HtmlDecode(CaptionLeftSP);
                            tokusyu.CaptionCenterSP = System.Web.HttpUtility.HtmlDecode(CaptionCenterSP);
                            tokusyu.CaptionRightSP = System.Web.HttpUtility.HtmlDecode(CaptionRightSP);
                            // Date handling matches the other readers: empty leaves the property
                            // unchanged, unparseable text rejects the row.
                            if (!string.IsNullOrEmpty(RegistDate))
                            {
                                DateTime wrk = CommonDefine.NullDate;
                                if (DateTime.TryParse(RegistDate, out wrk))
                                {
                                    tokusyu.RegistDate = wrk;
                                }
                                else
                                {
                                    errMsg.Append("regist_dateエラー[" + RegistDate + "]\r\n");
                                }
                            }
                            else
                            {
                                // nullを許容
                            }
                            if (!string.IsNullOrEmpty(UpdateDate))
                            {
                                DateTime wrk = CommonDefine.NullDate;
                                if (DateTime.TryParse(UpdateDate, out wrk))
                                {
                                    tokusyu.UpdateDate = wrk;
                                }
                                else
                                {
                                    errMsg.Append("update_dateエラー[" + UpdateDate + "]\r\n");
                                }
                            }
                            else
                            {
                                // nullを許容
                            }

                            //ユニークキーは空欄ではないため、エラーメッセージが１件でも表示されたらその行のデータはスキップする
                            if (!string.IsNullOrEmpty(errMsg.ToString()))
                            {
                                // The log names the row by its three raw key strings.
                                errMsg.Append("ShopID[" + ShopID + "]" + "SubContentID[" + SubContentID + "]" + "TemplateID[" + TemplateID + "]" + "データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", errMsg.ToString());
                                // continue moves to the next row, so a later valid row can still
                                // become the result.
                                continue;
                            }

                            //結果格納
                            ret = tokusyu;
                            //一件取得
                            break;
                        }
                    }

                    //エラー発生無し
                    IsSuccess = true;
                    // An empty result list still counts as success, so no retry is made when
                    // nothing matches.
                    break;
                }
            }

            //エラー発生？
            if (IsSuccess == false)
            {
                // The logged JSON is the three-key request before EncryptJsonString.
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + Response);
            }

            // When no row is valid, or after five failures, the caller gets the entity created at
            // the start rather than null, so callers must inspect its fields to tell a miss from a
            // hit.
            return ret;
        }
        /// <summary>
        /// テーブルにTokusyuEntityを渡して、１行のデータを挿入
        /// </summary>
        /// <param name="prmTokusyu"></param>
        public static void InsertTokusyu(TokusyuEntity prmTokusyu)
        {
            //エラー発生判定
            bool IsSuccess = false;
            //レスポンス内容
            string Response = "";
            //送信用json
            string json = "";

            //5回まで試行
            for (int i = 0; i < 5; i++)
            {
                // The entity is serialized anew on every attempt; prmTokusyu itself is not
                // modified here.
                System.Runtime.Serialization.Json.DataContractJsonSerializer dataContractJsonSerializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(TokusyuEntity));
                using (MemoryStream stream = new MemoryStream())
                {
                    // DataContractJsonSerializer writes DateTime values as \/Date(milliseconds)\/
                    // strings; the text passes through ConvertDateFormat below before being
                    // wrapped.
                    dataContractJsonSerializer.WriteObject(stream, prmTokusyu);
                    // stream.ToArray returns the whole written content regardless of the stream
                    // position, decoded here as UTF-8.
                    json = Encoding.UTF8.GetString(stream.ToArray());
                }
                //日付フォーマットを変換
                json = ConvertDateFormat(json);
                // The serialized entity is wrapped as [{"json":{...}}], the same envelope the
                // select methods use for their filters.
                json = "[{\"json\":" + json + "}]";
                
                //PHP通信用クラス呼び出し
                using (WebClient client = GetWebClient())
                {
                    // Form content type so the endpoint reads the json field.
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    // Unlike the readers, the reply is not passed through DecryptJsonString; it is
                    // compared exactly as received.
                    try
                    {
                        //PHPへデータ送信
                        //送信データはjson=
                        Response = client.UploadString("http://cp.belmenia.example/blapi/table:t_tokusyu/mode:insert/", "json=" + EncryptJsonString(json));
                    }
                    catch (Exception ex)
                    {
                        Response = ex.ToString();
                        continue;
                    }
                }

                // Only the exact reply "0" counts as success; any other text, including an error
                // message or "0" with surrounding whitespace, leads to another attempt with the
                // same insert.
                if (Response == "0")
                {
                    //エラー発生無し
                    IsSuccess = true;
                    break;
                }
            }

            //エラー発生？
            if (IsSuccess == false)
            {
                // The method returns nothing, so after five failures the only trace is this log
                // entry; callers carry on without knowing the row was not inserted.
                Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + Response);
            }
        }
        /// <summary>
        /// テーブルにTokusyuEntityを渡して、１行のデータを更新
        /// </summary>
        /// <param name="prmTokusyu"></param>
        public static void UpdateTokusyu(TokusyuEntity prmTokusyu)
        {
            //エラー発生判定
            bool IsSuccess = false;
            //レスポンス内容
            string Response = "";
            //送信用json
            string json = "";

            //5回まで試行
            for (int i = 0; i < 5; i++)
            {
                // Serialized anew on each attempt, as in InsertTokusyu.
                System.Runtime.Serialization.Json.DataContractJsonSerializer dataContractJsonSerializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(TokusyuEntity));
                using (MemoryStream stream = new MemoryStream())
                {
                    dataContractJsonSerializer.WriteObject(stream, prmTokusyu);
                    json = Encoding.UTF8.GetString(stream.ToArray());
                }
                //日付フォーマットを変換
                json = ConvertDateFormat(json);
                // The envelope carries a key object built from the entity's own ShopID,
                // SubContentID and TemplateID plus the full entity under json; ShopID 42,
                // SubContentID "A1" and TemplateID 3 give
                // [{"key":{"shop_id":"42","sub_content_id":"A1","template_id":"3"},"json":{...}}].
                json = "[{\"key\":{\"shop_id\":\"" + prmTokusyu.ShopID.ToString() + "\",\"sub_content_id\":\"" + prmTokusyu.SubContentID + "\",\"template_id\":\"" + prmTokusyu.TemplateID.ToString() + "\"},\"json\":" + json + "}]";
                
                //PHP通信用クラス呼び出し
                using (WebClient client = GetWebClient())
                {
                    // Same form content type as the insert.
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    try
                    {
                        //PHPへデータ送信
                        //送信データはjson=
                        Response = client.UploadString("http://cp.belmenia.example/blapi/table:t_tokusyu/mode:update/", "json=" + EncryptJsonString(json));
                    }
                    catch (Exception ex)
                    {
                        Response = ex.ToString();
                        continue;
                    }
                }

                // As with the insert, the undecrypted reply must be exactly "0"; anything else is
                // retried.
                if (Response == "0")
                {
                    //エラー発生無し
                    IsSuccess = true;
                    break;
                }
            }

            //エラー発生？
            if (IsSuccess == false)
            {
                // Update failures are only logged; the method returns nothing to signal them.
                Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + Response);
            }
        }
        /// <summary>
        /// テーブルのshop_idで指定した１件のデータを削除
        /// </summary>
        /// <param name="prmShopId"></param>
        public static bool DeleteTokusyu(long prmShopId)
        {
            //エラー発生判定
            bool IsSuccess = false;
            //レスポンス内容
            string Response = "";
            //送信用json
            string json = "";

            //5回まで試行
            for (int i = 0; i < 5; i++)
            {
                // Only shop_id is sent, unlike the three-key select and update; prmShopId 42 gives
                // [{"json":{"shop_id":"42"}}].
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";

                //PHP通信用クラス呼び出し
                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    // An exception from the upload or EncryptJsonString is recorded and retried.
                    try
                    {
                        //PHPへデータ送信
                        //送信データはjson=
                        Response = client.UploadString("http://cp.belmenia.example/blapi/table:t_tokusyu/mode:delete/", "json=" + EncryptJsonString(json));
                    }
                    catch (Exception ex)
                    {
                        Response = ex.ToString();
                        continue;
                    }
                }

                // The reply is compared as received, without DecryptJsonString, and must be
                // exactly "0".
                if (Response == "0")
                {
                    //エラー発生無し
                    IsSuccess = true;
                    break;
                }
            }

            //エラー発生？
            if (IsSuccess == false)
            {
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + Response);
                // Unlike insert and update, delete reports failure through its return value as
                // well as the log.
                return false;
            }

            // true only when one of the five attempts received "0".
            return true;
        }
        #endregion 特集

        /// <summary>
        /// テーブルの全データを取得し、SaishinEntityのリストを返す
        /// </summary>
        /// <returns></returns>
        public static List<SaishinEntity> FindSaishin()
        {
            //エラー発生判定
            bool IsSuccess = false;
            //レスポンス内容
            string Response = "";
            //結果格納用
            List<SaishinEntity> ret = new List<SaishinEntity>();

            //5回まで試行
            for (int i = 0; i < 5; i++)
            {
                //PHP通信用クラス呼び出し
                using (WebClient client = GetWebClient())
                {
                    // Same request shape as FindTokusyu apart from the table segment of the path;
                    // no Content-Type header is added here either, unlike the select and write
                    // methods.
                    try
                    {
                        //PHPへデータ送信
                        //送信データはjson=
                        Response = client.UploadString("http://cp.belmenia.example/blapi/table:t_saishin/mode:find/", "json=");
                        Response = DecryptJsonString(Response);
                    }
                    catch (Exception ex)
                    {
                        Response = ex.ToString();
                        continue;
                    }
                }

                // An empty decoded reply is retried, and after five of them an empty list is
                // returned.
                if (Response != "")
                {
                    //JSONデータをDictionaryに分解
                    JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
                    List<Dictionary<string, object>> jsonResult;
                    try
                    {
                        jsonResult = jsSerialize.Deserialize<List<Dictionary<string, object>>>(Response);
                    }
                    catch (Exception ex)
                    {
                        Response = ex.ToString();
                        continue;
                    }

                    //取得件数(0件の場合はDictionaryの要素数が0)
                    if (jsonResult.Count > 0)
                    {
                        // Rows are added only in the attempt that breaks out of the retry loop, so
                        // none are duplicated across attempts.
                        foreach (Dictionary<string, object> row in jsonResult)
                        {
                            // Saishin rows carry genre, start/end flags and start/end dates
                            // instead of icon, catch copy and SP image and caption fields; the
                            // casts throw out of the method on a missing key or non-string value,
                            // as in the Tokusyu readers.
                            string ShopID = (string)row["shop_id"];
                            string SubContentID = (string)row["sub_content_id"];
                            string TemplateID = (string)row["template_id"];
                            string TemplateName = (string)row["template_name"];
                            string MainImage = (string)row["main_image"];
                            string GenreID = (string)row["genre_id"];
                            string PR = (string)row["pr"];
                            string StartFlg = (string)row["start_flg"];
                            string StartDate = (string)row["start_date"];
                            string EndFlg = (string)row["end_flg"];
                            string EndDate = (string)row["end_date"];
                            string RegistDate = (string)row["regist_date"];
                            string UpdateDate = (string)row["update_date"];

                            //エラーチェック
                            StringBuilder errMsg = new StringBuilder();
                            // Each row gets its own SaishinEntity; rejected rows are dropped after
                            // logging.
                            SaishinEntity saishin = new SaishinEntity();
                            if (string.IsNullOrEmpty(ShopID))
                            {
                                errMsg.Append("shop_idが空です\r\n");
                            }
                            else
                            {
                                long wrk = 0;
                                if (long.TryParse(ShopID, out wrk))
                                {
                                    saishin.ShopID = wrk;
                                }
                                else
                                {
                                    errMsg.Append("shop_idエラー[" + ShopID + "]\r\n");
                                }
                            }
                            if (string.IsNullOrEmpty(SubContentID))
                            {
                                errMsg.Append("sub_content_idが空です\r\n");
                            }
                            else
                            {
                                saishin.SubContentID = SubContentID;
                            }
                            // template_id must fit an int; a larger number rejects the row.
                            if (string.IsNullOrEmpty(TemplateID))
                            {
                                errMsg.Append("template_idが空です\r\n");
                            }
                            else
                            {
                                int wrk = 0;
                                if (int.TryParse(TemplateID, out wrk))
                                {
                                    saishin.TemplateID = wrk;
                                }
                                else
                                {
                                    errMsg.Append("template_idエラー[" + TemplateID + "]\r\n");
                                }
                            }
                            //nullを許容 1:1
                            saishin.TemplateName = TemplateName;
                            // Only PR is HTML-decoded here; MainImage and GenreID are stored as
                            // received.
                            saishin.MainImage = MainImage;
                            saishin.GenreID = GenreID;
                            saishin.PR = System.Web.HttpUtility.HtmlDecode(PR);
                            // The flag strings are copied without any check, so any text, or null,
                            // is accepted.
                            saishin.StartFlg = StartFlg;
                            // start_date and end_date follow the timestamp rule: empty is allowed
                            // and leaves the property unchanged, unparseable text rejects the row.
                            if (!string.IsNullOrEmpty(StartDate))
                            {
                                DateTime wrk = CommonDefine.NullDate;
                                if (DateTime.TryParse(StartDate, out wrk))
                                {
                                    saishin.StartDate = wrk;
                                }
                                else
                                {
                                    errMsg.Append("start_dateエラー[" + StartDate + "]\r\n");
                                }
                            }
                            else
                            {
                                // nullを許容
                            }
                            // EndFlg is stored without checks, like StartFlg.
                            saishin.EndFlg = EndFlg;
                            if (!string.IsNullOrEmpty(EndDate))
                            {
                                DateTime wrk = CommonDefine.NullDate;
                                if (DateTime.TryParse(EndDate, out wrk))
                                {
                                    saishin.EndDate = wrk;
                                }
                                else
                                {
                                    errMsg.Append("end_dateエラー[" + EndDate + "]\r\n");
                                }
                            }
                            else
                            {
                                // nullを許容
                            }
                            // regist_date and update_date use the same empty-allowed,
                            // parse-or-reject rule as the Tokusyu readers.
                            if (!string.IsNullOrEmpty(RegistDate))
                            {
                                DateTime wrk = CommonDefine.NullDate;
                                if (DateTime.TryParse(RegistDate, out wrk))
                                {
                                    saishin.RegistDate = wrk;
                                }
                                else
                                {
                                    errMsg.Append("regist_dateエラー[" + RegistDate + "]\r\n");
                                }
                            }
                            else
                            {
                                // nullを許容
                            }
                            if (!string.IsNullOrEmpty(UpdateDate))
                            {
                                DateTime wrk = CommonDefine.NullDate;
                                if (DateTime.TryParse(UpdateDate, out wrk))
                                {
                                    saishin.UpdateDate = wrk;
                                }
                                else
                                {
                                    errMsg.Append("update_dateエラー[" + UpdateDate + "]\r\n");
                                }
                            }
                            else
                            {
                                // nullを許容
                            }

                            //ユニークキーは空欄ではないため、エラーメッセージが１件でも表示されたらその行のデータはスキップする
                            if (!string.IsNullOrEmpty(errMsg.ToString()))
                            {
                                // Any of the six possible errors rejects the row; the log lists
                                // them followed by the raw key values.
                                errMsg.Append("ShopID[" + ShopID + "]" + "SubContentID[" + SubContentID + "]" + "TemplateID[" + TemplateID + "]" + "データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", errMsg.ToString());
                                continue;
                            }

                            //結果格納
                            ret.Add(saishin);
                        }
                    }

                    //エラー発生無し
                    IsSuccess = true;
                    // Success means a parsed list, regardless of how many rows survived
                    // validation.
                    break;
                }
            }

            //エラー発生？
            if (IsSuccess == false)
            {
                // The last response or exception text is logged after all five attempts fail.
                Log.Output(Log.LogKindError, "全件取得失敗", Response);
            }

            // An empty list means either total failure or no valid rows; only the log tells which.
            return ret;
        }
    }
}
