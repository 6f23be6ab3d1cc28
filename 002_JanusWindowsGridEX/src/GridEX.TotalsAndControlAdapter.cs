/*
 * Gives the grid control its totals, error-image, update-policy, frozen-column, cursor,
 * predefined-colour, cell-button and incremental-search behaviour, plus the IJanusControl adapter
 * that shared designer and layout tools use to create, inspect, load and save the grid. The
 * members share the control's state: the root table axo, the current view axx, the current row azy
 * and column azz, the editor object bae, and the ayb flag that other members test before using
 * table layout data. Most visual setters store a value only when it differs and then call
 * LayoutChanged. UpdateMode and InvalidValueAction keep one joint rule: while UpdateMode is
 * CellUpdate, neither Continue value of InvalidValueAction stays stored. Incremental search keeps
 * a typed-text buffer and a timer across keystrokes.
 */
namespace Janus.Windows.GridEX
{
	using System;
	using System.Drawing;
	using System.Xml;
	using System.Collections;
	using System.Reflection;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Xml.XPath;
	using Janus.Windows.GridEX.EditControls;
	using Janus.Windows.Common;
	using Janus.Windows.GridEX.Design;
	using Janus.Windows.Common.Layouts;
	using Janus.Windows.GridEX.Internal;
	using Janus.Windows.GridEX.Internal.Dialogs;

