/*
 * Defines the "fileselector" render tag, a form element that adds one plain string attribute,
 * accept, to what valdaza_formelement provides. Unlike the expression attributes of the other
 * tags, accept is stored as given and is neither parsed nor compiled. CompileExpression and
 * PropagateOperationToExpression therefore do nothing beyond delegating to the base.
 */
using System;
using System.ComponentModel;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Desktop.Design;
using Ubiquis.Kernel.Domains;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Tags.Render;
using Sage.Shared.Core;

namespace Valdaza.Kernel.Tags.Render
{
	public sealed class valdaza_fileselector : valdaza_formelement
	{
		/// <summary>
		/// Raw attribute text; neither accessor applies Format or Parse, so no expression in it is
		/// evaluated by this class.
		/// </summary>
		private string _accept;		// type of file

		public valdaza_fileselector(object parent) : base(FACTORY, parent)
		{
		}


		[Category("Scripting")]
		[Browsable(false)]
		public string Accept
		{
			get
			{
				return _accept;
			}
			set
			{
				_accept = value;
			}
		}

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);
		}

		public override bool PropagateOperationToExpression(
			UbiOperation operation,
			UbiOperationParameter parameter
			)
		{
			bool ret = true;

			ret = ret && base.PropagateOperationToExpression(operation, parameter);
			return ret;
		}

		public static Factory FACTORY = new Factory("valdaza_fileselector", "fileselector", "valdaza-render", typeof(valdaza_fileselector));

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public new class Factory : valdaza_formelement.Factory
		{
			public readonly UbiValdazaProperty AcceptProperty;			

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) 
			{
				// The attribute is declared with the string domain and no expression-mode
				// argument, the same form used for the other plain attributes of these tags.
				AcceptProperty = new UbiValdazaProperty(this, "accept", "accept", UbiString.DefaultDomain);
			}

			public override UbiSerializableObject CreateObject(object parent)
			{
				return new valdaza_fileselector(parent);
			}

			 public override bool IsEditEnabled { get { return true; } }
			
			 public override bool IsAbstract { get { return false; } }

		}
	}
}
