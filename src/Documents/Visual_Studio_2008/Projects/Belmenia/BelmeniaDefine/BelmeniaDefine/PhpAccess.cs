using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Web.Script.Serialization;
using System.Net;
using System.Runtime.Serialization.Json;
using Belmenia.Win.CommonLib;//BelmeniaCommLib.dll 使用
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
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            List<ShopMasterEntity> retList = new List<ShopMasterEntity>();
            for (int i = 0; i < 5; ++i)
            {
                using (WebClient webClient = GetWebClient())
                {
                    try
                    {
                        //Post送信
                        response = webClient.UploadString("http://cp.example/blapi/table:m_shop/mode:find/", "json=");
                        response = DecryptJsonString(response);
                    }
                    catch (Exception e)
                    {
                        response = e.ToString();
                        continue;
                    }
                }

                //応答したものが空じゃないなら
                if (response != "")
                {
                    //応答したjson文字列を逆シリアライズ                
                    JavaScriptSerializer serialize = new JavaScriptSerializer();
                    List<Dictionary<string, object>> lstResult = serialize.Deserialize<List<Dictionary<string, object>>>(response);

                    if (lstResult.Count > 0)
                    {
                        //取得したデータをリストに追加
                        foreach (Dictionary<string, object> dr in lstResult)
                        {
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
                            if (!string.IsNullOrEmpty(delScheduleDate) && delScheduleDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeDelScheduleDate = CommonDefine.CommonDefine.NullDate;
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
                                shop.DelScheduleDate = CommonDefine.CommonDefine.NullDate;
                            }
                            shop.AlwaysTimerank = alwaysTimerank;
                            if (!string.IsNullOrEmpty(registDate))
                            {
                                DateTime datetimeRegistDate = CommonDefine.CommonDefine.NullDate;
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
                                DateTime datetimeUpdateDate = CommonDefine.CommonDefine.NullDate;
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
                                sbErrLog.Append("ShopID[" + shopId + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sbErrLog.ToString());
                            }
                            else
                            {
                                retList.Add(shop);
                            }
                        }
                    }

                    isOk = true;
                    break;
                }
            }

            if (!isOk)
            {
                //エラーログ出力。
                Log.Output(Log.LogKindError, "全件取得失敗", response);
            }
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
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            string json = "";
            ShopMasterEntity retShop = new ShopMasterEntity();
            for (int i = 0; i < 5; ++i)
            {
                //Json
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";

                WebClient webClient = GetWebClient();
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    //Post送信
                    response = webClient.UploadString("http://cp.example/blapi/table:m_shop/mode:select/", "json=" + EncryptJsonString(json));
                    response = DecryptJsonString(response);
                }
                catch (Exception e)
                {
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
                    List<Dictionary<string, object>> lstResult = serialize.Deserialize<List<Dictionary<string, object>>>(response);

                    if (lstResult.Count > 0)
                    {
                        //取得したデータをリストに追加
                        foreach (Dictionary<string, object> dr in lstResult)
                        {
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
                            if (!string.IsNullOrEmpty(delScheduleDate) && delScheduleDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeDelScheduleDate = CommonDefine.CommonDefine.NullDate;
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
                                shop.DelScheduleDate = CommonDefine.CommonDefine.NullDate;
                            }
                            shop.AlwaysTimerank = alwaysTimerank;
                            if (!string.IsNullOrEmpty(registDate))
                            {
                                DateTime datetimeRegistDate = CommonDefine.CommonDefine.NullDate;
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
                                DateTime datetimeUpdateDate = CommonDefine.CommonDefine.NullDate;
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
                                sbErrLog.Append("ShopID[" + shopId + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sbErrLog.ToString());
                            }
                            else
                            {
                                retShop = shop;
                                break;
                            }
                        }
                    }

                    isOk = true;
                    break;
                }
            }

            if (!isOk)
            {
                //エラーログ出力。
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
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
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            string json = "";
            List<ShopMasterEntity> retList = new List<ShopMasterEntity>();
            for (int i = 0; i < 5; ++i)
            {
                //Json
                json = "[{\"json\":{\"server_id\":\"" + prmServerId.ToString() + "\"}}]";

                WebClient webClient = GetWebClient();
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    //Post送信
                    response = webClient.UploadString("http://cp.example/blapi/table:m_shop/mode:select/", "json=" + EncryptJsonString(json));
                    response = DecryptJsonString(response);
                }
                catch (Exception e)
                {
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
                    List<Dictionary<string, object>> lstResult = serialize.Deserialize<List<Dictionary<string, object>>>(response);

                    if (lstResult.Count > 0)
                    {
                        //取得したデータをリストに追加
                        foreach (Dictionary<string, object> dr in lstResult)
                        {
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
                            if (!string.IsNullOrEmpty(delScheduleDate) && delScheduleDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeDelScheduleDate = CommonDefine.CommonDefine.NullDate;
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
                                shop.DelScheduleDate = CommonDefine.CommonDefine.NullDate;
                            }
                            shop.AlwaysTimerank = alwaysTimerank;
                            if (!string.IsNullOrEmpty(registDate))
                            {
                                DateTime datetimeRegistDate = CommonDefine.CommonDefine.NullDate;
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
                                DateTime datetimeUpdateDate = CommonDefine.CommonDefine.NullDate;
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
                                sbErrLog.Append("ShopID[" + shopId + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sbErrLog.ToString());
                            }
                            else
                            {
                                retList.Add(shop);
                            }
                        }
                    }

                    isOk = true;
                    break;
                }
            }

            if (!isOk)
            {
                //エラーログ出力。
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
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
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            string json = "";
            List<ShopMasterEntity> retList = new List<ShopMasterEntity>();
            for (int i = 0; i < 5; ++i)
            {
                //Json
                json = "[{\"json\":{\"belmenia_id\":\"" + prmBelmeniaId + "\"}}]";

                WebClient webClient = GetWebClient();
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    //Post送信
                    response = webClient.UploadString("http://cp.example/blapi/table:m_shop/mode:select/", "json=" + EncryptJsonString(json));
                    response = DecryptJsonString(response);
                }
                catch (Exception e)
                {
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
                    List<Dictionary<string, object>> lstResult = serialize.Deserialize<List<Dictionary<string, object>>>(response);

                    if (lstResult.Count > 0)
                    {
                        //取得したデータをリストに追加
                        foreach (Dictionary<string, object> dr in lstResult)
                        {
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
                            if (!string.IsNullOrEmpty(delScheduleDate) && delScheduleDate != "0000-00-00 00:00:00")
                            {
                                DateTime datetimeDelScheduleDate = CommonDefine.CommonDefine.NullDate;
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
                                shop.DelScheduleDate = CommonDefine.CommonDefine.NullDate;
                            }
                            shop.AlwaysTimerank = alwaysTimerank;
                            if (!string.IsNullOrEmpty(registDate))
                            {
                                DateTime datetimeRegistDate = CommonDefine.CommonDefine.NullDate;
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
                                DateTime datetimeUpdateDate = CommonDefine.CommonDefine.NullDate;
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
                                sbErrLog.Append("ShopID[" + shopId + "]データをスキップします");
                                Log.Output(Log.LogKindError, "データエラー", sbErrLog.ToString());
                            }
                            else
                            {
                                retList.Add(shop);
                            }
                        }
                    }

                    isOk = true;
                    break;
                }
            }

            if (!isOk)
            {
                //エラーログ出力。
                Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
            return retList;
        }

        /// <summary>
        /// 渡されたデータで、店舗マスタのレコードを更新する
        /// </summary>
        /// <param name="prmShop">店舗データ</param>
        public static void UpdateShopMaster(ShopMasterEntity prmShop)
        {
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            string json = "";
            for (int i = 0; i < 5; ++i)
            {
                //JSON文字列に変換
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ShopMasterEntity));
                using (MemoryStream ms = new MemoryStream())
                {
                    serializer.WriteObject(ms, prmShop);
                    json = Encoding.UTF8.GetString(ms.ToArray());
                }
                json = ConvertDateFormat(json);
                json = "[{\"json\":" + json + "}]";

                WebClient webClient = GetWebClient();
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    //Post送信
                    response = webClient.UploadString("http://cp.example/blapi/table:m_shop/mode:update/", "json=" + EncryptJsonString(json));
                }
                catch (Exception e)
                {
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
                    isOk = true;
                    break;
                }
            }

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
            bool isOk = false;//取得確認
            string response = ""; //PHPからの応答
            string json = "";
            for (int i = 0; i < 5; ++i)
            {
                //Json
                json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";

                WebClient webClient = GetWebClient();
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                try
                {
                    //Post送信
                    response = webClient.UploadString("http://cp.example/blapi/table:m_shop/mode:delete/", "json=" + EncryptJsonString(json));
                }
                catch (Exception e)
                {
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
                    isOk = true;
                    break;
                }
            }

            if (!isOk)
            {
                //エラーログ出力。
                Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + json + "\r\nResponse:\r\n" + response);
            }
            return isOk;
        }
        #endregion
        #endregion
    }
}
