namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		// The list of filter conditions that the filter row's condition button opens.
		private Janus.Windows.GridEX.EditControls.ValueListDropDown filterConditionList;
	}
}
