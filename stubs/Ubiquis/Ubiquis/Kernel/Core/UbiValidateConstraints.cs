// Stand-in for the host kernel's edit constraints gathered for a bound field.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiValidateConstraints
	{
	}
}
