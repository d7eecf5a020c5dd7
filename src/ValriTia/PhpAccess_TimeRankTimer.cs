/*
 * Reads and writes rows of the t_timerank_timer table by posting JSON to a remote HTTP API through
 * PhpAccess helpers. Every method has the same shape: it builds a request, posts it with a fresh
 * WebClient from GetWebClient, and tries up to five times. A failed attempt is one that throws,
 * or, for reads, one that returns an empty or unparseable body. After the last failed attempt the
 * method writes one Log.Output error holding the last request and response. Read methods decrypt
 * the reply, check each row field by field, and skip and log bad rows. Write methods count only
 * the exact reply "0" as success.
 */
using System;
using System.Net;
using System.Text;
using ValriTia;
using System.IO;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;


namespace ValriTia
{
	public static partial class PhpAccess
	{
		// テーマランキングタイマーの取得
		public static List<TimeRankTimerEntity> FindTimeRankTimer()
		{
			// Success becomes true only once a reply has been parsed. It alone decides whether the
			// final failure log is written.
			bool Success = false;

			// 成否判定変数
			const int RETRY = 5;
			// Response keeps the last attempt's outcome, including exception text from the catch
			// blocks, so the failure log shows why the last attempt failed.
			string Response = "";
			// In this method Json is never assigned because the request carries no filter, so the
			// failure log always prints an empty json section.
			string Json = "";
			List<TimeRankTimerEntity> EntityList = new List<TimeRankTimerEntity>();

			// Five attempts at most. Each attempt builds and disposes its own WebClient, so no
			// headers or state carry over between attempts.
			for (int iRetryCount = 0; iRetryCount < RETRY; iRetryCount++)
			{
				// HTTP（Web）通信用オブジェクト
				WebClient wc = GetWebClient();

				// This posts only "json=" with no encrypted payload and no added Content-Type
				// header, then decrypts the reply. An exception from either the post or the
				// decrypt lands in the catch.
				try
				{
					// テーマランキングタイマーのエンティティを取得
					Response = wc.UploadString("http://cp.example/blapi/table:t_timerank_timer/mode:find/", "json=");

					// 戻り値をとり、デコード
					Response = DecryptJsonString(Response);
				}
				catch (Exception ex)
				{
					// 例外発生。
					Response = ex.ToString();
					// Because of continue, the next attempt starts, but the finally block still
					// disposes this attempt's client first.
					continue;
				}
				finally
				{
					// DisposeObj runs on both the success path and the exception path, so each
					// attempt releases its client.
					DisposeObj(wc);
				}

				// An empty decrypted reply sets neither Success nor an error. The loop simply
				// moves on, so five empty replies end in the failure log with an empty Response.
				if (Response != "")
				{
					// データ件数が0以上ならば、データ取得成功。
					// JSonデシリアライザ
					var ser = new JavaScriptSerializer();

					List<Dictionary<string, object>> deserializedResult;
					try
					{
						// The reply must be a JSON array of objects. Any other shape throws here,
						// the exception text replaces Response, and the attempt is retried.
						deserializedResult = ser.Deserialize<List<Dictionary<string, object>>>(Response);
					}
					catch (Exception ex)
					{
						Response = ex.ToString();
						continue;
					}

					// An empty array adds nothing to the list but still counts as success below.
					if (deserializedResult.Count > 0)
					{
						foreach (Dictionary<string, object> Row in deserializedResult)
						{
							// Every row must carry all seven keys, with string or null values.
							// These lookups and casts sit outside any try block.
							string sShopId = (string)Row["shop_id"];
							string sThemeId = (string)Row["theme_id"];
							string sThemeType = (string)Row["theme_type"];
							string sTimerId = (string)Row["timer_id"];
							string sTime = (string)Row["time"];
							string sRegistDate = (string)Row["regist_date"];
							string sUpdateDate = (string)Row["update_date"];

							// sbError gathers every problem in the row, so one log entry lists
							// them all. Any text in it means the row is dropped.
							StringBuilder sbError = new StringBuilder();
							TimeRankTimerEntity entity = new TimeRankTimerEntity();

							// shop_id
							if (!string.IsNullOrEmpty(sShopId))
							{
								long wShopId = 0L;
								// For example, "120" parses to 120L, while "12a" fails and adds
								// "shop_idエラー[12a]" to the error text.
								if (long.TryParse(sShopId, out wShopId))
									entity.ShopID = wShopId;
								else
									sbError.Append("shop_idエラー[" + sShopId + "]\r\n");
							}
							else
								sbError.Append("shop_idが空です\r\n");

							// theme_id
							if (!string.IsNullOrEmpty(sThemeId))
							{
								long wThemeId = 0L;
								if (long.TryParse(sThemeId, out wThemeId))
									entity.ThemeID = wThemeId;
								else
									sbError.Append("theme_idエラー[" + sThemeId + "]\r\n");
							}
							else
								sbError.Append("theme_idが空です\r\n");

							// theme_type
							if (!string.IsNullOrEmpty(sThemeType))
								entity.ThemeType = sThemeType;
							else
								sbError.Append("theme_typeが空です\r\n");

							// timer_id
							if (!string.IsNullOrEmpty(sTimerId))
							{
								// timer_id is parsed as Int32, so a value above 2147483647 fails
								// TryParse and rejects the row even though it is all digits.
								Int32 wTimerId = 0;
								if (Int32.TryParse(sTimerId, out wTimerId))
									entity.TimerID = wTimerId;
								else
									sbError.Append("timer_idエラー[" + sTimerId + "]\r\n");
							}
							else
								sbError.Append("timer_idが空です\r\n");

							// time
							entity.Time = sTime;

							// regist_date
							if (!string.IsNullOrEmpty(sRegistDate))
							{
								// regist_date and update_date are optional. Null or empty leaves
								// the entity's default and adds no error, and only unparseable
								// text rejects the row. DateTime.TryParse uses the current
								// culture.
								DateTime wRegistDate = CommonDefine.NullDate;
								if (DateTime.TryParse(sRegistDate, out wRegistDate))
									entity.RegistDate = wRegistDate;
								else
									sbError.Append("regist_dateエラー[" + sRegistDate + "]\r\n");
							}

							// update_date
							if (!string.IsNullOrEmpty(sUpdateDate))
							{
								DateTime wUpdateDate = CommonDefine.NullDate;
								if (DateTime.TryParse(sUpdateDate, out wUpdateDate))
									entity.UpdateDate = wUpdateDate;
								else
									sbError.Append("update_dateエラー[" + sUpdateDate + "]\r\n");
							}

							// One bad field drops the whole row. The log names its raw shop_id and
							// timer_id so the row can be found.
							if (!string.IsNullOrEmpty(sbError.ToString()))
							{
								sbError.Append("ShopID[" + sShopId + "]TimerID[" + sTimerId + "]データをスキップします");

								Log.Output(Log.LogKindError, "データエラー", sbError.ToString());
							}
							else
								EntityList.Add(entity);
						}
					}

					// ループ抜けて成功(データ件数は問わない)
					Success = true;

					// Success is set after the first reply that parses, whatever number of rows
					// survived validation.
					break;
				}
			}

			// This runs only after all five attempts threw or returned empty or unparseable
			// replies.
			if (!Success)
			{
				// 5回トライしてダメだったらエラー通知
				Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + Json + "\r\nResponse:\r\n" + Response);
			}

