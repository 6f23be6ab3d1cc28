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
using Janus.Web.Common.Layouts;
using Janus.Web.Data;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	public partial class GridEXTable : JanusTableBase, IFilterConditionOwner, JNSA, IGridEXTableDesigner, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
	{
		object IStateManager.SaveViewState()
		{
			object[] array = new object[bs];
			if (ay != null)
			{
				JNSAW.a(ay);
			}
			object stateBag = ay != null ? ((IStateManager)ay).SaveViewState() : null;
			object columns = (object)Columns != null ? ((IStateManager)Columns).SaveViewState() : null;
			object customGroups = (object)CustomGroups != null ? ((IStateManager)CustomGroups).SaveViewState() : null;
			object groups = (object)Groups != null ? ((IStateManager)Groups).SaveViewState() : null;
			object sortKeys = (object)SortKeys != null ? ((IStateManager)SortKeys).SaveViewState() : null;
			object selfReferencing = (object)SelfReferencingSettings != null ? ((IStateManager)SelfReferencingSettings).SaveViewState() : null;
			object childTables = (object)ChildTables != null ? ((IStateManager)ChildTables).SaveViewState() : null;
			object formatConditions = at != null ? ((IStateManager)at).SaveViewState() : null;
			object groupCondition = (object)av != null ? ((IStateManager)av).SaveViewState() : null;
			object storedFilters = (object)StoredFilters != null ? ((IStateManager)StoredFilters).SaveViewState() : null;
			object compositeDataKeyMembers = au != null ? ((IStateManager)au).SaveViewState() : null;
			object columnSets = bb != null ? ((IStateManager)bb).SaveViewState() : null;
			object groupHeaderTotals = (object)GroupHeaderTotals != null ? ((IStateManager)GroupHeaderTotals).SaveViewState() : null;
			object filterApplied = (object)FilterApplied != null ? ((IStateManager)FilterApplied).SaveViewState() : null;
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
			array[12] = bc != null && !bc.IsEmpty ? ((IStateManager)bc).SaveViewState() : null;
			array[13] = bd != null && !bd.IsEmpty ? ((IStateManager)bd).SaveViewState() : null;
			array[14] = bg != null && !bg.IsEmpty ? ((IStateManager)bg).SaveViewState() : null;
			array[15] = bh != null && !bh.IsEmpty ? ((IStateManager)bh).SaveViewState() : null;
			array[16] = bi != null && !bi.IsEmpty ? ((IStateManager)bi).SaveViewState() : null;
			array[17] = bj != null && !bj.IsEmpty ? ((IStateManager)bj).SaveViewState() : null;
			array[18] = be != null && !be.IsEmpty ? ((IStateManager)be).SaveViewState() : null;
			array[19] = bl != null && !bl.IsEmpty ? ((IStateManager)bl).SaveViewState() : null;
			array[20] = bm != null && !bm.IsEmpty ? ((IStateManager)bm).SaveViewState() : null;
			array[21] = bn != null && !bn.IsEmpty ? ((IStateManager)bn).SaveViewState() : null;
			array[22] = groupCondition;
			array[23] = groupHeaderTotals;
			for (int i = 0; i < bs; i++)
			{
				if (array[i] != null)
				{
					return array;
				}
			}
			return null;
		}

		private void InitViewState()
		{
			if (a()["AllowAddNew"] != null)
			{
				this.AllowAddNew = (InheritableBoolean)a()["AllowAddNew"];
			}
			if (a()["AllowChildTableGroups"] != null)
			{
				this.AllowChildTableGroups = (InheritableBoolean)a()["AllowChildTableGroups"];
			}
			if (a()["Caption"] != null)
			{
				this.Caption = (string)a()["Caption"];
			}
			if (a()["DataMember"] != null)
			{
				this.DataMember = (string)a()["DataMember"];
			}
			if (a()["DataKeyMember"] != null)
			{
				this.DataKeyMember = (string)a()["DataKeyMember"];
			}
			if (a()["FilterParentRows"] != null)
			{
				this.FilterParentRows = (bool)a()["FilterParentRows"];
			}
			if (a()["GroupMode"] != null)
			{
				this.GroupMode = (GroupMode)a()["GroupMode"];
			}
			if (a()["GroupTotals"] != null)
			{
				this.GroupTotals = (GroupTotals)a()["GroupTotals"];
			}
			if (a()["HierarchicalMode"] != null)
			{
				this.HierarchicalMode = (HierarchicalMode)a()["HierarchicalMode"];
			}
			if (a()["Key"] != null)
			{
				this.Key = (string)a()["Key"];
			}
			if (a()["NewRowPosition"] != null)
			{
				this.NewRowPosition = (NewRowPosition)a()["NewRowPosition"];
			}
			if (a()["TotalRow"] != null)
			{
				this.TotalRow = (InheritableBoolean)a()["TotalRow"];
			}
		}

		private void FixSortKeysAndGroupsColumnIndex()
		{
			foreach (GridEXSortKey sortKey in this.SortKeys)
			{
				if ((object)sortKey.Column != null && sortKey.Column.Index == -1 && sortKey.a() != -1)
				{
					sortKey.Column = this.Columns[sortKey.a()];
				}
			}
			foreach (GridEXGroup group in this.Groups)
			{
				if ((object)group.Column != null && group.Column.Index == -1 && group.a() != -1)
				{
					group.Column = this.Columns[group.a()];
				}
			}
		}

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
			if (stateArray.Length != bs)
			{
				throw new ArgumentOutOfRangeException();
			}
			if (stateArray[0] != null)
			{
				((IStateManager)a()).LoadViewState(stateArray[0]);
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
			if (da)
			{
				this.FixSortKeysAndGroupsColumnIndex();
			}
		}

		bool IStateManager.IsTrackingViewState => aw;

		#region Internal methods

		internal void ResetViewState()
		{
			if (ay != null)
			{
				JNSAW.a(ay);
			}
			if ((object)Columns != null)
			{
				Columns.axs();
			}
			if ((object)CustomGroups != null)
			{
				CustomGroups.a();
			}
			if ((object)Groups != null)
			{
				Groups.b();
			}
			if ((object)GroupHeaderTotals != null)
			{
				GroupHeaderTotals.a();
			}
			if (au != null)
			{
				au.a();
			}
			if ((object)SelfReferencingSettings != null)
			{
				SelfReferencingSettings.b();
			}
			if (at != null)
			{
				at.avh();
			}
			if (bb != null)
			{
				bb.e();
			}
			if ((object)SortKeys != null)
			{
				SortKeys.atp();
			}
			if ((object)StoredFilters != null)
			{
				StoredFilters.a();
			}
			if ((object)FilterApplied != null)
			{
				FilterApplied.aya();
			}
			if ((object)ChildTables != null)
			{
				for (int i = 0; i < ChildTables.Count; i++)
				{
					ChildTables[i].ResetViewState();
				}
			}
			if (bc != null)
			{
				bc.r();
			}
			if (bd != null)
			{
				bd.r();
			}
			if (bg != null)
			{
				bg.r();
			}
			if (bh != null)
			{
				bh.r();
			}
			if (bi != null)
			{
				bi.r();
			}
			if (bj != null)
			{
				bj.r();
			}
			if (be != null)
			{
				be.r();
			}
			if (bl != null)
			{
				bl.r();
			}
			if (bm != null)
			{
				bm.r();
			}
			if (bn != null)
			{
				bn.r();
			}
			if ((object)av != null)
			{
				av.d();
			}
		}

		#endregion

		#region Implementation of IStateManager

		void IStateManager.TrackViewState()
		{
			aw = true;
			if (ay != null)
			{
				((IStateManager)ay).TrackViewState();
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
			if (au != null)
			{
				((IStateManager)au).TrackViewState();
			}
			if ((object)SelfReferencingSettings != null)
			{
				((IStateManager)SelfReferencingSettings).TrackViewState();
			}
			if (at != null)
			{
				((IStateManager)at).TrackViewState();
			}
			if (bb != null)
			{
				((IStateManager)bb).TrackViewState();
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
			if (bc != null)
			{
				((IStateManager)bc).TrackViewState();
			}
			if (bd != null)
			{
				((IStateManager)bd).TrackViewState();
			}
			if (bg != null)
			{
				((IStateManager)bg).TrackViewState();
			}
			if (bh != null)
			{
				((IStateManager)bh).TrackViewState();
			}
			if (bi != null)
			{
				((IStateManager)bi).TrackViewState();
			}
			if (bj != null)
			{
				((IStateManager)bj).TrackViewState();
			}
			if (be != null)
			{
				((IStateManager)be).TrackViewState();
			}
			if (bl != null)
			{
				((IStateManager)bl).TrackViewState();
			}
			if (bm != null)
			{
				((IStateManager)bm).TrackViewState();
			}
			if (bn != null)
			{
				((IStateManager)bn).TrackViewState();
			}
			if ((object)av != null)
			{
				((IStateManager)av).TrackViewState();
			}
		}

		#endregion

		#region IFilterConditionOwner Members

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		GridEXTable IFilterConditionOwner.Table => this;

		#endregion

		#region Implementation of IGridEXTableDesigner

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		GridEX JNSA.GridEX => GridEX;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		WebControl JNSA.Control => GridEX;

		#endregion

		private GridEXFormatStyle GetFormatStyle(int index)
		{
			if (index != -1 && index >= 0 && index < GridEX.FormatStyles.Count)
			{
				return GridEX.FormatStyles[index];
			}
			return null;
		}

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

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			b(writer);
			SerializeAppearance(writer);
		}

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
			if (PreviewRowLeftMargin != Unit.Pixel(17))
			{
				writer.AddValue("PreviewRowLeftMargin", PreviewRowLeftMargin);
			}
			if (RowHeaderWidth != Unit.Pixel(18))
			{
				writer.AddValue("RowHeaderWidth", RowHeaderWidth);
			}
			int index;
			if (bc != null)
			{
				if (bc.apj == this)
				{
					if (!bc.IsEmpty)
					{
						writer.AddValue("AlternatingRowFormatStyle", bc);
					}
				}
				else if (GridEX != null)
				{
					index = GridEX.FormatStyles.IndexOf(bc);
					if (index != -1)
					{
						writer.AddValue("AlternatingRowFormatStyle:Index", index);
					}
				}
			}
			int index2;
			if (bf != null)
			{
				if (bf.apj == this)
				{
					if (!bf.IsEmpty)
					{
						writer.AddValue("AuxiliaryFormatStyle1", bf);
					}
				}
				else if (GridEX != null)
				{
					index2 = GridEX.FormatStyles.IndexOf(bf);
					if (index2 != -1)
					{
						writer.AddValue("AuxiliaryFormatStyle1:Index", index2);
					}
				}
			}
			int index3;
			if (bg != null)
			{
				if (bg.apj == this)
				{
					if (!bg.IsEmpty)
					{
						writer.AddValue("GroupRowFormatStyle", bg);
					}
				}
				else if (GridEX != null)
				{
					index3 = GridEX.FormatStyles.IndexOf(bg);
					if (index3 != -1)
					{
						writer.AddValue("GroupRowFormatStyle:Index", index3);
					}
				}
			}
			int index4;
			if (bh != null)
			{
				if (bh.apj == this)
				{
					if (!bh.IsEmpty)
					{
						writer.AddValue("GroupIndentFormatStyle", bh);
					}
				}
				else if (GridEX != null)
				{
					index4 = GridEX.FormatStyles.IndexOf(bh);
					if (index4 != -1)
					{
						writer.AddValue("GroupIndentFormatStyle:Index", index4);
					}
				}
			}
			int index5;
			if (bi != null)
			{
				if (bi.apj == this)
				{
					if (!bi.IsEmpty)
					{
						writer.AddValue("GroupRowIndentJunctionFormatStyle", bi);
					}
				}
				else if (GridEX != null)
				{
					index5 = GridEX.FormatStyles.IndexOf(bi);
					if (index5 != -1)
					{
						writer.AddValue("GroupRowIndentJunctionFormatStyle:Index", index5);
					}
				}
			}
			int index6;
			if (bj != null)
			{
				if (bj.apj == this)
				{
					if (!bj.IsEmpty)
					{
						writer.AddValue("GroupTotalRowFormatStyle", bj);
					}
				}
				else if (GridEX != null)
				{
					index6 = GridEX.FormatStyles.IndexOf(bj);
					if (index6 != -1)
					{
						writer.AddValue("GroupTotalRowFormatStyle:Index", index6);
					}
				}
			}
			int index7;
			if (be != null)
			{
				if (be.apj == this)
				{
					if (!be.IsEmpty)
					{
						writer.AddValue("HeaderFormatStyle", be);
					}
				}
				else if (GridEX != null)
				{
					index7 = GridEX.FormatStyles.IndexOf(be);
					if (index7 != -1)
					{
						writer.AddValue("HeaderFormatStyle:Index", index7);
					}
				}
			}
			int index8;
			if (bk != null)
			{
				if (bk.apj == this)
				{
					if (!bk.IsEmpty)
					{
						writer.AddValue("AuxiliaryFormatStyle2", bk);
					}
				}
				else if (GridEX != null)
				{
					index8 = GridEX.FormatStyles.IndexOf(bk);
					if (index8 != -1)
					{
						writer.AddValue("AuxiliaryFormatStyle2:Index", index8);
					}
				}
			}
			int index9;
			if (bl != null)
			{
				if (bl.apj == this)
				{
					if (!bl.IsEmpty)
					{
						writer.AddValue("PreviewRowFormatStyle", bl);
					}
				}
				else if (GridEX != null)
				{
					index9 = GridEX.FormatStyles.IndexOf(bl);
					if (index9 != -1)
					{
						writer.AddValue("PreviewRowFormatStyle:Index", index9);
					}
				}
			}
			int index10;
			if (bd != null)
			{
				if (bd.apj == this)
				{
					if (!bd.IsEmpty)
					{
						writer.AddValue("RowFormatStyle", bd);
					}
				}
				else if (GridEX != null)
				{
					index10 = GridEX.FormatStyles.IndexOf(bd);
					if (index10 != -1)
					{
						writer.AddValue("RowFormatStyle:Index", index10);
					}
				}
			}
			int index11;
			if (bm != null)
			{
				if (bm.apj == this)
				{
					if (!bm.IsEmpty)
					{
						writer.AddValue("TableHeaderFormatStyle", bm);
					}
				}
				else if (GridEX != null)
				{
					index11 = GridEX.FormatStyles.IndexOf(bm);
					if (index11 != -1)
					{
						writer.AddValue("TableHeaderFormatStyle:Index", index11);
					}
				}
			}
			int index12;
			if (bn != null)
			{
				if (bn.apj == this)
				{
					if (!bn.IsEmpty)
					{
						writer.AddValue("TotalRowFormatStyle", bn);
					}
				}
				else if (GridEX != null)
				{
					index12 = GridEX.FormatStyles.IndexOf(bn);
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
