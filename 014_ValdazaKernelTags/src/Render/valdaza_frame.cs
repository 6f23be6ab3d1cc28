/*
 * Defines the "frame" render tag. A static Factory, registered under the name "valdaza_frame" with
 * tag "frame" and prefix "valdaza-render", builds frame instances for a given parent. The factory
 * reports the tag as concrete and not edit-enabled, and its attribute links it to the
 * ValdazaGenericStringsBase globalized strings. The frame adds no attributes of its own, so
 * compiling and operation propagation pass straight through to ValdazaRenderPublicationObject.
 */
using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Sage.Shared.Core;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Tags.Publications.Helpers;
using Valdaza.Kernel.Tags.Publications.Interface;

namespace Valdaza.Kernel.Tags.Render
{
	///<summary/>
    public sealed class valdaza_frame : ValdazaRenderPublicationObject, IFrame {

		///<summary/>
		public static Factory FACTORY = new Factory("valdaza_frame", "frame", "valdaza-render", typeof(valdaza_frame));

		///<summary/>
		public valdaza_frame(object parent):base(FACTORY, parent){}

		///<summary/>
		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public class Factory : ValdazaRenderPublicationObject.Factory {
			///<summary/>
			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp):base(name,valdazaTagName, valdazaTagPrefix, tp){}
			///<summary/>
			public override UbiSerializableObject CreateObject(object parent) { return new valdaza_frame(parent); }

            ///<summary/>
            public override bool IsEditEnabled    { get { return false; } }
            ///<summary/>
            public override bool IsAbstract       { get { return false; } } 
		}

        //---------------------------
        #region PropagateOperationToExpression
        //---------------------------

        ///<summary/>
        protected override void CompileExpression(ProgCompileContext compileContext){
            // Only the base class compiles anything here, because the frame stores no expressions
            // of its own.
            base.CompileExpression(compileContext);
        }
        ///<summary/>		
	    public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter) {
		    // Starting from true and chaining with && follows the pattern of elements that do hold
		    // expressions. Here the result is simply the base's answer, and any expression added
		    // later should be chained the same way after the base call.
		    bool result = true;
		    result = result && base.PropagateOperationToExpression(operation, parameter);
		    return result;
	    }
        #endregion
    }
}
