/*
 * Wraps one TimeLineGroupRow reference; row stays null until assigned.
 */
namespace Janus.Windows.TimeLine.Data
{
    class GroupRowTag
    {
        internal TimeLineGroupRow row;

        internal GroupRowTag()
        {
        }
    }
}
