/*
 * Grid cell editor that wraps a JNSBN control for the two calendar edit types. CreateEditControl
 * builds the control and routes its value-changed, dropping-list and drop-down-hide events into
 * the base OnChange, OnDroppingList and OnDropDownHide. Destroy detaches the same three handlers
 * before the base teardown. StartEdit copies column, style and grid settings onto the control
 * before each edit. Value, SetTextValue, DroppedDown and the remaining overrides forward to the
 * control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.EditControls.Calendar;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	/// <exclude />
    internal class JNSFD : JNSD
	{
		private EditType _editType;

		/// <summary>
		/// Initializes a new instance of the <see cref="JNSFD"/> class.
		/// </summary>
		/// <param name="editContainer">The edit container.</param>
        internal JNSFD(JNSDF editContainer)
            : base(editContainer)
		{
		}

		/// <summary>
		/// This is a hard cast of EditControl; CreateEditControl below is what supplies the JNSBN
		/// instance.
		/// </summary>
		JNSBN Calendar
		{
			get { return (JNSBN)EditControl; }
		}


		protected override Control CreateEditControl()
		{
			JNSBN calendar = new JNSBN();
			((EditControlBase)calendar).a(base.a());
			// The three handlers passed here are passed again to d, f and b in Destroy as equal
			// delegates, so any handler added here needs a matching line there.
			calendar.c(new EventHandler(this.dateTimePicker_ValueChanged));
			calendar.e(new EventHandler(this.dateTimePicker_DroppingList));
			((EditControlBase)calendar).a(new JNSEL(this.OnDropDownHide));
			return calendar;
		}

		public override EditType EditType
		{
			get
			{
				return _editType;
			}
			set
			{
				_editType = value;
				// CalendarCombo maps to the Combo edit style and CalendarDropDown to DropDownList.
				switch (_editType)
				{
					case EditType.CalendarCombo:
						((EditControlBase)Calendar).a(EditStyle.Combo);
						break;

					case EditType.CalendarDropDown:
						((EditControlBase)Calendar).a(EditStyle.DropDownList);
						break;

					default:
						// Any other EditType throws, so this editor accepts only the two calendar
						// edit types.
						throw new InvalidOperationException();
				}
			}
		}

		public override void StartEdit(Janus.Windows.GridEX.GridEX grid, GridEXColumn column, GridEXCell cell, GridEXFormatStyle style, object value, Image image, bool capture, Control control)
		{
			// The base call runs first, and the calendar control is configured for this cell after
			// it.
			base.StartEdit(grid, column, cell, style, value, image, capture, control);
			JNSBN dtp = this.Calendar;
            // Near on the column counts as "not set", so the style's alignment is used instead;
            // for example, column Near with style Far gives Far, while column Center gives Center
            // whatever the style says.
            if (column.TextAlignment != TextAlignment.Near)
			{
				((EditControlBase)dtp).a(column.TextAlignment);
			}
			else
			{
				((EditControlBase)dtp).a(style.TextAlignment);
            }
            ((EditControlBase)dtp).a(column.GetStringFormat(style, !grid.UseCompatibleTextRendering));
			((EditControlBase)dtp).a(style.ImageHorizontalAlignment);
			((EditControlBase)dtp).a(style.ImageVerticalAlignment);
			dtp.sy = grid.SelectedFormatStyle;
			// The grid's built-in texts are the starting captions, and the column's TriState
			// settings below can override them.
			string todayButton = grid.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton];
			string noneButton = grid.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton];
			// False blanks the caption. True substitutes "Today" or "None" when the grid text is
			// empty. Any other value keeps the grid text as it is.
			if (column.CalendarTodayButtonVisible == TriState.False)
			{
				todayButton = "";
			}
			if (column.CalendarNoneButtonVisible == TriState.False)
			{
				noneButton = "";
			}

			if (column.CalendarTodayButtonVisible == TriState.True && string.IsNullOrEmpty(todayButton))
			{
				todayButton = "Today";
			}

			if (column.CalendarNoneButtonVisible == TriState.True && string.IsNullOrEmpty(noneButton))
			{
				noneButton = "None";
			}

			dtp.a(todayButton);
			dtp.b(noneButton);
            ((EditControlBase)dtp).b(column.InputMask);
			((EditControlBase)dtp).b(column.MaskPrompt);
            dtp.i(column.IncludeLiterals);
			((EditControlBase)dtp).a(image);
			((EditControlBase)dtp).a(grid.ao());
			// f gets true only for the Image and ImageAndText display types.
			if (cell.CellDisplayType == ColumnType.Image || cell.CellDisplayType == ColumnType.ImageAndText)
			{
				dtp.f(true);
			}
			else
			{
				dtp.f(false);
			}
            dtp.c(column.FormatString);
			// g gets true for the Text, ImageAndText and Link display types.
			dtp.g((cell.CellDisplayType == ColumnType.Text || cell.CellDisplayType == ColumnType.ImageAndText || cell.CellDisplayType == ColumnType.Link));
			((EditControlBase)dtp).a(base.a());
			dtp.e(column.WordWrap);
			((EditControlBase)dtp).b(column.LineAlignment);
            // The top and bottom margins are each passed one less than the column's values; for
            // example, margins 2,2,2,2 become 2,1,2,1.
            dtp.a(column.LeftMargin, column.TopMargin - 1, column.RightMargin, column.BottomMargin - 1);
			dtp.b(value);
			// The colours and font are resolved from the grid and the cell style through JNSDF's
			// static helpers.
			dtp.BackColor = JNSDF.a(grid, style);
			dtp.ForeColor = JNSDF.b(grid, style);
			dtp.Font = JNSDF.c(grid, style);
			((EditControlBase)dtp).a(column.MaxLength);
			((EditControlBase)dtp).b(base.b());
			((EditControlBase)dtp).a(column.CharacterCasing);
		}

		public override void OnDropDownButtonMouseDown()
		{
			Calendar.h();
		}

		public override void SetTextValue(string value)
		{
            // The exact invariant pattern is tried first: day before month, a four-digit year and
            // a 12-hour time with an AM or PM designator.
            DateTime? dateValue = null;
			// A null or empty string clears the calendar value.
			if (!string.IsNullOrEmpty(value))
			{
                try
                {
                    // ParseExact throws when the text does not fit the pattern, and the catch
                    // below then tries a looser parse.
                    dateValue = DateTime.ParseExact(value,
                        "d/M/yyyy hh:mm:ss tt",
                        System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    DateTime parsed;
                    // TryParse uses the current culture, so the same text can give a different
                    // date on another machine.
                    if (DateTime.TryParse(value, out parsed))
                    {
                        dateValue = parsed;
                    }
                }
				if (dateValue.HasValue)
				{
                    Calendar.a((object)dateValue.Value);
                }
                else
                {
                    // Text that neither parse accepts clears the value instead of keeping the
                    // previous one.
                    Calendar.a((object)null);
                }
			}
			else
			{
				Calendar.a((object)null);
			}
		}
		
		public override Control DropControl
		{
			get
			{
				return this.Calendar.GetDropControl();
			}
		}

		public override void DropList()
		{
			// This opens the drop-down through the same call the DroppedDown setter makes with
			// true.
			Calendar.c(true);
		}

		public override void InitEdit(char editChar)
		{
			((EditControlBase)Calendar).a(editChar);
		}

		protected override void OnControlStyleChanged()
		{
			// The control can be null when the style changes before the edit control exists.
			if (Calendar != null)
			{
				((EditControlBase)Calendar).a(this.a());
			}
		}

		public override void SetComboVirtualWidth(int virtualWidth)
		{
			Calendar.rr = virtualWidth;
		}

		public override object Value
		{
			get
			{
				// The getter reads through b, and the setter uses the same a(object) call that
				// SetTextValue makes.
				return this.Calendar.b();
			}
			set
			{
				this.Calendar.a(value);
			}
		}

		public override MaskEdit GetMaskEdit()
		{
			return Calendar.H();
        }

        protected override void OnUseThemesChanged()
        {
            ((EditControlBase)Calendar).b(base.b());
        }

		public override TextBox EditTextBox
		{
			get
			{
				return Calendar.rs;
			}
		}

		public override bool DroppedDown
		{
			get
			{
				return Calendar.i();
			}
			set
			{
				Calendar.c(value);
			}
		}

        public override bool DoMouseWheel(int delta)
        {
            return ((EditControlBase)this.Calendar).b(delta);
        }

		public override void Destroy()
		{
			// A null check is needed because the edit control may never have been created.
			JNSBN calendar = this.Calendar;
			if (calendar != null)
			{
				calendar.d(new EventHandler(this.dateTimePicker_ValueChanged));
				calendar.f(new EventHandler(this.dateTimePicker_DroppingList));
                ((EditControlBase)calendar).b(new JNSEL(this.OnDropDownHide));
			}
			// The handlers are detached before the base teardown runs.
			base.Destroy();
		}
		
		private void dateTimePicker_ValueChanged(object sender, EventArgs e)
		{
			base.OnChange(e);
		}

		private void dateTimePicker_DroppingList(object sender, EventArgs e)
		{
			base.OnDroppingList(e);
		}

        private void OnDropDownHide(object sender, JNSEK e)
		{
			base.OnDropDownHide(e);
		}
	}
}
