/*
 * Runs a three-page design-time wizard that either builds a new dock panel or, in one mode,
 * returns an existing one. The constructor fixes the page order, and PageIndex swaps which page is
 * visible. Moving to page 1 rebuilds a live preview through IsGroupPanel and InitLayoutExample.
 * ShowDialog sets up the preview manager before the form loads, and the Load handler then fills
 * the combo boxes from the real manager. When the form closes with OK, CreatePanelBase turns the
 * previewed _newPanel into the returned panel and places it according to the choices on page 3.
 */
using System;

using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using Janus.Windows.EditControls;

using Janus.Windows.UI.Dock;

namespace Janus.Windows.UI.Design
{
	public partial class AddPanelWizard : System.Windows.Forms.Form
	{
		/// <summary>
		/// Number of pages the user can step through; set to 3 here and reduced to 2 by the
		/// two-argument ShowDialog, which moves the last page earlier.
		/// </summary>
		private int _pageCount;
		/// <summary>
		/// The panel shown in the preview; after OK the same instance is named, placed and
		/// returned.
		/// </summary>
		private UIPanelBase _newPanel;
		/// <summary>
		/// Manager used only for the preview, hosted in uiPanelManager1; drag and drop are switched
		/// off.
		/// </summary>
		private UIPanelManager _preview;
		/// <summary>
		/// The manager being designed; it is the source for names, lists and the returned panel's
		/// container.
		/// </summary>
		private UIPanelManager _panelManager;
		private bool _isGroupPanel = false;
		private bool _displayOptionAddDynamicPanel = true;

		public AddPanelWizard()
		{
			InitializeComponent();
			
			// Page order matters: PageIndex indexes this array directly and page 0 starts visible
			// because the designer leaves pnlPage1 shown.
			_CurrentPageIndex = 0;
            pages = new Control[3];
            pages[0] = pnlPage1;
            pages[1] = pnlPage2;
            pages[2] = pnlPage3;
            _pageCount = 3;
		}

		private bool IsGroupPanel
		{
			get { return _isGroupPanel; }
			set
			{
				// Rebuilds the preview only when the value changes, so repeated page switches with
				// the same choice keep the user's preview.
				if (_isGroupPanel != value)
				{
					_isGroupPanel = value;
					InitLayoutExample();
				}
			}
		}

		private void InitLayoutExample()
		{
			// Requires _preview, so this runs only after ShowDialog has created it.
			_preview.Panels.Clear();
			if (!_isGroupPanel)
			{
				_newPanel = new UIPanel();
			}
			else
			{
				// The group uses the style picked on page 1 and gets two sample inner panels so
				// the preview shows a group layout.
				UIPanelGroup panelGroup = new UIPanelGroup((PanelGroupStyle)cboComboStyle.SelectedItem.Value);
				panelGroup.StaticGroup = true;
				panelGroup.Panels.Add(new UIPanel("Inner panel"));
				panelGroup.Panels.Add(new UIPanel("Inner panel"));
				_newPanel = panelGroup;
			}
			_newPanel.Text = txtName1.Text;
			_preview.Panels.Add(_newPanel);
			pnlPanel2.a(_newPanel);
		}

		/// <summary>
		/// Returns the configured panel when the form closes with OK, and null on any other result
		/// or when CreatePanelBase fails.
		/// </summary>
		internal UIPanelBase ShowDialog(UIPanelManager panelManager)
		{
			_panelManager = panelManager;

			_preview = new UIPanelManager();
			_preview.ImageList = _panelManager.ImageList;
			// Loading the real layout and then clearing Panels gives the preview the manager's
			// settings with none of its panels.
			_preview.LoadLayout(_panelManager.GetLayout());
			_preview.AllowPanelDrag = false;
			_preview.AllowPanelDrop = false;
			_preview.Panels.Clear();
			
			_preview.ContainerControl = uiPanelManager1;
			
			InitLayoutExample();
			if (ShowDialog() == DialogResult.OK)
				return CreatePanelBase();
			else
				return null;
		}

