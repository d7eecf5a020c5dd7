/*
 * Reads, adds and removes t_timerank rows through a remote PHP endpoint, sending one HTTP POST per
 * attempt. Each method builds a JSON array with one object under a "json" key, passes it through
 * EncryptJsonString, sends it as the form field json, and tries up to five times. The select path
 * decrypts the reply and parses it as a list of string-keyed rows. It turns each row into a
 * TimeRankEntity, and logs and drops rows that fail validation. Two overloads keep only rows whose
 * WriteDate falls in a one-day window: one fetches the rows first, the other filters a list the
 * caller already holds. Writes count as done only when the reply is exactly "0".
 */
using System;
using System.Collections.Generic;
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
        /// t_timerank全件検索
        /// </summary>
		/// <returns>t_timerank</returns>
        public static List<TimeRankEntity> SelectTimeRank(long prmThemeId)
        {
            // These three live outside the retry loop so that the final failure log can show the
            // last request sent and the last reply or exception text.
            bool IsSuccess = false;
            String Response = "";
            String JsonString = "";

            // Only an attempt whose reply parses adds rows here, and that attempt then leaves the
            // retry loop, so the list holds the rows of a single reply.
            List<TimeRankEntity> ReturnTimeRank = new List<TimeRankEntity>();

            // Up to five attempts with no pause between them. A thrown send or decrypt, an empty
            // reply, or a reply that will not parse each move on to the next attempt.
            for (int Retry = 0; Retry < 5; Retry++)
            {
                //JSON文字列を生成
                JsonString = "[{\"json\":{\"theme_id\":\"" + prmThemeId.ToString() + "\"}}]";

                //PHPに送信
                using (WebClient Web = GetWebClient())
                {
                    // The body is form data of the shape json=<encrypted text>, and the header is
                    // set on each new WebClient because one is created per attempt.
                    Web.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        Response = Web.UploadString("http://cp.example/blapi/table:t_timerank/mode:select/", "json=" + EncryptJsonString(JsonString));
                        // Decryption runs inside the try, so a decryption failure is retried just
                        // like a network error.
                        Response = DecryptJsonString(Response);
                    }
                    catch (Exception e)
                    {
                        //応答エラー以外（通信エラー等）
                        Response = e.ToString();
                        // The exception text is kept in Response only so the final log can show
                        // it; continue skips the parsing below.
                        continue;
                    }
                }

                //応答チェック
                if (Response != "")
                {
                    // JavaScriptSerializer turns the reply into a list of dictionaries, and every
                    // value is cast to string below, so each field must arrive as a JSON string or
                    // null.
                    JavaScriptSerializer RespSerializer = new JavaScriptSerializer();
                    System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> RespObject;
                    try
                    {
                        RespObject = RespSerializer.Deserialize<System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>>(Response);
                    }
                    catch (Exception e)
                    {
                        // A reply that will not parse is retried like a network failure, and its
                        // exception text is kept for the log.
                        Response = e.ToString();
                        continue;
                    }
                    // An empty array still counts as success: no rows are read and an empty list
                    // is returned.
                    if (RespObject.Count > 0)
                    {
                        foreach (var Row in RespObject)
                        {
                            var ThemeID = (string)Row["theme_id"];
                            var WriteDate = (string)Row["write_date"];
                            var ThemeType = (string)Row["theme_type"];
                            var RegistDate = (string)Row["regist_date"];
                            var UpdateDate = (string)Row["update_date"];

                            // Validation messages for one row collect here. Any text at all causes
                            // the whole row to be skipped, so the caller never gets a half-filled
                            // row.
                            StringBuilder ErrMessage = new StringBuilder();
                            TimeRankEntity ReturnTimeRankData = new TimeRankEntity();

                            // theme_id is required. Null, empty, or text that is not a long (for
                            // example "12a") each add an error.
                            if (!string.IsNullOrEmpty(ThemeID))
                            {
                                long TmpThemeID = 0;
                                if (long.TryParse(ThemeID, out TmpThemeID))
                                {
                                    ReturnTimeRankData.ThemeID = TmpThemeID;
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

                            // An empty value and the all-zero date text both mean "no write date"
                            // and map to CommonDefine.NullDate. Any other text must parse with
                            // DateTime.TryParse, which uses the current culture.
                            if (!string.IsNullOrEmpty(WriteDate) && WriteDate != "0000-00-00 00:00:00")
                            {
                                DateTime TmpWriteDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(WriteDate, out TmpWriteDate))
                                {
                                    ReturnTimeRankData.WriteDate = TmpWriteDate;
                                }
                                else
                                {
                                    ErrMessage.Append("write_dateエラー[" + WriteDate + "]\r\n");
                                }
                            }
                            else
                            {
                                ReturnTimeRankData.WriteDate = CommonDefine.NullDate;
                            }
                            
                            // theme_type is copied as it comes, null or empty included, with no
                            // check.
                            ReturnTimeRankData.ThemeType = ThemeType;

                            // regist_date and update_date are optional: an empty value leaves the
                            // field as the new entity sets it, but non-empty text that fails to
                            // parse rejects the row.
                            if (!string.IsNullOrEmpty(RegistDate))
                            {
                                DateTime TmpRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(RegistDate, out TmpRegistDate))
                                {
                                    ReturnTimeRankData.RegistDate = TmpRegistDate;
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
                                    ReturnTimeRankData.UpdateDate = TmpUpdateDate;
                                }
                                else
                                {
                                    ErrMessage.Append("update_dateエラー[" + UpdateDate + "]\r\n");
                                }
                            }

                            // Any error drops the whole row and logs all of its messages at once,
                            // tagged with the raw theme_id. Only fully valid rows reach the
                            // result.
                            if (ErrMessage.Length > 0)
                            {
                                ErrMessage.Append("ThemeID["+ThemeID+"]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", ErrMessage.ToString());
                            }
                            else
                            {
                                ReturnTimeRank.Add(ReturnTimeRankData);
                            }
                        }
                    }
                    // 成功扱い
                    IsSuccess = true;
                    // This is reached after any reply that parses, even if every row was skipped,
                    // so data errors never cause a retry.
                    break;
                }
            }

            // Logged once, only after all five attempts have failed, and showing the plain JSON
            // request rather than its encrypted form.
            if (!IsSuccess)
            {
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + JsonString + "\r\nResponse:\r\n" + Response);
            }

            // On failure the list is empty, so a failed fetch looks like a theme with no rows
            // except in the log.
            return ReturnTimeRank;
        }

        /// <summary>
        /// t_timerank日時指定で取得
        /// </summary>
        /// <param name="prmDate">取得対象日</param>
		/// <returns>t_timerank</returns>
        public static List<TimeRankEntity> SelectTimeRank(long prmThemeId, DateTime prmDate)
        {
            List<TimeRankEntity> ReturnList = new List<TimeRankEntity>();
            // Fetches every row for the theme, then keeps those whose WriteDate lies in the
            // half-open range from prmDate up to but not including prmDate plus one day.
            List<TimeRankEntity> TmpList = SelectTimeRank(prmThemeId);

            DateTime DateFrom = prmDate;
            // prmDate is not truncated, so its time of day moves the window. With prmDate at
            // midnight, a WriteDate of 23:59 that day is kept and exactly midnight the next day is
            // dropped. With prmDate at 12:00, the window ends at 12:00 the next day.
            DateTime DateTo = prmDate.AddDays(1);
            foreach (TimeRankEntity TimeRank in TmpList)
            {
                DateTime StockDate = TimeRank.WriteDate;
                // Compare < 0 removes anything before the start, and >= 0 removes the end instant
                // itself, so two adjacent days never share a row.
                if (DateTime.Compare(StockDate, DateFrom) < 0 || DateTime.Compare(StockDate, DateTo) >= 0) { continue; }
                else
                {
                    ReturnList.Add(TimeRank);
                }
            }

            return ReturnList;
        }

        /// <summary>
        /// t_timerank日時指定で取得
        /// </summary>
        /// <param name="prmDate">取得対象日</param>
		/// <returns>t_timerank</returns>
        public static List<TimeRankEntity> SelectTimeRank(long prmThemeId, DateTime prmDate, List<TimeRankEntity> prmTimeRankList)
        {
            // Applies the same one-day window as the fetching overload to a list the caller
            // already holds. No request is sent, and the input list is not changed.
            List<TimeRankEntity> ReturnList = new List<TimeRankEntity>();

            List<TimeRankEntity> TmpList = prmTimeRankList;

            DateTime DateFrom = prmDate;
            DateTime DateTo = prmDate.AddDays(1);
            foreach (TimeRankEntity TimeRank in TmpList)
            {
                DateTime StockDate = TimeRank.WriteDate;
                if (DateTime.Compare(StockDate, DateFrom) < 0 || DateTime.Compare(StockDate, DateTo) >= 0) { continue; }
                else
                {
                    ReturnList.Add(TimeRank);
                }
            }

            return ReturnList;
        }

        /// <summary>
        /// t_timerankを挿入する
        /// </summary>
        /// <param name="prmTimeRank">t_timerank</param>
        public static void InsertTimeRank(TimeRankEntity prmTimeRank)
        {
            bool IsSuccess = false;
            String Response = "";
            String JsonString = "";

            for (int Retry = 0; Retry < 5; Retry++)
            {
                //JSON文字列を生成
                DataContractJsonSerializer Serializer = new DataContractJsonSerializer(typeof(TimeRankEntity));
                // The entity is serialized with DataContractJsonSerializer into UTF-8 bytes and
                // decoded back to a string. This happens again on every attempt.
                using (MemoryStream MemStream = new MemoryStream())
                {
                    Serializer.WriteObject(MemStream, prmTimeRank);
                    JsonString = Encoding.UTF8.GetString(MemStream.ToArray());
                }
                // ConvertDateFormat runs on the bare entity JSON, and the result is then wrapped
                // as the json member of a one-element array.
                JsonString = ConvertDateFormat(JsonString);
                JsonString = "[{\"json\":" + JsonString + "}]";

                //PHPに送信
                using (WebClient Web = GetWebClient())
                {
                    Web.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // The insert reply is not decrypted; it is compared with "0" as plain
                        // text.
                        Response = Web.UploadString("http://cp.example/blapi/table:t_timerank/mode:insert/", "json=" + EncryptJsonString(JsonString));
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
                    // Only an exact "0" counts as success. Any other reply, whether empty, padded
                    // with whitespace, or an error text, leads to another attempt.
                    IsSuccess = true;
                    break;
                }
            }

            if (!IsSuccess)
            {
                // The caller gets no exception or return value on failure; only this log records
                // the request JSON and the last reply or exception text.
                Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + JsonString + "\r\nResponse:\r\n" + Response);
            }
        }

        /// <summary>
        /// t_timerankを削除する
        /// </summary>
        /// <param name="prmThemeId">テーマID</param>
        public static void DeleteTimeRank(long prmThemeId)
        {
            bool IsSuccess = false;
            String Response = "";
            String JsonString = "";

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
                        // Deletes by theme_id alone, using the same request shape as
                        // SelectTimeRank. Success is again a reply of exactly "0".
                        Response = Web.UploadString("http://cp.example/blapi/table:t_timerank/mode:delete/", "json=" + EncryptJsonString(JsonString));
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
                    IsSuccess = true;
                    break;
                }
            }

            if (!IsSuccess)
            {
                // Written only after five attempts that never got "0".
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + JsonString + "\r\nResponse:\r\n" + Response);
            }
        }
    }
}
