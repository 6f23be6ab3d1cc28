/*
 * Provides a one-line designer editor that shows and changes the image of a component tied to a
 * JanusSuperTip. The image can come from one of three properties: a direct Image, an ImageKey, or
 * an ImageIndex into the tip's ImageList. Initialize must run before painting: it finds the three
 * property descriptors by name and picks the mode from whichever one ShouldSerializeValue reports
 * as set. OnPaint draws a thumbnail from CurrentImage plus a label naming the mode and value, and
 * the '...' button opens ImageSourceDialog and recomputes the mode on OK. The control also serves
 * as the ITypeDescriptorContext and service provider for the Image property's UITypeEditor,
 * forwarding both roles to the tip.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Janus.Windows.Common.Design
{
    internal class SuperTipImageEditor : UserControl, ITypeDescriptorContext
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnMenu;

        // Variables
        private Color borderColor = SystemColors.ControlDark;
        /// <summary>
        /// Object whose image properties are read and written; the edit methods do nothing while it
        /// is null.
        /// </summary>
        internal object component;
        private ITypeDescriptorContext context;
        /// <summary>
        /// Handed to UITypeEditor.EditValue in EditImage.
        /// </summary>
        private IServiceProvider serviceProvider;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnMenu = new Button();
            this.SuspendLayout();
            this.btnMenu.Dock = DockStyle.Right;
            this.btnMenu.Location = new Point(0xd3, 0);
            this.btnMenu.Name = "btnMenu";
            this.btnMenu.Size = new Size(0x18, 0x16);
            this.btnMenu.TabIndex = 0;
            this.btnMenu.Text = "...";
            this.btnMenu.TextAlign = ContentAlignment.BottomRight;
            this.btnMenu.UseVisualStyleBackColor = true;
            this.btnMenu.Click += new EventHandler(btnMenu_Click);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.btnMenu);
            this.Name = "JNSuperEditImageList";
            this.Size = new Size(0xeb, 0x16);
            this.Load += new EventHandler(this.JNSE_Load);
            this.ResumeLayout(false);
        }

        internal SuperTipImageEditor()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 0 means the Image property, 1 means ImageKey and 2 means ImageIndex; OnPaint and
        /// CurrentImage both branch on this value.
        /// </summary>
        internal int imageMode;
        private JanusSuperTip superTip;
        /// <summary>
        /// Descriptors found by name in Initialize; the true argument makes Find ignore case, and
        /// Find returns null when no property matches.
        /// </summary>
        internal PropertyDescriptor imageProperty;
        internal PropertyDescriptor imageIndexProperty;
        internal PropertyDescriptor imageKeyProperty;

        internal void Initialize(object component, JanusSuperTip tip, string imagePropertyName, string imageIndexPropertyName, string imageKeyPropertyName, ITypeDescriptorContext typeContext, IServiceProvider provider)
        {
            this.superTip = tip;
            this.component = component;
            this.context = typeContext;
            this.serviceProvider = provider;
            // Reset to 0 so that the direct Image mode is shown when none of the three properties
            // is set.
            this.imageMode = 0;
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
            this.imageProperty = properties.Find(imagePropertyName, true);
            this.imageIndexProperty = properties.Find(imageIndexPropertyName, true);
            this.imageKeyProperty = properties.Find(imageKeyPropertyName, true);
            this.UpdateImageMode();
        }

        private void UpdateImageMode()
        {
            // Priority is Image, then ImageKey, then ImageIndex; if none reports a value to
            // serialize, the previous mode is kept.
            if (this.imageProperty.ShouldSerializeValue(this.component))
                this.imageMode = 0;
            else if (this.imageKeyProperty.ShouldSerializeValue(this.component))
            {
                this.imageMode = 1;
            }
            else
            {
                if (this.imageIndexProperty.ShouldSerializeValue(this.component))
                    this.imageMode = 2;
            }
            // Repaints so the label and thumbnail match the new mode.
            base.Invalidate();
        }

        private void JNSE_Load(object sender, EventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Fill background
            Brush backBrush = new SolidBrush(base.BackColor);
            e.Graphics.FillRectangle(backBrush, base.ClientRectangle);
            backBrush.Dispose();

            // The thumbnail is a square 6 pixels shorter than the control: at the default height
            // of 22 it is 16 by 16, placed at (4,3).
            int imageSize = (base.Height - 6);
            Pen borderPen = new Pen(this.borderColor);

            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            format.FormatFlags = StringFormatFlags.NoWrap;

            // Set Label
            string label;
            switch (this.imageMode)
            {
                case 1:
                    label = "ImageKey";
                    break;

                case 2:
                    label = "ImageIndex";
                    break;

                default:
                    label = "Image";
                    break;
            }

            // Set draw Rectangle
            Rectangle bounds = new Rectangle(4, 3, imageSize, imageSize);

            // Draw Image
            Image image = this.CurrentImage;
            if (image != null)
                e.Graphics.DrawImage(image, bounds);

            // Shrinking by one and then inflating puts the outline one pixel outside the image:
            // for 16 by 16 it is drawn at (3,2) with a size of 17 by 17.
            bounds.Width -= 1;
            bounds.Height -= 1;
            e.Graphics.DrawRectangle(borderPen, Rectangle.Inflate(bounds, 1, 1));

            // Set draw Rectangle
            bounds = new Rectangle(this.ClientRectangle.X + imageSize + 6, (this.ClientRectangle.Top + 1), (this.ClientRectangle.Width - imageSize - 8), (this.ClientRectangle.Height - 2));

            // Set draw Brush
            Brush textBrush = new SolidBrush(this.ForeColor);

            // Set draw String
            string text = "";

            // With no resolved image the value reads Sin imagen, even when a key or index is set
            // but not found in the tip's ImageList.
            if (image == null)
            {
                text = "Sin imagen";
            }
            else
            {
                switch (this.imageMode)
                {
                    case 0:
                        // A direct image shows only its runtime type name, such as Bitmap.
                        text = image.GetType().Name;
                        break;
                    case 1:
                        // Reaching here means CurrentImage found the key, so it is a non-empty
                        // string.
                        text = (string)this.imageKeyProperty.GetValue(this.component);
                        break;
                    case 2:
                        int index = (int)this.imageIndexProperty.GetValue(this.component);

                        text = "Imagen " + Convert.ToString(index);
                        break;
                }
            }

            text = label + ": " + text;
            // The text fills the area right of the thumbnail: with a width of 235 and a 16-pixel
            // image it starts at x 22 and is 211 pixels wide, centred vertically and not wrapped.
            e.Graphics.DrawString(text, this.Font, textBrush, bounds, format);
            textBrush.Dispose();
            format.Dispose();

            // Set draw Rectangle
            bounds = this.ClientRectangle;
            // The outer border is shrunk by one so that its right and bottom edges fall inside the
            // client area.
            bounds.Width -= 1;
            bounds.Height -= 1;
            e.Graphics.DrawRectangle(borderPen, bounds);

            // Dispose
            borderPen.Dispose();
        }

        /// <summary>
        /// Resolves the image for the current mode, and returns null when the component, the
        /// descriptor or the tip's list is missing, or when the key or index matches no entry.
        /// </summary>
        private Image CurrentImage
        {
            get
            {
                Image image = null;
                if (this.component != null)
                {
                    switch (this.imageMode)
                    {
                        case 0:
                            if (this.imageProperty != null)
                            {
                                image = (Image)this.imageProperty.GetValue(this.component);
                            }
                            break;

                        case 1:
                            if (this.imageKeyProperty != null)
                            {
                                string text = (string)this.imageKeyProperty.GetValue(this.component);
                                // A key counts only if it is non-empty and present in the tip's
                                // ImageList.
                                if ((text.Length > 0) && (this.superTip != null) && (this.superTip.ImageList != null) && this.superTip.ImageList.Images.ContainsKey(text))
                                {
                                    image = this.superTip.ImageList.Images[text];
                                }
                            }
                            break;

                        case 2:
                            if (this.imageIndexProperty != null)
                            {
                                int imageIndex = (int)this.imageIndexProperty.GetValue(this.component);
                                // The index must lie between 0 and Count minus 1, and -1 is the
                                // value ClearImage writes for no image.
                                if (((imageIndex != -1) && (this.superTip != null)) && (((this.superTip.ImageList != null) && (imageIndex >= 0)) && (imageIndex < this.superTip.ImageList.Images.Count)))
                                {
                                    image = this.superTip.ImageList.Images[imageIndex];
                                }
                            }
                            break;
                    }
                }
                return image;
            }
        }

        /// <summary>
        /// Writes the empty value of each source (null image, index -1, empty key), after which
        /// CurrentImage yields null in every mode.
        /// </summary>
        internal void ClearImage()
        {
            if (this.component != null)
            {
                this.imageProperty.SetValue(this.component, null);
                this.imageIndexProperty.SetValue(this.component, -1);
                this.imageKeyProperty.SetValue(this.component, "");
            }
        }

        internal void EditImage()
        {
            if ((this.component != null) && (this.imageProperty != null))
            {
                UITypeEditor editor = this.imageProperty.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
                if (editor != null)
                {
                    // Passing this as the context lets the editor see the tip as Instance and the
                    // Image descriptor as PropertyDescriptor; the returned value is written back
                    // whether or not it changed.
                    this.imageProperty.SetValue(this.component, editor.EditValue(this, this.serviceProvider, this.imageProperty.GetValue(this.component)));
                }
            }
        }

        internal void PickImageKey()
        {
            if (this.component != null)
            {
                ImagePickerDialog dialog = new ImagePickerDialog();
                string keyOfImage = dialog.PickImageKey(base.FindForm(), this.superTip.ImageList, (string)this.imageKeyProperty.GetValue(this.component));
                // A null key leaves the property unchanged.
                if (keyOfImage != null)
                {
                    this.imageKeyProperty.SetValue(this.component, keyOfImage);
                }
                dialog.Dispose();
            }
        }

        internal void PickImageIndex()
        {
            if (this.component != null)
            {
                ImagePickerDialog dialog = new ImagePickerDialog();
                // The dialog returns the index as an object, and null leaves the property
                // unchanged.
                object indexOfImage = dialog.PickImageIndex(base.FindForm(), this.superTip.ImageList, (int)this.imageIndexProperty.GetValue(this.component));
                if (indexOfImage != null)
                {
                    this.imageIndexProperty.SetValue(this.component, indexOfImage);
                }
                dialog.Dispose();
            }
        }

        private void btnMenu_Click(object sender, EventArgs e)
        {
            ImageSourceDialog dialog = new ImageSourceDialog();
            // Only an OK result recomputes the mode from whichever properties are now set.
            if (dialog.ShowChoices(this) == DialogResult.OK)
            {
                this.UpdateImageMode();
            }
        }

        IContainer ITypeDescriptorContext.Container
        {
            get
            {
                return this.superTip.Container;
            }
        }

        object ITypeDescriptorContext.Instance
        {
            get
            {
                return this.superTip;
            }
        }

        /// <summary>
        /// Change notifications go nowhere, and OnComponentChanging always returns true, so editors
        /// may always proceed.
        /// </summary>
        void ITypeDescriptorContext.OnComponentChanged()
        {
        }

        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return true;
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get
            {
                return this.imageProperty;
            }
        }

        /// <summary>
        /// Service requests are answered by the tip's site, which gives the editor access to the
        /// designer's services.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            return this.superTip.Site.GetService(serviceType);
        }
    }
}
