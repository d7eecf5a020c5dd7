using System;
using System.Linq;
using ValriTia;
using Xunit;
using static DortaVio.Tests.ApiServerFixture;

namespace DortaVio.Tests
{
    [Collection("api")]
    public class ShopCustomerTests
    {
        /// <summary>
        /// Kept so a test can reload the server with a changed copy of Seed.
        /// </summary>
        private readonly ApiServerFixture fixture;

        public ShopCustomerTests(ApiServerFixture prmFixture)
        {
            fixture = prmFixture;
            fixture.Server.Load(Seed);
        }

        [Fact]
        public void ShopMaster_FindSelectUpdateDelete()
        {
            // Seed holds 8 shops and 7 customers; later counts depend on these totals.
            Assert.Equal(8, PhpAccess.FindShopMaster().Count);
            Assert.Equal(new long[] { 1007 }, PhpAccess.SelectShopMaster(2).Select(s => s.ShopID));
            Assert.Equal(new long[] { 1001, 1002 }, PhpAccess.SelectShopMaster("bl0001").Select(s => s.ShopID));

            // The L suffix selects the single-shop overload; a plain 1001 would bind to the int
            // overload, which returns a list.
            ShopMasterEntity shop = PhpAccess.SelectShopMaster(1001L);
            Assert.Equal("居酒屋 一番", shop.ShopName);
            // Dates that were never set come back as CommonDefine.NullDate.
            Assert.Equal(CommonDefine.NullDate, shop.DelScheduleDate);
            shop.ShopName = "居酒屋 一番館";
            PhpAccess.UpdateShopMaster(shop);
            Assert.Equal("居酒屋 一番館", PhpAccess.SelectShopMaster(1001L).ShopName);

            Assert.True(PhpAccess.DeleteShopMaster(1008));
            Assert.Equal(7, PhpAccess.FindShopMaster().Count);
        }

        [Fact]
        public void CustomerMaster_FindSelectUpdateDelete()
        {
            Assert.Equal(7, PhpAccess.FindCustomerMaster().Count);

            CustomerMasterEntity customer = PhpAccess.SelectCustomerMaster("bl0002");
            Assert.Equal("店舗なし 契約者B", customer.CustomerName);
            Assert.Equal(CommonDefine.NullDate, customer.OchiDate);
            Assert.Equal(CommonDefine.NullDate, customer.KakuninDate);
            customer.CustomerTel = "03-1111-2222";
            Assert.True(PhpAccess.UpdateCustomerMaster(customer));
            Assert.Equal("03-1111-2222", PhpAccess.SelectCustomerMaster("bl0002").CustomerTel);

            Assert.True(PhpAccess.DeleteCustomerMaster("bl0005"));
            // A missing customer comes back as an entity with a null BelmeniaID, not as null.
            Assert.Null(PhpAccess.SelectCustomerMaster("bl0005").BelmeniaID);
            Assert.Equal(6, PhpAccess.FindCustomerMaster().Count);
        }

        [Fact]
        public void GroupMaster_SelectDelete()
        {
            GroupMasterEntity group = PhpAccess.SelectGroupMaster("bl0001").Single();
            Assert.Equal("g0001", group.GroupID);
            Assert.True(PhpAccess.DeleteGroupMaster(group));
            Assert.Empty(PhpAccess.SelectGroupMaster("bl0001"));
        }

        /// <summary>A row in every table that DeleteUtil.DeleteShop empties.</summary>
        private static void FillShop(long prmShopId)
        {
            PhpAccess.InsertTimer(Dated(new TimerEntity { ShopID = prmShopId, ContentID = "1", TimerID = 1, Time = "10:00" }));
            PhpAccess.InsertTimeRankTimer(Dated(new TimeRankTimerEntity { ShopID = prmShopId, ThemeID = 5, ThemeType = "1", TimerID = 1, Time = "10:00" }));
            PhpAccess.InsertTimerTemplate(Dated(new TimerTemplateEntity { ShopID = prmShopId, ContentID = "1", YoubiID = "1", Valid = true, Time1 = "10:00" }));
            PhpAccess.InsertTopics(Dated(new TopicsEntity { ShopID = prmShopId, SubContentID = "1", TemplateID = 1, TopicsContent = "t" }));
            PhpAccess.InsertTokusyu(Dated(new TokusyuEntity { ShopID = prmShopId, SubContentID = "1", TemplateID = 1, CatchCopy = "c" }));
            PhpAccess.InsertSaishin(Dated(new SaishinEntity { ShopID = prmShopId, SubContentID = "1", TemplateID = 1, PR = "p" }));
            PhpAccess.InsertKuuseki(Dated(new KuusekiEntity { ShopID = prmShopId, ContentID = "1", TimerID = 1, KuusekiId = "2" }));
            PhpAccess.InsertHotpepperMessage(Dated(new HotpepperMessageEntity { ShopID = prmShopId, SubContentID = "1", TemplateID = 1, HotpepperMessage = "m" }));
            PhpAccess.InsertHitosaraOshiraseboard(Dated(new HitosaraOshiraseboardEntity { ShopID = prmShopId, SubContentID = "1", TemplateID = 1, HitosaraOshiraseboardTitle = "h" }));
            PhpAccess.InsertUpdateCount(Dated(new UpdateCountEntity { ShopID = prmShopId, ContentID = "1", Count = 3 }));
            PhpAccess.InsertTimeRankState(Dated(new TimeRankStateEntity { ShopID = prmShopId, ContentID = "1", ThemeID = 5, TimerState = "1" }));
            PhpAccess.InsertPageView(Dated(new PageViewEntity { ShopID = prmShopId, PvTime = "10", PvTimeCount = 4 }));
            PhpAccess.InsertShopTheme(Dated(new ShopThemeEntity { ShopID = prmShopId, ThemeID = 5, TimeRankTimerExists = "1" }));
        }

