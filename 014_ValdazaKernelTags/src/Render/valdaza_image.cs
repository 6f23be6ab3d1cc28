/*
 * Declares the image tag's parameters and the factory that describes them. Five parameters, image,
 * imageKey, alt, rel and defImg, are kept as parsed values: setters run ValdazaElement.Parse,
 * getters show the stored value with Format, and each Get method evaluates it to a string against
 * a ProgEvalContext. Border, OnMouseOver, OnMouseOut and MissMode are stored as plain strings with
 * no parsing. The Factory constructor creates one UbiValdazaProperty for each of the nine
 * parameters, pairing a member name with its tag attribute name, and marks the five parsed ones
 * with the Expression mode.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Sage.Shared.Core;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;

namespace Valdaza.Kernel.Tags.Render
{
	//##############################################################################################################
	public sealed partial class valdaza_image: ValdazaRenderActionElement
	{
		//================================================================================
		//	PROPERTIES
		//================================================================================

		[Category("BaseParameter")]
		public string Image { get { return Format(_image); } set { _image = ValdazaElement.Parse(value); } }
		/// <summary>
		/// Evaluates the parsed image value in the given context; the result depends on that
		/// context, not only on the text that was set.
		/// </summary>
		public string GetImage(ProgEvalContext evalCtx) { return ValdazaElement.GetStringValue(_image, evalCtx); }

		/// <summary>
		/// Category groups the property in a PropertyGrid-style browser and does not change its
		/// behaviour.
		/// </summary>
		[Category("BaseParameter")]
		public string ImageKey { get { return Format(_imageKey); } set { _imageKey = ValdazaElement.Parse(value); } }
		/// <summary>
		/// Evaluates the image key. GetImage in the companion partial appends a suffix to this
		/// value to form a file name.
		/// </summary>
		public string GetImageKey(ProgEvalContext evalCtx) { return ValdazaElement.GetStringValue(_imageKey, evalCtx); }

		/// <summary>
		/// Alternate text, stored in parsed form like Image.
		/// </summary>
		[Category("BaseParameter")]
		public string Alt { get { return Format(_alt); } set { _alt = ValdazaElement.Parse(value); } }
		/// <summary>
		/// Evaluated at call time, so the alt text can vary with the context.
		/// </summary>
		public string GetAlt(ProgEvalContext evalCtx) { return ValdazaElement.GetStringValue(_alt, evalCtx); }

		/// <summary>
		/// Browsable(false) hides Rel from property browsers, but it can still be set and is still
		/// registered as an attribute.
		/// </summary>
		[Browsable(false)]
		public string Rel { get { return Format(_rel); } set { _rel = ValdazaElement.Parse(value); } }
		/// <summary>
		/// Evaluated in the same way as the other parsed parameters.
		/// </summary>
		public string GetRel(ProgEvalContext evalCtx) { return ValdazaElement.GetStringValue(_rel, evalCtx); }

		/// <summary>
		/// Border is stored as written, without Parse, so it is never evaluated as an expression.
		/// </summary>
		[Category("Format")]
		public string Border { get { return _border; } set { _border = value; } }
		/// <summary>
		/// An unset border gives "0"; for example, null leads to "0", while "2" is returned
		/// unchanged.
		/// </summary>
		public string GetBorder() { return _border == null ? "0" : _border; }

		/// <summary>
		/// Raw script text, stored as written.
		/// </summary>
		[Category("Scripting")]
		public string OnMouseOver { get { return _onMouseOver; } set { _onMouseOver = value; } }
		/// <summary>
		/// No default is applied, so this returns null when the attribute was never set.
		/// </summary>
		public string GetOnMouseOver() { return _onMouseOver; }

		/// <summary>
		/// Raw script text, stored as written.
		/// </summary>
		[Category("Scripting")]
		public string OnMouseOut { get { return _onMouseOut; } set { _onMouseOut = value; } }
		/// <summary>
		/// Returns null when the attribute was never set.
		/// </summary>
		public string GetOnMouseOut() { return _onMouseOut; }

		/// <summary>
		/// Controls what GetImage does when the file is not found; the values it checks are "none",
		/// "empty" and "default".
		/// </summary>
		[Category("BaseParameter")]
		public string MissMode { get { return _missMode; } set { _missMode = value; } }
		/// <summary>
		/// An unset mode gives "empty", so by default a missing image falls back to "empty.gif" in
		/// GetImage.
		/// </summary>
		public string GetMissMode() { return _missMode == null ? "empty" : _missMode; }

		/// <summary>
		/// Name of the fallback image used when the miss mode is "default".
		/// </summary>
		[Category("BaseParameter")]
		public string DefImg { get { return Format(_defImg); } set { _defImg = ValdazaElement.Parse(value); } }
		/// <summary>
		/// Returns the evaluated default name without any suffix; GetImage adds the suffix itself.
		/// </summary>
		public string GetDefImg(ProgEvalContext evalCtx) { return ValdazaElement.GetStringValue(_defImg, evalCtx); }

		//================================================================================
		//	STATIC DEFINITIONS
		//================================================================================

		public static Factory FACTORY = new Factory("valdaza_image", "image", "valdaza-render", typeof(valdaza_image));

		//================================================================================
		//	FACTORY CLASS
		//================================================================================

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public new class Factory: ValdazaRenderActionElement.Factory
		{
			//================================================================================
			//	CONSTRUCTORS
			//================================================================================

                public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                    : base(name, valdazaTagName, valdazaTagPrefix, tp)
                {
                    // Member "image" maps to the attribute "image"; the Expression mode matches
                    // the Parse call in the Image setter.
                    ImageProperty = new UbiValdazaProperty(this, "image", "image", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                    // The member name is camel-cased but the attribute name is hyphenated,
                    // "image-key".
                    ImageKeyProperty = new UbiValdazaProperty(this, "imageKey", "image-key", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                    // Alt is registered as an expression, like Image.
                    AltProperty = new UbiValdazaProperty(this, "alt", "alt", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                    // Rel is registered as an expression even though it is hidden from browsers.
                    RelProperty = new UbiValdazaProperty(this, "rel", "rel", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                    // No expression mode is passed here, which matches Border being stored as a
                    // plain string.
                    BorderProperty = new UbiValdazaProperty(this, "border", "border", UbiString.DefaultDomain);
                    // The attribute name is all lower case, "onmouseover", while the member name
                    // is camel-cased.
                    OnMouseOverProperty = new UbiValdazaProperty(this, "onMouseOver", "onmouseover", UbiString.DefaultDomain);
                    // Plain string with no expression mode, like OnMouseOver.
                    OnMouseOutProperty = new UbiValdazaProperty(this, "onMouseOut", "onmouseout", UbiString.DefaultDomain);
                    // In this case the attribute keeps its capital letter, "missMode", the same as
                    // the member name.
                    MissModeProperty = new UbiValdazaProperty(this, "missMode", "missMode", UbiString.DefaultDomain);
                    // The member "defImg" maps to the lower-case attribute "defimg" and is
                    // evaluated as an expression.
                    DefImgProperty = new UbiValdazaProperty(this, "defImg", "defimg", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                }

			//================================================================================
			//	SYMBOLES
			//================================================================================
                public readonly UbiValdazaProperty ImageProperty;
                /// <summary>
                /// These readonly descriptors are assigned only once, in the constructor above, so
                /// each factory instance has one fixed set.
                /// </summary>
                public readonly UbiValdazaProperty ImageKeyProperty;
                public readonly UbiValdazaProperty AltProperty;
                public readonly UbiValdazaProperty RelProperty;
                public readonly UbiValdazaProperty BorderProperty;
                public readonly UbiValdazaProperty OnMouseOverProperty;
                public readonly UbiValdazaProperty OnMouseOutProperty;
                public readonly UbiValdazaProperty MissModeProperty;
                public readonly UbiValdazaProperty DefImgProperty;

			//================================================================================
			//	PROPERTIES TO OVERRIDE
			//================================================================================

                public override UbiSerializableObject CreateObject(object parent) { return new valdaza_image(parent); }
                /// <summary>
                /// Returns true, so image tags report editing as enabled.
                /// </summary>
                public override bool IsEditEnabled { get { return  true; } }
                /// <summary>
                /// Returns false: the image tag is concrete, and CreateObject above builds it.
                /// </summary>
                public override bool IsAbstract { get { return false; } }
        	}
	}
}
