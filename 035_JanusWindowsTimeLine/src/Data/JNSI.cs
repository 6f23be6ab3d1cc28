namespace Janus.Windows.TimeLine.Data
{
    class JNSI
    {
        internal TimeLineGroupRow row;

        internal JNSI()
        {
        }
    }
}
