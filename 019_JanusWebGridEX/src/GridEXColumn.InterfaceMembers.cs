/*
 * Implements the explicit interface members that let a grid column report its owning grid and take
 * part in XML layout persistence. Saving a layout validates the column, writes its own values, and
 * then appends each of three style objects that is set and not empty, each under a fixed key.
 */
namespace Janus.Web.GridEX {
    using System;
    using System.Drawing.Design;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Janus.Web.GridEX.Data;
    using Janus.Web.GridEX.StyleLayout;
    using Janus.Web.GridEX.Design;
    using System.Globalization;
    using System.Drawing.Drawing2D;
    using Janus.Data;
    using Janus.Web.Common;
    using Janus.Windows.Common.Layouts;

    /// <summary>
    /// Provides columns declaration for a GridEX table.
    /// </summary>
    public partial class GridEXColumn : JanusFieldBase, IJanusXmlLayoutsSupport, IGridEXColumnDesigner, IGridEXOwner, IStateManager, IParserAccessor { 
        #region IGridEXOwner Members

        GridEX IGridEXOwner.GridEX {
            get {
                return this.GridEX;
            }
        }

        /// <summary>
        /// Returns the same owning grid object that the GridEX property returns.
        /// </summary>
        WebControl IGridEXOwner.Control {
            get {
                return this.GridEX;
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection {
            get { return false; }
        }

        /// <summary>
        /// Layout entries for a column are identified by its Key. IsCollection being false marks
        /// the column as a single item.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier {
            get { return this.Key; }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer) {
            // Validation runs before anything is written for this column.
            this.Validate();
            this.Serialize(writer);
            this.SerializeHeaderStyles(writer);
        }

        /// <summary>
        /// Null or empty styles are skipped, so a column with no style settings adds no style
        /// entries. The keys do not match the field names, so code that reads a layout must use the
        /// keys exactly as written here.
        /// </summary>
        private void SerializeHeaderStyles(JanusLayoutWriter layoutWriter) 
        {
            if (this._cellStyle != null && 
                !this._cellStyle.IsEmpty)
                layoutWriter.AddValue("HeaderStyle", this._cellStyle);
                        
            if (this._headerStyle != null &&
                !this._headerStyle.IsEmpty)
                layoutWriter.AddValue("OnHeaderStyle", this._headerStyle);

            if (this._imageStyle != null &&
                !this._imageStyle.IsEmpty)
                layoutWriter.AddValue("OffHeaderStyle", this._imageStyle);
        }
        #endregion
    }
}
