/*
 * Wraps one TimeLineItem reference; item stays null until assigned.
 */
namespace Janus.Windows.TimeLine.Data
{
    class ItemTag
    {
        internal TimeLineItem item;

        internal ItemTag()
        {
        }
    }
}
