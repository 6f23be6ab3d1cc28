/*
 * Defines a menu option element whose factory declares six attributes and creates options. Prompt,
 * image, subOptionMenu and subOption are parsed from text when set. They are compiled together in
 * CompileExpression and visited by PropagateOperationToExpression, and their Get methods evaluate
 * them against a ProgEvalContext. isOpen and subPage are stored as given and read without
 * evaluation. MenuTreeBuilder evaluates each option's condition and prompt and recurses into its
 * children to build menu tree nodes.
 */
using System;
using System.ComponentModel;
using Ubiquis.Kernel.Collections;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Server;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Ubiquis.Desktop.Design;

namespace Valdaza.Kernel.Tags.Menu {
	//--------------------------------------------------------------------------
	/// <summary> ValdazaOption is a menu item owned by a menu node <see cref="ValdazaMenu"/>.
	/// here are the features of ValdazaOption 
	///    Internalizable
	///    Loadable
	///    Saveable
	///    XmlParsable
	///    ObjectTreeDebuggable
	///    Resourceable
	///</summary>
	//--------------------------------------------------------------------------
	public sealed class ValdazaOption : ValdazaRenderActionElement {
		//--------------------------------------------------------------------------
		public static  Factory FACTORY = 
				new Factory("ValdazaOption", "option", "valdaza-menu", typeof(ValdazaOption));
		//--------------------------------------------------------------------------
		//
		//ValdazaOption Factory
		//
		//--------------------------------------------------------------------------
		public class Factory : ValdazaRenderActionElement.Factory {
			/// <summary>
			/// Attribute descriptors, created once per factory in its constructor.
			/// </summary>
			public readonly UbiValdazaProperty PromptProperty;
			public readonly UbiValdazaProperty ImageProperty;
			public readonly UbiValdazaProperty IsOpenProperty;
			public readonly UbiValdazaProperty SubPageProperty;
			public readonly UbiValdazaProperty SubOptionMenuProperty;
			public readonly UbiValdazaProperty SubOptionProperty;

			//----------------------------------------------------------------------
			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) {
									
				// Prompt, image, subOptionMenu and subOption use the multi expression mode. isOpen
				// is boolean-typed, and subPage is a string without that mode.
				PromptProperty = new UbiValdazaProperty(this, "prompt", "prompt", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Multi);
				ImageProperty = new UbiValdazaProperty(this, "image", "image", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Multi);
				IsOpenProperty = new UbiValdazaProperty(this, "isOpen", "isOpen", UbiBoolean.DefaultDomain);
				SubPageProperty = new UbiValdazaProperty(this, "subPage", "subPage", UbiString.DefaultDomain);
				SubOptionMenuProperty = new UbiValdazaProperty(this, "subOptionMenu", "subOptionMenu", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Multi);
				SubOptionProperty = new UbiValdazaProperty(this, "subOption", "subOption", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Multi);

			}
			//----------------------------------------------------------------------
			public override UbiSerializableObject CreateObject(object parent) {
				return new ValdazaOption(parent);
			}
			//----------------------------------------------------------------------
			public override bool IsEditEnabled { 
				get {return true;} 
			} 
			//----------------------------------------------------------------------
			public override bool IsAbstract { 
				get {return false;} 
			} 
		}

		//--------------------------------------------------------------------------
		//
		// ValdazaOption Class
		//
		//--------------------------------------------------------------------------

		//--------------------------------------------------------------------------
		#region Properties

		//id (optional)
		//Id: string with dynamic expressions
		public override string ResourceType { 
			// Matches the menu resource type reported by ValdazaMenu.
			get {return ValdazaResourceStrings.MENU_RESOURCE;} 
		}
		//prompt (required)
		private object _prompt;
		//image (optional)
		private object _image;
		//isOpen (optional)
		private object _isOpen;
		//subpage (optional)
		private string _subPage;
		//subOptionMenu (optional)
		private object _subOptionMenu;
		//subOption (optional)
		private object _subOption;

