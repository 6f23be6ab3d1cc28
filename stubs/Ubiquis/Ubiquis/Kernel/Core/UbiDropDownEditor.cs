// Stand-in for the host designer's drop-down editor (named only in [Editor] attributes).
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiDropDownEditor : System.Drawing.Design.UITypeEditor
	{
	}
}