	/// <summary>
	/// Data-aware grid control
	/// </summary>
	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl, ITextBoxOwner
	{
		#region Methods

		/// <summary>
		/// Returns a single aggregate value
		/// </summary>
		/// <param name="column"></param>
		/// <param name="aggregateFunction"></param>
		/// <returns></returns>
		public object GetTotal(GridEXColumn column, AggregateFunction aggregateFunction)
		{
			// Passes a null filter condition, so the total covers the rows chosen by the grid's
			// current data filters alone.
			return GetTotal(column, aggregateFunction, null);
		}

		public object GetTotal(GridEXColumn column, AggregateFunction aggregateFunction, GridEXFilterCondition filterCondition)
		{
			// Only columns of the root table axo are accepted; a null column or a column of a
			// child table throws ArgumentException before any data is read.
			if (column == null ||
				column.Table != this.axo)
				throw new ArgumentException();

			// The root table's current filters are taken from the data controller so that the
			// aggregate is computed over the same rows the grid is filtering, with filterCondition
			// passed alongside them.
			ArrayList filterCollection = this.GetDataController().DataFilters.GetCleanCollection(this.axo);
			return JNSBA.a(
				this,
				column,
				aggregateFunction,
				filterCondition,
				filterCollection);
		}

		/// <summary>
		/// Returns the version of the GridEX assembly.
		/// </summary>
		public static string GetGridEXVersionString()
		{
			// Returns the dotted four-part form that Version.ToString gives for the assembly's
			// version.
			return typeof(GridEX).Assembly.GetName().Version.ToString();
		}
		#endregion

		/// <summary>
		/// Determines when the control updates the data source.
		/// </summary>
		[DefaultValue(UpdateMode.RowUpdate)]
		[Description("Determines when the control updates the data source.")]
		public UpdateMode UpdateMode
		{
			get { return this.bgl; }
			set
			{
				if (!Enum.IsDefined(typeof(UpdateMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (this.bgl != value)
				{
					// When the mode is leaving CellUpdate, UpdateData runs while bgl still holds
					// CellUpdate, before the new mode is stored.
					if (this.bgl == UpdateMode.CellUpdate)
					{
						this.UpdateData();
					}
					this.bgl = value;
					// Under CellUpdate the InvalidValueAction setter rejects both Continue values,
					// so the stored action is moved to its discard counterpart here. For example,
					// ContinueAndShowErrorMessage becomes DiscardChangesAndShowErrorMessage.
					if (this.bgl == UpdateMode.CellUpdate && this.bgo == InvalidValueAction.Continue)
					{
						this.bgo = InvalidValueAction.DiscardChanges;
					}
					else if (this.bgl == UpdateMode.CellUpdate && this.bgo == InvalidValueAction.ContinueAndShowErrorMessage)
					{
						this.bgo = InvalidValueAction.DiscardChangesAndShowErrorMessage;
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the error image is show in cells with errors.
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates whether the error image is show in cells with errors.")]
		public bool ShowErrors
		{
			get { return this.bgm; }
			set
			{
				if (value != this.bgm)
				{
					this.bgm = value;
					// The layout is rebuilt only when the flag actually changes.
					this.LayoutChanged();
				}
			}
		}

		internal Image GetErrorImage()
		{
			// Index -2 selects the built-in error icon, which is read from the assembly resources
			// and has magenta made transparent. A new Bitmap is created on every call.
			if (this.bgn == -2)
			{
				Bitmap bitmap = new Bitmap(typeof(GridEX), "Janus.Windows.GridEX.Images.Error.ico");
				bitmap.MakeTransparent(Color.Magenta);
				return bitmap;
			}
			else if (this.bgn == -1)
			{
				// Index -1 means that no error image is shown.
				return null;
			}
			else
			{
				// Any index of 0 or more is looked up in the control's image list.
				return GetImageList(this.bgn);
			}
		}

		/// <summary>
		/// The image list index value of the image displayed in rows and cells with errors.
		/// </summary>
		[Editor(typeof(ImageIndexEditor), typeof(UITypeEditor))]
		[DefaultValue(-2)]
		[TypeConverter(typeof(ImageIndexConverter))]
		[Description("The image list index value of the image displayed in rows and cells with errors.")]
		public int ErrorImageIndex
		{
			get { return this.bgn; }
			set
			{
				// The allowed values are -2 (built-in icon), -1 (no image) and image list indexes
				// of 0 or more, so only values below -2 are refused.
				if (value < -2)
				{
					throw new ArgumentException();
				}
				if (this.bgn != value)
				{
					this.bgn = value;
					this.LayoutChanged();
				}
			}
		}

		/// <summary>
		/// Gets the bounds of the specified Card. Only available when View is CardView.
		/// </summary>
		/// <returns></returns>
		public Rectangle GetCardBounds(int rowPosition)
		{
			// InitializeTables is called until ayb is set, so the card list ayc has been built
			// before it is searched.
			while (!ayb)
			{
				InitializeTables();
			}
			// Cards exist only outside TableView. In TableView, or when no card holds the row, the
			// method returns Rectangle.Empty.
			if (this.axx != View.TableView)
			{
				foreach (JNSCH current in ayc)
				{
					// The first card whose row position matches wins, and its bounds are converted
					// to control coordinates.
					if (current.aly.Position == rowPosition)
					{
						return this.ConvertToControlLocation(current.cck(), true);
					}
				}
			}
			return Rectangle.Empty;
		}

		/// <summary>
		/// Select the text in the editing control if the cursor is in the edit mode
		/// </summary>
		public void SelectCurrentCellText()
		{
			// Editing is started through UpdateDataAndEdit only when EditMode allows it. The null
			// test on bae comes after that call, so with EditMode None the u call runs only if bae
			// already exists.
			if (EditMode != EditMode.None)
			{
				UpdateDataAndEdit(false, new char(), false);
			}
			if (bae != null)
			{
				bae.u();
			}
		}

		/// <summary>
		/// Determines the behavior of the control when an invalid value has been entered by the user in a cell.
		/// </summary>
		[DefaultValue(InvalidValueAction.DiscardChanges)]
		[Description("Determines the behavior of the control when an invalid value has been entered by the user in a cell.")]
		public InvalidValueAction InvalidValueAction
		{
			get { return this.bgo; }
			set
			{
				if (!Enum.IsDefined(typeof(InvalidValueAction), value))
				{
					throw new InvalidEnumArgumentException();
				}
				// The Continue values are refused under CellUpdate unless axf is set. UpdateMode
				// remaps them when it switches to CellUpdate, so the two setters together keep
				// that mode free of them.
				if (this.bgl == UpdateMode.CellUpdate && !this.axf && (value == InvalidValueAction.Continue || value == InvalidValueAction.ContinueAndShowErrorMessage))
				{
					throw new InvalidOperationException("These values are not valid when UpdateMode is CellUpdate.");
				}
				// Continue is never stored: it is always replaced by DiscardChanges, whatever the
				// update mode.
				if (value == InvalidValueAction.Continue)
				{
					value = InvalidValueAction.DiscardChanges;
				}
				this.bgo = value;
			}
		}

        protected override bool IsInputChar(char charCode)
        {
            // Returning true for letters and digits makes Windows Forms send those keys to the
            // control instead of treating them as dialog mnemonics, so typed characters can start
            // editing or incremental search.
            if (char.IsLetterOrDigit(charCode))
            {
                return true;
            }
            return base.IsInputChar(charCode);
        }

        #region IJanusControl Members

        Control IJanusControl.Control
        {
            get
            {
                return this;
            }
        }

        string IJanusControl.DataMember
        {
            get
            {
                return this.axh;
            }
        }

        object IJanusControl.DataSource
        {
            get
            {
                return this.axl;
            }
        }

        /// <summary>
        /// Factory used by shared tools to create the concrete grid type behind each generic
        /// interface. Any other type throws NotSupportedException.
        /// </summary>
        object IJanusControl.CreateObject(Type type)
        {
            if (type == typeof(IJanusControl))
            {
                return new GridEX();
            }
            else if (type == typeof(IJanusField))
            {
                return new GridEXColumn();
            }
            else if (type == typeof(IJanusFieldOwner))
            {
                return new GridEXTable();
            }
            else if (type == typeof(IJanusFilterCondition))
            {
                return new GridEXFilterCondition();
            }
            else if (type == typeof(IJanusFormatCondition))
            {
                return new GridEXFormatCondition();
            }
            else if (type == typeof(IJanusFormatStyle))
            {
                return new GridEXFormatStyle();
            }
            else if (type == typeof(IJanusGroup))
            {
                return new GridEXGroup();
            }
            else if (type == typeof(IJanusGroupHeaderTotal))
            {
                return new GridEXGroupHeaderTotal();
            }
            else if (type == typeof(IJanusSortKey))
            {
                return new GridEXSortKey();
            }

            throw new NotSupportedException();
        }

        bool IJanusControl.CanHaveRootFieldOwner
        {
            get
            {
                return true;
            }
        }

        IJanusFieldOwner IJanusControl.RootFieldOwner
        {
            get
            {
                return this.axo;
            }
            set
            {
                // Null is accepted and passed on to RootTable; any object that is not a
                // GridEXTable throws ArgumentException.
                if (value != null && !(value is GridEXTable))
                {
                    throw new ArgumentException();
                }
                this.RootTable = (GridEXTable)value;
            }
        }

        int IJanusControl.FieldOwnersCount
        {
            get
            {
                // Field owners are the tables held in bab, so FieldOwnersCount and GetFieldOwner
                // index the same list. Out-of-range indexes are handled by that list's indexer.
                return this.bab.Count;
            }
        }

        IJanusFieldOwner IJanusControl.GetFieldOwner(int index)
        {
            return this.bab[index];
        }

        IList IJanusControl.FormatStyles
        {
            get
            {
                // A new list is built on each read, always holding these eighteen styles in this
                // fixed order, so tools can rely on positions.
                ArrayList list = new ArrayList();
                list.Add(this.AlternatingRowFormatStyle);
                list.Add(this.CardCaptionFormatStyle);
                list.Add(this.CardColumnHeaderFormatStyle);
                list.Add(this.FilterRowFormatStyle);
                list.Add(this.FocusCellFormatStyle);
                list.Add(this.GroupByBoxFormatStyle);
                list.Add(this.GroupByBoxInfoFormatStyle);
                list.Add(this.GroupRowFormatStyle);
                list.Add(this.GroupTotalRowFormatStyle);
                list.Add(this.HeaderFormatStyle);
                list.Add(this.NewRowFormatStyle);
                list.Add(this.PreviewRowFormatStyle);
                list.Add(this.RowWithErrorsFormatStyle);
                list.Add(this.RowFormatStyle);
                list.Add(this.SelectedFormatStyle);
                list.Add(this.SelectedInactiveFormatStyle);
                list.Add(this.TableHeaderFormatStyle);
                list.Add(this.TotalRowFormatStyle);
                return list;
            }
        }

        IJanusLayout IJanusControl.GetLayout()
        {
            return this.GetLayout();
        }

        string IJanusControl.GetVersionString()
        {
            return GridEX.GetGridEXVersionString();
        }

        ImageList IJanusControl.ImageList
        {
            get
            {
                return this.GetImageList();
            }
        }

        IList IJanusControl.Layouts
        {
            get
            {
                return this.axs;
            }
        }

        void IJanusControl.LoadJanusLayout(IJanusLayout layout)
        {
            // Only GridEXLayout instances can be loaded; any other layout type throws
            // InvalidOperationException.
            if (!(layout is GridEXLayout))
            {
                throw new InvalidOperationException();
            }
            this.LoadLayout((GridEXLayout)layout);
        }

        void IJanusControl.LoadLayout(System.IO.Stream stream)
        {
            this.LoadLayoutFile(stream);
        }

        void IJanusControl.SaveLayout(System.IO.Stream stream)
        {
            this.SaveLayoutFile(stream);
        }

        IJanusWatermarkImage IJanusControl.WatermarkImage
        {
            get
            {
                return this.axw;
            }
        }

        bool IJanusControl.Supports(ControlSupportedFeature feature)
        {
            switch (feature)
            {
                // These features report as supported. NewRowFormatStyle and SelectedFormatStyle
                // report false here even though FormatStyles lists those styles.
                case ControlSupportedFeature.WatermarkImage:
                case ControlSupportedFeature.ControlBorderColors:
                case ControlSupportedFeature.XmlLayouts:
                case ControlSupportedFeature.VisualStylePainting:
                case ControlSupportedFeature.ImageList:
                case ControlSupportedFeature.HeaderFormatStyle:
                case ControlSupportedFeature.GroupRowFormatStyle:
                case ControlSupportedFeature.GroupByBoxFormatStyle:
                case ControlSupportedFeature.GroupByBoxInfoFormatStyle:
                case ControlSupportedFeature.AlternatingRowFormatStyle:
                case ControlSupportedFeature.CardCaptionFormatStyle:
                case ControlSupportedFeature.RowFormatStyle:
                case ControlSupportedFeature.GridLines:
                    return true;
                case ControlSupportedFeature.NewRowFormatStyle:
                case ControlSupportedFeature.SelectedFormatStyle:
                default:
                    return false;
            }
        }

        IJanusLayout IJanusControl.CreateLayoutFromStream(System.IO.Stream stream)
        {
            return GridEXLayout.FromStream(stream);
        }

        IJanusLayout IJanusControl.CreateLayoutFromXMLReader(XmlReader xmlReader)
        {
            return GridEXLayout.FromXMLReader(xmlReader);
        }

        IJanusLayout IJanusControl.CreateLayoutFromXMLString(string xmlString)
        {
            return GridEXLayout.FromXMLString(xmlString);
        }

        Type IJanusControl.PredefinedFormatStyles
        {
            get
            {
                return typeof(PredefinedStyle);
            }
        }

        ImageList IJanusControl.LargeImageList
        {
            get
            {
                // No large image list is offered, so tools get null.
                return null;
            }
        }

        void IJanusControl.LoadItems(System.IO.Stream stream)
        {
            // Item persistence is not part of this control; the LoadItems and SaveItems members
            // all throw NotSupportedException.
            throw new NotSupportedException();
        }

        void IJanusControl.LoadItems(System.IO.Stream stream, bool overwriteFields)
        {
            throw new NotSupportedException();
        }

        void IJanusControl.SaveItems(System.IO.Stream stream)
        {
            throw new NotSupportedException();
        }

        #endregion

		/// <summary>
		/// Specifies the number of columns at the left that are fixed in the control.\n\r 
		/// Setting this property to -1 will make just the row header fixed.
		/// </summary>
		[DefaultValue(0)]
		[Description("Specifies the number of columns at the left that are fixed in the control.\n\r Setting this property to -1 will make just the row header fixed.")]
		public int FrozenColumns
		{
			get { return this.bgp; }
			set
			{
				// Allowed values are -1 (row header only, per the description), 0 (nothing frozen)
				// and positive column counts; anything below -1 throws.
				if (value < -1)
				{
					throw new ArgumentOutOfRangeException();
				}
				if (value != this.bgp)
				{
					this.bgp = value;
					this.LayoutChanged();
				}
			}
		}

        private int GetFrozenColumnsCount()
        {
            // Frozen columns apply only to TableView, so card view always reports 0.
            if (this.axx != View.TableView)
                return 0;

            // When azu is set and bab holds more than one table, nothing is frozen. The stored
            // value, which can be -1, is returned only in the remaining case.
            if (this.azu && this.bab.Count > 1)
                return 0;

            return this.bgp;
        }

        private bool IsValidCell(JNSCK cellObject)
        {
            // A cell counts as valid when amw is false and it is not part of a preview row.
            if (!cellObject.amw && cellObject.ank != LayoutItemType.PreviewRow)
                return true;
            return false;
        }

        private int GetFrozenRightPosition(JNSCJ jnscj)
        {
            // Returns 0 outside TableView or when GetFrozenColumnsCount is 0. A count of -1 is not
            // 0, so it still reaches the measuring code.
            if (this.axx != View.TableView || this.GetFrozenColumnsCount() == 0)
                return 0;

            if (jnscj.ame.CellLayoutMode == CellLayoutMode.SingleLine)
            {
                int frozenRightX = 0;
                Rectangle r;

                // The frozen edge is the largest Right among cells whose amw is false. For cells
                // with Right values 40, 120 and 90 the result is 120.
                foreach (JNSCK cellObject in jnscj.amd)
                {
                    if (!cellObject.amw)
                    {
                        r = cellObject.ccr();
                        if (r.Right > frozenRightX)
                            frozenRightX = r.Right;
                    }
                }

                return frozenRightX;
            }

            // Only SingleLine cell layouts are measured; other layout modes return 0.
            return 0;
        }

		[DefaultValue(false)]
		[Browsable(false)]
		public bool CurrentCellDroppedDown
		{
			get
			{
				// Reads false whenever no editor object bae exists.
				return this.bae != null && this.bae.s();
			}
			set
			{
				// Setting the current state again does nothing. Otherwise the cell is scrolled
				// into view and editing is started before the drop-down state is changed through
				// bae.
				if (this.CurrentCellDroppedDown != value)
				{
					EnsureVisible();
					UpdateDataAndEdit(false, new char(), false);
					if (this.bae != null)
					{
						this.bae.c(value);
						// The extra JNSBA.a call on the drop-down control is made only when no
						// mouse button is down and that control is not already capturing the
						// mouse.
						if (MouseButtons == MouseButtons.None)
						{
							Control dropDownControl = this.bae.t();
							if (dropDownControl != null && !dropDownControl.Capture)
							{
								JNSBA.a(dropDownControl, true);
							}
						}
					}
				}
			}
		}

		internal Cursor GetCursorAtMousePosition()
		{
			Cursor result = null;
			Point pt = PointToClient(Control.MousePosition);

			if (this.axx == View.TableView)
			{
				// In TableView the hit-test cursor is chosen first and can then be replaced: a
				// vertical splitter cell gives VSplit, otherwise a group expand button gives Hand.
				if(IsHitTest(pt.X, pt.Y))
				    result = JNSBA.car();

				JNSCK cellObject = GetVSplitterCell(pt.X, pt.Y);
				if (cellObject != null)
				{
					result = Cursors.VSplit;
				}

				else if(GetGroupExpandButton(pt.X, pt.Y)!=null)
				{
					result = Cursors.Hand;
				}
			}
			else
			{
				// Outside TableView, GetHSplitControlPosition returns -1 when the point is not on
				// a split position, so VSplit is used only for other results.
				int hSplitter = GetHSplitControlPosition(pt.X, pt.Y);
                if (hSplitter != -1)
				{
					result = Cursors.VSplit;
				}
				else if (GetGroupExpandButton(pt.X, pt.Y) != null)
				{
					result = Cursors.Hand;
				}
			}
			// Null means that no position-specific cursor applies, and the Cursor property then
			// falls back to the base cursor.
			return result;
		}

		public override Cursor Cursor
		{
			get
			{
				// Until ayb is set, the base cursor is returned, so the mouse position is not
				// tested against layout that may not exist yet.
				if (!this.ayb)
				{
					return base.Cursor;
				}
				// The cursor is recomputed from the current mouse position on every read; the
				// setter only changes the base value used as the fallback.
				Cursor cursor = this.GetCursorAtMousePosition();
				if (cursor == null)
				{
					return base.Cursor;
				}
				return cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}

		[Browsable(false)]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ObsoleteAttribute("LayoutStream property will be removed in future versions. Use DesignTimeLayout property instead.")]
		public System.IO.Stream LayoutStream
		{
			get
			{
				// Reading always gives null. Assigning a non-null stream loads a layout from it at
				// once, and assigning null is ignored.
				return null;
			}
			set
			{
				if (value != null)
				{
					this.LoadLayoutFile(value);
				}
			}
		}

		protected override void OnVisualStyleAreaChanged()
		{
			base.OnVisualStyleAreaChanged();
            // The same cfs call goes to each of the eighteen fields before the single
            // LayoutChanged, so the layout is rebuilt once, after all of them have been updated.
            this.bdc.cfs();
            this.bcx.cfs();
            this.bcy.cfs();
            this.bdd.cfs();
            this.bdn.cfs();
            this.bdo.cfs();
            this.bdp.cfs();
            this.bde.cfs();
            this.bdf.cfs();
            this.bdg.cfs();
            this.bdh.cfs();
            this.bdb.cfs();
            this.bdk.cfs();
            this.bda.cfs();
            this.bdl.cfs();
            this.bdm.cfs();
            this.bdi.cfs();
            this.bcz.cfs();

			this.LayoutChanged();
		}

		internal Color GetColor(PredefinedStyle predefinedStyle)
		{
			switch (predefinedStyle)
			{
				case PredefinedStyle.GroupByBoxFormatStyle:
					// Only the styles with their own case get a colour from the iq chain.
					// SelectedInactive reads the same chain entry as AlternatingRow, with its own
					// GridColors key.
					return iq.a().h().a().a(GridColors.GroupByBox);
				case PredefinedStyle.GroupByBoxInfoFormatStyle:
					return iq.a().h().a().a(GridColors.GroupByBoxInfo);
				case PredefinedStyle.HeaderFormatStyle:
					return iq.a().e().a().a(GridColors.Header);
				case PredefinedStyle.GroupRowFormatStyle:
					return iq.a().c().a().a(GridColors.GroupRow);
				case PredefinedStyle.AlternatingRowFormatStyle:
					return iq.a().i().a().a(GridColors.AlternatingRow);
				case PredefinedStyle.CardCaptionFormatStyle:
					return iq.a().f().a().a(GridColors.CardCaption);
				case PredefinedStyle.SelectedInactiveFormatStyle:
					return iq.a().i().a().a(GridColors.SelectedInactive);

				case PredefinedStyle.NewRowFormatStyle:
				case PredefinedStyle.GroupTotalRowFormatStyle:
				case PredefinedStyle.TotalRowFormatStyle:
				case PredefinedStyle.PreviewRowFormatStyle:
				case PredefinedStyle.FilterRowFormatStyle:
				case PredefinedStyle.CardColumnHeaderFormatStyle:
				case PredefinedStyle.SelectedFormatStyle:
				case PredefinedStyle.LinkFormatStyle:
				case PredefinedStyle.RowWithErrorsFormatStyle:
				case PredefinedStyle.TableHeaderFormatStyle:
				case PredefinedStyle.FocusCellFormatStyle:
				default:
					// Every other style, including those named in the case list above, returns
					// Color.Empty.
					return Color.Empty;
			}
		}

		internal Color GetGradientColor(PredefinedStyle predefinedStyle)
		{
			switch (predefinedStyle)
			{
				case PredefinedStyle.GroupByBoxFormatStyle:
					// Gradient colours exist for the group-by box, group-by info, header, group
					// row and card caption only; all other styles return Color.Empty.
					return iq.a().h().a().a(GridColors.GroupByBoxGradient);
				case PredefinedStyle.GroupByBoxInfoFormatStyle:
					return iq.a().h().a().a(GridColors.GroupByBoxInfoGradient);
				case PredefinedStyle.HeaderFormatStyle:
					return iq.a().e().a().a(GridColors.HeaderGradient);
				case PredefinedStyle.GroupRowFormatStyle:
					return iq.a().c().a().a(GridColors.GroupRowGradient);
				case PredefinedStyle.CardCaptionFormatStyle:
					return iq.a().f().a().a(GridColors.CardCaptionGradient);
				default:
					return Color.Empty;
			}
		}

		internal Color GetTextColor(PredefinedStyle predefinedStyle)
		{
			switch (predefinedStyle)
			{
				case PredefinedStyle.GroupByBoxInfoFormatStyle:
					return iq.a().h().a().a(GridColors.GroupByBoxInfoText);
				case PredefinedStyle.HeaderFormatStyle:
					return iq.a().e().a().a(GridColors.HeaderText);
				case PredefinedStyle.GroupRowFormatStyle:
                    // Group rows drawn in the Outlook2003 style do not use the chain's text
                    // colour. They use Highlight when the ajv flag on the chain entry is set, and
                    // ControlDark otherwise.
                    if (GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                    {
                        if (iq.a().c().ajv)
                        {
                            return SystemColors.Highlight;
                        }
                        return SystemColors.ControlDark;
                    }
					return iq.a().c().a().a(GridColors.GroupRowText);
				case PredefinedStyle.RowFormatStyle:
					// Plain rows take their text colour from the control's ForeColor.
					return this.ForeColor;
				case PredefinedStyle.CardCaptionFormatStyle:
					return iq.a().f().a().a(GridColors.CardCaptionText);
				default:
					return Color.Empty;
			}
		}

		/// <summary>
		/// Marks the data in the grid as unchanged.
		/// </summary>
		public void CancelCurrentEdit()
		{
			// Only the DataChanged flag is reset; no cell values are restored by this method.
			this.DataChanged = false;
		}

		private bool IsControlFocused()
		{
			if (base.ContainsFocus)
			{
				return true;
			}
			// Without focus, the control still reports itself as focused unless HideSelection is
			// set to HideSelection.
			return this.HideSelection != HideSelection.HideSelection;
		}

		/// <summary>
		/// This method returns true when the specified cell object belongs to a selected row.
		/// </summary>
		/// <param name="cellObject"></param>
		/// <returns></returns>
		private bool IsCellInSelectedRow(JNSCK cellObject)
		{
			switch (cellObject.ank)
			{
				case LayoutItemType.Cell:
				case LayoutItemType.GroupHeaderRow:
				case LayoutItemType.GroupTotalCell:
				case LayoutItemType.GroupExpandBox:
				case LayoutItemType.CardCaption:
				case LayoutItemType.CardExpandBox:
					// For cell-like items the result is the owning row's Selected state. A missing
					// amz or a missing GridEXRow gives false, as does any other item type.
					if (cellObject.amz != null && cellObject.amz.GridEXRow != null)
					{
						return cellObject.amz.GridEXRow.Selected;
					}
					return false;
				default:
					return false;
			}
		}

		private void SetButtonFocus(JNSCK cellObject)
		{
			if (cellObject.amo != null)
			{
				foreach (JNSCK cellObject2 in cellObject.amo)
				{
                    // The test here is on the parent cell: every child of a filter-row cell uses
                    // the CurrentCell rule. Otherwise column buttons follow the column's
                    // ButtonDisplayMode, items for which d() is true follow EditButtonDisplayMode,
                    // and any other child keeps its anh value.
                    if (cellObject.ank == LayoutItemType.FilterRowCell)
                    {
                        cellObject2.anh = this.IsCellButtonEditElementActive(cellObject2, CellButtonDisplayMode.CurrentCell);
                    }
                    else if (cellObject2.ank == LayoutItemType.CellColumnButton)
                    {
                        cellObject2.anh = this.IsCellButtonEditElementActive(cellObject2, cellObject2.ana.ButtonDisplayMode);
                    }
                    else if (cellObject2.d())
                    {
                        cellObject2.anh = this.IsCellButtonEditElementActive(cellObject2, cellObject2.ana.EditButtonDisplayMode);
                    }
				}
			}
		}

		private bool IsCellButtonEditElementActive(JNSCK cellObject, CellButtonDisplayMode buttonDisplayMode)
		{
			switch (buttonDisplayMode)
			{
				case CellButtonDisplayMode.Always:
                    // Always shows the element on ordinary rows, but on the new-record row and the
                    // filter row it is active only when that row is the current row azy.
                    if (cellObject.amz.GridEXRow.RowType == RowType.NewRecord)
                    {
                        return cellObject.amz.GridEXRow == azy;
                    }
                    else if (cellObject.amz.GridEXRow.RowType == RowType.FilterRow)
                    {
                        return cellObject.amz.GridEXRow == azy;
                    }
                    else
                    {
                        return true;
                    }

				case CellButtonDisplayMode.CurrentRow:
					return cellObject.amz.GridEXRow == azy;

				case CellButtonDisplayMode.EditingCell:
					// When bae exists and baf is null, the element is active in the current cell.
					// Otherwise it also needs the current column azz to be non-null and of
					// EditType.NoEdit.
					if (bae != null && baf == null)
					{
						return cellObject.amz.GridEXRow == azy && cellObject.ana == azz;
					}
					return azz != null && azz.EditType == EditType.NoEdit && cellObject.amz.GridEXRow == azy && cellObject.ana == azz;

                case CellButtonDisplayMode.CurrentCell:
                    // CurrentCell and any unlisted mode both need the cell to belong to the
                    // current row azy and the current column azz.
                    return cellObject.amz.GridEXRow == azy && cellObject.ana == azz;
                default:
					return cellObject.amz.GridEXRow == azy && cellObject.ana == azz;
			}
		}

		#region Incremental Search

		private GridEXColumn GetIncrementalSearchColumn()
		{
			// Outside FirstCharacter mode this returns bgi when it is set, otherwise the column of
			// the root table's first sort key. It returns null when there is no root table or
			// neither source gives a column.
			if (this.axo != null)
			{
				if (this.bgh != IncrementalSearchMode.FirstCharacter)
				{
					if (this.bgi == null)
					{
						if (this.axo.SortKeys.Count > 0)
						{
							return this.axo.SortKeys[0].Column;
						}
					}
					else
					{
						return this.bgi;
					}
				}
			}
			return null;
		}

		private bool StartIncrementalSearch(char c)
		{
			// Searching never starts from the filter row, and it also stops when there is no
			// search column or no rows. A false result tells the caller the character was not used
			// for searching.
			if (this.Row == GridEX.filterRowPosition)
			{
				return false;
			}
			GridEXColumn incrementalSearchColumn = this.GetIncrementalSearchColumn();
			if (incrementalSearchColumn == null || this.RowCount == 0)
			{
				return false;
			}
			if (this.bgh == IncrementalSearchMode.FirstCharacter)
			{
				// The buffer holds only the newest character. The search runs from the current
				// row, and on a miss it runs again with -1 as the start.
				this.bgj = "" + c;
                if (!this.Find(incrementalSearchColumn, ConditionOperator.BeginsWith, this.bgj, this.Row, 1))
                {
					this.Find(incrementalSearchColumn, ConditionOperator.BeginsWith, this.bgj, -1, 1);
				}
			}
			else
			{
				// Each keystroke stops the pending timer, so the 5000 ms window is counted from
				// the last key typed. When it elapses, OnIncrementalSearchTimerTick clears the
				// buffer.
				if (this.bgk != null)
				{
                    this.bgk.Stop();
				}
				if (this.bgk == null)
				{
					this.bgk = new Timer();
					this.bgk.Interval = 5000;
					this.bgk.Tick += new EventHandler(this.OnIncrementalSearchTimerTick);
				}
				this.bgj += c;

                // The column counts as sorted only when the root table has no groups and its first
                // sort key is the search column.
                bool isSorted = (this.axo.Groups.Count == 0 && this.axo.SortKeys.Count > 0 &&
                    this.axo.SortKeys[0].Column == incrementalSearchColumn);

                if (isSorted)
                {
                    // For a sorted column a single search with -1 as the start is made. On a miss
                    // the buffer is cleared, so the next key starts a new prefix.
                    if (!this.Find(incrementalSearchColumn, ConditionOperator.BeginsWith, this.bgj, -1, 1))
					{
						this.bgj = "";
					}
				}
				else
				{
					// Negative current rows are normalised to -1. The search runs from the current
					// row and then again with -1 as the start; the buffer is cleared only when
					// both miss. For example, after typing "s" and "m" within five seconds, the
					// buffer "sm" is kept only if some row begins with "sm".
					int num = this.Row;
                    if (num < 0)
                    {
                        num = -1;
                    }

                    if (
						!this.Find(incrementalSearchColumn, ConditionOperator.BeginsWith, this.bgj, num, 1) &&
						!this.Find(incrementalSearchColumn, ConditionOperator.BeginsWith, this.bgj, -1, 1)
						)
					{
						this.bgj = "";
					}
				}
				if (this.bgk != null)
				{
					// A cleared buffer disposes the timer so the next key creates a fresh one. A
					// non-empty buffer restarts the countdown.
					if (this.bgj.Length == 0)
					{
						this.bgk.Dispose();
						this.bgk = null;
					}
					else
					{
						this.bgk.Start();
					}
				}
			}
			return true;
		}

		private void OnIncrementalSearchTimerTick(object sender, EventArgs e)
		{
			// When the time runs out, the buffer is emptied and the timer is disposed and set to
			// null, so the next keystroke starts a new search string with a new timer.
			this.bgj = "";
			this.bgk.Stop();
			this.bgk.Dispose();
			this.bgk = null;
		}

		#endregion
    }
}
