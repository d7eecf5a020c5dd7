using System;
using System.Linq;
using ValriTia;
using Xunit;
using static DortaVio.Tests.ApiServerFixture;

namespace DortaVio.Tests
{
    [Collection("api")]
    public class TimeRankTests
    {
        public TimeRankTests(ApiServerFixture prmFixture)
        {
            prmFixture.Server.Load(Seed);
        }

        [Fact]
        public void TimeRanks_SelectByDateKeepsThatDayOnly()
        {
            // Day, the next day, and the last second before Day's midnight test both edges of the
            // day filter.
            foreach (DateTime writeDate in new[] { Day, Day.AddDays(1), Day.Date.AddSeconds(-1) })
            {
                TimeRankEntity timeRank = Dated(new TimeRankEntity { ThemeID = 5, ThemeType = "1" });
                timeRank.WriteDate = writeDate;
                PhpAccess.InsertTimeRank(timeRank);
            }
            // A theme 6 row shows that filtering and deleting by theme 5 leave other themes alone.
            PhpAccess.InsertTimeRank(Dated(new TimeRankEntity { ThemeID = 6, ThemeType = "1" }));
            Assert.Equal(3, PhpAccess.SelectTimeRank(5).Count);

            // Only rows whose WriteDate falls on the given calendar day are kept, so 23:59:59 of
            // the previous day is excluded.
            Assert.Equal(new[] { Day }, PhpAccess.SelectTimeRank(5, Day.Date).Select(t => t.WriteDate));
            // The overload that takes an already fetched list must apply the same day filter.
            Assert.Equal(new[] { Day.AddDays(1) }, PhpAccess.SelectTimeRank(5, Day.Date.AddDays(1), PhpAccess.SelectTimeRank(5)).Select(t => t.WriteDate));

            PhpAccess.DeleteTimeRank(5);
            Assert.Empty(PhpAccess.SelectTimeRank(5));
            Assert.Single(PhpAccess.SelectTimeRank(6));
        }

        [Fact]
        public void TimeRankSchedules_InsertFindSelectUpdateDelete()
        {
            PhpAccess.InsertTimeRankSchedule(Dated(new TimeRankScheduleEntity { ThemeID = 5, ServerID = 1, BetweenDay = 1 }));
            PhpAccess.InsertTimeRankSchedule(Dated(new TimeRankScheduleEntity { ThemeID = 6, ServerID = 1, BetweenDay = 1 }));
            Assert.Equal(2, PhpAccess.FindTimeRankSchedule().Count);
            TimeRankScheduleEntity schedule = PhpAccess.SelectTimeRankSchedule(5);
            schedule.BetweenDay = 7;
            // ScheduleDate and BetweenDay must both persist, while schedule 6 keeps its own
            // BetweenDay.
            schedule.ScheduleDate = Day.AddDays(7);
            PhpAccess.UpdateTimeRankSchedule(schedule);
            Assert.Equal(Day.AddDays(7), PhpAccess.SelectTimeRankSchedule(5).ScheduleDate);
            Assert.Equal(7, PhpAccess.SelectTimeRankSchedule(5).BetweenDay);
            Assert.Equal(1, PhpAccess.SelectTimeRankSchedule(6).BetweenDay);
            PhpAccess.DeleteTimeRankSchedule(5);
            Assert.Single(PhpAccess.FindTimeRankSchedule());
        }