        /// <summary>
        /// Shows the Add Dynamic Panel dialog
        /// </summary>
        /// <param name="panelManager">The panel manager</param>
        /// <param name="displayOptionAddDynamicPanel">When false, the option to pick another existing dynamic panel is displayed.</param>
        internal UIPanelBase ShowDialog(UIPanelManager panelManager, bool displayOptionAddDynamicPanel)
        {
            _panelManager = panelManager;

            _preview = new UIPanelManager();
            _preview.ImageList = _panelManager.ImageList;
            _preview.LoadLayout(_panelManager.GetLayout());
            _preview.AllowPanelDrag = false;
            _preview.AllowPanelDrop = false;
            _preview.Panels.Clear();
            _displayOptionAddDynamicPanel = displayOptionAddDynamicPanel;

            // Hiding the extra option uses two pages, so the page-1 step becomes the last one and
            // disables the advance button there.
            if (displayOptionAddDynamicPanel == false)
            {
                _pageCount = 2;
                optAnotherDynamicPanel.Visible = true;
                cboDynamicPanel.Visible = true;
                PictureBox5.Visible = true;

                FillUIPanelManagerList();
            }
            _preview.ContainerControl = uiPanelManager1;

            InitLayoutExample();
            if (ShowDialog() == DialogResult.OK)
            {
                UIPanelBase panel = CreatePanelBase();
                return panel;
            }
            else
                return null;
        }

		/// <summary>
		/// Returns false when the site's name service rejects the name or when any panel from E
		/// already has it, compared case-insensitively; exceptions from the name service are
		/// ignored and the uniqueness check still runs.
		/// </summary>
		bool SaveNewPanelInfo(UIPanelManager UIPanelManager1, string name)
		{
			System.ComponentModel.Design.Serialization.INameCreationService serv = (INameCreationService)UIPanelManager1.Site.GetService(typeof(INameCreationService));
			if (serv !=null)
			{
				try
				{
					if (!serv.IsValidName(name))
						return false;
				}catch{}

			}
			foreach(UIPanelBase tempPanel in UIPanelManager1.E())
			{
				if (String.Compare(tempPanel.Name, name, true) == 0)
					return false;
			}
    		return true;
            
		}

