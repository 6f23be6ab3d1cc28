/*
 * Saves, restores and tracks a grid table's view state, and writes its appearance to a layout.
 * SaveViewState packs the state bag, the table's collections and ten of its format styles into a
 * fixed 24-slot array. LoadViewState reads that array back in a set order: it loads the bag first,
 * reapplies properties from it through InitViewState, then loads the collections and styles, and
 * finally rebinds sort keys and groups to columns. TrackViewState starts tracking on the same
 * parts, so that later changes are recorded. The layout side writes only non-default appearance
 * values, and writes each format style either whole or as an index into the grid's shared
 * FormatStyles.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	public partial class GridEXTable : JanusTableBase, IFilterConditionOwner, IGridEXOwner, IGridEXTableDesigner, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
	{
		// The number of slots in the table's saved view state (its bag, collections and styles, 0 to 23).
		private const int ViewStateSlotCount = 24;

		/// <summary>
		/// Builds the array that LoadViewState reads back slot by slot. Each part that exists fills
		/// its slot with its own saved state, and a part that is missing leaves its slot null.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object[] array = new object[ViewStateSlotCount];
			// The key, data member and caption a table takes when it is made (a child table made from a relation)
			// go into the state bag under their setters' keys, so that they are saved with the rest.
			if (!string.IsNullOrEmpty(this.Key))
				GetStateBag()[KeyKey] = this.Key;
			if (!string.IsNullOrEmpty(this.DataMember))
				GetStateBag()[DataMemberKey] = this.DataMember;
			if (!string.IsNullOrEmpty(this.Caption))
				GetStateBag()["Caption"] = this.Caption;
			// Runs after the three entries above have been added to the bag, so the bag is handed
			// to GridEXHelper.SetBagDirty with them already in it.
			if (this.viewState != null)
			{
				GridEXHelper.SetBagDirty(this.viewState);
			}
			object stateBag = this.viewState != null ? ((IStateManager)this.viewState).SaveViewState() : null;
			// Casting to object before comparing with null makes this a plain reference check, so
			// any == operator the collection type defines is bypassed. The same cast is used for
			// the other parts below.
			object columns = (object)Columns != null ? ((IStateManager)Columns).SaveViewState() : null;
			object customGroups = (object)CustomGroups != null ? ((IStateManager)CustomGroups).SaveViewState() : null;
			object groups = (object)Groups != null ? ((IStateManager)Groups).SaveViewState() : null;
			object sortKeys = (object)SortKeys != null ? ((IStateManager)SortKeys).SaveViewState() : null;
			object selfReferencing = (object)SelfReferencingSettings != null ? ((IStateManager)SelfReferencingSettings).SaveViewState() : null;
			object childTables = (object)ChildTables != null ? ((IStateManager)ChildTables).SaveViewState() : null;
			object formatConditions = this.formatConditions != null ? ((IStateManager)this.formatConditions).SaveViewState() : null;
			object groupCondition = (object)this.groupCondition != null ? ((IStateManager)this.groupCondition).SaveViewState() : null;
			object storedFilters = (object)StoredFilters != null ? ((IStateManager)StoredFilters).SaveViewState() : null;
			object compositeDataKeyMembers = this.compositeDataKeyMembers != null ? ((IStateManager)this.compositeDataKeyMembers).SaveViewState() : null;
			object columnSets = this.columnSets != null ? ((IStateManager)this.columnSets).SaveViewState() : null;
			object groupHeaderTotals = (object)GroupHeaderTotals != null ? ((IStateManager)GroupHeaderTotals).SaveViewState() : null;
			object filterApplied = (object)FilterApplied != null ? ((IStateManager)FilterApplied).SaveViewState() : null;
			// The slot numbers are a contract with LoadViewState, which reads slot 4 as Groups,
			// slot 12 as AlternatingRowFormatStyle and so on. Moving a part to another slot means
			// changing both methods together.
			array[0] = stateBag;
			array[1] = columns;
			array[2] = customGroups;
			array[3] = compositeDataKeyMembers;
			array[4] = groups;
			array[5] = sortKeys;
			array[6] = selfReferencing;
			array[7] = childTables;
			array[8] = formatConditions;
			array[9] = storedFilters;
			array[10] = columnSets;
			array[11] = filterApplied;
			// A style is saved only when it exists and is not empty. An empty style leaves its
			// slot null, and LoadViewState then skips that style.
			array[12] = this.formatStyle1 != null && !this.formatStyle1.IsEmpty ? ((IStateManager)this.formatStyle1).SaveViewState() : null;
			array[13] = this.formatStyle2 != null && !this.formatStyle2.IsEmpty ? ((IStateManager)this.formatStyle2).SaveViewState() : null;
			array[14] = this.formatStyle5 != null && !this.formatStyle5.IsEmpty ? ((IStateManager)this.formatStyle5).SaveViewState() : null;
			array[15] = this.formatStyle6 != null && !this.formatStyle6.IsEmpty ? ((IStateManager)this.formatStyle6).SaveViewState() : null;
			array[16] = this.formatStyle7 != null && !this.formatStyle7.IsEmpty ? ((IStateManager)this.formatStyle7).SaveViewState() : null;
			array[17] = this.formatStyle8 != null && !this.formatStyle8.IsEmpty ? ((IStateManager)this.formatStyle8).SaveViewState() : null;
			array[18] = this.formatStyle3 != null && !this.formatStyle3.IsEmpty ? ((IStateManager)this.formatStyle3).SaveViewState() : null;
			array[19] = this.formatStyle10 != null && !this.formatStyle10.IsEmpty ? ((IStateManager)this.formatStyle10).SaveViewState() : null;
			array[20] = this.formatStyle11 != null && !this.formatStyle11.IsEmpty ? ((IStateManager)this.formatStyle11).SaveViewState() : null;
			array[21] = this.formatStyle12 != null && !this.formatStyle12.IsEmpty ? ((IStateManager)this.formatStyle12).SaveViewState() : null;
			array[22] = groupCondition;
			array[23] = groupHeaderTotals;
			// Returns the whole array as soon as any slot holds state. If all 24 slots are null,
			// for example on an untouched table with empty styles, the method returns null and the
			// table adds nothing to view state.
			for (int i = 0; i < ViewStateSlotCount; i++)
			{
				if (array[i] != null)
				{
					return array;
				}
			}
			return null;
		}

		// Sets the table's properties again from the entries their setters keep in the state bag (under the same
		// keys), after the bag is read back from view state.
		private void InitViewState()
		{
			// Each property is set only when the bag holds its entry. A missing entry leaves the
			// property at its current value, and a stored value is cast straight to the property's
			// type.
			if (GetStateBag()[AllowAddNewKey] != null)
			{
				this.AllowAddNew = (InheritableBoolean)GetStateBag()[AllowAddNewKey];
			}
			if (GetStateBag()[AllowChildTableGroupsKey] != null)
			{
				this.AllowChildTableGroups = (InheritableBoolean)GetStateBag()[AllowChildTableGroupsKey];
			}
			if (GetStateBag()["Caption"] != null)
			{
				this.Caption = (string)GetStateBag()["Caption"];
			}
			if (GetStateBag()[DataMemberKey] != null)
			{
				this.DataMember = (string)GetStateBag()[DataMemberKey];
			}
			if (GetStateBag()[DataKeyMemberKey] != null)
			{
				this.DataKeyMember = (string)GetStateBag()[DataKeyMemberKey];
			}
			if (GetStateBag()[FilterParentRowsKey] != null)
			{
				this.FilterParentRows = (bool)GetStateBag()[FilterParentRowsKey];
			}
			if (GetStateBag()["GroupMode"] != null)
			{
				this.GroupMode = (GroupMode)GetStateBag()["GroupMode"];
			}
			if (GetStateBag()["GROUP_TOTALS_AFFECTED_IN_CUSTOMIZE_DIALOG"] != null)
			{
				this.GroupTotals = (GroupTotals)GetStateBag()["GROUP_TOTALS_AFFECTED_IN_CUSTOMIZE_DIALOG"];
			}
			if (GetStateBag()["AH_MODE"] != null)
			{
				this.HierarchicalMode = (HierarchicalMode)GetStateBag()["AH_MODE"];
			}
			if (GetStateBag()[KeyKey] != null)
			{
				this.Key = (string)GetStateBag()[KeyKey];
			}
			if (GetStateBag()["POSNEWROW"] != null)
			{
				this.NewRowPosition = (NewRowPosition)GetStateBag()["POSNEWROW"];
			}
			// The key for this entry is produced by a call, not written as a literal. The same
			// call is used for the check and for the read, so both look up one entry.
			if (GetStateBag()[global::a.asl("ᒽᓘᓝᓊᓕᒻᓘᓠ")] != null)
			{
				this.TotalRow = (InheritableBoolean)GetStateBag()[global::a.asl("ᒽᓘᓝᓊᓕᒻᓘᓠ")];
			}
		}

		/// <summary>
		/// Rebinds sort keys and groups whose Column is no longer in the table's column collection
		/// (its Index is -1) but which still hold a column position. For example, a sort key with
		/// EffectiveColumnIndex 2 gets Columns[2]. Items whose stored position is also -1 are left
		/// unchanged.
		/// </summary>
		private void FixSortKeysAndGroupsColumnIndex()
		{
			foreach (GridEXSortKey sortKey in this.SortKeys)
			{
				if ((object)sortKey.Column != null && sortKey.Column.Index == -1 && sortKey.EffectiveColumnIndex != -1)
				{
					sortKey.Column = this.Columns[sortKey.EffectiveColumnIndex];
				}
			}
			foreach (GridEXGroup group in this.Groups)
			{
				if ((object)group.Column != null && group.Column.Index == -1 && group.BaseFieldIndex != -1)
				{
					group.Column = this.Columns[group.BaseFieldIndex];
				}
			}
		}

		/// <summary>
		/// Null or null-cast state means nothing was saved, and the method returns without changing
		/// the table.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null)
			{
				return;
			}
			object[] stateArray = (object[])savedState;
			if (stateArray == null)
			{
				return;
			}
			// Only arrays of exactly 24 slots, as SaveViewState makes them, are accepted. Any
			// other length throws ArgumentOutOfRangeException before anything is loaded.
			if (stateArray.Length != ViewStateSlotCount)
			{
				throw new ArgumentOutOfRangeException();
			}
			// The bag must be loaded before InitViewState, because InitViewState reads the
			// properties back out of it. Key and DataMember are set there before any collection is
			// loaded.
			if (stateArray[0] != null)
			{
				((IStateManager)GetStateBag()).LoadViewState(stateArray[0]);
			}
			InitViewState();
			if (stateArray[1] != null)
			{
				((IStateManager)Columns).LoadViewState(stateArray[1]);
			}
			if (stateArray[2] != null)
			{
				((IStateManager)CustomGroups).LoadViewState(stateArray[2]);
			}
			if (stateArray[3] != null)
			{
				((IStateManager)CompositeDataKeyMembers).LoadViewState(stateArray[3]);
			}
			if (stateArray[5] != null)
			{
				((IStateManager)SortKeys).LoadViewState(stateArray[5]);
			}
			if (stateArray[6] != null)
			{
				((IStateManager)SelfReferencingSettings).LoadViewState(stateArray[6]);
			}
			if (stateArray[7] != null)
			{
				((IStateManager)ChildTables).LoadViewState(stateArray[7]);
			}
			// Groups, in slot 4, are loaded after sort keys, self-referencing settings and child
			// tables, so the load order differs from the slot numbering.
			if (stateArray[4] != null)
			{
				((IStateManager)Groups).LoadViewState(stateArray[4]);
			}
			if (stateArray[8] != null)
			{
				((IStateManager)FormatConditions).LoadViewState(stateArray[8]);
			}
			if (stateArray[9] != null)
			{
				((IStateManager)StoredFilters).LoadViewState(stateArray[9]);
			}
			if (stateArray[10] != null)
			{
				((IStateManager)ColumnSets).LoadViewState(stateArray[10]);
			}
			if (stateArray[11] != null)
			{
				b(stateArray[11]);
			}
			// Slots 12 to 21 each feed a named style property. Each matches the formatStyle field
			// that SaveViewState put in that slot, for example slot 12 is formatStyle1 and loads
			// into AlternatingRowFormatStyle.
			if (stateArray[12] != null)
			{
				((IStateManager)AlternatingRowFormatStyle).LoadViewState(stateArray[12]);
			}
			if (stateArray[13] != null)
			{
				((IStateManager)RowFormatStyle).LoadViewState(stateArray[13]);
			}
			if (stateArray[14] != null)
			{
				((IStateManager)GroupRowFormatStyle).LoadViewState(stateArray[14]);
			}
			if (stateArray[15] != null)
			{
				((IStateManager)GroupIndentFormatStyle).LoadViewState(stateArray[15]);
			}
			if (stateArray[16] != null)
			{
				((IStateManager)GroupRowIndentJunctionFormatStyle).LoadViewState(stateArray[16]);
			}
			if (stateArray[17] != null)
			{
				((IStateManager)GroupTotalRowFormatStyle).LoadViewState(stateArray[17]);
			}
			if (stateArray[18] != null)
			{
				((IStateManager)HeaderFormatStyle).LoadViewState(stateArray[18]);
			}
			if (stateArray[19] != null)
			{
				((IStateManager)PreviewRowFormatStyle).LoadViewState(stateArray[19]);
			}
			if (stateArray[20] != null)
			{
				((IStateManager)TableHeaderFormatStyle).LoadViewState(stateArray[20]);
			}
			if (stateArray[21] != null)
			{
				((IStateManager)TotalRowFormatStyle).LoadViewState(stateArray[21]);
			}
			if (stateArray[22] != null)
			{
				((IStateManager)GroupCondition).LoadViewState(stateArray[22]);
			}
			if (stateArray[23] != null)
			{
				((IStateManager)GroupHeaderTotals).LoadViewState(stateArray[23]);
			}
			// Rebinding runs only when the columnsLoadedFromViewState flag is set, and only after
			// both the columns and the sort keys and groups have been loaded.
			if (columnsLoadedFromViewState)
			{
				this.FixSortKeysAndGroupsColumnIndex();
			}
		}

		/// <summary>
		/// Reports the flag that TrackViewState sets. No shown code clears it again.
		/// </summary>
		bool IStateManager.IsTrackingViewState => this._IsTrackingViewStateTable;

		#region Internal methods


		#endregion

		#region Implementation of IStateManager

		/// <summary>
		/// Starts tracking on the bag and on every part that already exists. The parts are the same
		/// ones SaveViewState saves.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			// The table's own flag is set first, before the parts are told to start tracking.
			this._IsTrackingViewStateTable = true;
			if (this.viewState != null)
			{
				((IStateManager)this.viewState).TrackViewState();
			}
			if ((object)Columns != null)
			{
				((IStateManager)Columns).TrackViewState();
			}
			if ((object)CustomGroups != null)
			{
				((IStateManager)CustomGroups).TrackViewState();
			}
			if ((object)Groups != null)
			{
				((IStateManager)Groups).TrackViewState();
			}
			if (this.compositeDataKeyMembers != null)
			{
				((IStateManager)this.compositeDataKeyMembers).TrackViewState();
			}
			if ((object)SelfReferencingSettings != null)
			{
				((IStateManager)SelfReferencingSettings).TrackViewState();
			}
			if (this.formatConditions != null)
			{
				((IStateManager)this.formatConditions).TrackViewState();
			}
			if (this.columnSets != null)
			{
				((IStateManager)this.columnSets).TrackViewState();
			}
			if ((object)GroupHeaderTotals != null)
			{
				((IStateManager)GroupHeaderTotals).TrackViewState();
			}
			if ((object)SortKeys != null)
			{
				((IStateManager)SortKeys).TrackViewState();
			}
			if ((object)StoredFilters != null)
			{
				((IStateManager)StoredFilters).TrackViewState();
			}
			if ((object)FilterApplied != null)
			{
				((IStateManager)FilterApplied).TrackViewState();
			}
			if ((object)ChildTables != null)
			{
				((IStateManager)ChildTables).TrackViewState();
			}
			// Styles are tracked whenever they exist, even when empty, unlike in SaveViewState,
			// which skips empty styles. This lets a change made later to an empty style be
			// recorded.
			if (this.formatStyle1 != null)
			{
				((IStateManager)this.formatStyle1).TrackViewState();
			}
			if (this.formatStyle2 != null)
			{
				((IStateManager)this.formatStyle2).TrackViewState();
			}
			if (this.formatStyle5 != null)
			{
				((IStateManager)this.formatStyle5).TrackViewState();
			}
			if (this.formatStyle6 != null)
			{
				((IStateManager)this.formatStyle6).TrackViewState();
			}
			if (this.formatStyle7 != null)
			{
				((IStateManager)this.formatStyle7).TrackViewState();
			}
			if (this.formatStyle8 != null)
			{
				((IStateManager)this.formatStyle8).TrackViewState();
			}
			if (this.formatStyle3 != null)
			{
				((IStateManager)this.formatStyle3).TrackViewState();
			}
			if (this.formatStyle10 != null)
			{
				((IStateManager)this.formatStyle10).TrackViewState();
			}
			if (this.formatStyle11 != null)
			{
				((IStateManager)this.formatStyle11).TrackViewState();
			}
			if (this.formatStyle12 != null)
			{
				((IStateManager)this.formatStyle12).TrackViewState();
			}
			if ((object)this.groupCondition != null)
			{
				((IStateManager)this.groupCondition).TrackViewState();
			}
		}

		#endregion

		#region IFilterConditionOwner Members

		/// <summary>
		/// Lets filter-condition code reach the table itself. The attributes hide this property
		/// from the property grid and from designer serialization.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		GridEXTable IFilterConditionOwner.Table => this;

		#endregion

		#region Implementation of IGridEXTableDesigner

		/// <summary>
		/// Returns the table's GridEX for owner-based code.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		GridEX IGridEXOwner.GridEX => GridEX;

		/// <summary>
		/// Returns the same GridEX object, typed as a WebControl.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		WebControl IGridEXOwner.Control => GridEX;

		#endregion

		/// <summary>
		/// Maps a position in the grid's FormatStyles to a style. Any index outside 0 to Count-1
		/// gives null, so with 3 styles the indexes -1 and 3 both return null.
		/// </summary>
		private GridEXFormatStyle GetFormatStyle(int index)
		{
			if (index != -1 && index >= 0 && index < GridEX.FormatStyles.Count)
			{
				return GridEX.FormatStyles[index];
			}
			return null;
		}

		/// <summary>
		/// Reads an integer style index under the given name, using -1 when the property is absent,
		/// so a missing value ends in null. When there is no GridEX, it returns null without
		/// reading at all.
		/// </summary>
		private GridEXFormatStyle ReadFormatStyle(JanusLayoutReader reader, string name)
		{
			if (GridEX != null)
			{
				int num = (int)JanusLayoutReader.GetPropertyValue(reader, name, typeof(int), -1);
				return GetFormatStyle(num);
			}
			return null;
		}

		#region Implementation of IJanusXmlLayoutsSupport

		bool IJanusXmlLayoutsSupport.IsCollection => false;

		/// <summary>
		/// The main table has no identifier (null). Every other table is identified by its Key.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				if (IsMainTable)
				{
					return null;
				}
				return Key;
			}
		}

		/// <summary>
		/// Writes the table's properties first and then its appearance, into the same writer.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			SerializeProperties(writer);
			SerializeAppearance(writer);
		}

		/// <summary>
		/// Writes only values that differ from their defaults. For each format style it either
		/// writes the style itself or refers to it by its position in the grid's shared styles.
		/// </summary>
		private void SerializeAppearance(JanusLayoutWriter writer)
		{
			if (!GridLineColor.IsEmpty)
			{
				writer.AddValue("GridLineColor", GridLineColor);
			}
			if (GridLines != Janus.Web.GridEX.GridLines.Default)
			{
				writer.AddValue("GridLines", GridLines);
			}
			if (GridLineStyle != Janus.Web.GridEX.GridLineStyle.Default)
			{
				writer.AddValue("GridLineStyle", GridLineStyle);
			}
			// The defaults are 17 pixels for the preview-row left margin and 18 pixels for the
			// row-header width. A value equal to its default is not written.
			if (PreviewRowLeftMargin != Unit.Pixel(17))
			{
				writer.AddValue("PreviewRowLeftMargin", PreviewRowLeftMargin);
			}
			if (RowHeaderWidth != Unit.Pixel(18))
			{
				writer.AddValue("RowHeaderWidth", RowHeaderWidth);
			}
			int index;
			// A style owned by this table is written whole, unless it is empty. A style from
			// elsewhere is written only as its index in GridEX.FormatStyles, under the style name
			// plus ":Index". If that style is not in the collection, nothing is written for it.
			if (this.formatStyle1 != null)
			{
				if (this.formatStyle1._owner == this)
				{
					if (!this.formatStyle1.IsEmpty)
					{
						writer.AddValue("AlternatingRowFormatStyle", this.formatStyle1);
					}
				}
				else if (GridEX != null)
				{
					// For example, if this style sits at position 4 in the grid's collection,
					// "AlternatingRowFormatStyle:Index" is written with the value 4.
					// ReadFormatStyle and GetFormatStyle turn such a number back into that style.
					index = GridEX.FormatStyles.IndexOf(this.formatStyle1);
					if (index != -1)
					{
						writer.AddValue("AlternatingRowFormatStyle:Index", index);
					}
				}
			}
			int index2;
			// formatStyle4 follows the same owned-or-indexed rule, under the name
			// AuxiliaryFormatStyle1.
			if (this.formatStyle4 != null)
			{
				if (this.formatStyle4._owner == this)
				{
					if (!this.formatStyle4.IsEmpty)
					{
						writer.AddValue("AuxiliaryFormatStyle1", this.formatStyle4);
					}
				}
				else if (GridEX != null)
				{
					index2 = GridEX.FormatStyles.IndexOf(this.formatStyle4);
					if (index2 != -1)
					{
						writer.AddValue("AuxiliaryFormatStyle1:Index", index2);
					}
				}
			}
			int index3;
			if (this.formatStyle5 != null)
			{
				if (this.formatStyle5._owner == this)
				{
					if (!this.formatStyle5.IsEmpty)
					{
						writer.AddValue("GroupRowFormatStyle", this.formatStyle5);
					}
				}
				else if (GridEX != null)
				{
					index3 = GridEX.FormatStyles.IndexOf(this.formatStyle5);
					if (index3 != -1)
					{
						writer.AddValue("GroupRowFormatStyle:Index", index3);
					}
				}
			}
			int index4;
			if (this.formatStyle6 != null)
			{
				if (this.formatStyle6._owner == this)
				{
					if (!this.formatStyle6.IsEmpty)
					{
						writer.AddValue("GroupIndentFormatStyle", this.formatStyle6);
					}
				}
				else if (GridEX != null)
				{
					index4 = GridEX.FormatStyles.IndexOf(this.formatStyle6);
					if (index4 != -1)
					{
						writer.AddValue("GroupIndentFormatStyle:Index", index4);
					}
				}
			}
			int index5;
			if (this.formatStyle7 != null)
			{
				if (this.formatStyle7._owner == this)
				{
					if (!this.formatStyle7.IsEmpty)
					{
						writer.AddValue("GroupRowIndentJunctionFormatStyle", this.formatStyle7);
					}
				}
				else if (GridEX != null)
				{
					index5 = GridEX.FormatStyles.IndexOf(this.formatStyle7);
					if (index5 != -1)
					{
						writer.AddValue("GroupRowIndentJunctionFormatStyle:Index", index5);
					}
				}
			}
			int index6;
			if (this.formatStyle8 != null)
			{
				if (this.formatStyle8._owner == this)
				{
					if (!this.formatStyle8.IsEmpty)
					{
						writer.AddValue("GroupTotalRowFormatStyle", this.formatStyle8);
					}
				}
				else if (GridEX != null)
				{
					index6 = GridEX.FormatStyles.IndexOf(this.formatStyle8);
					if (index6 != -1)
					{
						writer.AddValue("GroupTotalRowFormatStyle:Index", index6);
					}
				}
			}
			int index7;
			if (this.formatStyle3 != null)
			{
				if (this.formatStyle3._owner == this)
				{
					if (!this.formatStyle3.IsEmpty)
					{
						writer.AddValue("HeaderFormatStyle", this.formatStyle3);
					}
				}
				else if (GridEX != null)
				{
					index7 = GridEX.FormatStyles.IndexOf(this.formatStyle3);
					if (index7 != -1)
					{
						writer.AddValue("HeaderFormatStyle:Index", index7);
					}
				}
			}
			int index8;
			// formatStyle9 is handled the same way, under the name AuxiliaryFormatStyle2.
			if (this.formatStyle9 != null)
			{
				if (this.formatStyle9._owner == this)
				{
					if (!this.formatStyle9.IsEmpty)
					{
						writer.AddValue("AuxiliaryFormatStyle2", this.formatStyle9);
					}
				}
				else if (GridEX != null)
				{
					index8 = GridEX.FormatStyles.IndexOf(this.formatStyle9);
					if (index8 != -1)
					{
						writer.AddValue("AuxiliaryFormatStyle2:Index", index8);
					}
				}
			}
			int index9;
			if (this.formatStyle10 != null)
			{
				if (this.formatStyle10._owner == this)
				{
					if (!this.formatStyle10.IsEmpty)
					{
						writer.AddValue("PreviewRowFormatStyle", this.formatStyle10);
					}
				}
				else if (GridEX != null)
				{
					index9 = GridEX.FormatStyles.IndexOf(this.formatStyle10);
					if (index9 != -1)
					{
						writer.AddValue("PreviewRowFormatStyle:Index", index9);
					}
				}
			}
			int index10;
			if (this.formatStyle2 != null)
			{
				if (this.formatStyle2._owner == this)
				{
					if (!this.formatStyle2.IsEmpty)
					{
						writer.AddValue("RowFormatStyle", this.formatStyle2);
					}
				}
				else if (GridEX != null)
				{
					index10 = GridEX.FormatStyles.IndexOf(this.formatStyle2);
					if (index10 != -1)
					{
						writer.AddValue("RowFormatStyle:Index", index10);
					}
				}
			}
			int index11;
			if (this.formatStyle11 != null)
			{
				if (this.formatStyle11._owner == this)
				{
					if (!this.formatStyle11.IsEmpty)
					{
						writer.AddValue("TableHeaderFormatStyle", this.formatStyle11);
					}
				}
				else if (GridEX != null)
				{
					index11 = GridEX.FormatStyles.IndexOf(this.formatStyle11);
					if (index11 != -1)
					{
						writer.AddValue("TableHeaderFormatStyle:Index", index11);
					}
				}
			}
			int index12;
			if (this.formatStyle12 != null)
			{
				if (this.formatStyle12._owner == this)
				{
					if (!this.formatStyle12.IsEmpty)
					{
						writer.AddValue("TotalRowFormatStyle", this.formatStyle12);
					}
				}
				else if (GridEX != null)
				{
					index12 = GridEX.FormatStyles.IndexOf(this.formatStyle12);
					if (index12 != -1)
					{
						writer.AddValue("TotalRowFormatStyle:Index", index12);
					}
				}
			}
		}

		#endregion
	}
}
