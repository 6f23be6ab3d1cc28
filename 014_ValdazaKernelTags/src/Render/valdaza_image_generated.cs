/*
 * Holds the image tag's stored values and resolves the image file at render time. The object-typed
 * fields first hold values parsed by the property setters. CompileExpression, after the base
 * class's compile step, replaces the five expression fields with compiled forms, and
 * PropagateOperationToExpression applies an operation to the base and then to each of those five
 * expressions. GetImage builds a file name from imageKey plus a suffix, or from image, and looks
 * it up through the RenderingContext. When the lookup finds nothing, it falls back according to
 * the miss mode and throws if no file can be found in the end.
 */
using System;
using System.Drawing.Design;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;

namespace Valdaza.Kernel.Tags.Render
{
	//##############################################################################################################
	public sealed partial class valdaza_image: ValdazaRenderActionElement
	{
		//================================================================================
		//	MEMBERS
		//================================================================================

		private object _image;
		/// <summary>
		/// When set, this takes priority over _image in GetImage, and isMultiImage reports true.
		/// </summary>
		private object _imageKey;
		private object _alt;
		private object _rel;
		/// <summary>
		/// The plain-string fields below are never compiled or given operations; only the object
		/// fields are.
		/// </summary>
		private string _border;
		private string _onMouseOver;
		private string _onMouseOut;
		/// <summary>
		/// A null value is read as "empty" through GetMissMode.
		/// </summary>
		private string _missMode;
		/// <summary>
		/// Evaluated only when the first lookup in GetImage has failed.
		/// </summary>
		private object _defImg;

		//================================================================================
		//	CONSTRUCTORS
		//================================================================================

		public valdaza_image(object parent): base((ValdazaRenderActionElement.Factory)FACTORY, parent) { }

		//================================================================================
		//	COMPILE
		//================================================================================

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			// The base class compiles first, then this class's own expressions.
			base.CompileExpression(compileContext);

			// Each field is replaced by its compiled form, with a label of the form
			// "tag@attribute" passed along with it.
			_image = ValdazaElement.Compile("valdaza_image@image", _image, compileContext);
			// The same compile step as for _image, applied to the key.
			_imageKey = ValdazaElement.Compile("valdaza_image@imageKey", _imageKey, compileContext);
			// The same compile step, applied to the alt text.
			_alt = ValdazaElement.Compile("valdaza_image@alt", _alt, compileContext);
			// The same compile step, applied to rel.
			_rel = ValdazaElement.Compile("valdaza_image@rel", _rel, compileContext);
			// The default image name is compiled too, so it can be evaluated in GetImage.
			_defImg = ValdazaElement.Compile("valdaza_image@defImg", _defImg, compileContext);
		}

		//================================================================================
		//	PropagateOperationToExpression
		//================================================================================

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			// The && chain stops at the first false, so later expressions are skipped once any
			// step fails.
			bool result = true;

			// The base class's expressions receive the operation before this class's own.
			result = result && base.PropagateOperationToExpression(operation, parameter);
			// Each stored value is first turned back into an expression by GetExpression and then
			// given to the operation.
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_image), parameter);
			// Applied to the image key.
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_imageKey), parameter);
			// Applied to the alt text.
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_alt), parameter);
			// Applied to rel.
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_rel), parameter);
			// Applied to the default image; the plain-string fields are left out of the chain.
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_defImg), parameter);

			// True only if the base and all five ApplyTo calls succeeded.
			return result;
		}

		//================================================================================
		//	SGXSIMPLEACTION
		//================================================================================
		public FileEntry GetImage(RenderingContext ctx) { return GetImage(ctx, null); }
		/// <summary>
		/// The suffix is used only in the key path and in the default-mode fallback; a call without
		/// a suffix from the overload above passes null.
		/// </summary>
		public FileEntry GetImage(RenderingContext ctx, string suffix)
		{
			// Stays null until a lookup succeeds.
			FileEntry result = null;
			// The same evaluation context is used for every value read below.
			ProgEvalContext evalCtx = ctx.EvalContext;

			// The candidate file name; it is null when neither a key nor an image produces one.
			string img = null;

			// Key path: for example, the key "btn" with no suffix gives "btn_off", and with the
			// suffix "_on" gives "btn_on".
			if (_imageKey != null)
			{
				// Assigning the parameter here also makes the default-name step below see "_off".
				if (suffix == null) suffix = "_off";
				// The evaluated key is concatenated with the suffix, which is never null at this
				// point.
				img = ValdazaElement.GetStringValue(_imageKey, evalCtx) + suffix;
			}
			else img = ValdazaElement.GetStringValue(_image, evalCtx);

			// No lookup happens when img is null; the name is passed through GetStringValue once
			// more before TryGetFileEntry.
			if (img != null) result = ctx.TryGetFileEntry(ValdazaElement.GetStringValue(img, evalCtx));

			// Fallback handling starts whenever the lookup failed or was skipped.
			if (result == null)
			{
				// This is never null, because GetMissMode turns null into "empty".
				string mode = GetMissMode();
				// Evaluated here even though only the "default" mode uses it.
				string imgDefName = ValdazaElement.GetStringValue(_defImg, evalCtx);
				// The suffix is added to the default name too: "home" gives "home_off" in the key
				// path, but stays "home" when the image path was used with a null suffix.
				if (suffix != null && imgDefName != null) imgDefName = imgDefName + suffix;

				// Always true, since GetMissMode never returns null.
				if (mode != null)
				{
					// Equals is ordinal and case-sensitive, so "None" matches none of these
					// checks.
					if (mode.Equals("none")) return null;
					// "empty" looks up the file "empty.gif" through GetFileEntry.
					if (mode.Equals("empty")) result = ctx.GetFileEntry("empty.gif");
					// "default" uses the default name, with the suffix already applied above.
					if (mode.Equals("default"))
					{
						// Without a default name, the method returns null instead of throwing.
						if (imgDefName == null) return null;
						else result = ctx.GetFileEntry(imgDefName);
					}
				}

				// Reached for any other mode value, or when the fallback lookup also gave null;
				// the message names the evaluated image name.
				if (result == null) throw new UbiException(UbiString.Format(RenderLocalizedStringsBase.ERR_IMAGE_FILE_NOT_FOUND, ValdazaElement.GetStringValue(img, evalCtx)));
			}
			// A non-null entry on every path that gets this far.
			return result;
		}

		/// <summary>
		/// True when an image key is set, meaning GetImage builds the file name from the key and a
		/// suffix.
		/// </summary>
		public Boolean isMultiImage()
		{
			return _imageKey != null;
		}

		/// <summary>
		/// Unlike the fallback in GetImage, this adds no suffix.
		/// </summary>
		public string GetDefaultImage(ProgEvalContext ctx)
		{
			return ValdazaElement.GetStringValue(_defImg, ctx);
		}

		/// <summary>
		/// Ignores the context and always names "section" as the default target.
		/// </summary>
		public override string GetDefaultAjaxTarget(ProgEvalContext evalCtx)
		{
			// Constant result, whatever the evaluation context holds.
			return "section";
		}
	}
}