        /// <summary>
        /// The first branch returns an existing panel unchanged; every other path configures
        /// _newPanel and returns it.
        /// </summary>
        private UIPanelBase CreatePanelBase()
        {
            try
            {
                if (optAnotherDynamicPanel.Checked)
                    //return value of selected dynamic item
                    return (UIPanelBase)cboDynamicPanel.SelectedItem.Value;

                // The two sample inner panels were only for the preview, so a new group is
                // returned empty.
                if (_newPanel is UIPanelGroup)
                    ((UIPanelGroup)_newPanel).Panels.Clear();


                UIPanelBase panel = _newPanel;
                panel.Name = txtName2.Text;
                // Only in this mode is the panel registered in the design container and added to
                // the manager; the other mode leaves that to the caller.
                if (_displayOptionAddDynamicPanel == true)
                {
                    _panelManager.Container.Add(panel, panel.Name);

                    if (panel is UIPanel)
                        panel.Container.Add(((UIPanel)panel).InnerContainer, panel.Name + "_Container");
                }

                if (optNewPanel.Checked)
                {
                    panel.DockState = (PanelDockState)cboDockState.SelectedItem.Value;
                    panel.DockStyle = (PanelDockStyle)cboDockStyle.SelectedItem.Value;
                    if (_displayOptionAddDynamicPanel == true)
                        _panelManager.Panels.Add(panel);
                }
                else if (optAddToExistingPanel.Checked)
                {
                    UIPanelGroup panelGroup = (UIPanelGroup)cboInnerPanels.SelectedItem.Value;
                    panelGroup.Panels.Add(panel);
                }
                else
                {
                    // Wraps the chosen panel and the new one in a new group created by
                    // CreateGroup, using the style from cboGroupsInPanel.
                    UIPanelBase panelBase = (UIPanelBase)cboGroupsPanels.SelectedItem.Value;
                    PanelGroupStyle style = (PanelGroupStyle)cboGroupsInPanel.SelectedValue;
                    UIPanelGroup panelGroup = panelBase.CreateGroup(style, panel);
                    if (chkStaticGroup.Checked)
                        panelGroup.StaticGroup = true;
                }

                panel.AutoHide = false;
                return panel;
            }
            catch (Exception ex)
            {
                // Any failure is shown as a message and makes the dialog result null.
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

		/// <summary>
		/// Combos are filled before optNewPanel is checked, because its CheckedChanged handler
		/// enables the dock combos.
		/// </summary>
		private void AddPanelWizard_Load(object sender, System.EventArgs e)
		{
			InitComboBox(typeof(PanelDockState), cboDockState, PanelDockState.Docked);
			InitComboBox(typeof(PanelDockStyle), cboDockStyle, PanelDockStyle.Left);
			InitComboBox(typeof(PanelGroupStyle), cboGroupsInPanel, PanelGroupStyle.HorizontalTiles);
			InitComboBox(typeof(PanelGroupStyle), cboComboStyle, PanelGroupStyle.HorizontalTiles);
			
			FillGroupStuff();

			FillInnerGroupStuff();

			optNewPanel.Checked = true;
			
			// Must follow the list setup because it queries _panelManager for free names.
			gen_name();

			btnBack.Enabled = false;
		}

		private void FillInnerGroupStuff()
		{
			FillUIPanelCollection(cboGroupsPanels, _panelManager.Panels, 0);
			if (cboGroupsPanels.Items.Count == 0)
				optExistingInnerPanel.Enabled = false;
		}

        private void FillUIPanelManagerList()
        {
            FillUIPanelCollection(cboDynamicPanel, _panelManager.Panels, 0);
            if (cboDynamicPanel.Items.Count == 0)
                optAnotherDynamicPanel.Enabled = false;
        }

        /// <summary>
        /// Adds one indented item per panel, recursing into groups at one level deeper. A top-level
        /// group named G1 with HorizontalTiles, Docked, Left gives
        /// "G1-HorizontalTiles-Docked-Left]". A docked top-level panel P1 with text Props on the
        /// Right gives "P1-[Props]-Docked-Right]". Nested items omit the dock parts.
        /// </summary>
        private void FillUIPanelCollection(UIComboBox CMBBox, UIPanelCollection Pcoll, int IndentLevel)
        {

            foreach (UIPanelBase xPanelBase in Pcoll)
            {
                if (xPanelBase is UIPanelGroup)
                {
                    UIPanelGroup panelGroup = (UIPanelGroup)xPanelBase;
                    string cString = xPanelBase.Name + "-" + panelGroup.GroupStyle;
                    if (IndentLevel == 0)
                    {
                        cString += "-" + panelGroup.DockState;
                        if (panelGroup.DockState == PanelDockState.Docked)
                            cString += "-" + panelGroup.DockStyle;
                    }
                    cString = cString + "]";

                    UIComboBoxItem cbItem = new UIComboBoxItem(panelGroup, 0);
                    cbItem.Text = cString;
                    cbItem.IndentLevel = IndentLevel;
                    CMBBox.Items.Add(cbItem);

                    FillUIPanelCollection(CMBBox, panelGroup.Panels, IndentLevel + 1);
                }
                else
                {
                    string cString = xPanelBase.Name + "-[" + xPanelBase.Text + "]";
                    if (IndentLevel == 0)
                    {
                        cString += "-" + xPanelBase.DockState;
                        if (xPanelBase.DockState == PanelDockState.Docked)
                            cString += "-" + xPanelBase.DockStyle;
                    }
                    cString = cString + "]";

                    UIComboBoxItem cbItem = new UIComboBoxItem(xPanelBase, 0);
                    cbItem.Text = cString;
                    cbItem.IndentLevel = IndentLevel;
                    CMBBox.Items.Add(cbItem);
                }
            }
        }

		private void FillGroupStuff()
		{
			AddGroupStuffNode(_panelManager.Panels, 0);
			if (cboInnerPanels.Items.Count == 0)
				optAddToExistingPanel.Enabled = false;
		}

		/// <summary>
		/// Lists only groups, including nested groups at deeper indent levels; plain panels inside
		/// them are skipped.
		/// </summary>
		private void AddGroupStuffNode(UIPanelCollection panels, int IndentLevel)
		{
			foreach (UIPanelBase panel in panels)
			{
				if (panel is UIPanelGroup)
				{
					UIPanelGroup panelgroup = (UIPanelGroup)panel;
					string text = panel.Name + "-" + panelgroup.GroupStyle;
					if (IndentLevel == 0)
					{
						text += "-" + panelgroup.DockState;
						if (panelgroup.DockState == PanelDockState.Docked)
							text += "-" + panelgroup.DockStyle;
					}

					text += "]";
					UIComboBoxItem cbItem = new UIComboBoxItem(panelgroup, 0);
					cbItem.IndentLevel = IndentLevel;
					cbItem.Text = text;
					cboInnerPanels.Items.Add(cbItem);

					AddGroupStuffNode(panelgroup.Panels, IndentLevel + 1);
				}
			}
		}

        /// <summary>
        /// Fills the combo from every value of the enum type and selects val as the default.
        /// </summary>
        private void InitComboBox(Type enumType, UIComboBox cboBox, object val)
		{
			Array enumVals =  Enum.GetValues(enumType);
			foreach (object enumVal in enumVals)
			{
				UIComboBoxItem item = new UIComboBoxItem(enumVal.ToString(), enumVal);
				cboBox.Items.Add(enumVal);

			}

			cboBox.SelectedValue = val;		
		}

		/// <summary>
		/// WinForms sets the form's DialogResult from the button before this handler runs, so
		/// setting None here keeps the dialog open after a failed check.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
            DialogResult dialogResult = DialogResult.OK;
			if (optAnotherDynamicPanel.Checked)
			{
				if (cboDynamicPanel.SelectedItem == null)
				{
					MessageBox.Show("You need to select a dynamic panel from the list");
					BasicHelpers.SetFocusOnControl(cboDynamicPanel);
                    dialogResult = DialogResult.None;
				}
			}
			else
			{
				//validate that the name is unique.
				if (_CurrentPageIndex==0)
				{
					PageIndex = 1;
				}
				if (!SaveNewPanelInfo(_panelManager, txtName2.Text))
				{
					MessageBox.Show("The name '"+txtName2.Text+"' is already used \r\nTry a different name");
					BasicHelpers.SetFocusOnControl(txtName2);
                    dialogResult = DialogResult.None;
				}
				//verify other data
				if (optAddToExistingPanel.Checked)
				{
					if (cboInnerPanels.SelectedItem==null)
					{
						MessageBox.Show("You need to select a panel from the list");
						BasicHelpers.SetFocusOnControl(cboInnerPanels);
                        dialogResult = DialogResult.None;
					}
				}
				else if (optExistingInnerPanel.Checked)
				{
					if (cboGroupsPanels.SelectedItem==null)
					{
						MessageBox.Show("You need to select a group from the list");
						cboGroupsPanels.Focus();
                        dialogResult = DialogResult.None;
					}
				}
			}
			this.DialogResult = dialogResult;
		}

		/// <summary>
		/// Advances one page; on the last page PageIndex disables this button.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			PageIndex = PageIndex + 1;
		}