        /// <summary>
        /// The single-row selects return an empty entity when nothing matches, so a row counts only
        /// when its ShopID equals prmShopId. FillShop adds one row per table, so a full shop gives
        /// 13.
        /// </summary>
        private static int RowsOfShop(long prmShopId)
        {
            return PhpAccess.SelectTimer(prmShopId, "1").Count + PhpAccess.SelectTimeRankTimer(prmShopId).Count
                + (PhpAccess.SelectTimerTemplate(prmShopId, "1", "1").ShopID == prmShopId ? 1 : 0)
                + PhpAccess.SelectTopics(prmShopId).Count + PhpAccess.SelectTokusyu(prmShopId).Count + PhpAccess.SelectSaishin(prmShopId).Count
                + PhpAccess.SelectKuuseki(prmShopId).Count + PhpAccess.SelectHotpepperMessage(prmShopId).Count
                + PhpAccess.SelectHitosaraOshiraseboard(prmShopId).Count + (PhpAccess.SelectUpdateCount(prmShopId, "1").ShopID == prmShopId ? 1 : 0)
                + (PhpAccess.SelectTimeRankState(prmShopId, "1").ShopID == prmShopId ? 1 : 0) + PhpAccess.SelectPageView(prmShopId).Count
                + PhpAccess.SelectShopTheme(prmShopId).Count;
        }

        [Fact]
        public void DeleteShop_EmptiesEveryTableOfTheShop_AndKeepsTheMasterWhenAskedTo()
        {
            FillShop(1001);
            // Shop 1002 is filled as well, so the test can show that DeleteShop removes rows of
            // shop 1001 only.
            FillShop(1002);
            Assert.Equal(13, RowsOfShop(1001));

            // With true, every dependent table is emptied but the ShopMaster row stays; the
            // default call on 238 removes it too.
            Assert.True(DeleteUtil.DeleteShop(1001, true));
            Assert.Equal(0, RowsOfShop(1001));
            Assert.Equal(1001, PhpAccess.SelectShopMaster(1001L).ShopID);
            Assert.Equal(13, RowsOfShop(1002));

            Assert.True(DeleteUtil.DeleteShop(1001));
            // A deleted shop comes back as an entity with ShopID 0.
            Assert.Equal(0, PhpAccess.SelectShopMaster(1001L).ShopID);
        }

        [Fact]
        public void DeleteCustomer_MarksThePassword_OrRemovesTheCustomer()
        {
            // One second of slack below keeps the range valid if DeleteDate loses sub-second
            // precision when stored.
            DateTime before = DateTime.Now.AddSeconds(-1);
            Assert.True(DeleteUtil.DeleteCustomer("bl0004"));
            CustomerMasterEntity customer = PhpAccess.SelectCustomerMaster("bl0004");
            // Without the flag, the customer row stays but the password gains a "!" prefix and
            // DeleteDate is set. Shops and groups are removed, and the login check then fails.
            Assert.Equal("!pass0004", customer.BelmeniaPassword);
            Assert.InRange(customer.DeleteDate, before, DateTime.Now);
            Assert.Empty(PhpAccess.SelectShopMaster("bl0004"));
            Assert.Empty(PhpAccess.SelectGroupMaster("bl0004"));
            Assert.False(Check.IsValidId(customer.BelmeniaID, customer.BelmeniaPassword));

            // With true, the customer row itself is removed.
            Assert.True(DeleteUtil.DeleteCustomer("bl0006", true));
            Assert.Null(PhpAccess.SelectCustomerMaster("bl0006").BelmeniaID);
            Assert.Empty(PhpAccess.SelectShopMaster("bl0006"));

            //削除できないグループ（引用符入りのID）の後のグループが削除できても、店舗と契約者は残る
            string group = Seed.Split('\n').Single(l => l.Contains("\"g0001\""));
            // Places a copy of the g0001 line before it with a literal quote in the ID; the first
            // group then cannot be deleted, so DeleteCustomer returns false while the shops and
            // the password stay unchanged.
            fixture.Server.Load(Seed.Replace(group, group.Replace("g0001", "g\\\"0000") + "\n" + group));
            Assert.Equal(2, PhpAccess.SelectGroupMaster("bl0001").Count);
            Assert.False(DeleteUtil.DeleteCustomer("bl0001"));
            Assert.Equal(2, PhpAccess.SelectShopMaster("bl0001").Count);
            Assert.Equal("pass0001", PhpAccess.SelectCustomerMaster("bl0001").BelmeniaPassword);
        }
    }
}
