/*
 * Holds the public appearance properties, the panel sizing helpers and the link to the parent
 * form. Appearance setters compare before storing and then call InvalidatePanel, so assigning an
 * unchanged value causes no repaint. Validate refreshes toggle-key panels from the keyboard state
 * and runs from OnPaint when _needUpdate is set. SetParentForm hooks the form's Activated event so
 * that activation also triggers this refresh. The width helpers combine the icon size from
 * GetDisplayIconSize with measured text.
 */
namespace Janus.Windows.UI.StatusBar
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Security.Permissions;
	
	/// <summary>
	/// Represents a container for panels that display information.
	/// </summary>
	public partial class UIStatusBar : System.Windows.Forms.Control, Janus.Windows.UI.Internal.IFormatStyleOwner, System.Windows.Forms.IMessageFilter
	{
		#region Public Properties
		#region Exposed properties

		/// <summary>
		/// Specifies how the UIStatusBar is docked to its parent.
		/// </summary>
		[DefaultValue(DockStyle.Bottom)]
		public new DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}

		/// <summary>
		/// Represents the collection of panels contained whithin the control.
		/// </summary>
		[Description("Represents the collection of panels contained whithin the control."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIStatusBarPanelCollection Panels
		{
			get
			{
				return _panels;
			}
		}
		#endregion
		#endregion

		#region Internal methods

		internal void Validate()
		{
			foreach (UIStatusBarPanel panelInfo in _panels)
			{
				if (panelInfo.PanelType == StatusBarPanelType.ToggleKeyState)
				{
					// A fresh 256-byte buffer is indexed by Keys value, and a nonzero byte at a
					// key's index is treated as the key being on.
					byte[] keyStates = new byte[256];
					BRARORA.a(keyStates);
					switch (panelInfo.ToggleKeyValue)
					{
						case ToggleKeyValue.CapsLock:
							panelInfo.ToggleKeyState = (keyStates[(int)Keys.CapsLock] != 0);
							break;
						case ToggleKeyValue.NumLock:
							panelInfo.ToggleKeyState = (keyStates[(int)Keys.NumLock] != 0);
							break;
						case ToggleKeyValue.Insert:
							panelInfo.ToggleKeyState = (keyStates[(int)Keys.Insert] != 0);
							break;
						case ToggleKeyValue.ScrollLock:
							panelInfo.ToggleKeyState = (keyStates[(int)Keys.Scroll] != 0);
							break;
					}
				}
			}

			// Cleared only after every panel is updated, so OnPaint skips Validate until something
			// marks the state stale again.
			this._needUpdate = false;
		}
		
		/// <summary>
		/// Force repaint of the control.
		/// </summary>
		internal void InvalidatePanel()
		{
			// Every repaint requested through here also sets licensed, which makes OnPaint call
			// DrawLicense.
			licensed = true;
			Invalidate();
		}
		#endregion

		#region Protected methods

		internal System.Windows.Forms.Form ParentForm
		{
			get { return _parentForm; }
		}
		internal void SetParentForm(System.Windows.Forms.Form parentForm)
		{
			// Assigning the same form again does nothing, so the Activated handler is never
			// attached twice.
			if (_parentForm != parentForm)
			{
				//release the current parent form (if any)
				if (_parentForm != null)
					_parentForm.Activated -= new EventHandler(ParentFormEvent);

				this._parentForm = parentForm;

				if (parentForm != null)
					parentForm.Activated += new EventHandler(ParentFormEvent);
			}
		}

		private void ParentFormEvent(object sender, EventArgs e)
		{
			this._needUpdate = true;
			Invalidate();
		}

		/// <summary>
		/// Marks the toggle-key states stale, so the next paint reads them again.
		/// </summary>
		internal void SetTimer()
		{
			this._needUpdate = true;
			Invalidate();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// True only when the control returned by DrawingHelper.b is a Form in the Normal state with a
		/// Sizable or SizableToolWindow border. Maximized or minimized forms and fixed borders get
		/// no grip.
		/// </summary>
		private bool MustDrawGrip()
		{
			Control parent = DrawingHelper.b(this);
			if (parent != null && parent is Form)
			{
				Form parentForm = parent as Form;
				if (parentForm.WindowState == FormWindowState.Normal)
				{
					if (parentForm.FormBorderStyle == FormBorderStyle.Sizable
						|| parentForm.FormBorderStyle == FormBorderStyle.SizableToolWindow)
						return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Specifies whether this control is drawn using XP Visual styles. 
		/// </summary>
		[DefaultValue(true), Description("Specifies whether the control will be drawn using Windows XP Visual Styles."),
		Localizable(true)]
		public bool UseThemes
		{
			get
			{
				return _useThemes;
			}
			set
			{
				if (_useThemes != value)
				{
					_useThemes = value;
					InvalidatePanel();
				}
			}
		}

		/// <summary>
		/// Used to set fonts and colors used on panels.
		/// </summary>
		[Description("Represents the format style properties used to draw panels associated with this control."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle PanelsFormatStyle
		{
			get
			{
				if (_formatStyle == null)
					_formatStyle = new UIFormatStyle(this);
				return _formatStyle;
			}
		}

		/// <summary>
		/// Used to set the current panel format style.
		/// </summary>
		[Description("Represents the format style properties used to draw panels associated with this control when the mouse is over them."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle HotPanelsFormatStyle
		{
			get
			{
				if (_hotFormatStyle == null)
					_hotFormatStyle = new UIFormatStyle(this);
				return _hotFormatStyle;
			}
		}

		/// <summary>
		/// Specifies after which appearance style the control will be formatted 
		/// </summary>
		[Localizable(false), DefaultValue(VisualStyle.Office2003), 
		Description("Specifies after which appearance style the control will be formatted")]
		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set
			{
				// Undefined values throw InvalidEnumArgumentException. Default is stored as
				// OfficeXP, so the getter never returns Default.
				if (!Enum.IsDefined(typeof(VisualStyle), value))
					throw new InvalidEnumArgumentException();

				else if (value == VisualStyle.Default)
				{
					value = VisualStyle.OfficeXP;
				}
				if (this._visualStyle != value)
				{
					this._visualStyle = value;
					InvalidatePanel();
				}
			}
		}

		/// <summary>
		/// The ImageList that contains the images used in the control. 
		/// </summary>
		[Description("The ImageList that contains the images used in the control."), Localizable(true), DefaultValue(null)]
		public System.Windows.Forms.ImageList ImageList 
		{
			get { return _imageList; }
			set
			{
				if (this._imageList != value)
				{
					this._imageList = value;
					InvalidatePanel();
				}
			}
		}

		/// <summary>
		/// The size to draw and image  
		/// </summary>
		[Description("The size used to draw images and icons on panels"), Localizable(true)]
		public Size ImageSize
		{
			get { return this._imageSize; }
			set
			{
				if (this._imageSize != value)
				{
					this._imageSize = value;
					InvalidatePanel();
				}
			}
		}

        public bool ShouldSerializeImageSize()
        {
            // The designer writes ImageSize only when it differs from the 16x16 default that the
            // field and ResetImageSize share.
            return !_imageSize.Equals(new Size(16, 16));
        }

        public void ResetImageSize()
        {
            this.ImageSize = new Size(16, 16);
        }

		/// <summary>
		/// Width for a Contents-sized panel: the icon width, plus the measured text width plus 4,
		/// plus another 4, but never below MinWidth. Example: a 16x16 icon and text measuring 50.7
		/// give 16 + 50 + 4 = 70, then 74; with MinWidth 100 the result is 100.
		/// </summary>
		private int GetDrawPanelWidth(System.Drawing.Graphics g, UIStatusBarPanel panel, System.Drawing.StringFormat drawFormat, UIFormatStyle defaultStyle)
		{
			Size iconSize = this.GetDisplayIconSize(panel);
			int w = iconSize.Width;

			string currentText = panel.GetText();
			if (currentText.Length > 0)
			{
				UIFormatStyle textStyle = defaultStyle.a(panel.FormatStyle);
				Font panelFont = textStyle.ctx(this.Font);

				w += (int)g.MeasureString(currentText, panelFont, 0, drawFormat).Width + 4;
				textStyle.DisposeInternal();
			}

			if (w + 4 < panel.MinWidth) return panel.MinWidth;
			else return w + 4;
		}

		private int GetPanelWidth(Graphics g, UIStatusBarPanel panel, StringFormat drawFormat, UIFormatStyle defaultStyle)
		{
			// Contents panels are measured and Spring panels report only MinWidth here. Other
			// panels use Width, unless MinWidth is larger.
			if (panel.AutoSize == StatusBarPanelAutoSize.Contents)
			{
				return GetDrawPanelWidth(g, panel, drawFormat, defaultStyle);
			}
			else if (panel.AutoSize == StatusBarPanelAutoSize.Spring)
			{
				return panel.MinWidth;
			}
			else
			{
				if (panel.MinWidth > panel.Width) return panel.MinWidth;
				else return panel.Width;
			}

		}

		/// <summary>
		/// Returns empty when the panel has no Icon, Image or valid ImageList index, checked in
		/// that order. Otherwise it returns ImageSize, and only an empty ImageSize falls back to
		/// the real size padded by 6 wide and 4 high, so a 20x20 icon gives 26x24.
		/// </summary>
		private Size GetDisplayIconSize(UIStatusBarPanel panel)
		{
			Size iconSize = Size.Empty;

			if (panel.Icon != null)
				iconSize = panel.Icon.Size;
			else if (panel.Image != null)
				iconSize = panel.Image.Size;
			else if (panel.ImageIndex >= 0 && this._imageList != null && panel.ImageIndex < this._imageList.Images.Count)
			{
				// A failure while reading the list leaves the size empty, so the panel is sized as
				// if it had no image.
				try
				{
					System.Drawing.Image image = this._imageList.Images[panel.ImageIndex];
					iconSize = image.Size;
				}
				catch { }
			}

			if (!iconSize.IsEmpty)
			{
				if (!_imageSize.IsEmpty) return _imageSize;
				else
				{
					iconSize.Height += 4;
					iconSize.Width += 6;
				}
			}
			return iconSize;
		}

		private void ControlResize(object sender, EventArgs e)
		{
			InvalidatePanel();
		}

		internal void UpdateControl(UIStatusBarPanel panel)
		{
			// Only a control currently hosted here is detached. Its Resize handler is removed
			// first, so it no longer calls InvalidatePanel.
			if (base.Controls.Contains(panel.Control))
			{
				panel.Control.Resize -= new EventHandler(ControlResize);
				this.Controls.Remove(panel.Control);
			}
		}
		
		/// <summary>
		/// Returns _paintingContainer, which OnPaint recomputes at the start of every paint from
		/// UseThemes and ThemeSupport.d().
		/// </summary>
		internal bool UseWindowsThemes
		{
			get { return _paintingContainer; }
		}

		internal void SetPaintingContainer(bool isContainer)
		{
			// Only a real change invalidates. OnPaint calls this on every paint, and an
			// unconditional invalidate there would trigger paint after paint without end.
			if (_paintingContainer != isContainer)
			{
				this._paintingContainer = isContainer;
				InvalidatePanel();
			}
		}
		#endregion
	}
}
