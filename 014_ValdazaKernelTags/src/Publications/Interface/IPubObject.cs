 	namespace Valdaza.Kernel.Tags.Publications.Interface
{
	using Valdaza.Kernel.Core.Compiler;
	using Valdaza.Kernel.Core.Render;
	
public interface IPubObject {
 

		/// <summary>
		/// Returns the publication object for the rendering context.
		/// </summary>
		IPubObject GetPubObject(RenderingContext ctx);

		/// <summary>
		/// Gets the Name of the object.
		/// </summary>
		string GetName(ProgEvalContext ctx);
}
}
