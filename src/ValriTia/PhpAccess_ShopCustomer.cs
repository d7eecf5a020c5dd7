/*
 * Reads, updates and deletes shop master and customer master records by posting a form field named
 * json to a PHP endpoint whose URL path names the table and the mode. Every method makes up to
 * five attempts with no pause between them, and writes one error log entry only when all five
 * fail. Read methods pass the reply through DecryptJsonString, deserialize it into a list of
 * string-keyed dictionaries, and check each row field by field, logging and dropping any row with
 * a bad field. Update and delete methods send encrypted JSON and count only the exact raw reply
 * "0" as success.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Web.Script.Serialization;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;//BelmeniaCommLib.dll 使用

namespace ValriTia
{
    /// <summary>
    /// PHPにアクセスするクラス
    /// </summary>
    public static partial class PhpAccess
    {
        #region ShopMaster

        /// <summary>
        /// 店舗マスタから全件検索し、
        /// 逆シリアライズして返却します
        /// </summary>
        /// <returns>データリスト</returns>
        public static List<ShopMasterEntity> FindShopMaster()
        {
            // isOk becomes true as soon as one reply has been deserialized, even when it holds no
            // rows or every row is rejected. The failure log at the end therefore means five
            // attempts without a parsed reply, not an empty table.
            bool isOk = false;//取得確認
            // response carries the latest reply or, after a thrown exception, that exception's
            // ToString text, so the failure log shows whatever the last attempt left here. If the
            // fifth attempt returned an empty string, the log message is empty even when earlier
            // attempts threw.
            string response = ""; //PHPからの応答
            // Rows are added only during the one attempt that parses, because that attempt then
            // breaks out of the loop. An unreachable endpoint therefore yields an empty list,
            // never null.
            List<ShopMasterEntity> retList = new List<ShopMasterEntity>();
            // Five attempts with no delay. For example, four exceptions followed by a good reply
            // still return data, while five empty replies leave isOk false and reach the failure
            // log.
            for (int i = 0; i < 5; ++i)
            {
                // Leaving the using block disposes the client on every path, including the
                // continue in the catch below, because continue exits the using scope before the
                // next iteration starts.
                using (WebClient webClient = GetWebClient())
                {
                    try
                    {
                        //Post送信
                        response = webClient.UploadString("http://cp.example/blapi/table:m_shop/mode:find/", "json=");
                        // The reply goes through DecryptJsonString inside the same try as the
                        // upload, so an exception while decrypting is handled like a network error
                        // and uses up one attempt.
                        response = DecryptJsonString(response);
                    }
                    catch (Exception e)
                    {
                        // The exception text takes the place of the reply so that the final log
                        // can report why the last attempt failed.
                        response = e.ToString();
                        // continue skips the empty check and the parsing, so this attempt neither
                        // sets isOk nor adds rows.
                        continue;
                    }
                }

                //応答したものが空じゃないなら
                if (response != "")
                {
                    //応答したjson文字列を逆シリアライズ                
                    JavaScriptSerializer serialize = new JavaScriptSerializer();
                    // Each element is one row as a dictionary from column name to value. The casts
                    // below expect every column to be a JSON string or null.
                    List<Dictionary<string, object>> lstResult;
                    try
                    {
                        // A malformed reply, or one longer than JavaScriptSerializer's default
                        // MaxJsonLength, throws here. It is retried like a network failure, and
                        // the exception text replaces the reply for logging.
                        lstResult = serialize.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }

                    // A reply of [] skips the row loop but still counts as success below, so an
                    // empty table returns an empty list without the failure log.
                    if (lstResult.Count > 0)
                    {
                        //取得したデータをリストに追加
                        foreach (Dictionary<string, object> dr in lstResult)
                        {
                            // Each column is read with the indexer, so a column missing from the
                            // row throws KeyNotFoundException, and a JSON number or boolean fails
                            // the string cast with InvalidCastException. Neither is caught in this
                            // method, so either one ends the call. A JSON null casts to a null
                            // string and is handled by the checks below.
                            string shopId = (string)dr["shop_id"];
                            string belmeniaId = (string)dr["belmenia_id"];
                            string groupId = (string)dr["group_id"];
                            string shopName = (string)dr["shop_name"];
                            string loginId = (string)dr["login_id"];
                            string loginPassword = (string)dr["login_password"];
                            string loginIdTabelog = (string)dr["login_id_tabelog"];
                            string loginPasswordTabelog = (string)dr["login_password_tabelog"];
                            string loginIdHotpepper = (string)dr["login_id_hotpepper"];
                            string loginPasswordHotpepper = (string)dr["login_password_hotpepper"];
                            string loginIdHitosara = (string)dr["login_id_hitosara"];
                            string loginPasswordHitosara = (string)dr["login_password_hitosara"];
                            string loginCheck = (string)dr["login_check"];
                            string loginCheckGurunavi = (string)dr["login_check_gurunavi"];
                            string loginCheckTabelog = (string)dr["login_check_tabelog"];
                            string loginCheckHotPepper = (string)dr["login_check_hotpepper"];
                            string loginCheckHitosara = (string)dr["login_check_hitosara"];
                            string sortNum = (string)dr["sort_num"];
                            string serverId = (string)dr["server_id"];
                            string delScheduleDate = (string)dr["del_schedule_date"];
                            string alwaysTimerank = (string)dr["always_timerank"];
                            string registDate = (string)dr["regist_date"];
                            string updateDate = (string)dr["update_date"];

                            // sbErrLog collects every problem found in this row so that one log
                            // entry lists them all. The row is kept only if the buffer is still
                            // empty after the last check.
                            StringBuilder sbErrLog = new StringBuilder();
                            ShopMasterEntity shop = new ShopMasterEntity();
                            // shop_id is the only required column. An empty value, or text that
                            // long.TryParse rejects such as "12a" or a number beyond the Int64
                            // range, marks the row as bad.
                            if (!string.IsNullOrEmpty(shopId))
                            {
                                long numShopId = 0L;
                                if (long.TryParse(shopId, out numShopId))
                                {
                                    shop.ShopID = numShopId;
                                }
                                else
                                {
                                    sbErrLog.Append("shop_idエラー[" + shopId + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                sbErrLog.Append("shop_idが空です" + "\r\n");
                            }
                            // The text columns, including the per-site login IDs, passwords and
                            // check flags, are copied as received with no validation, so null or
                            // empty values reach the entity unchanged.
                            shop.BelmeniaID = belmeniaId;
                            shop.GroupID = groupId;
                            shop.ShopName = shopName;
                            shop.LoginID = loginId;
                            shop.LoginPassword = loginPassword;
                            shop.LoginIDTabelog = loginIdTabelog;
                            shop.LoginPasswordTabelog = loginPasswordTabelog;
                            shop.LoginIDHotpepper = loginIdHotpepper;
                            shop.LoginPasswordHotpepper = loginPasswordHotpepper;
                            shop.LoginIDHitosara = loginIdHitosara;
                            shop.LoginPasswordHitosara = loginPasswordHitosara;
                            shop.LoginCheck = loginCheck;
                            shop.LoginCheckGurunavi = loginCheckGurunavi;
                            shop.LoginCheckTabelog = loginCheckTabelog;
                            shop.LoginCheckHotPepper = loginCheckHotPepper;
                            shop.LoginCheckHitosara = loginCheckHitosara;
                            // sort_num is optional: an empty value leaves SortNum at the entity's
                            // default, while text like "1.5" fails int.TryParse and rejects the
                            // whole row.
                            if (!string.IsNullOrEmpty(sortNum))
                            {
                                int numSortNum = 0;
                                if (int.TryParse(sortNum, out numSortNum))
                                {
                                    shop.SortNum = numSortNum;
                                }
                                else
                                {
                                    sbErrLog.Append("sort_numエラー[" + sortNum + "]" + "\r\n");
                                }
                            }
                            // server_id is parsed as an int, so a value such as "3000000000",
                            // above Int32.MaxValue, fails and rejects the row even though the same
                            // digits would fit the long used for shop_id.
                            if (!string.IsNullOrEmpty(serverId))
                            {
                                int numServerId = 0;
                                if (int.TryParse(serverId, out numServerId))
                                {
                                    shop.ServerID = numServerId;
                                }
                                else
                                {
                                    sbErrLog.Append("server_idエラー[" + serverId + "]" + "\r\n");
                                }
                            }
                            // The all-zero timestamp string is tested before parsing because
                            // DateTime.TryParse rejects month 0 and day 0. Treating it like an
                            // empty value sends it to the else branch and NullDate, instead of
                            // logging an error and skipping the row.
                            if (!string.IsNullOrEmpty(delScheduleDate) && delScheduleDate != "0000-00-00 00:00:00")
                            {
                                // The starting NullDate does not survive TryParse, because an out
                                // argument is always assigned; only the true branch copies the
                                // parsed value to the entity.
                                DateTime datetimeDelScheduleDate = CommonDefine.NullDate;
                                // DateTime.TryParse uses the current culture, so a yyyy-MM-dd
                                // HH:mm:ss string parses, while an unrecognised layout is logged
                                // with its raw text and rejects the row.
                                if (DateTime.TryParse(delScheduleDate, out datetimeDelScheduleDate))
                                {
                                    shop.DelScheduleDate = datetimeDelScheduleDate;
                                }
                                else
                                {
                                    sbErrLog.Append("del_schedule_dateエラー[" + delScheduleDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                // Both an empty value and the zero timestamp land here, so
                                // DelScheduleDate holds CommonDefine.NullDate whenever the column
                                // carries no real date.
                                shop.DelScheduleDate = CommonDefine.NullDate;
                            }
                            // always_timerank is stored as the raw string; this method does not
                            // interpret it.
                            shop.AlwaysTimerank = alwaysTimerank;
                            // Unlike del_schedule_date, regist_date has no zero-timestamp guard
                            // and no NullDate fallback. An empty value leaves the entity default,
                            // and an all-zero value reaches TryParse, fails and rejects the row.
                            if (!string.IsNullOrEmpty(registDate))
                            {
                                DateTime datetimeRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(registDate, out datetimeRegistDate))
                                {
                                    shop.RegistDate = datetimeRegistDate;
                                }
                                else
                                {
                                    sbErrLog.Append("regist_dateエラー[" + registDate + "]" + "\r\n");
                                }
                            }
                            // update_date follows the same rule as regist_date. The customer
                            // readers differ: they map both empty and all-zero values to NullDate.
                            if (!string.IsNullOrEmpty(updateDate))
                            {
                                DateTime datetimeUpdateDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(updateDate, out datetimeUpdateDate))
                                {
                                    shop.UpdateDate = datetimeUpdateDate;
                                }
                                else
                                {
                                    sbErrLog.Append("update_dateエラー[" + updateDate + "]" + "\r\n");
                                }
                            }

                            //データ入力に異常がある場合は、エラーログに異常行出力して、
                            //リストには追加しない
                            if (!string.IsNullOrEmpty(sbErrLog.ToString()))
                            {
                                // The raw shop_id text is appended even when it was the bad field,
                                // so the entry may read ShopID[] for an empty value.
                                sbErrLog.Append("ShopID[" + shopId + "]データをスキップします");
                                // One error entry is written per rejected row, and the loop goes
                                // on with the next row, so one bad row never hides the others.
                                Log.Output(Log.LogKindError, "データエラー", sbErrLog.ToString());
                            }
                            else
                            {
                                // Only rows with no recorded problem reach the result, in the
                                // order the server sent them.
                                retList.Add(shop);
                            }
                        }
                    }

                    // Reaching this point means the reply parsed. isOk is set whatever the row
                    // count, and break ends the retries so no further request is sent.
                    isOk = true;
                    break;
                }
            }

            // Logged only after five attempts without a parsed reply. The message carries the last
            // reply or exception text but no request body, since this mode posts an empty json
            // field.
            if (!isOk)
            {
                //エラーログ出力。
                Log.Output(Log.LogKindError, "全件取得失敗", response);
            }
            // Callers get an empty list both on total failure and on an empty table; only the
            // error log tells the two apart.
            return retList;
        }

        /// <summary>
        /// 店舗マスタから、prmShopIdの店舗情報取得して
        /// 逆シリアライズして返却します
        /// </summary>
        /// <param name="prmShopId">Where句 店舗ID</param>
        /// <returns>店舗データ</returns>
        public static ShopMasterEntity SelectShopMaster(long prmShopId)
        {
            // As in FindShopMaster, isOk is set once a reply parses, whether or not that reply
            // contained a usable row.
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            // json is declared outside the loop so that the failure log can show the request body
            // of the last attempt.
            string json = "";
            // Starts as a blank entity, so when no row is valid or every attempt fails the caller
            // receives a default ShopMasterEntity, never null.
            ShopMasterEntity retShop = new ShopMasterEntity();
            // The body depends only on prmShopId and is the same on every pass; for shop 42 each
            // attempt sends the encrypted form of [{"json":{"shop_id":"42"}}], the ID written as a
            // JSON string.
            for (int i = 0; i < 5; ++i)
            {
                //Json
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";

                // Created without using; the finally block below disposes it on every exit from
                // the try, including the catch's continue.
                WebClient webClient = GetWebClient();
                // The body is a single form field named json, so the request is declared as form
                // URL encoded.
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    //Post送信
                    response = webClient.UploadString("http://cp.example/blapi/table:m_shop/mode:select/", "json=" + EncryptJsonString(json));
                    // Select replies are decrypted before parsing, whereas the update and delete
                    // methods compare their raw reply with "0".
                    response = DecryptJsonString(response);
                }
                catch (Exception e)
                {
                    // The exception text replaces the reply so the final log, which also prints
                    // json, shows the cause of the last failure.
                    response = e.ToString();
                    continue;
                }
                finally
                {
                    // finally runs before control leaves the try statement, so the client is
                    // disposed after a successful upload and after the catch's continue alike; a
                    // new one is obtained at the top of the next pass.
                    if (webClient != null)
                    {
                        webClient.Dispose();
                        webClient = null;
                    }
                }

                //応答したものが空じゃないなら
                if (response != "")
                {
                    //応答したjson文字列を逆シリアライズ                
                    JavaScriptSerializer serialize = new JavaScriptSerializer();
                    List<Dictionary<string, object>> lstResult;
                    try
                    {
                        // A parse failure is retried exactly like a network error; the reply text
                        // is lost here, replaced by the exception text.
                        lstResult = serialize.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }

                    // Every returned row is scanned in order until one passes all checks. Rows
                    // that fail are logged and passed over.
                    if (lstResult.Count > 0)
                    {
                        //取得したデータをリストに追加
                        foreach (Dictionary<string, object> dr in lstResult)
                        {
                            // The column reads match FindShopMaster, so a missing key or a
                            // non-string value throws out of this method in the same way.
                            string shopId = (string)dr["shop_id"];
                            string belmeniaId = (string)dr["belmenia_id"];
                            string groupId = (string)dr["group_id"];
                            string shopName = (string)dr["shop_name"];
                            string loginId = (string)dr["login_id"];
                            string loginPassword = (string)dr["login_password"];
                            string loginIdTabelog = (string)dr["login_id_tabelog"];
                            string loginPasswordTabelog = (string)dr["login_password_tabelog"];
                            string loginIdHotpepper = (string)dr["login_id_hotpepper"];
                            string loginPasswordHotpepper = (string)dr["login_password_hotpepper"];
                            string loginIdHitosara = (string)dr["login_id_hitosara"];
                            string loginPasswordHitosara = (string)dr["login_password_hitosara"];
                            string loginCheck = (string)dr["login_check"];
                            string loginCheckGurunavi = (string)dr["login_check_gurunavi"];
                            string loginCheckTabelog = (string)dr["login_check_tabelog"];
                            string loginCheckHotPepper = (string)dr["login_check_hotpepper"];
                            string loginCheckHitosara = (string)dr["login_check_hitosara"];
                            string sortNum = (string)dr["sort_num"];
                            string serverId = (string)dr["server_id"];
                            string delScheduleDate = (string)dr["del_schedule_date"];
                            string alwaysTimerank = (string)dr["always_timerank"];
                            string registDate = (string)dr["regist_date"];
                            string updateDate = (string)dr["update_date"];

                            StringBuilder sbErrLog = new StringBuilder();
                            ShopMasterEntity shop = new ShopMasterEntity();
                            // With the same validation as FindShopMaster, a row with an empty or
                            // non-numeric shop_id is logged and skipped, which lets a later row in
                            // the same reply be chosen.
                            if (!string.IsNullOrEmpty(shopId))
                            {
                                long numShopId = 0L;
                                if (long.TryParse(shopId, out numShopId))
                                {
                                    shop.ShopID = numShopId;
                                }
                                else
                                {
                                    sbErrLog.Append("shop_idエラー[" + shopId + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                sbErrLog.Append("shop_idが空です" + "\r\n");
                            }
                            // The assignments differ from FindShopMaster only in order; each
                            // column lands on the same property, so the resulting entity is the
                            // same.
                            shop.BelmeniaID = belmeniaId;
                            shop.GroupID = groupId;
                            shop.ShopName = shopName;
                            shop.LoginID = loginId;
                            shop.LoginIDTabelog = loginIdTabelog;
                            shop.LoginPasswordTabelog = loginPasswordTabelog;
                            shop.LoginPassword = loginPassword;
                            shop.LoginIDHotpepper = loginIdHotpepper;
                            shop.LoginPasswordHotpepper = loginPasswordHotpepper;
                            shop.LoginIDHitosara = loginIdHitosara;
                            shop.LoginPasswordHitosara = loginPasswordHitosara;
                            shop.LoginCheck = loginCheck;
                            shop.LoginCheckGurunavi = loginCheckGurunavi;
                            shop.LoginCheckTabelog = loginCheckTabelog;
                            shop.LoginCheckHotPepper = loginCheckHotPepper;
                            shop.LoginCheckHitosara = loginCheckHitosara;
                            // An unparseable sort_num rejects this row too, even when shop_id, the
                            // lookup key, was valid.
                            if (!string.IsNullOrEmpty(sortNum))
                            {
                                int numSortNum = 0;
                                if (int.TryParse(sortNum, out numSortNum))
                                {
                                    shop.SortNum = numSortNum;
                                }
                                else
                                {
                                    sbErrLog.Append("sort_numエラー[" + sortNum + "]" + "\r\n");
                                }
                            }
                            // server_id uses the same int rule as the bulk reader; a value outside
                            // the Int32 range rejects the row.
                            if (!string.IsNullOrEmpty(serverId))
                            {
                                int numServerId = 0;
                                if (int.TryParse(serverId, out numServerId))
                                {
                                    shop.ServerID = numServerId;
                                }
                                else
                                {
                                    sbErrLog.Append("server_idエラー[" + serverId + "]" + "\r\n");
                                }
                            }
                            // Without this zero-timestamp guard the row would fail parsing and be
                            // skipped; with it, the value becomes NullDate.
                            if (!string.IsNullOrEmpty(delScheduleDate) && delScheduleDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeDelScheduleDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(delScheduleDate, out datetimeDelScheduleDate))
                                {
                                    shop.DelScheduleDate = datetimeDelScheduleDate;
                                }
                                else
                                {
                                    sbErrLog.Append("del_schedule_dateエラー[" + delScheduleDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                shop.DelScheduleDate = CommonDefine.NullDate;
                            }
                            shop.AlwaysTimerank = alwaysTimerank;
                            // regist_date and update_date again have no zero guard, matching
                            // FindShopMaster, so an all-zero value rejects the row.
                            if (!string.IsNullOrEmpty(registDate))
                            {
                                DateTime datetimeRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(registDate, out datetimeRegistDate))
                                {
                                    shop.RegistDate = datetimeRegistDate;
                                }
                                else
                                {
                                    sbErrLog.Append("regist_dateエラー[" + registDate + "]" + "\r\n");
                                }
                            }
                            if (!string.IsNullOrEmpty(updateDate))
                            {
                                DateTime datetimeUpdateDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(updateDate, out datetimeUpdateDate))
                                {
                                    shop.UpdateDate = datetimeUpdateDate;
                                }
                                else
                                {
                                    sbErrLog.Append("update_dateエラー[" + updateDate + "]" + "\r\n");
                                }
                            }

                            //データ入力に異常がある場合は、エラーログに異常行出力して、
                            //リストには追加しない
                            if (!string.IsNullOrEmpty(sbErrLog.ToString()))
                            {
                                // The skip message names the row's own shop_id, which is how the
                                // entry can be matched to the requested ID.
                                sbErrLog.Append("ShopID[" + shopId + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sbErrLog.ToString());
                            }
                            else
                            {
                                // The first valid row wins. break leaves only the foreach; the
                                // code after it still sets isOk and ends the retry loop.
                                retShop = shop;
                                break;
                            }
                        }
                    }

                    // A parsed reply with no valid row also arrives here, so the caller gets the
                    // blank entity with only the per-row data error entries and no failure log.
                    isOk = true;
                    break;
                }
            }

            // The failure log includes the request json, which holds only the shop ID, and the
            // last reply or exception text.
            if (!isOk)
            {
                //エラーログ出力。
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
            // Either the first valid row or the blank entity created before the loop.
            return retShop;
        }

        /// <summary>
        /// 店舗マスタから、prmServerIdの店舗情報リストを取得して
        /// 逆シリアライズして返却します
        /// </summary>
        /// <param name="prmServerId">在籍サーバID</param>
        /// <returns>データリスト</returns>
        public static List<ShopMasterEntity> SelectShopMaster(int prmServerId)
        {
            // Selects by server: the retry loop and row checks are the same as in FindShopMaster,
            // with the filter carried in the request body.
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            string json = "";
            List<ShopMasterEntity> retList = new List<ShopMasterEntity>();
            // For server 3 each attempt sends [{"json":{"server_id":"3"}}]; the int is written as
            // a JSON string, as the shop_id overload also does.
            for (int i = 0; i < 5; ++i)
            {
                //Json
                json = "[{\"json\":{\"server_id\":\"" + prmServerId.ToString() + "\"}}]";

                // One client per attempt, disposed in the finally below on success, on exception
                // and on continue.
                WebClient webClient = GetWebClient();
                // Form content type to match the json= field layout of the body.
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    //Post送信
                    response = webClient.UploadString("http://cp.example/blapi/table:m_shop/mode:select/", "json=" + EncryptJsonString(json));
                    // Decryption happens inside the try, so a reply that cannot be decrypted
                    // throws into the catch and uses up an attempt.
                    response = DecryptJsonString(response);
                }
                catch (Exception e)
                {
                    // As in the other readers, the last exception text is what the failure log
                    // will show.
                    response = e.ToString();
                    continue;
                }
                finally
                {
                    if (webClient != null)
                    {
                        webClient.Dispose();
                        webClient = null;
                    }
                }

                //応答したものが空じゃないなら
                if (response != "")
                {
                    //応答したjson文字列を逆シリアライズ                
                    JavaScriptSerializer serialize = new JavaScriptSerializer();
                    List<Dictionary<string, object>> lstResult;
                    try
                    {
                        // Parse failures, including replies over the default MaxJsonLength,
                        // consume an attempt and are retried.
                        lstResult = serialize.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }

                    // Unlike the shop_id overload, this collects every valid row, so a server with
                    // ten shops and one bad row yields nine entities.
                    if (lstResult.Count > 0)
                    {
                        //取得したデータをリストに追加
                        foreach (Dictionary<string, object> dr in lstResult)
                        {
                            // Rows are not compared with prmServerId; whatever the endpoint
                            // returns is accepted if it passes the field checks.
                            string shopId = (string)dr["shop_id"];
                            string belmeniaId = (string)dr["belmenia_id"];
                            string groupId = (string)dr["group_id"];
                            string shopName = (string)dr["shop_name"];
                            string loginId = (string)dr["login_id"];
                            string loginPassword = (string)dr["login_password"];
                            string loginIdTabelog = (string)dr["login_id_tabelog"];
                            string loginPasswordTabelog = (string)dr["login_password_tabelog"];
                            string loginIdHotpepper = (string)dr["login_id_hotpepper"];
                            string loginPasswordHotpepper = (string)dr["login_password_hotpepper"];
                            string loginIdHitosara = (string)dr["login_id_hitosara"];
                            string loginPasswordHitosara = (string)dr["login_password_hitosara"];
                            string loginCheck = (string)dr["login_check"];
                            string loginCheckGurunavi = (string)dr["login_check_gurunavi"];
                            string loginCheckTabelog = (string)dr["login_check_tabelog"];
                            string loginCheckHotPepper = (string)dr["login_check_hotpepper"];
                            string loginCheckHitosara = (string)dr["login_check_hitosara"];
                            string sortNum = (string)dr["sort_num"];
                            string serverId = (string)dr["server_id"];
                            string delScheduleDate = (string)dr["del_schedule_date"];
                            string alwaysTimerank = (string)dr["always_timerank"];
                            string registDate = (string)dr["regist_date"];
                            string updateDate = (string)dr["update_date"];

                            // A new error buffer for each row keeps one row's problems out of the
                            // next row's log entry.
                            StringBuilder sbErrLog = new StringBuilder();
                            ShopMasterEntity shop = new ShopMasterEntity();
                            // shop_id stays mandatory even when the request filters by server.
                            if (!string.IsNullOrEmpty(shopId))
                            {
                                long numShopId = 0L;
                                if (long.TryParse(shopId, out numShopId))
                                {
                                    shop.ShopID = numShopId;
                                }
                                else
                                {
                                    sbErrLog.Append("shop_idエラー[" + shopId + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                sbErrLog.Append("shop_idが空です" + "\r\n");
                            }
                            // The credential and flag columns are copied verbatim with no checks.
                            shop.BelmeniaID = belmeniaId;
                            shop.GroupID = groupId;
                            shop.ShopName = shopName;
                            shop.LoginID = loginId;
                            shop.LoginPassword = loginPassword;
                            shop.LoginIDTabelog = loginIdTabelog;
                            shop.LoginPasswordTabelog = loginPasswordTabelog;
                            shop.LoginIDHotpepper = loginIdHotpepper;
                            shop.LoginPasswordHotpepper = loginPasswordHotpepper;
                            shop.LoginIDHitosara = loginIdHitosara;
                            shop.LoginPasswordHitosara = loginPasswordHitosara;
                            shop.LoginCheck = loginCheck;
                            shop.LoginCheckGurunavi = loginCheckGurunavi;
                            shop.LoginCheckTabelog = loginCheckTabelog;
                            shop.LoginCheckHotPepper = loginCheckHotPepper;
                            shop.LoginCheckHitosara = loginCheckHitosara;
                            // An empty sort_num keeps the default; only non-integer text counts as
                            // an error.
                            if (!string.IsNullOrEmpty(sortNum))
                            {
                                int numSortNum = 0;
                                if (int.TryParse(sortNum, out numSortNum))
                                {
                                    shop.SortNum = numSortNum;
                                }
                                else
                                {
                                    sbErrLog.Append("sort_numエラー[" + sortNum + "]" + "\r\n");
                                }
                            }
                            // server_id is parsed back to int here; a row whose value fails
                            // int.TryParse is dropped even though the server selected it.
                            if (!string.IsNullOrEmpty(serverId))
                            {
                                int numServerId = 0;
                                if (int.TryParse(serverId, out numServerId))
                                {
                                    shop.ServerID = numServerId;
                                }
                                else
                                {
                                    sbErrLog.Append("server_idエラー[" + serverId + "]" + "\r\n");
                                }
                            }
                            // An empty value and the zero timestamp both become NullDate.
                            if (!string.IsNullOrEmpty(delScheduleDate) && delScheduleDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeDelScheduleDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(delScheduleDate, out datetimeDelScheduleDate))
                                {
                                    shop.DelScheduleDate = datetimeDelScheduleDate;
                                }
                                else
                                {
                                    sbErrLog.Append("del_schedule_dateエラー[" + delScheduleDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                shop.DelScheduleDate = CommonDefine.NullDate;
                            }
                            // Raw string copy with no interpretation.
                            shop.AlwaysTimerank = alwaysTimerank;
                            // An empty regist_date or update_date leaves the property untouched; a
                            // non-empty value that does not parse, including the zero timestamp,
                            // rejects the row.
                            if (!string.IsNullOrEmpty(registDate))
                            {
                                DateTime datetimeRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(registDate, out datetimeRegistDate))
                                {
                                    shop.RegistDate = datetimeRegistDate;
                                }
                                else
                                {
                                    sbErrLog.Append("regist_dateエラー[" + registDate + "]" + "\r\n");
                                }
                            }
                            if (!string.IsNullOrEmpty(updateDate))
                            {
                                DateTime datetimeUpdateDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(updateDate, out datetimeUpdateDate))
                                {
                                    shop.UpdateDate = datetimeUpdateDate;
                                }
                                else
                                {
                                    sbErrLog.Append("update_dateエラー[" + updateDate + "]" + "\r\n");
                                }
                            }

                            //データ入力に異常がある場合は、エラーログに異常行出力して、
                            //リストには追加しない
                            if (!string.IsNullOrEmpty(sbErrLog.ToString()))
                            {
                                // The skip note is appended last, so the entry ends with the
                                // affected shop_id.
                                sbErrLog.Append("ShopID[" + shopId + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sbErrLog.ToString());
                            }
                            else
                            {
                                // Valid rows accumulate without deduplication, so a shop_id that
                                // appears twice in the reply appears twice in the list.
                                retList.Add(shop);
                            }
                        }
                    }

                    // The break after the first parsed reply means rows are collected from only
                    // one attempt, so retries cannot duplicate entries.
                    isOk = true;
                    break;
                }
            }

            // The logged json holds only the server ID for this overload.
            if (!isOk)
            {
                //エラーログ出力。
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
            // An empty list can mean a server with no shops, all rows rejected, or five failed
            // attempts; only the log distinguishes them.
            return retList;
        }

        /// <summary>
        /// 店舗マスタから、prmBelmeniaIdの店舗情報リストを取得して
        /// 逆シリアライズして返却します
        /// </summary>
        /// <param name="prmBelmeniaId">ベンリーID</param>
        /// <returns>店舗リスト</returns>
        public static List<ShopMasterEntity> SelectShopMaster(string prmBelmeniaId)
        {
            // Selects by belmenia_id text; the retry loop, row checks and return shape match the
            // server_id overload.
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            string json = "";
            // The returned list is never null, empty at worst.
            List<ShopMasterEntity> retList = new List<ShopMasterEntity>();
            // prmBelmeniaId is joined into the JSON as given, so "abc" produces
            // [{"json":{"belmenia_id":"abc"}}], and a null argument produces an empty string value
            // because concatenation treats null as empty.
            for (int i = 0; i < 5; ++i)
            {
                //Json
                json = "[{\"json\":{\"belmenia_id\":\"" + prmBelmeniaId + "\"}}]";

                // Released by the finally block rather than using, with the same effect on every
                // exit path.
                WebClient webClient = GetWebClient();
                // The header is added to each new client, because every attempt gets a new
                // instance from GetWebClient.
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    //Post送信
                    response = webClient.UploadString("http://cp.example/blapi/table:m_shop/mode:select/", "json=" + EncryptJsonString(json));
                    // Decrypted before parsing; the raw reply is not kept.
                    response = DecryptJsonString(response);
                }
                catch (Exception e)
                {
                    // Overwriting response keeps only the most recent failure for the log.
                    response = e.ToString();
                    continue;
                }
                finally
                {
                    if (webClient != null)
                    {
                        webClient.Dispose();
                        webClient = null;
                    }
                }

                //応答したものが空じゃないなら
                if (response != "")
                {
                    //応答したjson文字列を逆シリアライズ                
                    JavaScriptSerializer serialize = new JavaScriptSerializer();
                    List<Dictionary<string, object>> lstResult;
                    try
                    {
                        // A top-level JSON object instead of an array fails this typed Deserialize
                        // call and triggers a retry.
                        lstResult = serialize.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }

                    // Every returned row is examined; there is no early exit as in the shop_id
                    // overload.
                    if (lstResult.Count > 0)
                    {
                        //取得したデータをリストに追加
                        foreach (Dictionary<string, object> dr in lstResult)
                        {
                            // A missing column or a non-string value ends the method with an
                            // exception, and any rows already collected in this call are discarded
                            // with it.
                            string shopId = (string)dr["shop_id"];
                            string belmeniaId = (string)dr["belmenia_id"];
                            string groupId = (string)dr["group_id"];
                            string shopName = (string)dr["shop_name"];
                            string loginId = (string)dr["login_id"];
                            string loginPassword = (string)dr["login_password"];
                            string loginIdTabelog = (string)dr["login_id_tabelog"];
                            string loginPasswordTabelog = (string)dr["login_password_tabelog"];
                            string loginIdHotpepper = (string)dr["login_id_hotpepper"];
                            string loginPasswordHotpepper = (string)dr["login_password_hotpepper"];
                            string loginIdHitosara = (string)dr["login_id_hitosara"];
                            string loginPasswordHitosara = (string)dr["login_password_hitosara"];
                            string loginCheck = (string)dr["login_check"];
                            string loginCheckGurunavi = (string)dr["login_check_gurunavi"];
                            string loginCheckTabelog = (string)dr["login_check_tabelog"];
                            string loginCheckHotPepper = (string)dr["login_check_hotpepper"];
                            string loginCheckHitosara = (string)dr["login_check_hitosara"];
                            string sortNum = (string)dr["sort_num"];
                            string serverId = (string)dr["server_id"];
                            string delScheduleDate = (string)dr["del_schedule_date"];
                            string alwaysTimerank = (string)dr["always_timerank"];
                            string registDate = (string)dr["regist_date"];
                            string updateDate = (string)dr["update_date"];

                            // The error text is kept per row.
                            StringBuilder sbErrLog = new StringBuilder();
                            ShopMasterEntity shop = new ShopMasterEntity();
                            // A row is rejected for an empty or non-numeric shop_id even if its
                            // belmenia_id matches the request.
                            if (!string.IsNullOrEmpty(shopId))
                            {
                                long numShopId = 0L;
                                if (long.TryParse(shopId, out numShopId))
                                {
                                    shop.ShopID = numShopId;
                                }
                                else
                                {
                                    sbErrLog.Append("shop_idエラー[" + shopId + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                sbErrLog.Append("shop_idが空です" + "\r\n");
                            }
                            // The row's belmenia_id is stored as received and is not compared with
                            // prmBelmeniaId.
                            shop.BelmeniaID = belmeniaId;
                            shop.GroupID = groupId;
                            shop.ShopName = shopName;
                            shop.LoginID = loginId;
                            shop.LoginPassword = loginPassword;
                            shop.LoginIDTabelog = loginIdTabelog;
                            shop.LoginPasswordTabelog = loginPasswordTabelog;
                            shop.LoginIDHotpepper = loginIdHotpepper;
                            shop.LoginPasswordHotpepper = loginPasswordHotpepper;
                            shop.LoginIDHitosara = loginIdHitosara;
                            shop.LoginPasswordHitosara = loginPasswordHitosara;
                            shop.LoginCheck = loginCheck;
                            shop.LoginCheckGurunavi = loginCheckGurunavi;
                            shop.LoginCheckTabelog = loginCheckTabelog;
                            shop.LoginCheckHotPepper = loginCheckHotPepper;
                            shop.LoginCheckHitosara = loginCheckHitosara;
                            // sort_num parsing is the same as in the other shop readers.
                            if (!string.IsNullOrEmpty(sortNum))
                            {
                                int numSortNum = 0;
                                if (int.TryParse(sortNum, out numSortNum))
                                {
                                    shop.SortNum = numSortNum;
                                }
                                else
                                {
                                    sbErrLog.Append("sort_numエラー[" + sortNum + "]" + "\r\n");
                                }
                            }
                            // A server_id that fails to parse is logged with its raw value in
                            // brackets, for example server_idエラー[x1].
                            if (!string.IsNullOrEmpty(serverId))
                            {
                                int numServerId = 0;
                                if (int.TryParse(serverId, out numServerId))
                                {
                                    shop.ServerID = numServerId;
                                }
                                else
                                {
                                    sbErrLog.Append("server_idエラー[" + serverId + "]" + "\r\n");
                                }
                            }
                            // The zero timestamp goes to NullDate rather than to TryParse.
                            if (!string.IsNullOrEmpty(delScheduleDate) && delScheduleDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeDelScheduleDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(delScheduleDate, out datetimeDelScheduleDate))
                                {
                                    shop.DelScheduleDate = datetimeDelScheduleDate;
                                }
                                else
                                {
                                    sbErrLog.Append("del_schedule_dateエラー[" + delScheduleDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                shop.DelScheduleDate = CommonDefine.NullDate;
                            }
                            shop.AlwaysTimerank = alwaysTimerank;
                            // regist_date keeps the shop-reader rule: no zero guard and no
                            // NullDate fallback.
                            if (!string.IsNullOrEmpty(registDate))
                            {
                                DateTime datetimeRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(registDate, out datetimeRegistDate))
                                {
                                    shop.RegistDate = datetimeRegistDate;
                                }
                                else
                                {
                                    sbErrLog.Append("regist_dateエラー[" + registDate + "]" + "\r\n");
                                }
                            }
                            if (!string.IsNullOrEmpty(updateDate))
                            {
                                DateTime datetimeUpdateDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(updateDate, out datetimeUpdateDate))
                                {
                                    shop.UpdateDate = datetimeUpdateDate;
                                }
                                else
                                {
                                    sbErrLog.Append("update_dateエラー[" + updateDate + "]" + "\r\n");
                                }
                            }

                            //データ入力に異常がある場合は、エラーログに異常行出力して、
                            //リストには追加しない
                            if (!string.IsNullOrEmpty(sbErrLog.ToString()))
                            {
                                // The row's shop_id, not the requested belmenia_id, identifies the
                                // skipped row in the log.
                                sbErrLog.Append("ShopID[" + shopId + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sbErrLog.ToString());
                            }
                            else
                            {
                                // The list follows the order of the reply.
                                retList.Add(shop);
                            }
                        }
                    }

                    // Success is declared once parsing succeeds, whatever the rows contained.
                    isOk = true;
                    break;
                }
            }

            // The logged json contains the requested ID as it was sent.
            if (!isOk)
            {
                //エラーログ出力。
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
            // Never null; empty on failure or when no row was valid.
            return retList;
        }

        /// <summary>
        /// 渡されたデータで、店舗マスタのレコードを更新する
        /// </summary>
        /// <param name="prmShop">店舗データ</param>
        public static void UpdateShopMaster(ShopMasterEntity prmShop)
        {
            // Here isOk means the server answered exactly "0"; any other reply, including an empty
            // one, counts as a failed attempt and is retried.
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            // json holds the wrapped payload of the current attempt; the failure log below prints
            // ShopID instead.
            string json = "";
            // Each pass serializes and sends prmShop again, so up to five identical update
            // requests can go out if the server keeps replying with something other than "0".
            for (int i = 0; i < 5; ++i)
            {
                //JSON文字列に変換
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ShopMasterEntity));
                // The entity is written to a memory stream by DataContractJsonSerializer, which
                // takes its JSON keys from ShopMasterEntity's serializable members.
                using (MemoryStream ms = new MemoryStream())
                {
                    // DateTime members come out in DataContractJsonSerializer's \/Date(...)\/
                    // form; the text then goes through ConvertDateFormat before it is sent.
                    serializer.WriteObject(ms, prmShop);
                    // ToArray copies the whole buffer regardless of the stream position, so no
                    // seek back to the start is needed before decoding as UTF-8.
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }
                // The conversion runs on the bare object JSON, before the array envelope is added
                // on the next line.
                json = ConvertDateFormat(json);
                // The envelope matches the select requests: an array holding one object whose json
                // member is the serialized entity, [{"json":{...}}].
                json = "[{\"json\":" + json + "}]";

                // One client per attempt, disposed in the finally below.
                WebClient webClient = GetWebClient();
                // Same form content type as the select calls.
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    //Post送信
                    response = webClient.UploadString("http://cp.example/blapi/table:m_shop/mode:update/", "json=" + EncryptJsonString(json));
                }
                catch (Exception e)
                {
                    // A thrown exception, such as a timeout, counts as a failed attempt, and the
                    // next pass sends the same update again.
                    response = e.ToString();
                    continue;
                }
                finally
                {
                    // The client is disposed before the reply is checked.
                    if (webClient != null)
                    {
                        webClient.Dispose();
                        webClient = null;
                    }
                }

                //応答したものが"0"なら
                if (response == "0")
                {
                    // Success needs the exact string "0": a reply of " 0" or "0\n" fails the
                    // comparison, because the update reply is neither decrypted nor trimmed.
                    isOk = true;
                    break;
                }
            }

            // The method returns nothing, so this entry is the only trace of a failed update. It
            // carries ShopID and the last reply, and the null check on prmShop is used only to
            // build this message.
            if (!isOk)
            {
                //エラーログ出力。（パスワードを含むためjsonは出力しない）
                Log.Output(Log.LogKindError, "更新失敗", "ShopID:\r\n" + (prmShop != null ? prmShop.ShopID.ToString() : "") + "\r\nResponse:\r\n" + response);
            }
        }

        #region "DeleteShopMaster"
        //====================================================================================================
        // ■DeleteShopMaster
        //----------------------------------------------------------------------------------------------------
        //    【処理概要】
        //                　渡された店舗IDの店舗データを削除します
        //                　
        //    【引数】
        //                in    prmShopId   : delete条件(店舗ID)
        //
        //    【戻り値】
        //                true : 削除成功 / false : 削除失敗
        //
        //====================================================================================================
        public static bool DeleteShopMaster(long prmShopId)
        {
            // isOk is both the retry flag and the return value, true only after an exact "0"
            // reply.
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            string json = "";
            // For shop 7 every attempt sends the encrypted form of [{"json":{"shop_id":"7"}}].
            for (int i = 0; i < 5; ++i)
            {
                //Json
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";

                // A new client per attempt, released in finally.
                WebClient webClient = GetWebClient();
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    //Post送信
                    response = webClient.UploadString("http://cp.example/blapi/table:m_shop/mode:delete/", "json=" + EncryptJsonString(json));
                }
                catch (Exception e)
                {
                    // A network exception skips the reply check and moves to the next attempt; a
                    // delete that reached the server before the exception is sent again.
                    response = e.ToString();
                    continue;
                }
                finally
                {
                    if (webClient != null)
                    {
                        webClient.Dispose();
                        webClient = null;
                    }
                }

                //応答したものが"0"なら
                if (response == "0")
                {
                    // Any reply other than the raw "0", for example an error message from the PHP
                    // side, leaves isOk false and causes another request.
                    isOk = true;
                    break;
                }
            }

            // Logged with the request json, which carries only the shop ID, and the last reply.
            if (!isOk)
            {
                //エラーログ出力。
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
            // false after five attempts without a "0" reply.
            return isOk;
        }
        #endregion
        #endregion

        #region CustomerMaster

        /// <summary>
        /// 契約者マスタから全件検索し、
        /// 逆シリアライズして返却します
        /// </summary>
        /// <returns>データリスト</returns>
        public static List<CustomerMasterEntity> FindCustomerMaster()
        {
            // Same contract as FindShopMaster: isOk marks a parsed reply, not a non-empty one.
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            // Returned even when every attempt fails, then empty.
            List<CustomerMasterEntity> retList = new List<CustomerMasterEntity>();
            // Five attempts; any attempt without a parsed reply moves on to the next one at once.
            for (int i = 0; i < 5; ++i)
            {
                // using disposes the client after each attempt, including the catch's continue.
                using (WebClient webClient = GetWebClient())
                {
                    try
                    {
                        //Post送信
                        response = webClient.UploadString("http://cp.example/blapi/table:m_customer/mode:find/", "json=");
                        // Decrypted before parsing; any exception here is treated as a failed
                        // attempt.
                        response = DecryptJsonString(response);
                    }
                    catch (Exception e)
                    {
                        // The last exception text is what the failure log prints.
                        response = e.ToString();
                        continue;
                    }
                }

                //応答したものが空じゃないなら
                if (response != "")
                {
                    //応答したjson文字列を逆シリアライズ
                    JavaScriptSerializer serialize = new JavaScriptSerializer();
                    List<Dictionary<string, object>> lstResult;
                    try
                    {
                        // Parse errors, including replies over the default MaxJsonLength, are
                        // retried.
                        lstResult = serialize.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }

                    // An empty array still counts as success and returns an empty list.
                    if (lstResult.Count > 0)
                    {
                        //取得したデータをリストに追加
                        foreach (Dictionary<string, object> dr in lstResult)
                        {
                            // All 23 columns are read before any check, so a missing column throws
                            // KeyNotFoundException out of the method before validation starts, and
                            // a non-string value fails the cast the same way.
                            string belmeniaId = (string)dr["belmenia_id"];
                            string belmeniaPassword = (string)dr["belmenia_password"];
                            string customerName = (string)dr["customer_name"];
                            string shopNum = (string)dr["shop_num"];
                            string orderDate = (string)dr["order_date"];
                            string changeShopNum = (string)dr["change_shop_num"];
                            string customerTantouName = (string)dr["customer_tantou_name"];
                            string customerAddress = (string)dr["customer_address"];
                            string customerTel = (string)dr["customer_tel"];
                            string customerMail = (string)dr["customer_mail"];
                            string eigyoTantouName = (string)dr["eigyo_tantou_name"];
                            string dairitenName = (string)dr["dairiten_name"];
                            string dounyuDate = (string)dr["dounyu_date"];
                            string kakuninDate = (string)dr["kakunin_date"];
                            string otameshiEndDate = (string)dr["otameshi_end_date"];
                            string kakinDate = (string)dr["kakin_date"];
                            string touketsuDate = (string)dr["touketsu_date"];
                            string ochiDate = (string)dr["ochi_date"];
                            string deleteDate = (string)dr["delete_date"];
                            string ochiTantouName = (string)dr["ochi_tantou_name"];
                            string deleteTantouName = (string)dr["delete_tantou_name"];
                            string registDate = (string)dr["regist_date"];
                            string updateDate = (string)dr["update_date"];

                            // Collects this row's problems for a single log entry.
                            StringBuilder sbErrLog = new StringBuilder();
                            CustomerMasterEntity customer = new CustomerMasterEntity();
                            // belmenia_id is the required key. As a string it needs no parsing,
                            // only a non-empty check, and an empty value rejects the row.
                            if (!string.IsNullOrEmpty(belmeniaId))
                            {
                                customer.BelmeniaID = belmeniaId;
                            }
                            else
                            {
                                sbErrLog.Append("belmenia_idが空です" + "\r\n");
                            }
                            // Password and name are copied with no checks.
                            customer.BelmeniaPassword = belmeniaPassword;
                            customer.CustomerName = customerName;
                            // shop_num is optional: text such as "two" fails int.TryParse and
                            // rejects the row, while an empty value leaves the default.
                            if (!string.IsNullOrEmpty(shopNum))
                            {
                                int numShopNum = 0;
                                if (int.TryParse(shopNum, out numShopNum))
                                {
                                    customer.ShopNum = numShopNum;
                                }
                                else
                                {
                                    sbErrLog.Append("shop_numエラー[" + shopNum + "]" + "\r\n");
                                }
                            }
                            // Every date column in this reader has the zero-timestamp guard and
                            // the NullDate fallback, including regist_date and update_date, unlike
                            // the shop readers.
                            if (!string.IsNullOrEmpty(orderDate) && orderDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeOrderDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(orderDate, out datetimeOrderDate))
                                {
                                    customer.OrderDate = datetimeOrderDate;
                                }
                                else
                                {
                                    sbErrLog.Append("order_dateエラー[" + orderDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                // A missing order date becomes NullDate.
                                customer.OrderDate = CommonDefine.NullDate;
                            }
                            // change_shop_num follows the same optional-integer rule as shop_num.
                            if (!string.IsNullOrEmpty(changeShopNum))
                            {
                                int numChangeShopNum = 0;
                                if (int.TryParse(changeShopNum, out numChangeShopNum))
                                {
                                    customer.ChangeShopNum = numChangeShopNum;
                                }
                                else
                                {
                                    sbErrLog.Append("change_shop_numエラー[" + changeShopNum + "]" + "\r\n");
                                }
                            }
                            // Contact and staff name columns are copied as received.
                            customer.CustomerTantouName = customerTantouName;
                            customer.CustomerAddress = customerAddress;
                            customer.CustomerTel = customerTel;
                            customer.CustomerMail = customerMail;
                            customer.EigyoTantouName = eigyoTantouName;
                            customer.DairitenName = dairitenName;
                            // Same mapping of empty or zero to NullDate; only a non-empty,
                            // non-zero value that TryParse rejects is an error.
                            if (!string.IsNullOrEmpty(dounyuDate) && dounyuDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeDounyuDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(dounyuDate, out datetimeDounyuDate))
                                {
                                    customer.DounyuDate = datetimeDounyuDate;
                                }
                                else
                                {
                                    sbErrLog.Append("dounyu_dateエラー[" + dounyuDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.DounyuDate = CommonDefine.NullDate;
                            }
                            // Each date is checked on its own, so several bad dates produce
                            // several lines in one log entry.
                            if (!string.IsNullOrEmpty(kakuninDate) && kakuninDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeKakuninDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(kakuninDate, out datetimeKakuninDate))
                                {
                                    customer.KakuninDate = datetimeKakuninDate;
                                }
                                else
                                {
                                    sbErrLog.Append("kakunin_dateエラー[" + kakuninDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.KakuninDate = CommonDefine.NullDate;
                            }
                            // A value with only a date part, such as yyyy-MM-dd, still parses with
                            // DateTime.TryParse and gets midnight as its time.
                            if (!string.IsNullOrEmpty(otameshiEndDate) && otameshiEndDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeOtameshiEndDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(otameshiEndDate, out datetimeOtameshiEndDate))
                                {
                                    customer.OtameshiEndDate = datetimeOtameshiEndDate;
                                }
                                else
                                {
                                    sbErrLog.Append("otameshi_end_dateエラー[" + otameshiEndDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.OtameshiEndDate = CommonDefine.NullDate;
                            }
                            if (!string.IsNullOrEmpty(kakinDate) && kakinDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeKakinDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(kakinDate, out datetimeKakinDate))
                                {
                                    customer.KakinDate = datetimeKakinDate;
                                }
                                else
                                {
                                    sbErrLog.Append("kakin_dateエラー[" + kakinDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.KakinDate = CommonDefine.NullDate;
                            }
                            if (!string.IsNullOrEmpty(touketsuDate) && touketsuDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeTouketsuDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(touketsuDate, out datetimeTouketsuDate))
                                {
                                    customer.TouketsuDate = datetimeTouketsuDate;
                                }
                                else
                                {
                                    sbErrLog.Append("touketsu_dateエラー[" + touketsuDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.TouketsuDate = CommonDefine.NullDate;
                            }
                            if (!string.IsNullOrEmpty(ochiDate) && ochiDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeOchiDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(ochiDate, out datetimeOchiDate))
                                {
                                    customer.OchiDate = datetimeOchiDate;
                                }
                                else
                                {
                                    sbErrLog.Append("ochi_dateエラー[" + ochiDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.OchiDate = CommonDefine.NullDate;
                            }
                            if (!string.IsNullOrEmpty(deleteDate) && deleteDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeDeleteDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(deleteDate, out datetimeDeleteDate))
                                {
                                    customer.DeleteDate = datetimeDeleteDate;
                                }
                                else
                                {
                                    sbErrLog.Append("delete_dateエラー[" + deleteDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.DeleteDate = CommonDefine.NullDate;
                            }
                            // These two name columns are stored as text with no checks.
                            customer.OchiTantouName = ochiTantouName;
                            customer.DeleteTantouName = deleteTantouName;
                            // regist_date falls back to NullDate when empty or zero, whereas the
                            // shop readers leave RegistDate untouched in that case.
                            if (!string.IsNullOrEmpty(registDate) && registDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(registDate, out datetimeRegistDate))
                                {
                                    customer.RegistDate = datetimeRegistDate;
                                }
                                else
                                {
                                    sbErrLog.Append("regist_dateエラー[" + registDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.RegistDate = CommonDefine.NullDate;
                            }
                            // update_date uses the same fallback, so a customer entity always has
                            // both dates set, to a parsed value or NullDate, once it passes.
                            if (!string.IsNullOrEmpty(updateDate) && updateDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeUpdateDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(updateDate, out datetimeUpdateDate))
                                {
                                    customer.UpdateDate = datetimeUpdateDate;
                                }
                                else
                                {
                                    sbErrLog.Append("update_dateエラー[" + updateDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.UpdateDate = CommonDefine.NullDate;
                            }

                            //データ入力に異常がある場合は、エラーログに異常行出力して、
                            //リストには追加しない
                            if (!string.IsNullOrEmpty(sbErrLog.ToString()))
                            {
                                // The raw belmenia_id identifies the skipped row; it may be empty
                                // when that was the problem, giving BelmeniaID[].
                                sbErrLog.Append("BelmeniaID[" + belmeniaId + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sbErrLog.ToString());
                            }
                            else
                            {
                                // Only customers with no recorded problem are returned.
                                retList.Add(customer);
                            }
                        }
                    }

                    // A parsed reply ends the retries.
                    isOk = true;
                    break;
                }
            }

            // Logged once, after five failed attempts, with the last reply or exception text.
            if (!isOk)
            {
                //エラーログ出力。
                Log.Output(Log.LogKindError, "全件取得失敗", response);
            }
            // An empty list means an empty table, all rows rejected, or total failure.
            return retList;
        }

        /// <summary>
        /// 契約者マスタから、prmBelmeniaIdの契約者情報取得して
        /// 逆シリアライズして返却します
        /// </summary>
        /// <param name="prmBelmeniaId">Where句 ユーザーID</param>
        /// <returns>契約者データ</returns>
        public static CustomerMasterEntity SelectCustomerMaster(string prmBelmeniaId)
        {
            // Set once a reply parses, even if no row in it is valid.
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            string json = "";
            // The blank entity is returned when nothing valid arrives, so the result is never
            // null.
            CustomerMasterEntity retCustomer = new CustomerMasterEntity();
            // For belmenia ID "u01" each attempt posts the encrypted form of
            // [{"json":{"belmenia_id":"u01"}}].
            for (int i = 0; i < 5; ++i)
            {
                //Json
                json = "[{\"json\":{\"belmenia_id\":\"" + prmBelmeniaId + "\"}}]";

                // Created per attempt and disposed in finally.
                WebClient webClient = GetWebClient();
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    //Post送信
                    response = webClient.UploadString("http://cp.example/blapi/table:m_customer/mode:select/", "json=" + EncryptJsonString(json));
                    // Decrypted inside the try, so decryption errors are retried.
                    response = DecryptJsonString(response);
                }
                catch (Exception e)
                {
                    // Keeps the latest exception text for the log.
                    response = e.ToString();
                    continue;
                }
                finally
                {
                    if (webClient != null)
                    {
                        webClient.Dispose();
                        webClient = null;
                    }
                }

                //応答したものが空じゃないなら
                if (response != "")
                {
                    //応答したjson文字列を逆シリアライズ
                    JavaScriptSerializer serialize = new JavaScriptSerializer();
                    List<Dictionary<string, object>> lstResult;
                    try
                    {
                        // Parse errors use up an attempt.
                        lstResult = serialize.Deserialize<List<Dictionary<string, object>>>(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }

                    // Rows are scanned until the first valid one.
                    if (lstResult.Count > 0)
                    {
                        //取得したデータをリストに追加
                        foreach (Dictionary<string, object> dr in lstResult)
                        {
                            // Column reads match FindCustomerMaster, with the same exceptions for
                            // a missing key or a non-string value.
                            string belmeniaId = (string)dr["belmenia_id"];
                            string belmeniaPassword = (string)dr["belmenia_password"];
                            string customerName = (string)dr["customer_name"];
                            string shopNum = (string)dr["shop_num"];
                            string orderDate = (string)dr["order_date"];
                            string changeShopNum = (string)dr["change_shop_num"];
                            string customerTantouName = (string)dr["customer_tantou_name"];
                            string customerAddress = (string)dr["customer_address"];
                            string customerTel = (string)dr["customer_tel"];
                            string customerMail = (string)dr["customer_mail"];
                            string eigyoTantouName = (string)dr["eigyo_tantou_name"];
                            string dairitenName = (string)dr["dairiten_name"];
                            string dounyuDate = (string)dr["dounyu_date"];
                            string kakuninDate = (string)dr["kakunin_date"];
                            string otameshiEndDate = (string)dr["otameshi_end_date"];
                            string kakinDate = (string)dr["kakin_date"];
                            string touketsuDate = (string)dr["touketsu_date"];
                            string ochiDate = (string)dr["ochi_date"];
                            string deleteDate = (string)dr["delete_date"];
                            string ochiTantouName = (string)dr["ochi_tantou_name"];
                            string deleteTantouName = (string)dr["delete_tantou_name"];
                            string registDate = (string)dr["regist_date"];
                            string updateDate = (string)dr["update_date"];

                            StringBuilder sbErrLog = new StringBuilder();
                            CustomerMasterEntity customer = new CustomerMasterEntity();
                            // An empty belmenia_id rejects this row, which lets a later row be
                            // chosen.
                            if (!string.IsNullOrEmpty(belmeniaId))
                            {
                                customer.BelmeniaID = belmeniaId;
                            }
                            else
                            {
                                sbErrLog.Append("belmenia_idが空です" + "\r\n");
                            }
                            customer.BelmeniaPassword = belmeniaPassword;
                            customer.CustomerName = customerName;
                            if (!string.IsNullOrEmpty(shopNum))
                            {
                                int numShopNum = 0;
                                if (int.TryParse(shopNum, out numShopNum))
                                {
                                    customer.ShopNum = numShopNum;
                                }
                                else
                                {
                                    sbErrLog.Append("shop_numエラー[" + shopNum + "]" + "\r\n");
                                }
                            }
                            // Dates map empty and zero values to NullDate as in
                            // FindCustomerMaster.
                            if (!string.IsNullOrEmpty(orderDate) && orderDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeOrderDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(orderDate, out datetimeOrderDate))
                                {
                                    customer.OrderDate = datetimeOrderDate;
                                }
                                else
                                {
                                    sbErrLog.Append("order_dateエラー[" + orderDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.OrderDate = CommonDefine.NullDate;
                            }
                            if (!string.IsNullOrEmpty(changeShopNum))
                            {
                                int numChangeShopNum = 0;
                                if (int.TryParse(changeShopNum, out numChangeShopNum))
                                {
                                    customer.ChangeShopNum = numChangeShopNum;
                                }
                                else
                                {
                                    sbErrLog.Append("change_shop_numエラー[" + changeShopNum + "]" + "\r\n");
                                }
                            }
                            customer.CustomerTantouName = customerTantouName;
                            customer.CustomerAddress = customerAddress;
                            customer.CustomerTel = customerTel;
                            customer.CustomerMail = customerMail;
                            customer.EigyoTantouName = eigyoTantouName;
                            customer.DairitenName = dairitenName;
                            if (!string.IsNullOrEmpty(dounyuDate) && dounyuDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeDounyuDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(dounyuDate, out datetimeDounyuDate))
                                {
                                    customer.DounyuDate = datetimeDounyuDate;
                                }
                                else
                                {
                                    sbErrLog.Append("dounyu_dateエラー[" + dounyuDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.DounyuDate = CommonDefine.NullDate;
                            }
                            if (!string.IsNullOrEmpty(kakuninDate) && kakuninDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeKakuninDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(kakuninDate, out datetimeKakuninDate))
                                {
                                    customer.KakuninDate = datetimeKakuninDate;
                                }
                                else
                                {
                                    sbErrLog.Append("kakunin_dateエラー[" + kakuninDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.KakuninDate = CommonDefine.NullDate;
                            }
                            if (!string.IsNullOrEmpty(otameshiEndDate) && otameshiEndDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeOtameshiEndDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(otameshiEndDate, out datetimeOtameshiEndDate))
                                {
                                    customer.OtameshiEndDate = datetimeOtameshiEndDate;
                                }
                                else
                                {
                                    sbErrLog.Append("otameshi_end_dateエラー[" + otameshiEndDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.OtameshiEndDate = CommonDefine.NullDate;
                            }
                            if (!string.IsNullOrEmpty(kakinDate) && kakinDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeKakinDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(kakinDate, out datetimeKakinDate))
                                {
                                    customer.KakinDate = datetimeKakinDate;
                                }
                                else
                                {
                                    sbErrLog.Append("kakin_dateエラー[" + kakinDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.KakinDate = CommonDefine.NullDate;
                            }
                            if (!string.IsNullOrEmpty(touketsuDate) && touketsuDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeTouketsuDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(touketsuDate, out datetimeTouketsuDate))
                                {
                                    customer.TouketsuDate = datetimeTouketsuDate;
                                }
                                else
                                {
                                    sbErrLog.Append("touketsu_dateエラー[" + touketsuDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.TouketsuDate = CommonDefine.NullDate;
                            }
                            if (!string.IsNullOrEmpty(ochiDate) && ochiDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeOchiDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(ochiDate, out datetimeOchiDate))
                                {
                                    customer.OchiDate = datetimeOchiDate;
                                }
                                else
                                {
                                    sbErrLog.Append("ochi_dateエラー[" + ochiDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.OchiDate = CommonDefine.NullDate;
                            }
                            if (!string.IsNullOrEmpty(deleteDate) && deleteDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeDeleteDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(deleteDate, out datetimeDeleteDate))
                                {
                                    customer.DeleteDate = datetimeDeleteDate;
                                }
                                else
                                {
                                    sbErrLog.Append("delete_dateエラー[" + deleteDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.DeleteDate = CommonDefine.NullDate;
                            }
                            customer.OchiTantouName = ochiTantouName;
                            customer.DeleteTantouName = deleteTantouName;
                            if (!string.IsNullOrEmpty(registDate) && registDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeRegistDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(registDate, out datetimeRegistDate))
                                {
                                    customer.RegistDate = datetimeRegistDate;
                                }
                                else
                                {
                                    sbErrLog.Append("regist_dateエラー[" + registDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.RegistDate = CommonDefine.NullDate;
                            }
                            if (!string.IsNullOrEmpty(updateDate) && updateDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeUpdateDate = CommonDefine.NullDate;
                                if (DateTime.TryParse(updateDate, out datetimeUpdateDate))
                                {
                                    customer.UpdateDate = datetimeUpdateDate;
                                }
                                else
                                {
                                    sbErrLog.Append("update_dateエラー[" + updateDate + "]" + "\r\n");
                                }
                            }
                            else
                            {
                                customer.UpdateDate = CommonDefine.NullDate;
                            }

                            //データ入力に異常がある場合は、エラーログに異常行出力して、
                            //リストには追加しない
                            if (!string.IsNullOrEmpty(sbErrLog.ToString()))
                            {
                                // The skip message names the row's belmenia_id.
                                sbErrLog.Append("BelmeniaID[" + belmeniaId + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sbErrLog.ToString());
                            }
                            else
                            {
                                // The first valid row wins; break leaves only the foreach.
                                retCustomer = customer;
                                break;
                            }
                        }
                    }

                    // Reached after any parsed reply, so a reply containing only invalid rows
                    // returns the blank entity without the failure log.
                    isOk = true;
                    break;
                }
            }

            // The logged json shows the requested ID.
            if (!isOk)
            {
                //エラーログ出力。
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
            // Either the first valid row or the blank entity.
            return retCustomer;
        }

        /// <summary>
        /// 渡されたデータで、契約者マスタのレコードを更新する
        /// </summary>
        /// <param name="prmCustomer">契約者データ</param>
        /// <returns>true : 更新成功 / false : 更新失敗</returns>
        public static bool UpdateCustomerMaster(CustomerMasterEntity prmCustomer)
        {
            // true only on an exact "0" reply; unlike UpdateShopMaster, the result is returned to
            // the caller.
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            string json = "";
            // Each attempt serializes and sends the same record again, so persistent non-"0"
            // replies produce five update requests.
            for (int i = 0; i < 5; ++i)
            {
                //JSON文字列に変換
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(CustomerMasterEntity));
                // Serializes the customer entity to UTF-8 JSON through a memory stream.
                using (MemoryStream ms = new MemoryStream())
                {
                    serializer.WriteObject(ms, prmCustomer);
                    // ToArray returns the full contents whatever the stream position is after
                    // WriteObject.
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }
                // Date text is converted before wrapping, as in UpdateShopMaster.
                json = ConvertDateFormat(json);
                // Wrapped in the one-element array envelope used by every request.
                json = "[{\"json\":" + json + "}]";

                // New client per attempt, disposed in finally.
                WebClient webClient = GetWebClient();
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    //Post送信
                    response = webClient.UploadString("http://cp.example/blapi/table:m_customer/mode:update/", "json=" + EncryptJsonString(json));
                }
                catch (Exception e)
                {
                    // An exception counts as failure; the same record is sent again on the next
                    // pass.
                    response = e.ToString();
                    continue;
                }
                finally
                {
                    if (webClient != null)
                    {
                        webClient.Dispose();
                        webClient = null;
                    }
                }

                //応答したものが"0"なら
                if (response == "0")
                {
                    // The reply is compared raw with "0", without decryption.
                    isOk = true;
                    break;
                }
            }

            // The log identifies the record by BelmeniaID, and a null prmCustomer is handled only
            // when building this message.
            if (!isOk)
            {
                //エラーログ出力。（パスワードを含むためjsonは出力しない）
                Log.Output(Log.LogKindError, "更新失敗", "BelmeniaID:\r\n" + (prmCustomer != null ? prmCustomer.BelmeniaID : "") + "\r\nResponse:\r\n" + response);
            }
            // false after five attempts without a "0" reply.
            return isOk;
        }

        /// <summary>
        /// 渡されたユーザーIDの契約者データを削除します
        /// </summary>
        /// <param name="prmBelmeniaId">delete条件(ユーザーID)</param>
        /// <returns>true : 削除成功 / false : 削除失敗</returns>
        public static bool DeleteCustomerMaster(string prmBelmeniaId)
        {
            // Return value, true only after an exact "0".
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            string json = "";
            // The body is built from prmBelmeniaId by concatenation; a null ID sends an empty
            // string value.
            for (int i = 0; i < 5; ++i)
            {
                //Json
                json = "[{\"json\":{\"belmenia_id\":\"" + prmBelmeniaId + "\"}}]";

                // New client per attempt, released in finally.
                WebClient webClient = GetWebClient();
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    //Post送信
                    response = webClient.UploadString("http://cp.example/blapi/table:m_customer/mode:delete/", "json=" + EncryptJsonString(json));
                }
                catch (Exception e)
                {
                    // A failed request is retried at once, sending the delete again.
                    response = e.ToString();
                    continue;
                }
                finally
                {
                    if (webClient != null)
                    {
                        webClient.Dispose();
                        webClient = null;
                    }
                }

                //応答したものが"0"なら
                if (response == "0")
                {
                    // Only the exact reply "0" counts as success.
                    isOk = true;
                    break;
                }
            }

            // Logs the request json holding the ID, together with the last reply.
            if (!isOk)
            {
                //エラーログ出力。
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
            // false after five attempts.
            return isOk;
        }
        #endregion
    }
}
