/*
 * Internal contract for layouts that write styles to an HtmlTextWriter or a StringBuilder, and
 * report their owner and whether they are default or scheme layouts.
 */
using System.Web.UI;
using System.Text;

namespace Janus.Web.GridEX.StyleLayout
{
	internal interface IStyleLayout
	{
		void ApplyStyle(HtmlTextWriter output);
		void ApplyChildStyle(HtmlTextWriter output);
		void AppendStyleDefinition(StringBuilder builder);
		StyleOwner StyleOwner { get; }
		bool IsDefaultLayout { get; }
		bool IsSchemeLayout { get; }
	}
}
