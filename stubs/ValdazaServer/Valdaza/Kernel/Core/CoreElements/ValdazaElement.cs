// Stand-in for the server's page-definition element: attributes, children, compile and the static value helpers.
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Globalization;
using System.Reflection;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.CoreElements
{
	public class ValdazaElement : UbiBaseObject
	{
		/// <summary>Stand-in for the class object of a tag: names its XML tag and prefix, creates its elements, holds its attribute declarations.</summary>
		public new class Factory : UbiBaseObject.Factory
		{
			private readonly string _valdazaTagName;
			private readonly string _valdazaTagPrefix;
			private bool _verified;

			public readonly UbiValdazaProperty NameProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
				: base(null, tp, name)
			{
				_valdazaTagName = valdazaTagName;
				_valdazaTagPrefix = valdazaTagPrefix;
				NameProperty = new UbiValdazaProperty(this, "name", "name", UbiString.DefaultDomain, ValdazaExpressionModeEnum.STATIC);
			}

			public string ValdazaTagName { get { return _valdazaTagName; } }
			public string ValdazaTagPrefix { get { return _valdazaTagPrefix; } }

			public virtual bool IsEditEnabled { get { return false; } }

			public virtual UbiSerializableObject CreateObject(object parent)
			{
				throw new UbiException("cannot alloc instance of an abstract class");
			}

			/// <summary>The attribute declaration for an XML attribute name (the one declared last, by the most derived tag), or null.</summary>
			public UbiValdazaProperty GetValdazaProperty(string attributeName)
			{
				for (int i = Properties.Count - 1; i >= 0; i--)
				{
					UbiValdazaProperty p = Properties[i] as UbiValdazaProperty;
					if (p != null && string.Equals(p.AttributeName, attributeName, StringComparison.OrdinalIgnoreCase)) return p;
				}
				return null;
			}

			/// <summary>Checks that every declared attribute has the public property of the tag class that it sets.</summary>
			public void Verify()
			{
				if (_verified) return;
				foreach (object o in Properties)
				{
					UbiValdazaProperty p = o as UbiValdazaProperty;
					if (p != null && p.ClrProperty == null)
						throw new UbiException(Name + ": attribute '" + p.AttributeName + "' has no property " + UbiString.Capitalize(p.Name));
				}
				_verified = true;
			}

			public override string ToString() { return Name; }
		}

		private ValdazaElement _parent;
		private readonly UbiArrayList _children = new UbiArrayList();
		private readonly ArrayList _attributeNames = new ArrayList();
		private readonly ArrayList _attributeValues = new ArrayList();
		private ValdazaFilePosition _filePosition;
		private bool _needCompilation = true;
		private bool _checkInProgress;
		private bool _alreadyVerify;
		private string _name;

		public ValdazaElement(Factory factory, object parent) : base(factory)
		{
			_parent = parent as ValdazaElement;
		}

		public ValdazaElement Parent { get { return _parent; } set { _parent = value; } }
		public string Name { get { return _name; } set { _name = value; } }
		/// <summary>The name the page definition gives the element (a style selector, a prog name...).</summary>
		public virtual string Identifier { get { return _name; } }
		public ValdazaFilePosition FilePosition { get { return _filePosition; } set { _filePosition = value; } }
		public ValdazaFilePosition ValdazaFilePosition { get { return _filePosition; } }

		/// <summary>The tag of the element as the page definition writes it (prefix:tag).</summary>
		public string BaseType { get { Factory f = (Factory) GetFactory(); return f.ValdazaTagPrefix + ":" + f.ValdazaTagName; } }
		public bool IsNeedCompilation { get { return _needCompilation; } }
		public bool CheckInProgress { get { return _checkInProgress; } set { _checkInProgress = value; } }
		public bool AlreadyVerify { get { return _alreadyVerify; } set { _alreadyVerify = value; } }

		public virtual string ResourceType { get { return null; } }
		public virtual bool IsElementEditable { get { return false; } }
		public virtual DesignerVerbCollection Verbs { get { return null; } }

		protected void AddVerb(DesignerVerbCollection list, string text) { list.Add(new DesignerVerb(text, delegate { })); }

		// children --------------------------------------------------------------
		public UbiArrayList Children { get { return _children; } }
		public int ChildrenCount { get { return _children.Count; } }
		public void AddChildElement(object child) { _children.Add(child); }
		public ValdazaElement GetChild(int index) { return (ValdazaElement) _children[index]; }

		public ValdazaElement GetChild(string name)
		{
			foreach (object c in _children)
			{
				ValdazaElement e = c as ValdazaElement;
				if (e != null && e.Name == name) return e;
			}
			return null;
		}

		public IEnumerator GetChildrenEnumerator() { return _children.GetEnumerator(); }

		// attributes as read from the page definition ---------------------------
		public int NbAttributes { get { return _attributeNames.Count; } }
		public string GetAttributeName(int i) { return (string) _attributeNames[i]; }
		public string GetAttributeValue(int i) { return (string) _attributeValues[i]; }

		/// <summary>
		/// Sets an XML attribute: the declared attribute's property of the tag class takes the text, converted to the property's type;
		/// a property typed object takes a value of the attribute's declared domain (a boolean attribute takes a bool).
		/// </summary>
		public void SetAttribute(string attributeName, string value)
		{
			_attributeNames.Add(attributeName);
			_attributeValues.Add(value);
			UbiValdazaProperty p = ((Factory) GetFactory()).GetValdazaProperty(attributeName);
			if (p == null || p.ClrProperty == null || !p.ClrProperty.CanWrite)
				throw new UbiException("unknown attribute " + attributeName + " on " + BaseType);
			Type type = p.ClrProperty.PropertyType == typeof(object) && p.Domain != null && p.Domain.Type != null ? p.Domain.Type : p.ClrProperty.PropertyType;
			p.ClrProperty.SetValue(this, ConvertAttribute(value, type), null);
		}

		private static object ConvertAttribute(string value, Type type)
		{
			if (type == typeof(string) || type == typeof(object)) return value;
			Type t = Nullable.GetUnderlyingType(type) ?? type;
			if (t.IsEnum) return System.Enum.Parse(t, value, true);
			MethodInfo parse = t.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string) }, null);
			if (parse != null && parse.ReturnType == t) return parse.Invoke(null, new object[] { value });
			return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
		}

		public virtual string GetName(ProgEvalContext ctx) { return _name; }
		public virtual string GetNameOrId(ProgEvalContext ctx) { return _name ?? ((Factory) GetFactory()).Name + "_" + GetHashCode().ToString("x"); }

		// compile -----------------------------------------------------------------
		public virtual void CompileI(ProgCompileContext compileContext, bool ignoreChild)
		{
			CompileExpression(compileContext);
			_needCompilation = false;
			if (ignoreChild) return;
			foreach (object c in _children)
			{
				ValdazaElement e = c as ValdazaElement;
				if (e != null) e.CompileI(compileContext, false);
			}
		}

		public void Compile(ProgCompileContext compileContext) { CompileI(compileContext, false); }

		public void Compile(ProgCompileContext compileContext, bool ignoreChild) { CompileI(compileContext, ignoreChild); }

		protected virtual void CompileExpression(ProgCompileContext compileContext) { }

		public virtual void InvalidateCache() { _needCompilation = true; }

		public virtual bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter) { return true; }

		public override bool PropagateOperation(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool ok = PropagateOperationToExpression(operation, parameter);
			foreach (object c in _children)
				ok = ok && operation.ApplyTo(c as UbiOperationTarget, parameter);
			return ok;
		}

		// static value helpers: an attribute is held as its text until compiled, then as an expression ---------------
		public static object Parse(string value) { return value; }

		/// <summary>The shared instance of a string (names of fields and methods).</summary>
		public static string MakeString(string value) { return value == null ? null : string.Intern(value); }

		public static object Compile(string key, object value, ProgCompileContext compileContext)
		{
			string text = value as string;
			if (text == null) return value;
			return compileContext.Compile(text, key);
		}

		public static UbiExpression GetExpression(object value) { return value as UbiExpression; }

		public static object GetInitialValue(object value)
		{
			UbiExpression e = value as UbiExpression;
			if (e == null) return value;
			UbiConstantExpression c = e as UbiConstantExpression;
			return c != null ? c.ConstantValue : e.Format(true);
		}

		public static object GetValue(object value, ProgEvalContext evalCtx)
		{
			UbiExpression e = value as UbiExpression;
			return e != null ? e.GetValue(evalCtx) : value;
		}

		/// <summary>The text of an attribute that needs no evaluation context (a constant).</summary>
		public static string GetStringValue(object value) { return GetStringValue(value, ProgEvalContext.Ctx); }

		public static int GetIntValue(object value) { return GetIntValue(value, ProgEvalContext.Ctx, 0); }

		public static string GetStringValue(object value, ProgEvalContext evalCtx)
		{
			object v = GetValue(value, evalCtx);
			return v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		public static bool GetBooleanValue(object value, ProgEvalContext evalCtx) { return GetBooleanValue(value, evalCtx, false); }

		public static bool GetBooleanValue(object value, ProgEvalContext evalCtx, bool defaultValue)
		{
			object v = GetValue(value, evalCtx);
			if (v == null || (v is string && ((string) v).Trim().Length == 0)) return defaultValue;
			return UbiBoolean.Unbox(v);
		}

		public static int GetIntValue(object value, ProgEvalContext evalCtx) { return GetIntValue(value, evalCtx, 0); }

		public static int GetIntValue(object value, ProgEvalContext evalCtx, int defaultValue)
		{
			object v = GetValue(value, evalCtx);
			if (v is string) return UbiInteger.Parse((string) v, defaultValue);
			return v == null ? defaultValue : UbiInteger.Unbox(v);
		}

		public static double GetDoubleValue(object value, ProgEvalContext evalCtx)
		{
			object v = GetValue(value, evalCtx);
			if (v is string) { double d; return double.TryParse((string) v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0; }
			return UbiDouble.Unbox(v);
		}

		/// <summary>The number of a font size written with a unit ("12px", "10pt").</summary>
		public static string StripFontSize(object value)
		{
			string s = Convert.ToString(GetInitialValue(value), CultureInfo.InvariantCulture);
			if (s == null) return null;
			int i = 0;
			while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '-')) i++;
			return s.Substring(0, i);
		}

		/// <summary>The text form of an attribute, as the page definition writes it.</summary>
		public string Format(object value)
		{
			UbiExpression e = value as UbiExpression;
			if (e != null) return e is UbiConstantExpression ? Convert.ToString(((UbiConstantExpression) e).ConstantValue, CultureInfo.InvariantCulture) : e.Format(true);
			return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public override string ToString() { return BaseType + (_name != null ? "#" + _name : ""); }
	}
}
