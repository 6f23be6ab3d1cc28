using Janus.Windows.Ribbon.Design;
using System.ComponentModel;
using Janus.Windows.Ribbon;
using System.Resources;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a <see cref="CommandBase">Command</see> that can be used within a status bar <see cref="StatusBarPanel"/>
    /// </summary>
    public class StatusBarPanel : ButtonCommand
    {
        internal override void InitializeFields()
        {
            base.InitializeFields();
            panelBehavior = PanelBehavior.Button;
            width = 100;
            textAlignment = HorizontalAlignment.Left;
            imageAlignment = HorizontalAlignment.Left;
        }

        private StatusBarPanelAutoSize autoSize = StatusBarPanelAutoSize.None;
        internal int width = 100;
        private HorizontalAlignment textAlignment;
        private HorizontalAlignment imageAlignment;
        private PanelBehavior panelBehavior;

        internal override CommandType CommandType
        {
            get { return CommandType.StatusBarPanel; }
        }


        [DefaultValue(PanelBehavior.Button)]
        [Description("Specifies the appearance and behavior of the StatusBarPanel")]
        public PanelBehavior PanelBehavior
        {
            get { return panelBehavior; }
            set
            {
                if (panelBehavior != value)
                {
                    panelBehavior = value;
                    RefreshParent("PanelBehavior");
                }
            }
        }

        /// <summary>
        /// Indicates whether the status bar panel is autosized.
        /// </summary>
        /// <remarks>
        /// If this property is set to <see cref="F:StatusBarPanelAutoSize.None"/>,
        /// the width of the status bar panel is not adjusted automatically.
        /// If you set this property to <see cref="F:StatusBarPanelAutoSize.None"/>, then the Width property
        /// is used to determine the size of the status bar panel when created at run time.
        /// If you set the property to <see cref="F:StatusBarPanelAutoSize.Spring"/>,
        /// any leftover space in the status bar is distributed to the panels with
        /// this setting.
        /// </remarks>
        [Localizable(false)]
        [Description("Indicates whether the status bar panel is autosized.")]
        [DefaultValue(StatusBarPanelAutoSize.None)]
        public StatusBarPanelAutoSize AutoSize
        {
            get { return autoSize; }
            set
            {
                if (autoSize != value)
                {
                    autoSize = value;
                    RefreshParent("AutoSize");
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the status bar panel in pixels.
        /// </summary>
        /// <remarks>
        /// To set the Width of a StatusBarPanel,
        /// the AutoSize property must be set to one of the StatusBarPanelAutoSize enumeration values.
        /// </remarks>
        [DefaultValue(100)]
        [Description("Represents the width of the status bar panel whithin the UIStatusBar control.")]
        [Localizable(true)]
        public int Width
        {
            get { return width; }
            set
            {
                if (width != value)
                {
                    width = value;
                    RefreshParent("Width");
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the text content within the <see cref="StatusBarPanel"/>.
        /// </summary>
        [Description("Determines the horizontal alignment of the text.")]
        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment TextAlignment
        {
            get { return textAlignment; }
            set
            {
                if (textAlignment != value)
                {
                    textAlignment = value;
                    RefreshParent("TextAlignment");
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the image content within the <see cref="StatusBarPanel"/>.
        /// </summary>
        [DefaultValue(HorizontalAlignment.Left)]
        [Description("Determines the horizontal alignment of the image.")]
        public HorizontalAlignment ImageAlignment
        {
            get { return imageAlignment; }
            set
            {
                if (imageAlignment != value)
                {
                    imageAlignment = value;
                    RefreshParent("ImageAlignment");
                }
            }
        }
    }
}
