using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;   
using Janus.Windows.UI.Tab;
using Janus.Windows.UI.Internal;
using System.IO;
using System.Drawing;


namespace Janus.Windows.UI.Design
{
    #region ImageEditor
	/// <summary>
	/// Property editor that picks an image file and loads it with Image.FromFile; the loaded image
	/// becomes the new property value.
	/// </summary>
	public class ImageEditor: UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider,object value)
		{
			// Without a context instance or provider, the incoming value is returned untouched and
			// no dialog appears.
			if(context != null && context.Instance!=null && provider!=null)
			{
				OpenFileDialog openFile=new OpenFileDialog();
				openFile.Filter=
					"Todos los formatos compatibles(*.bmp, *.ico, *.gif, *.tif, *.pdf, *.png)"
					+"|*.bmp;*.ico;*.gif;*.tif;*.pdf;*.png;*.jpg;*.jpeg"
					+"|Mapa de bits(*.bmp)|*.bmp"
					+"|Iconos(*.ico)|*.ico"
					+"|GIF(*.gif)|*.gif"
					+"|TIF(*.tif)|*.tif"
					+"|JPG(*.jpg, *.jpeg)|*.jpg;*.jpeg"
                    +"|PDF(*.pdf)|*.pdf"
                    + "|PNG(*.png)|*.png" 
					+"|Todos los archivos(*.*)|*.*"
					;
				// Cancelling the dialog, or choosing a path that no longer exists, leaves value as
				// it was, so the property keeps its old image.
				DialogResult result=openFile.ShowDialog();
				if(result==DialogResult.OK)
				{
					FileInfo fi=new FileInfo(openFile.FileName);
					if(fi.Exists)
						value=Image.FromFile(openFile.FileName);
				}
				openFile.Dispose();
			}
			return value;
		}
		/// <summary>
		/// Modal style makes the property grid show an ellipsis button that runs EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.Modal;
			
			return base.GetEditStyle(context);
		}
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			if (context!=null && context.Instance != null)
				return true;

			return false;
		}
		/// <summary>
		/// The image is scaled into the small preview box the grid supplies; if it is not an Image
		/// or drawing throws, the box is filled with the window colour instead.
		/// </summary>
		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Context!=null && e.Context.Instance != null)
			{
				Image image	= e.Value as Image;
				if (image!=null)
				{
					try
					{
						e.Graphics.DrawImage(image,e.Bounds,
							0,0,image.Width,image.Height,GraphicsUnit.Pixel);
						return;
					}catch{}
				}
				e.Graphics.FillRectangle(SystemBrushes.Window,e.Bounds);
			}
		}
    }
	#endregion

    #region ImageIndexConverter
	[
	Browsable(false), EditorBrowsable(EditorBrowsableState.Never)
	]
	public class ImageIndexConverter:TypeConverter	
	{
		/// <summary>
		/// Shows an image index as text: -1 becomes the "none" label, and any other index n becomes
		/// "Imagen n", e.g. 3 gives "Imagen 3".
		/// </summary>
		public ImageIndexConverter()
		{
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type) 
		{
            if (type == typeof(string))
				return true;
			
			return base.CanConvertTo (context, type);
		}
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) 
		{
            if (destinationType == typeof(string))
			{
                // value is unboxed as int, so the converter only serves integer index properties.
                if (((int)value) == -1)
                    return "(ninguno)";
                else
                    return "Imagen " + (int)value;

			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
    #endregion

    #region LargeImageIndexEditor
	[
	Browsable(false), EditorBrowsable(EditorBrowsableState.Never)
	]
	public class LargeImageIndexEditor:UITypeEditor
	{        
        
		/// <summary>
		/// Drop-down editor for an image index: it lists a -1 "none" entry plus one entry per image
		/// of the owner's large ImageList, and it returns the chosen index.
		/// </summary>
		public LargeImageIndexEditor()
        {
		}
        /// <summary>
        /// Kept in a field so the MouseUp handler can close the drop-down that EditValue opened.
        /// </summary>
        IWindowsFormsEditorService 
            edSvc = null;
        
        /// <summary>
        /// The list the owner-drawn items take their thumbnails from; set in SetEditorProps before
        /// the list is shown.
        /// </summary>
        ImageList 
            isv=null;


		// Whether the editor knows where the images of the instance's property come from.
		protected virtual bool HasImageList(object instance)
		{
			return instance is UICommand || instance is UIPanelBase;
		}

		// The images the index of the instance's property picks from.
		protected virtual ImageList GetImageList(object instance)
		{
			if (instance is UICommand)
			{
				UICommandManager commandManager = ((UICommand)instance).CommandManager;
				return commandManager != null ? commandManager.LargeImageList : null;
			}
			if (instance is UIPanelBase)
				return ((UIPanelBase)instance).PanelManager.LargeImageList;
			return null;
		}

		/// <summary>
		/// Items hold the image index, not the list position. With 3 images and imageIndex 1 the
		/// items are -1, 0, 1, 2 and position 2 is selected; an index with no match, such as 5,
		/// selects the "none" item at position 0.
		/// </summary>
		protected virtual void SetEditorProps(ImageList imageList,int imageIndex,ListBox editor)
        {
			editor.DrawItem+=new DrawItemEventHandler(editor_DrawItem);
			editor.DrawMode=DrawMode.OwnerDrawFixed;
			// Row height is the font height truncated to int plus 4 pixels, e.g. 13.6 becomes 17,
			// leaving room around the 18-pixel-wide thumbnail box.
			editor.ItemHeight = (int) (editor.Font.GetHeight())+4;
			int selectedIndex=-1;
			
			isv=imageList;
			// Agregar el item "None"
			editor.Items.Add(new NamedObject(-1,"(ninguno)"));
			if (imageList!=null)
			{
				for(int i=0;i<imageList.Images.Count;i++)
				{
                    editor.Items.Add(new NamedObject(i, "Imagen " + i));
					if (i==imageIndex)
						selectedIndex=editor.Items.Count-1;
				}
			}
			if (selectedIndex==-1)
				editor.SelectedIndex=0;
			else
				editor.SelectedIndex=selectedIndex;

			editor.BorderStyle=System.Windows.Forms.BorderStyle.None;
		}
		/// <summary>
		/// DropDownControl blocks until the drop-down closes, either by the MouseUp handler or by
		/// the user leaving it, and the selected item's index is then returned.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,object value)
		{
			if(context != null && context.Instance!=null && provider!= null)
			{
				edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc!=null)
				{
					ImageList images=null;
					object instance=null;
					if (context.Instance is ICustomTypeDescriptor)
					{
						// When the grid shows a wrapper object, GetPropertyOwner yields the real
						// object that owns the property, which is what HasImageList and
						// GetImageList test.
						instance=((ICustomTypeDescriptor)context.Instance).GetPropertyOwner(context.PropertyDescriptor);
					}
					else
					{
						instance=context.Instance;
					}
					// An owner of a type with no known image source is rejected with an exception
					// rather than shown an empty list.
					if (!HasImageList(instance))
                        throw new InvalidOperationException();
					images=GetImageList(instance);
                    ListBox editorListBox = new ListBox();
					
                    editorListBox.MouseUp+=new 
						MouseEventHandler(editorListBox_MouseUp);
                    // value must be a boxed int here; the cast throws for any other type.
                    SetEditorProps(images, (int)value, editorListBox);
					edSvc.DropDownControl(editorListBox);
					value=((NamedObject)editorListBox.SelectedItem).Object;

				}
			}
			return value;
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			
			return base.GetEditStyle(context);
		}
		
		/// <summary>
		/// Closing on mouse-up makes a single click both select an item and end the edit.
		/// </summary>
		private void editorListBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (edSvc!=null)
				edSvc.CloseDropDown();
        }
		/// <summary>
		/// Unlike EditValue, this does not need a provider; a null instance fails HasImageList, so
		/// no preview is painted for it.
		/// </summary>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object instance=null;
				if (context.Instance is ICustomTypeDescriptor)
				{
					instance=((ICustomTypeDescriptor)context.Instance).GetPropertyOwner(context.PropertyDescriptor);
				}
				else
				{
					instance=context.Instance;
				}
				if (HasImageList(instance))
					return true;

			}
			return false;
		}
		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Context!=null && e.Context.Instance != null)
			{
				ImageList images=null;
				object instance=null;
				if (e.Context.Instance is ICustomTypeDescriptor)
				{
					instance=((ICustomTypeDescriptor)e.Context.Instance).GetPropertyOwner(e.Context.PropertyDescriptor);
				}
				else
				{
					instance=e.Context.Instance;
				}
				if (HasImageList(instance))
					images=GetImageList(instance);
				// With no ImageList nothing is painted; an index outside the list, including -1,
				// or a failed draw leaves the preview filled with the window colour.
				if (images!=null)
				{
					int imageIndex=(int)e.Value;
					if (imageIndex>=0 && imageIndex < images.Images.Count)
					{
                        try
                        {
                            Image image = images.Images[imageIndex];
                            e.Graphics.DrawImage(image, e.Bounds,
                                0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                            return;
                        }
                        catch { }
					}
					e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
				}
			}
        }
 		/// <summary>
 		/// Draws one list row: a bordered 18-pixel-wide image box inset one pixel from the row
 		/// edge, then the label to its right.
 		/// </summary>
 		private void DrawImageItem(Graphics g, Rectangle r, int imageIndex,Color itemTextColor,ImageList imageList)
		{
			Rectangle rImg = new Rectangle((int)r.Left+1,(int)r.Top+1,18,r.Height-2);
			// rImg is replaced with the rectangle JNSCB.DrawBorder returns, and both the fill and
			// the image use that rectangle.
			rImg = JNSCB.DrawBorder( g,SystemPens.WindowFrame,rImg);
			g.FillRectangle(SystemBrushes.Window,rImg);
			string text="";
			if (imageIndex == -1)
			{
				text="(ninguno)";
			}
			else
			{
				if (imageList != null)
				{
					// The source rectangle is the ImageList's ImageSize, so each thumbnail is
					// scaled from the list's nominal size into the box.
					g.DrawImage(imageList.Images[imageIndex],rImg,0,0,imageList.ImageSize.Width, imageList.ImageSize.Height, GraphicsUnit.Pixel);
				}
                text = "Imagen " + imageIndex;
			}

			if (text.Length > 0)
			{
				Font font = new System.Drawing.Font("Microsoft Sans Serif",(float)8);
				// The text area starts one pixel right of the image box and takes the rest of the
				// row width less 2 pixels.
				rImg = new Rectangle((int)(rImg.Right+1), (int)r.Top, (int)r.Width-rImg.Width-2, (int)r.Height);

				StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
				format.Alignment = StringAlignment.Near;
				format.LineAlignment = StringAlignment.Center;

				// Brush and font are created per row and disposed after drawing.
				Brush textBrush = new SolidBrush(itemTextColor);
				g.DrawString(text,font,textBrush,rImg,format);
				textBrush.Dispose();
				textBrush=null;
				font.Dispose();

			}
		}
		private void editor_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index != -1)
			{
				// The item's stored index, not e.Index, decides which image is drawn, since row 0
				// is the -1 "none" entry.
				NamedObject objectTmp = (NamedObject)((ListBox)sender).Items[e.Index];	
				int tag=(int)objectTmp.Object;
				DrawImageItem(e.Graphics,e.Bounds,tag,e.ForeColor,isv);
			}
		}

	}
    #endregion

    #region SmallImageIndexEditor
	/// <summary>
	/// Picks the index of a small image: from the command manager's, panel manager's, tab control's, status
	/// bar's or control's ImageList.
	/// </summary>
	[
	Browsable(false), EditorBrowsable(EditorBrowsableState.Never)
	]
	public class SmallImageIndexEditor : LargeImageIndexEditor
	{
		protected override bool HasImageList(object instance)
		{
			return instance is UICommand || instance is UIPanelBase || instance is Janus.Windows.UI.Tab.UITabPage
				|| instance is Janus.Windows.UI.StatusBar.UIStatusBarPanel
				|| instance is Janus.Windows.EditControls.UICheckBase || instance is Janus.Windows.EditControls.UIGroupBox;
		}

		/// <summary>
		/// Same owner types as the base check plus tab pages, status bar panels and check and group
		/// controls, but each reads the owner's small ImageList; a missing manager, tab control or
		/// bar yields null.
		/// </summary>
		protected override ImageList GetImageList(object instance)
		{
			if (instance is UICommand)
			{
				UICommandManager commandManager = ((UICommand)instance).CommandManager;
				return commandManager != null ? commandManager.ImageList : null;
			}
			if (instance is UIPanelBase)
			{
				UIPanelManager manager = ((UIPanelBase)instance).PanelManager;
				return manager != null ? manager.ImageList : null;
			}
			if (instance is Janus.Windows.UI.Tab.UITabPage)
			{
				Janus.Windows.UI.Tab.UITab tab = ((Janus.Windows.UI.Tab.UITabPage)instance).TabControl;
				return tab != null ? tab.ImageList : null;
			}
			if (instance is Janus.Windows.UI.StatusBar.UIStatusBarPanel)
			{
				Janus.Windows.UI.StatusBar.UIStatusBarPanel panel = (Janus.Windows.UI.StatusBar.UIStatusBarPanel)instance;
				// A panel not yet attached to a collection or bar has no list, so null is returned
				// and only the "none" entry is offered.
				return panel.panels != null && panel.panels.bar != null ? panel.panels.bar.ImageList : null;
			}
			if (instance is Janus.Windows.EditControls.UICheckBase)
				return ((Janus.Windows.EditControls.UICheckBase)instance).ImageList;
			if (instance is Janus.Windows.EditControls.UIGroupBox)
				return ((Janus.Windows.EditControls.UIGroupBox)instance).ImageList;
			return null;
		}
	}
    #endregion

    #region InnerContainerDesigner

    public class InnerContainerDesigner : ParentControlDesigner
    {
        #region Constructor

        public InnerContainerDesigner()
		{
		}

		
		#endregion
	}
    #endregion

    #region JanusTabDesigner
	/// <summary>
	/// Designer for UITab that adds verbs to add and remove pages and lets clicks on tab headers
	/// switch pages at design time.
	/// </summary>
	public class JanusTabDesigner : ParentControlDesigner
	{
		#region Verbs
		public override DesignerVerbCollection Verbs 
		{
			get
			{
				DesignerVerb[] verbs=
				{
					new DesignerVerb("Agregar ficha",new EventHandler(OnAdd)),
					new DesignerVerb("Quitar ficha",new EventHandler(OnRemove))
				};

				return new DesignerVerbCollection(verbs);
			}
		}
		private void OnAdd(object sender, EventArgs e)
		{

			if (Control is UITab)
			{
				UITab tab=(UITab)Control;
				// New pages are always appended at the end of the TabPages collection.
				tab.TabPages.Add(new UITabPage("Ficha adicional"));
			}
		}
		/// <summary>
		/// Removes only the selected page; exceptions from the removal are shown in a message box
		/// instead of reaching the designer.
		/// </summary>
		private void OnRemove(object sender, EventArgs e)
		{

			if (Control is UITab)
			{
				try
				{
					UITab tab=(UITab)Control;
					if (tab.SelectedTab!=null)
					{
						tab.TabPages.Remove(tab.SelectedTab);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		#endregion

		#region WndProc
		protected override void WndProc(ref Message msg)
		{
			UITab tab=(UITab)Control;
			switch (msg.Msg)
			{
				// A left click on a tab element goes straight to the control's default handling,
				// so the tab switches as at run time, and the clicked page then becomes the
				// designer's selected component.
				case 513://WM_LBUTTONDOWN: 
					// The message's own coordinates are not used; the current cursor position is
					// converted to tab client coordinates instead.
					Point pt=Cursor.Position;
					pt=tab.PointToClient(pt);
					TabElement tabItem=tab.GetElementAt(pt.X,pt.Y);
					if (tabItem!=null)
					{
						base.DefWndProc(ref msg);
						if (tabItem.TabPage!=null)
						{
							// Update repaints the tab before the selection changes.
							tab.Update();
							ISelectionService selectionService = (ISelectionService)GetService(typeof(ISelectionService));
							if (selectionService != null)
							{
								ArrayList components=new ArrayList();
								components.Add(tabItem.TabPage);
								selectionService.SetSelectedComponents(components);
							}
						}
						return;
					}
					// A click not on a tab element falls through to the designer's normal handling
					// below.
					break;
				default:
					base.WndProc(ref msg);
					return;
            }
            base.WndProc(ref msg);
        }

		#endregion

		/// <summary>
		/// Reports a BackColor change from Color.Empty to the current colour through the component
		/// change service.
		/// </summary>
		private void SetBackColor()
		{
			PropertyDescriptor propBackColor =  TypeDescriptor.GetProperties(Control)["BackColor"];
			RaiseComponentChanging(propBackColor);
			RaiseComponentChanged(propBackColor, System.Drawing.Color.Empty, Control.BackColor);
		}
		
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			// Drag-drop lets controls be dropped onto the tab; the grid is hidden on the tab
			// itself but shown on its pages.
			EnableDragDrop(true);
			DrawGrid=false;
        }
    }
	#endregion

	#region JanusTabPageDesigner

    public class JanusTabPageDesigner : ScrollableControlDesigner
    {
        #region Constructor
		public JanusTabPageDesigner()
		{
		}
		#endregion

		#region SelectionRules

		/// <summary>
		/// Visible without Moveable or Sizeable flags, so the page shows selection but offers no
		/// move or resize handles in the designer.
		/// </summary>
		public override SelectionRules SelectionRules 
		{
			get
			{
                return SelectionRules.Visible | SelectionRules.Locked;
			}
        }
        #endregion

		#region Initialize

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			DrawGrid=true;
		}
		#endregion
	}
	#endregion
}
