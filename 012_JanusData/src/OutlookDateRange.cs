/*
 * Relative date ranges, listed from NullDate through past periods, Today and the seven days of the
 * current week to future periods. Values are numbered from 0 in declaration order, so NullDate is
 * 0, Today is 8 and BeyondNextMonth is 22.
 */
namespace Janus.Data
{
    public enum OutlookDateRange
    {
        NullDate,
        Older,
        LastMonth,
        EarlierThisMonth,
        ThreeWeeksAgo,
        TwoWeeksAgo,
        LastWeek,
        Yesterday,
        Today,
        FirstDayCurrentWeek,
        SecondDayCurrentWeek,
        ThirdDayCurrentWeek,
        FourthDayCurrentWeek,
        FifthDayCurrentWeek,
        SixthDayCurrentWeek,
        SeventhDayCurrentWeek,
        Tomorrow,
        NextWeek,
        TwoWeeksAway,
        ThreeWeeksAway,
        LaterThisMonth,
        NextMonth,
        BeyondNextMonth,

    }
}
