namespace Janus.Windows.TimeLine.Data
{
    class JNSH
    {
        internal TimeLineItem item;

        internal JNSH()
        {
        }
    }
}
