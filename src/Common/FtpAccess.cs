using System;
using System.Net;

namespace DortaVio
{
	/// <summary>
	/// FTPアクセスクラス
	/// </summary>
	public static class FtpAccess
	{
		/// <summary>本ツールの更新ファイルを置くFTPフォルダ</summary>
		public static string FtpAppCustomerSearchPath = Properties.Settings.Default.FtpAppCustomerSearchPath;

		/// <summary>
		/// FTPからファイルをダウンロード（失敗時は例外）
		/// </summary>
		/// <param name="prmDestPath">保存先パス</param>
		/// <param name="prmSourcePath">FTP上のパス</param>
		public static void DownloadFileFromFtp(string prmDestPath, string prmSourcePath)
		{
			using (WebClient wc = new WebClient())
			{
				// WebClient takes the source first and the destination second, the reverse of this
				// method's parameters. A failed transfer throws instead of returning a status.
				wc.DownloadFile(prmSourcePath, prmDestPath);
			}
		}
	}
}
