/*
 * Wraps a combo-style edit control and hands the grid's editing operations on to it.
 * CreateEditControl builds the control and attaches three event handlers, and Destroy detaches
 * those same handlers before calling the base cleanup. Every other member reaches the control
 * through ComboControl, which casts the inherited EditControl. StartEdit runs the base setup first
 * and then copies the column's and style's display, mask and input settings onto the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Export;

namespace Janus.Windows.GridEX.EditControls
{
	internal class JNSS : JNSR
	{
		/// <summary>
		/// Holds the last value assigned through EditType and starts at the enum's default value.
		/// </summary>
		private EditType editType;
		internal JNSS(JNSEL editContainer) : base(editContainer)
		{
		}

		/// <summary>
		/// A null EditControl passes through the cast as null, and only some callers check for
		/// that.
		/// </summary>
		private JNSBH ComboControl() {
			return (JNSBH)EditControl;
		}

		/// <summary>
		/// The getter returns null while no control exists, but the setter does not check.
		/// </summary>
		public override GridEXDropDown EditDropDown { get { return ComboControl() == null ? null : ComboControl().a(); }
			set { this.ComboControl().a(value); }
		}

		/// <summary>
		/// The handlers added here must be the same ones Destroy removes, or the control keeps
		/// references to this editor.
		/// </summary>
		protected override System.Windows.Forms.Control CreateEditControl()
		{
			JNSBH combo = new JNSBH(null);
			((JNSBG)combo).a(a());
			combo.c(new System.EventHandler(this.OnEditControlChanged));
			combo.e(new System.EventHandler(this.OnEditControlDroppingList));
			((JNSBG)combo).a(new Janus.Windows.GridEX.EditControls.JNSBR(this.OnEditControlDropDownHide));

			return combo;
		}

		public override EditType EditType {
			get { return editType;}
			set
			{
				this.editType = value;
				// TextBox maps to Text, MultiColumnCombo to Combo, and MultiColumnDropDown to
				// DropDownList. Any other type throws, after the field has already been assigned.
				switch(editType)
				{
					case EditType.TextBox:
						((JNSBG)this.ComboControl()).a(EditStyle.Text);
						break;
					case EditType.MultiColumnCombo:
						((JNSBG)this.ComboControl()).a(EditStyle.Combo);
						break;
					case EditType.MultiColumnDropDown :
						((JNSBG)this.ComboControl()).a(EditStyle.DropDownList);
						break;
					default:
						throw new System.InvalidOperationException();
				}
			}
		}
		
		public override void StartEdit(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, System.Drawing.Image image, bool capture, System.Windows.Forms.Control control)
		{
			// Runs the base setup before the control is configured from the column and style.
			base.StartEdit (grid, column, style, value, image, capture, control);
			JNSBH combo = this.ComboControl();
			combo.a(column.DropDown);
			// A column alignment other than Empty takes priority, and otherwise the style's
			// alignment is used.
			if (column.TextAlignment != TextAlignment.Empty)
				((JNSBG)combo).a(column.TextAlignment);
			else
				((JNSBG)combo).a(style.TextAlignment);
			combo.a(column.AutoComplete);
			((JNSBG)combo).b(column.InputMask);
            ((JNSBG)combo).a(a());
			((JNSBG)combo).b(column.MaskPrompt);
			combo.i(column.IncludeLiterals);			
			((JNSBG)combo).a(image);
			((JNSBG)combo).a(grid.Y());
			((JNSBG)combo).a(column.GetStringFormat(style, !grid.UseCompatibleTextRendering));
			((JNSBG)combo).a(style.ImageHorizontalAlignment);
			((JNSBG)combo).a(style.ImageVerticalAlignment);
			// Image drawing is on only for the Image and ImageAndText column types.
			if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
				combo.f(true);
			else 
				combo.f(false);	
			// ImageAndText turns on both image and text drawing.
			combo.g(column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText ||column.ColumnType == ColumnType.Link);
			combo.e(column.WordWrap);
			((JNSBG)combo).b(column.LineAlignment);		
			// The top and bottom margins are each reduced by one. For example, column margins 2,
			// 3, 2, 3 become 2, 2, 2, 2.
			combo.a(column.LeftMargin, column.TopMargin - 1, column.RightMargin, column.BottomMargin - 1);
			combo.b(value);	
			// Colours and font are worked out from both the grid and the style.
			combo.BackColor = JNSEL.a(grid, style);
			combo.ForeColor = JNSEL.b(grid, style);
			combo.Font = JNSEL.c(grid, style);
			((JNSBG)combo).a(column.MaxLength);
			((JNSBG)combo).b(b());
			((JNSBG)combo).a(column.CharacterCasing);
		}

		public override void OnDropDownButtonMouseDown() {
			this.ComboControl().h();
		}

		public override System.Windows.Forms.Control DropControl {
			get { return this.ComboControl().GetDropControl(); }
		}

		public override void DropList() 
		{
			this.ComboControl().c(true);
		}
		
		public override void InitEdit(char editChar)
		{
			((JNSBG)this.ComboControl()).a(editChar);
		}

		protected override void OnControlStyleChanged()
		{
			// Skips the update when the control has not been created yet.
			if(this.ComboControl() != null)
				((JNSBG)this.ComboControl()).a(a());
		}
	
		public override void SetComboVirtualWidth(int virtualWidth)
		{
			this.ComboControl().anl = virtualWidth;
		}

		public override object Value { 
			get { return this.ComboControl().e();}
			set { this.ComboControl().a(value);}
		}
		
		public override Janus.Windows.EditControls.MaskEdit GetMaskEdit()
		{			
			return this.ComboControl().G();
		}

		public override bool NotInList {
			get { return this.ComboControl().g();}
		}

		protected override void OnUseThemesChanged()
		{
            ((JNSBG)this.ComboControl()).b(b());
		}

		public override System.Windows.Forms.TextBox EditTextBox {
			get { return this.ComboControl().anm; }
		}

		public override bool DroppedDown {
			get { return this.ComboControl().i();}
			// Setting true makes the same call as DropList.
			set { this.ComboControl().c(value);}
		}

		public override void ReevaluateValue()
		{
			this.ComboControl().d();
		}

		public override void DoMouseWheel(int delta)
		{
            ((JNSBG)this.ComboControl()).b(delta);
		}

		public override void Destroy()
		{
			JNSBH combo = this.ComboControl();

			// Handlers are detached only when a control exists, but base.Destroy runs either way.
			if (combo != null) {
				combo.d(new System.EventHandler(this.OnEditControlChanged));
				combo.f(new System.EventHandler(this.OnEditControlDroppingList));
				((JNSBG)combo).b(new Janus.Windows.GridEX.EditControls.JNSBR(this.OnEditControlDropDownHide));
			}
			base.Destroy();
		}

		/// <summary>
		/// The sender is dropped, so listeners receive only the event arguments through the base
		/// notification.
		/// </summary>
		private void OnEditControlChanged(object sender, System.EventArgs e)
		{
			OnChange(e);
		}

        private void OnEditControlDroppingList(object sender, System.EventArgs e) {
            OnDroppingList(e);
        }

        private void OnEditControlDropDownHide(object sender, JNSBQ e) {
            OnDropDownHide(e);
        }

	}
}
