namespace Janus.Windows.TimeLine.Data
{
    class ItemRowTag
    {
        internal TimeLineItem item;

        internal ItemRowTag()
        {
        }
    }
}
