using System;
using System.IO;
using System.Reflection;

namespace DortaVio
{
	/// <summary>
	/// 定数定義クラス
	/// </summary>
	public static class Define
	{
		/// <summary>実行ファイルのフルパス</summary>
		public static string ApplicationFileName = Assembly.GetExecutingAssembly().Location;

		/// <summary>データ保存フォルダ</summary>
		public static string DataDirPath = Path.Combine(Path.GetDirectoryName(ApplicationFileName), "Data");

		/// <summary>起動時に作成するフォルダ一覧</summary>
		public static string[] DirList = { DataDirPath };

		/// <summary>BENLEE管理画面URL</summary>
		public static string CpUrl = Properties.Settings.Default.CpUrl;

		/// <summary>代理店IDの接頭辞</summary>
		public static string DairitenIdPrefix = "dairiten";

		/// <summary>バージョンアップスケジュールファイル名</summary>
		public static string UpScheduleFileName = "UpSchedule.xml";

		/// <summary>バージョンアップスケジュールファイル保存先</summary>
		public static string UpScheduleSavePath = Path.Combine(DataDirPath, UpScheduleFileName);
	}
}
