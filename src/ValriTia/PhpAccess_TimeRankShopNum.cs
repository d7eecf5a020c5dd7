/*
 * Reads, inserts and updates t_timerank_shopnum rows through the remote PHP endpoint, keyed by
 * theme_id together with theme_type. Each method passes a JSON request through EncryptJsonString,
 * sends it as the form field json, and tries up to five times. The select decrypts and parses the
 * reply, validates each row into a TimeRankShopNumEntity, and returns a single entity. The insert
 * and update send the serialized entity and accept only a plain reply of "0". When all five
 * attempts fail, the request and last reply are logged, and the select then returns a newly
 * constructed entity.
 */
using System;
using System.Text;
using System.IO;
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
        /// t_timerank_shopnum指定で取得
        /// </summary>
        /// <param name="prmThemeId">テーマID</param>
        /// <param name="prmThemeType">テーマタイプ</param>
        /// <returns>t_timerank_shopnum</returns>
        public static TimeRankShopNumEntity SelectTimeRankShopNum(long prmThemeId, string prmThemeType)
        {
            // These live outside the retry loop so the final log can show the last request and the
            // last reply or exception text.
            bool IsSuccess = false;
            String Response = "";
            String JsonString = "";

            // Returned unchanged when no valid row arrives, so the caller gets a fresh default
            // entity both on failure and on an empty or all-invalid reply.
            TimeRankShopNumEntity TimeRankShopNum = new TimeRankShopNumEntity();

            // Up to five attempts with no delay; a send, decryption or parse failure, or an empty
            // reply, moves on to the next attempt.
            for (int Retry = 0; Retry < 5; Retry++)
            {
                //JSON文字列を生成
                JsonString = "[{\"json\":{\"theme_id\":\"" + prmThemeId.ToString() + "\",\"theme_type\":\"" + prmThemeType + "\"}}]";

                //PHPに送信
                using (WebClient Web = GetWebClient())
                {
                    Web.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // prmThemeType is placed into the JSON text as it is, without escaping, so
                        // it must not contain a double quote or a backslash.
                        Response = Web.UploadString("http://cp.example/blapi/table:t_timerank_shopnum/mode:select/", "json=" + EncryptJsonString(JsonString));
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
                    // The reply must be a JSON array of objects whose values are strings or null,
                    // because each value is cast to string below.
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
                    // An empty array still counts as success and leaves the default entity to be
                    // returned.
                    if (RespObject.Count > 0)
                    {
                        foreach (var Row in RespObject)
                        {
                            var ThemeID = (string)Row["theme_id"];
                            var ThemeType = (string)Row["theme_type"];
                            var ShopNum = (string)Row["shop_num"];
                            var RegistDate = (string)Row["regist_date"];
                            var UpdateDate = (string)Row["update_date"];

                            StringBuilder ErrMessage = new StringBuilder();
                            TimeRankShopNumEntity ReturnTimeRankShopNum = new TimeRankShopNumEntity();

                            // theme_id is required: null, empty, or text that is not a long adds
                            // an error.
                            if (!string.IsNullOrEmpty(ThemeID))
                            {
                                long TmpThemeID = 0;
                                if (long.TryParse(ThemeID, out TmpThemeID))
                                {
                                    ReturnTimeRankShopNum.ThemeID = TmpThemeID;
                                }
                                else
                                {
                                    ErrMessage.Append("theme_idエラー[" + ThemeID + "]\r\n");
                                }
                            }
                            else
                            {
                                ErrMessage.Append("theme_idが空です\r\n");
                            }

                            // theme_type is required here, unlike in the t_timerank select, where
                            // it is copied without a check.
                            if (!string.IsNullOrEmpty(ThemeType))
                            {
                                ReturnTimeRankShopNum.ThemeType = ThemeType;
                            }
                            else
                            {
                                ErrMessage.Append("theme_typeが空です\r\n");
                            }

                            // shop_num is optional: empty leaves ShopNum as the new entity sets
                            // it. Text that is not a valid int, such as "3.5" or anything above
                            // 2147483647, rejects the row.
                            if (!string.IsNullOrEmpty(ShopNum))
                            {
                                int TmpShopNum = 0;
                                if (int.TryParse(ShopNum, out TmpShopNum))
                                {
                                    ReturnTimeRankShopNum.ShopNum = TmpShopNum;
                                }
                                else
                                {
                                    ErrMessage.Append("shop_numエラー[" + ShopNum + "]\r\n");
                                }
                            }

                            // Both dates are optional, but non-empty text that DateTime.TryParse
                            // cannot read under the current culture rejects the row.
                            if (!string.IsNullOrEmpty(RegistDate))
                            {
                                DateTime TmpRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(RegistDate, out TmpRegistDate))
                                {
                                    ReturnTimeRankShopNum.RegistDate = TmpRegistDate;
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
                                    ReturnTimeRankShopNum.UpdateDate = TmpUpdateDate;
                                }
                                else
                                {
                                    ErrMessage.Append("update_dateエラー[" + UpdateDate + "]\r\n");
                                }
                            }

                            // A row with any error is logged together with its raw theme_id and
                            // does not replace the current result.
                            if (ErrMessage.Length > 0)
                            {
                                ErrMessage.Append("ThemeID[" + ThemeID + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", ErrMessage.ToString());
                            }
                            else
                            {
                                // Each valid row replaces the previous pick, so if several valid
                                // rows come back, the last one in the reply is returned; rows are
                                // never merged.
                                TimeRankShopNum = ReturnTimeRankShopNum;
                            }
                        }
                    }
                    // 成功扱い
                    IsSuccess = true;
                    // This is reached for any reply that parses, even if every row was rejected,
                    // so data errors do not trigger a retry.
                    break;
                }
            }

            if (!IsSuccess)
            {
                // Logged once, after five failed attempts, showing the plain JSON request.
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + JsonString + "\r\nResponse:\r\n" + Response);
            }

            return TimeRankShopNum;
        }

        /// <summary>
        /// t_timerank_shopnumを挿入する
        /// </summary>
        /// <param name="prmTimeRankShopNum">t_timerank_shopnum</param>
        public static void InsertTimeRankShopNum(TimeRankShopNumEntity prmTimeRankShopNum)
        {
            bool IsSuccess = false;
            String Response = "";
            String JsonString = "";

            for (int Retry = 0; Retry < 5; Retry++)
            {
                //JSON文字列を生成
                DataContractJsonSerializer Serializer = new DataContractJsonSerializer(typeof(TimeRankShopNumEntity));
                // The entity is serialized to UTF-8 JSON again on every attempt.
                using (MemoryStream MemStream = new MemoryStream())
                {
                    Serializer.WriteObject(MemStream, prmTimeRankShopNum);
                    JsonString = Encoding.UTF8.GetString(MemStream.ToArray());
                }
                // ConvertDateFormat runs on the bare entity JSON before it is wrapped as the json
                // member of a one-element array.
                JsonString = ConvertDateFormat(JsonString);
                JsonString = "[{\"json\":" + JsonString + "}]";

                //PHPに送信
                using (WebClient Web = GetWebClient())
                {
                    Web.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // The insert reply is compared as plain text and is not decrypted.
                        Response = Web.UploadString("http://cp.example/blapi/table:t_timerank_shopnum/mode:insert/", "json=" + EncryptJsonString(JsonString));
                    }
                    catch (Exception e)
                    {
                        //応答エラー以外（通信エラー等）
                        Response = e.ToString();
                        continue;
                    }
                }

                //応答チェック
                if (Response == "0")
                {
                    // Only an exact "0" ends the loop as a success; anything else is retried.
                    IsSuccess = true;
                    break;
                }
            }

            if (!IsSuccess)
            {
                // The caller gets no signal of failure beyond this log entry.
                Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + JsonString + "\r\nResponse:\r\n" + Response);
            }
        }

        /// <summary>
        /// t_timerank_shopnumを更新する
        /// </summary>
        /// <param name="prmTimeRankShopNum">t_timerank_shopnum</param>
        public static void UpdateTimeRankShopNum(TimeRankShopNumEntity prmTimeRankShopNum)
        {
            bool IsSuccess = false;
            String Response = "";
            String JsonString = "";

            for (int Retry = 0; Retry < 5; Retry++)
            {
                //JSON文字列を生成
                DataContractJsonSerializer Serializer = new DataContractJsonSerializer(typeof(TimeRankShopNumEntity));
                // As with insert, the whole entity is serialized and passed through
                // ConvertDateFormat on every attempt.
                using (MemoryStream MemStream = new MemoryStream())
                {
                    Serializer.WriteObject(MemStream, prmTimeRankShopNum);
                    JsonString = Encoding.UTF8.GetString(MemStream.ToArray());
                }
                JsonString = ConvertDateFormat(JsonString);
                // Adds a key object built from the entity's own ThemeID and ThemeType next to the
                // full entity under json. For example, ThemeID 7 and ThemeType "A" give
                // {"key":{"theme_id":"7","theme_type":"A"},"json":{...}}. Both key values are
                // inserted as text without escaping.
                JsonString = "[{\"key\":{\"theme_id\":\"" + prmTimeRankShopNum.ThemeID + "\",\"theme_type\":\"" + prmTimeRankShopNum.ThemeType + "\"},\"json\":" + JsonString + "}]";

                //PHPに送信
                using (WebClient Web = GetWebClient())
                {
                    Web.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        Response = Web.UploadString("http://cp.example/blapi/table:t_timerank_shopnum/mode:update/", "json=" + EncryptJsonString(JsonString));
                    }
                    catch (Exception e)
                    {
                        //応答エラー以外（通信エラー等）
                        Response = e.ToString();
                        continue;
                    }
                }

                //応答チェック
                if (Response == "0")
                {
                    // Success again means the plain reply is exactly "0".
                    IsSuccess = true;
                    break;
                }
            }

            if (!IsSuccess)
            {
                // After five attempts without "0", the request with its key block and the last
                // reply are logged.
                Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + JsonString + "\r\nResponse:\r\n" + Response);
            }
        }
    }
}
