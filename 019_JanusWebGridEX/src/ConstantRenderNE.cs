// Stand-in for the missing ConstantRenderNE class: its constants are hidden strings (view-state keys), which stay
// hidden, so each constant holds its own name unchanged.
namespace Janus.Web.GridEX
{
	internal static class ConstantRenderNE
	{
		internal const string m_encodingph = "m_encodingph";
	}
}
