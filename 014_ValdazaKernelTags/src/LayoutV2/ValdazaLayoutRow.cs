/*
 * Describes one row of a layout table for the designer. A nested factory registers the row's
 * align, vAlign and height properties and creates row instances. The row stores those three values
 * and hands numbering down to its children. Renumber stamps the row index on the row itself and
 * gives each child that same row index, with a column index that grows by one per child. Hit
 * testing, expression compilation and operation propagation pass straight through to
 * ValdazaLayoutDesc.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Collections.Generic;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Expressions;
using Sage.Shared.Core;
using Ubiquis.Desktop.Design;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;


namespace Valdaza.Kernel.Tags.LayoutV2
{		
	public sealed class ValdazaLayoutRow : ValdazaLayoutDesc
	{
		// static data members

		public static Factory FACTORY = new Factory("ValdazaLayoutRow", "layoutRow", "valdaza-layout", typeof(ValdazaLayoutRow));

		//-----------------------------------------------------------------------------------
		[ GlobalizedObject("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")  ]
		public class Factory : ValdazaLayoutDesc.Factory
		{
			public readonly UbiValdazaProperty AlignProperty;
			public readonly UbiValdazaProperty VAlignProperty;
			public readonly UbiValdazaProperty HeightProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) 
			{
				// Align and vAlign take their allowed values from domains built on the enum types,
				// while height below accepts any string from the default string domain.
				AlignProperty = new UbiValdazaProperty(this, "align", "align", (UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaAlignEnum), true)));
				VAlignProperty = new UbiValdazaProperty(this, "vAlign", "valign", (UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaVAlignEnum), true)));
				HeightProperty = new UbiValdazaProperty(this, "height", "height", UbiString.DefaultDomain);
			}
			//-------------------------------------------------------------------------------
			public override UbiSerializableObject CreateObject(object parent) 
			{
				// Each row the factory creates is attached to the given parent object.
				return new ValdazaLayoutRow(parent);
			}
			//-------------------------------------------------------------------------------
			public override bool IsEditEnabled {get { return false; } }
			public override bool IsAbstract { get { return false; } }
			//-------------------------------------------------------------------------------
		}
		//-----------------------------------------------------------------------------------
		public override ValdazaLayoutDesc.HitResult HitTestPoint(int mx, int my, int borderLevel, int levelAct, int mode, ValdazaLayoutDesc.HitResult result)
		{
			// Rows add no hit area of their own, so the base result is returned unchanged.
			return base.HitTestPoint(mx, my, borderLevel, levelAct, mode, result);
		}
		//-----------------------------------------------------------------------------------
		public override void Renumber(int rowIndex, int colIndex) 
		{
			// The row keeps the row index it is given; the incoming colIndex only seeds the
			// numbering of its children.
			_childIndex = rowIndex;
			IEnumerator childEnum = GetChildrenEnumerator();
			while (childEnum.MoveNext())
			{
				ValdazaLayoutDesc childDesc = (ValdazaLayoutDesc) childEnum.Current;
				
				// Every child receives the same rowIndex and the current column, so the column
				// position follows enumeration order.
				childDesc.Renumber(rowIndex, colIndex);
				
				// Example: Renumber(2, 0) on a row with three cells numbers them (2,0), (2,1) and
				// (2,2).
				colIndex++;
			}
		}
		//-------------------------------------------------------------------------------
		[ Category("Format") ]
		public ValdazaAlignEnum? Align
		{
			// A null value means the row sets no horizontal alignment.
			get { return _align; }
			set { _align = value; }
		}
		//-------------------------------------------------------------------------------
		public ValdazaAlignEnum? GetAlign ()
		{
			return _align;
		}
		//-------------------------------------------------------------------------------
		[ Category("Format") ]
		[ TypeConverter(typeof(UbiNullEnumConverter))	]
		public ValdazaVAlignEnum? VAlign
		{
			get { return _vAlign; }
			set { _vAlign = value; }
		}
		//-------------------------------------------------------------------------------
		public ValdazaVAlignEnum? GetVAlign ()
		{
			return _vAlign;
		}
		//-------------------------------------------------------------------------------
		[ Category("TableSize") ]
		public string Height
		{
			get { return _height; }
			set { _height = value; }
		}
		//-------------------------------------------------------------------------------
		public string GetHeight ()
		{
			return _height;
		}
		//-------------------------------------------------------------------------------
		[Browsable(false)]
		[ReadOnly(true)]
		public override bool IsElementEditable
		{
			get 
			{
				// Always reports true and is hidden from the property grid, even though the
				// factory's IsEditEnabled is false.
				return true;
			}
		}
		//-----------------------------------------------------------------------------------
		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression (compileContext);
		}
		//-------------------------------------------------------------------------------
		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool isOk = true;
			// With isOk starting at true, the result is simply the base class's answer.
			isOk = isOk && base.PropagateOperationToExpression(operation, parameter);
			return isOk;
		}
		//-------------------------------------------------------------------------------
		private ValdazaAlignEnum? _align = null;
		/// <summary>
		/// All three format fields start as null, meaning unset, until a property setter assigns
		/// them.
		/// </summary>
		private ValdazaVAlignEnum? _vAlign = null;
		private String _height = null;
		//-----------------------------------------------------------------------------------
		public ValdazaLayoutRow(object parent) : base(FACTORY, parent) 
		{
		}
		//-----------------------------------------------------------------------------------
	}
}
