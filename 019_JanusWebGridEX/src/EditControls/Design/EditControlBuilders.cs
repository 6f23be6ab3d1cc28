namespace Janus.Web.GridEX.EditControls.Design
{
	/// <summary>
	/// Maps the child tags of an <see cref="EditBox"/> to the objects the control takes.
	/// </summary>
	internal class EditBoxControlBuilder : PRIREREL
	{
		protected override void FillFilteredProperties()
		{
			_filteredProperties.Add("ClientEvents", typeof(EditBaseClientEvents));
		}
	}

	/// <summary>
	/// Maps the child tags of an <see cref="IntegerUpDown"/> to the objects the control takes.
	/// </summary>
	internal class IntegerUpDownControlBuilder : PRIREREL
	{
		protected override void FillFilteredProperties()
		{
			_filteredProperties.Add("ClientEvents", typeof(EditBaseClientEvents));
			_filteredProperties.Add("StoredSchemeItem", typeof(StoredSchemeItem));
		}
	}

	/// <summary>
	/// Maps the child tags of a <see cref="ComboBox"/> to the objects the control takes.
	/// </summary>
	internal class ComboBoxControlBuilder : PRIREREL
	{
		protected override void FillFilteredProperties()
		{
			_filteredProperties.Add("ComboBoxItem", typeof(ComboBoxItem));
			_filteredProperties.Add("ClientEvents", typeof(ComboBoxClientEvents));
			_filteredProperties.Add("LoadingOnDemandSettings", typeof(ComboBoxLoadingOnDemandSettings));
			_filteredProperties.Add("StoredSchemeItem", typeof(StoredSchemeItem));
			_filteredProperties.Add("ItemTemplate", typeof(ComboBoxItemTemplate));
			_filteredProperties.Add("SelectedFormatStyle", typeof(GridEXFormatStyle));
		}
	}
}
