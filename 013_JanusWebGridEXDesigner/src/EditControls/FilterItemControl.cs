/*
 * Edits one filter condition as a row of controls and, when the condition is composite, hosts a
 * nested row of the same class for each child condition, with an and/or toggle before each. Edits
 * flow from the combos, text boxes and toggles straight into the bound condition, then bubble up
 * through FilterChanged from each nested row to its parent. UpdateControl is the single path from
 * condition to screen: it reselects the lists, rebuilds the nested rows, resizes and sets the
 * enabled state, with notifications muted until it finishes. Selection is one flag per row that
 * the Selected setter keeps unique across the whole tree, driven by focus entering and leaving
 * rows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using Janus.Web.GridEX.Designer;
using Janus.Web.GridEX.Designer.Design;
using Janus.Web.GridEX.Designer.Internal;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX.Designer.EditControls
{
	internal class FilterItemControl : System.Windows.Forms.UserControl
	{
		#region · Fields ·
		private System.Windows.Forms.Label lblWhere;
		private System.Windows.Forms.TextBox txtValue1;
		private System.Windows.Forms.Label lblAnd;
		private System.Windows.Forms.TextBox txtValue2;
		private JanusGridEXButton b_UseColumn1;
		private JanusGridEXButton b_Negation;
		private JanusGridEXButton b_UseColumn2;
		private System.Windows.Forms.ComboBox cmbColumn;
		private System.Windows.Forms.ComboBox cmbOperator;
		private System.Windows.Forms.ComboBox cmbColumn1;
		private System.Windows.Forms.ComboBox cmbColumn2;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Supplies the column lists; changing it refills all three column combos.
		/// </summary>
		private GridEXTable table;
		/// <summary>
		/// Property resolved from the name given through FieldName, looked up on the column type;
		/// null when the name is null, empty or not found.
		/// </summary>
		private PropertyDescriptor field;
		private string typeValue;
		/// <summary>
		/// The bound condition; every edit handler writes into it directly, and a null value
		/// disables and blanks the row.
		/// </summary>
		private GridEXFilterCondition condition;
		/// <summary>
		/// Size computed by ChangeLayout and applied to the control; OnPaint also uses it for the
		/// bracket height and the highlight frame.
		/// </summary>
		private Size preferedSize;
		private EventHandler filterChanged;
		/// <summary>
		/// Cleared while UpdateControl pushes condition values into the controls, so the change
		/// handlers those assignments fire do not each raise FilterChanged.
		/// </summary>
		private bool notifyEnabled = true;
		/// <summary>
		/// Whether the row's own column, operator and value controls show; false for a composite
		/// whose base condition is empty, leaving only the nested rows.
		/// </summary>
		private bool itemVisible = true;

		private EventHandler currentFilterConditionChanged;
		private EventHandler activeControlChanged;

		/// <summary>
		/// True on at most one row of a tree when set through Selected, since that setter clears
		/// the whole tree first.
		/// </summary>
		private bool selected;
		#endregion

		#region · Constructors and destructor ·
		public FilterItemControl()
		{
			InitializeComponent();

			#region · Initialize buttons ·
			// Index 0 of each value toggle shows a literal text box and index 1 a column list; the
			// negation toggle's index 1 means negated.
			b_UseColumn1.Texts = new string[] {"=S:valor", "=S:columna"};
			b_Negation.Texts = new string[] {"", "NOT ="};
			b_UseColumn2.Texts = new string[] {"=S:valor", "=S:columna"};
			#endregion

			// Fills the operator list once; it never changes afterwards, while the column lists
			// depend on Table.
			AddConditions();
			// Runs with no condition, so it blanks the controls, disables them and sizes the row
			// to its single-line width.
			UpdateControl();

			// Painting is done by this control so OnPaint can frame the borderless text boxes
			// without flicker.
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, false);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			// One point smaller than the row font, e.g. 8.25 becomes 7.25; operator buttons
			// created later copy this font from b_UseColumn1.
			Font buttonFont = new Font(this.Font.Name, this.Font.Size - 1);
			b_UseColumn1.Font = buttonFont;
			b_UseColumn2.Font = buttonFont;
			b_Negation.Font = buttonFont;

			// Focus on any designer child raises ActiveControlChanged; nested rows and operator
			// buttons added later are hooked separately in RebuildItems and CreateOperatorButton.
			foreach (Control control in Controls)
			{
				control.GotFocus += new EventHandler(arg_OnGotFocus);
			}
			this.GotFocus += new EventHandler(arg_OnGotFocus);

		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion


		
		#region · OnMouseDown, OnPaint ·
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// Focusing the row lets the click run OnEnter, which can make this row the selected
			// one.
			Focus();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			
			Rectangle rect;
			// The text boxes have no border, so a frame is drawn at their bounds grown by 3,2;
			// since ChangeLayout placed them by shrinking the column lists' bounds by that same
			// amount, the frame lands on the column list's outline, e.g. 379,4,114,17 grows back
			// to 376,2,120,21.
			if (txtValue1.Visible)
			{
				rect = txtValue1.Bounds;
				rect.Inflate(3,2);
				if (!txtValue1.Enabled)
				{
					e.Graphics.FillRectangle(SystemBrushes.Control, rect);
				}
				PaintHelper.DrawFlatBorder(e.Graphics, SystemPens.ControlDark, rect);
			}

			if (txtValue2.Visible)
			{
				rect = txtValue2.Bounds;
				rect.Inflate(3,2);
				if (!txtValue2.Enabled)
				{
					e.Graphics.FillRectangle(SystemBrushes.Control, rect);
				}
				PaintHelper.DrawFlatBorder(e.Graphics, SystemPens.ControlDark, rect);
			}

			// The bracket sits 8 pixels right of the negation toggle, at x 46 for its left of 4
			// and width 34, and spans the row height less 4.
			DrawDoubleBracket (e.Graphics, b_Negation.Bounds.Right + 8, ClientRectangle.Top + 1, preferedSize.Height - 4, SystemPens.ControlDark);

			// The highlight covers the preferred size rather than the client area.
			if (selected)
			{
				rect = this.ClientRectangle;
				rect.Size = this.preferedSize;
				Pen pen = SystemPens.Highlight;

				PaintHelper.DrawFlatBorder(e.Graphics, pen, rect);
			}

		}

		#endregion


		#region · Properties ·
		[Browsable (false)]
		public GridEXTable Table
		{
			get
			{
				return table; 
			}
			set
			{
				// Refills only when the reference changes; assigning the same table again keeps
				// current selections.
				if (table != value)
				{
					table = value;
					FillControls();
				}
			}
		}

		/// <summary>
		/// Rebuilds all three column lists from the table, then reruns UpdateControl so the bound
		/// condition's columns are reselected among the new items; with no table the lists stay
		/// empty.
		/// </summary>
		private void FillControls()
		{
			cmbColumn.Items.Clear();
			cmbColumn1.Items.Clear();
			cmbColumn2.Items.Clear();

			if (table != null)
			{
				FillColumns(this.cmbColumn, table.Columns);
				FillColumns(this.cmbColumn1, table.Columns);
				FillColumns(this.cmbColumn2, table.Columns);
			}

			UpdateControl();
		}

		private void Enable()
		{
			// Both a table and a condition are needed for any editing; the state is pushed down
			// through nested rows too.
			bool enable = table != null && condition != null;
			EnableControls(Controls, enable);
			Invalidate();
		}

		/// <summary>
		/// Matches by reference on each item's Value, so null selects the first entry whose Value
		/// is null; no match leaves the current selection as it is.
		/// </summary>
		private void SetSelectedItem(ComboBox combo, object item)
		{
			if (combo != null)
			{
				ComboItem it = null;
				for (int i=0; i < combo.Items.Count; i++)
				{
					it = (ComboItem) combo.Items[i];
					if (it.Value == item)
					{
						combo.SelectedItem = it;
						return;
					}
				}
			}
		}
		
		/// <summary>
		/// A separate overload because the operator is a boxed enum inside each item: comparing it
		/// as object would test references and never match, so the value is unboxed and compared by
		/// value. Overload resolution picks this one whenever the argument is typed as the operator
		/// enum.
		/// </summary>
		private void SetSelectedItem(ComboBox combo, ConditionOperator item)
		{
			if (combo != null)
			{
				ComboItem it = null;
				for (int i=0; i < combo.Items.Count; i++)
				{
					it = (ComboItem) combo.Items[i];
					if ((ConditionOperator) it.Value == item)
					{
						combo.SelectedItem = it;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Recurses into every child collection, so nested rows and their controls are included.
		/// </summary>
		private void EnableControls(Control.ControlCollection controls, bool enable)
		{
			foreach (Control control in controls)
			{
				control.Enabled = enable;
				EnableControls(control.Controls, enable);
			}
		}
		#endregion


		#region · Other Properties ·
		[Browsable(false)]
		public string FieldName
		{
			get
			{
				return typeValue; 
			}
			set
			{
				// The lookup ignores case; any real change of the name refills the column lists.
				if (typeValue != value)
				{
					typeValue = value;
					if (typeValue == null || typeValue == "")
					{
						this.field = null;
					}
					else
					{
						this.field = TypeDescriptor.GetProperties(typeof(GridEXColumn)).Find(typeValue, true);
					}
					FillControls();
				}
			}
		}

		/// <summary>
		/// Every list starts with a placeholder entry whose value is null, so picking it clears the
		/// column on the condition; each column follows, labelled by DesignHelper.GetDescription.
		/// </summary>
		private void FillColumns(ComboBox combo, GridEXColumnCollection columns)
		{
			if (combo != null && columns != null)
			{
				ArrayList items = new ArrayList();
				
				items.Add(new ComboItem(null, "<Seleccionar columna>"));
				foreach (GridEXColumn column in columns)
				{
					items.Add(new ComboItem(column, PaintHelper.GetObjectReference(table.GridEX, column))); 
				}
				
				foreach (object item in items)
				{
					combo.Items.Add(item);
				}
			}
		}
		#endregion


		#region · Current Filter Condition ·
		private void AddConditions()
		{
			// Each entry pairs an operator value with its display label; the handlers read only
			// the value.
			ArrayList operators = new ArrayList();

			operators.Add(new ComboItem(ConditionOperator.Equal, "=S: igual a"));
			operators.Add(new ComboItem(ConditionOperator.NotEqual, "<>S: no es"));
			operators.Add(new ComboItem(ConditionOperator.GreaterThan, "~=S: es"));
			operators.Add(new ComboItem(ConditionOperator.LessThan, "LikeS: parecido con"));
			operators.Add(new ComboItem(ConditionOperator.GreaterThanOrEqualTo, ">=S: mayor o igual a"));
			operators.Add(new ComboItem(ConditionOperator.LessThanOrEqualTo, "<=S: menor o igual a"));
			operators.Add(new ComboItem(ConditionOperator.Between, "BETWEENS: ENTRE"));
			operators.Add(new ComboItem(ConditionOperator.NotBetween, "NOT BETWEENS: NO está ENTRE"));
			operators.Add(new ComboItem(ConditionOperator.Contains, "CONTAINSS: contiene"));
			operators.Add(new ComboItem(ConditionOperator.NotContains, "DOES NOT CONTAINS: no contiene"));
			operators.Add(new ComboItem(ConditionOperator.BeginsWith, "BEGINS WITHS: Comienza con"));
			operators.Add(new ComboItem(ConditionOperator.EndsWith, "ENDS WITHS: Termina con"));
			operators.Add(new ComboItem(ConditionOperator.IsNull, "IS NULLS: E9 NULO"));
			operators.Add(new ComboItem(ConditionOperator.NotIsNull, "IS NOT NULLS: no es NULO"));
			operators.Add(new ComboItem(ConditionOperator.IsEmpty, "DOES NOT BEGIN WITHS: no comienza con"));
			operators.Add(new ComboItem(ConditionOperator.NotIsEmpty, "DOES NOT END WITHS: no termina con"));

			foreach (ComboItem condition in operators)
			{
				cmbOperator.Items.Add(condition);
			}
		}


		[Browsable (false)]
		public GridEXFilterCondition Condition
		{
			get
			{
				return condition; 
			}
			set
			{
				// Assigning always refreshes and raises FilterChanged, even when the same
				// condition is assigned again.
				condition = value;
				UpdateControl();
				if (value != null)
				{
					// A condition without parent conditions is the tree's root, so binding it also
					// selects this row.
					if (((IGridEXFilterConditionDesigner) value).ParentConditions == null)
					{
						Selected = true;
					}
				}
				else
				{
					// Cleared directly, bypassing the Selected setter, so the rest of the tree
					// keeps its selection and no event is raised.
					selected = false;
				}
				
				OnFilterChanged(EventArgs.Empty);
			}
		}

		private void UpdateControl()
		{
			// Order matters: values go into the controls first, nested rows are rebuilt next, then
			// layout (which measures those nested rows) and enabling run; notifications resume
			// only at the end, for one FilterChanged.
			notifyEnabled = false;
			if (condition != null)
			{
				SetSelectedItem(this.cmbColumn, condition.Column);
				SetSelectedItem(this.cmbOperator, condition.ConditionOperator);
				SetSelectedItem(this.cmbColumn1, condition.ValueColumn1);
				SetSelectedItem(this.cmbColumn2, condition.ValueColumn2);
				// Concatenating with an empty string turns a null value into empty text.
				this.txtValue1.Text = condition.Value1 + "";
				this.txtValue2.Text = condition.Value2 + "";
				if (condition.Negation)
				{
					this.b_Negation.SelectedIndex = 1;
				}
				else
				{
					this.b_Negation.SelectedIndex = 0;
				}

				// Column mode is chosen only when a value column is set and no literal value is;
				// otherwise the toggle is set to literal mode.
				this.b_UseColumn1.SelectedIndex = (condition.ValueColumn1 != null && condition.Value1 == null) ? 1 : 0;
				this.b_UseColumn2.SelectedIndex = (condition.ValueColumn2 != null && condition.Value2 == null) ? 1 : 0;
				this.txtValue1.Visible = itemVisible && b_UseColumn1.SelectedIndex == 0;
				this.cmbColumn1.Visible = itemVisible && b_UseColumn1.SelectedIndex == 1;
				bool between = condition.ConditionOperator == ConditionOperator.Between || condition.ConditionOperator == ConditionOperator.NotBetween;
				this.txtValue2.Visible = itemVisible && between && b_UseColumn2.SelectedIndex == 0;
				this.cmbColumn2.Visible = itemVisible && between && b_UseColumn2.SelectedIndex == 1;
			}
			else
			{
				this.b_UseColumn1.SelectedIndex = 0;
				this.cmbColumn.SelectedIndex = -1;
				this.cmbColumn1.SelectedIndex = -1;
				this.cmbColumn2.SelectedIndex = -1;
				this.cmbOperator.SelectedIndex = -1;

				this.txtValue1.Text = "";
				this.txtValue2.Text = "";
				this.b_Negation.SelectedIndex = 0;
			}

			RebuildItems();
			ChangeLayout();
			Enable();
			notifyEnabled = true;
			NotifyFilterChanged();
		}

		/// <summary>
		/// Finds the operator button created for a child condition through its Tag; the designer's
		/// own toggles are not tagged with a condition.
		/// </summary>
		private JanusGridEXButton GetAndButton(GridEXFilterCondition condition)
		{
			foreach (Control c in this.Controls)
			{
				if (c is JanusGridEXButton && ((JanusGridEXButton) c).Tag == condition)
				{
					return (JanusGridEXButton) c;
				}
			}
			return null;
		}

		/// <summary>
		/// Depth-first search through nested rows for the row bound to the given condition,
		/// returning null when no row is.
		/// </summary>
		internal FilterItemControl SearchItemControl(GridEXFilterCondition condition)
		{
			if (condition == this.condition)
			{
				return this;
			}
			foreach (Control c in this.Controls)
			{
				if (c is FilterItemControl)
				{
					FilterItemControl item = ((FilterItemControl) c).SearchItemControl(condition);
					if (item != null)
					{
						return item;
					}
				}
			}
			return null;
		}
		#endregion


		#region · Layout & RebuildItems ·
		private void LayoutControls()
		{
			this.SuspendLayout();
			if (condition != null && condition.IsComposite)
			{
				int top = 2;
				if (itemVisible) top += 24;
				foreach (GridEXFilterCondition cond in condition.Conditions)
				{
					if (!((IGridEXFilterConditionDesigner) condition).IsBaseConditionEmpty || condition.Conditions.IndexOf(cond) > 0)
					{
						JanusGridEXButton butt = GetAndButton(cond);
						if (butt != null)
						{
							top+=2;
							butt.Location = new Point(this.cmbColumn.Left + 8, top);
							top += 22;
						}
					}				
					FilterItemControl item = SearchItemControl(cond);
					if (item != null)
					{
						item.Location = new Point(lblWhere.Left, top);
						top += item.Height;
					}
				}
			}
			this.ResumeLayout();
		}

		/// <summary>
		/// Discards all nested rows and operator buttons and recreates them from the condition's
		/// children. Layout example: with the base row hidden and two leaf children of height 24,
		/// the first child sits at top 2 and top becomes 26; the operator button goes at 28, top
		/// becomes 50; the second child sits at 50 and ends at 74.
		/// </summary>
		private void RebuildItems()
		{
			RemoveControls();
			if (condition != null && condition.IsComposite)
			{
				// The base row shows only when the composite's own condition is not empty.
				ItemVisible = !((IGridEXFilterConditionDesigner) condition).IsBaseConditionEmpty;

				int top = 2;
				if (itemVisible) top += 24;
				foreach (GridEXFilterCondition cond in condition.Conditions)
				{
					// An operator button precedes each child except the first when the base row is
					// hidden, since nothing comes before that child to join it to.
					if (!((IGridEXFilterConditionDesigner) condition).IsBaseConditionEmpty || condition.Conditions.IndexOf(cond) > 0)
					{
						top+=2;
						JanusGridEXButton butt = CreateOperatorButton(cond);
						butt.Location = new Point(this.cmbColumn.Left + 8, top);
						this.Controls.Add(butt);
						top += 22;
					}				

					FilterItemControl item = new FilterItemControl();
					item.BackColor = this.BackColor;
					item.Table = this.table;
					// Assigned before the handlers are attached, so the FilterChanged that the
					// Condition setter raises does not reach this row.
					item.Condition = cond;
					item.FilterChanged += new EventHandler(item_FilterChanged);
					item.SelectedFilterConditionChanged += new EventHandler(cond_SelectedFilterConditionChanged);
					item.ActiveControlChanged += new EventHandler(item_ActiveControlChanged);
					item.Location = new Point(lblWhere.Left, top);
					this.Controls.Add(item);
					top += item.Height;
				}
			}
			else
			{
				ItemVisible = true;
			}
		}
		#endregion


		#region · cond_SelectedFilterConditionChanged, item_ActiveControlChanged
		/// <summary>
		/// Child events are re-raised with this row as sender, so they reach the root through each
		/// level.
		/// </summary>
		private void cond_SelectedFilterConditionChanged(object sender, EventArgs e)
		{
			OnSelectedFilterConditionChanged(e);
		}
		private void item_ActiveControlChanged(object sender, EventArgs e)
		{
			OnActiveControlChanged(e);
		}


		#endregion


		#region · ActiveControl ·
		/// <summary>
		/// With no active child here, looks for the deepest nested row holding focus and returns
		/// its active control; returns this row when focus is nowhere inside.
		/// </summary>
		public Control GetActiveControl()
		{
			if (this.ActiveControl == null)
			{
				
				FilterItemControl select = (FilterItemControl) ControlWithGotFocus();
				if (select == null)
				{
					return this;
				}
				else 
				{
					return select.ActiveControl;
				}
			}
			else
			{
				return this.ActiveControl;
			}
		}


		private void RemoveControls()
		{
			// Collects first and removes afterwards, since removing while enumerating Controls
			// would change the collection being walked. Only buttons with a Tag are taken, which
			// leaves the designer's own toggles in place.
			ArrayList itemsToRemove = new ArrayList();
			foreach (Control c in this.Controls)
			{
				if (c is FilterItemControl)
				{
					itemsToRemove.Add(c);
				}
				if (c is JanusGridEXButton && ((JanusGridEXButton) c).Tag != null)
				{
					itemsToRemove.Add(c);
				}
			}
			foreach (Control c in itemsToRemove)
			{
				if (c is FilterItemControl)
				{
					FilterItemControl item = (FilterItemControl) c;
					item.FilterChanged -= new EventHandler(item_FilterChanged);
					this.Controls.Remove(item);
					item.Dispose();
				}
				else if (c is JanusGridEXButton)
				{
					JanusGridEXButton b = (JanusGridEXButton) c;
					b.ValueChanged -= new EventHandler(bOperator_ValueChanged);
					this.Controls.Remove(b);
					b.Dispose();
				}
			}
			
		}
		#endregion


		#region · Component Designer generated code ·
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblWhere = new System.Windows.Forms.Label();
			this.txtValue1 = new System.Windows.Forms.TextBox();
			this.lblAnd = new System.Windows.Forms.Label();
			this.txtValue2 = new System.Windows.Forms.TextBox();
			this.b_UseColumn1 = new JanusGridEXButton();
			this.b_Negation = new JanusGridEXButton();
			this.b_UseColumn2 = new JanusGridEXButton();
			this.cmbColumn = new System.Windows.Forms.ComboBox();
			this.cmbOperator = new System.Windows.Forms.ComboBox();
			this.cmbColumn1 = new System.Windows.Forms.ComboBox();
			this.cmbColumn2 = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// lblWhere
			// 
			this.lblWhere.AutoSize = true;
			this.lblWhere.Enabled = false;
			this.lblWhere.Location = new System.Drawing.Point(48, 5);
			this.lblWhere.Name = "lblWhere";
			this.lblWhere.Size = new System.Drawing.Size(46, 14);
			this.lblWhere.TabIndex = 0;
			this.lblWhere.Text = "Donde";
			this.lblWhere.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDownHandler);
			// 
			// txtValue1
			// 
			this.txtValue1.AutoSize = false;
			this.txtValue1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtValue1.Enabled = false;
			this.txtValue1.Location = new System.Drawing.Point(416, 2);
			this.txtValue1.Name = "txtValue1";
			this.txtValue1.Size = new System.Drawing.Size(108, 20);
			this.txtValue1.TabIndex = 5;
			this.txtValue1.Text = "";
			this.txtValue1.TextChanged += new EventHandler(this.txtValue_TextChanged);
			// 
			// lblAnd
			// 
			this.lblAnd.AutoSize = true;
			this.lblAnd.Enabled = false;
			this.lblAnd.Location = new System.Drawing.Point(496, 5);
			this.lblAnd.Name = "lblAnd";
			this.lblAnd.Size = new System.Drawing.Size(24, 14);
			this.lblAnd.TabIndex = 11;
			this.lblAnd.Text = "Y";
			this.lblAnd.Visible = false;
			this.lblAnd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDownHandler);
			// 
			// txtValue2
			// 
			this.txtValue2.AutoSize = false;
			this.txtValue2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtValue2.Enabled = false;
			this.txtValue2.Location = new System.Drawing.Point(636, 2);
			this.txtValue2.Name = "txtValue2";
			this.txtValue2.Size = new System.Drawing.Size(112, 20);
			this.txtValue2.TabIndex = 14;
			this.txtValue2.Text = "";
			this.txtValue2.Visible = false;
			this.txtValue2.TextChanged += new EventHandler(this.txtValue_TextChanged);
			// 
			// b_UseColumn1
			// 
			this.b_UseColumn1.ButtonStyle.Appearance = ButtonAppearance.Flat;
			this.b_UseColumn1.Enabled = false;
			this.b_UseColumn1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.b_UseColumn1.Location = new System.Drawing.Point(324, 2);
			this.b_UseColumn1.Name = "b_UseAnd";
			this.b_UseColumn1.SelectedIndex = -1;
			this.b_UseColumn1.SelectedItem = null;
			this.b_UseColumn1.Size = new System.Drawing.Size(50, 20);
			this.b_UseColumn1.TabIndex = 25;
			this.b_UseColumn1.Text = "anagnostopulos";
			this.b_UseColumn1.AllowUnselectedItem = false;
			this.b_UseColumn1.Texts = null;
			this.b_UseColumn1.ValueChanged += new EventHandler(this.bUseColumn_ValueChanged);
			// 
			// b_Negation
			// 
			this.b_Negation.ButtonStyle.Appearance = ButtonAppearance.Flat;
			this.b_Negation.Enabled = false;
			this.b_Negation.Location = new System.Drawing.Point(4, 2);
			this.b_Negation.Name = "b_NotTypeOperator";
			this.b_Negation.SelectedIndex = -1;
			this.b_Negation.SelectedItem = null;
			this.b_Negation.Size = new System.Drawing.Size(34, 20);
			this.b_Negation.TabIndex = 27;
			this.b_Negation.Text = "anagnostopulos";
			this.b_Negation.AllowUnselectedItem = false;
			this.b_Negation.Texts = null;
			this.b_Negation.ValueChanged += new EventHandler(this.bNot_ValueChanged);
			// 
			// b_UseColumn2
			// 
			this.b_UseColumn2.ButtonStyle.Appearance = ButtonAppearance.Flat;
			this.b_UseColumn2.Enabled = false;
			this.b_UseColumn2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.b_UseColumn2.Location = new System.Drawing.Point(520, 2);
			this.b_UseColumn2.Name = "b_UseColumn2";
			this.b_UseColumn2.SelectedIndex = -1;
			this.b_UseColumn2.SelectedItem = null;
			this.b_UseColumn2.Size = new System.Drawing.Size(50, 20);
			this.b_UseColumn2.TabIndex = 26;
			this.b_UseColumn2.Text = "anagnostopulos";
			this.b_UseColumn2.AllowUnselectedItem = false;
			this.b_UseColumn2.Texts = null;
			this.b_UseColumn2.Visible = false;
			this.b_UseColumn2.ValueChanged += new EventHandler(this.bValue2Type_ValueChanged);
			// 
			// cmbColumn
			// 
			this.cmbColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbColumn.Enabled = false;
			this.cmbColumn.Location = new System.Drawing.Point(96, 2);
			this.cmbColumn.Name = "cmbColumn";
			this.cmbColumn.Size = new System.Drawing.Size(120, 21);
			this.cmbColumn.TabIndex = 28;
			this.cmbColumn.SelectedIndexChanged += new EventHandler(this.cmbColumn_SelectedIndexChanged);
			// 
			// cmbOperator
			// 
			this.cmbOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOperator.Enabled = false;
			this.cmbOperator.Location = new System.Drawing.Point(218, 2);
			this.cmbOperator.Name = "cmbOperator";
			this.cmbOperator.Size = new System.Drawing.Size(104, 21);
			this.cmbOperator.TabIndex = 29;
			this.cmbOperator.SelectedIndexChanged += new EventHandler(this.cmbOperator_SelectedIndexChanged);
			// 
			// cmbColumn1
			// 
			this.cmbColumn1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbColumn1.Enabled = false;
			this.cmbColumn1.Location = new System.Drawing.Point(376, 2);
			this.cmbColumn1.Name = "cmbColumn1";
			this.cmbColumn1.Size = new System.Drawing.Size(120, 21);
			this.cmbColumn1.TabIndex = 30;
			this.cmbColumn1.Visible = false;
			this.cmbColumn1.SelectedIndexChanged += new EventHandler(this.cmbColumn_SelectedIndexChanged);
			// 
			// cmbColumn2
			// 
			this.cmbColumn2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbColumn2.Enabled = false;
			this.cmbColumn2.Location = new System.Drawing.Point(570, 2);
			this.cmbColumn2.Name = "cmbColumn2";
			this.cmbColumn2.Size = new System.Drawing.Size(120, 21);
			this.cmbColumn2.TabIndex = 31;
			this.cmbColumn2.Visible = false;
			this.cmbColumn2.SelectedIndexChanged += new EventHandler(this.cmbColumn_SelectedIndexChanged);

			this.BackColor = SystemColors.Window;

			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmbColumn2, this.cmbColumn1, this.cmbOperator, this.cmbColumn, this.b_Negation, this.b_UseColumn2, this.b_UseColumn1,
																		  this.lblAnd, this.lblWhere, this.txtValue1, this.txtValue2});

			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "FilterItemControl";
			this.Size = new System.Drawing.Size(760, 24);
			this.ResumeLayout(false);

		}
		#endregion


		


		#region · Appearance and Layout · OnResize, OnParentChanged, ChangeLayout
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			ChangeLayout ();
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);
			ChangeLayout ();	
		}

		/// <summary>
		/// Recomputes positions and the preferred size. For a simple row the width ends 2 pixels
		/// past the last value list: 496+2 = 498 normally and 690+2 = 692 for Between and
		/// NotBetween, with height 24. For a composite the size also grows to enclose every nested
		/// row.
		/// </summary>
		private void ChangeLayout()
		{
			bool isSimpleRelational = condition != null && !condition.IsComposite; 
			int top = 0;
			// When the base row is hidden its tops are left alone, as those controls are
			// invisible.
			if (itemVisible)
			{
				top = 2;
				lblWhere.Top = top + (20 - lblWhere.Height) / 2;
				lblAnd.Top = lblWhere.Top;
				cmbColumn.Top = top;
				cmbOperator.Top = top;
				b_UseColumn1.Top = top;
				cmbColumn1.Top = top;
				cmbColumn2.Top = top;
				b_UseColumn2.Top = top;
			}

			// Text boxes take the bounds of their column list shrunk by 3 and 2, e.g. 376,2,120,21
			// becomes 379,4,114,17, so text mode and column mode occupy the same spot.
			Rectangle rect = cmbColumn1.Bounds;
			rect.Inflate(-3,-2);

			txtValue1.Bounds = rect;

			rect = cmbColumn2.Bounds;
			rect.Inflate(-3 ,-2);
			txtValue2.Bounds = rect;

			int rigth = 0;
			ConditionOperator opt = ConditionOperator.Equal;
			if (cmbOperator.SelectedItem!= null)
			{
				opt = (ConditionOperator) ((ComboItem) cmbOperator.SelectedItem).Value;
			}

			if (cmbOperator.SelectedItem != null
				&& (opt == ConditionOperator.Between || opt == ConditionOperator.NotBetween))
			{
				rigth = cmbColumn2.Bounds.Right + 2;
			}
			else
			{
				rigth = cmbColumn1.Bounds.Right + 2;
			}

			int height = 24;
 
			preferedSize = new Size(rigth, height);
			int vert = 2;
			// Composite example: nested rows reaching right 546 and bottom 74 give width 550 and
			// height 76, and a top-level row adds 2 more for 78.
			if (!isSimpleRelational)
			{
				int maxWidth = 0;
				int maxHeight = 0;
				foreach (Control c in this.Controls)
				{
					if (c is FilterItemControl)
					{
						if (c.Bounds.Right > maxWidth)
						{
							maxWidth = c.Bounds.Right;
						}
						if (c.Bounds.Bottom > maxHeight)
						{
							maxHeight = c.Bounds.Bottom;
						}
					}
				}

				if (preferedSize.Width < maxWidth + 4)
				{
					preferedSize.Width = maxWidth + 4;
				}
				if (preferedSize.Height < maxHeight + 4)
				{
					preferedSize.Height = maxHeight + 2;
				}
				
				// A row not nested in another row gets extra bottom margin and a larger offset for
				// centring the negation toggle.
				if (!(this.Parent is FilterItemControl))
				{
					vert = 4;
					preferedSize.Height += 2;
				}
			}
			this.Size = preferedSize;
			
			top = 2;
			// In a composite the negation toggle is centred beside the nested rows, e.g. height
			// 78, toggle height 20 and vert 4 give 2 + (78-20-2-4)/2 = 28.
			if (condition != null && condition.IsComposite)
			{
				b_Negation.Top = top + (preferedSize.Height - b_Negation.Height - top - vert) / 2;
			}
			else
			{
				b_Negation.Top = top;
			}
			this.Invalidate();

		}
		#endregion


		#region · OnFilterChanged, OnValueChanged ·
		/// <summary>
		/// Gate for edits made by the user; UpdateControl clears notifyEnabled so its own
		/// assignments stay quiet.
		/// </summary>
		private void NotifyFilterChanged()
		{
			if (notifyEnabled)
			{
				OnFilterChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Explicit accessors over a private delegate field; removing a handler that was never
		/// added leaves the field unchanged.
		/// </summary>
		public event EventHandler FilterChanged
		{
			add 
			{
				filterChanged = (EventHandler) Delegate.Combine(filterChanged, value);
			}
			remove
			{
				filterChanged = (EventHandler) Delegate.Remove(filterChanged, value);
			}
		}
		/// <summary>
		/// Raises the <see cref="FilterChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnFilterChanged(EventArgs e)
		{	
			if (filterChanged != null)
			{
				filterChanged(this, e);
			}
		}

		/// <summary>
		/// Shared by both text boxes. Empty text stores null, text made of two double quotes stores
		/// an empty string, and anything else is stored as the raw string; no type conversion
		/// happens here.
		/// </summary>
		private void txtValue_TextChanged(object sender, System.EventArgs e)
		{
			if (condition != null)
			{
				string text = ((TextBox) sender).Text;
				object val = null;
				if (text != "")
				{
					if (text == "\"\"")
					{
						val = "";
					}
					else
					{
						val = text;
					}
				}
				if (sender == this.txtValue1)
				{
					condition.Value1 = val;
				}
				else
				{
					condition.Value2 = val;
				}
			}
			NotifyFilterChanged();
		}
		#endregion


		#region · Draw Double Bracket
		/// <summary>
		/// Draws a curly brace opening to the right: a hook at the top, a vertical run, a point 3
		/// pixels left at mid-height, another run and a hook at the bottom. With height 20,
		/// (20-12)/2 = 4, so the point leaves the line at y+7, tips at y+10 and returns at y+13.
		/// </summary>
		private void DrawDoubleBracket(Graphics g, int x, int y, int height, Pen pen)
		{
			g.DrawLine(pen, x + 3, y, x, y + 3);
			g.DrawLine(pen, x, y + 3, x, y + 3 + (height - 12) / 2);
			g.DrawLine(pen, x, y + (height - 12) / 2 + 3, x - 3, y + (height - 12) / 2 + 6);
			g.DrawLine(pen, x - 3, y + (height - 12) / 2 + 6, x, y + (height - 12) / 2 + 9);
			g.DrawLine(pen, x, y + (height - 12) / 2 + 9, x, y + height - 3);
			g.DrawLine(pen, x, y + height - 3, x + 3, y + height);
		}
		#endregion


		#region · Item Layout ·
		internal bool ItemVisible
		{
			get
			{
				return this.itemVisible;
			}
			set
			{
				// Shows or hides the whole base row; within it the text box or column list follows
				// the b_UseColumn1 index, and the second value pair shows only for Between and
				// NotBetween.
				if (itemVisible != value)
				{
					itemVisible = value;
					this.lblWhere.Visible = this.itemVisible;
					this.cmbColumn.Visible = this.itemVisible;
					this.cmbOperator.Visible = this.itemVisible;
					this.txtValue1.Visible = this.itemVisible && b_UseColumn1.SelectedIndex == 0;
					this.cmbColumn1.Visible = this.itemVisible && b_UseColumn1.SelectedIndex == 1;
					this.b_UseColumn1.Visible = this.itemVisible;
					ConditionOperator opt = ConditionOperator.Equal;
					if (cmbOperator.SelectedItem != null)
					{
						opt = (ConditionOperator) ((ComboItem) cmbOperator.SelectedItem).Value;
					}
					bool visibleColumn2 = opt == ConditionOperator.Between || opt == ConditionOperator.NotBetween;
					visibleColumn2 &= this.itemVisible;
					this.b_UseColumn2.Visible = visibleColumn2;
					this.txtValue2.Visible = visibleColumn2;
					this.cmbColumn2.Visible = visibleColumn2;
				}
			}
		}


		/// <summary>
		/// A nested row's size may have changed, so this row is laid out again before the change
		/// bubbles further up.
		/// </summary>
		private void item_FilterChanged(object sender, EventArgs e)
		{
			ChangeLayout();
			OnFilterChanged(e);
		}
		#endregion
		


		#region · Selected ·
		/// <summary>
		/// Clears the flag on this row and all nested rows, repainting each.
		/// </summary>
		private void RemoveBracketSelection()
		{
			selected = false;
			foreach (Control c in this.Controls)
			{
				if (c is FilterItemControl)
				{
					((FilterItemControl) c).RemoveBracketSelection();
				}
			}
			
			this.Invalidate();
		}

		/// <summary>
		/// Walks up while the parent is a row of this class; the topmost row is where clearing the
		/// tree's selection starts.
		/// </summary>
		private FilterItemControl Root()
		{
			if (this.Parent is FilterItemControl)
			{
				return ((FilterItemControl) this.Parent).Root();
			}
			return this;
		}

		internal bool Selected
		{
			get
			{
				return this.selected;
			}
			set
			{
				if (selected != value)
				{
					// The whole tree is cleared first, so setting true leaves exactly one selected
					// row; the event fires only on becoming true, and Invalidate(true) repaints
					// nested rows too.
					Root().RemoveBracketSelection();
					if (selected = value)
					{
						OnSelectedFilterConditionChanged(EventArgs.Empty);
					}
					this.Invalidate(true);
				}
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter (e);
			// Only the deepest row holding focus selects itself; outer rows entered on the way
			// down do nothing here.
			if (ControlWithGotFocus() == this)
			{
				Selected = true;
				Control c = this.Parent;
				if (c is FilterItemControl)
				{
					((FilterItemControl) c).SelectedBracket = this;
				}
				else
				{
					this.SelectedBracket = this;
				}
				this.Invalidate();
			}
		}
		#endregion	
	
		#region · OnLeave ·

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave (e);
			// When the selected row loses focus, the nearest enclosing row that still holds it is
			// entered again, so selection moves up to it when focus sits on its own controls.
			if (selected)
			{
				Control c = this.Parent;
				while (c is FilterItemControl)
				{
					if (c.ContainsFocus)
					{
						((FilterItemControl) c).OnEnter(EventArgs.Empty);
						break;
					}
					c = c.Parent;
				}				
			}
			this.Invalidate();

		}


		#endregion


		#region · ControlWithGotFocus ·
		/// <summary>
		/// Descends through nested rows that contain focus and returns the deepest one; returns
		/// null when focus is outside this row.
		/// </summary>
		private Control ControlWithGotFocus()
		{
			foreach (Control ctr in this.Controls)
			{
				if (ctr.ContainsFocus && ctr is FilterItemControl)
				{
					return ((FilterItemControl) ctr).ControlWithGotFocus();
				}
			}
			if (this.ContainsFocus)
			{
				return this;
			}
			return null;
		}
		#endregion		


		#region · SelectedBracket ·
		internal FilterItemControl SelectedBracket
		{
			get
			{
				// Depth-first: returns this row or the first selected nested row, or null when
				// none is selected.
				if (selected)
				{
					return this;
				}
				else
				{
					foreach (Control c in this.Controls)
					{
						if (c is FilterItemControl)
						{
							FilterItemControl item = ((FilterItemControl) c).SelectedBracket;
							if (item != null)
							{
								return item;
							}
						}
					}
				}

				return null;
			}
			set
			{
				// Selects the given row, which clears the others in its tree; null is ignored.
				if (value != null)
				{
					value.Selected = true;
				}
			}
		}
		#endregion


		#region · AddSelectedPropertyChanged, RemoveSelectedPropertyChanged, OnSelectedPropertyChanged
		/// <summary>
		/// Raised from a row only when it becomes selected, then re-raised by each parent.
		/// </summary>
		public event EventHandler SelectedFilterConditionChanged
		{
			add 
			{
				currentFilterConditionChanged = (EventHandler) Delegate.Combine(currentFilterConditionChanged, value);
			}
			remove
			{
				currentFilterConditionChanged = (EventHandler) Delegate.Remove(currentFilterConditionChanged, value);
			}
		}
		/// <summary>
		/// Raises the <see cref="SelectedFilterConditionChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelectedFilterConditionChanged(EventArgs e)
		{	
			if (currentFilterConditionChanged != null)
			{
				currentFilterConditionChanged(this, e);
			}
		}
		#endregion


		#region · bOperator_ValueChanged, bUseColumn_ValueChanged ·
		private void bOperator_ValueChanged(object sender, EventArgs e)
		{
			if (condition != null)
			{
				// Tag holds the child condition the button sits before; its selected item is one
				// of the logical operator values listed in CreateOperatorButton.
				JanusGridEXButton bb = (JanusGridEXButton) sender;
				GridEXFilterCondition item = (GridEXFilterCondition) bb.Tag;
				item.LogicalOperator = (LogicalOperator) bb.SelectedItem;
				NotifyFilterChanged();
			}
		}

		private JanusGridEXButton CreateOperatorButton (GridEXFilterCondition cond)
		{
			// The button offers Undefined, And and Or, may stay unselected, and starts on the
			// child's current logical operator.
			JanusGridEXButton bb = new JanusGridEXButton();
			bb.AllowUnselectedItem = true;
			bb.Texts = new object[] {LogicalOperator.None, LogicalOperator.And, LogicalOperator.Or};
			bb.SelectedItem = cond.LogicalOperator;
			bb.Tag = cond;
			bb.ButtonStyle.Appearance = ButtonAppearance.Flat;
			bb.Font = this.b_UseColumn1.Font;
			bb.Size = new Size(36, 20);
			bb.GotFocus += new System.EventHandler(arg_OnGotFocus);
			
			bb.ValueChanged += new EventHandler(bOperator_ValueChanged);
			return bb;
		}
		/// <summary>
		/// Switching mode clears the side being hidden, and the resulting events write that back:
		/// SelectedIndex -1 makes cmbColumn_SelectedIndexChanged set ValueColumn1 to null, and
		/// empty text makes txtValue_TextChanged set Value1 to null.
		/// </summary>
		private void bUseColumn_ValueChanged(object sender, EventArgs e)
		{
			txtValue1.Visible = b_UseColumn1.SelectedIndex == 0;
			cmbColumn1.Visible = b_UseColumn1.SelectedIndex == 1;
			if (cmbColumn1.Visible != true)
			{
				cmbColumn1.SelectedIndex = -1;
			}
			else
			{
				txtValue1.Text = "";
			}
		}
		#endregion
				

		#region · bNot_ValueChanged · 
		private void bNot_ValueChanged(object sender, System.EventArgs e)
		{
			if (condition != null)
			{
				// Index 1 means negated; nothing is written while no condition is bound.
				condition.Negation = b_Negation.SelectedIndex == 1;
				NotifyFilterChanged();
			}
		}

		#endregion

		#region · bValue2Type_ValueChanged · 
		private void bValue2Type_ValueChanged(object sender, System.EventArgs e)
		{
			// As for the first value: clearing the list sets ValueColumn2 to null, and clearing
			// the text sets Value2 to null.
			txtValue2.Visible = b_UseColumn2.SelectedIndex == 0;
			cmbColumn2.Visible = b_UseColumn2.SelectedIndex == 1;
			if (cmbColumn2.Visible != true)
			{
				cmbColumn2.SelectedItem = null;
			}
			else
			{
				txtValue2.Text = "";
			}
		}
		#endregion
		

		#region · Mouse and Focus Events ·
		private void MouseDownHandler(object sender, MouseEventArgs e)
		{
			// Lets clicks on the labels focus the row, since labels do not take focus themselves.
			this.Focus();
		}

		private void arg_OnGotFocus(object sender, EventArgs arg)
		{
			// Every hooked control's gain of focus is reported as a change of the active control.
			OnActiveControlChanged(arg);
		}
		#endregion


		#region · Events OnActiveControlChanged ·
		public event EventHandler ActiveControlChanged
		{
			add 
			{
				activeControlChanged = (EventHandler) Delegate.Combine(activeControlChanged, value);
			}
			remove
			{
				activeControlChanged = (EventHandler) Delegate.Remove(activeControlChanged, value);
			}
		}

		protected virtual void OnActiveControlChanged(EventArgs e)
		{	
			if (activeControlChanged != null)
			{
				activeControlChanged(this, e);
			}
		}
		#endregion


		#region · Field ComboBox Selection ·

		#region · cmbField_SelectedIndexChanged ·
		/// <summary>
		/// One handler for all three lists, told apart by sender; the placeholder entry or a
		/// cleared selection stores null. FilterChanged is raised even with no condition, unless
		/// UpdateControl has muted it.
		/// </summary>
		private void cmbColumn_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (condition != null)
			{

				if (sender == (object) cmbColumn)
				{
					if (cmbColumn.SelectedItem != null)
					{
						condition.Column = (GridEXColumn) ((ComboItem) cmbColumn.SelectedItem).Value;
					}
					else
					{
						condition.Column = null;
					}
				}
				else if (sender == (object) cmbColumn1)
				{
					if (cmbColumn1.SelectedItem != null)
					{
						condition.ValueColumn1 = (GridEXColumn) ((ComboItem) cmbColumn1.SelectedItem).Value;
					}
					else
					{
						condition.ValueColumn1 = null;
					}
				}
				else if (sender == (object) cmbColumn2)
				{
					if (cmbColumn2.SelectedItem != null)
					{
						condition.ValueColumn2 = (GridEXColumn) ((ComboItem) cmbColumn2.SelectedItem).Value;
					}
					else
					{
						condition.ValueColumn2 = null;
					}
				}
			}
			NotifyFilterChanged();
		}
		#endregion

		#region · cmbOperator_SelectedIndexChanged ·

		private void cmbOperator_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (condition != null)
			{
				// The operator is written to the condition before visibility is adjusted.
				condition.ConditionOperator = (ConditionOperator) ((ComboItem) cmbOperator.SelectedItem).Value;
			}

			// The second value pair and the And label show only for Between and NotBetween;
			// ChangeLayout then widens the row from 498 to 692 pixels.
			bool enableColumn2 = false;
			if (cmbOperator.SelectedItem != null)
			{
				if ((ConditionOperator) ((ComboItem) cmbOperator.SelectedItem).Value == ConditionOperator.Between || 
					(ConditionOperator) ((ComboItem) cmbOperator.SelectedItem).Value == ConditionOperator.NotBetween)
				{
					enableColumn2 = true;
				}
			}
			lblAnd.Visible = enableColumn2;
			b_UseColumn2.Visible = enableColumn2;
			// Within the second pair, b_UseColumn2 picks text box or column list, as b_UseColumn1
			// does for the first.
			this.txtValue2.Visible = enableColumn2 && b_UseColumn2.SelectedIndex == 0;
			this.cmbColumn2.Visible = enableColumn2 && b_UseColumn2.SelectedIndex == 1;
			ChangeLayout();
			NotifyFilterChanged();
		}

		#endregion
		#endregion


		#region · SelectedFilterCondition ·
		internal GridEXFilterCondition SelectedFilterCondition
		{
			get
			{
				// Returns the selected row's condition from anywhere in the tree, falling back to
				// this row's own.
				if (this.SelectedBracket == null)
				{
					return condition;
				}
				return this.SelectedBracket.Condition;
			}
			set
			{
				// Selects this row when it holds the value; otherwise asks each nested row in
				// turn, stopping once a direct child has become selected.
				if (this.condition == value)
				{
					Selected = true;
					return;
				}
				foreach (Control c in this.Controls)
				{
					if (c is FilterItemControl)
					{
						FilterItemControl bb = (FilterItemControl) c;
						bb.SelectedFilterCondition = value;
						if (bb.Selected)
						{
							break;
						}
					}
				}
			}
		}
		#endregion


	}

}