			// An empty list can mean either no matching rows or total failure; only the log tells
			// the two apart.
			return EntityList;
		}

		//店番によるタイマー対象の絞込み
		public static List<TimeRankTimerEntity> SelectTimeRankTimer(long prmShopId)
		{
			// Follows the same retry, parse and validate flow as FindTimeRankTimer, but filters by
			// shop on the server side.
			bool Success = false;

			// 成否判定変数
			const int RETRY = 5;
			string Response = "";
			string Json = "";
			List<TimeRankTimerEntity> EntityList = new List<TimeRankTimerEntity>();

			for (int iRetryCount = 0; iRetryCount < RETRY; iRetryCount++)
			{
				// HTTP（Web）通信用オブジェクト
				WebClient wc = GetWebClient();

				// ポストデータのヘッダを設定
				wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

				try
				{

					// For shop 15 this builds [{"json":{"shop_id":"15"}}]. The string is then
					// encrypted and posted as form data to the select mode.
					Json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";

					// 暗号化
					Response = wc.UploadString("http://cp.example/blapi/table:t_timerank_timer/mode:select/", "json=" + EncryptJsonString(Json));

					// 戻り値をとり、デコード
					Response = DecryptJsonString(Response);
				}
				catch (Exception ex)
				{
					// 例外発生。
					Response = ex.ToString();
					continue;
				}
				finally
				{
					DisposeObj(wc);
				}

				// As in FindTimeRankTimer, an empty reply just moves on to the next attempt.
				if (Response != "")
				{
					// データ件数が0以上ならば、データ取得成功。
					// JSonデシリアライザ
					var ser = new JavaScriptSerializer();

					List<Dictionary<string, object>> deserializedResult;
					try
					{
						// Any reply shape other than an array of objects throws and retries.
						deserializedResult = ser.Deserialize<List<Dictionary<string, object>>>(Response);
					}
					catch (Exception ex)
					{
						Response = ex.ToString();
						continue;
					}

					if (deserializedResult.Count > 0)
					{
						foreach (Dictionary<string, object> Row in deserializedResult)
						{
							// The same seven keys with string or null values are required for each
							// returned row.
							string sShopId = (string)Row["shop_id"];
							string sThemeId = (string)Row["theme_id"];
							string sThemeType = (string)Row["theme_type"];
							string sTimerId = (string)Row["timer_id"];
							string sTime = (string)Row["time"];
							string sRegistDate = (string)Row["regist_date"];
							string sUpdateDate = (string)Row["update_date"];

							StringBuilder sbError = new StringBuilder();
							TimeRankTimerEntity entity = new TimeRankTimerEntity();

							// shop_id
							if (!string.IsNullOrEmpty(sShopId))
							{
								long wShopId = 0L;
								if (long.TryParse(sShopId, out wShopId))
									entity.ShopID = wShopId;
								else
									sbError.Append("shop_idエラー[" + sShopId + "]\r\n");
							}
							else
								sbError.Append("shop_idが空です\r\n");

							// theme_id
							if (!string.IsNullOrEmpty(sThemeId))
							{
								long wThemeId = 0L;
								if (long.TryParse(sThemeId, out wThemeId))
									entity.ThemeID = wThemeId;
								else
									sbError.Append("theme_idエラー[" + sThemeId + "]\r\n");
							}
							else
								sbError.Append("theme_idが空です\r\n");

							// theme_type
							if (!string.IsNullOrEmpty(sThemeType))
								entity.ThemeType = sThemeType;
							else
								sbError.Append("theme_typeが空です\r\n");

							// timer_id
							if (!string.IsNullOrEmpty(sTimerId))
							{
								Int32 wTimerId = 0;
								if (Int32.TryParse(sTimerId, out wTimerId))
									entity.TimerID = wTimerId;
								else
									sbError.Append("timer_idエラー[" + sTimerId + "]\r\n");
							}
							else
								sbError.Append("timer_idが空です\r\n");

							// time
							entity.Time = sTime;

							// regist_date
							if (!string.IsNullOrEmpty(sRegistDate))
							{
								DateTime wRegistDate = CommonDefine.NullDate;
								if (DateTime.TryParse(sRegistDate, out wRegistDate))
									entity.RegistDate = wRegistDate;
								else
									sbError.Append("regist_dateエラー[" + sRegistDate + "]\r\n");
							}

							// update_date
							if (!string.IsNullOrEmpty(sUpdateDate))
							{
								DateTime wUpdateDate = CommonDefine.NullDate;
								if (DateTime.TryParse(sUpdateDate, out wUpdateDate))
									entity.UpdateDate = wUpdateDate;
								else
									sbError.Append("update_dateエラー[" + sUpdateDate + "]\r\n");
							}

							// A row with any field error is logged and skipped instead of being
							// added.
							if (!string.IsNullOrEmpty(sbError.ToString()))
							{
								sbError.Append("ShopID[" + sShopId + "]TimerID[" + sTimerId + "]データをスキップします");

								Log.Output(Log.LogKindError, "データエラー", sbError.ToString());
							}
							else
								EntityList.Add(entity);
						}
					}

					// ループ抜けて成功(データ件数は問わない)
					Success = true;

					// Even an empty result stops the retries here.
					break;
				}
			}

			if (!Success)
			{
				// 5回トライしてダメだったらエラー通知
				Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + Json + "\r\nResponse:\r\n" + Response);
			}

