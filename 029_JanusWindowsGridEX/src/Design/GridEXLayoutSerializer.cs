using System;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Design;

namespace Janus.Windows.GridEX.Design
{
	public class GridEXLayoutSerializer : JanusLayoutSerializer
	{
		/// <summary>
		/// El tipo que la clase <see cref="JanusLayoutSerializer"/> utilizará
		/// internamente para serializar y recuperar de un Layout.
		/// </summary>
		protected override Type LayoutType
		{
			get {return typeof(GridEXLayout);}
		}
	}
}
