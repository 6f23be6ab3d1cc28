/*
 * Models one cell of a layout table in the designer. It stores the cell's string attributes (size,
 * spans, text, image, file references) and a noWrap value kept as an expression, and it takes part
 * in selection and mouse hit testing. HitTestPoint expects the cell to sit under a
 * ValdazaLayoutRow whose parent is a ValdazaLayoutTable. It uses the cell's position in both to
 * decide whether a hit near an edge belongs to the cell or to the whole table. noWrap is parsed
 * when set, compiled in CompileExpression and evaluated by GetNoWrap.
 */
namespace Valdaza.Kernel.Tags.LayoutV2
{
    using System;
    using System.Collections;
    using Sage.Shared.Core;
    using Valdaza.Kernel.Core.CoreElements;
    using Valdaza.Kernel.Core.Compiler;
    using Valdaza.Kernel.Core.CoreEnums;
    using Valdaza.Kernel.Core.Resource;
    using Valdaza.Kernel.Tags.LayoutV2.Helpers;
    using Ubiquis.Kernel.Meta;
    using Ubiquis.Kernel.Core;
    using Ubiquis.Kernel.Expressions;
    using Ubiquis.Kernel.Domains;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using Ubiquis.Desktop.Design;

    [Serializable]
    public sealed class ValdazaLayoutCell : ValdazaLayoutDesc 
	{
		public static Factory FACTORY=new Factory("ValdazaLayoutCell","layoutCell","valdaza-layout", typeof(ValdazaLayoutCell));
        /// <summary>
        /// Distance limits for HitTestPoint. DIST_THREASOLD is the default edge limit, and the
        /// _IF_LIMIT_TO_BOUNDARY, _MEDIUM and _MAX values replace it according to mode bits.
        /// DIST_THREASOLD_DIAG is used only for the corner checks.
        /// </summary>
        public const int DIST_THREASOLD = 3;
		public const int DIST_THREASOLD_DIAG=15;
        public const int DIST_THREASOLD_MEDIUM = 7;
		public const int DIST_THREASOLD_MAX=15;
		public const int DIST_THREASOLD_IF_LIMIT_TO_BOUNDARY=20;
		
		private bool _isSelected=false;
		
