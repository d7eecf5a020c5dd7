using System;

namespace DortaVio
{
	/// <summary>
	/// チェッククラス
	/// </summary>
	public static class Check
	{
		/// <summary>
		/// 有効な契約者IDかチェック
		/// </summary>
		/// <param name="prmBelmeniaId">BenleeID</param>
		/// <param name="prmPassword">BenleePASS</param>
		/// <returns>有効ならtrue</returns>
		public static bool IsValidId(string prmBelmeniaId, string prmPassword)
		{
			// A null or empty ID or password is never valid, so neither StartsWith call below can
			// be reached with null.
			if (string.IsNullOrEmpty(prmBelmeniaId) || string.IsNullOrEmpty(prmPassword))
			{
				return false;
			}

			//削除済み(!)・削除前(@)の印が付いたパスワードは無効
			if (prmPassword.StartsWith("!") || prmPassword.StartsWith("@"))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 代理店IDかチェック
		/// </summary>
		/// <param name="prmBelmeniaId">BenleeID</param>
		/// <returns>代理店IDならtrue</returns>
		public static bool IsDairitenId(string prmBelmeniaId)
		{
			return !string.IsNullOrEmpty(prmBelmeniaId) && prmBelmeniaId.StartsWith(Define.DairitenIdPrefix);
		}

		/// <summary>
		/// 検索文字列を含むかチェック（大文字小文字を区別しない）
		/// </summary>
		/// <param name="prmValue">値</param>
		/// <param name="prmSearchText">検索文字列</param>
		/// <returns>含むならtrue</returns>
		public static bool IsMatch(string prmValue, string prmSearchText)
		{
			if (string.IsNullOrEmpty(prmSearchText))
			{
				return false;
			}

			// Empty search text returns false, although IndexOf would report a match at 0.
			// prmValue must not be null. The comparison follows the current culture, not ordinal
			// rules.
			return prmValue.IndexOf(prmSearchText, StringComparison.CurrentCultureIgnoreCase) != -1;
		}
	}
}
