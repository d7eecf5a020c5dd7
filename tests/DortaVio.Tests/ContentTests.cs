using System.Linq;
using ValriTia;
using Xunit;
using static DortaVio.Tests.ApiServerFixture;

namespace DortaVio.Tests
{
    [Collection("api")]
    public class ContentTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so the seed is reloaded before every test and
        /// undoes the previous test's writes.
        /// </summary>
        public ContentTests(ApiServerFixture prmFixture)
        {
            prmFixture.Server.Load(Seed);
        }

        [Fact]
        public void Timers_InsertFindSelectUpdateDelete()
        {
            // Dated is needed because an unset DateTime is MinValue, which can't be written.
            PhpAccess.InsertTimer(Dated(new TimerEntity { ShopID = 1001, ContentID = "1", TimerID = 1, Time = "10:00", SubContentID = "s1", TemplateID = 1 }));
            PhpAccess.InsertTimer(Dated(new TimerEntity { ShopID = 1001, ContentID = "1", TimerID = 2, Time = "12:00", SubContentID = "s1", TemplateID = 1 }));
            Assert.Equal(2, PhpAccess.FindTimer().Count);
            // With a string content ID, SelectTimer returns a list. With the timer ID at 125, it
            // returns one entity.
            Assert.Equal(2, PhpAccess.SelectTimer(1001, "1").Count);

            TimerEntity timer = PhpAccess.SelectTimer(1001, 2);
            Assert.Equal("12:00", timer.Time);
            timer.Time = "13:00";
            PhpAccess.UpdateTimer(timer);
            Assert.Equal("13:00", PhpAccess.SelectTimer(1001, 2).Time);

            // Delete takes only a shop ID and removes all of that shop's rows. Both timers belong
            // to 1001, so nothing is left.
            Assert.True(PhpAccess.DeleteTimer(1001));
            Assert.Empty(PhpAccess.FindTimer());
        }

        [Fact]
        public void TimerTemplates_AndTheTimerView()
        {
            var template = Dated(new TimerTemplateEntity { ShopID = 1001, ContentID = "1", YoubiID = "1", Valid = true, Time1 = "10:00", SubContentID1 = "s1", TemplateID1 = 7, KuusekiId1 = "2" });
            PhpAccess.InsertTimerTemplate(template);
            template.Time2 = "18:00";
            // The same object is inserted again under the same shop, content and youbi key. The
            // read below expects its Time2 of "18:00".
            PhpAccess.InsertTimerTemplate(template);
            // This template adds no view row. The three-time assertion below requires that.
            PhpAccess.InsertTimerTemplate(Dated(new TimerTemplateEntity { ShopID = 1002, ContentID = "1", YoubiID = "1", Valid = false, Time1 = "10:00" }));

            TimerTemplateEntity read = PhpAccess.SelectTimerTemplate(1001, "1", "1");
            Assert.True(read.Valid);
            Assert.Equal("18:00", read.Time2);
            Assert.Equal("2", read.KuusekiId1);
            read.Time3 = "21:00";
            PhpAccess.UpdateTimerTemplate(read);
            Assert.Equal("21:00", PhpAccess.SelectTimerTemplate(1001, "1", "1").Time3);

            // The view gives one row per filled Time slot, in slot order. The 18:00 and 21:00 rows
            // come from Time2 and Time3.
            Assert.Equal(new[] { "10:00", "18:00", "21:00" }, PhpAccess.FindViewTimer().Select(v => v.Time));
            ViewTimerEntity view = PhpAccess.SelectViewTimer("10:00", "1", "1").Single();
            Assert.Equal("居酒屋 一番", view.ShopName);
            // ShopName and LoginID are not set on the template. They come from the seed's data for
            // shop 1001.
            Assert.Equal("gnavi_a1", view.LoginID);
            // TemplateID is taken from TemplateID1, the slot that holds 10:00.
            Assert.Equal(7, view.TemplateID);

            Assert.True(PhpAccess.DeleteTimerTemplate(1001));
            Assert.Empty(PhpAccess.FindViewTimer());
        }

        [Fact]
        public void Tokusyu_InsertFindSelectUpdateDelete()
        {
            PhpAccess.InsertTokusyu(Dated(new TokusyuEntity { ShopID = 1001, SubContentID = "s1", TemplateID = 1, CatchCopy = "本日のおすすめ" }));
            PhpAccess.InsertTokusyu(Dated(new TokusyuEntity { ShopID = 1002, SubContentID = "s1", TemplateID = 1, CatchCopy = "宴会" }));
            Assert.Equal(2, PhpAccess.FindTokusyu().Count);
            // Selecting by shop alone returns a list. Adding sub content and template IDs returns
            // one entity.
            Assert.Single(PhpAccess.SelectTokusyu(1001));
            TokusyuEntity tokusyu = PhpAccess.SelectTokusyu(1001, "s1", 1);
            Assert.Equal("本日のおすすめ", tokusyu.CatchCopy);
            tokusyu.CatchCopy = "週末限定";
            PhpAccess.UpdateTokusyu(tokusyu);
            Assert.Equal("週末限定", PhpAccess.SelectTokusyu(1001, "s1", 1).CatchCopy);
            // Only shop 1001's rows go; shop 1002's row stays.
            Assert.True(PhpAccess.DeleteTokusyu(1001));
            Assert.Empty(PhpAccess.SelectTokusyu(1001));
        }

