// Stand-in for the host designer's editable drop-down converter (named only in [TypeConverter] attributes).
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiEditableDropDownConverter : System.ComponentModel.StringConverter
	{
	}
}
