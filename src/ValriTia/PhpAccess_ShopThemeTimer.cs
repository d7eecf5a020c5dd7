/*
 * Reads and writes shop-theme and timer rows held by a remote HTTP service, converting between
 * JSON and ShopThemeEntity or TimerEntity objects. Every method builds a JSON array payload,
 * encrypts it with EncryptJsonString, and posts it as a form field named json through a WebClient
 * from GetWebClient. Each call makes up to five attempts and writes one error entry through
 * Log.Output only if all of them fail. Read methods decrypt the reply, parse it into dictionaries,
 * and turn each valid row into an entity, logging and dropping rows that fail checks; write
 * methods count only a raw reply of "0" as success. The methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using ValriTia;

namespace ValriTia
{
	public static partial class PhpAccess
	{
		#region shop_theme

		/// <summary>
		/// Returns shop-theme rows matching the given shop and theme IDs, or an empty list when
		/// nothing matches or every attempt fails. The caller cannot tell these two cases apart
		/// from the return value alone.
		/// </summary>
		public static List<ShopThemeEntity> SelectShopTheme(long prmShopId, long prmThemeId)
		{
			bool blnSuccess = false;
			string strResponse = "";
			string strPost = "";
			List<ShopThemeEntity> objReturn = new List<ShopThemeEntity>();

			// Makes at most five attempts. A network, decryption or parse exception starts the
			// next attempt. An empty decrypted reply also falls through to the next attempt,
			// because nothing sets success for it.
			for(int intRetry = 0; intRetry < 5; intRetry ++)
			{
				// The IDs are sent as JSON strings. For example, shop 7 and theme 3 give
				// [{"json":{"shop_id":"7","theme_id":"3"}}].
				strPost = "[{\"json\":{\"shop_id\":\"" + prmShopId +
										  "\",\"theme_id\":\"" + prmThemeId +
										  "\"}}]";
				try
				{
					// The client is disposed before the reply is decrypted, so a decryption
					// failure still releases it and is retried like a network error.
					using (WebClient wc = GetWebClient())
					{
						wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

						strResponse = wc.UploadString("http://cp.shopapi.example/blapi/table:t_shop_theme/mode:select/", "json=" + EncryptJsonString(strPost));
					}
					strResponse = DecryptJsonString(strResponse);
				}
				catch (Exception ex)
				{
					// Keeps the exception text so that, if this was the last attempt, the final
					// log entry shows why it failed.
					strResponse = ex.ToString();
					continue;
				}
				// A non-empty reply that parses counts as success even when it holds zero rows. An
				// empty reply never ends the loop.
				if (strResponse != "")
				{
					JavaScriptSerializer objSerializer = new JavaScriptSerializer();
					List<Dictionary<string, object>> objJsonData;
					try
					{
						// Expects a top-level JSON array of objects. Any other shape throws, and
						// the attempt is retried just like a network failure.
						objJsonData = objSerializer.Deserialize<List<Dictionary<string, object>>>(strResponse);
					}
					catch (Exception ex)
					{
						strResponse = ex.ToString();
						continue;
					}

					if (objJsonData.Count > 0)
					{
						foreach (Dictionary<string, object> objJson in objJsonData)
						{
							// Each field is read by a direct cast to string, so the row must
							// contain all five keys, and every value must be a JSON string or
							// null.
							string strShopID = (string)objJson["shop_id"];
							string strThemeID = (string)objJson["theme_id"];
							string strTimeRankTimerExists = (string)objJson["timerank_timer_exists"];
							string strRegistDate = (string)objJson["regist_date"];
							string strUpdateDate = (string)objJson["update_date"];
							// Collects every problem found in this row, so that one log entry
							// lists all of them rather than only the first.
							StringBuilder objError = new StringBuilder();

							ShopThemeEntity objShopTheme = new ShopThemeEntity();
							// shop_id is required and must parse as a long. For example, "12"
							// gives ShopID 12, while "" or "abc" adds an error and the row is
							// dropped.
							if (!string.IsNullOrEmpty(strShopID))
							{
								long lngShopID = 0;
								if (long.TryParse(strShopID, out lngShopID))
								{
									objShopTheme.ShopID = lngShopID;
								}
								else
								{
									objError.Append("shop_idエラー[" + strShopID + "]\r\n");
								}
							}
							else
							{
								objError.Append("shop_idが空です\r\n");
							}
							if (!string.IsNullOrEmpty(strThemeID))
							{
								long lngThemeID = 0;
								if (long.TryParse(strThemeID, out lngThemeID))
								{
									objShopTheme.ThemeID = lngThemeID;
								}
								else
								{
									objError.Append("theme_idエラー[" + strThemeID + "]\r\n");
								}
							}
							else
							{
								objError.Append("theme_idが空です\r\n");
							}
							// timerank_timer_exists is copied as given, with no check, and null or
							// empty values are accepted.
							objShopTheme.TimeRankTimerExists = strTimeRankTimerExists;
							// Dates are optional: an empty or null value leaves the entity's
							// default. A value that is present but fails DateTime.TryParse, which
							// uses the current culture, is an error.
							if(!string.IsNullOrEmpty(strRegistDate))
							{
								DateTime dtmRegistDate = CommonDefine.NullDate;
								if (DateTime.TryParse(strRegistDate, out dtmRegistDate))
								{
									objShopTheme.RegistDate = dtmRegistDate;
								}
								else
								{
									objError.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
								}
							}
							if (!string.IsNullOrEmpty(strUpdateDate))
							{
								DateTime dtmUpdateDate = CommonDefine.NullDate;
								if (DateTime.TryParse(strUpdateDate, out dtmUpdateDate))
								{
									objShopTheme.UpdateDate = dtmUpdateDate;
								}
								else
								{
									objError.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
								}
							}

							// A row with any error is logged with its raw IDs and skipped, while
							// the remaining rows are still processed. For example, shop_id "12"
							// with theme_id "abc" sets ShopID but then drops the whole row.
							if (!string.IsNullOrEmpty(objError.ToString()))
							{
								objError.Append("ShopID[" + strShopID + "]ThemeID[" + strThemeID + "]データをスキップします");
								Log.Output(Log.LogKindError, "データエラー", objError.ToString());
								continue;
							}

							objReturn.Add(objShopTheme);
						}
					}
					// Reached after a successful parse, even if every row was skipped, so no
					// further attempts are made once the service has answered with valid JSON.
					blnSuccess = true;
					break;
				}
			}

			if (!blnSuccess)
			{
				// strResponse holds either the last exception text or an empty reply, which
				// together with the request payload shows why all five attempts failed.
				Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + strPost + "\r\nResponse:\r\n" + strResponse);
			}
			return objReturn;
		}
		/// <summary>
		/// Sends the whole entity as the new values, with shop_id and theme_id as the key selecting
		/// the row to change. Failure is only logged; nothing is returned or thrown.
		/// </summary>
		public static void UpdateShopTheme(ShopThemeEntity prmShopTheme)
		{
			bool blnSuccess = false;
			string strResponse = "";
			string strPost = "";
			for(int intRetry = 0; intRetry < 5; intRetry ++)
			{
				// The payload is rebuilt from the same entity on every attempt, so each retry
				// sends the same content.
				DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ShopThemeEntity));
				using (MemoryStream stream = new MemoryStream())
				{
					serializer.WriteObject(stream, prmShopTheme);
					// DataContractJsonSerializer writes UTF-8 bytes; these are turned back into a
					// string so the JSON can be passed to ConvertDateFormat and wrapped in the
					// request envelope.
					strPost = Encoding.UTF8.GetString(stream.ToArray());
				}
				strPost = ConvertDateFormat(strPost);
				// Wraps the entity in a key/json envelope. For example, ShopID 7 and ThemeID 3
				// give [{"key":{"shop_id":"7","theme_id":"3"},"json":{...}}].
				strPost = "[{\"key\":{\"shop_id\":\"" + prmShopTheme.ShopID +
					          "\",\"theme_id\":\"" + prmShopTheme.ThemeID +
					  "\"},\"json\":" + strPost + "}]";

				try
				{
					using (WebClient wc = GetWebClient())
					{
						wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

						// The reply is compared as received, without DecryptJsonString, unlike the
						// select methods.
						strResponse = wc.UploadString("http://cp.shopapi.example/blapi/table:t_shop_theme/mode:update/", "json=" + EncryptJsonString(strPost));
					}
				}
				catch (Exception ex)
				{
					strResponse = ex.ToString();
					continue;
				}
				// Only the exact string "0" counts as success. Any other reply, including an empty
				// one, starts the next attempt.
				if (strResponse == "0")
				{
					blnSuccess = true;
					break;
				}
			}

			if (!blnSuccess)
			{
				Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + strPost + "\r\nResponse:\r\n" + strResponse);
			}
		}
		/// <summary>
		/// Posts the same key/json envelope as UpdateShopTheme, but to the insert mode. It has the
		/// same five-attempt rule and also reports failure only through the log.
		/// </summary>
		public static void InsertShopTheme(ShopThemeEntity prmShopTheme)
		{
			bool blnSuccess = false;
			string strResponse = "";
			string strPost = "";

			for(int intRetry = 0; intRetry < 5; intRetry ++)
			{
				DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ShopThemeEntity));
				using (MemoryStream stream = new MemoryStream())
				{
					serializer.WriteObject(stream, prmShopTheme);
					strPost = Encoding.UTF8.GetString(stream.ToArray());
				}
				strPost = ConvertDateFormat(strPost);
				strPost = "[{\"key\":{\"shop_id\":\"" + prmShopTheme.ShopID +
					          "\",\"theme_id\":\"" + prmShopTheme.ThemeID +
					  "\"},\"json\":" + strPost + "}]";

				try
				{
					using (WebClient wc = GetWebClient())
					{
						wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

						strResponse = wc.UploadString("http://cp.shopapi.example/blapi/table:t_shop_theme/mode:insert/", "json=" + EncryptJsonString(strPost));
					}
				}
				catch (Exception ex)
				{
					strResponse = ex.ToString();
					continue;
				}
				// As with updates, the success check is an exact match with "0" on the raw reply.
				if (strResponse == "0")
				{
					blnSuccess = true;
					break;
				}
			}

			if (!blnSuccess)
			{
				Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + strPost + "\r\nResponse:\r\n" + strResponse);
			}
		}
		/// <summary>
		/// Deletes the row with the given shop and theme IDs and returns whether the service
		/// replied "0" within five attempts.
		/// </summary>
		public static bool DeleteShopTheme(long prmShopId, long prmThemeId)
		{
			bool blnSuccess = false;
			string strResponse = "";
			string strPost = "";
			for(int intRetry = 0; intRetry < 5; intRetry ++)
			{
				strPost = "[{\"json\":{\"shop_id\":\"" + prmShopId +
										  "\",\"theme_id\":\"" + prmThemeId +
										  "\"}}]";

				// The client is created outside the try block and disposed in finally. That
				// finally block runs even when the catch block moves on to the next attempt, so
				// each attempt's client is released before a new one is made.
				WebClient wc = GetWebClient();
				wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
				try
				{
					strResponse = wc.UploadString("http://cp.shopapi.example/blapi/table:t_shop_theme/mode:delete/", "json=" + EncryptJsonString(strPost));
				}
				catch (Exception ex)
				{
					strResponse = ex.ToString();
					continue;
				}
				finally
				{
					if (wc != null)
					{
						wc.Dispose();
						wc = null;
					}
				}
				// Reached only when UploadString returned without throwing.
				if (strResponse == "0")
				{
					blnSuccess = true;
					break;
				}
			}

			if (!blnSuccess)
			{
				Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + strPost + "\r\nResponse:\r\n" + strResponse);
			}
			return blnSuccess;
		}
		#endregion

		#region timer
		/// <summary>
		/// Fetches every timer row. The request body is "json=" with no encrypted payload, and no
		/// Content-Type header is added. The reply is decrypted and parsed the same way as in
		/// SelectTimer.
		/// </summary>
		public static List<TimerEntity> FindTimer()
		{
			bool blnSuccess = false;
			string strResponse = "";
			List<TimerEntity> objReturn = new List<TimerEntity>();

			for(int intRetry = 0; intRetry < 5; intRetry ++)
			{
				WebClient wc = GetWebClient();
				try
				{
					// Decryption is inside the try block, so a reply that cannot be decrypted
					// counts as a failed attempt and is retried.
					strResponse = wc.UploadString("http://cp.shopapi.example/blapi/table:t_timer/mode:find/", "json=");
					strResponse = DecryptJsonString(strResponse);
				}
				catch (Exception ex)
				{
					strResponse = ex.ToString();
					continue;
				}
				finally
				{
					if (wc != null)
					{
						wc.Dispose();
						wc = null;
					}
				}
				if (strResponse != "")
				{
					JavaScriptSerializer objSerializer = new JavaScriptSerializer();
					List<Dictionary<string, object>> objJsonData;
					try
					{
						objJsonData = objSerializer.Deserialize<List<Dictionary<string, object>>>(strResponse);
					}
					catch (Exception ex)
					{
						strResponse = ex.ToString();
						continue;
					}

					if (objJsonData.Count > 0)
					{
						foreach (Dictionary<string, object> objJson in objJsonData)
						{
							// Every timer row must contain all eight keys, and each value must be
							// a JSON string or null for these casts to succeed.
							string strShopID = (string)objJson["shop_id"];
							string strContentID = (string)objJson["content_id"];
							string strTimerID = (string)objJson["timer_id"];
							string strTime = (string)objJson["time"];
							string strSubContentID = (string)objJson["sub_content_id"];
							string strTemplateID = (string)objJson["template_id"];
							string strRegistDate = (string)objJson["regist_date"];
							string strUpdateDate = (string)objJson["update_date"];
							StringBuilder objError = new StringBuilder();

							TimerEntity objTimer = new TimerEntity();
							if (!string.IsNullOrEmpty(strShopID))
							{
								long lngShopID = 0;
								if (long.TryParse(strShopID, out lngShopID))
								{
									objTimer.ShopID = lngShopID;
								}
								else
								{
									objError.Append("shop_idエラー[" + strShopID + "]\r\n");
								}
							}
							else
							{
								objError.Append("shop_idが空です\r\n");
							}

							// content_id is required but kept as text, with no parsing. Only null
							// or empty values are rejected.
							if (!string.IsNullOrEmpty(strContentID))
							{
								objTimer.ContentID = strContentID;
							}
							else
							{
								objError.Append("content_idが空です\r\n");
							}

							// timer_id must fit an int, so "3000000000" is rejected even though it
							// is numeric, and the row is dropped.
							if (!string.IsNullOrEmpty(strTimerID))
							{
								int intTimerID = 0;
								if (int.TryParse(strTimerID, out intTimerID))
								{
									objTimer.TimerID = intTimerID;
								}
								else
								{
									objError.Append("timer_idエラー[" + strTimerID + "]\r\n");
								}
							}
							else
							{
								objError.Append("timer_idが空です\r\n");
							}
							// time and sub_content_id are copied as given, with no checks, and may
							// be null.
							objTimer.Time = strTime;
							objTimer.SubContentID = strSubContentID;
							// template_id is optional. When it is present it must parse as an int,
							// or the row is dropped.
							if (!string.IsNullOrEmpty(strTemplateID))
							{
								int intTemplateID = 0;
								if (int.TryParse(strTemplateID, out intTemplateID))
								{
									objTimer.TemplateID = intTemplateID;
								}
								else
								{
									objError.Append("template_idエラー[" + strTemplateID + "]\r\n");
								}
							}
							if (!string.IsNullOrEmpty(strRegistDate))
							{
								DateTime dtmRegistDate = CommonDefine.NullDate;
								if (DateTime.TryParse(strRegistDate, out dtmRegistDate))
								{
									objTimer.RegistDate = dtmRegistDate;
								}
								else
								{
									objError.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
								}
							}
							if (!string.IsNullOrEmpty(strUpdateDate))
							{
								DateTime dtmUpdateDate = CommonDefine.NullDate;
								if (DateTime.TryParse(strUpdateDate, out dtmUpdateDate))
								{
									objTimer.UpdateDate = dtmUpdateDate;
								}
								else
								{
									objError.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
								}
							}

							// The error entry names the row by ShopID and TimerID. Those raw
							// strings are logged even when they are the values that failed.
							if (!string.IsNullOrEmpty(objError.ToString()))
							{
								objError.Append("ShopID[" + strShopID + "]TimerID[" + strTimerID + "]データをスキップします");
								Log.Output(Log.LogKindError, "データエラー", objError.ToString());
								continue;
							}

							objReturn.Add(objTimer);
						}
					}
					blnSuccess = true;
					break;
				}
			}

			if (!blnSuccess)
			{
				// Unlike the keyed selects, this logs only the last response or exception text,
				// because there is no request payload to show.
				Log.Output(Log.LogKindError, "全件取得失敗", strResponse);
			}
			return objReturn;
		}
		/// <summary>
		/// Returns the timer rows for one shop and content ID. Row checks and retries are the same
		/// as in FindTimer, and the result is empty both when nothing matches and when every
		/// attempt fails.
		/// </summary>
		public static List<TimerEntity> SelectTimer(long prmShopId, string prmContentId)
		{
			bool blnSuccess = false;
			string strResponse = "";
			string strPost = "";
			List<TimerEntity> objReturn = new List<TimerEntity>();

			for(int intRetry = 0; intRetry < 5; intRetry ++)
			{
				// The content ID is inserted between quotes exactly as given. For example, shop 7
				// with content "A1" gives [{"json":{"shop_id":"7","content_id":"A1"}}].
				strPost = "[{\"json\":{\"shop_id\":\"" + prmShopId +
										  "\",\"content_id\":\"" + prmContentId +
										  "\"}}]";
				try
				{
					using (WebClient wc = GetWebClient())
					{
						wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

						strResponse = wc.UploadString("http://cp.shopapi.example/blapi/table:t_timer/mode:select/", "json=" + EncryptJsonString(strPost));
					}
					strResponse = DecryptJsonString(strResponse);
				}
				catch (Exception ex)
				{
					strResponse = ex.ToString();
					continue;
				}
				if (strResponse != "")
				{
					JavaScriptSerializer objSerializer = new JavaScriptSerializer();
					List<Dictionary<string, object>> objJsonData;
					try
					{
						objJsonData = objSerializer.Deserialize<List<Dictionary<string, object>>>(strResponse);
					}
					catch (Exception ex)
					{
						strResponse = ex.ToString();
						continue;
					}

					if (objJsonData.Count > 0)
					{
						foreach (Dictionary<string, object> objJson in objJsonData)
						{
							string strShopID = (string)objJson["shop_id"];
							string strContentID = (string)objJson["content_id"];
							string strTimerID = (string)objJson["timer_id"];
							string strTime = (string)objJson["time"];
							string strSubContentID = (string)objJson["sub_content_id"];
							string strTemplateID = (string)objJson["template_id"];
							string strRegistDate = (string)objJson["regist_date"];
							string strUpdateDate = (string)objJson["update_date"];
							StringBuilder objError = new StringBuilder();

							TimerEntity objTimer = new TimerEntity();
							if (!string.IsNullOrEmpty(strShopID))
							{
								long lngShopID = 0;
								if (long.TryParse(strShopID, out lngShopID))
								{
									objTimer.ShopID = lngShopID;
								}
								else
								{
									objError.Append("shop_idエラー[" + strShopID + "]\r\n");
								}
							}
							else
							{
								objError.Append("shop_idが空です\r\n");
							}

							if (!string.IsNullOrEmpty(strContentID))
							{
								objTimer.ContentID = strContentID;
							}
							else
							{
								objError.Append("content_idが空です\r\n");
							}

							if (!string.IsNullOrEmpty(strTimerID))
							{
								int intTimerID = 0;
								if (int.TryParse(strTimerID, out intTimerID))
								{
									objTimer.TimerID = intTimerID;
								}
								else
								{
									objError.Append("timer_idエラー[" + strTimerID + "]\r\n");
								}
							}
							else
							{
								objError.Append("timer_idが空です\r\n");
							}
							objTimer.Time = strTime;
							objTimer.SubContentID = strSubContentID;
							if (!string.IsNullOrEmpty(strTemplateID))
							{
								int intTemplateID = 0;
								if (int.TryParse(strTemplateID, out intTemplateID))
								{
									objTimer.TemplateID = intTemplateID;
								}
								else
								{
									objError.Append("template_idエラー[" + strTemplateID + "]\r\n");
								}
							}
							if (!string.IsNullOrEmpty(strRegistDate))
							{
								DateTime dtmRegistDate = CommonDefine.NullDate;
								if (DateTime.TryParse(strRegistDate, out dtmRegistDate))
								{
									objTimer.RegistDate = dtmRegistDate;
								}
								else
								{
									objError.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
								}
							}
							if (!string.IsNullOrEmpty(strUpdateDate))
							{
								DateTime dtmUpdateDate = CommonDefine.NullDate;
								if (DateTime.TryParse(strUpdateDate, out dtmUpdateDate))
								{
									objTimer.UpdateDate = dtmUpdateDate;
								}
								else
								{
									objError.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
								}
							}

							if (!string.IsNullOrEmpty(objError.ToString()))
							{
								objError.Append("ShopID[" + strShopID + "]TimerID[" + strTimerID + "]データをスキップします");
								Log.Output(Log.LogKindError, "データエラー", objError.ToString());
								continue;
							}

							objReturn.Add(objTimer);
						}
					}
					blnSuccess = true;
					break;
				}
			}

			if (!blnSuccess)
			{
				Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + strPost + "\r\nResponse:\r\n" + strResponse);
			}
			return objReturn;

		}
		/// <summary>
		/// Looks up a single timer by shop and timer ID and returns the first row that passes the
		/// checks.
		/// </summary>
		public static TimerEntity SelectTimer(long prmShopId, int prmTimerId)
		{
			bool blnSuccess = false;
			string strResponse = "";
			string strPost = "";
			// Starts as a new default entity, so when no row matches, every row is invalid, or all
			// attempts fail, the caller gets this empty object rather than null.
			TimerEntity objReturn = new TimerEntity();

			for(int intRetry = 0; intRetry < 5; intRetry ++)
			{
				strPost = "[{\"json\":{\"shop_id\":\"" + prmShopId +
										  "\",\"timer_id\":\"" + prmTimerId +
										  "\"}}]";
				try
				{
					using (WebClient wc = GetWebClient())
					{
						wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

						strResponse = wc.UploadString("http://cp.shopapi.example/blapi/table:t_timer/mode:select/", "json=" + EncryptJsonString(strPost));
					}
					strResponse = DecryptJsonString(strResponse);
				}
				catch (Exception ex)
				{
					strResponse = ex.ToString();
					continue;
				}
				if (strResponse != "")
				{
					JavaScriptSerializer objSerializer = new JavaScriptSerializer();
					List<Dictionary<string, object>> objJsonData;
					try
					{
						objJsonData = objSerializer.Deserialize<List<Dictionary<string, object>>>(strResponse);
					}
					catch (Exception ex)
					{
						strResponse = ex.ToString();
						continue;
					}

					if (objJsonData.Count > 0)
					{
						foreach (Dictionary<string, object> objJson in objJsonData)
						{
							string strShopID = (string)objJson["shop_id"];
							string strContentID = (string)objJson["content_id"];
							string strTimerID = (string)objJson["timer_id"];
							string strTime = (string)objJson["time"];
							string strSubContentID = (string)objJson["sub_content_id"];
							string strTemplateID = (string)objJson["template_id"];
							string strRegistDate = (string)objJson["regist_date"];
							string strUpdateDate = (string)objJson["update_date"];
							StringBuilder objError = new StringBuilder();

							TimerEntity objTimer = new TimerEntity();
							if (!string.IsNullOrEmpty(strShopID))
							{
								long lngShopID = 0;
								if (long.TryParse(strShopID, out lngShopID))
								{
									objTimer.ShopID = lngShopID;
								}
								else
								{
									objError.Append("shop_idエラー[" + strShopID + "]\r\n");
								}
							}
							else
							{
								objError.Append("shop_idが空です\r\n");
							}

							if (!string.IsNullOrEmpty(strContentID))
							{
								objTimer.ContentID = strContentID;
							}
							else
							{
								objError.Append("content_idが空です\r\n");
							}

							if (!string.IsNullOrEmpty(strTimerID))
							{
								int intTimerID = 0;
								if (int.TryParse(strTimerID, out intTimerID))
								{
									objTimer.TimerID = intTimerID;
								}
								else
								{
									objError.Append("timer_idエラー[" + strTimerID + "]\r\n");
								}
							}
							else
							{
								objError.Append("timer_idが空です\r\n");
							}
							objTimer.Time = strTime;
							objTimer.SubContentID = strSubContentID;
							if (!string.IsNullOrEmpty(strTemplateID))
							{
								int intTemplateID = 0;
								if (int.TryParse(strTemplateID, out intTemplateID))
								{
									objTimer.TemplateID = intTemplateID;
								}
								else
								{
									objError.Append("template_idエラー[" + strTemplateID + "]\r\n");
								}
							}
							if (!string.IsNullOrEmpty(strRegistDate))
							{
								DateTime dtmRegistDate = CommonDefine.NullDate;
								if (DateTime.TryParse(strRegistDate, out dtmRegistDate))
								{
									objTimer.RegistDate = dtmRegistDate;
								}
								else
								{
									objError.Append("regist_dateエラー[" + strRegistDate + "]\r\n");
								}
							}
							if (!string.IsNullOrEmpty(strUpdateDate))
							{
								DateTime dtmUpdateDate = CommonDefine.NullDate;
								if (DateTime.TryParse(strUpdateDate, out dtmUpdateDate))
								{
									objTimer.UpdateDate = dtmUpdateDate;
								}
								else
								{
									objError.Append("update_dateエラー[" + strUpdateDate + "]\r\n");
								}
							}

							if (!string.IsNullOrEmpty(objError.ToString()))
							{
								objError.Append("ShopID[" + strShopID + "]TimerID[" + strTimerID + "]データをスキップします");
								Log.Output(Log.LogKindError, "データエラー", objError.ToString());
								continue;
							}

							// Any later rows in the reply are ignored; the earlier invalid rows
							// have already been logged and skipped.
							objReturn = objTimer;
							// This exits only the foreach. The success flag and break below then
							// end the retry loop.
							break;
						}
					}
					blnSuccess = true;
					break;
				}
			}

			if (!blnSuccess)
			{
				Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + strPost + "\r\nResponse:\r\n" + strResponse);
			}
			return objReturn;

		}
		/// <summary>
		/// Sends the whole timer as the new values, keyed by shop_id, content_id and timer_id
		/// together. Failure is only logged.
		/// </summary>
		public static void UpdateTimer(TimerEntity prmTimer)
		{
			bool blnSuccess = false;
			string strResponse = "";
			string strPost = "";
			for(int intRetry = 0; intRetry < 5; intRetry ++)
			{
				DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(TimerEntity));
				using (MemoryStream stream = new MemoryStream())
				{
					serializer.WriteObject(stream, prmTimer);
					strPost = Encoding.UTF8.GetString(stream.ToArray());
				}
				strPost = ConvertDateFormat(strPost);
				// With ShopID 7, ContentID "A1" and TimerID 2, the key becomes
				// {"shop_id":"7","content_id":"A1","timer_id":"2"}.
				strPost = "[{\"key\":{\"shop_id\":\"" + prmTimer.ShopID +
					          "\",\"content_id\":\"" + prmTimer.ContentID +
					          "\",\"timer_id\":\"" + prmTimer.TimerID +
					  "\"},\"json\":" + strPost + "}]";

				try
				{
					using (WebClient wc = GetWebClient())
					{
						wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

						strResponse = wc.UploadString("http://cp.shopapi.example/blapi/table:t_timer/mode:update/", "json=" + EncryptJsonString(strPost));
					}
				}
				catch (Exception ex)
				{
					strResponse = ex.ToString();
					continue;
				}
				if (strResponse == "0")
				{
					blnSuccess = true;
					break;
				}
			}

			if (!blnSuccess)
			{
				Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + strPost + "\r\nResponse:\r\n" + strResponse);
			}
		}

		/// <summary>
		/// Inserts a timer. Unlike InsertShopTheme, the payload has no key object, only the
		/// serialized entity under json.
		/// </summary>
		public static void InsertTimer(TimerEntity prmTimer)
		{
			bool blnSuccess = false;
			string strResponse = "";
			string strPost = "";
			for(int intRetry = 0; intRetry < 5; intRetry ++)
			{
				DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(TimerEntity));
				using (MemoryStream stream = new MemoryStream())
				{
					serializer.WriteObject(stream, prmTimer);
					strPost = Encoding.UTF8.GetString(stream.ToArray());
				}
				strPost = ConvertDateFormat(strPost);
				// For example, a serialized entity {...} is sent as [{"json":{...}}].
				strPost = "[{\"json\":" + strPost + "}]";

				try
				{
					using (WebClient wc = GetWebClient())
					{
						wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

						strResponse = wc.UploadString("http://cp.shopapi.example/blapi/table:t_timer/mode:insert/", "json=" + EncryptJsonString(strPost));
					}
				}
				catch (Exception ex)
				{
					strResponse = ex.ToString();
					continue;
				}
				// Success again requires the raw reply to be exactly "0". Otherwise the same
				// payload is posted again, up to five times.
				if (strResponse == "0")
				{
					blnSuccess = true;
					break;
				}
			}

			if (!blnSuccess)
			{
				Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + strPost + "\r\nResponse:\r\n" + strResponse);
			}
		}
		/// <summary>
		/// Sends only shop_id as the filter for the service's delete mode. It returns whether the
		/// reply was "0" within five attempts.
		/// </summary>
		public static bool DeleteTimer(long prmShopId)
		{
			bool blnSuccess = false;
			string strResponse = "";
			string strPost = "";
			for(int intRetry = 0; intRetry < 5; intRetry ++)
			{
				// For example, shop 7 gives [{"json":{"shop_id":"7"}}]. No content or timer ID is
				// included.
				strPost = "[{\"json\":{\"shop_id\":\"" + prmShopId + "\"}}]";
				WebClient wc = GetWebClient();
				wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
				try
				{
					strResponse = wc.UploadString("http://cp.shopapi.example/blapi/table:t_timer/mode:delete/", "json=" + EncryptJsonString(strPost));
				}
				catch (Exception ex)
				{
					strResponse = ex.ToString();
					continue;
				}
				finally
				{
					// Disposes this attempt's client even when the catch block has already moved
					// on to the next attempt.
					if (wc != null)
					{
						wc.Dispose();
						wc = null;
					}
				}
				if (strResponse == "0")
				{
					blnSuccess = true;
					break;
				}
			}

			if (!blnSuccess)
			{
				Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + strPost + "\r\nResponse:\r\n" + strResponse);
			}
			// false means either five exceptions or five replies other than "0". Both cases have
			// already been logged with the payload and the last reply.
			return blnSuccess;
		}
		#endregion
	}
}