		[Browsable(false)]
		[ReadOnly(true)]
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				_isSelected=value;
			}
		}

		/// <summary>
		/// Selects this cell when it is start or end, or when it is reached with mode 1. Each match
		/// with start or end raises mode by one, capped at 2, and the adjusted mode goes to
		/// base.UpdateSelection, whose value is returned. Example: mode 0 with start==end==this
		/// becomes 1, then 2, and the cell stays selected.
		/// </summary>
		public override int UpdateSelection(ValdazaLayoutDesc start, ValdazaLayoutDesc end, int mode)
		{
			if (start==this)
			{
				_isSelected=true;
				if (mode <2)
				{
					mode++;
				}
			}
			if (end==this)
			{
				_isSelected=true;
				if (mode <2)
				{
					mode++;
				}
			}
			// With mode 0 or 2, a cell that is neither endpoint is deselected, so a selection left
			// from an earlier range is cleared.
			if (mode==1 || start==this || end==this)
			{
				_isSelected=true;
			}
			else
			{
				_isSelected=false;
			}
			return base.UpdateSelection(start, end, mode);
		}
        /// <summary>
        /// Refines the base result with this cell's edges and, for cells on the table's outer edge,
        /// with the table's edges and corners. A candidate replaces the result only when its
        /// distance is strictly below both result.hitDist and the active limit, so the nearest hit
        /// is kept.
        /// </summary>
        public override ValdazaLayoutDesc.HitResult HitTestPoint(int mx, int my, int borderLevel, int levelAct, int mode, ValdazaLayoutDesc.HitResult result)
        {
			result=base.HitTestPoint(mx,my, borderLevel, levelAct, mode, result);
			// Only levels whose bit is set in borderLevel get edge tests. Example: levelAct 2
			// gives mask 4, so borderLevel 5 proceeds, while borderLevel 3 returns the base result
			// unchanged.
			int levelMask=(int)Math.Pow(2,levelAct);
			if ((borderLevel & levelMask)==0)
			{
				return result;
			}
			// Mode bits are 1 boundary-only, 2 keep the cell as hit object, 4 and 8 resizing.
			// Later checks override earlier ones, so mode 5 (1+4) uses 7, not 20, and mode 13 uses
			// 15.
			int thrs=DIST_THREASOLD;
			bool keepCellHit=(mode & 2)!=0;
			bool isResizingTable=(mode & 8)!=0;
			bool isResizingCell=(mode & 4)!=0;
			bool checkExternalBorder=(mode & 1)!=0;
			if (checkExternalBorder)
			{
				thrs=DIST_THREASOLD_IF_LIMIT_TO_BOUNDARY;
				
			}
			if (isResizingCell)
			{
				thrs=DIST_THREASOLD_MEDIUM;
			}
			if (isResizingTable)
			{
				thrs=DIST_THREASOLD_MAX;
			}
			double dist=0;

			bool isTableSelected=false;
			bool isFirstCell=false;
			bool isFirstRow=false;
			bool isLastCell=false;
			bool isLastRow=false;
			// These are direct casts, so a parent that is not a row, or a grandparent that is not
			// a table, throws InvalidCastException. In a single-row table that row counts as both
			// first and last.
			ValdazaLayoutRow row=(ValdazaLayoutRow)Parent;
			ValdazaLayoutTable table=(ValdazaLayoutTable)Parent.Parent;
			isTableSelected=table.IsSelected;
			if (table.GetChild(0)==row)
			{
				isFirstRow=true;
			}
			if (row.GetChild(0)==this)
			{
				isFirstCell=true;
			}
			if (table.GetChild(table.ChildrenCount-1)==row)
			{
				isLastRow=true;
			}
			if (row.GetChild(row.ChildrenCount-1)==this)
			{
				isLastCell=true;
			}



			// Edges at _y1 and _y2 are tested only when mx lies strictly between _x1 and _x2. The
			// _y2 test wins only if it is strictly closer than the _y1 test.
			if (mx > _x1 && mx < _x2)
			{
				dist= Math.Abs(my-_y1);
				if (dist < result.hitDist && dist < thrs)
				{
					result.hitDist=dist;
					result.hitLevel=levelAct;
					result.hitObject=this;

					// On the table's first row the hit becomes code 6, or 14 when the table is
					// unselected and boundary mode is off. Without mode bit 2 the hit object is
					// the table. Inner rows give code 4.
					if (isFirstRow)
					{
						result.hitCode=6;
						if (!isTableSelected && !checkExternalBorder)
						{
							result.hitCode=14;
						}
						if (!keepCellHit)
						{
							result.hitObject=table;
						}
					}
					else
					{
						result.hitCode=4;
					}
				}

				// Same test against _y2: code 7 on the last row (or 14 under the same rule),
				// otherwise 5.
				dist= Math.Abs(my-_y2);
				if (dist < result.hitDist && dist < thrs)
				{
					result.hitDist=dist;
					result.hitLevel=levelAct;
					result.hitObject=this;

					if (isLastRow)
					{
						result.hitCode=7;
						if (!isTableSelected && !checkExternalBorder)
						{
							result.hitCode=14;
						}
						if (!keepCellHit)
						{
							result.hitObject=table;
						}
					}
					else
					{
						result.hitCode=5;
					}
				}
			}


			// Edges at _x1 and _x2 mirror the block above. _x1 gives 9 on the first cell or 2
			// otherwise, and _x2 gives 8 on the last cell or 3 otherwise, with the same 14 and
			// table-object rules.
			if (my > _y1 && my < _y2)
			{
				dist= Math.Abs(mx-_x1);
				if (dist < result.hitDist && dist < thrs)
				{
					result.hitDist=dist;
					result.hitLevel=levelAct;
					result.hitObject=this;

					if (isFirstCell)
					{
						result.hitCode=9;
						if (!isTableSelected && !checkExternalBorder)
						{
							result.hitCode=14;
						}
						if (!keepCellHit)
						{
							result.hitObject=table;
						}
					}
					else
					{
						result.hitCode=2;
					}
				}

				dist= Math.Abs(mx-_x2);
				if (dist < result.hitDist && dist < thrs)
				{
					result.hitDist=dist;
					result.hitLevel=levelAct;
					result.hitObject=this;

					if (isLastCell)
					{
						result.hitCode=8;
						if (!isTableSelected && !checkExternalBorder)
						{
							result.hitCode=14;
						}
						if (!keepCellHit)
						{
							result.hitObject=table;
						}
					}
					else
					{
						result.hitCode=3;
					}

				}
			}

			// Corners are tested only when the point lies outside the cell on both axes, the cell
			// sits at the matching table corner and boundary mode is off. They use Euclidean
			// distance against DIST_THREASOLD_DIAG. Example: mx=_x1-3 and my=_y1-4 give a distance
			// of 5, under 15, so the hit is code 11 on the table. The else-if chain tests at most
			// one corner.
			if (mx < _x1 && my<_y1 && isFirstCell && isFirstRow && (!checkExternalBorder))
			{
				dist= Math.Sqrt(Math.Pow(Math.Abs(mx-_x1),2)+Math.Pow(Math.Abs(my-_y1),2));
				if (dist < result.hitDist && dist < DIST_THREASOLD_DIAG)
				{
					result.hitDist=dist;
					result.hitLevel=levelAct;
					result.hitCode=11;
					result.hitObject=table;
					if (!isTableSelected && !checkExternalBorder)
					{
						result.hitCode=14;
					}
							
				}
			}
			else if (mx < _x1 && my>_y2 && isFirstCell && isLastRow && (!checkExternalBorder))
			{
				dist= Math.Sqrt(Math.Pow(Math.Abs(mx-_x1),2)+Math.Pow(Math.Abs(my-_y2),2));
				if (dist < result.hitDist && dist < DIST_THREASOLD_DIAG)
				{
					result.hitDist=dist;
					result.hitLevel=levelAct;
					result.hitCode=13;
					result.hitObject=table;
					if (!isTableSelected && !checkExternalBorder)
					{
						result.hitCode=14;
					}
				}
			}
			else if (mx > _x2 && my>_y2 && isLastCell && isLastRow && (!checkExternalBorder))
			{
				dist= Math.Sqrt(Math.Pow(Math.Abs(mx-_x2),2)+Math.Pow(Math.Abs(my-_y2),2));
				if (dist < result.hitDist && dist < DIST_THREASOLD_DIAG)
				{
					result.hitDist=dist;
					result.hitLevel=levelAct;
					result.hitCode=12;
					result.hitObject=table;
					if (!isTableSelected && !checkExternalBorder)
					{
						result.hitCode=14;
					}
				}
			}
			else if (mx > _x2 && my<_y1)
			{
				if (isLastCell)
				{
					if (isFirstRow && (!checkExternalBorder))
					{
						dist= Math.Sqrt(Math.Pow(Math.Abs(mx-_x2),2)+Math.Pow(Math.Abs(my-_y1),2));
						if (dist < result.hitDist && dist < DIST_THREASOLD_DIAG)
						{
							result.hitDist=dist;
							result.hitLevel=levelAct;
							result.hitCode=10;
							result.hitObject=table;
							if (!isTableSelected && !checkExternalBorder)
							{
								result.hitCode=14;
							}
						}
					}
				}
			}
			// In boundary mode, a 14 or 1 already in the result, including one from the base call,
			// is cleared to 0.
			if (result.hitCode==14 || result.hitCode==1)
			{
				if (checkExternalBorder)
				{
					result.hitCode=0;
				}
			}
			// A point strictly inside the cell that nothing has claimed becomes code 1 for this
			// cell. hitDist is left unchanged here.
			if (mx > _x1 && mx < _x2 && my>_y1 && my < _y2 && (!checkExternalBorder) && (result.hitCode==0))
			{
				result.hitCode=1;
				result.hitObject=this;
				result.hitLevel=levelAct;
			}			
			return result;
		}
		
		public override void ResetSelection()
		{
			_isSelected=false;
			base.ResetSelection();
		}

		/// <summary>
		/// Stores colIndex as _childIndex and renumbers each child with (0,0). A child that is not
		/// a ValdazaLayoutDesc throws InvalidCastException at the cast.
		/// </summary>
		public override void Renumber(int rowIndex, int colIndex)
		{
			_childIndex=colIndex;
			IEnumerator enumerator=this.GetChildrenEnumerator();
			while(enumerator.MoveNext())
			{
				ValdazaLayoutDesc child=(ValdazaLayoutDesc)enumerator.Current;
				child.Renumber(0,0);
			}
		}
		/// <summary>
		/// Reports the element as editable, while the nested Factory's IsEditEnabled returns false.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		public override bool IsElementEditable
		{
			get
			{
				return true;
			}
		}
		
		
        public ValdazaLayoutCell(object parent)
            : base(FACTORY, parent)
        {
        }

        /// <summary>
        /// Width, Height, RowSpan and ColSpan stay raw strings with no checking or conversion. Each
        /// Get method returns the same field as its property.
        /// </summary>
        private string _width;
        [Category("TableSize")]
        public string Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }
        public string GetWidth()
        {
            return _width;
        }

        private string _height;
        [Category("TableSize")]
        public string Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }
        public string GetHeight()
        {
            return _height;
        }

        private string _text;
        [Category("Layout")]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }
        public string GetText()
        {
            return _text;
        }

        /// <summary>
        /// Null means no alignment has been set, which is the initial state.
        /// </summary>
        private ValdazaAlignEnum? _align = null;
        [Category("Format")]
        [TypeConverter(typeof(UbiNullEnumConverter))]
        public ValdazaAlignEnum? Align
        {
            get
            {
                return _align;
            }
            set
            {
                _align = value;
            }
        }
        public ValdazaAlignEnum? GetAlign()
        {
            return _align;
        }

        private ValdazaVAlignEnum? _vAlign = null;
        [Category("Format")]
        [TypeConverter(typeof(UbiNullEnumConverter))]
        public ValdazaVAlignEnum? VAlign
        {
            get
            {
                return _vAlign;
            }
            set
            {
                _vAlign = value;
            }
        }
        public ValdazaVAlignEnum? GetVAlign()
        {
            return _vAlign;
        }

        private string _rowSpan;
        [Category("TableSize")]
        public string RowSpan
        {
            get
            {
                return _rowSpan;
            }
            set
            {
                _rowSpan = value;
            }
        }
        public string GetRowSpan()
        {
            return _rowSpan;
        }

        private string _colSpan;
        [Category("TableSize")]
        public string ColSpan
        {
            get
            {
                return _colSpan;
            }
            set
            {
                _colSpan = value;
            }
        }
        public string GetColSpan()
        {
            return _colSpan;
        }

        private string _image;
        [Category("Layout")]
		[Editor(typeof(UbiFileEditor),typeof(UITypeEditor))]
        public string Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }
        public string GetImage()
        {
            return _image;
        }

        /// <summary>
        /// Typed as object so it can hold either the value parsed by the setter or the compiled
        /// form written by CompileExpression. The getter formats whichever one is stored.
        /// </summary>
        private object _noWrap;
        [Category("TableSize")]
		[TypeConverter(typeof(UbiBooleanConverter))]
        public string NoWrap
        {
            get
            {
                return Format(_noWrap);
            }
            set
            {
                _noWrap = ValdazaElement.Parse(value);
            }

        }
        /// <summary>
        /// An unset noWrap yields false without any evaluation. Otherwise the stored value is
        /// evaluated as a boolean in evalCtx.
        /// </summary>
        public bool GetNoWrap(ProgEvalContext evalCtx)
        {
            if (_noWrap == null)
            {
                return false;
            }
            return ValdazaElement.GetBooleanValue(_noWrap, evalCtx);
        }

        private string _HtmlFile;
        [Category("Layout")]
		[Editor(typeof(UbiFileEditor),typeof(UITypeEditor))]
        public string HtmlFile
        {
            get
            {
                return _HtmlFile;
            }
            set
            {
                _HtmlFile = value;
            }
        }
        public string GetHtmlFile()
        {
            return _HtmlFile;
        }

        private string _TextFile;
        [Category("Layout")]
		[Editor(typeof(UbiFileEditor),typeof(UITypeEditor))]
        public string TextFile
        {
            get
            {
                return _TextFile;
            }
            set
            {
                _TextFile = value;
            }
        }
        public string GetTextFile()
        {
            return _TextFile;
        }

        private string _Valdaza;
        [Browsable(false)]
        [Category("layout")]
        public string Valdaza
        {
            get
            {
                return _Valdaza;
            }
            set
            {
                _Valdaza = value;
            }
        }
        public string GetValdaza()
        {
            return _Valdaza;
        }

        /// <summary>
        /// Runs after the base compilation and overwrites _noWrap with its compiled form under the
        /// key "ValdazaLayoutCell@noWrap".
        /// </summary>
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
            _noWrap = ValdazaElement.Compile("ValdazaLayoutCell@noWrap", _noWrap, compileContext);
        }
        /// <summary>
        /// Short-circuits: if the base call returns false, the operation is never applied to the
        /// noWrap expression.
        /// </summary>
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool ok = true;
            ok = ok && base.PropagateOperationToExpression(operation, parameter);
            ok = ok && operation.ApplyTo(ValdazaElement.GetExpression(_noWrap), parameter);
            return ok;
        }

		/// <summary>
		/// Builds a new collection on every read, holding EditHtml and then EditText.
		/// </summary>
		[Browsable(false)]
		public override DesignerVerbCollection Verbs 
		{
			get 
			{
				DesignerVerbCollection list = new DesignerVerbCollection();
				AddVerb(list, ValdazaLayoutStringsBase.EditHtml);
				AddVerb(list, ValdazaLayoutStringsBase.EditText);
				return list;
			}
		}

        /// <summary>
        /// Each descriptor gets a property name and an attribute name, mostly the lowercase form,
        /// e.g. rowSpan and rowspan. Only noWrap is registered with
        /// ValdazaExpressionModeEnum.DYNAMIC, matching its expression handling in the cell.
        /// </summary>
        [GlobalizedObject("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")]
        public class Factory : ValdazaLayoutDesc.Factory
        {
	
            public readonly UbiValdazaProperty 	WidthProperty;
            public readonly UbiValdazaProperty 	HeightProperty;
            public readonly UbiValdazaProperty 	TextProperty;
            public readonly UbiValdazaProperty 	AlignProperty;
            public readonly UbiValdazaProperty 	VAlignProperty;
            public readonly UbiValdazaProperty 	RowSpanProperty;
            public readonly UbiValdazaProperty 	ColSpanProperty;
            public readonly UbiValdazaProperty 	ImageProperty;
            public readonly UbiValdazaProperty 	NoWrapProperty;
            public readonly UbiValdazaProperty 	HtmlFileProperty;
            public readonly UbiValdazaProperty 	TextFileProperty;
            public readonly UbiValdazaProperty 	ValdazaProperty;
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				WidthProperty=new UbiValdazaProperty(this,"width","width", UbiString.DefaultDomain);
				HeightProperty=new UbiValdazaProperty(this,"height","height", UbiString.DefaultDomain);
				TextProperty=new UbiValdazaProperty(this,"text","text", UbiString.DefaultDomain);
				AlignProperty=new UbiValdazaProperty(this,"align","align", UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaAlignEnum),true));
				VAlignProperty=new UbiValdazaProperty(this,"vAlign","valign", UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaVAlignEnum),true));
				RowSpanProperty=new UbiValdazaProperty(this,"rowSpan","rowspan", UbiString.DefaultDomain);
				ColSpanProperty=new UbiValdazaProperty(this,"colSpan","colspan", UbiString.DefaultDomain);
				ImageProperty=new UbiValdazaProperty(this,"image","image", UbiString.DefaultDomain);
				NoWrapProperty=new UbiValdazaProperty(this,"noWrap","nowrap", UbiString.DefaultDomain, ValdazaExpressionModeEnum.DYNAMIC);
				HtmlFileProperty=new UbiValdazaProperty(this,"HtmlFile","HtmlFile", UbiString.DefaultDomain);
				TextFileProperty=new UbiValdazaProperty(this,"TextFile","TextFile", UbiString.DefaultDomain);
				ValdazaProperty=new UbiValdazaProperty(this,"Valdaza","Valdaza", UbiString.DefaultDomain);
			}
            public override UbiSerializableObject CreateObject(object parent)
            {
            	return new ValdazaLayoutCell(parent);
            }
            public override bool IsEditEnabled
            {
                  get
                  {
                        return false;
                  }
            }
            
            public override bool IsAbstract
            {
                  get
                  {
                        return false;
                  }
            }
        }
    }
}