		private int PageIndex
		{
			get { return _CurrentPageIndex; }
			// Hides the old page, shows the new one, and then lets OnPageChanged update the
			// preview and the Back button.
			set
			{
				if (_CurrentPageIndex != value)
				{
					if (!ValidatePage())
						return;
					pages[_CurrentPageIndex].Visible = false;
					_CurrentPageIndex = value;
					pages[_CurrentPageIndex].Visible = true;
					if (_CurrentPageIndex == _pageCount - 1)
						btnCancel.Enabled = false;
					else
						btnCancel.Enabled = true;
					OnPageChanged();
				}
			}
		}

		/// <summary>
		/// Returns true for every page, so PageIndex never refuses a change.
		/// </summary>
		private bool ValidatePage()
		{
			return true;
		}

		private void OnPageChanged()
		{
			switch (_CurrentPageIndex)
			{
				case 0:
					IsGroupPanel = false;
					break;
				case 1:
					// Checking optPanel on page 0 makes the preview a group with two inner panels;
					// any other choice gives a plain panel.
					IsGroupPanel = optPanel.Checked;
					break;
			}
			btnBack.Enabled = _CurrentPageIndex != 0;
		}

		/// <summary>
		/// Tries UIPanel0, UIPanel1 and so on, stopping at the first free name; if UIPanel0 and
		/// UIPanel1 exist, i ends at 2 and both text boxes get UIPanel2.
		/// </summary>
		private void gen_name()
		{
			int i = 0;
			string name= "UIPanel";

			while (!SaveNewPanelInfo(_panelManager, (name+i)))	i++;
			txtName2.Text = name+i;
			txtName1.Text = "UIPanel"+i;
			
			
		}