			// The returned list holds only rows that passed every field check.
			return EntityList;
		}

		//テーマタイマー店舗別条件検索
		public static List<TimeRankTimerEntity> SelectTimeRankTimer(long prmShopId, long prmThemeId, string prmThemeType)
		{
			// Adds theme_id and theme_type to the shop filter. Everything else matches the
			// single-argument overload.
			bool Success = false;

			// 成否判定変数
			const int RETRY = 5;
			string Response = "";
			string Json = "";
			List<TimeRankTimerEntity> EntityList = new List<TimeRankTimerEntity>();

			for (int iRetryCount = 0; iRetryCount < RETRY; iRetryCount++)
			{
				// HTTP（Web）通信用オブジェクト
				WebClient wc = GetWebClient();

				// ポストデータのヘッダを設定
				wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

				try
				{

					// For shop 15, theme 3 and type "A" this builds
					// [{"json":{"shop_id":"15","theme_id":"3","theme_type":"A"}}]. prmThemeType is
					// inserted as given.
					Json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\",\"theme_id\":\"" + prmThemeId.ToString()
							 + "\",\"theme_type\":\"" + prmThemeType + "\"}}]";

					// 暗号化
					Response = wc.UploadString("http://cp.example/blapi/table:t_timerank_timer/mode:select/", "json=" + EncryptJsonString(Json));

					// 戻り値をとり、デコード
					Response = DecryptJsonString(Response);
				}
				catch (Exception ex)
				{
					// 例外発生。
					Response = ex.ToString();
					continue;
				}
				finally
				{
					DisposeObj(wc);
				}

				// An empty reply causes a retry, not a success.
				if (Response != "")
				{
					// データ件数が0以上ならば、データ取得成功。
					// JSonデシリアライザ
					var ser = new JavaScriptSerializer();

					List<Dictionary<string, object>> deserializedResult;
					try
					{
						deserializedResult = ser.Deserialize<List<Dictionary<string, object>>>(Response);
					}
					catch (Exception ex)
					{
						Response = ex.ToString();
						continue;
					}

					// Rows that fail validation are logged; the rest are appended to EntityList.
					if (deserializedResult.Count > 0)
					{
						foreach (Dictionary<string, object> Row in deserializedResult)
						{
							string sShopId = (string)Row["shop_id"];
							string sThemeId = (string)Row["theme_id"];
							string sThemeType = (string)Row["theme_type"];
							string sTimerId = (string)Row["timer_id"];
							string sTime = (string)Row["time"];
							string sRegistDate = (string)Row["regist_date"];
							string sUpdateDate = (string)Row["update_date"];

							StringBuilder sbError = new StringBuilder();
							TimeRankTimerEntity entity = new TimeRankTimerEntity();

							// shop_id
							if (!string.IsNullOrEmpty(sShopId))
							{
								long wShopId = 0L;
								if (long.TryParse(sShopId, out wShopId))
									entity.ShopID = wShopId;
								else
									sbError.Append("shop_idエラー[" + sShopId + "]\r\n");
							}
							else
								sbError.Append("shop_idが空です\r\n");

							// theme_id
							if (!string.IsNullOrEmpty(sThemeId))
							{
								long wThemeId = 0L;
								if (long.TryParse(sThemeId, out wThemeId))
									entity.ThemeID = wThemeId;
								else
									sbError.Append("theme_idエラー[" + sThemeId + "]\r\n");
							}
							else
								sbError.Append("theme_idが空です\r\n");

							// theme_type
							if (!string.IsNullOrEmpty(sThemeType))
								entity.ThemeType = sThemeType;
							else
								sbError.Append("theme_typeが空です\r\n");

							// timer_id
							if (!string.IsNullOrEmpty(sTimerId))
							{
								Int32 wTimerId = 0;
								if (Int32.TryParse(sTimerId, out wTimerId))
									entity.TimerID = wTimerId;
								else
									sbError.Append("timer_idエラー[" + sTimerId + "]\r\n");
							}
							else
								sbError.Append("timer_idが空です\r\n");

							// time
							entity.Time = sTime;

							// regist_date
							if (!string.IsNullOrEmpty(sRegistDate))
							{
								DateTime wRegistDate = CommonDefine.NullDate;
								if (DateTime.TryParse(sRegistDate, out wRegistDate))
									entity.RegistDate = wRegistDate;
								else
									sbError.Append("regist_dateエラー[" + sRegistDate + "]\r\n");
							}

							// update_date
							if (!string.IsNullOrEmpty(sUpdateDate))
							{
								DateTime wUpdateDate = CommonDefine.NullDate;
								if (DateTime.TryParse(sUpdateDate, out wUpdateDate))
									entity.UpdateDate = wUpdateDate;
								else
									sbError.Append("update_dateエラー[" + sUpdateDate + "]\r\n");
							}

							if (!string.IsNullOrEmpty(sbError.ToString()))
							{
								sbError.Append("ShopID[" + sShopId + "]TimerID[" + sTimerId + "]データをスキップします");

								Log.Output(Log.LogKindError, "データエラー", sbError.ToString());
							}
							else
								EntityList.Add(entity);
						}
					}

					// ループ抜けて成功(データ件数は問わない)
					Success = true;

					// One parsed reply ends the loop.
					break;
				}
			}

			if (!Success)
			{
				// 5回トライしてダメだったらエラー通知
				Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + Json + "\r\nResponse:\r\n" + Response);
			}

			return EntityList;
		}

		//テーマタイマー店舗別条件検索
		public static TimeRankTimerEntity SelectTimeRankTimer(long prmShopId, long prmThemeId, string prmThemeType, int prmTimerId)
		{
			// Returns one entity instead of a list. Success drives only the failure log, because
			// the caller cannot see it.
			bool Success = false;

			// 成否判定変数
			const int RETRY = 5;
			string Response = "";
			string Json = "";
			// The entity starts as a blank default object, so a failed lookup or no valid row
			// returns this object, never null.
			TimeRankTimerEntity Entity = new TimeRankTimerEntity();

			for (int iRetryCount = 0; iRetryCount < RETRY; iRetryCount++)
			{
				// HTTP（Web）通信用オブジェクト
				WebClient wc = GetWebClient();

				// ポストデータのヘッダを設定
				wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

				try
				{

					// For shop 15, theme 3, type "A" and timer 2 this builds
					// [{"json":{"shop_id":"15","theme_id":"3","theme_type":"A","timer_id":"2"}}].
					Json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\",\"theme_id\":\"" + prmThemeId.ToString()
							 + "\",\"theme_type\":\"" + prmThemeType + "\""
							 + ",\"timer_id\":\"" + prmTimerId.ToString() + "\"}}]";

					// 暗号化
					Response = wc.UploadString("http://cp.example/blapi/table:t_timerank_timer/mode:select/", "json=" + EncryptJsonString(Json));

					// 戻り値をとり、デコード
					Response = DecryptJsonString(Response);
				}
				catch (Exception ex)
				{
					// 例外発生。
					Response = ex.ToString();
					continue;
				}
				finally
				{
					DisposeObj(wc);
				}

				if (Response != "")
				{
					// データ件数が0以上ならば、データ取得成功。
					// JSonデシリアライザ
					var ser = new JavaScriptSerializer();

					List<Dictionary<string, object>> deserializedResult;
					try
					{
						deserializedResult = ser.Deserialize<List<Dictionary<string, object>>>(Response);
					}
					catch (Exception ex)
					{
						Response = ex.ToString();
						continue;
					}

					// If the array is empty, the blank Entity stays in place and is still returned
					// as a success.
					if (deserializedResult.Count > 0)
					{
						foreach (Dictionary<string, object> Row in deserializedResult)
						{
							string sShopId = (string)Row["shop_id"];
							string sThemeId = (string)Row["theme_id"];
							string sThemeType = (string)Row["theme_type"];
							string sTimerId = (string)Row["timer_id"];
							string sTime = (string)Row["time"];
							string sRegistDate = (string)Row["regist_date"];
							string sUpdateDate = (string)Row["update_date"];

							StringBuilder sbError = new StringBuilder();
							TimeRankTimerEntity entity = new TimeRankTimerEntity();

							// shop_id
							if (!string.IsNullOrEmpty(sShopId))
							{
								long wShopId = 0L;
								if (long.TryParse(sShopId, out wShopId))
									entity.ShopID = wShopId;
								else
									sbError.Append("shop_idエラー[" + sShopId + "]\r\n");
							}
							else
								sbError.Append("shop_idが空です\r\n");

							// theme_id
							if (!string.IsNullOrEmpty(sThemeId))
							{
								long wThemeId = 0L;
								if (long.TryParse(sThemeId, out wThemeId))
									entity.ThemeID = wThemeId;
								else
									sbError.Append("theme_idエラー[" + sThemeId + "]\r\n");
							}
							else
								sbError.Append("theme_idが空です\r\n");

							// theme_type
							if (!string.IsNullOrEmpty(sThemeType))
								entity.ThemeType = sThemeType;
							else
								sbError.Append("theme_typeが空です\r\n");

							// timer_id
							if (!string.IsNullOrEmpty(sTimerId))
							{
								Int32 wTimerId = 0;
								if (Int32.TryParse(sTimerId, out wTimerId))
									entity.TimerID = wTimerId;
								else
									sbError.Append("timer_idエラー[" + sTimerId + "]\r\n");
							}
							else
								sbError.Append("timer_idが空です\r\n");

							// time
							entity.Time = sTime;

							// regist_date
							if (!string.IsNullOrEmpty(sRegistDate))
							{
								DateTime wRegistDate = CommonDefine.NullDate;
								if (DateTime.TryParse(sRegistDate, out wRegistDate))
									entity.RegistDate = wRegistDate;
								else
									sbError.Append("regist_dateエラー[" + sRegistDate + "]\r\n");
							}

							// update_date
							if (!string.IsNullOrEmpty(sUpdateDate))
							{
								DateTime wUpdateDate = CommonDefine.NullDate;
								if (DateTime.TryParse(sUpdateDate, out wUpdateDate))
									entity.UpdateDate = wUpdateDate;
								else
									sbError.Append("update_dateエラー[" + sUpdateDate + "]\r\n");
							}

							if (!string.IsNullOrEmpty(sbError.ToString()))
							{
								sbError.Append("ShopID[" + sShopId + "]TimerID[" + sTimerId + "]データをスキップします");

								Log.Output(Log.LogKindError, "データエラー", sbError.ToString());
							}
							else
							{
								// The first row that passes every check wins. This break leaves
								// only the foreach; the outer break below then ends the retries.
								Entity = entity;
								break;
							}
						}
					}

					// ループ抜けて成功(データ件数は問わない)
					Success = true;

					break;
				}
			}

			if (!Success)
			{
				// 5回トライしてダメだったらエラー通知
				Log.Output(Log.LogKindError, "取得失敗", "json:\r\n" + Json + "\r\nResponse:\r\n" + Response);
			}

			// Callers cannot tell a found row from the blank default except by its field values.
			return Entity;
		}

		// 更新
		public static void UpdateTimeRankTimer(TimeRankTimerEntity prmTimeRankTimer)
		{
			// Success becomes true only when the server replies with exactly "0".
			bool Success = false;

			// 成否判定変数
			const int RETRY = 5;
			string Response = "";
			string Json = "";

			for (int iRetryCount = 0; iRetryCount < RETRY; iRetryCount++)
			{

				// The entity is serialized again on every attempt. The result is the same each
				// time, since prmTimeRankTimer is not changed here.
				var ser = new DataContractJsonSerializer(typeof(TimeRankTimerEntity));

				using (var ms = new MemoryStream())
				{
					ser.WriteObject(ms, prmTimeRankTimer);
					// DataContractJsonSerializer writes UTF-8 bytes, so they are decoded as UTF-8
					// to get the JSON text.
					Json = Encoding.UTF8.GetString(ms.ToArray());
				}

				// The serialized text passes through ConvertDateFormat before it is wrapped and
				// sent.
				Json = ConvertDateFormat(Json);

				// The key object picks the row to update from the entity's own ShopID, ThemeID,
				// ThemeType and TimerID, and json carries the whole entity. For example:
				// [{"key":{"shop_id":"15","theme_id":"3","theme_type":"A","timer_id":"2"},"json":{...}}].
				Json = "[{\"key\":{\"shop_id\":\"" + prmTimeRankTimer.ShopID + "\",\"theme_id\":\"" + prmTimeRankTimer.ThemeID
					 + "\",\"theme_type\":\"" + prmTimeRankTimer.ThemeType + "\""
					 + ",\"timer_id\":\"" + prmTimeRankTimer.TimerID + "\"},\"json\":" + Json + "}]";

				// HTTP（Web）通信用オブジェクト
				WebClient wc = GetWebClient();

				// ポストデータのヘッダを設定
				wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

				// Http_access通信
				try
				{
					// 暗号化
					Response = wc.UploadString("http://cp.example/blapi/table:t_timerank_timer/mode:update/", "json=" + EncryptJsonString(Json));
				}
				catch (Exception ex)
				{
					// 例外発生。
					Response = ex.ToString();
					// After an exception the next attempt rebuilds the JSON and a new client.
					continue;
				}
				finally
				{
					DisposeObj(wc);
				}

				// The reply is not decrypted here, unlike in the read methods. Any text other than
				// "0", including an empty reply, leads to another attempt.
				if (Response == "0")
				{
					Success = true;

					break;
				}
			}

			// Failure is only logged and nothing is returned, so callers cannot react to a failed
			// update.
			if (!Success)
			{
				// 5回トライしてダメだったらエラー通知
				Log.Output(Log.LogKindError, "更新失敗", "json:\r\n" + Json + "\r\nResponse:\r\n" + Response);
			}
		}

		// 挿入
		public static void InsertTimeRankTimer(TimeRankTimerEntity prmTimeRankTimer)
		{
			// Follows the same flow as UpdateTimeRankTimer but sends no key object.
			bool Success = false;

			// 成否判定変数
			const int RETRY = 5;
			string Response = "";
			string Json = "";

			for (int iRetryCount = 0; iRetryCount < RETRY; iRetryCount++)
			{

				var ser = new DataContractJsonSerializer(typeof(TimeRankTimerEntity));
				using (var ms = new MemoryStream())
				{
					ser.WriteObject(ms, prmTimeRankTimer);
					Json = Encoding.UTF8.GetString(ms.ToArray());
				}

				Json = ConvertDateFormat(Json);

				// The insert body is just the serialized entity: [{"json":{...}}].
				Json = "[{\"json\":" + Json + "}]";

				// HTTP（Web）通信用オブジェクト
				WebClient wc = GetWebClient();

				// ポストデータのヘッダを設定
				wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

				// Http_access通信
				try
				{
					// 暗号化
					Response = wc.UploadString("http://cp.example/blapi/table:t_timerank_timer/mode:insert/", "json=" + EncryptJsonString(Json));
				}
				catch (Exception ex)
				{
					// 例外発生。
					Response = ex.ToString();
					continue;
				}
				finally
				{
					DisposeObj(wc);
				}

				// Only the exact reply "0" counts as success; anything else retries.
				if (Response == "0")
				{
					Success = true;

					break;
				}
			}

			// After five failed attempts the last request and reply go to the error log.
			if (!Success)
			{
				// 5回トライしてダメだったらエラー通知
				Log.Output(Log.LogKindError, "挿入失敗", "json:\r\n" + Json + "\r\nResponse:\r\n" + Response);
			}
		}

		// 張り替え時用削除(Shop_idからの検索)
		public static bool DeleteTimeRankTimer(long prmShopId)
		{
			// Unlike the other write methods, this one returns Success, so callers can act on a
			// failed delete.
			bool Success = false;

			// 成否判定変数
			const int RETRY = 5;
			string Response = "";
			string Json = "";

			for (int iRetryCount = 0; iRetryCount < RETRY; iRetryCount++)
			{
				// For shop 15 this builds [{"json":{"shop_id":"15"}}], which asks delete mode to
				// remove rows by shop alone.
				Json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\"}}]";

				// HTTP（Web）通信用オブジェクト
				WebClient wc = GetWebClient();

				// ポストデータのヘッダを設定
				wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

				// Http_access通信
				try
				{
					// 暗号化
					Response = wc.UploadString("http://cp.example/blapi/table:t_timerank_timer/mode:delete/", "json=" + EncryptJsonString(Json));
				}
				catch (Exception ex)
				{
					// 例外発生。
					Response = ex.ToString();
					continue;
				}
				finally
				{
					DisposeObj(wc);
				}

				// A reply of "0" is the only success signal.
				if (Response == "0")
				{
					Success = true;

					break;
				}
			}

			if (!Success)
			{
				// 5回トライしてダメだったらエラー通知
				Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + Json + "\r\nResponse:\r\n" + Response);
			}
			// True only if some attempt got exactly "0".
			return Success;
		}

		// 張り替え時用削除(Shop_id・Theme_idからの検索)
		public static void DeleteTimeRankTimer(long prmShopId, long prmThemeId)
		{
			// Narrows the delete to one shop and theme. It returns nothing, so failure shows only
			// in the log.
			bool Success = false;

			// 成否判定変数
			const int RETRY = 5;
			string Response = "";
			string Json = "";

			for (int iRetryCount = 0; iRetryCount < RETRY; iRetryCount++)
			{
				// For shop 15 and theme 3 this builds [{"json":{"shop_id":"15","theme_id":"3"}}].
				Json = "[{\"json\":{\"shop_id\":\"" + prmShopId.ToString() + "\",\"theme_id\":\"" + prmThemeId.ToString() + "\"}}]";

				// HTTP（Web）通信用オブジェクト
				WebClient wc = GetWebClient();

				// ポストデータのヘッダを設定
				wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

				// Http_access通信
				try
				{
					// 暗号化
					Response = wc.UploadString("http://cp.example/blapi/table:t_timerank_timer/mode:delete/", "json=" + EncryptJsonString(Json));
				}
				catch (Exception ex)
				{
					// 例外発生。
					Response = ex.ToString();
					continue;
				}
				finally
				{
					DisposeObj(wc);
				}

				// As in the other writes, only the exact reply "0" ends the retries.
				if (Response == "0")
				{
					Success = true;

					break;
				}
			}

			// Logged under the same title as the shop-only delete, so the json section is what
			// tells the two apart.
			if (!Success)
			{
				// 5回トライしてダメだったらエラー通知
				Log.Output(Log.LogKindError, "削除失敗", "json:\r\n" + Json + "\r\nResponse:\r\n" + Response);
			}
		}

	}
}
