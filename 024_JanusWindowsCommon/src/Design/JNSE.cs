using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Janus.Windows.Common.Design
{
    internal class JNSE : UserControl, ITypeDescriptorContext
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnMenu;

        // Variables
        private Color borderColor = SystemColors.ControlDark;
        internal object dg;
        private ITypeDescriptorContext context;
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

        internal JNSE()
        {
            this.InitializeComponent();
        }

        internal int dj;
        private JanusSuperTip superTip;
        internal PropertyDescriptor dl;
        internal PropertyDescriptor dm;
        internal PropertyDescriptor dn;

        internal void a(object component, JanusSuperTip tip, string imagePropertyName, string imageIndexPropertyName, string imageKeyPropertyName, ITypeDescriptorContext typeContext, IServiceProvider provider)
        {
            this.superTip = tip;
            this.dg = component;
            this.context = typeContext;
            this.serviceProvider = provider;
            this.dj = 0;
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
            this.dl = properties.Find(imagePropertyName, true);
            this.dm = properties.Find(imageIndexPropertyName, true);
            this.dn = properties.Find(imageKeyPropertyName, true);
            this.UpdateImageMode();
        }

        private void UpdateImageMode()
        {
            if (this.dl.ShouldSerializeValue(this.dg))
                this.dj = 0;
            else if (this.dn.ShouldSerializeValue(this.dg))
            {
                this.dj = 1;
            }
            else
            {
                if (this.dm.ShouldSerializeValue(this.dg))
                    this.dj = 2;
            }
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

            int imageSize = (base.Height - 6);
            Pen borderPen = new Pen(this.borderColor);

            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            format.FormatFlags = StringFormatFlags.NoWrap;

            // Set Label
            string label;
            switch (this.dj)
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

            bounds.Width -= 1;
            bounds.Height -= 1;
            e.Graphics.DrawRectangle(borderPen, Rectangle.Inflate(bounds, 1, 1));

            // Set draw Rectangle
            bounds = new Rectangle(this.ClientRectangle.X + imageSize + 6, (this.ClientRectangle.Top + 1), (this.ClientRectangle.Width - imageSize - 8), (this.ClientRectangle.Height - 2));

            // Set draw Brush
            Brush textBrush = new SolidBrush(this.ForeColor);

            // Set draw String
            string text = "";

            if (image == null)
            {
                text = "Sin imagen";
            }
            else
            {
                switch (this.dj)
                {
                    case 0:
                        text = image.GetType().Name;
                        break;
                    case 1:
                        text = (string)this.dn.GetValue(this.dg);
                        break;
                    case 2:
                        int index = (int)this.dm.GetValue(this.dg);

                        text = "Imagen " + Convert.ToString(index);
                        break;
                }
            }

            text = label + ": " + text;
            e.Graphics.DrawString(text, this.Font, textBrush, bounds, format);
            textBrush.Dispose();
            format.Dispose();

            // Set draw Rectangle
            bounds = this.ClientRectangle;
            bounds.Width -= 1;
            bounds.Height -= 1;
            e.Graphics.DrawRectangle(borderPen, bounds);

            // Dispose
            borderPen.Dispose();
        }

        private Image CurrentImage
        {
            get
            {
                Image image = null;
                if (this.dg != null)
                {
                    switch (this.dj)
                    {
                        case 0:
                            if (this.dl != null)
                            {
                                image = (Image)this.dl.GetValue(this.dg);
                            }
                            break;

                        case 1:
                            if (this.dn != null)
                            {
                                string text = (string)this.dn.GetValue(this.dg);
                                if ((text.Length > 0) && (this.superTip != null) && (this.superTip.ImageList != null) && this.superTip.ImageList.Images.ContainsKey(text))
                                {
                                    image = this.superTip.ImageList.Images[text];
                                }
                            }
                            break;

                        case 2:
                            if (this.dm != null)
                            {
                                int imageIndex = (int)this.dm.GetValue(this.dg);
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

        internal void d()
        {
            if (this.dg != null)
            {
                this.dl.SetValue(this.dg, null);
                this.dm.SetValue(this.dg, -1);
                this.dn.SetValue(this.dg, "");
            }
        }

        internal void e()
        {
            if ((this.dg != null) && (this.dl != null))
            {
                UITypeEditor editor = this.dl.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
                if (editor != null)
                {
                    this.dl.SetValue(this.dg, editor.EditValue(this, this.serviceProvider, this.dl.GetValue(this.dg)));
                }
            }
        }

        internal void f()
        {
            if (this.dg != null)
            {
                JNSD dialog = new JNSD();
                string keyOfImage = dialog.a(base.FindForm(), this.superTip.ImageList, (string)this.dn.GetValue(this.dg));
                if (keyOfImage != null)
                {
                    this.dn.SetValue(this.dg, keyOfImage);
                }
                dialog.Dispose();
            }
        }

        internal void g()
        {
            if (this.dg != null)
            {
                JNSD dialog = new JNSD();
                object indexOfImage = dialog.a(base.FindForm(), this.superTip.ImageList, (int)this.dm.GetValue(this.dg));
                if (indexOfImage != null)
                {
                    this.dm.SetValue(this.dg, indexOfImage);
                }
                dialog.Dispose();
            }
        }

        private void btnMenu_Click(object sender, EventArgs e)
        {
            JNSI dialog = new JNSI();
            if (dialog.a(this) == DialogResult.OK)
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
                return this.dl;
            }
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return this.superTip.Site.GetService(serviceType);
        }
    }
}
