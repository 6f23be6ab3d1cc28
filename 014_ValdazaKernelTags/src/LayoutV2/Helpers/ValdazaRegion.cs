namespace Valdaza.Kernel.Tags.LayoutV2.Helpers
{
    using Valdaza.Kernel.Core.Compiler;
    public interface ValdazaRegion {
 

		/// <summary>
		/// Constructs the rendering contribution of the "generalized layout region" as
		/// part of the overall rendering contribution of the enclosing layout control
		/// </summary>
		/// <returns>An integer value indicating the result of rendering</returns>
		int Render();

		/// <summary>
		/// Gets the value that determines how this "generalized layout object" is related
		/// to the enclosing layout control with which it might be associated.
		/// </summary>
		int Align {
			get;
		}

		/// <summary>
		/// Gets the value of the rendering convention to be used if the current region
		/// is along the border of the enclosing layout control. A region "along the border" 
		/// has an egde that is part of the edgee of the containing layout control, that is 
		/// the rectangle which circumscribes the area covered by all of the regions which 
		/// compose the layout. The ZIndex convention indicates at which level this "region"
		/// is physically rendered with respect to the background image of the containing
		/// "table". Internal edges of the "layout rectangle" are not affected by this convention
		/// as the layout control itself cannot have borders other than its outermost edges.
		/// </summary>
		int ZIndex {
			get;
		}

		/// <summary>
		/// Returns the value of the Layout Color.
		/// </summary>
		/// <param name="ctx">The evaluation context.</param>
		string GetBackgroundColor(ProgEvalContext ctx);
	
		/// <summary>
		/// Returns the value of the Region Name.
		/// </summary>
		/// <param name="ctx">The evaluation context.</param>
		string GetName(ProgEvalContext ctx);


        bool GetStretch(ProgEvalContext ctx);

        string GetWidth(ProgEvalContext ctx);

        string GetHeight(ProgEvalContext ctx);
    }
}
