namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
        internal void v()
        {
            a(false);
        }
	}
}
