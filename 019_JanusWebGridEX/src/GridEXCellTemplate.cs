using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Represents a container for custom templates used to format cells in a GridEXTable.
	/// </summary>
	[ToolboxItem(false),ParseChildren(true,"CellTemplate"),PersistChildren(false)]
	public class GridEXCellTemplate : System.Web.UI.WebControls.WebControl,INamingContainer
	{
		internal GridEXCell _Cell;
		
        private ITemplate templateValue;
		/// <summary>
		/// Initializes a new instance of the <see cref="GridEXCellTemplate"/>.
		/// </summary>
        public GridEXCellTemplate() : base()
        {
			this.TrackViewState();
        }
		internal GridEXCellTemplate(GridEXCell cell) : this()
		{
			this._Cell=cell;
			this.ID=string.Format("CellTemplate{0}",cell.GetColumnIndex());
		}
		
		/// <summary>
		/// Returns HtmlTextWriterTag.Div.
		/// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }
		/// <summary>
		/// Returns the GridEXCell linked to the current template.
		/// </summary>
		public GridEXCell Cell
		{
			get
			{
				return _Cell;
			}
		}
		/// <summary>
		/// Returns the display value of the current Cell.
		/// </summary>
		public object Value
		{
			get
			{
				return _Cell.Value;
			}
		}
		/// <summary>
		/// Returns the display text of the current Cell.
		/// </summary>
		public string Text 
		{
			get
			{
				return _Cell.Text;
			}
		}
		/// <summary>
		/// Returns the GridEXRow linked to the current Cell.
		/// </summary>
		public GridEXRow Row
		{
			get
			{
				return _Cell.Row;
			}
		}

		/// <summary>
		/// Returns the template this instance uses to render cell contents.
		/// </summary>
        [Browsable(false),EditorBrowsable(EditorBrowsableState.Never),PersistenceMode(PersistenceMode.InnerProperty),
        DefaultValue(null)]
        public ITemplate CellTemplate 
        {
            get 
            {
                return this.templateValue;
            }
            set 
            {
                this.templateValue = value;
            }
        }
	

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            base.AddAttributesToRender(writer);
        }


        /// <summary>
        /// Saves the view state of the cell template.
        /// </summary>
        /// <returns>The view state state of the cell template.</returns>
		protected override object SaveViewState ()
		{
			return base.SaveViewState ();
		}
        /// <summary>
        /// Loads a previously saved view state.
        /// </summary>
        /// <param name="savedState">The state to load.</param>
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
		}
    }
}