		#endregion
		//--------------------------------------------------------------------------
		public ValdazaOption(object parent) : base(FACTORY, parent) {
		}
		//--------------------------------------------------------------------------
		//		GetPrompt
		//--------------------------------------------------------------------------
		//Prompt							(optional)
		[Category("BaseParameter")]
		[TypeConverter(typeof(UbiNullEnumConverter))]
		public string Prompt {
			get {
				// The getter formats the parsed value back to text and the setter parses text, so
				// the property goes through the parser rather than holding the raw string.
				return base.Format(_prompt);
			}
			set {
				_prompt = Parse(value);
			}
		}
		/// <summary>
		/// Evaluates the compiled prompt in the given context; MenuTreeBuilder uses the result as
		/// the node label.
		/// </summary>
		public string GetPrompt(ProgEvalContext evalCtx) {
			return GetStringValue(_prompt, evalCtx);
		}
		//--------------------------------------------------------------------------
		//		Image
		//--------------------------------------------------------------------------
		//Image (optional)
		[Category("BaseParameter")]
		public string Image {
			get {
				return base.Format(_image);
			}
			set {
				_image = Parse(value);
			}
		}
		/// <summary>
		/// Evaluated the same way as GetPrompt.
		/// </summary>
		public string GetImage(ProgEvalContext evalCtx) {
			return GetStringValue(_image, evalCtx);
		}
		//--------------------------------------------------------------------------
		//		IsOpen
		//--------------------------------------------------------------------------
		//IsOpen							(optional)
		[Category("BaseParameter")]
		[TypeConverter(typeof(UbiBooleanConverter))]
		public object IsOpen {
			// Kept exactly as assigned: not parsed and not compiled.
			get {
				return _isOpen;
			}
			set {
				_isOpen = value;
			}
		}
		public bool GetIsOpen() {
			// An unset value means closed; otherwise the stored object is unboxed as a boolean.
			if (_isOpen == null) return false;
			return UbiBoolean.Unbox(_isOpen);
		}
		//--------------------------------------------------------------------------
		//		SubPage
		//--------------------------------------------------------------------------
		//SubPage							(optional)
		[Category("BaseParameter")]
		public string SubPage {
			get {
				// Plain string with no expression handling; GetSubPage returns the same field.
				return _subPage;
			}
			set {
				_subPage = value;
			}
		}
		public string GetSubPage() {
			return _subPage;
		}
		//--------------------------------------------------------------------------
		//		ValdazaGetData SubOptionMenu
		//--------------------------------------------------------------------------
		//SubOptionMenu (optional)
		[Category("Data")]
		public string SubOptionMenu {
			get {
				return base.Format(_subOptionMenu);
			}
			set {
				_subOptionMenu =  Parse(value);
			}
		}
		public string GetSubOptionMenu(ProgEvalContext evalCtx) {
			return GetStringValue(_subOptionMenu, evalCtx);
		}
		//--------------------------------------------------------------------------
		//		ValdazaGetData SubOption
		//--------------------------------------------------------------------------
		//SubOption (optional)
		[Category("Data")]
		public string SubOption {
			get {
				return base.Format(_subOption);
			}
			set {
				_subOption = Parse(value);
			}
		}
		public string GetSubOption(ProgEvalContext evalCtx) {
			return GetStringValue(_subOption, evalCtx);
		}

		//--------------------------------------------------------------------------
		// Compile Expression
		//--------------------------------------------------------------------------
		protected override void CompileExpression(ProgCompileContext compileContext) {

			// Base compilation runs first. Each expression field is then replaced by its compiled
			// form, labelled with element and attribute name; isOpen and subPage are not compiled.
			base.CompileExpression(compileContext);

			_prompt = Compile("ValdazaOption@prompt", _prompt, compileContext);
			_image = Compile("ValdazaOption@image", _image, compileContext);
			_subOptionMenu = Compile("ValdazaOption@subOptionMenu", _subOptionMenu, compileContext);
			_subOption = Compile("ValdazaOption@subOption", _subOption, compileContext);

		}

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter) {
			bool ret = true;
			// && short-circuits: after the first false, the remaining expressions are not visited
			// and false is returned. The order is base, prompt, image, subOptionMenu, subOption.
			ret = ret && base.PropagateOperationToExpression(operation, parameter);
			ret = ret && operation.ApplyTo(ValdazaElement.GetExpression(_prompt), parameter);
			ret = ret && operation.ApplyTo(ValdazaElement.GetExpression(_image), parameter);
			ret = ret && operation.ApplyTo(ValdazaElement.GetExpression(_subOptionMenu), parameter);
			ret = ret && operation.ApplyTo(ValdazaElement.GetExpression(_subOption), parameter);
			return ret;
		}

		//--------------------------------------------------------------------------
		//		SubOption
		//--------------------------------------------------------------------------
		public object GetSubOptionValue(ProgEvalContext evalCtx) {
			// Uses GetValue, whereas GetSubOption evaluates the same field through GetStringValue.
			return GetValue(_subOption, evalCtx);
		}
	}// class
} // namespace
