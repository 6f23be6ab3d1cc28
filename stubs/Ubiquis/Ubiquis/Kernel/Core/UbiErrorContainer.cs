// Stand-in for the host kernel's container of form errors.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiErrorContainer : ArrayList
	{
	}
}
