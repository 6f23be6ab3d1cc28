// Stand-in for the server's scopes of script variables: int constants (the scripts use them as indexes) and a value type for an optional scope.
using System;
using System.Collections;
using System.Globalization;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.Compiler
{
	public struct ValdazaVariableScopeEnum
	{
		public const int Local = 0, Context = 1, PAGE = 2, SESSION = 3, GLOBAL = 4, COOKIE = 5, THREAD = 6, Design = 7;
		private static readonly string[] s_names = { "Local", "Context", "PAGE", "SESSION", "GLOBAL", "COOKIE", "THREAD", "Design" };

		private readonly int _value;

		public ValdazaVariableScopeEnum(int value) { _value = value; }

		public static implicit operator ValdazaVariableScopeEnum(int value) { return new ValdazaVariableScopeEnum(value); }
		public static implicit operator int(ValdazaVariableScopeEnum scope) { return scope._value; }
		public static bool operator ==(ValdazaVariableScopeEnum a, ValdazaVariableScopeEnum b) { return a._value == b._value; }
		public static bool operator !=(ValdazaVariableScopeEnum a, ValdazaVariableScopeEnum b) { return a._value != b._value; }

		public override bool Equals(object obj) { return obj is ValdazaVariableScopeEnum && ((ValdazaVariableScopeEnum) obj)._value == _value; }
		public override int GetHashCode() { return _value; }
		public override string ToString() { return _value >= 0 && _value < s_names.Length ? s_names[_value] : _value.ToString(); }

		/// <summary>The scope of its name (as a page definition writes it), case ignored.</summary>
		public static ValdazaVariableScopeEnum Parse(string name)
		{
			for (int i = 0; i < s_names.Length; i++)
				if (string.Equals(s_names[i], name, StringComparison.OrdinalIgnoreCase)) return i;
			throw new ArgumentException("unknown variable scope: " + name);
		}
	}
}
