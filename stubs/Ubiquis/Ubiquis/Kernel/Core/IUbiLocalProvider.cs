// Stand-in for the host kernel's provider of localised strings.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public interface IUbiLocalProvider
	{
		string GetLocalizedString(string key, bool returnKeyIfMissing);
	}
}
