/*
 * Shows a read-only grid that joins shop records with contract-holder records fetched through
 * PhpAccess, and lets the user search it and open login pages with the current row's ID and
 * password. On load the form creates missing directories, downloads an update schedule over FTP
 * and may replace and restart its own executable before it builds the grid. GetDataFromDB fills
 * shopListDt, the grid's data source, and is rerun by the refresh button. The search methods and
 * the jump buttons then read grid cells by column index or column name, so both depend on the
 * column order set up in FrmMain_Load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ValriTia;

namespace DortaVio
{
	/// <summary>
	/// メインフォームクラス
	/// </summary>
	public class FrmMain : Form
	{
		//フィールド
		DataTable shopListDt = new DataTable();				//表示用店舗マスタ
		/// <summary>
		/// Contract-holder rows used as the lookup side of the join in GetDataFromDB; the table is
		/// rebuilt from scratch on every refresh.
		/// </summary>
		DataTable customerListDt = new DataTable();			//表示用契約者マスタ
		/// <summary>
		/// Row index where the next SearchShop scan starts. It moves past each hit, and is reset to
		/// 0 by any key other than Enter in the search box and after a scan reaches the end without
		/// a match.
		/// </summary>
		int shopSearchIndex = 0;							//検索用index

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FrmMain()
		{
			// Creates the controls and attaches FrmMain_Load, which configures DgvShopList by
			// index, so the controls must exist before Load runs.
			InitializeComponent();
		}

		/// <summary>
		/// フォームロード時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FrmMain_Load(object sender, EventArgs e)
		{
			//フォルダのチェック
			foreach (string eachDic in Define.DirList)
			{
				// Only the directories that are missing are created; existing ones and their
				// contents are left as they are.
				if (!Directory.Exists(eachDic))
				{
					Directory.CreateDirectory(eachDic);
				}
			}

			//バージョン表示
			LblVersion.Text = this.GetFileVersion();

			//バージョンアップスケジュールファイルのダウンロード
			this.DownloadUpScheduleFile();

			//バージョンアップ処理
			this.VersionUp(DateTime.Now);

			//表示用テーブル作成
			shopListDt = new DataTable();
			// The order of these Columns.Add calls must match the argument order of every
			// shopListDt.Rows.Add in GetDataFromDB and the numeric column indexes used below and
			// in SearchShop; inserting a column here shifts all of them.
			shopListDt.Columns.Add("No", System.Type.GetType("System.Int64"));
			shopListDt.Columns.Add("Name", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("LoginId", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("LoginPass", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("LoginIdTabelog", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("LoginPassTabelog", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("LoginIdHotpepper", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("LoginPassHotpepper", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("LoginIdHitosara", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("LoginPassHitosara", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("CustomerName", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("ShopNum", System.Type.GetType("System.Int32"));
			shopListDt.Columns.Add("BelmeniaId", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("BelmeniaPass", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("CustomerTantouName", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("CustomerAddress", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("CustomerTel", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("CustomerMail", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("EigyoTantouName", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("DairitenName", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("DounyuDate", System.Type.GetType("System.DateTime"));
			shopListDt.Columns.Add("KakuninDate", System.Type.GetType("System.DateTime"));
			shopListDt.Columns.Add("OtameshiEndDate", System.Type.GetType("System.DateTime"));
			shopListDt.Columns.Add("KakinDate", System.Type.GetType("System.DateTime"));
			shopListDt.Columns.Add("TouketsuDate", System.Type.GetType("System.DateTime"));
			shopListDt.Columns.Add("OchiDate", System.Type.GetType("System.DateTime"));
			shopListDt.Columns.Add("DeleteDate", System.Type.GetType("System.DateTime"));
			shopListDt.Columns.Add("OchiTantouName", System.Type.GetType("System.String"));
			shopListDt.Columns.Add("DeleteTantouName", System.Type.GetType("System.String"));

			// The grid generates one column per DataColumn, with the same names, so Columns[0] to
			// Columns[28] follow the Add order above and Cells["BelmeniaId"] and similar lookups
			// resolve by these names.
			DgvShopList.DataSource = this.shopListDt;
			DgvShopList.RowHeadersVisible = false;			//行ヘッダを非表示
			DgvShopList.ColumnHeadersVisible = true;		//列ヘッダを表示
			// Widths and headers are set by index, so each index here must stay in line with the
			// Add order.
			DgvShopList.Columns[0].Width = 30;
			DgvShopList.Columns[0].HeaderText = "No";
			DgvShopList.Columns[1].Width = 150;
			DgvShopList.Columns[1].HeaderText = "店舗名";
			DgvShopList.Columns[2].Width = 100;
			DgvShopList.Columns[2].HeaderText = "ぐるなびID";
			DgvShopList.Columns[3].Width = 100;
			DgvShopList.Columns[3].HeaderText = "ぐるなびPASS";
			DgvShopList.Columns[4].Width = 100;
			DgvShopList.Columns[4].HeaderText = "食べログID";
			DgvShopList.Columns[5].Width = 100;
			DgvShopList.Columns[5].HeaderText = "食べログPASS";
			DgvShopList.Columns[6].Width = 100;
			DgvShopList.Columns[6].HeaderText = "HotPepperID";
			DgvShopList.Columns[7].Width = 100;
			DgvShopList.Columns[7].HeaderText = "HotPepperPASS";
			DgvShopList.Columns[8].Width = 100;
			DgvShopList.Columns[8].HeaderText = "ヒトサラID";
			DgvShopList.Columns[9].Width = 100;
			DgvShopList.Columns[9].HeaderText = "ヒトサラPASS";
			DgvShopList.Columns[10].Width = 145;
			DgvShopList.Columns[10].HeaderText = "契約者名";
			DgvShopList.Columns[11].Width = 50;
			DgvShopList.Columns[11].HeaderText = "店舗数";
			DgvShopList.Columns[12].Width = 100;
			DgvShopList.Columns[12].HeaderText = "BelmeniaID";
			DgvShopList.Columns[13].Width = 100;
			DgvShopList.Columns[13].HeaderText = "BelmeniaPASS";
			DgvShopList.Columns[14].Width = 100;
			DgvShopList.Columns[14].HeaderText = "契約者担当";
			// Columns 14 to 28 are hidden but stay in the table, so their values can still be read
			// by name from a row.
			DgvShopList.Columns[14].Visible = false;
			DgvShopList.Columns[15].Width = 100;
			DgvShopList.Columns[15].HeaderText = "住所";
			DgvShopList.Columns[15].Visible = false;
			DgvShopList.Columns[16].Width = 100;
			DgvShopList.Columns[16].HeaderText = "Tel";
			DgvShopList.Columns[16].Visible = false;
			DgvShopList.Columns[17].Width = 100;
			DgvShopList.Columns[17].HeaderText = "Mail";
			DgvShopList.Columns[17].Visible = false;
			DgvShopList.Columns[18].Width = 100;
			DgvShopList.Columns[18].HeaderText = "担当";
			DgvShopList.Columns[18].Visible = false;
			DgvShopList.Columns[19].Width = 100;
			DgvShopList.Columns[19].HeaderText = "代理店";
			DgvShopList.Columns[19].Visible = false;
			DgvShopList.Columns[20].Width = 100;
			DgvShopList.Columns[20].HeaderText = "導入日";
			DgvShopList.Columns[20].Visible = false;
			DgvShopList.Columns[21].Width = 100;
			DgvShopList.Columns[21].HeaderText = "確認日";
			DgvShopList.Columns[21].Visible = false;
			DgvShopList.Columns[22].Width = 100;
			DgvShopList.Columns[22].HeaderText = "お試し終了日";
			DgvShopList.Columns[22].Visible = false;
			DgvShopList.Columns[23].Width = 100;
			DgvShopList.Columns[23].HeaderText = "課金日";
			DgvShopList.Columns[23].Visible = false;
			DgvShopList.Columns[24].Width = 100;
			DgvShopList.Columns[24].HeaderText = "凍結日";
			DgvShopList.Columns[24].Visible = false;
			DgvShopList.Columns[25].Width = 100;
			DgvShopList.Columns[25].HeaderText = "オチ日";
			DgvShopList.Columns[25].Visible = false;
			DgvShopList.Columns[26].Width = 100;
			DgvShopList.Columns[26].HeaderText = "削除日";
			DgvShopList.Columns[26].Visible = false;
			DgvShopList.Columns[27].Width = 100;
			DgvShopList.Columns[27].HeaderText = "オチ日確認者";
			DgvShopList.Columns[27].Visible = false;
			DgvShopList.Columns[28].Width = 100;
			DgvShopList.Columns[28].HeaderText = "削除実施者";
			DgvShopList.Columns[28].Visible = false;
			

			//DBから顧客情報一覧取得
			this.GetDataFromDB();
		}

		/// <summary>
		/// DBから顧客情報一覧取得
		/// </summary>
		private void GetDataFromDB()
		{
			//以前の情報をクリア
			this.shopListDt.Clear();

			//契約者マスタからBenleeIDのListを作成
			List<string> ignoreBelmeniaIdList = new List<string>();

			//PHP経由でデータ取得
			List<ShopMasterEntity> shopEntityList = PhpAccess.FindShopMaster();
			// Both lists are fetched in full before any table is built; the counts shown later are
			// based on their Count values.
			List<CustomerMasterEntity> customerEntityList = PhpAccess.FindCustomerMaster();

			//契約者マスタ専用DataTable生成
			this.customerListDt = new DataTable();
			// Column names match those in shopListDt so the join loop can copy values across by
			// name.
			this.customerListDt.Columns.Add("CustomerName", System.Type.GetType("System.String"));
			this.customerListDt.Columns.Add("BelmeniaId", System.Type.GetType("System.String"));
			this.customerListDt.Columns.Add("BelmeniaPass", System.Type.GetType("System.String"));
			this.customerListDt.Columns.Add("ShopNum", System.Type.GetType("System.Int32"));
			this.customerListDt.Columns.Add("CustomerTantouName", System.Type.GetType("System.String"));
			this.customerListDt.Columns.Add("CustomerAddress", System.Type.GetType("System.String"));
			this.customerListDt.Columns.Add("CustomerTel", System.Type.GetType("System.String"));
			this.customerListDt.Columns.Add("CustomerMail", System.Type.GetType("System.String"));
			this.customerListDt.Columns.Add("EigyoTantouName", System.Type.GetType("System.String"));
			this.customerListDt.Columns.Add("DairitenName", System.Type.GetType("System.String"));
			this.customerListDt.Columns.Add("DounyuDate", System.Type.GetType("System.DateTime"));
			this.customerListDt.Columns.Add("KakuninDate", System.Type.GetType("System.DateTime"));
			this.customerListDt.Columns.Add("OtameshiEndDate", System.Type.GetType("System.DateTime"));
			this.customerListDt.Columns.Add("KakinDate", System.Type.GetType("System.DateTime"));
			this.customerListDt.Columns.Add("TouketsuDate", System.Type.GetType("System.DateTime"));
			this.customerListDt.Columns.Add("OchiDate", System.Type.GetType("System.DateTime"));
			this.customerListDt.Columns.Add("DeleteDate", System.Type.GetType("System.DateTime"));
			this.customerListDt.Columns.Add("OchiTantouName", System.Type.GetType("System.String"));
			this.customerListDt.Columns.Add("DeleteTantouName", System.Type.GetType("System.String"));
			
			//有効な契約者数をカウントしつつ契約者マスタをテーブル化
			int validCustomerNum = 0;
			// Every customer entity becomes one row; a customer counts as valid only when
			// Check.IsValidId accepts its ID and password pair.
			foreach (var customer in customerEntityList)
			{
				//有効な契約者ならカウント
				if (Check.IsValidId(customer.BelmeniaID, customer.BelmeniaPassword))
				{
					validCustomerNum++;
				}

				// Argument order must follow the customerListDt column order above; null entity
				// values are stored as DBNull.
				this.customerListDt.Rows.Add(
					customer.CustomerName,
					customer.BelmeniaID,
					customer.BelmeniaPassword,
					customer.ShopNum,
					customer.CustomerTantouName,
					customer.CustomerAddress,
					customer.CustomerTel,
					customer.CustomerMail,
					customer.EigyoTantouName,
					customer.DairitenName,
					customer.DounyuDate,
					customer.KakuninDate,
					customer.OtameshiEndDate,
					customer.KakinDate,
					customer.TouketsuDate,
					customer.OchiDate,
					customer.DeleteDate,
					customer.OchiTantouName,
					customer.DeleteTantouName);
			}

			//店舗マスタに項目を足して１つのテーブルにする
			int validShopNum = 0;
			// Inner join of shops to contract holders on BelmeniaId. A shop with no matching
			// contract holder adds no row, and a shop matched by two holder rows adds two rows.
			// Example: 10 shops, 7 joined to valid holders, 1 to an invalid holder and 2 unmatched
			// give 7 valid and 3 invalid.
			foreach (var data in shopEntityList)
			{
				//契約者マスタから契約者情報を抽出
				DataRow[] selectedCustomerRowArray = customerListDt.Select("BelmeniaId = '" + (data.BelmeniaID ?? "").Replace("'", "''") + "'");

				//契約者情報の数だけ行作成
				foreach (DataRow selectedCustomerRow in selectedCustomerRowArray)
				{
					//有効な店舗主なら、カウント
					if (Check.IsValidId(selectedCustomerRow["BelmeniaId"].ToString(), selectedCustomerRow["BelmeniaPass"].ToString()))
					{
						// Counts joined rows, not distinct shops, so a shop joined twice to valid
						// holders adds 2.
						validShopNum++;
					}

					// Values follow the shopListDt column order; ShopNum is unboxed with (int), so
					// the holder row must hold an Int32 there.
					this.shopListDt.Rows.Add(
						data.ShopID,
						data.ShopName,
						data.LoginID,
						data.LoginPassword,
						data.LoginIDTabelog,
						data.LoginPasswordTabelog,
						data.LoginIDHotpepper,
						data.LoginPasswordHotpepper,
						data.LoginIDHitosara,
						data.LoginPasswordHitosara,
						selectedCustomerRow["CustomerName"].ToString(),
						(int)selectedCustomerRow["ShopNum"],
						selectedCustomerRow["BelmeniaId"].ToString(),
						selectedCustomerRow["BelmeniaPass"].ToString(),
						selectedCustomerRow["CustomerTantouName"].ToString(),
						selectedCustomerRow["CustomerAddress"].ToString(),
						selectedCustomerRow["CustomerTel"].ToString(),
						selectedCustomerRow["CustomerMail"].ToString(),
						selectedCustomerRow["EigyoTantouName"].ToString(),
						selectedCustomerRow["DairitenName"].ToString(),
						selectedCustomerRow["DounyuDate"],
						selectedCustomerRow["KakuninDate"],
						selectedCustomerRow["OtameshiEndDate"],
						selectedCustomerRow["KakinDate"],
						selectedCustomerRow["TouketsuDate"],
						selectedCustomerRow["OchiDate"],
						selectedCustomerRow["DeleteDate"],
						selectedCustomerRow["OchiTantouName"].ToString(),
						selectedCustomerRow["DeleteTantouName"].ToString());

					//ignore用BenleeId一覧に入っていなければ追加する
					if (!ignoreBelmeniaIdList.Contains(selectedCustomerRow["BelmeniaId"].ToString()))
					{
						// Records each holder ID that was joined to at least one shop, so the next
						// loop adds only holders that have no shop.
						ignoreBelmeniaIdList.Add(selectedCustomerRow["BelmeniaId"].ToString());
					}
				}
			}

			//契約者情報で足りなかった分をテーブル化
			foreach (var data in customerEntityList)
			{
				//ignore対象リストに含まれていなければテーブル追加
				if (!ignoreBelmeniaIdList.Contains(data.BelmeniaID))
				{
					// Holders without any shop are appended with No 0 and empty shop and login
					// fields; the empty Name is what later marks these rows light yellow.
					this.shopListDt.Rows.Add(
						0,
						"",
						"",
						"",
						"",
						"",
						"",
						"",
						"",
						"",
						data.CustomerName,
						data.ShopNum,
						data.BelmeniaID,
						data.BelmeniaPassword,
						data.CustomerTantouName,
						data.CustomerAddress,
						data.CustomerTel,
						data.CustomerMail,
						data.EigyoTantouName,
						data.DairitenName,
						data.DounyuDate,
						data.KakuninDate,
						data.OtameshiEndDate,
						data.KakinDate,
						data.TouketsuDate,
						data.OchiDate,
						data.DeleteDate,
						data.OchiTantouName,
						data.DeleteTantouName);
				}
			}

			// Invalid shop count is the total shop entities minus valid joined rows, so unmatched
			// shops count as invalid.
			this.LblShopNumValid.Text = validShopNum + "件";
			this.LblShopNumInvalid.Text = (shopEntityList.Count - validShopNum) + "件";
			this.LblCustomerNumValid.Text = validCustomerNum + "件";
			this.LblCustomerNumInvalid.Text = (customerEntityList.Count - validCustomerNum) + "件";
			
			//背景色設定
			for (int i = 0; i < DgvShopList.Rows.Count; ++i)
			{
				// Row colour is chosen in order: white by default, light yellow when there is no
				// shop name, and then, when the holder's ID and password fail IsValidId, light
				// cyan or light gray, which overrides yellow. Example: a holder-only row with a
				// failing ID that IsDairitenId rejects ends up light gray.
				Color color = Color.White;
				// A DBNull shop name also gives "" from ToString, so shops stored with a null name
				// are coloured like holder-only rows.
				if (DgvShopList.Rows[i].Cells["Name"].Value.ToString() == "")
				{
					color = Color.LightYellow;
				}

				//契約者情報の有効性チェック
				if (!Check.IsValidId(DgvShopList.Rows[i].Cells["BelmeniaId"].Value.ToString(), DgvShopList.Rows[i].Cells["BelmeniaPass"].Value.ToString()))
				{
					if (Check.IsDairitenId(DgvShopList.Rows[i].Cells["BelmeniaId"].Value.ToString()))
					{
						color = Color.LightCyan;
					}
					else
					{
						//GRAY
						color = Color.LightGray;
					}
				}

				// Colours are set on grid rows after binding, so they are reapplied each time
				// GetDataFromDB runs.
				DgvShopList.Rows[i].DefaultCellStyle.BackColor = color;
			}

			//先頭行をカレント行にする（Monoでは自動で設定されず、ジャンプボタンが行を参照できない）
			DgvShopList.CurrentCell = DgvShopList.Rows.Count > 0 ? DgvShopList[0, 0] : null;
		}

		/// <summary>
		/// 最新情報取得ボタン
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnRefresh_Click(object sender, EventArgs e)
		{
			//DBから顧客情報一覧取得
			this.GetDataFromDB();
		}

		/// <summary>
		/// Benlee画面起動ボタン
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnJumpToBelmenia_Click(object sender, EventArgs e)
		{
			// Opens the management page at Define.CpUrl in the default browser, then shows the
			// current row's Belmenia ID and password in a dialog.
			try
			{
				//プロセスクラスのインスタンス生成
				System.Diagnostics.Process p = new System.Diagnostics.Process();
				string url = Define.CpUrl;

				//urlが取れなければそもそも終了
				if (string.IsNullOrEmpty(url))
				{
					// Returning here also skips the ID and password dialog below.
					MessageBox.Show("URLが未設定です", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}

				// Any exception from the browser lookup or from Process.Start lands in the catch
				// below, and execution still goes on to the dialog.
				string browser = Browser.GetDefaultBrowserExePath();

				p.StartInfo.FileName = browser;
				p.StartInfo.Arguments = url;
				p.Start();
			}
			catch
			{
				// Only a message is shown here; the method does not return, so the credential
				// dialog still opens.
				MessageBox.Show("規定のブラウザを設定してください。", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}

			//一覧が空でカレント行がなければ、ID・パスワードは表示しない
			if (this.DgvShopList.CurrentRow == null)
			{
				return;
			}

			// Cells are read by column name from the current row; a DBNull value becomes an empty
			// string.
			string id = this.DgvShopList.CurrentRow.Cells["BelmeniaId"].Value.ToString();
			string pass = this.DgvShopList.CurrentRow.Cells["BelmeniaPass"].Value.ToString();

			// The dialog is modal, and it is disposed by hand because a form shown with ShowDialog
			// is not disposed when it closes.
			FrmConfirmIdPassDialog dialog = new FrmConfirmIdPassDialog(id, pass);
			dialog.ShowDialog();
			dialog.Dispose();
		}

		/// <summary>
		/// ぐるなびログイン画面起動ボタン
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnJumpToGnaviLogin_Click(object sender, EventArgs e)
		{
			// Same flow as BtnJumpToBelmenia_Click, but with a fixed login URL and the LoginId and
			// LoginPass columns.
			try
			{
				string browser = Browser.GetDefaultBrowserExePath();

				//プロセスクラスのインスタンス生成
				System.Diagnostics.Process p = new System.Diagnostics.Process();

				p.StartInfo.FileName = browser;
				// The URL is passed as the browser's command-line argument.
				p.StartInfo.Arguments = "http://pro.gnavi.co.jp/";
				p.Start();
			}
			catch
			{
				MessageBox.Show("規定のブラウザを設定してください。", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}

			//一覧が空でカレント行がなければ、ID・パスワードは表示しない
			if (this.DgvShopList.CurrentRow == null)
			{
				return;
			}

			// Columns 2 and 3 of the grid, read here by name.
			string gnaviId = this.DgvShopList.CurrentRow.Cells["LoginId"].Value.ToString();
			string gnaviPass = this.DgvShopList.CurrentRow.Cells["LoginPass"].Value.ToString();

			FrmConfirmIdPassDialog dialog = new FrmConfirmIdPassDialog(gnaviId, gnaviPass);
			dialog.ShowDialog();
			dialog.Dispose();
		}

		/// <summary>
		/// 食べログログイン画面起動ボタン
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnJumpToTabelogLogin_Click(object sender, EventArgs e)
		{
			// Same flow as the other jump buttons, using a fixed login URL and the LoginIdTabelog
			// and LoginPassTabelog columns.
			try
			{
				string browser = Browser.GetDefaultBrowserExePath();

				//プロセスクラスのインスタンス生成
				System.Diagnostics.Process p = new System.Diagnostics.Process();

				p.StartInfo.FileName = browser;
				p.StartInfo.Arguments = "https://ssl.tabelog.com/owner_account/login/";
				p.Start();
			}
			catch
			{
				MessageBox.Show("規定のブラウザを設定してください。", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}

			//一覧が空でカレント行がなければ、ID・パスワードは表示しない
			if (this.DgvShopList.CurrentRow == null)
			{
				return;
			}

			// Empty for holder-only rows, which were added with blank login fields.
			string tabelogId = this.DgvShopList.CurrentRow.Cells["LoginIdTabelog"].Value.ToString();
			string tabelogPass = this.DgvShopList.CurrentRow.Cells["LoginPassTabelog"].Value.ToString();

			FrmConfirmIdPassDialog dialog = new FrmConfirmIdPassDialog(tabelogId, tabelogPass);
			dialog.ShowDialog();
			dialog.Dispose();
		}


		/// <summary>
		/// HotpepperログインボタンClick
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnJumpToHotpepperLogin_Click(object sender, EventArgs e)
		{
			// Same flow as the other jump buttons, using the LoginIdHotpepper and
			// LoginPassHotpepper columns.
			try
			{
				string browser = Browser.GetDefaultBrowserExePath();

				//プロセスクラスのインスタンス生成
				System.Diagnostics.Process p = new System.Diagnostics.Process();

				p.StartInfo.FileName = browser;
				p.StartInfo.Arguments = "https://www.cms.hotpepper.jp/CLN/login/";
				p.Start();
			}
			catch
			{
				MessageBox.Show("規定のブラウザを設定してください。", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}

			//一覧が空でカレント行がなければ、ID・パスワードは表示しない
			if (this.DgvShopList.CurrentRow == null)
			{
				return;
			}

			// Read from the current row, not the selected one; right-click selection does not
			// change which row is current.
			string hotpepperId = this.DgvShopList.CurrentRow.Cells["LoginIdHotpepper"].Value.ToString();
			string hotpepperPass = this.DgvShopList.CurrentRow.Cells["LoginPassHotpepper"].Value.ToString();

			FrmConfirmIdPassDialog dialog = new FrmConfirmIdPassDialog(hotpepperId, hotpepperPass);
			dialog.ShowDialog();
			dialog.Dispose();
		}

		/// <summary>
		/// ヒトサラログインボタンClick
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnJumpToHitosaraLogin_Click(object sender, EventArgs e)
		{
			// Same flow as the other jump buttons, using the LoginIdHitosara and LoginPassHitosara
			// columns.
			try
			{
				string browser = Browser.GetDefaultBrowserExePath();

				//プロセスクラスのインスタンス生成
				System.Diagnostics.Process p = new System.Diagnostics.Process();

				p.StartInfo.FileName = browser;
				p.StartInfo.Arguments = "https://owner.hitosara.com/";
				p.Start();
			}
			catch
			{
				MessageBox.Show("規定のブラウザを設定してください。", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}

			//一覧が空でカレント行がなければ、ID・パスワードは表示しない
			if (this.DgvShopList.CurrentRow == null)
			{
				return;
			}

			// DBNull login values produce empty strings in the dialog.
			string hitosaraId = this.DgvShopList.CurrentRow.Cells["LoginIdHitosara"].Value.ToString();
			string hitosaraPass = this.DgvShopList.CurrentRow.Cells["LoginPassHitosara"].Value.ToString();

			FrmConfirmIdPassDialog dialog = new FrmConfirmIdPassDialog(hitosaraId, hitosaraPass);
			dialog.ShowDialog();
			dialog.Dispose();
		}

		/// <summary>
		/// 検索ボタンClick
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnSearchShop_Click(object sender, EventArgs e)
		{
			//検索ボタンから検索
			this.SearchShop();
		}

		/// <summary>
		/// 検索ありのキーが押された時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TxtSearchShop_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter repeats the search from shopSearchIndex, so pressing it again steps to the
			// next match.
			if (e.KeyCode == Keys.Return)
			{
				this.SearchShop();
				return;
			}
			//それ以外の時は最初に戻す
			shopSearchIndex = 0;
		}

		/// <summary>
		/// 検索
		/// </summary>
		private void SearchShop()
		{
			// On an empty grid nothing happens and shopSearchIndex is left unchanged.
			if (DgvShopList.RowCount > 0)
			{
				// Linear scan from shopSearchIndex to the last row. Example: a match at row 4
				// makes row 4 current and sets the index to 5, so the next search starts at row 5.
				for (int i = shopSearchIndex; i < DgvShopList.Rows.Count; i++)
				{
					// Checks columns 1 to 10, 12 and 13 by index, skipping No (0), ShopNum (11)
					// and the hidden holder detail columns; these indexes depend on the column
					// order in FrmMain_Load.
					if (Check.IsMatch(DgvShopList[1, i].Value.ToString(), TxtSearchShop.Text) ||
						Check.IsMatch(DgvShopList[2, i].Value.ToString(), TxtSearchShop.Text) ||
						Check.IsMatch(DgvShopList[3, i].Value.ToString(), TxtSearchShop.Text) ||
						Check.IsMatch(DgvShopList[4, i].Value.ToString(), TxtSearchShop.Text) ||
						Check.IsMatch(DgvShopList[5, i].Value.ToString(), TxtSearchShop.Text) ||
						Check.IsMatch(DgvShopList[6, i].Value.ToString(), TxtSearchShop.Text) ||
						Check.IsMatch(DgvShopList[7, i].Value.ToString(), TxtSearchShop.Text) ||
						Check.IsMatch(DgvShopList[8, i].Value.ToString(), TxtSearchShop.Text) ||
						Check.IsMatch(DgvShopList[9, i].Value.ToString(), TxtSearchShop.Text) ||
						Check.IsMatch(DgvShopList[10, i].Value.ToString(), TxtSearchShop.Text) ||
						Check.IsMatch(DgvShopList[12, i].Value.ToString(), TxtSearchShop.Text) ||
						Check.IsMatch(DgvShopList[13, i].Value.ToString(), TxtSearchShop.Text))
					{
						DgvShopList.CurrentCell = DgvShopList[0, i];
						shopSearchIndex = i + 1;
						return;
					}
				}

				// Rows before the start index are not checked in this call; the index is reset and
				// the first row becomes current, so the next search starts again from the top.
				MessageBox.Show("終端まで検索しました");
				this.shopSearchIndex = 0;
				DgvShopList.CurrentCell = DgvShopList[0, 0];
			}
		}

		/// <summary>
		/// バージョンアップスケジュールファイルのダウンロード処理
		/// </summary>
		private void DownloadUpScheduleFile()
		{
			try
			{
				// The schedule is saved to Define.UpScheduleSavePath, which VersionUp reads right
				// after this call during Load.
				string dataFileName = Define.UpScheduleFileName;
				string sourcePath = FtpAccess.FtpAppCustomerSearchPath + dataFileName;
				string destPath = Define.UpScheduleSavePath;
				FtpAccess.DownloadFileFromFtp(destPath, sourcePath);
			}
			catch (Exception ex)
			{
				// Failures are only logged, so VersionUp then reads whatever schedule file is
				// already at the save path.
				Log.Output(Log.LogKindError, "バージョンアップスケジュールファイルダウンロード時にエラー発生", ex.ToString());
			}
		}

		/// <summary>
		/// 実行ファイルのダウンロード処理
		/// </summary>
		private bool DownloadExeFile()
		{
			// Stays true unless the FTP download throws.
			bool result = true;

			try
			{
				string dataFileName = Path.GetFileName(Define.ApplicationFileName);
				string sourcePath = FtpAccess.FtpAppCustomerSearchPath + dataFileName;
				// The new executable is written to the running assembly's own path; VersionUp
				// calls this only after moving the current executable to the .old name.
				string destPath = Assembly.GetExecutingAssembly().Location;
				FtpAccess.DownloadFileFromFtp(destPath, sourcePath);
			}
			catch (Exception ex)
			{
				Log.Output(Log.LogKindError, ".exeファイルダウンロード時にエラー発生", ex.ToString());
				result = false;
			}
			return result;
		}

		/// <summary>
		/// バージョンアップ実行
		/// </summary>
		/// <param name="prmDate">引数日</param>
		private void VersionUp(DateTime prmDate)
		{
			//退避用ファイル名（異常終了した場合には、退避用→実行ファイルに戻す）
			string savedFileName = Define.ApplicationFileName.Replace(".exe", ".old");

			//バージョンアップスケジュール.xmlからﾊﾞｯﾁ実行予定情報を取得
			UpSchedule schedule = UpScheduleFileAccess.GetUpScheduleFromXml(Define.UpScheduleSavePath);

			// An update runs only when the schedule names a version, that version differs from
			// this file's version as a string (older ones too), and its execution date is not
			// later than prmDate.
			if (!string.IsNullOrEmpty(schedule.Version))
			{
				if (schedule.Version != this.GetFileVersion())
				{
					if (DateTime.Compare(schedule.ExecutionDate, prmDate) <= 0)
					{
						//バージョンアップ確認ダイアログ
						System.Windows.Forms.DialogResult rt;
						rt = MessageBox.Show("新しいバージョンがあります\r\nバージョンアップしますか?", "", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);

						//「キャンセル」ボタンがクリックされたとき
						if (rt != DialogResult.OK)
						{
							// Declining leaves the files untouched and Load goes on to build the
							// grid.
							return;	//終了
						}

						//バージョンアップ処理
						bool versionUpSetOk = true;
						// The order matters: the old .old file is deleted first because File.Move
						// fails when the destination exists, then the running executable is moved
						// aside and the new one is downloaded into the freed path.
						try
						{
							//古い退避ファイルを削除
							File.Delete(savedFileName);

							//実行ファイル→退避ファイルに変更
							File.Move(Define.ApplicationFileName, savedFileName);

							//新しい実行ファイルを取得
							versionUpSetOk = this.DownloadExeFile();

							// When the download succeeds the new executable is started with "/up"
							// and this process's ID, and this form closes.
							if (versionUpSetOk)
							{
								//ﾛｸﾞ開始メッセージ
								Log.Output(Log.LogKindInfo, "アプリケーション再起動", "");

								//新しい実行ファイル起動
								System.Diagnostics.Process.Start(Define.ApplicationFileName, "/up " + System.Diagnostics.Process.GetCurrentProcess().Id);

								//自己終了
								this.Close();
							}
						}
						catch (Exception ex)
						{
							// Any exception from the delete, move or start steps is logged and
							// triggers the rollback below.
							Log.Output(Log.LogKindError, "バージョンアップ処理時にエラー発生", ex.ToString());
							versionUpSetOk = false;
						}
						finally
						{
							//バージョンアップ処理が正常完了していなかったら
							if (!versionUpSetOk)
							{
								//退避ファイルがあれば、取得した実行ファイルを削除して、退避ファイル→実行ファイル
								if (File.Exists(savedFileName))
								{
									// Rollback removes whatever is at the executable path, whether
									// a partial download or nothing, and moves the .old file back,
									// so the previous version stays runnable.
									File.Delete(Define.ApplicationFileName);
									File.Move(savedFileName, Define.ApplicationFileName);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// バージョン表示取得
		/// </summary>
		/// <returns></returns>
		private string GetFileVersion()
		{
			// Reads the FileVersion resource of the running assembly; this string is shown in
			// LblVersion and compared with the schedule's version.
			System.Diagnostics.FileVersionInfo ver = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
			return ver.FileVersion;
		}

		/// <summary>
		/// データグリッドビューで右クリック時に行を選択にする処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DgvShopList_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Right-click selects the row under the pointer; RowIndex is -1 on the header row,
			// which is ignored.
			if (e.Button == MouseButtons.Right)
			{
				if (e.RowIndex >= 0)
				{
					this.DgvShopList.ClearSelection();
					// Only the selection changes; CurrentRow, which the jump buttons read, is not
					// moved.
					this.DgvShopList.Rows[e.RowIndex].Selected = true;
				}
			}
		}

		#region レイアウト
		/// <summary>
		/// Controls created in InitializeComponent; FrmMain_Load and the handlers use them only
		/// after it has run.
		/// </summary>
		private System.Windows.Forms.TextBox TxtSearchShop;
		private System.Windows.Forms.Button BtnSearchShop;
		private System.Windows.Forms.Label LblShopNumValid;
		private System.Windows.Forms.DataGridView DgvShopList;
		private System.Windows.Forms.Button BtnJumpToGnaviLogin;
		private System.Windows.Forms.Button BtnJumpToBelmenia;
		private System.Windows.Forms.Button BtnRefresh;
		private System.Windows.Forms.Label lblShopNumValidTitle;
		private System.Windows.Forms.Label LblCustomerNumValid;
		private System.Windows.Forms.Label LblCustomerNumValidTitle;
		private System.Windows.Forms.Label LblVersion;
		private System.Windows.Forms.Button BtnJumpToTabelogLogin;
		private System.Windows.Forms.Label LblShopNumInvalidTitle;
		private System.Windows.Forms.Label LblShopNumInvalid;
		private System.Windows.Forms.GroupBox GrpShopNum;
		private System.Windows.Forms.GroupBox GrpCustomerNum;
		private System.Windows.Forms.Label LblCustomerNumInvalidTitle;
		private System.Windows.Forms.Label LblCustomerNumInvalid;
		private System.Windows.Forms.Button BtnJumpToHotpepperLogin;
		private System.Windows.Forms.Button BtnJumpToHitosaraLogin;
		#endregion

		#region Windows フォーム デザイナで生成されたコード
		/// <summary> 
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes designer-owned components and then the form's own resources.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
			this.TxtSearchShop = new System.Windows.Forms.TextBox();
			this.BtnSearchShop = new System.Windows.Forms.Button();
			this.LblShopNumValid = new System.Windows.Forms.Label();
			this.DgvShopList = new System.Windows.Forms.DataGridView();
			this.BtnJumpToGnaviLogin = new System.Windows.Forms.Button();
			this.BtnJumpToBelmenia = new System.Windows.Forms.Button();
			this.BtnRefresh = new System.Windows.Forms.Button();
			this.lblShopNumValidTitle = new System.Windows.Forms.Label();
			this.LblCustomerNumValid = new System.Windows.Forms.Label();
			this.LblCustomerNumValidTitle = new System.Windows.Forms.Label();
			this.LblVersion = new System.Windows.Forms.Label();
			this.BtnJumpToTabelogLogin = new System.Windows.Forms.Button();
			this.LblShopNumInvalidTitle = new System.Windows.Forms.Label();
			this.LblShopNumInvalid = new System.Windows.Forms.Label();
			this.GrpShopNum = new System.Windows.Forms.GroupBox();
			this.GrpCustomerNum = new System.Windows.Forms.GroupBox();
			this.LblCustomerNumInvalid = new System.Windows.Forms.Label();
			this.LblCustomerNumInvalidTitle = new System.Windows.Forms.Label();
			this.BtnJumpToHotpepperLogin = new System.Windows.Forms.Button();
			this.BtnJumpToHitosaraLogin = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.DgvShopList)).BeginInit();
			this.GrpShopNum.SuspendLayout();
			this.GrpCustomerNum.SuspendLayout();
			this.SuspendLayout();
			// 
			// TxtSearchShop
			// 
			this.TxtSearchShop.Location = new System.Drawing.Point(15, 12);
			this.TxtSearchShop.Name = "TxtSearchShop";
			this.TxtSearchShop.Size = new System.Drawing.Size(341, 19);
			this.TxtSearchShop.TabIndex = 79;
			this.TxtSearchShop.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtSearchShop_KeyDown);
			// 
			// BtnSearchShop
			// 
			this.BtnSearchShop.Location = new System.Drawing.Point(15, 37);
			this.BtnSearchShop.Name = "BtnSearchShop";
			this.BtnSearchShop.Size = new System.Drawing.Size(341, 23);
			this.BtnSearchShop.TabIndex = 80;
			this.BtnSearchShop.Text = "検索";
			this.BtnSearchShop.UseVisualStyleBackColor = true;
			this.BtnSearchShop.Click += new System.EventHandler(this.BtnSearchShop_Click);
			// 
			// LblShopNumValid
			// 
			this.LblShopNumValid.AutoSize = true;
			this.LblShopNumValid.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.LblShopNumValid.ForeColor = System.Drawing.Color.Blue;
			this.LblShopNumValid.Location = new System.Drawing.Point(60, 17);
			this.LblShopNumValid.Name = "LblShopNumValid";
			this.LblShopNumValid.Size = new System.Drawing.Size(39, 15);
			this.LblShopNumValid.TabIndex = 77;
			this.LblShopNumValid.Text = "件数";
			// 
			// DgvShopList
			// 
			this.DgvShopList.AllowUserToAddRows = false;
			this.DgvShopList.AllowUserToResizeColumns = false;
			this.DgvShopList.AllowUserToResizeRows = false;
			this.DgvShopList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DgvShopList.Location = new System.Drawing.Point(12, 134);
			this.DgvShopList.MultiSelect = false;
			this.DgvShopList.Name = "DgvShopList";
			this.DgvShopList.ReadOnly = true;
			this.DgvShopList.RowTemplate.Height = 21;
			this.DgvShopList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.DgvShopList.Size = new System.Drawing.Size(1400, 334);
			this.DgvShopList.TabIndex = 76;
			this.DgvShopList.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DgvShopList_CellMouseDown);
			// 
			// BtnJumpToGnaviLogin
			// 
			this.BtnJumpToGnaviLogin.Location = new System.Drawing.Point(1166, 50);
			this.BtnJumpToGnaviLogin.Name = "BtnJumpToGnaviLogin";
			this.BtnJumpToGnaviLogin.Size = new System.Drawing.Size(120, 32);
			this.BtnJumpToGnaviLogin.TabIndex = 157;
			this.BtnJumpToGnaviLogin.Text = "ぐるなびログイン画面";
			this.BtnJumpToGnaviLogin.UseVisualStyleBackColor = true;
			this.BtnJumpToGnaviLogin.Click += new System.EventHandler(this.BtnJumpToGnaviLogin_Click);
			// 
			// BtnJumpToBelmenia
			// 
			this.BtnJumpToBelmenia.Location = new System.Drawing.Point(1040, 12);
			this.BtnJumpToBelmenia.Name = "BtnJumpToBelmenia";
			this.BtnJumpToBelmenia.Size = new System.Drawing.Size(120, 32);
			this.BtnJumpToBelmenia.TabIndex = 156;
			this.BtnJumpToBelmenia.Text = "BENLEE管理画面";
			this.BtnJumpToBelmenia.UseVisualStyleBackColor = true;
			this.BtnJumpToBelmenia.Click += new System.EventHandler(this.BtnJumpToBelmenia_Click);
			// 
			// BtnRefresh
			// 
			this.BtnRefresh.Location = new System.Drawing.Point(1040, 50);
			this.BtnRefresh.Name = "BtnRefresh";
			this.BtnRefresh.Size = new System.Drawing.Size(120, 32);
			this.BtnRefresh.TabIndex = 158;
			this.BtnRefresh.Text = "最新情報を\r\nサーバから取得";
			this.BtnRefresh.UseVisualStyleBackColor = true;
			this.BtnRefresh.Click += new System.EventHandler(this.BtnRefresh_Click);
			// 
			// lblShopNumValidTitle
			// 
			this.lblShopNumValidTitle.AutoSize = true;
			this.lblShopNumValidTitle.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lblShopNumValidTitle.ForeColor = System.Drawing.Color.Blue;
			this.lblShopNumValidTitle.Location = new System.Drawing.Point(6, 17);
			this.lblShopNumValidTitle.Name = "lblShopNumValidTitle";
			this.lblShopNumValidTitle.Size = new System.Drawing.Size(48, 15);
			this.lblShopNumValidTitle.TabIndex = 159;
			this.lblShopNumValidTitle.Text = "有効：";
			// 
			// LblCustomerNumValid
			// 
			this.LblCustomerNumValid.AutoSize = true;
			this.LblCustomerNumValid.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.LblCustomerNumValid.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			this.LblCustomerNumValid.Location = new System.Drawing.Point(60, 17);
			this.LblCustomerNumValid.Name = "LblCustomerNumValid";
			this.LblCustomerNumValid.Size = new System.Drawing.Size(39, 15);
			this.LblCustomerNumValid.TabIndex = 160;
			this.LblCustomerNumValid.Text = "件数";
			// 
			// LblCustomerNumValidTitle
			// 
			this.LblCustomerNumValidTitle.AutoSize = true;
			this.LblCustomerNumValidTitle.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.LblCustomerNumValidTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			this.LblCustomerNumValidTitle.Location = new System.Drawing.Point(6, 17);
			this.LblCustomerNumValidTitle.Name = "LblCustomerNumValidTitle";
			this.LblCustomerNumValidTitle.Size = new System.Drawing.Size(48, 15);
			this.LblCustomerNumValidTitle.TabIndex = 161;
			this.LblCustomerNumValidTitle.Text = "有効：";
			// 
			// LblVersion
			// 
			this.LblVersion.AutoSize = true;
			this.LblVersion.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.LblVersion.Location = new System.Drawing.Point(1344, 112);
			this.LblVersion.Name = "LblVersion";
			this.LblVersion.Size = new System.Drawing.Size(68, 16);
			this.LblVersion.TabIndex = 162;
			this.LblVersion.Text = "バージョン";
			this.LblVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// BtnJumpToTabelogLogin
			// 
			this.BtnJumpToTabelogLogin.Location = new System.Drawing.Point(1166, 12);
			this.BtnJumpToTabelogLogin.Name = "BtnJumpToTabelogLogin";
			this.BtnJumpToTabelogLogin.Size = new System.Drawing.Size(120, 32);
			this.BtnJumpToTabelogLogin.TabIndex = 163;
			this.BtnJumpToTabelogLogin.Text = "食べログログイン画面";
			this.BtnJumpToTabelogLogin.UseVisualStyleBackColor = true;
			this.BtnJumpToTabelogLogin.Click += new System.EventHandler(this.BtnJumpToTabelogLogin_Click);
			// 
			// LblShopNumInvalidTitle
			// 
			this.LblShopNumInvalidTitle.AutoSize = true;
			this.LblShopNumInvalidTitle.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.LblShopNumInvalidTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.LblShopNumInvalidTitle.Location = new System.Drawing.Point(6, 37);
			this.LblShopNumInvalidTitle.Name = "LblShopNumInvalidTitle";
			this.LblShopNumInvalidTitle.Size = new System.Drawing.Size(48, 15);
			this.LblShopNumInvalidTitle.TabIndex = 164;
			this.LblShopNumInvalidTitle.Text = "無効：";
			// 
			// LblShopNumInvalid
			// 
			this.LblShopNumInvalid.AutoSize = true;
			this.LblShopNumInvalid.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.LblShopNumInvalid.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.LblShopNumInvalid.Location = new System.Drawing.Point(60, 37);
			this.LblShopNumInvalid.Name = "LblShopNumInvalid";
			this.LblShopNumInvalid.Size = new System.Drawing.Size(39, 15);
			this.LblShopNumInvalid.TabIndex = 165;
			this.LblShopNumInvalid.Text = "件数";
			// 
			// GrpShopNum
			// 
			this.GrpShopNum.Controls.Add(this.lblShopNumValidTitle);
			this.GrpShopNum.Controls.Add(this.LblShopNumInvalid);
			this.GrpShopNum.Controls.Add(this.LblShopNumValid);
			this.GrpShopNum.Controls.Add(this.LblShopNumInvalidTitle);
			this.GrpShopNum.Location = new System.Drawing.Point(15, 66);
			this.GrpShopNum.Name = "GrpShopNum";
			this.GrpShopNum.Size = new System.Drawing.Size(123, 62);
			this.GrpShopNum.TabIndex = 166;
			this.GrpShopNum.TabStop = false;
			this.GrpShopNum.Text = "店舗数";
			// 
			// GrpCustomerNum
			// 
			this.GrpCustomerNum.Controls.Add(this.LblCustomerNumInvalid);
			this.GrpCustomerNum.Controls.Add(this.LblCustomerNumValidTitle);
			this.GrpCustomerNum.Controls.Add(this.LblCustomerNumInvalidTitle);
			this.GrpCustomerNum.Controls.Add(this.LblCustomerNumValid);
			this.GrpCustomerNum.Location = new System.Drawing.Point(184, 66);
			this.GrpCustomerNum.Name = "GrpCustomerNum";
			this.GrpCustomerNum.Size = new System.Drawing.Size(123, 62);
			this.GrpCustomerNum.TabIndex = 167;
			this.GrpCustomerNum.TabStop = false;
			this.GrpCustomerNum.Text = "契約者数";
			// 
			// LblCustomerNumInvalid
			// 
			this.LblCustomerNumInvalid.AutoSize = true;
			this.LblCustomerNumInvalid.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.LblCustomerNumInvalid.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.LblCustomerNumInvalid.Location = new System.Drawing.Point(60, 37);
			this.LblCustomerNumInvalid.Name = "LblCustomerNumInvalid";
			this.LblCustomerNumInvalid.Size = new System.Drawing.Size(39, 15);
			this.LblCustomerNumInvalid.TabIndex = 169;
			this.LblCustomerNumInvalid.Text = "件数";
			// 
			// LblCustomerNumInvalidTitle
			// 
			this.LblCustomerNumInvalidTitle.AutoSize = true;
			this.LblCustomerNumInvalidTitle.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.LblCustomerNumInvalidTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.LblCustomerNumInvalidTitle.Location = new System.Drawing.Point(6, 37);
			this.LblCustomerNumInvalidTitle.Name = "LblCustomerNumInvalidTitle";
			this.LblCustomerNumInvalidTitle.Size = new System.Drawing.Size(48, 15);
			this.LblCustomerNumInvalidTitle.TabIndex = 168;
			this.LblCustomerNumInvalidTitle.Text = "無効：";
			// 
			// BtnJumpToHotpepperLogin
			// 
			this.BtnJumpToHotpepperLogin.Location = new System.Drawing.Point(1292, 12);
			this.BtnJumpToHotpepperLogin.Name = "BtnJumpToHotpepperLogin";
			this.BtnJumpToHotpepperLogin.Size = new System.Drawing.Size(120, 32);
			this.BtnJumpToHotpepperLogin.TabIndex = 168;
			this.BtnJumpToHotpepperLogin.Text = "HotPepperﾛｸﾞｲﾝ画面";
			this.BtnJumpToHotpepperLogin.UseVisualStyleBackColor = true;
			this.BtnJumpToHotpepperLogin.Click += new System.EventHandler(this.BtnJumpToHotpepperLogin_Click);
			// 
			// BtnJumpToHitosaraLogin
			// 
			this.BtnJumpToHitosaraLogin.Location = new System.Drawing.Point(1292, 50);
			this.BtnJumpToHitosaraLogin.Name = "BtnJumpToHitosaraLogin";
			this.BtnJumpToHitosaraLogin.Size = new System.Drawing.Size(120, 32);
			this.BtnJumpToHitosaraLogin.TabIndex = 169;
			this.BtnJumpToHitosaraLogin.Text = "ヒトサラログイン画面";
			this.BtnJumpToHitosaraLogin.UseVisualStyleBackColor = true;
			this.BtnJumpToHitosaraLogin.Click += new System.EventHandler(this.BtnJumpToHitosaraLogin_Click);
			// 
			// FrmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1423, 483);
			this.Controls.Add(this.BtnJumpToHitosaraLogin);
			this.Controls.Add(this.BtnJumpToHotpepperLogin);
			this.Controls.Add(this.GrpCustomerNum);
			this.Controls.Add(this.GrpShopNum);
			this.Controls.Add(this.BtnJumpToTabelogLogin);
			this.Controls.Add(this.LblVersion);
			this.Controls.Add(this.BtnRefresh);
			this.Controls.Add(this.BtnJumpToGnaviLogin);
			this.Controls.Add(this.BtnJumpToBelmenia);
			this.Controls.Add(this.TxtSearchShop);
			this.Controls.Add(this.BtnSearchShop);
			this.Controls.Add(this.DgvShopList);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmMain";
			this.Text = "顧客情報検索ツール(編集不可)";
			this.Load += new System.EventHandler(this.FrmMain_Load);
			((System.ComponentModel.ISupportInitialize)(this.DgvShopList)).EndInit();
			this.GrpShopNum.ResumeLayout(false);
			this.GrpShopNum.PerformLayout();
			this.GrpCustomerNum.ResumeLayout(false);
			this.GrpCustomerNum.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
