using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX
{
	///<exclude/>
	public partial class GridEXTable : JanusTableBase, IFormatStyleOwner, IJanusXmlLayoutsSupport
	{
		#region Serialization

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (AllowAddNew != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒪᓍᓍᒷᓎᓠ"), AllowAddNew);
			if (AllowChildTableGroups != InheritableBoolean.Default)
				info.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ"), AllowChildTableGroups);
			if (DataMember != string.Empty) info.AddValue(global::a.ciu("ᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛ"), DataMember);
			if (DynamicFiltering != InheritableBoolean.Default)
				info.AddValue(global::a.ciu("ᒭᓢᓗᓊᓖᓒᓌᒯᓒᓕᓝᓎᓛᓒᓗᓐ"), DynamicFiltering);
			if (!FilterParentRows) info.AddValue(global::a.ciu("ᒯᓒᓕᓝᓎᓛᒹᓊᓛᓎᓗᓝᒻᓘᓠᓜ"), FilterParentRows);
			if (GroupTotals != GroupTotals.Default) info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᓜ"), GroupTotals);
			if (Key != string.Empty) info.AddValue(global::a.ciu("ᒴᓎᓢ"), Key);
			if (NewRowPosition != NewRowPosition.Default)
				info.AddValue(global::a.ciu("ᒷᓎᓠᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ"), NewRowPosition);
			if (Caption != string.Empty) info.AddValue(global::a.ciu("ᒬᓊᓙᓝᓒᓘᓗ"), Caption);
			if (Columns != null && Columns.Count > 0) info.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᓜ"), Columns);
			if (SortKeys != null && SortKeys.Count > 0) info.AddValue(global::a.ciu("ᒼᓘᓛᓝᒴᓎᓢᓜ"), SortKeys);
			if (akr != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒭᓎᓕᓎᓝᓎ"), akr);
			if (akq != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒮᓍᓒᓝ"), akq);
			if (!allowGroup) info.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒰᓛᓘᓞᓙ"), allowGroup);
			if (alc != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒻᓎᓖᓘᓟᓎᒬᓘᓕᓞᓖᓗᓜ"), alc);
			if (ajz != CellLayoutMode.UseColumns) info.AddValue(global::a.ciu("ᒬᓎᓕᓕᒵᓊᓢᓘᓞᓝᒶᓘᓍᓎ"), ajz);
			if (all != CellToolTip.Default) info.AddValue(global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙ"), all);
			if (alk != null) info.AddValue(global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙᒽᓎᓡᓝ"), alk);
			if (ChildTables != null && ChildTables.Count > 0)
				info.AddValue(global::a.ciu("ᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᓜ"), ChildTables);
			if (aki != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᓜ"), aki);
			if (ajy != null && ajy.Count > 0) info.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᓜ"), ajy);
			if (columnSetHeaderLines != 1) info.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᒵᓒᓗᓎᓜ"), columnSetHeaderLines);
			if (aka != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᓜ"), aka);
			if (columnSetRowCount != 2) info.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒻᓘᓠᒬᓘᓞᓗᓝ"), columnSetRowCount);
			if (akt != null && akt.Count > 0) info.AddValue(global::a.ciu("ᒯᓘᓛᓖᓊᓝᒬᓘᓗᓍᓒᓝᓒᓘᓗᓜ"), akt);
			if (!gridLineColor.Equals(Color.Empty)) info.AddValue(global::a.ciu("ᒰᓛᓒᓍᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), gridLineColor);
			if (akn != GridLines.Default) info.AddValue(global::a.ciu("ᒰᓛᓒᓍᒵᓒᓗᓎᓜ"), akn);
			if (ako != GridLineStyle.Default) info.AddValue(global::a.ciu("ᒰᓛᓒᓍᒵᓒᓗᓎᒼᓝᓢᓕᓎ"), ako);
			if (akv != null) info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), akv);
			if (groupConditionCountTitle != string.Empty)
				info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗᒬᓘᓞᓗᓝᒽᓒᓝᓕᓎ"), groupConditionCountTitle);
			if (GroupMode != GroupMode.Default) info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒶᓘᓍᓎ"), GroupMode);
			if (Groups != null && Groups.Count > 0) info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᓜ"), Groups);
			if (GroupHeaderTotals != null && GroupHeaderTotals.Count > 0)
				info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒱᓎᓊᓍᓎᓛᒽᓘᓝᓊᓕᓜ"), GroupHeaderTotals);
			if (headerLines != 1) info.AddValue(global::a.ciu("ᒱᓎᓊᓍᓎᓛᒵᓒᓗᓎᓜ"), headerLines);
			if (newRowInfoText != string.Empty) info.AddValue(global::a.ciu("ᒷᓎᓠᒻᓘᓠᒲᓗᓏᓘᒽᓎᓡᓝ"), newRowInfoText);
			if (ake) info.AddValue(global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠ"), ake);
			if (previewRowLeftMargin != 16) info.AddValue(global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒵᓎᓏᓝᒶᓊᓛᓐᓒᓗ"), previewRowLeftMargin);
			if (previewRowLines != 3) info.AddValue(global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒵᓒᓗᓎᓜ"), previewRowLines);
			if (previewRowMember != string.Empty) info.AddValue(global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒶᓎᓖᓋᓎᓛ"), previewRowMember);
			if (aks != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ"), aks);
			if (akk != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ"), akk);
			if (alm != RowHeaderContent.Default) info.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ"), alm);
			if (ShouldSerializeRowHeaderWidth()) info.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓀᓒᓍᓝᓑ"), rowHeaderWidth);
			if (rowHeight != -1) info.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓒᓐᓑᓝ"), rowHeight);
			if (akx) info.AddValue(global::a.ciu("ᒼᓑᓘᓠᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗᒬᓘᓞᓗᓝ"), akx);
			if (TotalRow != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒽᓘᓝᓊᓕᒻᓘᓠ"), TotalRow);
			if (akw) info.AddValue(global::a.ciu("ᒾᓜᓎᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), akw);
			if (alf != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛ"), alf);
			if (imageIndex != -1) info.AddValue(global::a.ciu("ᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), imageIndex);
			if (imageKey.Length > 0) info.AddValue(global::a.ciu("ᒲᓖᓊᓐᓎᒴᓎᓢ"), imageKey);
			if (HierarchicalMode != HierarchicalMode.Default)
				info.AddValue(global::a.ciu("ᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕᒶᓘᓍᓎ"), HierarchicalMode);
			if (aln != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒾᓜᓎᒰᓛᓘᓞᓙᒻᓘᓠᒼᓎᓕᓎᓌᓝᓘᓛ"), aln);
			if (StoredFilters.Count > 0) info.AddValue(global::a.ciu("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛᓜ"), StoredFilters);
			if (CustomGroups.Count > 0) info.AddValue(global::a.ciu("ᒬᓞᓜᓝᓘᓖᒰᓛᓘᓞᓙᓜ"), CustomGroups);
			if (FilterCondition is GridEXFilterCondition) info.AddValue(global::a.ciu("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), FilterCondition);
			if (als != null)
			{
				if (als.GridEXTable == this)
				{
					if (!als.IsEmpty()) info.AddValue(global::a.ciu("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), als);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(als);
						if (i != -1) info.AddValue(global::a.ciu("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			if (alt != null)
			{
				if (alt.GridEXTable == this)
				{
					if (!alt.IsEmpty()) info.AddValue(global::a.ciu("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), alt);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(alt);
						info.AddValue(global::a.ciu("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			if (alo != null)
			{
				if (alo.GridEXTable == this)
				{
					if (!alo.IsEmpty()) info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒲᓗᓏᓘᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), alo);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(alo);
						info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒲᓗᓏᓘᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			if (alp != null)
			{
				if (alp.GridEXTable == this)
				{
					if (!alp.IsEmpty()) info.AddValue(global::a.ciu("ᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), alp);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(alp);
						info.AddValue(global::a.ciu("ᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			if (alr != null)
			{
				if (alr.GridEXTable == this)
				{
					if (!alr.IsEmpty()) info.AddValue(global::a.ciu("ᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), alr);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(alr);
						info.AddValue(global::a.ciu("ᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			if (alq != null)
			{
				if (alq.GridEXTable == this)
				{
					if (!alq.IsEmpty()) info.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), alq);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(alq);
						info.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			if (alu != null)
			{
				if (alu.GridEXTable == this)
				{
					if (!alu.IsEmpty()) info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), alu);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(alu);
						info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			if (alw != null)
			{
				if (alw.GridEXTable == this)
				{
					if (!alw.IsEmpty()) info.AddValue(global::a.ciu("ᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), alw);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(alw);
						info.AddValue(global::a.ciu("ᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			if (alv != null)
			{
				if (alv.GridEXTable == this)
				{
					if (!alv.IsEmpty())
						info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), alv);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(alv);
						info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			if (alx != null)
			{
				if (alx.GridEXTable == this)
				{
					if (!alx.IsEmpty()) info.AddValue(global::a.ciu("ᒷᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), alx);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(alx);
						info.AddValue(global::a.ciu("ᒷᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			if (aly != null)
			{
				if (aly.GridEXTable == this)
				{
					if (!aly.IsEmpty()) info.AddValue(global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), aly);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(aly);
						info.AddValue(global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			if (SelfReferencingSettings.civ())
				info.AddValue(global::a.ciu("ᒼᓎᓕᓏᒻᓎᓏᓎᓛᓎᓗᓌᓒᓗᓐᒼᓎᓝᓝᓒᓗᓐᓜ"), SelfReferencingSettings);
			if (alj is string) info.AddValue(global::a.ciu("ᒽᓊᓐ"), alj);
		}

		#endregion Serialization

		#region Layout Options members

		private int columnSetRowCount = 2;
		private int previewRowLeftMargin = 16;
		private string previewRowMember = string.Empty;
		private int previewRowLines = 3;
		private int headerLines = 1;
		private int columnSetHeaderLines = 1;
		private int rowHeaderWidth = -1;
		private Color gridLineColor = Color.Empty;
		private int rowHeight = -1;
		private string groupConditionCountTitle = string.Empty;
		private string newRowInfoText = string.Empty;
		private int imageIndex = -1;
		private string imageKey = string.Empty;
		private bool allowGroup = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridEXTable"/> class.
		/// </summary>
		public GridEXTable()
		{
		}

		#endregion Layout Options members

		#region Members

		/// <exclude />
		protected override void SetDefaultFieldValues()
		{
			base.SetDefaultFieldValues();
			InitializeCollections();
		}

		/// <exclude />
		internal string _GetLongDataMemberName()
		{
			if (_IsRoot())
				return DataMember;
			else
				return ParentTable._GetLongDataMemberName() + global::a.ciu("ᒗ") + DataMember;
		}

		private void InitializeCollections()
		{
			BaseResetCollections();
			if (ajy != null)
			{
				ajy.table = null;
				ajy.Clear();
			}
			ajy = new GridEXColumnSetCollection(this);
			if (akt != null)
			{
				akt.table = null;
				akt.Clear();
			}
			akt = new GridEXFormatConditionCollection(this);
			if (akv != null) akv.bpv = null;
			akv = new GridEXFormatCondition();
			akv.bpv = this;
			akv.bpz = true;
		}

		#endregion Members

		#region Data Source Properties

		/// <summary>
		/// Gets or sets the text displayed in the table header.
		/// </summary>
		[Description(@"The text displayed in the table header.")]
		[DefaultValue("")]
		public string Caption
		{
			get { return BaseTableCaption; }
			set
			{
				if (BaseTableCaption != value)
				{
					BaseTableCaption = value;
					RefreshGrid();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of a list in the data source for which the table displays its data.
		/// </summary>
		[Editor(typeof(DataMemberEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description(@"The name of a list in the data source for which the table displays its data.")]
		[DefaultValue("")]
		public string DataMember
		{
			get { return BaseDataMember; }
			set { BaseDataMember = value; }
		}

		/// <summary>
		/// Gets or sets a value that determines whether the FilterCondition for rows is evaluated only when it is set or every time they are updated.
		/// </summary>
		[DefaultValue(InheritableBoolean.Default)]
		[Description(@"Determines whether FilterCondition is evaluated in rows only when it is set or every time a row is updated.")]
		public InheritableBoolean DynamicFiltering
		{
			get { return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(BaseDynamicFiltering); }
			set { BaseDynamicFiltering = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value); }
		}

		/// <summary>
		/// Gets the parent table.
		/// </summary>
		[Browsable(false)]
		public GridEXTable ParentTable
		{
			get { return (GridEXTable) BaseParentTable; }
		}

		/// <summary>
		/// Gets the collection of columns.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		[Browsable(false)]
		public GridEXColumnCollection Columns
		{
			get { return (GridEXColumnCollection) BaseFields; }
		}

		/// <summary>
		/// Gets the collection of custom groups.
		/// </summary>
		[Browsable(false)]
		public GridEXCustomGroupCollection CustomGroups
		{
			get { return (GridEXCustomGroupCollection) BaseCustomGroups; }
		}

		/// <exclude />
		protected override JanusFieldCollectionBase CreateFieldCollection()
		{
			return new GridEXColumnCollection(this);
		}

		/// <exclude />
		protected override JanusConditionBase CreateCondition()
		{
			return new GridEXFilterCondition();
		}

		/// <exclude />
		protected override JanusSelfReferencingSettingsBase CreateSelfReferencingSettings()
		{
			return new GridEXSelfReferencingSettings(this);
		}

		/// <exclude />
		protected override JanusSortFieldCollectionBase CreateSortFieldCollection()
		{
			return new GridEXSortKeyCollection(this);
		}

		/// <exclude />
		protected override JanusGroupCollectionBase CreateGroupsCollection()
		{
			return new GridEXGroupCollection(this);
		}

		/// <exclude />
		protected override JanusGroupTotalCollectionBase CreateGroupTotalCollection()
		{
			return new GridEXGroupHeaderTotalCollection(this);
		}

		/// <exclude />
		protected override JanusChildTableCollectionBase CreateChildTableCollection()
		{
			return new GridEXChildTableCollection(this);
		}

		/// <exclude />
		protected override JanusCustomGroupCollectionBase CreateCustomGroupCollection()
		{
			return new GridEXCustomGroupCollection(this);
		}

		/// <exclude />
		protected override JanusStoredFilterCollectionBase CreateStoredFiltersCollection()
		{
			return new GridEXStoredFilterCollection(this);
		}

		/// <exclude />
		[Browsable(false)]
		public GridEX GridEX
		{
			get
			{
				GridEXTable parentTable = ParentTable;
				if (parentTable != null) return parentTable.GridEX;
				if (ajx == null)
				{
					Janus.Windows.GridEX.Data.JNSAB dataSourceManager = ((IJanusTable) this).DataSourceManager as Janus.Windows.GridEX.Data.JNSAB;
					if (dataSourceManager != null) return dataSourceManager.Grid;
				}
				return ajx;
			}
		}

		/// <exclude />
		internal GridEX _GetGridEX()
		{
			return GridEX;
		}

		/// <exclude />
		internal void _SetGridEX(GridEX grid)
		{
			if (grid != ajx) ajx = grid;
		}

		/// <exclude />
		internal void ResetNoFieldColumns()
		{
			foreach (GridEXColumn column in Columns)
				if (column.DropDown != null && column.DropDown.age == null)
					column.DropDown = null;
			foreach (GridEXTable childTable in ChildTables) childTable.ResetNoFieldColumns();
		}

		/// <exclude />
		internal void ResetNoFieldColumns2()
		{
			var noFieldItems = new ArrayList();
			foreach (GridEXSortKey sortKey in SortKeys)
			{
				if (sortKey.Column == null || sortKey.Column.a() == null)
					noFieldItems.Add(sortKey);
			}
			foreach (GridEXSortKey sortKey in noFieldItems) SortKeys.Remove(sortKey);
			noFieldItems.Clear();
			foreach (GridEXGroup group in Groups)
			{
				if (group.CustomGroup == null)
					if (group.Column == null || group.Column.a() == null)
						noFieldItems.Add(group);
			}
			foreach (GridEXGroup group in noFieldItems) Groups.Remove(group);
			noFieldItems.Clear();
			foreach (GridEXFormatCondition formatCondition in akt)
			{
				if (formatCondition.TargetColumn != null && formatCondition.TargetColumn.a() == null)
					formatCondition.TargetColumn = null;
				if (formatCondition.Column == null || formatCondition.Column.a() == null)
					if (formatCondition.FilterCondition == null || !formatCondition.a(this))
						noFieldItems.Add(formatCondition);
			}
			foreach (GridEXFormatCondition formatCondition in noFieldItems) akt.Remove(formatCondition);
			if (FilterApplied != null) FilterApplied.cln();
			foreach (GridEXStoredFilter storedFilter in StoredFilters)
				if (storedFilter.FilterCondition != null)
					storedFilter.FilterCondition.cln();
			foreach (GridEXCustomGroup customGroup in CustomGroups) customGroup.cor();
			foreach (GridEXTable childTable in ChildTables) childTable.ResetNoFieldColumns2();
		}

		/// <exclude />
		internal bool _IsRoot()
		{
			if (ajx != null)
				return ajx.RootTable == this;
			else
				return ParentTable == null;
		}

		/// <summary>
		/// Gets the collection of child tables.
		/// </summary>
		[Browsable(false)]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridEXChildTableCollection ChildTables
		{
			get { return (GridEXChildTableCollection) BaseChildTables; }
		}

		/// <summary>
		/// Gets the collection of sort keys.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public GridEXSortKeyCollection SortKeys
		{
			get { return (GridEXSortKeyCollection) BaseSortFields; }
		}

		/// <summary>
		/// Gets the collection of grouping fields.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		[Browsable(false)]
		public GridEXGroupCollection Groups
		{
			get { return (GridEXGroupCollection) BaseGroups; }
		}

		/// <summary>
		/// Gets the column sets for the given table.
		/// </summary>
		[Localizable(true)]
		[Browsable(false)]
		public GridEXColumnSetCollection ColumnSets
		{
			get { return ajy; }
		}

		internal void RefreshGrid()
		{
			GridEX grid = GridEX;
			if (grid != null)
			{
				grid.n();
				grid.W();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating how columns will be rendered.
		/// </summary>
		[Description(@"Indicates how coluwns will be rendered.")]
		[DefaultValue(CellLayoutMode.UseColumns)]
		public CellLayoutMode CellLayoutMode
		{
			get { return ajz; }
			set
			{
				if (!Enum.IsDefined(typeof (CellLayoutMode), value)) throw new InvalidEnumArgumentException();
				if (value != ajz)
				{
					ajz = value;
					if (ajz == CellLayoutMode.UseColumnSets)
					{
						ajy.d();
						ColumnSets.b();
					}
					akz = true;
					RefreshGrid();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Column Set Headers will be displayed.
		/// </summary>
		[Description(@"Indicates whether column set headers will be displayed.")]
		[DefaultValue(InheritableBoolean.Default)]
		public InheritableBoolean ColumnSetHeaders
		{
			get { return aka; }
			set
			{
				if (!Enum.IsDefined(typeof (InheritableBoolean), value)) throw new InvalidEnumArgumentException();
				if (value != aka)
				{
					aka = value;
					if (ajz == CellLayoutMode.UseColumnSets)
						RefreshGrid();
				}
			}
		}

		/// <exclude />
		internal bool _ShowColumnSetHeaders()
		{
			if (aka == InheritableBoolean.Default)
			{
				if (GridEX != null) return GridEX.ShowsColumnSetHeaders();
			}
			else if (aka == InheritableBoolean.False) return false;
			return true;
		}

		/// <summary>
		/// Gets or sets the number of columns' rows in Column Set mode.
		/// </summary>
		[Description(@"Specifies how many row levels will the table have in a column set layout.")]
		[DefaultValue(2)]
		public int ColumnSetRowCount
		{
			get { return columnSetRowCount; }
			set
			{
				if (value < 1) throw new ArgumentOutOfRangeException();
				if (value != columnSetRowCount)
				{
					columnSetRowCount = value;
					foreach (GridEXColumnSet columnSet in ajy)
						columnSet.e();
					if (ajz == CellLayoutMode.UseColumnSets)
						RefreshGrid();
				}
			}
		}

		/// <summary>
		/// Gets or sets left margin of the label in the PreviewRow.
		/// </summary>
		[DefaultValue(16)]
		[Description(@"Indicates the distance to indent the text in the preview row.")]
		public int PreviewRowLeftMargin
		{
			get { return previewRowLeftMargin; }
			set
			{
				if (previewRowLeftMargin != value)
				{
					previewRowLeftMargin = value;
					RefreshGrid();
				}
			}
		}

		#endregion Data Source Properties
	}
}