        [Fact]
        public void Saishin_InsertFindSelectUpdateDelete()
        {
            PhpAccess.InsertSaishin(Dated(new SaishinEntity { ShopID = 1001, SubContentID = "s1", TemplateID = 1, PR = "新メニュー" }));
            PhpAccess.InsertSaishin(Dated(new SaishinEntity { ShopID = 1002, SubContentID = "s1", TemplateID = 1, PR = "営業時間" }));
            Assert.Equal(2, PhpAccess.FindSaishin().Count);
            Assert.Single(PhpAccess.SelectSaishin(1001));
            SaishinEntity saishin = PhpAccess.SelectSaishin(1001, "s1", 1);
            Assert.Equal("新メニュー", saishin.PR);
            saishin.PR = "季節のメニュー";
            PhpAccess.UpdateSaishin(saishin);
            Assert.Equal("季節のメニュー", PhpAccess.SelectSaishin(1001, "s1", 1).PR);
            Assert.True(PhpAccess.DeleteSaishin(1001));
            Assert.Empty(PhpAccess.SelectSaishin(1001));
        }

        [Fact]
        public void Topics_InsertFindSelectUpdateDelete()
        {
            PhpAccess.InsertTopics(Dated(new TopicsEntity { ShopID = 1001, SubContentID = "s1", TemplateID = 1, TopicsContent = "貸切OK", TermID = "3" }));
            PhpAccess.InsertTopics(Dated(new TopicsEntity { ShopID = 1002, SubContentID = "s1", TemplateID = 1, TopicsContent = "禁煙" }));
            Assert.Equal(2, PhpAccess.FindTopics().Count);
            Assert.Single(PhpAccess.SelectTopics(1001));
            TopicsEntity topics = PhpAccess.SelectTopics(1001, "s1", 1);
            Assert.Equal("貸切OK", topics.TopicsContent);
            Assert.Equal("3", topics.TermID);
            topics.TopicsContent = "貸切不可";
            PhpAccess.UpdateTopics(topics);
            Assert.Equal("貸切不可", PhpAccess.SelectTopics(1001, "s1", 1).TopicsContent);
            // The count is still 2 after the update, so updating replaced the row rather than
            // adding one.
            Assert.Equal(2, PhpAccess.FindTopics().Count);
            Assert.True(PhpAccess.DeleteTopics(1001));
            Assert.Empty(PhpAccess.SelectTopics(1001));
        }

        [Fact]
        public void HotpepperMessages_InsertFindSelectUpdateDelete()
        {
            PhpAccess.InsertHotpepperMessage(Dated(new HotpepperMessageEntity { ShopID = 1001, SubContentID = "s1", TemplateID = 1, HotpepperMessage = "ご予約受付中" }));
            PhpAccess.InsertHotpepperMessage(Dated(new HotpepperMessageEntity { ShopID = 1002, SubContentID = "s1", TemplateID = 1, HotpepperMessage = "満席" }));
            Assert.Equal(2, PhpAccess.FindHotpepperMessage().Count);
            Assert.Single(PhpAccess.SelectHotpepperMessage(1001));
            HotpepperMessageEntity message = PhpAccess.SelectHotpepperMessage(1001, "s1", 1);
            Assert.Equal("ご予約受付中", message.HotpepperMessage);
            message.HotpepperMessage = "本日満席";
            PhpAccess.UpdateHotpepperMessage(message);
            Assert.Equal("本日満席", PhpAccess.SelectHotpepperMessage(1001, "s1", 1).HotpepperMessage);
            Assert.Equal(2, PhpAccess.FindHotpepperMessage().Count);
            Assert.True(PhpAccess.DeleteHotpepperMessage(1001));
            Assert.Empty(PhpAccess.SelectHotpepperMessage(1001));
        }

