/*
 * Hosts an editor for a tree of ScheduleFilterCondition objects, with a preview strip docked at
 * the top, a splitter, and a panel holding the scrollable editor and four buttons. The editor
 * holds the two pieces of state everything here reads: SelectedItem, the root condition, and
 * ExpandedFilter, the condition currently expanded. The buttons change the tree through those two
 * and then assign SelectedItem again. The editor's SelectedFilterChanged event runs UpdateFilter,
 * which refreshes the preview and the buttons and raises FilterChanged, while its Changed event
 * only refreshes the highlight and the buttons.
 */
namespace Janus.Windows.Schedule.EditControls
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Threading;
  using System.Windows.Forms;

  internal class FilterConditionsControl : UserControl
  {
    #region Declarations and constructors

    private Splitter splitter;
    private Panel panel;
    private ScrollableFilterConditionEditor filterEditor;
    private Button clearButton;
    private Button deleteConditionButton;
    private Button addInnerConditionButton;
    private Button addConditionButton;
    private FilterConditionPreview filterPreview;
    private Container components;
    /// <summary>
    /// Backing delegate for FilterChanged; it is null while nobody is subscribed and is changed
    /// only by the event's add and remove accessors.
    /// </summary>
    private EventHandler filterChanged;

    internal FilterConditionsControl()
    {
      InitializeComponent();
    }

    #endregion

    #region Dispose

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Properties

    /// <summary>
    /// The root condition is stored in the editor, not here, and the setter also runs UpdateFilter,
    /// so assigning it from code raises FilterChanged.
    /// </summary>
    public ScheduleFilterCondition FilterCondition
    {
      get
      {
        return this.filterEditor.SelectedItem;
      }
      set
      {
        this.filterEditor.SelectedItem = value;
        this.UpdateFilter(EventArgs.Empty);
      }
    }
    public Schedule Schedule
    {
      get { return this.filterEditor.SBGroup; }
      set { this.filterEditor.SBGroup = value; }
    }
 
		#endregion

    #region Initialization

    /// <summary>
    /// Docking is applied from the end of the Controls collection, so filterPreview takes the top
    /// edge first, the splitter sits under it and the panel fills the rest. In the panel the
    /// 120-pixel buttons start at x = 4 and sit 124 pixels apart, and the editor starts at y = 27,
    /// just below their 24-pixel height.
    /// </summary>
    private void InitializeComponent()
    {
      this.filterPreview = new FilterConditionPreview();
      this.splitter = new Splitter();
      this.panel = new Panel();
      this.filterEditor = new ScrollableFilterConditionEditor();
      this.clearButton = new Button();
      this.deleteConditionButton = new Button();
      this.addInnerConditionButton = new Button();
      this.addConditionButton = new Button();
      this.panel.SuspendLayout();
      this.SuspendLayout();
      // 
      // JNSBF
      // 
      this.filterPreview.Dock = DockStyle.Top;
      this.filterPreview.Condition = null;
      this.filterPreview.ForeColor = SystemColors.WindowText;
      this.filterPreview.Location = new Point(1, 1);
      this.filterPreview.Name = "JNSBF";
      this.filterPreview.HightlightCondition = null;
      this.filterPreview.Size = new Size(573, 39);
      this.filterPreview.TabIndex = 0;
      this.filterPreview.Text = "JNSBF2";
      // 
      // JNSBG
      // 
      this.splitter.Dock = DockStyle.Top;
      this.splitter.Location = new Point(1, 40);
      this.splitter.Name = "JNSBG";
      this.splitter.Size = new Size(573, 4);
      this.splitter.TabIndex = 1;
      this.splitter.TabStop = false;
      // 
      // JNSBH
      // 
      this.panel.Controls.AddRange(new Control[] { this.filterEditor, this.clearButton, this.deleteConditionButton, this.addInnerConditionButton, this.addConditionButton });
      this.panel.Dock = DockStyle.Fill;
      this.panel.Location = new Point(1, 44);
      this.panel.Name = "JNSBH";
      this.panel.Size = new Size(573, 360);
      this.panel.TabIndex = 7;
      // 
      // JNSBM
      // 
      this.filterEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.filterEditor.BorderStyle = global::Janus.Windows.Schedule.BorderStyle.Flat;
      this.filterEditor.SelectedItem = (ScheduleFilterCondition)null;
      this.filterEditor.FlatBorderColor = SystemColors.ControlDark;
      this.filterEditor.Location = new Point(4, 27);
      this.filterEditor.Name = "JNSBM";
      this.filterEditor.ExpandedFilter = (ScheduleFilterCondition)null;
      this.filterEditor.Size = new Size(564, 328);
      this.filterEditor.TabIndex = 11;
      this.filterEditor.SBGroup = null;
      this.filterEditor.Text = "JNSBM";
      this.filterEditor.ThemedAreas = ThemedArea.None;
      this.filterEditor.Changed += new EventHandler(this.OnSelectedConditionChanged);
      this.filterEditor.SelectedFilterChanged += new EventHandler(this.OnEditorFilterChanged);
      // 
      // JNSBI
      // 
      this.clearButton.FlatStyle = FlatStyle.Popup;
      this.clearButton.Location = new Point(376, 0);
      this.clearButton.Name = "JNSBI";
      this.clearButton.Size = new Size(120, 24);
      this.clearButton.TabIndex = 10;
      this.clearButton.Text = "JNSBI2";
      this.clearButton.Click += new EventHandler(this.OnClearButtonClick);
      // 
      // JNSBK
      // 
      this.deleteConditionButton.FlatStyle = FlatStyle.Popup;
      this.deleteConditionButton.Location = new Point(252, 0);
      this.deleteConditionButton.Name = "JNSBK";
      this.deleteConditionButton.Size = new Size(120, 24);
      this.deleteConditionButton.TabIndex = 8;
      this.deleteConditionButton.Text = "JNSBK2";
      this.deleteConditionButton.Click += new EventHandler(this.OnDeleteConditionButtonClick);
      // 
      // JNSBL
      // 
      this.addInnerConditionButton.FlatStyle = FlatStyle.Popup;
      this.addInnerConditionButton.Location = new Point(128, 0);
      this.addInnerConditionButton.Name = "JNSBL";
      this.addInnerConditionButton.Size = new Size(120, 24);
      this.addInnerConditionButton.TabIndex = 7;
      this.addInnerConditionButton.Text = "JNSBL2";
      this.addInnerConditionButton.Click += new EventHandler(this.OnAddInnerConditionButtonClick);
      // 
      // JNSBJ
      // 
      this.addConditionButton.FlatStyle = FlatStyle.Popup;
      this.addConditionButton.Location = new Point(4, 0);
      this.addConditionButton.Name = "JNSBJ";
      this.addConditionButton.Size = new Size(120, 24);
      this.addConditionButton.TabIndex = 6;
      this.addConditionButton.Text = "JNSBJ2";
      this.addConditionButton.Click += new EventHandler(this.OnAddConditionButtonClick);
      // 
      // JNSAR
      // 
      this.Controls.AddRange(new Control[] { this.panel, this.splitter, this.filterPreview });
      this.DockPadding.All = 1;
      this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.Name = "JNSAR";
      this.Size = new Size(575, 405);
      this.panel.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  
    #region Private events

    private void OnEditorFilterChanged(object sender, EventArgs e)
    {
      this.UpdateFilter(e);
    }

    #endregion

    #region Event methods

    private void UpdateFilter(EventArgs e)
    {
      this.filterPreview.Condition = this.FilterCondition;
      if (this.FilterCondition != null)
      {
        // Clear is enabled for composite conditions, or when IsEmptyCondition() reports false for a simple one.
        this.clearButton.Enabled = !this.FilterCondition.IsEmptyCondition() || this.FilterCondition.IsComposite;
      }
      else
      {
        this.clearButton.Enabled = false;
      }

      // OnSelectedConditionChanged does not read the null sender, and the button states are set
      // before FilterChanged listeners run.
      this.OnSelectedConditionChanged(null, e);
      this.OnFilterChanged(e);
    }

    /// <summary>
    /// Runs when the FilterChanged event occurs.
    /// </summary>
    /// <param name="e">Referes to an EventArgs (see the delegate description).</param>
    protected virtual void OnFilterChanged(EventArgs e)
    {
      if (this.filterChanged != null)
      {
        this.filterChanged(this, e);
      }
    }

    #endregion

    #region Event handling methods
    
    /// <summary>
    /// Empties the root condition in place and hands the same object back to the editor;
    /// UpdateFilter disables this button whenever FilterCondition is null.
    /// </summary>
    private void OnClearButtonClick(object sender, EventArgs e)
    {
      ScheduleFilterCondition tempFilterCondition = this.FilterCondition;
      tempFilterCondition.Clear();
      this.filterEditor.SelectedItem = tempFilterCondition;
    }

    /// <summary>
    /// Runs for the editor's Changed event and from UpdateFilter. It highlights the expanded
    /// condition in the preview and always enables addConditionButton, but enables
    /// deleteConditionButton and addInnerConditionButton only while a condition is expanded.
    /// </summary>
    private void OnSelectedConditionChanged(object sender, EventArgs e)
    {
      ScheduleFilterCondition tempFilterCondition = this.filterEditor.ExpandedFilter;
      this.filterPreview.HightlightCondition = tempFilterCondition;
      if (tempFilterCondition == null)
      {
        this.deleteConditionButton.Enabled = false;
		this.addConditionButton.Enabled = true;
        this.addInnerConditionButton.Enabled = false;
      }
      else
      {
        this.deleteConditionButton.Enabled = true;
        this.addInnerConditionButton.Enabled = true;
		this.addConditionButton.Enabled = true;
      }
    }

    /// <summary>
    /// With no root yet, the new condition becomes the root. Otherwise it is appended to the root
    /// itself, not to the expanded condition, and then becomes the expanded one.
    /// </summary>
    private void OnAddConditionButtonClick(object sender, EventArgs e)
    {
      if (this.filterEditor.SelectedItem == null)
      {
        this.filterEditor.SelectedItem = new ScheduleFilterCondition();
      }
      else
      {
        ScheduleFilterCondition filterToSave = this.filterEditor.SelectedItem;
        ScheduleFilterCondition conditionToAdd = new ScheduleFilterCondition();
        filterToSave.AddCondition(conditionToAdd);
        this.filterEditor.SelectedItem = filterToSave;
        this.filterEditor.ExpandedFilter = conditionToAdd;
      }
    }

    /// <summary>
    /// Appends a child to the expanded condition rather than to the root;
    /// OnSelectedConditionChanged enables this button only while ExpandedFilter is non-null.
    /// </summary>
    private void OnAddInnerConditionButtonClick(object sender, EventArgs e)
    {
      if (this.filterEditor.SelectedItem != null)
      {
        ScheduleFilterCondition filterToSave = this.filterEditor.ExpandedFilter;
        ScheduleFilterCondition conditionToAdd = new ScheduleFilterCondition();
        filterToSave.AddCondition(conditionToAdd);
        this.filterEditor.SelectedItem = this.filterEditor.SelectedItem;
        this.filterEditor.ExpandedFilter = conditionToAdd;
      }
    }

    private void OnDeleteConditionButtonClick(object sender, EventArgs e)
    {
      if (this.filterEditor.SelectedItem != null)
      {
        ScheduleFilterCondition filterToDelete = this.filterEditor.ExpandedFilter;
        // Deleting the root removes the whole filter; any other condition is removed from its
        // parent collection's owner.
        if (filterToDelete == this.filterEditor.SelectedItem)
        {
          this.filterEditor.SelectedItem = null;
        }
        else
        {
          filterToDelete.parentCollection.GetOwner().RemoveCondition(filterToDelete);
          this.filterEditor.SelectedItem = this.filterEditor.SelectedItem;
        }
      }
    }

    #endregion

    #region Events

    /// <summary>
    /// Subscription is lock-free. Each pass builds a new delegate from the value it read, and
    /// Interlocked.CompareExchange stores it only if the field still holds that value. If another
    /// thread changed the field in the meantime, the loop retries with the newer value, so a
    /// concurrent add is not lost.
    /// </summary>
    public event EventHandler FilterChanged
    {
      add
      {
        EventHandler handler1 = this.filterChanged;
        EventHandler handler2;
        do
        {
          handler2 = handler1;
          EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
          handler1 = Interlocked.CompareExchange(ref this.filterChanged, handler3, handler2);
        }
        while (handler1 != handler2);
      }
      // Uses the same compare-and-retry loop as add, but with Delegate.Remove.
      remove
      {
        EventHandler handler1 = this.filterChanged;
        EventHandler handler2;
        do
        {
          handler2 = handler1;
          EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
          handler1 = Interlocked.CompareExchange(ref this.filterChanged, handler3, handler2);
        }
        while (handler1 != handler2);
      }
    }

    #endregion
  }
}
