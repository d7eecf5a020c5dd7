/*
 * Reads and writes server records, and reads weekday and log records, through a remote HTTP
 * endpoint, and also builds fixed in-memory lists of term, content, icon and genre choices. Each
 * remote call builds a JSON array wrapping one object under the key "json", encrypts it with
 * EncryptJsonString when there is a filter or record to send, and posts it as the form field json.
 * Read replies go through DecryptJsonString and JavaScriptSerializer into a list of string-keyed
 * rows. Each remote method tries up to five times and writes an error log entry only if all five
 * tries fail. Rows whose ids or dates do not parse are logged and dropped rather than ending the
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace ValriTia
{
    /// <summary>
    /// 基盤マスタアクセスクラス
    /// </summary>
    public static partial class PhpAccess
    {
        /// <summary>
        /// サーバマスタ指定取得
        /// </summary>
        /// <param name="prmServerId"></param>
        /// <returns></returns>
        public static ServerMasterEntity SelectServerMaster(int prmServerId)
        {
            // rtnFlg becomes true once a reply has been parsed as a row list, even if no row in it
            // passes validation. Only when it is still false after five tries is the failure
            // logged.
            bool rtnFlg = false;
            string rtnMessage = "";
            string json = "";

            // This starting entity is returned unchanged when no try succeeds or no row passes
            // validation, so the caller gets a freshly constructed entity rather than null in
            // those cases.
            ServerMasterEntity rtnobj = new ServerMasterEntity();

            // Up to five tries. Both exception paths use continue, and an empty reply falls
            // through to the next iteration, so all three cases lead to another try.
            for (int i = 0; i < 5; i++)
            {
                // The id is sent as a JSON string, not a number, inside a one-element array. For
                // id 12 the payload is [{"json":{"server_id":"12"}}].
                json = "[{\"json\":{\"server_id\":\"" + prmServerId.ToString() + "\"}}]";
                // A new client is created on each try and disposed by the using block before the
                // reply is parsed.
                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // The encrypted JSON is the value of the single form field json, and the
                        // reply is decrypted before it is parsed.
                        rtnMessage = client.UploadString("http://cp.shopinfo-api.example/blapi/table:m_server/mode:select/", "json=" + PhpAccess.EncryptJsonString(json));

                        rtnMessage = PhpAccess.DecryptJsonString(rtnMessage);
                    }
                    catch (Exception ex)
                    {
                        // The exception text replaces the reply, so if this was the last try the
                        // final log entry shows why it failed.
                        rtnMessage = ex.ToString();
                        continue;
                    }
                }

                // An empty decrypted reply sets no flag, so the loop moves on to the next try just
                // as it does after an exception.
                if (rtnMessage != "")
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();

                    List<Dictionary<String, Object>> lstRtn;
                    try
                    {
                        // The reply must be a JSON array of objects. Anything else throws, and the
                        // method tries again, keeping the exception text for the log.
                        lstRtn = serializer.Deserialize<List<Dictionary<String, Object>>>(rtnMessage);
                    }
                    catch (Exception ex)
                    {
                        rtnMessage = ex.ToString();
                        continue;
                    }

                    // An empty array still counts as a successful call and leaves the default
                    // entity as the result.
                    if (lstRtn.Count > 0)
                    {
                        foreach (Dictionary<String, Object> row in lstRtn)
                        {
                            // Each cast needs the key to be present and its value to be a JSON
                            // string or null. A missing key or a numeric value throws here,
                            // outside any try, and ends the whole method with that exception.
                            string strServerId = (string)row["server_id"];
                            string strIPAddress = (string)row["ip_address"];
                            string strUserId = (string)row["user_id"];
                            string strUserPassword = (string)row["user_password"];
                            string strControlPanelUrl = (string)row["control_panel_url"];
                            string strServerState = (string)row["server_state"];
                            string strServerNote = (string)row["server_note"];
                            string strRegistDate = (string)row["regist_date"];
                            string strUpdateDate = (string)row["update_date"];

                            // Collects every validation problem for this row. Any text left in it
                            // at the end marks the row as rejected.
                            StringBuilder sbErrMsg = new StringBuilder();
                            ServerMasterEntity tmpobj = new ServerMasterEntity();

                            // server_id is the only required field. For example, "12" sets
                            // ServerID to 12, while an empty value or "12a" adds an error and
                            // rejects the row.
                            if (!string.IsNullOrEmpty(strServerId))
                            {
                                int tmpint = 0;
                                if (int.TryParse(strServerId, out tmpint))
                                {
                                    tmpobj.ServerID = tmpint;
                                }
                                else
                                {
                                    sbErrMsg.Append("server_idエラー[" + strServerId + "]\r\n");
                                }
                            }
                            else
                            {
                                sbErrMsg.Append("server_idが空です\r\n");
                            }

                            // The remaining text fields are copied without checks, so null or
                            // empty values pass through unchanged.
                            tmpobj.IPAddress = strIPAddress;

                            tmpobj.UserID = strUserId;

                            tmpobj.UserPassword = strUserPassword;

                            tmpobj.ControlPanelUrl = strControlPanelUrl;

                            tmpobj.ServerState = strServerState;

                            tmpobj.ServerNote = strServerNote;

                            // Dates are optional. An empty string leaves RegistDate at the
                            // entity's own default, while text that DateTime.TryParse rejects
                            // under the current culture marks the row as bad.
                            if (!string.IsNullOrEmpty(strRegistDate))
                            {
                                DateTime tmpdt = CommonDefine.NullDate;
                                if (DateTime.TryParse(strRegistDate, out tmpdt))
                                {
                                    tmpobj.RegistDate = tmpdt;
                                }
                                else
                                {
                                    sbErrMsg.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(strUpdateDate))
                            {
                                DateTime tmpdt = CommonDefine.NullDate;
                                if (DateTime.TryParse(strUpdateDate, out tmpdt))
                                {
                                    tmpobj.UpdateDate = tmpdt;
                                }
                                else
                                {
                                    sbErrMsg.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
                                }
                            }

                            // A rejected row is logged with its id and skipped. The first row with
                            // no problems becomes the result, and that break leaves only the
                            // foreach, so any later rows are ignored.
                            if (!string.IsNullOrEmpty(sbErrMsg.ToString()))
                            {
                                sbErrMsg.Append("ServerID[" + strServerId + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sbErrMsg.ToString());
                            }
                            else
                            {
                                rtnobj = tmpobj;
                                break;
                            }
                        }
                    }

                    // Reached after any reply that parses, so this break ends the retry loop even
                    // when every row was rejected.
                    rtnFlg = true;
                    break;
                }
            }

            // Logs the request JSON and the last reply or exception text, only when all five tries
            // failed.
            if (!rtnFlg)
            {
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + rtnMessage);
            }

            return rtnobj;
        }

        /// <summary>
        /// サーバマスタ挿入
        /// </summary>
        /// <param name="prmServer"></param>
        public static void InsertServerMaster(ServerMasterEntity prmServer)
        {
            // For this write, success is shown only by the server returning the exact text "0",
            // and rtnFlg records that.
            bool rtnFlg = false;
            string rtnMessage = "";
            string json = "";

            // Up to five tries. An upload exception, or any reply other than "0", leads to another
            // try with a freshly serialized payload.
            for (int i = 0; i < 5; i++)
            {
                // DataContractJsonSerializer writes the entity through its data-contract members,
                // and the bytes are read back as UTF-8 to get the JSON text.
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(ServerMasterEntity));
                using (MemoryStream stream = new MemoryStream())
                {
                    ser.WriteObject(stream, prmServer);
                    json = System.Text.Encoding.UTF8.GetString(stream.ToArray());
                }

                // ConvertDateFormat runs before wrapping, so it sees only the entity object and
                // not the outer array.
                json = ConvertDateFormat(json);

                // Gives the same shape as the select payload: a one-element array whose item holds
                // the entity under the key json.
                json = "[{\"json\":" + json + "}]";

                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Unlike the reads, the reply is compared as received, without
                        // DecryptJsonString.
                        rtnMessage = client.UploadString("http://cp.shopinfo-api.example/blapi/table:m_server/mode:insert/", "json=" + PhpAccess.EncryptJsonString(json));
                    }
                    catch (Exception ex)
                    {
                        rtnMessage = ex.ToString();
                        continue;
                    }
                }

                // Any reply other than exactly "0" counts as a failure and is retried; "0"
                // followed by a line break would also count as a failure.
                if (rtnMessage == "0")
                {
                    rtnFlg = true;
                    break;
                }
            }

            // Nothing is returned, so after five failures this log entry is the only trace and the
            // caller receives no signal.
            if (!rtnFlg)
            {
                Log.Output(Log.LogKindError, "挿入失敗", "Response:\r\n" + rtnMessage);
            }
        }

        /// <summary>
        /// サーバマスタ更新
        /// </summary>
        /// <param name="prmServer"></param>
        public static void UpdateServerMaster(ServerMasterEntity prmServer)
        {
            // Follows the same flow as InsertServerMaster, differing only in the mode in the
            // address, so the whole entity is sent rather than only changed fields.
            bool rtnFlg = false;
            string rtnMessage = "";
            string json = "";

            // The entity is serialized again on every try, so each retry sends the values
            // prmServer holds at that moment.
            for (int i = 0; i < 5; i++)
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(ServerMasterEntity));
                using (MemoryStream stream = new MemoryStream())
                {
                    ser.WriteObject(stream, prmServer);
                    json = System.Text.Encoding.UTF8.GetString(stream.ToArray());
                }

                // Applied before wrapping, for the same reason as in the insert path.
                json = ConvertDateFormat(json);

                json = "[{\"json\":" + json + "}]";

                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // The raw reply is compared without decryption, just as for insert.
                        rtnMessage = client.UploadString("http://cp.shopinfo-api.example/blapi/table:m_server/mode:update/", "json=" + PhpAccess.EncryptJsonString(json));
                    }
                    catch (Exception ex)
                    {
                        rtnMessage = ex.ToString();
                        continue;
                    }
                }

                // Only the exact text "0" ends the loop as a success.
                if (rtnMessage == "0")
                {
                    rtnFlg = true;
                    break;
                }
            }

            // Logs only the last response, not the JSON that was sent.
            if (!rtnFlg)
            {
                Log.Output(Log.LogKindError, "更新失敗", "Response:\r\n" + rtnMessage);
            }
        }

        /// <summary>
        /// サーバマスタ削除
        /// </summary>
        /// <param name="prmServerId"></param>
        public static void DeleteServerMaster(int prmServerId)
        {
            bool rtnFlg = false;
            string rtnMessage = "";
            string json = "";

            // Up to five tries, with the same "0"-only success rule as the other writes.
            for (int i = 0; i < 5; i++)
            {
                // Only the id is sent, as a JSON string. For id 7 the payload is
                // [{"json":{"server_id":"7"}}].
                json = "[{\"json\":{\"server_id\":\"" + prmServerId.ToString() +"\"}}]";
                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        rtnMessage = client.UploadString("http://cp.shopinfo-api.example/blapi/table:m_server/mode:delete/", "json=" + PhpAccess.EncryptJsonString(json));
                    }
                    catch (Exception ex)
                    {
                        rtnMessage = ex.ToString();
                        continue;
                    }
                }

                // Only the exact reply "0" counts as a deletion. Any other text, or an exception,
                // starts another try.
                if (rtnMessage == "0")
                {
                    rtnFlg = true;
                    break;
                }
            }

            // The log includes the request JSON, so the id that could not be removed can be
            // identified.
            if (!rtnFlg)
            {
                Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + rtnMessage);
            }
        }

        /// <summary>
        /// 検索対象期間マスタ取得
        /// </summary>
        /// <returns></returns>
        public static List<TermMasterEntity> FindTermMaster()
        {
            bool rtnFlg = false;
            string rtnMessage = "";

            // Built in memory with no server call. The list order is the display order, and each
            // TermID equals its index, 0 to 10.
            List<TermMasterEntity> rtnobj = new List<TermMasterEntity>();

            // Entry 0 is the unselected placeholder, with an empty TermValue. Entry 1 is a real
            // choice and carries its own value.
            rtnobj.Add(new TermMasterEntity { TermID = "0",TermName="未選択",TermValue="" });

            rtnobj.Add(new TermMasterEntity { TermID = "1", TermName = "指定なし", TermValue = "y3" });

            rtnobj.Add(new TermMasterEntity { TermID = "2", TermName = "6時間後まで", TermValue = "h6" });

            rtnobj.Add(new TermMasterEntity { TermID = "3", TermName = "12時間後まで", TermValue = "h12" });

            rtnobj.Add(new TermMasterEntity { TermID = "4", TermName = "1日後まで", TermValue = "d1" });

            rtnobj.Add(new TermMasterEntity { TermID = "5", TermName = "3日後まで", TermValue = "d3" });

            rtnobj.Add(new TermMasterEntity { TermID = "6", TermName = "5日後まで", TermValue = "d5" });

            rtnobj.Add(new TermMasterEntity { TermID = "7", TermName = "7日後まで", TermValue = "d7" });

            rtnobj.Add(new TermMasterEntity { TermID = "8", TermName = "10日後まで", TermValue = "d10" });

            rtnobj.Add(new TermMasterEntity { TermID = "9", TermName = "30日後まで", TermValue = "d30" });

            // Last of the eleven entries. Any code that maps a TermID back to a position depends
            // on this order.
            rtnobj.Add(new TermMasterEntity { TermID = "10", TermName = "月末まで", TermValue = "m0" });

            rtnFlg = true;

            if (!rtnFlg)
            {
                Log.Output(Log.LogKindError, "全件取得失敗", rtnMessage);
            }

            return rtnobj;
        }

        /// <summary>
        /// コンテンツマスタ取得
        /// </summary>
        /// <returns></returns>
        public static List<ContentMasterEntity> FindContentMaster()
        {
            bool rtnFlg = false;
            string rtnMessage = "";

            // Two fixed entries, both with UpdatableCount 24. Nothing is fetched from the server.
            List<ContentMasterEntity> rtnobj = new List<ContentMasterEntity>();
            
            rtnobj.Add(new ContentMasterEntity { ContentID = "1", ContentName = "特集", UpdatableCount = 24 });

            rtnobj.Add(new ContentMasterEntity { ContentID = "2", ContentName = "最新情報", UpdatableCount = 24 });

            rtnFlg = true;

            if (!rtnFlg)
            {
                Log.Output(Log.LogKindError, "全件取得失敗", rtnMessage);
            }

            return rtnobj;
        }

        /// <summary>
        /// アイコンマスタ取得
        /// </summary>
        /// <returns></returns>
        public static List<IconMasterEntity> FindIconMaster()
        {
            bool rtnFlg = false;
            string rtnMessage = "";

            // From entry 1 onward, IconValue is one less than IconID, so the two cannot be used in
            // place of each other. For example, choosing ID "3" yields value "2".
            List<IconMasterEntity> rtnobj = new List<IconMasterEntity>();

            // Placeholder entry with an empty value, kept apart from ID "1", whose value is "0".
            rtnobj.Add(new IconMasterEntity { IconID = "0", IconName = "未選択" ,IconValue = "" });

            rtnobj.Add(new IconMasterEntity { IconID = "1", IconName = "注目！", IconValue = "0" });

            rtnobj.Add(new IconMasterEntity { IconID = "2", IconName = "お得！", IconValue = "1" });

            rtnobj.Add(new IconMasterEntity { IconID = "3", IconName = "イチオシ", IconValue = "2" });

            rtnobj.Add(new IconMasterEntity { IconID = "4", IconName = "期間限定", IconValue = "3" });

            rtnobj.Add(new IconMasterEntity { IconID = "5", IconName = "駅近！", IconValue = "4" });

            rtnobj.Add(new IconMasterEntity { IconID = "6", IconName = "おすすめコース", IconValue = "5" });

            rtnFlg = true;

            if (!rtnFlg)
            {
                Log.Output(Log.LogKindError, "全件取得失敗", rtnMessage);
            }

            return rtnobj;
        }

        /// <summary>
        /// ジャンルマスタ取得
        /// </summary>
        /// <returns></returns>
        public static List<GenreMasterEntity> FindGenreMaster()
        {
            bool rtnFlg = false;
            string rtnMessage = "";

            // For entries 1 to 7, GenreValue is ten times GenreID; for example, ID "4" maps to
            // "40".
            List<GenreMasterEntity> rtnobj = new List<GenreMasterEntity>();

            // ID "0" is the unselected placeholder, with an empty GenreValue.
            rtnobj.Add(new GenreMasterEntity { GenreID = "0", GenreName = "未選択", GenreValue = "" });

            rtnobj.Add(new GenreMasterEntity { GenreID = "1", GenreName = "ニュース", GenreValue = "10" });

            rtnobj.Add(new GenreMasterEntity { GenreID = "2", GenreName = "イベント情報", GenreValue = "20" });

            rtnobj.Add(new GenreMasterEntity { GenreID = "3", GenreName = "空席情報", GenreValue = "30" });

            rtnobj.Add(new GenreMasterEntity { GenreID = "4", GenreName = "割引・クーポン情報", GenreValue = "40" });

            rtnobj.Add(new GenreMasterEntity { GenreID = "5", GenreName = "日替わりランチ", GenreValue = "50" });

            rtnobj.Add(new GenreMasterEntity { GenreID = "6", GenreName = "ランチクーポン", GenreValue = "60" });

            rtnobj.Add(new GenreMasterEntity { GenreID = "7", GenreName = "ニュース(ランチ)", GenreValue = "70" });

            rtnFlg = true;

            if (!rtnFlg)
            {
                Log.Output(Log.LogKindError, "全件取得失敗", rtnMessage);
            }

            return rtnobj;
        }


        /// <summary>
        /// 曜日マスタ取得
        /// </summary>
        /// <returns></returns>
        public static List<YoubiMasterEntity> FindYoubiMaster()
        {
            bool rtnFlg = false;
            string rtnMessage = "";

            // Starts empty and gains only the rows that pass validation, so total failure and an
            // empty table both return an empty list.
            List<YoubiMasterEntity> rtnobj = new List<YoubiMasterEntity>();


            // Up to five tries. Exceptions and unparsable replies continue, and an empty reply
            // falls through to the next try.
            for (int i = 0; i < 5; i++)
            {
                using (WebClient client = GetWebClient())
                {
                    try
                    {
                        // The find request sends an empty json field with no filter and no
                        // encryption; only the reply is decrypted.
                        rtnMessage = client.UploadString("http://cp.shopinfo-api.example/blapi/table:m_youbi/mode:find/", "json=");

                        rtnMessage = PhpAccess.DecryptJsonString(rtnMessage);
                    }
                    catch (Exception ex)
                    {
                        rtnMessage = ex.ToString();
                        continue;
                    }
                }
                // A non-empty reply is parsed; an empty one moves on to the next try without
                // setting the flag.
                if (rtnMessage != "")
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();

                    List<Dictionary<String, Object>> lstRtn;
                    try
                    {
                        // A reply that is not an array of objects throws, is recorded for the log,
                        // and triggers another try.
                        lstRtn = serializer.Deserialize<List<Dictionary<String, Object>>>(rtnMessage);
                    }
                    catch (Exception ex)
                    {
                        rtnMessage = ex.ToString();
                        continue;
                    }

                    if (lstRtn.Count > 0)
                    {
                        foreach (Dictionary<String, Object> row in lstRtn)
                        {
                            // These casts need every key to be present with a string or null
                            // value. Otherwise the exception leaves the method, because this loop
                            // is outside any try.
                            string strYoubiID = (string)row["youbi_id"];
                            string strYoubiName = (string)row["youbi_name"];
                            string strRegistDate = (string)row["regist_date"];
                            string strUpdateDate = (string)row["update_date"];

                            StringBuilder sbErrMsg = new StringBuilder();
                            YoubiMasterEntity tmpobj = new YoubiMasterEntity();

                            // youbi_id is kept as text and only checked for emptiness; it is never
                            // parsed as a number.
                            if (!string.IsNullOrEmpty(strYoubiID))
                            {
                                tmpobj.YoubiID = strYoubiID;
                            }
                            else
                            {
                                sbErrMsg.Append("youbi_idが空です\r\n");
                            }

                            tmpobj.YoubiName = strYoubiName;


                            // Empty dates are allowed and leave the entity default; only text that
                            // fails to parse rejects the row.
                            if (!string.IsNullOrEmpty(strRegistDate))
                            {
                                DateTime tmpdt = CommonDefine.NullDate;
                                if (DateTime.TryParse(strRegistDate, out tmpdt))
                                {
                                    tmpobj.RegistDate = tmpdt;
                                }
                                else
                                {
                                    sbErrMsg.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
                                }
                            }


                            if (!string.IsNullOrEmpty(strUpdateDate))
                            {
                                DateTime tmpdt = CommonDefine.NullDate;
                                if (DateTime.TryParse(strUpdateDate, out tmpdt))
                                {
                                    tmpobj.UpdateDate = tmpdt;
                                }
                                else
                                {
                                    sbErrMsg.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
                                }
                            }

                            // Unlike SelectServerMaster, every valid row is collected. A rejected
                            // row is logged, and continue moves on to the next row.
                            if (!string.IsNullOrEmpty(sbErrMsg.ToString()))
                            {
                                sbErrMsg.Append("youbiID[" + strYoubiID + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sbErrMsg.ToString());
                                continue;
                            }

                            rtnobj.Add(tmpobj);
                        }
                    }

                    // Any reply that parses ends the retries, even if every row was rejected.
                    rtnFlg = true;
                    break;
                }
            }

            // Logs only the last reply or exception text, because this request has no payload to
            // report.
            if (!rtnFlg)
            {
                Log.Output(Log.LogKindError, "全件取得失敗", rtnMessage);
            }

            return rtnobj;
        }


        /// <summary>
        /// ログテーブル全件抽出
        /// </summary>
        /// <returns></returns>
        public static List<LogTableEntity> FindLogTable()
        {
            bool rtnFlg = false;
            string rtnMessage = "";

            // Collects every valid log row from the whole table, and is empty on failure or when
            // there are no rows.
            List<LogTableEntity> rtnobj = new List<LogTableEntity>();


            // Same five-try pattern as FindYoubiMaster.
            for (int i = 0; i < 5; i++)
            {
                using (WebClient client = GetWebClient())
                {
                    try
                    {
                        // Sends no filter, so every row in the log table is requested, and the
                        // reply is decrypted.
                        rtnMessage = client.UploadString("http://cp.shopinfo-api.example/blapi/table:t_log/mode:find/", "json=");

                        rtnMessage = PhpAccess.DecryptJsonString(rtnMessage);
                    }
                    catch (Exception ex)
                    {
                        rtnMessage = ex.ToString();
                        continue;
                    }
                }
                if (rtnMessage != "")
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();

                    List<Dictionary<String, Object>> lstRtn;
                    try
                    {
                        // A reply that is not an array of objects throws and triggers another try.
                        lstRtn = serializer.Deserialize<List<Dictionary<String, Object>>>(rtnMessage);
                    }
                    catch (Exception ex)
                    {
                        rtnMessage = ex.ToString();
                        continue;
                    }

                    if (lstRtn.Count > 0)
                    {
                        foreach (Dictionary<String, Object> row in lstRtn)
                        {
                            // All six keys must be present with string or null values, or the cast
                            // exception leaves the method.
                            string strBelmeniaID = (string)row["belmenia_id"];
                            string strShopID = (string)row["shop_id"];
                            string strContentID = (string)row["content_id"];
                            string strLogText = (string)row["log_text"];
                            string strRegistDate = (string)row["regist_date"];
                            string strUpdateDate = (string)row["update_date"];

                            StringBuilder sbErrMsg = new StringBuilder();
                            LogTableEntity tmpobj = new LogTableEntity();

                            // BelmeniaID, ContentID and LogText are copied unchecked; only shop_id
                            // and the two dates are validated.
                            tmpobj.BelmeniaID = strBelmeniaID;

                            // shop_id is optional here. An empty value leaves ShopID at its
                            // default, while text that long.TryParse rejects, such as "abc", marks
                            // the row as bad.
                            if (!string.IsNullOrEmpty(strShopID))
                            {
                                long tmpint = 0;
                                if (long.TryParse(strShopID, out tmpint))
                                {
                                    tmpobj.ShopID = tmpint;
                                }
                                else
                                {
                                    sbErrMsg.Append("shop_idエラー[" + strShopID + "]\r\n");
                                }
                            }

                            tmpobj.ContentID = strContentID;

                            tmpobj.LogText = strLogText;

                            // Same optional-date rule as the other readers: empty is accepted, and
                            // text that does not parse rejects the row.
                            if (!string.IsNullOrEmpty(strRegistDate))
                            {
                                DateTime tmpdt = CommonDefine.NullDate;
                                if (DateTime.TryParse(strRegistDate, out tmpdt))
                                {
                                    tmpobj.RegistDate = tmpdt;
                                }
                                else
                                {
                                    sbErrMsg.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(strUpdateDate))
                            {
                                DateTime tmpdt = CommonDefine.NullDate;
                                if (DateTime.TryParse(strUpdateDate, out tmpdt))
                                {
                                    tmpobj.UpdateDate = tmpdt;
                                }
                                else
                                {
                                    sbErrMsg.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
                                }
                            }

                            // The skip message names the shop and the update date, because these
                            // rows have no single required id.
                            if (!string.IsNullOrEmpty(sbErrMsg.ToString()))
                            {
                                sbErrMsg.Append("ShopID[" + strShopID + "]update_date[" + strUpdateDate+ "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sbErrMsg.ToString());
                                continue;
                            }

                            rtnobj.Add(tmpobj);
                        }
                    }

                    // Any reply that parses ends the retries, whatever number of rows survived
                    // validation.
                    rtnFlg = true;
                    break;
                }
            }

            if (!rtnFlg)
            {
                Log.Output(Log.LogKindError, "全件取得失敗", rtnMessage);
            }

            return rtnobj;
        }
        /// <summary>
        /// ログテーブル指定抽出
        /// </summary>
        /// <returns></returns>
        public static List<LogTableEntity> SelectLogTable(long prmShopId)
        {
            bool rtnFlg = false;
            string rtnMessage = "";

            string json = "";

            // Holds the valid rows for the requested shop, and is empty when the call fails or
            // nothing matches.
            List<LogTableEntity> rtnobj = new List<LogTableEntity>();

            for (int i = 0; i < 5; i++)
            {
                // Filters by shop. For shop 305 the payload is [{"json":{"shop_id":"305"}}], with
                // the id sent as a string.
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";
                using (WebClient client = GetWebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    try
                    {
                        // Unlike FindLogTable, the filter is encrypted before it is posted, and
                        // the reply is decrypted.
                        rtnMessage = client.UploadString("http://cp.shopinfo-api.example/blapi/table:t_log/mode:select/", "json=" + PhpAccess.EncryptJsonString(json));

                        rtnMessage = PhpAccess.DecryptJsonString(rtnMessage);
                    }
                    catch (Exception ex)
                    {
                        rtnMessage = ex.ToString();
                        continue;
                    }
                }

                // An empty decrypted reply sets no flag, so the next try runs.
                if (rtnMessage != "")
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();

                    List<Dictionary<String, Object>> lstRtn;
                    try
                    {
                        lstRtn = serializer.Deserialize<List<Dictionary<String, Object>>>(rtnMessage);
                    }
                    catch (Exception ex)
                    {
                        rtnMessage = ex.ToString();
                        continue;
                    }

                    // Rows are validated exactly as in FindLogTable, and returned rows are not
                    // checked again against prmShopId.
                    if (lstRtn.Count > 0)
                    {
                        foreach (Dictionary<String, Object> row in lstRtn)
                        {
                            string strBelmeniaID = (string)row["belmenia_id"];
                            string strShopID = (string)row["shop_id"];
                            string strContentID = (string)row["content_id"];
                            string strLogText = (string)row["log_text"];
                            string strRegistDate = (string)row["regist_date"];
                            string strUpdateDate = (string)row["update_date"];

                            StringBuilder sbErrMsg = new StringBuilder();
                            LogTableEntity tmpobj = new LogTableEntity();

                            tmpobj.BelmeniaID = strBelmeniaID;

                            // An empty shop_id is allowed and leaves ShopID at its default; only
                            // text that does not parse is an error.
                            if (!string.IsNullOrEmpty(strShopID))
                            {
                                long tmpint = 0;
                                if (long.TryParse(strShopID, out tmpint))
                                {
                                    tmpobj.ShopID = tmpint;
                                }
                                else
                                {
                                    sbErrMsg.Append("shop_idエラー[" + strShopID + "]\r\n");
                                }
                            }

                            tmpobj.ContentID = strContentID;

                            tmpobj.LogText = strLogText;

                            if (!string.IsNullOrEmpty(strRegistDate))
                            {
                                DateTime tmpdt = CommonDefine.NullDate;
                                if (DateTime.TryParse(strRegistDate, out tmpdt))
                                {
                                    tmpobj.RegistDate = tmpdt;
                                }
                                else
                                {
                                    sbErrMsg.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
                                }
                            }

                            if (!string.IsNullOrEmpty(strUpdateDate))
                            {
                                DateTime tmpdt = CommonDefine.NullDate;
                                if (DateTime.TryParse(strUpdateDate, out tmpdt))
                                {
                                    tmpobj.UpdateDate = tmpdt;
                                }
                                else
                                {
                                    sbErrMsg.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
                                }
                            }

                            // A rejected row is logged with its shop and update date, and skipped,
                            // while the remaining rows are still read.
                            if (!string.IsNullOrEmpty(sbErrMsg.ToString()))
                            {
                                sbErrMsg.Append("ShopID[" + strShopID + "]update_date[" + strUpdateDate + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sbErrMsg.ToString());
                                continue;
                            }

                            rtnobj.Add(tmpobj);
                        }
                    }

                    // Any reply that parses ends the retries, even if every row was skipped.
                    rtnFlg = true;
                    break;
                }
            }

            // Logs the filter JSON together with the last reply or exception text, so the shop
            // that could not be read is visible.
            if (!rtnFlg)
            {
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + rtnMessage);
            }


            return rtnobj;
        }
    }
}
