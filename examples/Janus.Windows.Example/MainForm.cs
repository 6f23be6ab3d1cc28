using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Example
{
    /// <summary>
    /// The example window: the samples on the left (a FlowLayoutPanel), a PropertyGrid on the right showing the
    /// component chosen in the list above it. A control library adds its sample in MainForm.&lt;Control&gt;.cs with
    /// AddSample, called from the constructor.
    /// </summary>
    public partial class MainForm : Form
    {
        private IContainer components;
        private VisualStyleManager visualStyleManager1;
        private JanusSuperTip janusSuperTip1;
        private FlowLayoutPanel samplesPanel;
        private ComboBox componentList;
        private PropertyGrid propertyGrid1;
        private Button superTipButton;

        public MainForm()
        {
            InitializeComponent();
            // One line per control library: AddXxxSample();
            AddCalendarComboSample();
            AddButtonBarSample();
            AddExplorerBarSample();
            AddTimeLineSample();
            AddScheduleSample();
            AddCommandBarsSample();
            AddDockingSample();
            AddMdiTabsSample();
            AddTabStatusBarSample();
            AddEditControlsSample();
            AddGridEXSample();
            AddGridEXEditorsSample();
            AddRibbonSample();
        }

        private void InitializeComponent()
        {
            components = new Container();
            visualStyleManager1 = new VisualStyleManager(components);
            janusSuperTip1 = new JanusSuperTip(components);
            samplesPanel = new FlowLayoutPanel();
            componentList = new ComboBox();
            propertyGrid1 = new PropertyGrid();
            superTipButton = new Button();

            JanusColorScheme scheme = new JanusColorScheme("Office2007Blue");
            scheme.VisualStyle = VisualStyle.Office2007;
            scheme.OfficeColorScheme = OfficeColorScheme.Blue;
            visualStyleManager1.ColorSchemes.Add(scheme);
            visualStyleManager1.DefaultColorScheme = scheme.Name;

            samplesPanel.Dock = DockStyle.Fill;
            samplesPanel.Padding = new Padding(8);
            samplesPanel.AutoScroll = true;

            componentList.Dock = DockStyle.Top;
            componentList.DropDownStyle = ComboBoxStyle.DropDownList;
            componentList.SelectedIndexChanged += new EventHandler(componentList_SelectedIndexChanged);

            propertyGrid1.Dock = DockStyle.Fill;

            Panel rightPanel = new Panel();
            rightPanel.Dock = DockStyle.Right;
            rightPanel.Width = 320;
            rightPanel.Controls.Add(propertyGrid1);
            rightPanel.Controls.Add(componentList);

            superTipButton.Name = "superTipButton";
            superTipButton.Text = "SuperTip";
            superTipButton.Size = new Size(120, 32);
            SuperTipSettings tip = new SuperTipSettings();
            tip.HeaderText = "SuperTip";
            tip.Text = "A rich tooltip with a header, text and a footer.";
            tip.FooterText = "Press F1 for more help.";
            janusSuperTip1.SetSuperTip(superTipButton, tip);

            ClientSize = new Size(900, 600);
            Text = "Janus Windows Forms example";
            Controls.Add(samplesPanel);
            Controls.Add(rightPanel);

            AddComponent("visualStyleManager1", visualStyleManager1);
            AddComponent("janusSuperTip1", janusSuperTip1);
            AddSample(superTipButton);
            componentList.SelectedIndex = 0;
        }

        /// <summary>
        /// Adds a sample control to the window and to the list of components the PropertyGrid can show.
        /// </summary>
        internal void AddSample(Control control)
        {
            samplesPanel.Controls.Add(control);
            ComponentItem item = AddComponent(control.Name, control);
            control.Enter += delegate { componentList.SelectedItem = item; };
            visualStyleManager1.AddControl(control, false);
        }

        private ComponentItem AddComponent(string name, object component)
        {
            ComponentItem item = new ComponentItem(name, component);
            componentList.Items.Add(item);
            return item;
        }

        private void componentList_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComponentItem item = componentList.SelectedItem as ComponentItem;
            propertyGrid1.SelectedObject = item != null ? item.Component : null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private class ComponentItem
        {
            internal readonly string Name;
            internal readonly object Component;

            internal ComponentItem(string name, object component)
            {
                Name = name;
                Component = component;
            }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
