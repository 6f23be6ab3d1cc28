// Stand-in for the shared library's attribute naming the resources that localise a class's property names.
using System;

namespace Sage.Shared.Core
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class GlobalizedObjectAttribute : Attribute
	{
		private readonly string _resourceName;

		public GlobalizedObjectAttribute(string resourceName) { _resourceName = resourceName; }

		public string ResourceName { get { return _resourceName; } }
	}
}