		private void txtName1_TextChanged(object sender, System.EventArgs e)
		{
			// The handler can fire before ShowDialog builds the preview, for example from
			// gen_name, so null is skipped.
			if (_newPanel != null)
				_newPanel.Text = txtName1.Text;
		}

		private void optNewPanel_CheckedChanged(object sender, System.EventArgs e)
		{
			cboDockState.Enabled = optNewPanel.Checked;
			cboDockStyle.Enabled = optNewPanel.Checked;
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			PageIndex = PageIndex - 1;

		}
		
		private void optAddToExistingPanel_CheckedChanged(object sender, System.EventArgs e)
		{
			cboInnerPanels.Enabled = optAddToExistingPanel.Checked;	
		}

		private void optExistingInnerPanel_CheckedChanged(object sender, System.EventArgs e)
		{
			cboGroupsPanels.Enabled = optExistingInnerPanel.Checked;
            cboGroupsInPanel.Enabled = optExistingInnerPanel.Checked;
            grbGroups.Enabled = optExistingInnerPanel.Checked;
        }

		private void optPanel_CheckedChanged(object sender, System.EventArgs e)
		{
			cboComboStyle.Enabled = optPanel.Checked;
		}

		private void cboDockState_SelectedItemChanged(object sender, System.EventArgs e)
		{
            //Remove docksyle if is floating to avoid mistakes
			object selected = cboDockState.SelectedItem.Value;
			if (selected != null)
			{
				// A floating panel has no dock side, so the style combo and its label are hidden.
				if ((PanelDockState)selected == PanelDockState.Floating)
				{
					cboDockStyle.Visible = false;
					Label4.Visible = false;
				}
				else
				{
					cboDockStyle.Visible = true;
					Label4.Visible = true;
				}
			}
		}

		private void cboDockStyle_SelectedItemChanged(object sender, System.EventArgs e)
		{
            //verify that there are no existing docks.
			object selected = cboDockStyle.SelectedItem.Value;
			if (selected!=null)
			{
				PanelDockStyle style = (PanelDockStyle)selected;
				// Only one top-level docked Fill panel is allowed; a clash shows a warning and
				// resets the style to Left.
				if (style == PanelDockStyle.Fill)
				{
					foreach (UIPanelBase xPanel in _panelManager.Panels)
					{
						if (xPanel.DockState == PanelDockState.Docked && xPanel.DockStyle == PanelDockStyle.Fill)
						{
							MessageBox.Show("There is already a panel docked to fill, please use different options");
							cboDockStyle.SelectedValue = PanelDockStyle.Left;
						}
					}
				}
			}
		}

		
		/// <summary>
		/// Closing comes from this button's Cancel DialogResult, so ShowDialog returns null without
		/// creating a panel.
		/// </summary>
		private void btnFinish_Click(object sender, System.EventArgs e)
		{

		}

		private void cboDynamicPanel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void optAnotherDynamicPanel_CheckedChanged(object sender, System.EventArgs e)
		{
			if (optAnotherDynamicPanel.Checked)
			{
				cboDynamicPanel.Enabled = true;
				// Choosing an existing panel needs no later pages, so advancing is blocked and the
				// dialog can be finished straight away.
				btnCancel.Enabled = false;
			}
			else
			{
				cboDynamicPanel.Enabled = false;
				// When unchecked, advancing is allowed again unless the current page is already
				// the last one.
				btnCancel.Enabled = _CurrentPageIndex != _pageCount - 1;
			}
		}




	}
}