        [Fact]
        public void TimeRankShopNums_InsertSelectUpdate()
        {
            PhpAccess.InsertTimeRankShopNum(Dated(new TimeRankShopNumEntity { ThemeID = 5, ThemeType = "1", ShopNum = 20 }));
            // ShopNum is keyed by theme and type together, so type "2" keeps 30 after type "1"
            // changes.
            PhpAccess.InsertTimeRankShopNum(Dated(new TimeRankShopNumEntity { ThemeID = 5, ThemeType = "2", ShopNum = 30 }));
            TimeRankShopNumEntity shopNum = PhpAccess.SelectTimeRankShopNum(5, "1");
            Assert.Equal(20, shopNum.ShopNum);
            shopNum.ShopNum = 25;
            PhpAccess.UpdateTimeRankShopNum(shopNum);
            Assert.Equal(25, PhpAccess.SelectTimeRankShopNum(5, "1").ShopNum);
            Assert.Equal(30, PhpAccess.SelectTimeRankShopNum(5, "2").ShopNum);
        }

        [Fact]
        public void TimeRankStates_InsertSelectUpdateDelete()
        {
            PhpAccess.InsertTimeRankState(Dated(new TimeRankStateEntity { ShopID = 1001, ContentID = "1", ThemeID = 5, TimerState = "0" }));
            // A second insert for the same shop and content replaces the first: theme 5 still has
            // two rows, and the state read back is "1".
            PhpAccess.InsertTimeRankState(Dated(new TimeRankStateEntity { ShopID = 1001, ContentID = "1", ThemeID = 5, TimerState = "1" }));
            PhpAccess.InsertTimeRankState(Dated(new TimeRankStateEntity { ShopID = 1002, ContentID = "1", ThemeID = 5, TimerState = "0" }));
            Assert.Equal(2, PhpAccess.SelectTimeRankStateByThemeId(5).Count);
            TimeRankStateEntity state = PhpAccess.SelectTimeRankState(1001, "1");
            Assert.Equal("1", state.TimerState);
            state.TimerState = "2";
            PhpAccess.UpdateTimeRankState(state);
            Assert.Equal("2", PhpAccess.SelectTimeRankState(1001, "1").TimerState);
            // Deletes by shop only, so shop 1002's row for theme 5 remains.
            Assert.True(PhpAccess.DeleteTimeRankState(1001));
            Assert.Single(PhpAccess.SelectTimeRankStateByThemeId(5));
        }

        [Fact]
        public void TimeRankTimers_InsertFindSelectUpdateDelete()
        {
            PhpAccess.InsertTimeRankTimer(Dated(new TimeRankTimerEntity { ShopID = 1001, ThemeID = 5, ThemeType = "1", TimerID = 1, Time = "10:00" }));
            PhpAccess.InsertTimeRankTimer(Dated(new TimeRankTimerEntity { ShopID = 1001, ThemeID = 5, ThemeType = "1", TimerID = 2, Time = "11:00" }));
            PhpAccess.InsertTimeRankTimer(Dated(new TimeRankTimerEntity { ShopID = 1001, ThemeID = 6, ThemeType = "1", TimerID = 1, Time = "12:00" }));
            Assert.Equal(3, PhpAccess.FindTimeRankTimer().Count);
            Assert.Equal(3, PhpAccess.SelectTimeRankTimer(1001).Count);
            // Each overload narrows further: shop, then shop, theme and type, then one timer ID.
            Assert.Equal(2, PhpAccess.SelectTimeRankTimer(1001, 5, "1").Count);

            TimeRankTimerEntity timer = PhpAccess.SelectTimeRankTimer(1001, 5, "1", 2);
            Assert.Equal("11:00", timer.Time);
            timer.Time = "11:30";
            PhpAccess.UpdateTimeRankTimer(timer);
            Assert.Equal("11:30", PhpAccess.SelectTimeRankTimer(1001, 5, "1", 2).Time);

            // With a theme, only that theme's timers go; the shop-only call on 369 removes the
            // rest.
            PhpAccess.DeleteTimeRankTimer(1001, 5);
            Assert.Equal(new long[] { 6 }, PhpAccess.SelectTimeRankTimer(1001).Select(t => t.ThemeID));
            Assert.True(PhpAccess.DeleteTimeRankTimer(1001));
            Assert.Empty(PhpAccess.FindTimeRankTimer());
        }
    }
}
