using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using ValriTia;
using Xunit;
using static DortaVio.Tests.ApiServerFixture;

namespace DortaVio.Tests
{
    /// <summary>
    /// The main window shown under Xvfb on the stand-in's seed, driven through its controls.
    /// </summary>
    [Collection("api")]
    public class FrmMainTests : IDisposable
    {
        private readonly FrmMain form;
        private readonly PhpApiServer.PhpApiServer server;

        public FrmMainTests(ApiServerFixture prmFixture)
        {
            server = prmFixture.Server;
            server.Load(Seed);
            form = new FrmMain();
            form.Show();
            // DoEvents processes the messages queued by Show before the grid is inspected.
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Close();
            form.Dispose();
        }

        private T Get<T>(string prmName)
        {
            // Controls are read as private fields by name. Renaming one in the designer makes
            // GetField return null and these tests fail.
            return (T)typeof(FrmMain).GetField(prmName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private DataGridView Grid
        {
            get { return Get<DataGridView>("DgvShopList"); }
        }

        private DataGridViewRow RowOf(string prmColumn, string prmValue)
        {
            // First throws when no row matches, and ToString throws on a null cell value.
            return Grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[prmColumn].Value.ToString() == prmValue);
        }

        private void PressKey(Keys prmKey)
        {
            // OnKeyDown is protected, so it is invoked by reflection to simulate a key without
            // needing real focus.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Get<TextBox>("TxtSearchShop"), new object[] { new KeyEventArgs(prmKey) });
        }

        [Fact]
        public void Load_ShowsAShopRowPerCustomerShop_ThenCustomersWithoutShops_CountedAndColoured()
        {
            // Shop rows come first, then one row per customer without a shop, shown as "0".
            Assert.Equal(new[] { "1001", "1002", "1004", "1005", "1006", "1007", "0", "0" }, Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["No"].Value.ToString()));
            // Skip(6) passes over the six shop rows.
            Assert.Equal(new[] { "bl0002", "bl0005" }, Grid.Rows.Cast<DataGridViewRow>().Skip(6).Select(r => r.Cells["BelmeniaId"].Value.ToString()));

            Assert.Equal("3件", Get<Label>("LblShopNumValid").Text);
            Assert.Equal("5件", Get<Label>("LblShopNumInvalid").Text);
            Assert.Equal("3件", Get<Label>("LblCustomerNumValid").Text);
            Assert.Equal("4件", Get<Label>("LblCustomerNumInvalid").Text);

            Assert.Equal(Color.White, RowOf("No", "1001").DefaultCellStyle.BackColor);
            Assert.Equal(Color.LightYellow, RowOf("BelmeniaId", "bl0002").DefaultCellStyle.BackColor);
            Assert.Equal(Color.LightCyan, RowOf("BelmeniaId", "dairiten01").DefaultCellStyle.BackColor);
            Assert.Equal(Color.LightGray, RowOf("BelmeniaId", "bl0003").DefaultCellStyle.BackColor);
            Assert.Equal(Color.LightGray, RowOf("BelmeniaId", "bl0004").DefaultCellStyle.BackColor);
            Assert.Equal(Color.LightGray, RowOf("BelmeniaId", "bl0005").DefaultCellStyle.BackColor);
            Assert.Equal("1.0.0.8", Get<Label>("LblVersion").Text);
            Assert.Equal(0, Grid.CurrentRow.Index);
        }

        [Fact]
        public void Refresh_ShowsWhatChangedOnTheServer()
        {
            ShopMasterEntity shop = PhpAccess.SelectShopMaster(1007L);
            shop.ShopName = "焼肉 六番 本店";
            PhpAccess.UpdateShopMaster(shop);
            // These changes are made directly on the server. The grid shows them only after
            // BtnRefresh, and bl0002's row disappears, so 8 rows become 7.
            Assert.True(DeleteUtil.DeleteCustomer("bl0002", true));

            Get<Button>("BtnRefresh").PerformClick();

            Assert.Equal("焼肉 六番 本店", RowOf("No", "1007").Cells["Name"].Value);
            Assert.Equal(7, Grid.Rows.Count);
            Assert.Equal("2件", Get<Label>("LblCustomerNumValid").Text);
        }

        [Fact]
        public void Search_MovesToTheNextMatch_AndAnotherKeyStartsFromTheTop()
        {
            // Upper-case search text still finds matches, so matching ignores case. The first
            // search lands on row 0.
            Get<TextBox>("TxtSearchShop").Text = "GNAVI_";
            Get<Button>("BtnSearchShop").PerformClick();
            Assert.Equal(0, Grid.CurrentCell.RowIndex);
            // Return with the same text moves to the next match.
            PressKey(Keys.Return);
            Assert.Equal(1, Grid.CurrentCell.RowIndex);

            // Any other key resets the search, so the next search starts from the top again.
            PressKey(Keys.A);
            Get<Button>("BtnSearchShop").PerformClick();
            Assert.Equal(0, Grid.CurrentCell.RowIndex);

            Get<TextBox>("TxtSearchShop").Text = "PASS0002";
            PressKey(Keys.Return);
            // New text searches from the top. Its first match is row 6, bl0002's row.
            Assert.Equal(6, Grid.CurrentCell.RowIndex);
        }

        [Fact]
        public void JumpButtons_OnAnEmptyList_OpenThePageAndShowNoDialog()
        {
            // "{}" leaves the grid with no current row. The jump buttons must then neither throw
            // nor block on a modal dialog.
            server.Load("{}");
            Get<Button>("BtnRefresh").PerformClick();
            Assert.Null(Grid.CurrentRow);

            const string keyPath = @"http\shell\open\command";
            RegistryKey saved = Registry.ClassesRoot.OpenSubKey(keyPath);
            object savedValue = saved == null ? null : saved.GetValue("");
            try
            {
                // The browser command is pointed at /bin/true, so opening a page launches nothing.
                Registry.ClassesRoot.CreateSubKey(keyPath).SetValue("", "/bin/true %1");
                foreach (string name in new[] { "BtnJumpToBelmenia", "BtnJumpToGnaviLogin", "BtnJumpToTabelogLogin", "BtnJumpToHotpepperLogin", "BtnJumpToHitosaraLogin" })
                {
                    Get<Button>(name).PerformClick();
                }
            }
            finally
            {
                // The key is removed and recreated only if it had a default value. A key that
                // existed without a value is not recreated.
                Registry.ClassesRoot.DeleteSubKeyTree(keyPath, false);
                if (savedValue != null)
                {
                    Registry.ClassesRoot.CreateSubKey(keyPath).SetValue("", savedValue);
                }
            }
        }
    }
}
