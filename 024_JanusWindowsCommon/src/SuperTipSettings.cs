using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using Janus.Windows.Common.Design;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;

namespace Janus.Windows.Common {
	[TypeConverter(typeof(SuperTipSettingsConverter))]
	[Editor(typeof(SuperTipSettingsEditor), typeof(UITypeEditor))]
	public class SuperTipSettings : IJanusXmlLayoutsSupport {
		private IImageListProvider _ImageListProvider;
		private string _Text = string.Empty;
		private ToolTipStyle _ToolTipStyle = ToolTipStyle.Office2007;
		private string _HeaderText = string.Empty;
		private string _FooterText = string.Empty;
		private bool _WordWrap = false;
		private Image _Image = null;
		private Image _HeaderImage;
		private Image _FooterImage = null;
		private int _ImageIndex = -1;
		private string _ImageKey = string.Empty;
		private int _FooterImageIndex = -1;
		private string _FooterImageKey = string.Empty;
		private int _HeaderImageIndex = -1;
		private string _HeaderImageKey = string.Empty;
		public SuperTipSettings() {
			this._Text = "";
			this._HeaderText = "";
			this._FooterText = "";
		}
		/// <summary>
		/// The text to display as tool tip for a control.
		/// </summary>
		[Description("The text to display as tool tip for a control.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text
		{
			get { return this._Text; }
			set { this._Text = value; }
		}
		/// <summary>
		/// Specifies the image list provider for the <see cref="JanusSuperTip.SuperTipSettings"/> for a Control.
		/// </summary>
		/// <remarks>
		/// To set the image list for a control, you can either set <see cref="P:JanusSuperTip.ImageList"/> or 
		/// specify a <see cref="IImageListProvider"/> on this property.
		/// This property has a higher priority than <see cref="P:JanusSuperTip.ImageList"/>. And if a <see cref="IImageListProvider"/>
		/// is not specified, the value of <see cref="P:JanusSuperTip.ImageList"/> used instead.
		/// </remarks>
		public IImageListProvider ImageListProvider
		{
			get { return this._ImageListProvider; }
			set { this._ImageListProvider = value; }
		}
		/// <summary>
		/// Determines whether the Text in a tooltip should be wrapped or treated as a single line.
		/// </summary>
		[DefaultValue(false)]
		[Description("Determines whether the Text in a tooltip should be wrapped or treated as a single line.")]
		public bool WordWrap {
			get { return _WordWrap; }
			set { _WordWrap = value; }
		}
		/// <summary>
		/// The text displayed as the header in a tool tip.
		/// </summary>
		[Description("The text displayed as the header in a tool tip.")]
		[Localizable(true)]
		[DefaultValue("")]
		public string HeaderText
		{
			get { return this._HeaderText; }
			set { this._HeaderText = value; }
		}
		/// <summary>
		/// The text displayed as the footer in a tool tip.
		/// </summary>
		[Description("The text displayed as the footer in a tool tip.")]
		[Localizable(true)]
		[DefaultValue("")]
		public string FooterText
		{
			get { return this._FooterText; }
			set { this._FooterText = value; }
		}
		private bool IsImageEmpty()
		{
			return this._Image == null && this._ImageIndex == -1 && this._ImageKey.Length == 0;
		}
		private bool IsHeaderImageEmpty()
		{
			return this._HeaderImage == null && this._HeaderImageIndex == -1 && this._HeaderImageKey.Length == 0;
		}
		private bool IsFooterImageEmpty()
		{
			return this._FooterImage == null && this._FooterImageIndex == -1 && this._FooterImageKey.Length == 0;
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsEmpty {
			get { return ( ( string.IsNullOrEmpty(this._Text) && string.IsNullOrEmpty(this._HeaderText) && string.IsNullOrEmpty(this._FooterText) && IsImageEmpty() && IsHeaderImageEmpty() && IsFooterImageEmpty()));
			}
		}
		internal bool ShouldSerializeFooterImages()
		{
			return (string.IsNullOrEmpty(this._HeaderText) && string.IsNullOrEmpty(this._FooterText) && IsHeaderImageEmpty() && IsFooterImageEmpty());
		}
		internal Image GetImage(JanusSuperTip provider)
		{
			ImageList il = GetImageList(provider);
			if (this._Image != null)
				return this._Image;
			else {
				if (this._ImageKey.Length > 0) {
					if (il != null && il.Images.ContainsKey(_ImageKey))
						return il.Images[_ImageKey];
				} else if (il != null && this._ImageIndex >= 0 && this._ImageIndex < il.Images.Count)
					return il.Images[this._ImageIndex];
				return null;
			}
		}
		internal ImageList GetImageList(JanusSuperTip provider) {
			if (this.ImageListProvider != null && this.ImageListProvider.ImageList != null)
				return this.ImageListProvider.ImageList;
			else if (provider != null)
				return provider.ImageList;
			else
				return null;
		}
		internal Image GetHeaderImage(JanusSuperTip provider)
		{
			ImageList il = GetImageList(provider);
			if (_HeaderImage != null)
				return _HeaderImage;
			else if (this._HeaderImageKey.Length > 0) {
				if (il != null && il.Images.ContainsKey(_HeaderImageKey))
					return il.Images[_HeaderImageKey];
			} else if (il != null && _HeaderImageIndex >= 0 && this._HeaderImageIndex < il.Images.Count)
				return il.Images[this._HeaderImageIndex];
			return null;
		}
		internal Image GetFooterImage(JanusSuperTip provider)
		{
			ImageList il = GetImageList(provider);
			if (_FooterImage != null)
				return _FooterImage;
			else if (this._FooterImageKey.Length > 0) {
				if (il != null && il.Images.ContainsKey(_FooterImageKey))
					return il.Images[_FooterImageKey];
			} else if (il != null && _FooterImageIndex >= 0 && this._FooterImageIndex < il.Images.Count)
				return il.Images[this._FooterImageIndex];
			return null;
		}
		/// <summary>
		/// Specifies the visual style of a tool tip.
		/// </summary>
		[Description("Specifies the visual style of a tool tip.")]
		[DefaultValue(ToolTipStyle.Office2007)]
		public ToolTipStyle ToolTipStyle {
			get { return this._ToolTipStyle; }
			set { this._ToolTipStyle = value; }
		}
		/// <summary>
		/// Specifies the Image displayed in a tool tip.
		/// </summary>
		[DefaultValue(null)]
		[Description("Specifies the Image displayed in a tool tip.")]
		public Image Image {
			get { return this._Image; }
			set { if (this._Image != value) {
					this._Image = value;
					if (this._Image != null) {
						this._ImageIndex = -1;
						this._ImageKey = "";
					}
				}
			}
		}
		/// <summary>
		/// The ImageList index of the image displayed in a tool tip.
		/// </summary>
		[Description("The ImageList index of the image displayed in a tool tip.")]
		[DefaultValue(-1)]
		public int ImageIndex {
			get { return this._ImageIndex; }
			set { if (this._ImageIndex != value)
				{
					this._ImageIndex = value;
					if (this._ImageIndex >= 0) {
						this._ImageKey = "";
						this._Image = null;
					}
				}
			}
		}
		/// <summary>
		/// The key of the image displayed in a tool tip.
		/// </summary>
		/// <remarks>You can set this to <b>null</b>, but when you get the value you will get an 
		/// empty string (not null).
		/// </remarks>
		[Description("The key of the image displayed in a tool tip.")]
		[DefaultValue("")]
		public string ImageKey {
			get { return this._ImageKey; }
			set { 
				if (value == null) value = "";
				if (this._ImageKey != value) {
					this._ImageKey = value;
					if (this._ImageKey.Length > 0) {
						this._ImageIndex = -1;
						this._Image = null;
					}
				}
			}
		}
		/// <summary>
		/// Specifies the Image displayed in the header of a tool tip.
		/// </summary>
		[Description("Specifies the Image displayed in the header of a tool tip.")]
		[DefaultValue(null)]
		public Image HeaderImage {
			get { return _HeaderImage; }
			set {
				if (this._HeaderImage != value) {
					this._HeaderImage = value;
					if (this._HeaderImage != null) {
						this._HeaderImageIndex = -1;
						this._HeaderImageKey = "";
					}
				}
			}
		}
		/// <summary>
		/// Specifies the Image displayed in the footer of a tool tip.
		/// </summary>
		[DefaultValue(null)]
		[Description("Specifies the Image displayed in the footer of a tool tip.")]
		public Image FooterImage {
			get { return _FooterImage; }
			set {
				if (this._FooterImage != value) {
					this._FooterImage = value;
					if (this._FooterImage != null) {
						this._FooterImageIndex = -1;
						this._FooterImageKey = "";
					}
				}
			}
		}
		/// <summary>
		/// The ImageList index of the image displayed in the footer of a tool tip.
		/// </summary>
		[DefaultValue(-1)]
		[Description("The ImageList index of the image displayed in the footer of a tool tip.")]
		public int FooterImageIndex {
			get { return _FooterImageIndex; }
			set
			{
				if (_FooterImageIndex != value) {
					_FooterImageIndex = value;
					if (_FooterImageIndex >= 0) {
						_FooterImageKey = "";
						_FooterImage = null;
					}
				}
			}
		}
		/// <summary>
		/// The key of the image displayed in the footer of a tool tip.
		/// </summary>
		/// <remarks>You can set this value to <b>null</b>, but when you get the value you 
		/// will always get an empty string.</remarks>
		[DefaultValue("")]
		[Description("The key of the image displayed in the footer of a tool tip.")]
		public string FooterImageKey {
			get { return _FooterImageKey; }
			set {
				if (value == null) value = "";
				if (_FooterImageKey != value) {
					_FooterImageKey = value;
					if (_FooterImageKey.Length > 0) {
						_FooterImageIndex = -1;
						_FooterImage = null;
					}
				}
			}
		}
		/// <summary>
		/// The ImageList index of the image displayed in the header of a tool tip.
		/// </summary>
		[Description("The ImageList index of the image displayed in the header of a tool tip.")]
		[DefaultValue(-1)]
		public int HeaderImageIndex {
			get { return this._HeaderImageIndex; }
			set
			{
				if (this._HeaderImageIndex != value) {
					this._HeaderImageIndex = value;
					if (this._HeaderImageIndex >= 0) {
						this._HeaderImageKey = "";
						this._HeaderImage = null;
					}
				}
			}
		}
		/// <summary>
		/// The key of the image displayed in the header of a tool tip.
		/// </summary>
		/// <remarks>You can set this value to <b>null</b>, but when you try to get the 
		/// value you will always get an empty string.</remarks>
		[DefaultValue("")]
		[Description("The key of the image displayed in the header of a tool tip.")]
		public string HeaderImageKey {
			get { return this._HeaderImageKey; }
			set
			{
				if (value == null) value = "";
				if (this._HeaderImageKey != value) {
					this._HeaderImageKey = value;
					if (this._HeaderImageKey.Length > 0) {
						this._HeaderImageIndex = -1;
						this._HeaderImage = null;
					}
				}
			}
		}
		public SuperTipSettings Clone() {
			SuperTipSettings st = new SuperTipSettings();
			st._FooterImage = _FooterImage;
			st._FooterImageIndex = _FooterImageIndex;
			st._FooterImageKey = _FooterImageKey;
			st._FooterText = _FooterText;
			st._HeaderImage = _HeaderImage;
			st._HeaderImageIndex = _HeaderImageIndex;
			st._HeaderImageKey = _HeaderImageKey;
			st._HeaderText = _HeaderText;
			st._Image = _Image;
			st._ImageIndex = _ImageIndex;
			st._ImageKey = _ImageKey;
			st._Text = _Text;
			st._ToolTipStyle = _ToolTipStyle;
			st._WordWrap = _WordWrap;
			st._ImageListProvider = _ImageListProvider;
			return st;
		}
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter janusWriter)
		{
			if (this._FooterImage != null)
				janusWriter.AddValue("FooterImage", this._FooterImage);
			if (this._FooterImageIndex != -1)
				janusWriter.AddValue("FooterImageIndex", this._FooterImageIndex);
			if (this._FooterImageKey.Length > 0)
				janusWriter.AddValue("FooterImageKey", this._FooterImageKey);
			if (!string.IsNullOrEmpty(this._FooterText))
				janusWriter.AddValue("FooterText", this._FooterText);
			if (this._HeaderImage != null)
				janusWriter.AddValue("HeaderImage", this._HeaderImage);
			if (this._HeaderImageIndex != -1)
				janusWriter.AddValue("HeaderImageIndex", this._HeaderImageIndex);
			if (this._HeaderImageKey.Length > 0)
				janusWriter.AddValue("HeaderImageKey", this._HeaderImageKey);
			if (!string.IsNullOrEmpty(this._HeaderText))
				janusWriter.AddValue("HeaderText", this._HeaderText);
			if (this._Image != null)
				janusWriter.AddValue("Image", this._Image);
			if (this._ImageIndex != -1)
				janusWriter.AddValue("ImageIndex", this._ImageIndex);
			if (this._ImageKey.Length > 0)
				janusWriter.AddValue("ImageKey", this._ImageKey);
			if (!string.IsNullOrEmpty(this._Text))
				janusWriter.AddValue("Text", this._Text);
			if (this._ToolTipStyle != ToolTipStyle.Office2007)
				janusWriter.AddValue("ToolTipStyle", this._ToolTipStyle);
			if (this._WordWrap)
				janusWriter.AddValue("WordWrap", this._WordWrap);
		}
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader janusReader)
		{
			this._FooterImage = (System.Drawing.Image)JanusLayoutReader.GetPropertyValue(janusReader, "FooterImage", typeof(System.Drawing.Image), null);
			this._FooterImageIndex = (int)JanusLayoutReader.GetPropertyValue(janusReader, "FooterImageIndex", typeof(int), -1);
			this._FooterImageKey = (string)JanusLayoutReader.GetPropertyValue(janusReader, "FooterImageKey", typeof(string), "");
			this._FooterText = (string)JanusLayoutReader.GetPropertyValue(janusReader, "FooterText", typeof(string), "");
			this._HeaderImage = (System.Drawing.Image)JanusLayoutReader.GetPropertyValue(janusReader, "HeaderImage", typeof(System.Drawing.Image), null);
			this._HeaderImageIndex = (int)JanusLayoutReader.GetPropertyValue(janusReader, "HeaderImageIndex", typeof(int), -1);
			this._HeaderImageKey = (string)JanusLayoutReader.GetPropertyValue(janusReader, "HeaderImageKey", typeof(string), "");
			this._HeaderText = (string)JanusLayoutReader.GetPropertyValue(janusReader, "HeaderText", typeof(string), "");
			this._Image = (System.Drawing.Image)JanusLayoutReader.GetPropertyValue(janusReader, "Image", typeof(System.Drawing.Image), null);
			this._ImageIndex = (int)JanusLayoutReader.GetPropertyValue(janusReader, "ImageIndex", typeof(int), -1);
			this._ImageKey = (string)JanusLayoutReader.GetPropertyValue(janusReader, "ImageKey", typeof(string), "");
			this._Text = (string)JanusLayoutReader.GetPropertyValue(janusReader, "Text", typeof(string), "");
			this._ToolTipStyle = (ToolTipStyle)JanusLayoutReader.GetPropertyValue(janusReader, "ToolTipStyle", typeof(ToolTipStyle), ToolTipStyle.Office2007);
			this._WordWrap = (bool)JanusLayoutReader.GetPropertyValue(janusReader, "WordWrap", typeof(bool), false);
		}
		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null;}
		}
		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}
		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return ""; }
		}
	}
}
