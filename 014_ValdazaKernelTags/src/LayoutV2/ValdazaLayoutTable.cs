/*
 * Models a layout table in the designer. A factory registers width, height, border, cell padding,
 * cell spacing, align and vAlign, and the table holds those values plus a selection flag.
 * HitTestPoint first lets the base class test the contents, then, if this nesting level is enabled
 * in borderLevel, tests a banner above the top-left corner and, for a selected table, a handle
 * frame HANDLE_DIST outside its bounds, with _testBoundary picking the nearest edge or corner. The
 * Update methods copy one table coordinate onto the outer rows and cells, and Renumber numbers
 * rows top to bottom. Children are cast to ValdazaLayoutRow and their children to
 * ValdazaLayoutCell, so other types throw.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Collections.Generic;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Expressions;
using Sage.Shared.Core;
using Ubiquis.Desktop.Design;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;



namespace Valdaza.Kernel.Tags.LayoutV2
{		
	public sealed class ValdazaLayoutTable : ValdazaLayoutDesc
	{		
		// public constants
		public const int BANNER_SIZE_X = 60;
		/// <summary>
		/// The banner is a strip BANNER_SIZE_X wide and BANNER_SIZE_Y tall sitting just above the
		/// table's top-left corner.
		/// </summary>
		public const int BANNER_SIZE_Y = 15;
		/// <summary>
		/// Offset by which the handle frame used in hit testing lies outside the table's bounds on
		/// every side.
		/// </summary>
		public const int HANDLE_DIST = 5;

		// private constants
		private const int DIST_THREASOLD = 3;
		/// <summary>
		/// Corners use this fixed radius, whatever threshold the caller's mode selects for edges.
		/// </summary>
		private const int DIST_THREASOLD_DIAG = 15;
		private const int DIST_THREASOLD_MEDIUM = 7;
		private const int DIST_THREASOLD_MAX = 15;
		private const int DIST_THREASOLD_IF_LIMIT_TO_BOUNDARY = 20;

		// static data members
		public static Factory FACTORY = new Factory("ValdazaLayoutTable", "layoutTable", "valdaza-layout", typeof(ValdazaLayoutTable));

		//-----------------------------------------------------------------------------------
		[ GlobalizedObject("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")  ]
		public class Factory : ValdazaLayoutDesc.Factory
		{
			public readonly UbiValdazaProperty WidthProperty;
			public readonly UbiValdazaProperty HeightProperty;
			public readonly UbiValdazaProperty BorderProperty;
			public readonly UbiValdazaProperty CellPaddingProperty;
			public readonly UbiValdazaProperty CellSpacingProperty;
			public readonly UbiValdazaProperty AlignProperty;
			public readonly UbiValdazaProperty VAlignProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) 
			{
				WidthProperty = new UbiValdazaProperty(this, "width", "width", UbiString.DefaultDomain);
				HeightProperty = new UbiValdazaProperty(this, "height", "height", UbiString.DefaultDomain);
				BorderProperty = new UbiValdazaProperty(this, "border", "border", UbiString.DefaultDomain);
				CellPaddingProperty = new UbiValdazaProperty(this, "cellPadding", "cellpadding", UbiString.DefaultDomain);
				CellSpacingProperty = new UbiValdazaProperty(this, "cellSpacing", "cellspacing", UbiString.DefaultDomain);
				AlignProperty = new UbiValdazaProperty(this, "align", "align", (UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaAlignEnum), true)));
				VAlignProperty = new UbiValdazaProperty(this, "vAlign", "valign", (UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaVAlignEnum), true)));
			}
			//-------------------------------------------------------------------------------
			public override UbiSerializableObject CreateObject(object parent) 
			{
				return new ValdazaLayoutTable(parent);
			}
			//-------------------------------------------------------------------------------
			public override bool IsEditEnabled {get { return false; } }
			public override bool IsAbstract { get { return false; } }
			//-------------------------------------------------------------------------------
		}
		//-------------------------------------------------------------------------------
		private bool _isSelected = false;
		//-------------------------------------------------------------------------------
		[ReadOnly(true)]
		[Browsable(false)]
		public bool IsSelected
		{
			get {return _isSelected;	}
			set 
			{
				// Only stores the flag; ResetSelection clears it again.
				_isSelected = value;
			}
		}
		//-----------------------------------------------------------------------------------
		public override ValdazaLayoutDesc.HitResult HitTestPoint(int mx, int my, int borderLevel, int levelAct, int mode, ValdazaLayoutDesc.HitResult result)
		{
			// The table counts as one nesting level deeper than its caller, so the base test and
			// any banner hit both see the incremented level.
			levelAct++;

			result = base.HitTestPoint(mx, my, borderLevel, levelAct, mode, result);

			// The bit for this level, e.g. levelAct 2 gives 4, so the table's own tests run only
			// when bit 2 of borderLevel is set.
			int thisLevel = ((int) Math.Pow(2, levelAct));
			if ((borderLevel & thisLevel) == 0)
			{
				// With this level's bit clear, only hits found by the base test inside the table
				// are reported.
				return result;
			}

			// Strict bounds: with _x1=100 and _y1=50 the banner covers x in (100,160) and y in
			// (35,50). It is skipped in tag mode.
			if (mx > _x1 && mx < _x1 + BANNER_SIZE_X 
				&& my > _y1 - BANNER_SIZE_Y && my < _y1
				&& (mode & (int) ValdazaLayoutObj.HitMode.HIT_TAG_MODE) == 0)
			{
				result.hitCode = (int) HitCode.HIT_BANNER;
				result.hitObject = this;
				// A banner hit is exact and returns at once, so the boundary test never overrides
				// it.
				result.exactMatch = true;
				result.hitLevel = levelAct;
				return result;
			}
				
			// Each flag is a separate bit in mode.
			bool limitToBoundary = (((mode & (int) HitMode.HIT_LIMIT_TO_BOUNDARY)) != 0);
			bool isNewTable = (((mode & (int) HitMode.IS_NEW_TABLE)) != 0);
			bool isDiscreteMode = (((mode & (int) HitMode.IS_DISCRETE_HIT) != 0));
			bool isTagMode = (((mode & (int) ValdazaLayoutObj.HitMode.HIT_TAG_MODE)) != 0);


			// Tag mode never yields frame hits.
			if (isTagMode)
			{
				return result;
			}

			// Frame handles are only hit-tested on a selected table.
			if (!IsSelected)
			{
				return result;
			}
			if (limitToBoundary)
			{
				return result;
			}
			
			// populate threashold
			int distThreashold = DIST_THREASOLD_MEDIUM; // 7

			if (limitToBoundary)
			{
				distThreashold = DIST_THREASOLD_IF_LIMIT_TO_BOUNDARY; // 20
			}
			// Equals the starting value, so a new table keeps the medium threshold of 7.
			if (isNewTable)
			{
				distThreashold = DIST_THREASOLD_MEDIUM; // 7
			}
			// Checked last, so discrete mode wins whatever else is set and widens the edge
			// threshold to 15.
			if (isDiscreteMode)
			{
				distThreashold = DIST_THREASOLD_MAX; // 15
			}
			double xh1, xh2, yh1, yh2;
			// Expands the table by the handle distance: bounds (100,50)-(300,200) give a frame
			// (95,45)-(305,205).
			xh1 = _x1 - HANDLE_DIST;
			xh2 = _x2 + HANDLE_DIST;
			yh1 = _y1 - HANDLE_DIST;
			yh2 = _y2 + HANDLE_DIST;
			// The hitDist already in result, possibly from a child, is the distance any frame hit
			// must beat.
			result = this._testBoundary(result, mx, my, xh1, yh1, xh2, yh2, levelAct, borderLevel, distThreashold);
		
			return result;
		}
		//-----------------------------------------------------------------------------------
		private HitResult _testBoundary(HitResult result, int mx, int my, double xh1, double yh1, double xh2, double yh2, int levelAct, int borderLevel, int distThreasold)
		{
			// Top and bottom edges count only while the pointer lies strictly between the frame's
			// left and right sides.
			if (mx > xh1 && mx < xh2)
			{
				// top
				double d = Math.Abs(my - yh1);
				// A hit needs to be nearer than both the best so far and the threshold: with
				// yh1=45, my=48 and threshold 7, d is 3 and wins if hitDist exceeds 3.
				if (d < result.hitDist && d < distThreasold)
				{
					result.hitDist = d;
					result.hitCode = (int) HitCode.HIT_BOUNDARY_NW_SE;
					result.hitObject = this;
				}
				// bottom
				d = Math.Abs(my - yh2);
				if (d < result.hitDist && d < distThreasold)
				{
					result.hitDist = d;
					result.hitCode = (int) HitCode.HIT_BOUNDARY_SW_NE;
					result.hitObject = this;
				}
			}
			// Left and right edges count only while the pointer lies strictly between the frame's
			// top and bottom.
			if (my > yh1 && my < yh2)
			{
				// left
				double d = Math.Abs(mx - xh1);
				// Uses the same rule as the top and bottom edges, so on a small frame a side edge
				// can replace an earlier hit if it is nearer.
				if (d < result.hitDist && d < distThreasold)
				{
					result.hitDist = d;
					result.hitCode = (int) HitCode.HIT_BOUNDARY_WW;
					result.hitObject = this;
				}
				// right
				d = Math.Abs(mx - xh2);
				if (d < result.hitDist && d < distThreasold)
				{
					result.hitDist = d;
					result.hitCode = (int) HitCode.HIT_BOUNDARY_EE;
					result.hitObject = this;
				}
			}
			// corner NW
			if (mx < xh1 && my < yh1)
			{
				// Straight-line distance to the frame corner: pointer (90,40) against (95,45)
				// gives sqrt(50), about 7.07, inside the radius of 15.
				double d = Math.Sqrt(Math.Pow(Math.Abs(mx - xh1), 2) + Math.Pow(Math.Abs(my - yh1), 2));
				if (d < result.hitDist && d < DIST_THREASOLD_DIAG)
				{
					// Like edge hits, corner hits leave exactMatch and hitLevel as they were.
					result.hitDist = d;
					result.hitCode = (int) HitCode.HIT_BOUNDARY_NW_NW;
					result.hitObject = this;
				}
			}
			else if (mx < xh1 && my > yh2) // corner SW
			{
				double d = Math.Sqrt(Math.Pow(Math.Abs(mx - xh1), 2) + Math.Pow(Math.Abs(my - yh2), 2));
				if (d < result.hitDist && d < DIST_THREASOLD_DIAG)
				{
					result.hitDist = d;
					result.hitCode = (int) HitCode.HIT_BOUNDARY_SW_SW;
					result.hitObject = this;
				}
			}
			else if (mx > xh2 && my > yh2) // corner SE
			{
				double d = Math.Sqrt(Math.Pow(Math.Abs(mx - xh2), 2) + Math.Pow(Math.Abs(my - yh2), 2));
				if (d < result.hitDist && d < DIST_THREASOLD_DIAG)
				{
					result.hitDist = d;
					result.hitCode = (int) HitCode.HIT_BOUNDARY_SE_SE;
					result.hitObject = this;
				}
			}
			else if (mx > xh2 && my < yh1) // corner NE
			{
				double d = Math.Sqrt(Math.Pow(Math.Abs(mx - xh2), 2) + Math.Pow(Math.Abs(my - yh1), 2));
				if (d < result.hitDist && d < DIST_THREASOLD_DIAG)
				{
					result.hitDist = d;
					result.hitCode = (int) HitCode.HIT_BOUNDARY_NE_NE;
					result.hitObject = this;
				}
			}

			return result;
		}
		//-----------------------------------------------------------------------------------
		public override int UpdateSelection(ValdazaLayoutDesc start, ValdazaLayoutDesc end, int mode)
		{
			// Add mode is turned into replace mode, so adding a table to a selection acts like
			// selecting it alone in the base logic.
			if (mode == (int) SelectionMode.SELECT_ADD_MODE)
			{
				mode = (int) SelectionMode.SELECT_REPLACE_MODE;
			}
			return base.UpdateSelection(start, end, mode);
		}
		//-----------------------------------------------------------------------------------
		public override void ResetSelection()
		{
			// Clears the table's own flag, then lets the base clear the rest of the selection
			// state.
			_isSelected = false;
			base.ResetSelection ();
		}
		//-----------------------------------------------------------------------------------
		public void UpdateNorth ()
		{
			// An empty table has no top row to adjust.
			if (ChildrenCount == 0)
			{
				return;
			}
			// Copies the table's top edge onto the first row and its cells after the north side
			// moves.
			ValdazaLayoutRow row1 = (ValdazaLayoutRow) GetChild(0);
			IEnumerator childEnum = row1.GetChildrenEnumerator();
			while (childEnum.MoveNext())
			{
				ValdazaLayoutCell cell = (ValdazaLayoutCell) childEnum.Current;

				// Set inside the loop, so a first row with no cells keeps its old top.
				row1._y1 = _y1;
				cell._y1  = _y1;
			}
		}
		//-----------------------------------------------------------------------------------
		public void UpdateSouth ()
		{
			if (ChildrenCount == 0)
			{
				return;
			}
			// Mirror of UpdateNorth: the last row and its cells take the table's bottom edge.
			ValdazaLayoutRow row1 = (ValdazaLayoutRow) GetChild(ChildrenCount - 1);
			IEnumerator childEnum = row1.GetChildrenEnumerator();
			while (childEnum.MoveNext())
			{
				ValdazaLayoutCell cell = (ValdazaLayoutCell) childEnum.Current;

				row1._y2 = _y2;
				cell._y2 = _y2;
			}
		}
		//-----------------------------------------------------------------------------------
		public void UpdateWeast ()
		{
			// For each row, the row and its first cell take the table's left edge.
			IEnumerator childEnum = GetChildrenEnumerator();
			while (childEnum.MoveNext())
			{
				ValdazaLayoutRow row = (ValdazaLayoutRow) childEnum.Current;
				
				// Rows without cells are skipped, so their left edge stays unchanged.
				if (row.ChildrenCount == 0)
				{
					continue;
				}

				ValdazaLayoutCell cell = (ValdazaLayoutCell) row.GetChild(0);

				row._x1 = _x1;
				cell._x1 = _x1;
			}
		}
		//-----------------------------------------------------------------------------------
		public void UpdateEast ()
		{
			IEnumerator childEnum = GetChildrenEnumerator();
			while (childEnum.MoveNext())
			{
				ValdazaLayoutRow row = (ValdazaLayoutRow) childEnum.Current;
				
				if (row.ChildrenCount == 0)
				{
					continue;
				}

				// The last cell of each row, together with the row, takes the table's right edge.
				ValdazaLayoutCell cell = (ValdazaLayoutCell) row.GetChild(row.ChildrenCount - 1);

				row._x2 = _x2;
				cell._x2 = _x2;
			}
		}
		//-----------------------------------------------------------------------------------
		public override void Renumber(int rowIndex, int colIndex) 
		{
			// Rows get consecutive indices from rowIndex while colIndex stays fixed: Renumber(0,0)
			// on two rows of two cells gives (0,0), (0,1), (1,0), (1,1).
			IEnumerator childEnum = GetChildrenEnumerator();
			while (childEnum.MoveNext())
			{
				ValdazaLayoutDesc childDesc = (ValdazaLayoutDesc) childEnum.Current;
				
				childDesc.Renumber(rowIndex, colIndex);

				rowIndex++;
			}
		}
		//-------------------------------------------------------------------------------
		[ Category("TableSize") ]
		public string Width
		{
			// Size and look values are kept as raw strings, with no parsing or checks here.
			get { return _width; }
			set { _width = value; }
		}
		//-------------------------------------------------------------------------------
		public string GetWidth ()
		{
			return _width;
		}
		//-------------------------------------------------------------------------------
		[ Category("TableSize") ]
		public string Height
		{
			get { return _height; }
			set { _height = value; }
		}
		//-------------------------------------------------------------------------------
		public string GetHeight ()
		{
			return _height;
		}
		//-------------------------------------------------------------------------------
		[ Category("TableLook") ]
		public string Border
		{
			get { return _border; }
			set { _border = value; }
		}
		//-------------------------------------------------------------------------------
		public string GetBorder ()
		{
			return _border;
		}
		//-------------------------------------------------------------------------------
		[ Category("TableSize") ]
		public string CellPadding
		{
			get { return _cellPadding; }
			set { _cellPadding = value; }
		}
		//-------------------------------------------------------------------------------
		public string GetCellPadding ()
		{
			return _cellPadding;
		}
		//-------------------------------------------------------------------------------
		[ Category("TableSize") ]
		public string CellSpacing
		{
			get { return _cellSpacing; }
			set { _cellSpacing = value; }
		}
		//-------------------------------------------------------------------------------
		public string GetCellSpacing ()
		{
			return _cellSpacing;
		}
		//-------------------------------------------------------------------------------
		[ Category("Format") ]
		[ TypeConverter(typeof(UbiNullEnumConverter))	]
		public ValdazaAlignEnum? Align
		{
			get { return _align; }
			set { _align = value; }
		}
		//-------------------------------------------------------------------------------
		public ValdazaAlignEnum? GetAlign ()
		{
			return _align;
		}
		//-------------------------------------------------------------------------------
		[ Category("Format") ]
		[ TypeConverter(typeof(UbiNullEnumConverter))	]
		public ValdazaVAlignEnum? VAlign
		{
			get { return _vAlign; }
			set { _vAlign = value; }
		}
		//-------------------------------------------------------------------------------
		public ValdazaVAlignEnum? GetVAlign ()
		{
			return _vAlign;
		}
		//-------------------------------------------------------------------------------
		[Browsable(false)]
		[ReadOnly(true)]
		public override bool IsElementEditable
		{
			get 
			{
				// Always true and hidden from the property grid, even though the factory reports
				// IsEditEnabled as false.
				return true;
			}
		}
		//-----------------------------------------------------------------------------------
		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression (compileContext);
		}
		//-------------------------------------------------------------------------------
		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool isOk = true;
			// With isOk starting at true, the result is simply the base class's answer.
			isOk = isOk && base.PropagateOperationToExpression(operation, parameter);
			return isOk;
		}
		//-------------------------------------------------------------------------------
		private string _width = null;
		/// <summary>
		/// All property fields start as null, meaning the attribute is unset.
		/// </summary>
		private String _height = null;
		private String _border = null;
		private String _cellPadding = null;
		private String _cellSpacing = null;
		private ValdazaAlignEnum? _align = null;
		private ValdazaVAlignEnum? _vAlign = null;
		//-----------------------------------------------------------------------------------
		public ValdazaLayoutTable(object parent) : base(FACTORY, parent)
		{
		}
		//-----------------------------------------------------------------------------------
	}
}
