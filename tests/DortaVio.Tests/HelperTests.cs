using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using ValriTia;
using Xunit;
using FileAccess = ValriTia.FileAccess;

namespace DortaVio.Tests
{
    public class HelperTests
    {
        [Fact]
        public void FileAccess_WritesAndReadsShiftJis_AndAMissingFileReadsEmpty()
        {
            // GetTempFileName creates the file empty, so the write overwrites an existing file.
            string path = Path.GetTempFileName();
            Assert.True(FileAccess.WriteTextFile(path, "顧客情報検索ツール ｶﾅ"));
            // The bytes on disk must be Shift_JIS, including the half-width kana, and not UTF-8.
            Assert.Equal(System.Text.Encoding.GetEncoding("shift_jis").GetBytes("顧客情報検索ツール ｶﾅ"), File.ReadAllBytes(path));
            Assert.Equal("顧客情報検索ツール ｶﾅ", FileAccess.ReadFile(path));

            File.Delete(path);
            // A missing file reads as "" rather than throwing.
            Assert.Equal("", FileAccess.ReadFile(path));
        }

        [Fact]
        public void FileAccess_DeletesATreeWithReadOnlyFiles_AndClearsTheReadOnlyFlag()
        {
            string root = Path.Combine(Path.GetTempPath(), "dortavio_tree_" + Guid.NewGuid().ToString("N"));
            string sub = Path.Combine(root, "sub");
            Directory.CreateDirectory(sub);
            foreach (string file in new[] { Path.Combine(root, "a.txt"), Path.Combine(sub, "b.txt") })
            {
                File.WriteAllText(file, "x");
                File.SetAttributes(file, FileAttributes.ReadOnly);
            }

            // Clearing one file leaves its siblings alone; b.txt stays read-only.
            FileAccess.SetNoReadOnly(Path.Combine(root, "a.txt"));
            Assert.False(File.GetAttributes(Path.Combine(root, "a.txt")).HasFlag(FileAttributes.ReadOnly));
            Assert.True(File.GetAttributes(Path.Combine(sub, "b.txt")).HasFlag(FileAttributes.ReadOnly));

            // The tree is removed even though b.txt is still read-only.
            FileAccess.DeleteDirectorySync(root, true);
            Assert.False(Directory.Exists(root));
        }

        [Fact]
        public void Convert_ReadsJsonValues_AndFormatsDates()
        {
            string json = "{\"shop_name\":\"\\u5c45\\u9152\\u5c4b \\u4e00\\u756a\",\"shop_id\":1001,\"memo\":\"a\\tb\"}";
            Assert.Equal("居酒屋 一番", ValriTia.Convert.GetJsonValue(json, "shop_name"));
            Assert.Equal("1001", ValriTia.Convert.GetJsonValue(json, "shop_id"));
            Assert.Equal("a\tb", ValriTia.Convert.GetJsonValue(json, "memo"));
            // Escaped quotes inside a value don't end it.
            Assert.Equal("大\"当\"たり", ValriTia.Convert.GetJsonValue("{\"title\":\"大\\\"当\\\"たり\",\"shop_id\":1001}", "title"));
            // A missing key gives "", not null.
            Assert.Equal("", ValriTia.Convert.GetJsonValue(json, "login_id"));

            // The time part is dropped and the date is written as yyyy/MM/dd.
            Assert.Equal("2026/12/10", ValriTia.Convert.GetDateString(new DateTime(2026, 12, 10, 10, 0, 0)));
            Assert.Equal("", ValriTia.Convert.GetDateString(CommonDefine.NullDate));
        }

        [Fact]
        public void CryptString_RoundTrips_AndLogsWhatItCannotDecrypt()
        {
            string text = "[{\"json\":{\"belmenia_id\":\"bl0001\",\"customer_name\":\"有効 契約者A\"}}]";
            string encrypted = CryptString.EncryptString(text);
            Assert.NotEqual(text, encrypted);
            Assert.Equal(text, CryptString.DecryptString(encrypted));

            Log.LogQueue.Clear();
            // "0" can't be decrypted. It yields "" and an error log entry instead of an exception.
            Assert.Equal("", CryptString.DecryptString("0"));
            Assert.Contains(Log.LogQueue.Cast<LogData>(), l => l.Kind == Log.LogKindError && l.Title == "文字列復号化時にエラー発生");
        }

        [Fact]
        public void Browser_ReadsTheDefaultBrowserFromTheRegistry()
        {
            const string keyPath = @"http\shell\open\command";
            RegistryKey saved = Registry.ClassesRoot.OpenSubKey(keyPath);
            object savedValue = saved == null ? null : saved.GetValue("");
            try
            {
                Registry.ClassesRoot.DeleteSubKeyTree(@"http\shell\open\command", false);
                // With no command key present, the path is "".
                Assert.Equal("", Browser.GetDefaultBrowserExePath());

                Registry.ClassesRoot.CreateSubKey(keyPath).SetValue("", "\"/opt/my browser/browser\" --new-window %1");
                // A quoted path keeps its space, loses the quotes, and drops the arguments after
                // it.
                Assert.Equal("/opt/my browser/browser", Browser.GetDefaultBrowserExePath());

                Registry.ClassesRoot.CreateSubKey(keyPath).SetValue("", "/usr/bin/xdg-open %1");
                // An unquoted path ends at the first space.
                Assert.Equal("/usr/bin/xdg-open", Browser.GetDefaultBrowserExePath());
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree(keyPath, false);
                if (savedValue != null)
                {
                    Registry.ClassesRoot.CreateSubKey(keyPath).SetValue("", savedValue);
                }
            }
        }
    }
}
