/*
 * Modal dialog that fills a SchemeItemsPage from a caller's object and calls CommitChanges only
 * when OK is pressed. The constructor that takes assemblies also subscribes to
 * AppDomain.AssemblyResolve. A load the runtime cannot satisfy is then answered from that list by
 * matching the lower-cased, trimmed text that comes before the first occurrence of a marker string
 * in each full name.
 */
namespace Janus.Web.GridEX.Designer.Design.Designer
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing;
    using System.Reflection;

	/// <summary>
	/// A Dialog for Editing SchemeItems of a GridEX control.
	/// </summary>
	public class SchemeItemsDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		
		/// <summary>
		/// Stays null when the parameterless constructor is used, and then Resolve_Assembly
		/// resolves nothing.
		/// </summary>
		private System.Reflection.Assembly[] _assembliesToUse;
        private SchemeItemsPage _sItemPage;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(this.Resolve_Assembly);
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}		
		
        private void InitializeComponent()
        {
            this._sItemPage = new SchemeItemsPage();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _sItemPage
            // 
            this._sItemPage.Font = new System.Drawing.Font(a.adj("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._sItemPage.Location = new System.Drawing.Point(6, 10);
            this._sItemPage.Name = a.adj("ᓜᓌᓑᓎᓖᓎᒲᓝᓎᓖᓜᒹᓊᓐᓎᒚ");
            this._sItemPage.Size = new System.Drawing.Size(444, 344);
            this._sItemPage.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(284, 361);
            this.btnOk.Name = a.adj("ᓋᓝᓗᒸᒴ");
            this.btnOk.Size = new System.Drawing.Size(80, 24);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = a.adj("ᒸᒴ");
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(370, 360);
            this.btnCancel.Name = a.adj("ᓋᓝᓗᒬᓊᓗᓌᓎᓕ");
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = a.adj("ᒬᓊᓗᓌᓎᓕ");
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SchemeItemsDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(457, 393);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this._sItemPage);
            this.Font = new System.Drawing.Font(a.adj("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = a.adj("ᒼᓌᓑᓎᓖᓎᒲᓝᓎᓖᓜᒭᓒᓊᓕᓘᓐ");
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Text = a.adj("ᒬᓞᓜᓝᓘᓖᒉᒼᓌᓑᓎᓖᓎᒉᒮᓍᓒᓝᓘᓛ");
            this.ResumeLayout(false);

        }

		/// <summary>
		/// When using this dialog to use a control from another assembly, or within the same assembly.
		/// Then use this constructor.
		/// </summary>
		/// <param name="assembliesToUse">Pass any number of assemblies.</param>
		public SchemeItemsDialog(System.Reflection.Assembly[] assembliesToUse) 
		{
            _assembliesToUse = assembliesToUse;
            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.AssemblyResolve += new ResolveEventHandler(this.Resolve_Assembly);
            this.InitializeComponent();
		}

		/// <summary>
		/// Required for Form Designer Support.
		/// </summary>
		public SchemeItemsDialog()
		{
            // Used by the designer. No AssemblyResolve handler is attached.
            this.InitializeComponent();
		}

        /// <summary>
        /// Returns null when the marker is absent or starts the string, because pos must be greater
        /// than 0. Example: with the marker at index 8, the first 8 characters, lower-cased and
        /// trimmed, are returned.
        /// </summary>
        private string GetAssemblyName(string fullName)
        {
            int pos = fullName.IndexOf(a.adj("ᒕ"));
            if (pos > 0)
            {
                string str = fullName.Substring(0, pos).ToLower().Trim();
                return str;
            }
            return null;
        }

        /// <summary>
        /// Compares names case-insensitively with the invariant culture and returns the first
        /// listed assembly that matches. Returning null leaves the load unresolved, so the runtime
        /// reports its usual failure.
        /// </summary>
        private Assembly Resolve_Assembly(object sender, ResolveEventArgs args)
        {
            string name;
            if (_assembliesToUse != null)
            {
                name = this.GetAssemblyName(args.Name);
                foreach (Assembly assemb in _assembliesToUse)
                {
                    if (string.Compare(name, this.GetAssemblyName(assemb.FullName), true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        return assemb;
                    }
                }
            }
            return null;
        }
		
		/// <summary>
		/// Shows SchemeItemsDialog.
		/// </summary>
		public DialogResult ShowSchemeItems(object items)
		{
			// A null argument and any failure from PopulateGrid or ShowDialog are all shown in a
			// message box with the stack trace and then thrown to the caller. Otherwise the
			// dialog's result is returned.
			try
			{
				if (items == null)
					throw new ArgumentNullException();

				this._sItemPage.PopulateGrid(items);

				return this.ShowDialog();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + a.adj("ᒉᒖᒉ") + ex.StackTrace);
				throw ex;
			}
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
            // CommitChanges runs only on this path. Cancel closes without calling it.
            this._sItemPage.CommitChanges();
            this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
            this.DialogResult = DialogResult.Cancel;
			this.Close();
		}		
	}
}
