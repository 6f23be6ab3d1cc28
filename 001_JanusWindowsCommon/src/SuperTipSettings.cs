using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Represents settings used for a superTooltip.
    /// </summary>
    [TypeConverter("Janus.Windows.Common.Design.SuperTipSettingsConverter, Janus.Windows.Common")]
    [Editor("Janus.Windows.Common.Design.SuperTipSettingsEditor, Janus.Windows.Common", typeof(System.Drawing.Design.UITypeEditor))]
    public class SuperTipSettings : IJanusXmlLayoutsSupport
    {
        private IImageListProvider imageListProvider;

        private ToolTipStyle toolTipStyle = ToolTipStyle.Office2007;
        private string text = "";
        private string headerText = "";
        private string footerText = "";
        private bool wordWrap;

        // Content
        private Image image = null;
        private int imageIndex = -1;
        private string imageKey = "";

        // Header
        private Image headerImage = null;
        private int headerImageIndex = -1;
        private string headerImageKey = "";

        // Footer
        private Image footerImage = null;
        private int footerImageIndex = -1;
        private string footerImageKey = "";

        public SuperTipSettings()
        {
            this.text = "";
            this.headerText = "";
            this.footerText = "";
        }

        /// <summary>
        /// Gets or sets the text to display as tool tip for a control.
        /// </summary>
        [DefaultValue(""), Description("The text to display as tool tip for a control."), Localizable(true)]
        public string Text
        {
            get { return this.text; }
            set { this.text = value == null ? "" : value; }
        }

        public IImageListProvider ImageListProvider
        {
            get { return imageListProvider; }
            set
            {
                imageListProvider = value;
            }
        }

        /// <summary>
        /// Determines whether the text in a tooltip should be wrapped or treated as a single line.
        /// </summary>
        [DefaultValue(false)]
        [Description("Determines whether the Text in a tooltip should be wrapped or treated as a single line.")]
        public bool WordWrap
        {
            get { return wordWrap; }
            set { wordWrap = value; }
        }

        /// <summary>
        /// Gets or sets the text displayed as the header in a tool tip.
        /// </summary>
        [DefaultValue(""), Description("The text displayed as the header in a tool tip."), Localizable(true)]
        public string HeaderText
        {
            get { return this.headerText; }
            set { this.headerText = value == null ? "" : value; }
        }
        /// <summary>
        /// Gets or sets the text displayed as the footer in a tool tip.
        /// </summary>
        [DefaultValue(""), Description("The text displayed as the footer in a tool tip."), Localizable(true)]
        public string FooterText
        {
            get { return this.footerText; }
            set { this.footerText = value == null ? "" : value; }
        }

        private bool IsImageEmpty()
        {
            return image == null && imageIndex == -1 && imageKey.Length == 0;
        }

        private bool IsHeaderImageEmpty()
        {
            return headerImage == null && headerImageIndex == -1 && headerImageKey.Length == 0;
        }
        private bool IsFooterImageEmpty()
        {
            return footerImage == null && footerImageIndex == -1 && footerImageKey.Length == 0;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(text) && string.IsNullOrEmpty(headerText) && string.IsNullOrEmpty(footerText)
                    && IsImageEmpty() && IsHeaderImageEmpty() && IsFooterImageEmpty();
            }
        }
        internal bool CanUseHeader_Footer()
        {
            return string.IsNullOrEmpty(headerText) && string.IsNullOrEmpty(footerText)
                    && IsHeaderImageEmpty() && IsFooterImageEmpty();
        }
        internal Image GetImage(JanusSuperTip superTip)
        {
            ImageList il = GetImageList(superTip);
            if (this.image != null)
                return this.image;
            if (this.imageKey.Length > 0)
            {
                if (il != null && il.Images.ContainsKey(imageKey))
                    return il.Images[imageKey];
            }
            else if (il != null && imageIndex >= 0 && imageIndex < il.Images.Count)
                return il.Images[imageIndex];
            return null;
        }

        internal ImageList GetImageList(JanusSuperTip superTip)
        {
            return ImageListProvider != null && ImageListProvider.ImageList != null ? ImageListProvider.ImageList : (superTip == null ? null : superTip.ImageList);
        }

        internal Image GetHeaderImage(JanusSuperTip superTip)
        {
            ImageList il = GetImageList(superTip);
            if (this.headerImage != null)
                return this.headerImage;
            if (this.headerImageKey.Length > 0)
            {
                if (il != null && il.Images.ContainsKey(headerImageKey))
                    return il.Images[headerImageKey];
            }
            else if (il != null && headerImageIndex >= 0 && headerImageIndex < il.Images.Count)
                return il.Images[headerImageIndex];
            return null;
        }
        internal Image GetFooterImage(JanusSuperTip superTip)
        {
            ImageList il = GetImageList(superTip);
            if (this.footerImage != null)
                return this.footerImage;
            if (this.footerImageKey.Length > 0)
            {
                if (il != null && il.Images.ContainsKey(footerImageKey))
                    return il.Images[footerImageKey];
            }
            else if (il != null && footerImageIndex >= 0 && footerImageIndex < il.Images.Count)
                return il.Images[footerImageIndex];
            return null;
        }

        /// <summary>
        /// Gets or sets the visual style of a tool tip.
        /// </summary>
        [DefaultValue(ToolTipStyle.Office2007), Description("Specifies the visual style of a tool tip.")]
        public ToolTipStyle ToolTipStyle
        {
            get { return toolTipStyle; }
            set { toolTipStyle = value; }
        }


        /// <summary>
        /// Gets or sets the Image displayed in a tool tip.
        /// </summary>
        [DefaultValue(null), Description("Specifies the Image displayed in a tool tip.")]
        public Image Image
        {
            get { return image; }
            set 
            {
                if (image != value)
                {
                    image = value;
                    if (image != null)
                    {
                        imageIndex = -1;
                        imageKey = "";
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the ImageList index of the image displayed in a tool tip.
        /// </summary>
        [DefaultValue(-1), Description("The ImageList index of the image displayed in a tool tip.")]
        public int ImageIndex
        {
            get { return imageIndex; }
            set
            {
                if (imageIndex != value)
                {
                    imageIndex = value;
                    if (imageIndex >= 0)
                    {
                        imageKey = "";
                        image = null;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the key of the image displayed in a tool tip.
        /// </summary>
        [DefaultValue(""), Description("The key of the image displayed in a tool tip.")]
        public string ImageKey
        {
            get { return imageKey; }
            set 
            {
                if (value == null) value = "";
                if (imageKey != value)
                {
                    imageKey = value;
                    if (imageKey.Length > 0)
                    {
                        imageIndex = -1;
                        image = null;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the Image displayed in the header of a tool tip.
        /// </summary>
        [DefaultValue(null), Description("Specifies the Image displayed in the header of a tool tip.")]
        public Image HeaderImage
        {
            get { return headerImage; }
            set
            {
                if (headerImage != value)
                {
                    headerImage = value;
                    if (headerImage != null)
                    {
                        headerImageIndex = -1;
                        headerImageKey = "";
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the Image displayed in the footer of a tool tip.
        /// </summary>
        [DefaultValue(null), Description("Specifies the Image displayed in the footer of a tool tip.")]
        public Image FooterImage
        {
            get { return footerImage; }
            set
            {
                if (footerImage != value)
                {
                    footerImage = value;
                    if (footerImage != null)
                    {
                        footerImageIndex = -1;
                        footerImageKey = "";
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the ImageList index of the image displayed in the footer of a tool tip.
        /// </summary>
        [DefaultValue(-1), Description("The ImageList index of the image displayed in the footer of a tool tip.")]
        public int FooterImageIndex
        {
            get { return footerImageIndex; }
            set
            {
                if (footerImageIndex != value)
                {
                    footerImageIndex = value;
                    if (footerImageIndex >= 0)
                    {
                        footerImageKey = "";
                        footerImage = null;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the key of the image displayed in the footer of a tool tip.
        /// </summary>
        [DefaultValue(""), Description("The key of the image displayed in the footer of a tool tip.")]
        public string FooterImageKey
        {
            get { return footerImageKey; }
            set
            {
                if (value == null) value = "";
                if (footerImageKey != value)
                {
                    footerImageKey = value;
                    if (footerImageKey.Length > 0)
                    {
                        footerImageIndex = -1;
                        footerImage = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the ImageList index of the image displayed in the header of a tool tip.
        /// </summary>
        [DefaultValue(-1), Description("The ImageList index of the image displayed in the header of a tool tip.")]
        public int HeaderImageIndex
        {
            get { return headerImageIndex; }
            set
            {
                if (headerImageIndex != value)
                {
                    headerImageIndex = value;
                    if (headerImageIndex >= 0)
                    {
                        headerImageKey = "";
                        headerImage = null;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the key of the image displayed in the header of a tool tip.
        /// </summary>
        [DefaultValue(""), Description("The key of the image displayed in the header of a tool tip.")]
        public string HeaderImageKey
        {
            get { return headerImageKey; }
            set
            {
                if (value == null) value = "";
                if (headerImageKey != value)
                {
                    headerImageKey = value;
                    if (headerImageKey.Length > 0)
                    {
                        headerImageIndex = -1;
                        headerImage = null;
                    }
                }
            }
        }

        public SuperTipSettings Clone()
        {
            SuperTipSettings settings = new SuperTipSettings();

            settings.footerImage = this.footerImage;
            settings.footerImageIndex = this.footerImageIndex;
            settings.footerImageKey = this.footerImageKey;
            settings.footerText = this.footerText;
            settings.headerImage = this.headerImage;
            settings.headerImageIndex = this.headerImageIndex;
            settings.headerImageKey = this.headerImageKey;
            settings.headerText = this.headerText;
            settings.image = this.image;
            settings.imageIndex = this.imageIndex;
            settings.imageKey = this.imageKey;
            settings.text = this.text;
            settings.toolTipStyle = this.toolTipStyle;
            settings.wordWrap = this.wordWrap;
            settings.imageListProvider = this.imageListProvider;
            return settings;
        }

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// Serializes the settings to a layout.
        /// </summary>
        /// <param name="janusWriter">Layout writer to which we serialize</param>
        /// <remarks>
        /// Necessary for IJanusXmlLayoutsSupport interface.
        /// </remarks>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter janusWriter)
        {
            if (footerImage != null)
                janusWriter.AddValue("FooterImage", footerImage);
            if (footerImageIndex != -1)
                janusWriter.AddValue("FooterImageIndex", footerImageIndex);
            if (footerImageKey.Length > 0)
                janusWriter.AddValue("FooterImageKey", footerImageKey);
            if (footerText.Length > 0)
                janusWriter.AddValue("FooterText", footerText);
            if (headerImage != null)
                janusWriter.AddValue("HeaderImage", headerImage);
            if (headerImageIndex != -1)
                janusWriter.AddValue("HeaderImageIndex", headerImageIndex);
            if (headerImageKey.Length > 0)
                janusWriter.AddValue("HeaderImageKey", headerImageKey);
            if (headerText.Length > 0)
                janusWriter.AddValue("HeaderText", headerText);
            if (image != null)
                janusWriter.AddValue("Image", image);
            if (imageIndex != -1)
                janusWriter.AddValue("ImageIndex", imageIndex);
            if (imageKey.Length > 0)
                janusWriter.AddValue("ImageKey", imageKey);
            if (text.Length > 0)
                janusWriter.AddValue("Text", text);
            if (toolTipStyle != ToolTipStyle.Office2007)
                janusWriter.AddValue("ToolTipStyle", toolTipStyle);
            if (wordWrap)
                janusWriter.AddValue("WordWrap", wordWrap);
        }

        /// <summary>
        /// Deserializes the settings from a layout.
        /// </summary>
        /// <param name="janusReader">Layout reader from which we restore</param>
        /// <remarks>
        /// Necessary for IJanusXmlLayoutsSupport interface.
        /// </remarks>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader janusReader)
        {
            footerImage = (Image)JanusLayoutReader.GetPropertyValue(janusReader, "FooterImage", typeof(Image), null);
            footerImageIndex = (int)JanusLayoutReader.GetPropertyValue(janusReader, "FooterImageIndex", typeof(int), -1);
            footerImageKey = (string)JanusLayoutReader.GetPropertyValue(janusReader, "FooterImageKey", typeof(string), "");
            footerText = (string)JanusLayoutReader.GetPropertyValue(janusReader, "FooterText", typeof(string), "");
            headerImage = (Image)JanusLayoutReader.GetPropertyValue(janusReader, "HeaderImage", typeof(Image), null);
            headerImageIndex = (int)JanusLayoutReader.GetPropertyValue(janusReader, "HeaderImageIndex", typeof(int), -1);
            headerImageKey = (string)JanusLayoutReader.GetPropertyValue(janusReader, "HeaderImageKey", typeof(string), "");
            headerText = (string)JanusLayoutReader.GetPropertyValue(janusReader, "HeaderText", typeof(string), "");
            image = (Image)JanusLayoutReader.GetPropertyValue(janusReader, "Image", typeof(Image), null);
            imageIndex = (int)JanusLayoutReader.GetPropertyValue(janusReader, "ImageIndex", typeof(int), -1);
            imageKey = (string)JanusLayoutReader.GetPropertyValue(janusReader, "ImageKey", typeof(string), "");
            text = (string)JanusLayoutReader.GetPropertyValue(janusReader, "Text", typeof(string), "");
            toolTipStyle = (ToolTipStyle)JanusLayoutReader.GetPropertyValue(janusReader, "ToolTipStyle", typeof(ToolTipStyle), ToolTipStyle.Office2007);
            wordWrap = (bool)JanusLayoutReader.GetPropertyValue(janusReader, "WordWrap", typeof(bool), false);
       }

        /// <summary>
        /// Identifies the object in the serialized Xml element.
        /// </summary>
        /// <remarks>
        /// Necessary for IJanusXmlLayoutsSupport interface.
        /// </remarks>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        /// <summary>
        /// True if the object is a collection.
        /// </summary>
        /// <remarks>
        /// Necessary for IJanusXmlLayoutsSupport interface.
        /// </remarks>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        /// <summary>
        /// If IsCollection is true, this method is called to provide the correct XMLElement names.
        /// </summary>
        /// <remarks>
        /// Necessary for IJanusXmlLayoutsSupport interface.
        /// </remarks>
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return ""; }
        }
        #endregion
    }
}
