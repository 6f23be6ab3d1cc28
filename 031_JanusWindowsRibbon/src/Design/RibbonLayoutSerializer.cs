using System;
using Janus.Windows.Common.Design;

namespace Janus.Windows.Ribbon.Design
{
	/// <summary>
	/// Writes a <see cref="RibbonLayout"/> into the designer's code under its ribbon's name.
	/// </summary>
	public class RibbonLayoutSerializer : JanusLayoutSerializer
	{
		protected override Type LayoutType
		{
			get { return typeof(RibbonLayout); }
		}
	}
}
