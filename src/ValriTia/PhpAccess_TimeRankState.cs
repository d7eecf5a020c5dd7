/*
 * Reads t_timerank_state rows from the remote PHP endpoint in two ways: a single row for a shop
 * and content pair, or every row for a theme. Both methods build a JSON request, pass it through
 * EncryptJsonString, send it as the form field json, then decrypt the reply and parse it as a list
 * of string-valued rows. They retry up to five times on a send, decryption or parse failure, or an
 * empty reply. Each row is validated into a TimeRankStateEntity: shop_id and content_id are
 * required, theme_id and the dates must parse when present, and the other text fields are copied
 * when non-empty. Rows with errors are logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Web.Script.Serialization;

namespace ValriTia
{
    /// <summary>
    /// PHPアクセスクラス
    /// </summary>
    public static partial class PhpAccess
    {
        /// <summary>
        /// t_timerank_state指定で取得
        /// </summary>
        /// <param name="prmShopId">店舗ID</param>
        /// <param name="prmContentId">コンテンツID</param>
		/// <returns>t_timerank_state</returns>
        public static TimeRankStateEntity SelectTimeRankState(long prmShopId, string prmContentId)
        {
            // These live outside the retry loop so the final log can show the last request and the
            // last reply or exception text.
            bool IsSuccess = false;
            String Response = "";
            String JsonString = "";

            // Returned as constructed when no valid row arrives, whether the fetch failed or the
            // reply held no usable row.
            TimeRankStateEntity TimeRankState = new TimeRankStateEntity();

            // Up to five attempts with no pause between them.
            for (int Retry = 0; Retry < 5; Retry++)
            {
                //JSON文字列を生成
                JsonString = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\",\"content_id\":\"" + prmContentId + "\"}}]";

                //PHPに送信
                using (WebClient Web = GetWebClient())
                {
                    Web.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // prmContentId is placed into the JSON text without escaping, so it must
                        // not contain a double quote or a backslash.
                        Response = Web.UploadString("http://cp.example/blapi/table:t_timerank_state/mode:select/", "json=" + EncryptJsonString(JsonString));
                        // Decryption runs inside the try, so its failure is retried like a network
                        // error.
                        Response = DecryptJsonString(Response);
                    }
                    catch (Exception e)
                    {
                        //応答エラー以外（通信エラー等）
                        Response = e.ToString();
                        continue;
                    }
                }

                //応答チェック
                if (Response != "")
                {
                    // The reply must be a JSON array of objects with string or null values, since
                    // every field is cast to string below.
                    JavaScriptSerializer RespSerializer = new JavaScriptSerializer();
                    System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> RespObject;
                    try
                    {
                        RespObject = RespSerializer.Deserialize<System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>>(Response);
                    }
                    catch (Exception e)
                    {
                        Response = e.ToString();
                        continue;
                    }
                    // An empty array counts as success and returns the default entity.
                    if (RespObject.Count > 0)
                    {
                        foreach (var Row in RespObject)
                        {
                            var ShopID = (string)Row["shop_id"];
                            var ContentID = (string)Row["content_id"];
                            var PrefID = (string)Row["pref_id"];
                            var ThemeID = (string)Row["theme_id"];
                            var ThemeType = (string)Row["theme_type"];
                            var TimerState = (string)Row["timer_state"];
                            var RegistDate = (string)Row["regist_date"];
                            var UpdateDate = (string)Row["update_date"];

                            // Messages for one row collect here; any message at all makes the row
                            // be skipped.
                            StringBuilder ErrMessage = new StringBuilder();
                            TimeRankStateEntity ReturnTimeRankState = new TimeRankStateEntity();

                            // shop_id is required and must parse as a long; null, empty or
                            // something like "x1" each add an error.
                            if (!string.IsNullOrEmpty(ShopID))
                            {
                                long TmpShopID = 0;
                                if (long.TryParse(ShopID, out TmpShopID))
                                {
                                    ReturnTimeRankState.ShopID = TmpShopID;
                                }
                                else
                                {
                                    ErrMessage.Append("shop_idエラー[" + ShopID + "]\r\n");
                                }
                            }
                            else
                            {
                                ErrMessage.Append("shop_idが空です\r\n");
                            }
                            // content_id is required but kept as text with no further check.
                            if (!string.IsNullOrEmpty(ContentID))
                            {
                                ReturnTimeRankState.ContentID = ContentID;
                            }
                            else
                            {
                                ErrMessage.Append("content_idが空です\r\n");
                            }
                            
                            // pref_id, theme_type and timer_state are optional text. Null or empty
                            // leaves the field as the new entity sets it, and their content is not
                            // checked.
                            if (!string.IsNullOrEmpty(PrefID))
                            {
                                ReturnTimeRankState.PrefID = PrefID;
                            }

                            // theme_id is optional here, but a non-empty value that is not a long
                            // rejects the row.
                            if (!string.IsNullOrEmpty(ThemeID))
                            {
                                long TmpThemeID = 0;
                                if (long.TryParse(ThemeID, out TmpThemeID))
                                {
                                    ReturnTimeRankState.ThemeID = TmpThemeID;
                                }
                                else
                                {
                                    ErrMessage.Append("theme_idエラー[" + ThemeID + "]\r\n");
                                }
                            }
                            
                            if (!string.IsNullOrEmpty(ThemeType))
                            {
                                ReturnTimeRankState.ThemeType = ThemeType;
                            }

                            if (!string.IsNullOrEmpty(TimerState))
                            {
                                ReturnTimeRankState.TimerState = TimerState;
                            }

                            // Both dates are optional; non-empty text that DateTime.TryParse
                            // cannot read under the current culture rejects the row.
                            if (!string.IsNullOrEmpty(RegistDate))
                            {
                                DateTime TmpRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(RegistDate, out TmpRegistDate))
                                {
                                    ReturnTimeRankState.RegistDate = TmpRegistDate;
                                }
                                else
                                {
                                    ErrMessage.Append("regist_dateエラー[" + RegistDate + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(UpdateDate))
                            {
                                DateTime TmpUpdateDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(UpdateDate, out TmpUpdateDate))
                                {
                                    ReturnTimeRankState.UpdateDate = TmpUpdateDate;
                                }
                                else
                                {
                                    ErrMessage.Append("update_dateエラー[" + UpdateDate + "]\r\n");
                                }
                            }

                            // A bad row is logged with its raw shop_id, and the search moves on to
                            // the next row of the same reply.
                            if (ErrMessage.Length > 0)
                            {
                                ErrMessage.Append("ShopID["+ShopID+"]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", ErrMessage.ToString());
                                continue;
                            }
                            else
                            {
                                TimeRankState = ReturnTimeRankState;
                                // The first valid row is taken. This break leaves only the row
                                // loop, and the break below then ends the retries. With rows [bad,
                                // good1, good2], the result is good1.
                                break;
                            }
                        }
                    }
                    // 成功扱い
                    IsSuccess = true;
                    // Reached for any reply that parses, even if no row was valid, so data errors
                    // do not cause a retry.
                    break;
                }
            }

            if (!IsSuccess)
            {
                // Logged once, after five failed attempts, with the plain request JSON.
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + JsonString + "\r\nResponse:\r\n" + Response);
            }

            return TimeRankState;
        }

        /// <summary>
        /// t_timerank_state指定で取得
        /// </summary>
        /// <param name="prmThemeId">テーマID</param>
		/// <returns>t_timerank_state</returns>
        public static List<TimeRankStateEntity> SelectTimeRankStateByThemeId(long prmThemeId)
        {
            // Uses the same endpoint and row checks as SelectTimeRankState, but filters by
            // theme_id alone and returns every valid row rather than the first.
            bool IsSuccess = false;
            String Response = "";
            String JsonString = "";

            // Filled only by the attempt whose reply parses; it stays empty on failure or when no
            // row is valid.
            List<TimeRankStateEntity> Ret = new List<TimeRankStateEntity>();

            // Up to five attempts; a send, decryption or parse failure, or an empty reply, moves
            // on to the next one.
            for (int Retry = 0; Retry < 5; Retry++)
            {
                //JSON文字列を生成
                JsonString = "[{\"json\":{\"theme_id\":\"" + prmThemeId.ToString() + "\"}}]";

                //PHPに送信
                using (WebClient Web = GetWebClient())
                {
                    Web.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // The request holds only theme_id, as a JSON string, in the same shape the
                        // t_timerank select uses.
                        Response = Web.UploadString("http://cp.example/blapi/table:t_timerank_state/mode:select/", "json=" + EncryptJsonString(JsonString));
                        // Decryption sits inside the try, so its failure is retried rather than
                        // raised.
                        Response = DecryptJsonString(Response);
                    }
                    catch (Exception e)
                    {
                        //応答エラー以外（通信エラー等）
                        Response = e.ToString();
                        continue;
                    }
                }

                //応答チェック
                if (Response != "")
                {
                    // Each parsed value is cast to string below, so the reply's fields must be
                    // JSON strings or null.
                    JavaScriptSerializer RespSerializer = new JavaScriptSerializer();
                    System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> RespObject;
                    try
                    {
                        RespObject = RespSerializer.Deserialize<System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>>(Response);
                    }
                    catch (Exception e)
                    {
                        Response = e.ToString();
                        continue;
                    }
                    // An empty array is a success that returns the empty list.
                    if (RespObject.Count > 0)
                    {
                        foreach (var Row in RespObject)
                        {
                            var ShopID = (string)Row["shop_id"];
                            var ContentID = (string)Row["content_id"];
                            var PrefID = (string)Row["pref_id"];
                            var ThemeID = (string)Row["theme_id"];
                            var ThemeType = (string)Row["theme_type"];
                            var TimerState = (string)Row["timer_state"];
                            var RegistDate = (string)Row["regist_date"];
                            var UpdateDate = (string)Row["update_date"];

                            StringBuilder ErrMessage = new StringBuilder();
                            TimeRankStateEntity ReturnTimeRankState = new TimeRankStateEntity();

                            // shop_id is required and must parse as a long, exactly as in the
                            // single-row lookup.
                            if (!string.IsNullOrEmpty(ShopID))
                            {
                                long TmpShopID = 0;
                                if (long.TryParse(ShopID, out TmpShopID))
                                {
                                    ReturnTimeRankState.ShopID = TmpShopID;
                                }
                                else
                                {
                                    ErrMessage.Append("shop_idエラー[" + ShopID + "]\r\n");
                                }
                            }
                            else
                            {
                                ErrMessage.Append("shop_idが空です\r\n");
                            }
                            // content_id is required but kept as text.
                            if (!string.IsNullOrEmpty(ContentID))
                            {
                                ReturnTimeRankState.ContentID = ContentID;
                            }
                            else
                            {
                                ErrMessage.Append("content_idが空です\r\n");
                            }

                            if (!string.IsNullOrEmpty(PrefID))
                            {
                                ReturnTimeRankState.PrefID = PrefID;
                            }

                            // theme_id is optional, but when present it must parse as a long. In
                            // this method the value may differ from prmThemeId without being
                            // rejected.
                            if (!string.IsNullOrEmpty(ThemeID))
                            {
                                long TmpThemeID = 0;
                                if (long.TryParse(ThemeID, out TmpThemeID))
                                {
                                    ReturnTimeRankState.ThemeID = TmpThemeID;
                                }
                                else
                                {
                                    ErrMessage.Append("theme_idエラー[" + ThemeID + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(ThemeType))
                            {
                                ReturnTimeRankState.ThemeType = ThemeType;
                            }

                            if (!string.IsNullOrEmpty(TimerState))
                            {
                                ReturnTimeRankState.TimerState = TimerState;
                            }

                            // Optional dates are parsed with the current culture; text that fails
                            // to parse rejects the row.
                            if (!string.IsNullOrEmpty(RegistDate))
                            {
                                DateTime TmpRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(RegistDate, out TmpRegistDate))
                                {
                                    ReturnTimeRankState.RegistDate = TmpRegistDate;
                                }
                                else
                                {
                                    ErrMessage.Append("regist_dateエラー[" + RegistDate + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(UpdateDate))
                            {
                                DateTime TmpUpdateDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(UpdateDate, out TmpUpdateDate))
                                {
                                    ReturnTimeRankState.UpdateDate = TmpUpdateDate;
                                }
                                else
                                {
                                    ErrMessage.Append("update_dateエラー[" + UpdateDate + "]\r\n");
                                }
                            }

                            // A row with errors is logged with its raw shop_id and skipped;
                            // continue only moves to the next row, so later valid rows are still
                            // collected.
                            if (ErrMessage.Length > 0)
                            {
                                ErrMessage.Append("ShopID["+ShopID+"]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", ErrMessage.ToString());
                                continue;
                            }
                            else
                            {
                                // Valid rows are added in the order the reply lists them.
                                Ret.Add(ReturnTimeRankState);
                            }
                        }
                    }
                    // 成功扱い
                    IsSuccess = true;
                    // Reached for any reply that parses, so a reply whose rows are all invalid
                    // still ends the retries with an empty list.
                    break;
                }
            }

            if (!IsSuccess)
            {
                // After five failed attempts, the request JSON and last reply or exception text
                // are logged and an empty list is returned.
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + JsonString + "\r\nResponse:\r\n" + Response);
            }

            return Ret;
        }
    }
}
