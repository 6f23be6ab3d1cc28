// Stand-in for the server's attribute declaration: one typed attribute of a tag class, kept in its factory's property bag.
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Globalization;
using System.Reflection;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.CoreElements
{
	public class UbiValdazaProperty
	{
		private readonly UbiClass _owner;
		private readonly string _name;
		private readonly string _attributeName;
		private readonly UbiDomain _domain;
		private readonly ValdazaExpressionModeEnum _mode;
		private PropertyInfo _clrProperty;

		public UbiValdazaProperty(UbiClass owner, string name, string attributeName, UbiDomain domain)
			: this(owner, name, attributeName, domain, ValdazaExpressionModeEnum.Expression)
		{
		}

		public UbiValdazaProperty(UbiClass owner, string name, string attributeName, UbiDomain domain, ValdazaExpressionModeEnum mode)
		{
			_owner = owner;
			_name = name;
			_attributeName = attributeName;
			_domain = domain;
			_mode = mode;
			if (owner != null) owner.AddProperty(this);
		}

		public UbiClass Owner { get { return _owner; } }
		public string Name { get { return _name; } }
		public string AttributeName { get { return _attributeName; } }
		public UbiDomain Domain { get { return _domain; } }
		public ValdazaExpressionModeEnum Mode { get { return _mode; } }

		/// <summary>The public property of the tag class that the attribute sets: the one of its name declared lowest.</summary>
		public PropertyInfo ClrProperty
		{
			get
			{
				if (_clrProperty == null && _owner != null && _owner.Type != null)
					for (Type t = _owner.Type; t != null && _clrProperty == null; t = t.BaseType)
						_clrProperty = t.GetProperty(_name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly);
				return _clrProperty;
			}
		}

		public override string ToString() { return _owner + "." + _name + " (" + _attributeName + ")"; }
	}
}
