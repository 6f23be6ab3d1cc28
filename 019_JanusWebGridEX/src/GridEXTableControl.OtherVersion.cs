namespace Janus.Web.GridEX
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Printing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Janus.Web.GridEX.Internal;
    using Janus.Web.GridEX.EditControls;

    internal partial class GridEXTableControl : WebControl, INamingContainer
    {
        internal int TotalWidth
        {
            get
            {
                if (this.totalWidth == -1) {
                    int num = 0;
                    num = (num + this.GroupedRowWidth);
                    
                    if ((this.Grid.Hierarchical && (this.Grid.HierarchicalMode == HierarchicalMode.UseChildTables))) {
                        num = (num + this.Grid.GC());
                    }
                    
                    if (num > 0) {
                        this.totalWidth = num;
                    }
                }
                
                return this.totalWidth;
            }
        }
        internal void RegisterDefaultStyle()
        {
            this.Grid.SK();
            GridEXFormatStyle defaultStyle = this.Grid.l();
            defaultStyle.Key = (this.Grid.Name + "_DefaultStyle");
            
            if (this.Grid.o()) {
                defaultStyle.BorderStyle = BorderStyle.None;
                defaultStyle.Height = Unit.Percentage(100);
            }
            
            if (!defaultStyle.IsEmpty) {
                Janus.Web.GridEX.Internal.Style style = new Janus.Web.GridEX.Internal.Style(StyleType.RowDefault, defaultStyle);
                this.Grid.SB(style);
            }
        }
        internal void Unload()
        {
            this.Grid.SL();
            foreach (GridEXTable t in this.Grid.ChildTables) {
                t.HI().Unload();
            }
        }
        internal void AppendClientData(StringBuilder value)
        {
            if (((this.Grid.ParentTable != null) && (this.Grid.ChildLoadingMode == ChildLoadingMode.OnDemand) && !this.Grid.t())) {
                return;
            }
            
            this.b(value);
            if ((this.Grid.a_1() && !this.Grid.T())) {
                this.RegisterHiddenState();
            }

            foreach (GridEXTable child in this.Grid.ChildTables) {
                child.HI().AppendClientData(value);
            }
        }
        private void RegisterHiddenState()
        {
            if (((this.Grid.b() == InheritableBoolean.True) || (this.Grid.c() == InheritableBoolean.True))) {
                this.Grid.Page.ClientScript.RegisterHiddenField(String.Format("ClientAPI_{0}", this.Grid.Name), String.Empty);
            }
        }
        private void AddContainerStyle(HtmlTextWriter output, GridEXFormatStyle style)
        {
            if ((style != null)) {
                if (!style.BackColor.IsEmpty && (this.Grid.o() == false) && (this.Grid.p() == false) && (style.Z() == false)) {
                    output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(style.BackColor));
                }
            }
            
            output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
            if ((((this.Grid.ParentTable == null) && this.Grid.n()) && (this.Grid.TotalRowPosition == TotalRowPosition.BottomFixed)) == false) {
                output.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
            }
            
            if (!this.Grid.e()) {
                output.AddStyleAttribute(HtmlTextWriterStyle.Left, "0px");
            }
            
            if (style != null && !style.Height.IsEmpty) {
                output.AddStyleAttribute(HtmlTextWriterStyle.Height, style.Height.ToString());
            }
        }
        private void AddTableStyle(HtmlTextWriter output, bool autoResizeFirstTime, GridEXFormatStyle style)
        {
            if (this.Grid.ColumnAutoResize) {
                if (!this.Grid.k()) {
                    output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
                }
                
                if (this.Grid.v()) {
                    output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                }
            }
            
            if (autoResizeFirstTime == false) {
                output.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            }
            
            if ((this.Grid.A() == false) && (this.Grid.v() == false)) {
                output.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
            }
            
            if (((style != null) && !style.u())) {
                style.c(output);
            }
            
            if (style != null && style.Z()) {
                output.AddAttribute(HtmlTextWriterAttribute.Class, style.CssClass);
            }
        }
        private void AddScrollAreaStyle(HtmlTextWriter output, bool autoResizeFirstTime)
        {
            output.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
            if (!this.Grid.BackColor.IsEmpty) {
                output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(this.Grid.BackColor));
            }
            
            output.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            if ((autoResizeFirstTime == false)) {
                if ((this.Grid.ColumnAutoResize && this.Grid.b())) {
                    
                    if (!this.Grid.Height.IsEmpty) {
                        if ((this.Grid.Height.Type != UnitType.Percentage)) {
                            if ((this.Grid.Height.Type == UnitType.Pixel)) {
                                int value = (GridEXHelper.toPixels(this.Grid.Height) - this.Grid.e());
                                output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(value).ToString());
                            }
                            else {
                                output.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Grid.Height.ToString());
                            }
                        }
                    }
                    
                    if ((this.Grid.e() == false)) {
                        output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "visible");
                    }
                    else {
                        if ((this.Grid.h() == false)) {
                            
                            output.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "auto");
                            if (this.scrollVertically == true) {
                                output.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "auto");
                            }
                            else {
                                output.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "visible");
                            }
                        }
                        else {
                            output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "visible");
                            output.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "auto");
                        }
                    }
                }
                else {
                    if (!this.Grid.Height.IsEmpty && (!this.Grid.b() || (this.Grid.Height.Type == UnitType.Percentage) == false)) {
                        if ((this.Grid.Height.Type == UnitType.Pixel)) {
                            int value = (GridEXHelper.toPixels(this.Grid.Height) - this.Grid.e());
                            output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(value).ToString());
                        }
                        else {
                            output.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Grid.Height.ToString());
                        }
                    }
                    
                    if ((this.Grid.e() == false)) {
                        output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "visible");
                    }
                    else {
                        if (!this.Grid.Width.IsEmpty) {
                            if (((this.Grid.RootTable.n() && (this.Grid.TotalRowPosition == TotalRowPosition.BottomFixed)) && !this.Grid.Width.IsEmpty && (this.Grid.Width.Type == UnitType.Pixel))) {
                                output.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "auto");
                            }
                            else {
                                output.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "visible");
                            }
                        }
                        
                        if (this.scrollVertically == true) {
                            output.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "auto");
                        }
                        else {
                            output.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "visible");
                        }
                    }
                }
            }
            else {
                output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
            }
        }
    }
}
