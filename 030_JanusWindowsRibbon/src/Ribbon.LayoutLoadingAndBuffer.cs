/*
 * Restores the ribbon's settings and contents from a layout reader, and keeps an off-screen buffer
 * of the control's drawing. LoadLayoutMono reads each scalar setting, using a fallback when an
 * entry is absent. It then fills the contextual tabs, tabs, control box menu, commands and
 * new-menu commands, restores the selected tab and recomputes layout. On the drawing side,
 * RecreateImage allocates a control-sized buffer against a Graphics kept in irGraphics,
 * InitInvalidateOptimized paints the control into that buffer once, and OnInvalidated clears the
 * painted flag so the next call paints again.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Imaging;
using Janus.Windows.Common;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Xml.Serialization;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Ribbon
{
    public partial class Ribbon
    {
        #region Events

        /// <summary>
        /// Each key is a separate new object, so the keys are told apart by reference identity
        /// alone.
        /// </summary>
        private static readonly object AfterInitializeEvent = new object();
        private static readonly object BeforeInitializeEvent = new object();
        private static readonly object BeginMoveToolBarEvent = new object();
        private static readonly object BeginShowOnMenuItemsEvent = new object();
        private static readonly object CommandClickEvent = new object();
        private static readonly object DemoEvent = new object();
        private static readonly object DemoEndedEvent = new object();
        private static readonly object EndShowOnMenuItemsEvent = new object();
        private static readonly object FormattingChangedEvent = new object();
        private static readonly object FormattingChangingEvent = new object();
        private static readonly object MoveToolBarEvent = new object();
        private static readonly object RightToLeftLayoutChangedEvent = new object();
        private static readonly object ToolTipFormattingEvent = new object();
        private static readonly object CustomizingEvent = new object();
        private static readonly object CustomizeEvent = new object();
        private static readonly object ResetCommandEvent = new object();
        private static readonly object ResetDefaultLayoutEvent = new object();
        private static readonly object SearchEvent = new object();
        private static readonly object SelectedTabChangedEvent = new object();

        #endregion

        #region Serialize

        /// <summary>
        /// Every scalar read passes a fallback that is used when the reader has no entry of that
        /// name, so a partial layout still sets every field. Collection loads and the final layout
        /// passes run only after the scalar settings are in place.
        /// </summary>
        internal void LoadLayoutMono(JanusLayoutReader reader)
        {
            gs = (bool)JanusLayoutReader.GetPropertyValue(reader, "RightToLeft", typeof(bool), true);

            // An absent KeyTips entry leaves hf as it was. Absent tab or command entries, by
            // contrast, empty their collections.
            PropertyValue pv = reader["KeyTips"];
            if (pv != null)
            {
                pv.DeserializeObject(this.hf);
            }

            iu = (int)JanusLayoutReader.GetPropertyValue(reader, "ControlBoxMenuWidth", typeof(int), 9000);

            ff = (Size)JanusLayoutReader.GetPropertyValue(reader, "ImageSizeOfficeMenuRecentDocuments", typeof(Size), new Size(32, 32));

            fg = (int)JanusLayoutReader.GetPropertyValue(reader, "ForcedCharWidth", typeof(int), 3);
            hk = (QuickAccessPosition)JanusLayoutReader.GetPropertyValue(reader, "QuickAccessPosition", typeof(QuickAccessPosition), QuickAccessPosition.AboveRibbon);
            hd = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowToolTips", typeof(bool), true);
            gd = (bool)JanusLayoutReader.GetPropertyValue(reader, "PersistVisibility", typeof(bool), false);
            ge = (bool)JanusLayoutReader.GetPropertyValue(reader, "AutoHideQuickAccessToolBar", typeof(bool), false);
            fq = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowCustomizationMenu", typeof(bool), true);
            fe = (Size)JanusLayoutReader.GetPropertyValue(reader, "SmallGroupImageSize", typeof(Size), new Size(16, 16));
            gb = (int)JanusLayoutReader.GetPropertyValue(reader, "ControlBoxReservedWidth", typeof(int), 210);
            fr = (int)JanusLayoutReader.GetPropertyValue(reader, "ControlBoxXButtonReservedWidth", typeof(int), 34);
            il = (string)JanusLayoutReader.GetPropertyValue(reader, "SearchWatermarkText", typeof(string), string.Empty);
            ik = (string)JanusLayoutReader.GetPropertyValue(reader, "SearchText", typeof(string), string.Empty);
            jg = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowOfficeMenuBottomToolbar", typeof(bool), true);
            ig = (Color)JanusLayoutReader.GetPropertyValue(reader, "RoundedRectangleColorFrom", typeof(Color), ft.DefaultStartMenuColor);
            ie = (Color)JanusLayoutReader.GetPropertyValue(reader, "RoundedRectangleColorTo", typeof(Color), ft.DefaultEndMenuColor);
            ij = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowCustomizeQuickAccessToolBarButton", typeof(bool), true);
            hm = (bool)JanusLayoutReader.GetPropertyValue(reader, "RibbonCollapsed", typeof(bool), false);
            id = (Size)JanusLayoutReader.GetPropertyValue(reader, "CollapsedRibbonFormSize", typeof(Size), Size.Empty);

            hw = (Office2007ColorScheme)JanusLayoutReader.GetPropertyValue(reader, "Office2007ColorScheme", typeof(Office2007ColorScheme), Office2007ColorScheme.Default);
            this.hx = (Color)JanusLayoutReader.GetPropertyValue(reader, "Office2007CustomColor", typeof(Color), Color.Empty);
            this.hs = (bool)(JanusLayoutReader.GetPropertyValue(reader, "ShowFormattingOptions", typeof(bool), true));

            this.ht = (bool)(JanusLayoutReader.GetPropertyValue(reader, "CaseSensitiveSearch", typeof(bool), true));

            this.im = (Font)(JanusLayoutReader.GetPropertyValue(reader, "SearchFont", typeof(Font), null));
            this.iv = (int)(JanusLayoutReader.GetPropertyValue(reader, "RenderMode", typeof(int), -1));

            this.ji = (int)(JanusLayoutReader.GetPropertyValue(reader, "CollapsedRibbonFormWidth", typeof(int), 48));

            this.iw = (bool)(JanusLayoutReader.GetPropertyValue(reader, "ShowToolBarInFullScreenMode", typeof(bool), true));

            // The fallback is null rather than a bool, so fh stays unset when the layout has no
            // entry, rather than being forced to false.
            object obj = JanusLayoutReader.GetPropertyValue(reader, "UseCollapsedOfficeMenu", typeof(bool), null);
            if (obj != null)
                fh = (bool)obj;
            else
                fh = null;

            // Tabs are loaded before the selected index is read below, because that index is
            // checked against the freshly loaded fb.
            LoadContextualTabs(reader);
            LoadTabs(reader);
            pv = reader["ControlBoxMenu"];
            if (pv != null)
            {
                pv.DeserializeObject(this.fa);
            }
            LoadCommands(reader);
            LoadOfficeMenuNewMenuCommands(reader);
            // The old selected tab is unchecked and dropped first, so a stale reference never
            // survives into the new tab set.
            if (fs != null)
                fs.SetChecked(false);
            fs = null;
            // The default of -1 and any index at or past fb.Count leave no tab selected. For
            // example, with 3 tabs a stored index of 3 fails the bound check and fs stays null.
            int selectedIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "SelectedTabIndex", typeof(int), -1);
            if (selectedIndex >= 0 && selectedIndex < fb.Count)
            {
                fs = fb[selectedIndex];
                fs.SetSelected(true);
            }

            // The layout passes run last, because they depend on the tabs, commands and settings
            // restored above.
            ComputeLayout();
            CalculateTabGroupsLayout();
            UpdateLayoutType();
        }

        /// <summary>
        /// A "Tabs" entry is deserialized into the existing fb collection. With no entry, the
        /// collection is emptied instead.
        /// </summary>
        private void LoadTabs(JanusLayoutReader reader)
        {
            PropertyValue pv = reader["Tabs"];
            if (pv != null)
            {
                pv.DeserializeObject(this.fb);
                return;
            }
            // The loop always takes index 0 and ends only once fb.Count reaches zero, so it
            // expects each Dispose call to shrink the collection.
            while (fb.Count > 0)
                fb[0].Dispose();
        }

        private void LoadOfficeMenuNewMenuCommands(JanusLayoutReader reader)
        {
            PropertyValue pv = reader["OfficeMenuNewMenuCommands"];
            if (pv != null)
            {
                pv.DeserializeObject(this.ez);
                return;
            }
            // Clearing on a missing entry keeps commands from an earlier layout out of the loaded
            // one.
            ez.Clear();
        }

        private void LoadCommands(JanusLayoutReader reader)
        {
            PropertyValue pv = reader["Commands"];
            if (pv != null)
            {
                pv.DeserializeObject(this.ey);
                return;
            }
            ey.Clear();
        }

        /// <summary>
        /// Contextual tabs are handled like tabs: deserialized when present, otherwise disposed one
        /// by one from index 0.
        /// </summary>
        private void LoadContextualTabs(JanusLayoutReader reader)
        {
            PropertyValue pv = reader["ContextualTabs"];
            if (pv != null)
            {
                pv.DeserializeObject(this.fc);
                return;
            }
            while (fc.Count > 0)
                fc[0].Dispose();
        }

        #endregion
        /// <summary>
        /// The explicit interface member forwards to the class's own OnDefaultSettingsChanged.
        /// </summary>
        void IVisualStyleManagerListener.OnDefaultSettingsChanged()
        {
            OnDefaultSettingsChanged();
        }

        #region InvalidateOptimized

        /// <summary>
        /// Holds the Graphics that the ir buffer was allocated against, so RecreateImage can
        /// dispose it together with the buffer.
        /// </summary>
        private Graphics irGraphics;

        /// <summary>
        /// Paints the control into the buffer at most once per invalidation. The flag it marks the
        /// buffer as current, and a null ir, for example before a handle exists or at zero size,
        /// makes this do nothing.
        /// </summary>
        private void InitInvalidateOptimized(Rectangle bounds)
        {
            if (it)
                return;
            if (ir == null)
                return;
            DrawControl(ir.Graphics, bounds);
            it = true;
        }

        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            // Marking the buffer stale here forces the next InitInvalidateOptimized call to
            // repaint it.
            it = false;
            base.OnInvalidated(e);
        }

        private void RecreateImage()
        {
            // The control's own double buffering is switched off, because drawing goes through the
            // ir buffer instead.
            DoubleBuffered = false;
            // CreateGraphics below needs a window handle, so without one the old buffer is kept
            // and nothing is reallocated.
            if (!IsHandleCreated)
                return;
            if (ir != null)
            {
                ir.Dispose();
                ir = null;
            }
            if (irGraphics != null)
            {
                irGraphics.Dispose();
                irGraphics = null;
            }
            Rectangle b = Bounds;
            // With an empty size, ir and irGraphics stay null after disposal, so no buffered
            // painting happens until a later call sees a real size.
            if (b.Width <= 0 || b.Height <= 0)
                return;
            // The limit is set one pixel larger than the control in each dimension so a
            // control-sized request fits within it, for example 800x120 bounds give 801x121.
            BufferedGraphicsManager.Current.MaximumBuffer = new System.Drawing.Size(Bounds.Width + 1, Bounds.Height + 1);
            // The buffer rectangle starts at the origin, so it covers the control's own surface
            // rather than its position within the parent.
            b.Location = new Point(0, 0);
            Graphics g = CreateGraphics();
            irGraphics = g;
            ir = BufferedGraphicsManager.Current.Allocate(g, b);
            // A new buffer holds no drawing yet, so it is marked unpainted for the next
            // InitInvalidateOptimized call.
            it = false;
        }
        #endregion
    }
}
