using System.Linq;
using ValriTia;
using Xunit;
using static DortaVio.Tests.ApiServerFixture;

namespace DortaVio.Tests
{
    /// <summary>
    /// Every class in the "api" collection shares one server and runs one at a time, so the Seed
    /// reload in each constructor cannot race another test.
    /// </summary>
    [Collection("api")]
    public class MasterTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts from the same seeded
        /// data.
        /// </summary>
        public MasterTests(ApiServerFixture prmFixture)
        {
            prmFixture.Server.Load(Seed);
        }

        [Fact]
        public void ServerMaster_InsertFindSelectUpdateDelete()
        {
            PhpAccess.InsertServerMaster(Dated(new ServerMasterEntity { ServerID = 3, IPAddress = "127.0.0.3", ServerState = CommonDefine.ServerStatusMove }));
            // Single() holds only because the seed has no server rows.
            Assert.Equal(3, PhpAccess.FindServerMaster().Single().ServerID);

            ServerMasterEntity server = PhpAccess.SelectServerMaster(3);
            Assert.Equal(CommonDefine.ServerStatusMove, server.ServerState);
            server.ServerState = CommonDefine.ServerStatusStop;
            PhpAccess.UpdateServerMaster(server);
            Assert.Equal(CommonDefine.ServerStatusStop, PhpAccess.SelectServerMaster(3).ServerState);

            PhpAccess.DeleteServerMaster(3);
            Assert.Empty(PhpAccess.FindServerMaster());
        }

        [Fact]
        public void ThemeMaster_AndShopThemes()
        {
            PhpAccess.InsertThemeMaster(Dated(new ThemeMasterEntity { ThemeID = 5, PrefID = "13", ThemeName = "渋谷 居酒屋" }));
            PhpAccess.InsertThemeMaster(Dated(new ThemeMasterEntity { ThemeID = 6, PrefID = "13", ThemeName = "新宿 焼肉" }));
            Assert.Equal(2, PhpAccess.FindThemeMaster().Count);
            ThemeMasterEntity theme = PhpAccess.SelectThemeMaster(5);
            theme.ThemeName = "渋谷 バル";
            PhpAccess.UpdateThemeMaster(theme);
            Assert.Equal("渋谷 バル", PhpAccess.SelectThemeMaster(5).ThemeName);
            PhpAccess.DeleteThemeMaster(6);
            Assert.Equal(new long[] { 5 }, PhpAccess.FindThemeMaster().Select(t => t.ThemeID));

            PhpAccess.InsertShopTheme(Dated(new ShopThemeEntity { ShopID = 1001, ThemeID = 5, TimeRankTimerExists = "0" }));
            // The same ShopID and ThemeID inserted twice still leave a single row, as the next
            // assertion requires.
            PhpAccess.InsertShopTheme(Dated(new ShopThemeEntity { ShopID = 1001, ThemeID = 5, TimeRankTimerExists = "0" }));
            PhpAccess.InsertShopTheme(Dated(new ShopThemeEntity { ShopID = 1002, ThemeID = 5, TimeRankTimerExists = "0" }));
            Assert.Single(PhpAccess.SelectShopTheme(1001));
            // Shop 1002 is counted here as well, so the lookup by theme is not limited to one
            // shop.
            Assert.Equal(2, PhpAccess.SelectShopThemeByThemeId(5).Count);
            ShopThemeEntity shopTheme = PhpAccess.SelectShopTheme(1001, 5).Single();
            shopTheme.TimeRankTimerExists = "1";
            PhpAccess.UpdateShopTheme(shopTheme);
            Assert.Equal("1", PhpAccess.SelectShopTheme(1001, 5).Single().TimeRankTimerExists);
            Assert.True(PhpAccess.DeleteShopTheme(1001, 5));
            Assert.Empty(PhpAccess.SelectShopTheme(1001));
        }

        [Fact]
        public void YoubiMaster_Find()
        {
            // The seeded weekdays come back in a fixed order, starting with Sunday.
            Assert.Equal(new[] { "日曜日", "月曜日", "火曜日", "水曜日", "木曜日", "金曜日", "土曜日" }, PhpAccess.FindYoubiMaster().Select(y => y.YoubiName));
        }

        [Fact]
        public void PrefMaster_InsertFindDelete()
        {
            PhpAccess.InsertPrefMaster(Dated(new PrefMasterEntity { PrefID = "13", PrefName = "東京都" }));
            PhpAccess.InsertPrefMaster(Dated(new PrefMasterEntity { PrefID = "27", PrefName = "大阪府" }));
            Assert.Equal("東京都", PhpAccess.FindPrefMaster().Single(p => p.PrefID == "13").PrefName);
            // Deletion takes the fetched entity rather than an ID.
            PhpAccess.DeletePrefMaster(PhpAccess.FindPrefMaster().Single(p => p.PrefID == "13"));
            Assert.Equal(new[] { "27" }, PhpAccess.FindPrefMaster().Select(p => p.PrefID));
        }

        [Fact]
        public void FixedLists_TermContentIconGenre()
        {
            // These lists have no insert calls here; their values come only from Seed.
            Assert.Equal("m0", PhpAccess.FindTermMaster().Single(t => t.TermID == "10").TermValue);
            Assert.Equal(new[] { "特集", "最新情報" }, PhpAccess.FindContentMaster().Select(c => c.ContentName));
            Assert.Equal("5", PhpAccess.FindIconMaster().Single(i => i.IconName == "おすすめコース").IconValue);
            Assert.Equal("30", PhpAccess.FindGenreMaster().Single(g => g.GenreName == "空席情報").GenreValue);
        }
    }
}
