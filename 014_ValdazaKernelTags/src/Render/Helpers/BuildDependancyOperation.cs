/*
 * Collects the dependencies of an element tree into a list. BuildDependencies wraps a caller's
 * list in this operation and propagates it over an element, which calls ApplyTo for each target it
 * visits. The mode bits decide what ApplyTo does with each target: record dictionary entries,
 * record styled render elements, or skip progs. Render method calls with a constant page name are
 * followed into the named page resources. Every visit appends to the same shared list.
 */
using System;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;

using Valdaza.Kernel.Tags.Dictionaries;
using Valdaza.Kernel.Tags.Dictionaries.Helpers;
using Valdaza.Kernel.Tags.Progs;
using Valdaza.Kernel.Tags.Progs.Helpers;

using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Collections;


namespace Valdaza.Kernel.Tags.Render.Helpers
{
	public class BuildDependancyOperation : ValdazaBaseOperation
	{
		public static int SELECT_RESOURCE_ONLY=0x01;
		public static int SELECT_ELEMENT_ONLY=0x02;
		/// <summary>
		/// Uses the same bit as SELECT_RESOURCE_ONLY, so a mode with 0x01 set also skips progs.
		/// </summary>
		public static int IGNORE_VALDAZA_PROG=0x01;
		public static int SELECT_VALDAZA_ENTRY=0x1000;
		public static int SELECT_VALDAZA_STYLE=0x2000;

		UbiArrayList _array;
		ProgEvalContext _evalCtx;
		int _mode;

		public BuildDependancyOperation(ProgEvalContext evalCtx, int mode) : base (evalCtx.CompileContext)
		{
			_array=new UbiArrayList();
			_mode=mode;
			_evalCtx=evalCtx;
		}

		/// <summary>
		/// Appends into the caller's list instead of a new one, so several runs can fill one
		/// result.
		/// </summary>
		public BuildDependancyOperation(ProgEvalContext evalCtx, UbiArrayList result, int mode) : base (evalCtx.CompileContext)
		{
			_array = result;
			_mode=mode;
			_evalCtx=evalCtx;
		}

		public override bool ApplyTo(Ubiquis.Kernel.Expressions.UbiOperationTarget target, Ubiquis.Kernel.Expressions.UbiOperationParameter parameter)
		{
			// A target already seen returns true without recording anything, which stops revisits
			// in cyclic graphs.
			if (IsLoopDetect(target)) { return true; }

			if (target is UbiDictExpression && (_mode & SELECT_VALDAZA_ENTRY)!=0)
			{
				UbiDictExpression dict=(UbiDictExpression)target;
				ValdazaDictionary dictionary=dict.GetDictionary(_evalCtx,null);

				if (dictionary!=null)
				{
					String entryName=dict.Id;
					Object n=dictionary.SearchElementByName(_evalCtx.CompileContext,_evalCtx,entryName);
					_array.Add(n);
				}

				// Returns true whether or not the dictionary resolves, so dictionary expressions
				// never reach base.ApplyTo.
				return true;
			}

			if (target is ValdazaRenderElement && (_mode & SELECT_VALDAZA_STYLE)!=0)
			{
				ValdazaRenderElement elm=(ValdazaRenderElement) target;
				String clazz=elm.Class;
				// No return follows this branch, so a styled element still falls through to
				// base.ApplyTo after being recorded.
				if (clazz!=null)
					_array.Add(elm);
			}
			else if (target is ValdazaProg && (_mode & IGNORE_VALDAZA_PROG) != 0)
			{
				return true;
			}
			else if (target is UbiValdazaMethodExpression)
			{
				UbiValdazaMethodExpression m = (UbiValdazaMethodExpression) target;
				if (m.MethodDecl is RenderMethod)
				{
					bool res = true;
					UbiExpression[] arguments = m.Args;
					// Only the first argument is read, and only a constant one is followed; any
					// other argument returns true unfollowed.
					UbiExpression resource = arguments[0];
					if (resource is UbiConstantExpression)
					{
						String pageName = (String) resource.ConstantValue;
						if (pageName != null)
						{
							ProgCompileContext ctx = ProgCompileContext;
							ValdazaResource pg = ctx.GetResource(ValdazaResourceStrings.PAGE_RESOURCE, pageName);
							// Each page in the NextNode chain is visited recursively, stopping at
							// the first false result.
							while (pg != null && pg is valdaza_page && res == true)
							{
								res = res && ApplyTo((UbiOperationTarget) pg, parameter);
								pg = (ValdazaResource) pg.NextNode;
							}
						}
					}
					return res;
				}

			}

			return base.ApplyTo(target,parameter);
		}

		public UbiArrayList Result
		{
			get { return _array; }
		}

		public static void BuildDependencies(ValdazaElement elm, UbiArrayList result, int mode, int param, object evalCx)
		{
			// evalCx must be a ProgEvalContext or the cast throws.
			BuildDependancyOperation op = new BuildDependancyOperation((ProgEvalContext) evalCx,result,mode);
			elm.PropagateOperation(op, null);
		}
	}
}
