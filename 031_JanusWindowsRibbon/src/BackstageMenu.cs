/*
 * Models the ribbon's backstage menu as a special ribbon tab with a background color, a selected
 * backstage tab and a command list taken from its owning ribbon. Setting BackColor derives two
 * gradient colors through ComputeColors and asks the ribbon to repaint. Selecting a tab raises the
 * cancellable ChangingSelectedTab event, swaps the selected flags and then raises
 * SelectedTabChanged. Layout reading and writing, Reset and WasModified all use the same defaults:
 * the color (252, 161, 18) and the text "BackstageTab". As an ICommandContainer it limits which
 * command types it accepts and forwards command notifications to the owning ribbon when one is
 * set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using Janus.Windows.Common.Layouts;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a single tab for browsing information associated with the open object that contains an application-level command to manage the object.
    /// </summary>
    [TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
    [Designer("Janus.Windows.Ribbon.Design.BackstageMenuDesigner, Janus.Windows.Ribbon.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public class BackstageMenu : RibbonTab, ICommandContainer, IInvalidatable
    {
        #region Static

        // The ribbon the menu belongs to, given when it is made.
        private Ribbon ribbon;
        /// <summary>
        /// Static keys for the Events handler list. One key object per event is shared by all
        /// instances, while each instance keeps its own handlers.
        /// </summary>
        private static readonly object selectedTabChangedEvent = new object();
        private static readonly object changingSelectedTabEvent = new object();

        #endregion

        #region Fields

        /// <summary>
        /// Only set through BackColor, whose setter recomputes leftColor and rightColor. Those two
        /// are therefore valid once BackColor has been assigned, which InitializeFields does.
        /// </summary>
        private Color backColor;
        private CommandCollection commands;
        /// <summary>
        /// Null until the first selection. After that the SelectedTab setter never lets it become
        /// null again.
        /// </summary>
        private BackstageTab selectedTab;
        /// <summary>
        /// Gradient end colors derived from backColor by ComputeColors and read through LeftColor
        /// and RightColor.
        /// </summary>
        private Color leftColor, rightColor;
        /// <summary>
        /// Created lazily by AccessibilityObject and then reused.
        /// </summary>
        private AccessibleObject accessibilityObject;
        internal BackstagePopup layoutEngine;
        /// <summary>
        /// When true, Deserialize also loads or clears the command list. DeserializeTab ignores
        /// this flag.
        /// </summary>
        internal bool hideLastClicked = true;
        // The menu's tab in the tab row while it is shown there.
        internal BackstageMenuTabItem tabRowItem;

        #endregion

        #region Constructors

        /// <summary>
        /// Hide constructor.
        /// </summary>
        internal BackstageMenu(Ribbon ribbon)
        {
            // The ribbon is stored here and as the base tab's parent before InitializeFields runs.
            // InitializeFields assigns Text and BackColor through their setters, so ComputeColors
            // already runs during construction.
            this.ribbon = ribbon;
            this.realParent = ribbon;
            this.InitializeFields();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the collection of groups that are part of this backstage menu tab.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new RibbonGroupCollection Groups
        {
            get { return base.Groups; }
        }
        /// <summary>
        /// Gets or sets the background color of the tab.
        /// </summary>
        [Description("The background color of this backstage menu tab.")]
        public Color BackColor
        {
            get { return backColor; }
            set
            {
                // Only a real change recomputes the gradient and repaints. Assigning the same
                // color does nothing.
                if (backColor != value)
                {
                    backColor = value;
                    ComputeColors();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Represents the text displayed on the tab.
        /// </summary>
        [Localizable(true)]
        [Description("Represents the text displayed on the tab.")]
        public new string Text
        {
            get { return base.Text; }
            set
            {
                // Null is rejected, but an empty string is allowed.
                if (value == null)
                {
                    throw new ArgumentNullException("The value of the Text property cannot be Nothing.");
                }

                if (base.Text != value)
                {
                    base.Text = value;

                    // Raised only when the text actually differs.
                    OnChanged(false);

                }
            }
        }
        /// <summary>
        /// Determines if the Text property should be serialized.
        /// </summary>
        /// <returns>True if the property should be serialized, otherwise False.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeText()
        {
            // Case-sensitive comparison against the default text, so any other value, including a
            // change of case, is written out.
            return (string.Compare("BackstageTab", Text) != 0);
        }
        /// <summary>
        /// Resets the Text property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetText()
        {
            Text = "BackstageTab";
        }

        /// <summary>
        /// Determines if the BackColor property should be serialized.
        /// </summary>
        /// <returns>True if the property should be serialized, otherwise False.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // Only a color other than (252, 161, 18) needs saving. This keeps Serialize and
            // WasModified consistent with what Reset applies.
            return BackColor.Equals(Color.FromArgb(252, 161, 18)) == false;
        }
        /// <summary>
        /// Resets the BackColor property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor()
        {
            BackColor = Color.FromArgb(252, 161, 18);
        }

        /// <summary>
        /// Gets the left color used for the background paint.
        /// </summary>
        internal Color LeftColor
        {
            get { return leftColor; }
        }
        /// <summary>
        /// Gets the right color used for the background paint.
        /// </summary>
        internal Color RightColor
        {
            get { return rightColor; }
        }
        /// <summary>
        /// Gets the commands colleciton from ribbon that own this tab.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CommandCollection Commands
        {
            // When the menu belongs to a ribbon, the ribbon's backstageCommands list is used
            // instead of the local field, so the commands are the ribbon's own.
            get { return ribbon != null ? ribbon.backstageCommands : commands; }
        }
        /// <summary>
        /// The backstage tab selected
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [DefaultValue(null)]
        public BackstageTab SelectedTab
        {
            get { return this.selectedTab; }
            set
            {
                if (this.selectedTab != value)
                {
                    // Null is checked only when it would change the value, so assigning null while
                    // nothing is selected does nothing. Otherwise null throws before any event is
                    // raised.
                    if (value == null) { throw new ArgumentNullException(); }
                    // The changing event receives the proposed tab so handlers can inspect it and
                    // set Cancel.
                    CommandCancelEventArgs args = new CommandCancelEventArgs(value);
                    this.OnChangingSelectedTab(args);
                    // Cancel is honoured only when a tab is already selected, so the first
                    // selection goes through even if a handler cancels it. At this point value is
                    // never null.
                    if (args.Cancel && selectedTab != null && value != null) return;

                    // The old tab is cleared, the field is swapped and the new tab is flagged
                    // before the repaint and the changed event. Handlers therefore see a
                    // consistent state.
                    if (selectedTab != null)
                        selectedTab.SelectedCore = false;

                    CommandEventArgs e = new CommandEventArgs(value);

                    selectedTab = value;

                    if (selectedTab != null)
                        selectedTab.SelectedCore = true;

                    this.Invalidate();
                    this.OnSelectedTabChanged(e);
                }
            }
        }

        #endregion

        #region Accessibility

        ///<summary>
        ///Retrieves the AccessibleObject assigned to the object.
        ///</summary>
        ///<returns>
        ///An AccessibleObject for the object.
        ///</returns>
        internal AccessibleObject AccessibilityObject
        {
            get
            {
                if (this.accessibilityObject == null)
                {
                    this.accessibilityObject = new RibbonTabAccessibleObject(this);
                }
                return accessibilityObject;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the backstage menu.
        /// </summary>
        public void DropDown()
        {
            // Both DropDown and Hide delegate to the ribbon and do nothing when the menu has no
            // owner.
            if (this.Ribbon != null)
                this.Ribbon.ShowBackstage();
        }
        /// <summary>
        /// Hides the backstage menu.
        /// </summary>
        public void Hide()
        {
            if (this.Ribbon != null)
                this.Ribbon.HideBackstage();
        }
        /// <summary>
        /// Reads the tab settings and the background color without the commands.
        /// </summary>
        internal void DeserializeTab(JanusLayoutReader reader)
        {
            // A missing BackColor entry falls back to (252, 161, 18), so a layout without that
            // entry restores the default color.
            base.Deserialize(reader);
            BackColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "BackColor", typeof(Color), Color.FromArgb(252, 161, 18));
        }
        internal override void Deserialize(JanusLayoutReader reader)
        {
            base.Deserialize(reader);
            BackColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "BackColor", typeof(Color), Color.FromArgb(252, 161, 18));
            // Commands are loaded or cleared only when hideLastClicked is set.
            if (this.hideLastClicked)
            {
                PropertyValue propCommands = reader["Commands"];

                // When the layout has a Commands entry, its commands are read into the current
                // collection.
                if (propCommands != null)
                    propCommands.DeserializeObject(this.Commands);
                else
                {
                    // With no Commands entry, the existing commands are disposed. The index is
                    // stepped back after each Dispose so every pass looks at index 0 again, and
                    // the loop ends once Count reaches 0.
                    for (int i = 0; i < this.Commands.Count; i++)
                    {
                        this.Commands[i].Dispose();
                        i--;
                    }
                }
            }
        }
        internal override void Serialize(JanusLayoutWriter writer)
        {
            base.Serialize(writer);
            // Only a non-default color is written, matching the default that Deserialize falls
            // back to.
            if (this.ShouldSerializeBackColor())
                writer.AddValue("BackColor", backColor);

            // An empty command list writes nothing. On reading, that missing entry makes
            // Deserialize dispose any existing commands.
            if (this.Commands.Count > 0)
                writer.AddValue("Commands", this.Commands);
        }
        internal void Reset()
        {
            // Restores every setting that WasModified checks to the value WasModified treats as
            // unchanged. Keep the two methods in step when adding a property.
            this.BackColor = Color.FromArgb(252, 161, 18);
            this.AllowMerge = true;
            this.Enabled = true;
            this.ForegroundStyle.Reset();
            this.Icon = null;
            this.Image = null;
            this.ImageIndex = -1;
            this.ImageKey = null;
            this.Key = "";
            this.KeyTip = "";
            this.MergeType = CommandMergeType.MergeItems;
            this.MergeOrder = -1;
            this.Name = null;
            this.Tag = null;
            this.Text = "BackstageTab";
            this.Visible = true;
        }

        /// <summary>
        /// Returns true as soon as one property differs from what Reset applies, with the checks
        /// matching Reset one for one. Key and Name count as unchanged when null or empty.
        /// </summary>
        internal bool WasModified()
        {
            if (this.ShouldSerializeBackColor()) return true;
            if (this.AllowMerge != true) return true;
            if (this.Enabled != true) return true;
            if (this.ForegroundStyle.IsSet()) return true;
            if (this.Icon != null) return true;
            if (this.Image != null) return true;
            if (this.ImageIndex != -1) return true;
            if (this.ImageKey != null) return true;
            if (this.Key != null && this.Key.Length > 0) return true;
            if (this.KeyTip.Length > 0) return true;
            if (this.MergeType != CommandMergeType.MergeItems) return true;
            if (this.MergeOrder != -1) return true;
            if (this.Name != null && this.Name.Length > 0) return true;
            if (this.Tag != null) return true;
            if (this.Text != "BackstageTab") return true;
            if (this.Visible != true) return true;
            return false;
        }
        /// <summary>
        /// Serializes this object to string.
        /// </summary>
        override public string ToString()
        {
            // Wraps the menu in a root entry named JanusLayoutRoot and returns the writer's text.
            // ToString therefore yields a layout string, not a display name.
            PropertyValue writer = new PropertyValue("JanusLayoutRoot", this);
            JanusLayoutWriter layoutWriter = new JanusLayoutWriter(writer,true);
            return  layoutWriter.ToString();
        }
        internal override void InitializeFields()
        {
            // Base fields are set first, then the defaults. Assigning BackColor through the
            // property runs ComputeColors, which fills in leftColor and rightColor.
            base.InitializeFields();
            Text = "BackstageTab";
            BackColor = Color.FromArgb(252, 161, 18);
        }
        internal override void Invalidate()
        {
            // Invalidation is passed to the owning ribbon. With no ribbon, nothing is repainted.
            if (this.Ribbon != null)
                this.Ribbon.Invalidate();
        }

        private void ComputeColors()
        {
            // The brightness decides which formula the right color uses below.
            int value = RibbonUtilities.GetBrightness(backColor);

            double XD = 2.0, YD = 2.0, ZD = 2.0;


            // Each factor reduces to channel/255, so every channel is scaled by its own fraction.
            // For (252, 161, 18) this gives about (249, 101, 1), a darker tone.
            XD = 1.0f - (1.0f - backColor.R / 255.0f);
            YD = 1.0f - (1.0f - backColor.G / 255.0f);
            ZD = 1.0f - (1.0f - backColor.B / 255.0f);

            double X = Math.Min(backColor.R * XD, 255);
            double Y = Math.Min(backColor.G * YD, 255);
            double Z = Math.Min(backColor.B * ZD, 255);
            Color grayColor = Color.FromArgb((int)X, (int)Y, (int)Z);

            // leftColor mixes the back color with that darker tone using a 0.65 weight.
            leftColor = RibbonUtilities.BlendColors(this.BackColor, grayColor, 0.65f);

            // When brightness is above 120, each channel is multiplied by 1 plus its distance from
            // 255 as a fraction; (252, 161, 18) gives about (254, 220, 34). Otherwise every
            // channel is doubled.
            if (value > 120)
            {
                XD = 1.0f + (1.0f - backColor.R / 255.0f);
                YD = 1.0f + (1.0f - backColor.G / 255.0f);
                ZD = 1.0f + (1.0f - backColor.B / 255.0f);
            }
            else
            {
                XD = 2.0f;
                YD = 2.0f;
                ZD = 2.0f;
            }

            // Results are clamped to 255, so doubling 252 gives 255 and no channel exceeds the
            // range Color.FromArgb accepts.
            X = Math.Min(backColor.R * XD, 255);
            Y = Math.Min(backColor.G * YD, 255);
            Z = Math.Min(backColor.B * ZD, 255);

            rightColor = Color.FromArgb(255, (int)X, (int)Y, (int)Z);
        }

        #endregion

        #region ICommandContainer Members

        /// <summary>
        /// Only small buttons, large buttons and backstage tabs may be placed in the menu.
        /// </summary>
        bool ICommandContainer.CanBeParentTo(CommandType commandType)
        {
            if (commandType == CommandType.SmallButton || commandType == CommandType.LargeButton || commandType == CommandType.BackstageTab)return true;
            return false;
        }

        /// <summary>
        /// This and the notifications below are forwarded unchanged to the owning ribbon, and
        /// dropped when there is none.
        /// </summary>
        void ICommandContainer.CommandClicked(CommandEventArgs e)
        {
            if (ribbon != null)
                ((ICommandContainer)ribbon).CommandClicked(e);
        }

        void ICommandContainer.CommandAdded(CommandBase command)
        {
            if (ribbon != null)
                ((ICommandContainer)ribbon).CommandAdded(command);
        }

        void ICommandContainer.CommandRemoved(CommandBase command)
        {
            if (ribbon != null)
                ((ICommandContainer)ribbon).CommandRemoved(command);
        }

        bool ICommandContainer.CommandDropDownClosing(DropDownClosingEventArgs e)
        {
            // The ribbon is notified, but false is returned whatever it does.
            // CommandDropDownOpening does the same.
            if (ribbon != null)
                ((ICommandContainer)ribbon).CommandDropDownClosing(e);
            return false;
        }

        void ICommandContainer.CommandDropDownClosed(CommandEventArgs e)
        {
            if (ribbon != null)
                ((ICommandContainer)ribbon).CommandDropDownClosed(e);
        }

        bool ICommandContainer.CommandDropDownOpening(CommandCancelEventArgs e)
        {
            if (ribbon != null)
                ((ICommandContainer)ribbon).CommandDropDownOpening(e);
            return false;
        }

        void ICommandContainer.CommandDropDownOpened(CommandEventArgs e)
        {
            if (ribbon != null)
                ((ICommandContainer)ribbon).CommandDropDownOpened(e);
        }

        void ICommandContainer.CommandDisposed(CommandEventArgs e)
        {
            if (ribbon != null)
                ((ICommandContainer)ribbon).CommandDisposed(e);
        }

        void ICommandContainer.CommandCheckedChanged(CommandEventArgs e)
        {
            if (ribbon != null)
                ((ICommandContainer)ribbon).CommandCheckedChanged(e);
        }

        /// <summary>
        /// Removal and insertion act on Commands, so they reach the ribbon's backstage list when
        /// the menu has a ribbon.
        /// </summary>
        void ICommandContainer.RemoveCore(CommandBase command)
        {
            this.Commands.RemoveInternal(command);
        }

        void ICommandContainer.InsertCommand(int index, CommandBase command)
        {
            this.Commands.Insert(index, command);
        }

        CommandCollection ICommandContainer.Commands
        {
            get { return this.Commands; }
        }



        Ribbon ICommandContainer.Ribbon
        {
            get { return this.ribbon; }
        }

        RibbonContextMenu ICommandContainer.RibbonContextMenu
        {
            // The menu provides no context menu.
            get { return null; }
        }

        CommandType ICommandContainer.CommandType
        {
            get { return CommandType.BackstageMenu; }
        }

        CommandSizeStyle ICommandContainer.DefaultSizeStyle
        {
            get { return CommandSizeStyle.Small; }
        }

        /// <summary>
        /// Always reports enabled, independent of the tab's Enabled property.
        /// </summary>
        bool ICommandContainer.IsEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Commands in the menu are arranged vertically, and by default they use the small size.
        /// </summary>
        BoxStyle ICommandContainer.LayoutDirection
        {
            get { return BoxStyle.Vertical; }
        }
        AccessibleObject ICommandContainer.AccessibilityObject
        {
            get { return AccessibilityObject; }
        }

        
        #endregion

        #region Events

        /// <summary>
        /// Occurs when a tab is being selected by a user or by code.
        /// </summary>
        [Description("Event fired when the SelectedTab property has changed.")]
        public event CommandEventHandler SelectedTabChanged
        {
            add { this.Events.AddHandler(selectedTabChangedEvent, value); }
            remove { this.Events.RemoveHandler(selectedTabChangedEvent, value); }
        }

        /// <summary>
        /// Raises the SelectedTabChanged event.
        /// </summary>
        /// <param name="e">A CommandEventArgs object this contains event data.</param>
        protected virtual void OnSelectedTabChanged(CommandEventArgs e)
        {
            // The handler is looked up by its static key. With no subscribers, nothing is raised.
            CommandEventHandler changedHandler = (CommandEventHandler)this.Events[selectedTabChangedEvent];

            if (changedHandler != null)
            {
                changedHandler(this, e);
            }
        }

        /// <summary>
        /// Occurs when a methods such as Tabs.Select() is invoked or when user clicks on a tab it event is raised before the selected tab is changed.
        /// </summary>
		[Description("Event fired when a new BackstageTab is about to be selected")]
        public event CommandCancelEventHandler ChangingSelectedTab
        {
            add { this.Events.AddHandler(changingSelectedTabEvent, value); }
            remove { this.Events.RemoveHandler(changingSelectedTabEvent, value); }
        }

        /// <summary>
        /// Raises the ChangingSelectedTab event.
        /// </summary>
        /// <param name="e">A CommandCancelEventArgs object this contains event data.</param>
        protected virtual void OnChangingSelectedTab(CommandCancelEventArgs e)
        {
            // Handlers run before the selection changes and can set Cancel, which the SelectedTab
            // setter reads afterwards.
            CommandCancelEventHandler changingHandler = (CommandCancelEventHandler)this.Events[changingSelectedTabEvent];

            if (changingHandler != null)
            {
                changingHandler(this, e);
            }
        }
        #endregion
    }
}