        [Fact]
        public void HitosaraOshiraseboard_InsertFindSelectUpdateDelete()
        {
            PhpAccess.InsertHitosaraOshiraseboard(Dated(new HitosaraOshiraseboardEntity { ShopID = 1001, SubContentID = "s1", TemplateID = 1, HitosaraOshiraseboardTitle = "お知らせ", HitosaraOshiraseboardDaySpan = 7 }));
            PhpAccess.InsertHitosaraOshiraseboard(Dated(new HitosaraOshiraseboardEntity { ShopID = 1002, SubContentID = "s1", TemplateID = 1, HitosaraOshiraseboardTitle = "休業" }));
            Assert.Equal(2, PhpAccess.FindHitosaraOshiraseboard().Count);
            Assert.Single(PhpAccess.SelectHitosaraOshiraseboard(1001));
            HitosaraOshiraseboardEntity board = PhpAccess.SelectHitosaraOshiraseboard(1001, "s1", 1);
            Assert.Equal("お知らせ", board.HitosaraOshiraseboardTitle);
            Assert.Equal(7, board.HitosaraOshiraseboardDaySpan);
            board.HitosaraOshiraseboardTitle = "臨時休業";
            PhpAccess.UpdateHitosaraOshiraseboard(board);
            Assert.Equal("臨時休業", PhpAccess.SelectHitosaraOshiraseboard(1001, "s1", 1).HitosaraOshiraseboardTitle);
            Assert.Equal(2, PhpAccess.FindHitosaraOshiraseboard().Count);
            Assert.True(PhpAccess.DeleteHitosaraOshiraseboard(1001));
            Assert.Empty(PhpAccess.SelectHitosaraOshiraseboard(1001));
        }

        [Fact]
        public void UpdateCounts_InsertFindSelectUpdateDelete()
        {
            // Both rows share shop 1001 and differ only by content ID. The check at 258 shows the
            // update touched one row only.
            PhpAccess.InsertUpdateCount(Dated(new UpdateCountEntity { ShopID = 1001, ContentID = "1", Count = 3 }));
            PhpAccess.InsertUpdateCount(Dated(new UpdateCountEntity { ShopID = 1001, ContentID = "2", Count = 5 }));
            Assert.Equal(2, PhpAccess.FindUpdateCount().Count);
            UpdateCountEntity count = PhpAccess.SelectUpdateCount(1001, "1");
            Assert.Equal(3, count.Count);
            count.Count = 4;
            PhpAccess.UpdateUpdateCount(count);
            Assert.Equal(4, PhpAccess.SelectUpdateCount(1001, "1").Count);
            Assert.Equal(5, PhpAccess.SelectUpdateCount(1001, "2").Count);
            Assert.True(PhpAccess.DeleteUpdateCount(1001));
            Assert.Empty(PhpAccess.FindUpdateCount());
        }

        [Fact]
        public void Kuuseki_InsertSelectDelete()
        {
            // Before any insert, a missing row reads as an entity with KuusekiId "0", not null.
            Assert.Equal("0", PhpAccess.SelectKuuseki(1001, "1", 1).KuusekiId);
            PhpAccess.InsertKuuseki(Dated(new KuusekiEntity { ShopID = 1001, ContentID = "1", TimerID = 1, KuusekiId = "2" }));
            PhpAccess.InsertKuuseki(Dated(new KuusekiEntity { ShopID = 1001, ContentID = "1", TimerID = 2, KuusekiId = "3" }));
            Assert.Equal("3", PhpAccess.SelectKuuseki(1001, "1", 2).KuusekiId);
            Assert.Equal(2, PhpAccess.SelectKuuseki(1001).Count);
            Assert.True(PhpAccess.DeleteKuuseki(1001));
            Assert.Empty(PhpAccess.SelectKuuseki(1001));
        }

        [Fact]
        public void PageViews_InsertFindSelectUpdateDelete()
        {
            PhpAccess.InsertPageView(Dated(new PageViewEntity { ShopID = 1001, PvTime = "10", PvTimeCount = 4 }));
            PhpAccess.InsertPageView(Dated(new PageViewEntity { ShopID = 1002, PvTime = "10", PvTimeCount = 1 }));
            // A count of 2 after two inserts means the seed holds no page views, so Single below
            // is safe.
            Assert.Equal(2, PhpAccess.FindPageView().Count);
            PageViewEntity pageView = PhpAccess.SelectPageView(1001).Single();
            pageView.PvTimeCount = 9;
            PhpAccess.UpdatePageView(pageView);
            Assert.Equal(9, PhpAccess.SelectPageView(1001).Single().PvTimeCount);
            Assert.True(PhpAccess.DeletePageView(1001));
            Assert.Empty(PhpAccess.SelectPageView(1001));
        }

        [Fact]
        public void LogTable_InsertFindSelect()
        {
            PhpAccess.InsertLogTable(Dated(new LogTableEntity { BelmeniaID = "bl0001", ShopID = 1001, ContentID = "1", LogText = "更新しました" }));
            PhpAccess.InsertLogTable(Dated(new LogTableEntity { BelmeniaID = "bl0001", ShopID = 1001, ContentID = "2", LogText = "更新しました" }));
            PhpAccess.InsertLogTable(Dated(new LogTableEntity { BelmeniaID = "bl0001", ShopID = 1002, ContentID = "1", LogText = "更新しました" }));
            // The seed has no log rows. No delete is tested here, and the next test's reload
            // clears these rows.
            Assert.Equal(3, PhpAccess.FindLogTable().Count);
            Assert.Equal(2, PhpAccess.SelectLogTable(1001).Count);
            Assert.Equal("1", PhpAccess.SelectLogTable(1001, "1").Single().ContentID);
        }
    }
}
