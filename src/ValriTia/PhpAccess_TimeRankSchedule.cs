/*
 * Adds and removes t_timerank_schedule rows through the remote PHP endpoint, using the same
 * pattern as the other PhpAccess parts. Each method builds a JSON request, passes it through
 * EncryptJsonString, sends it as the form field json, and retries up to five times; only a plain
 * reply of "0" counts as success. The insert sends the whole TimeRankScheduleEntity, serialized by
 * DataContractJsonSerializer and then passed through ConvertDateFormat. The delete sends only the
 * theme_id. Neither method returns a result; after five failed attempts the request and the last
 * reply go to the error log.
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
        /// タイムランクスケジュールを挿入する
        /// </summary>
        /// <param name="prmSchedule">タイムランクスケジュール</param>
        public static void InsertTimeRankSchedule(TimeRankScheduleEntity prmSchedule)
        {
            bool IsSuccess = false;
            String Response = "";
            String JsonString = "";

            for (int Retry = 0; Retry < 5; Retry++)
            {
                //JSON文字列を生成
                DataContractJsonSerializer Serializer = new DataContractJsonSerializer(typeof(TimeRankScheduleEntity));
                // Serialization is redone on every attempt. The bytes are UTF-8, and the resulting
                // string is wrapped as the json member of a one-element array.
                using (MemoryStream MemStream = new MemoryStream())
                {
                    Serializer.WriteObject(MemStream, prmSchedule);
                    JsonString = Encoding.UTF8.GetString(MemStream.ToArray());
                }
                JsonString = ConvertDateFormat(JsonString);
                JsonString = "[{\"json\":" + JsonString + "}]";

                //PHPに送信
                using (WebClient Web = GetWebClient())
                {
                    Web.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // The reply is used as plain text and is not decrypted before the "0"
                        // check.
                        Response = Web.UploadString("http://cp.example/blapi/table:t_timerank_schedule/mode:insert/", "json=" + EncryptJsonString(JsonString));
                    }
                    catch (Exception e)
                    {
                        //応答エラー以外（通信エラー等）
                        Response = e.ToString();
                        // A thrown send leaves its exception text in Response, so an attempt that
                        // ends here can never count as success.
                        continue;
                    }
                }

                //応答チェック
                if (Response == "0")
                {
                    // Any reply other than exactly "0" leads to another attempt, up to five in
                    // total.
                    IsSuccess = true;
                    break;
                }
            }

            if (!IsSuccess)
            {
                Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + JsonString + "\r\nResponse:\r\n" + Response);
            }
        }

        /// <summary>
        /// タイムランクスケジュールを削除する
        /// </summary>
        /// <param name="prmThemeId">テーマID</param>
        public static void DeleteTimeRankSchedule(long prmThemeId)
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
                        // The request carries only theme_id, written as a JSON string, in the same
                        // shape the t_timerank delete uses.
                        Response = Web.UploadString("http://cp.example/blapi/table:t_timerank_schedule/mode:delete/", "json=" + EncryptJsonString(JsonString));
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
                // After five attempts without "0", the plain request JSON and the last reply or
                // exception text are logged instead of being raised.
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + JsonString + "\r\nResponse:\r\n" + Response);
            }
        }
    }
}
