/*
 * Defines an abstract layout tree node, ValdazaLayoutDesc, and its concrete leaf-level subclass,
 * ValdazaLayoutBlock, both carrying format and layout values for a tag with the prefix
 * "valdaza-layout". The hit-test, selection, reset and renumber operations recurse over the node's
 * children through GetChildrenEnumerator, and each passes an accumulator (a HitResult or a mode
 * int) from child to child. Every editable value is kept twice: as a field behind a property with
 * designer attributes, and as a UbiValdazaProperty registered by the nested Factory of its class.
 * The static FACTORY of each class is handed to the base constructor. The base Factory refuses to
 * create objects, so instances come only from subclass factories such as the block's.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Resources;
using Ubiquis.Desktop.Design;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags.Enum;
using Valdaza.Kernel.Core.CoreEnums;
using Sage.Shared.Core;
using System.Collections.Generic;


namespace Valdaza.Kernel.Tags.LayoutV2
{
   public class ValdazaLayoutDesc : ValdazaElement
   {


      /// <summary>
      /// Indexed by hit code, so the order must match the HIT_ constants below: 15 entries for
      /// codes 0 to 14. For example, HIT_TABLE_BOUNDARY_NORTH = 6 maps to "t N" and HIT_TABLE = 14
      /// maps to "table". Adding a hit code means appending a string at the same index.
      /// </summary>
      public static readonly string[] HIT_CODE_ST = new string[] {
          "none", "cell", "cellbweast", "cellbeast", "rowbnorth", "rowbsouth",
          "t N", "t S", "t E", "t W", "t NE", "t NW", "t SE", "t SW", "table"
      };

      /// <summary>
      /// Shared descriptor for this class. Because this Factory reports IsAbstract and throws in
      /// CreateObject, it only serves for registration and property lookup, not for construction.
      /// </summary>
      public static Factory FACTORY = new Factory( "ValdazaLayoutDesc", "layoutDesc", "valdaza-layout", typeof( ValdazaLayoutDesc ) );


      /// <summary>
      /// Values for ResizeMode; the setter stores any int without checking it against this range.
      /// </summary>
      public const int RESIZE_NONE = 0;
      public const int RESIZE_AUTO = 1;
      public const int RESIZE_FIX_PC = 2;
      public const int RESIZE_FIX_ABS = 3;

      /// <summary>
      /// Codes written into HitResult.hitCode; 0 means nothing was hit and each value is also an
      /// index into HIT_CODE_ST.
      /// </summary>
      public const int HIT_NONE = 0;
      public const int HIT_CELL = 1;
      public const int HIT_CELL_BOUNDARY_WEAST = 2;
      public const int HIT_CELL_BOUNDARY_EAST = 3;
      public const int HIT_ROW_BOUNDARY_NORTH = 4;
      public const int HIT_ROW_BOUNDARY_SOUTH = 5;
      public const int HIT_TABLE_BOUNDARY_NORTH = 6;
      public const int HIT_TABLE_BOUNDARY_SOUTH = 7;
      public const int HIT_TABLE_BOUNDARY_EAST = 8;
      public const int HIT_TABLE_BOUNDARY_WEAST = 9;
      public const int HIT_TABLE_BOUNDARY_NE = 10;
      public const int HIT_TABLE_BOUNDARY_NW = 11;
      public const int HIT_TABLE_BOUNDARY_SE = 12;
      public const int HIT_TABLE_BOUNDARY_SW = 13;
      public const int HIT_TABLE = 14;

      /// <summary>
      /// Values for the mode argument of HitTestPoint; the base implementation passes mode down
      /// unchanged and leaves its interpretation to overriding subclasses.
      /// </summary>
      public const int HIT_TEST_LIMIT_TO_DEFAULT = 0;
      public const int HIT_TEST_LIMIT_TO_BOUNDARY = 1;
      public const int HIT_TEST_RETURN_ONLY_CELL = 2;

      /// <summary>
      /// Tolerance values kept beside the hit-test modes; only the overrides that read them give
      /// them meaning.
      /// </summary>
      public const int HIT_TEST_MEDIUM_TOLERANCE = 4;
      public const int HIT_TEST_MAX_TOLERANCE = 8;


      /// <summary>
      /// Accumulator threaded through the recursive hit test. Each child receives the current
      /// instance and returns the one to continue with, so a child may update it in place or hand
      /// back another object.
      /// </summary>
      public class HitResult
      {
         public int hitCode;
         public int hitLevel;
         public double hitDist;
         /// <summary>
         /// Once a child returns a result with this set, the parent stops visiting its remaining
         /// children.
         /// </summary>
         public bool exactMatch;
         public ValdazaLayoutDesc hitObject;
      }


      int _resizeMode;
      /// <summary>
      /// Internal, so other types in the assembly can write the coordinates and child index
      /// directly. _childIndex has no public setter.
      /// </summary>
      internal int _x1, _y1, _x2, _y2, _childIndex;

      [ReadOnly( true )]
      [Browsable( false )]
      public int ChildIndex
      {
         get { return _childIndex; }
      }

      [ReadOnly( true )]
      [Browsable( false )]
      public int X1
      {
         get { return _x1; }
         set { _x1 = value; }
      }
      [ReadOnly( true )]
      [Browsable( false )]
      public int Y1
      {
         get { return _y1; }
         set { _y1 = value; }
      }
      [ReadOnly( true )]
      [Browsable( false )]
      public int X2
      {
         get { return _x2; }
         set { _x2 = value; }
      }
      [ReadOnly( true )]
      [Browsable( false )]
      public int Y2
      {
         get { return _y2; }
         set { _y2 = value; }
      }
      

      /// <summary>
      /// Entry point that seeds an empty result: no hit code, an infinite distance, level -1 and no
      /// object. The recursive overload then starts with levelAct = -1, so any real candidate found
      /// below compares as closer than this start.
      /// </summary>
      public virtual HitResult HitTestPoint( int mx, int my, int borderLevel, int mode )
      {
         HitResult k = new HitResult();

         k.hitCode = HIT_NONE;
         k.hitDist = Double.MaxValue;
         k.hitLevel = -1;
         k.hitObject = null;

         return HitTestPoint( mx, my, borderLevel, -1, mode, k);
      }

      /// <summary>
      /// A container does not test its own bounds here; it only folds the result through its
      /// children in enumeration order. With no children, the incoming result comes back unchanged.
      /// The cast assumes every child is a ValdazaLayoutDesc and throws InvalidCastException
      /// otherwise.
      /// </summary>
      public virtual HitResult HitTestPoint( int mx, int my, int borderLevel, int levelAct, int mode, HitResult result )
      {
         IEnumerator ienum = GetChildrenEnumerator();
         
         while ( ienum.MoveNext() ) {
            ValdazaLayoutDesc o = (ValdazaLayoutDesc) ienum.Current;
            // The returned result replaces the local one, so the next child sees whatever the
            // previous child decided.
            result = o.HitTestPoint( mx, my, borderLevel, levelAct, mode, result );
            if ( result.exactMatch )
               break;
         }

         return result;
      }


      /// <summary>
      /// Starts the selection walk with mode 0.
      /// </summary>
      public virtual int UpdateSelection( ValdazaLayoutDesc start, ValdazaLayoutDesc end )
      {         
         return UpdateSelection( start, end, 0 );
      }

      /// <summary>
      /// Each child's returned mode becomes the next child's input, and a return of 3 ends the walk
      /// early. For example, if three children would return 1, 3 and 2, the third is never visited
      /// and 3 is returned. With no children, the input mode is returned.
      /// </summary>
      public virtual int UpdateSelection( ValdazaLayoutDesc start, ValdazaLayoutDesc end, int mode )
      {
         IEnumerator ienum = GetChildrenEnumerator();
         while ( ienum.MoveNext() ) {
            ValdazaLayoutDesc o = (ValdazaLayoutDesc) ienum.Current;
            mode = o.UpdateSelection( start, end, mode );
            if ( mode == 3 )
               break;
         }
               
         return mode;
      }

      /// <summary>
      /// Only forwards the reset to every child; the base class holds no selection state of its
      /// own.
      /// </summary>
      public virtual void ResetSelection()
      {
         IEnumerator ienum = GetChildrenEnumerator();
         while ( ienum.MoveNext() ) {
            ValdazaLayoutDesc o = (ValdazaLayoutDesc) ienum.Current;
            o.ResetSelection();
         }
      }


      /// <summary>
      /// Starts numbering at row 0, column 0.
      /// </summary>
      public virtual void Renumber()
      {
         Renumber( 0, 0 );
      }

      /// <summary>
      /// Empty here, so Renumber on a node whose class does not override this does nothing, and its
      /// children are not visited.
      /// </summary>
      public virtual void Renumber( int rowIndex, int colIndex )
      {
      }




      /// <summary>
      /// Every layout node reports the same layout resource type, regardless of subclass.
      /// </summary>
      [ReadOnly( true )]
      [Browsable( false )]
      public override string ResourceType
      {
         get { return ValdazaResourceStrings.LAYOUT_RESOURCE; }
      }

      /// <summary>
      /// Hidden from the property grid, so it is set only by code.
      /// </summary>
      [ReadOnly( true )]
      [Browsable( false )]
      public int ResizeMode
      {
         get { return _resizeMode; }
         set { _resizeMode = value; }
      }

      [ReadOnly( true )]
      [Browsable( false )]
      public override bool IsElementEditable
      {
         get { return true; }
      }
            
      /// <summary>
      /// Edited in the grid through a drop-down that also accepts typed text. GetZoneName returns
      /// the same field, so both access paths always agree.
      /// </summary>
      [Category( "Layout" )]
      [TypeConverter( typeof( UbiEditableDropDownConverter ) )]
      [Editor( typeof( UbiDropDownEditor ), typeof( UITypeEditor ) )]
      public string ZoneName
      {
         get { return _zoneName; }
         set { _zoneName = value; }
      }
      private string _zoneName = default( string );

      /// <summary>
      /// Method form of the ZoneName getter; the other Get methods below follow the same pattern.
      /// </summary>
      public string GetZoneName()
      {
         return _zoneName;
      }
            
      [Category( "Format" )]
      public string Style
      {
         get { return _style; }
         set { _style = value; }
      }
      private string _style = default( string );

      public string GetStyle()
      {
         return _style;
      }
            
      [Category( "Format" )]
      [TypeConverter( typeof( UbiEditableDropDownConverter ) )]
      [Editor( typeof( UbiDropDownEditor ), typeof( UITypeEditor ) )]
      public string Class
      {
         get { return _class; }
         set { _class = value; }
      }
      private string _class = default( string );

      public string GetClass()
      {
         return _class;
      }
            
      /// <summary>
      /// Stored as free text; the colour editor only helps pick a value and nothing here parses it.
      /// </summary>
      [Category( "Format" )]
      [Editor( typeof( UbiColorEditor ), typeof( UITypeEditor ) )]
      public string BgColor
      {
         get { return _bgColor; }
         set { _bgColor = value; }
      }
      private string _bgColor = default( string );

      public string GetBgColor()
      {
         return _bgColor;
      }
            
      [Category( "TableLook" )]
      [Editor( typeof( UbiColorEditor ), typeof( UITypeEditor ) )]
      public string BorderColor
      {
         get { return _borderColor; }
         set { _borderColor = value; }
      }
      private string _borderColor = default( string );

      public string GetBorderColor()
      {
         return _borderColor;
      }
            
      [Category( "TableLook" )]
      [Editor( typeof( UbiColorEditor ), typeof( UITypeEditor ) )]
      public string BorderColorDark
      {
         get { return _borderColorDark; }
         set { _borderColorDark = value; }
      }
      private string _borderColorDark = default( string );

      public string GetBorderColorDark()
      {
         return _borderColorDark;
      }
            
      [Category( "TableLook" )]
      [Editor( typeof( UbiColorEditor ), typeof( UITypeEditor ) )]
      public string BorderColorLight
      {
         get { return _borderColorLight; }
         set { _borderColorLight = value; }
      }
      private string _borderColorLight = default( string );

      public string GetBorderColorLight()
      {
         return _borderColorLight;
      }
            
      [Category( "Layout" )]
      [Editor( typeof( UbiFileEditor ), typeof( UITypeEditor ) )]
      public string Background
      {
         get { return _background; }
         set { _background = value; }
      }
      private string _background = default( string );

      public string GetBackground()
      {
         return _background;
      }
            
      /// <summary>
      /// Nullable, so null means "not set", which the null-aware enum converter can show and choose
      /// in the grid.
      /// </summary>
      [Category( "Layout" )]
      [TypeConverter(typeof(Ubiquis.Desktop.Design.UbiNullEnumConverter))]
      public ValdazaBackgroundPositionEnum? BackGroundPosition
      {
         get
         {
            return _backGroundPosition;
         }
         set
         {
            _backGroundPosition = value;
         }
      }
      private ValdazaBackgroundPositionEnum? _backGroundPosition = default( ValdazaBackgroundPositionEnum? );
            
      [Category( "Layout" )]
      [TypeConverter(typeof(Ubiquis.Desktop.Design.UbiNullEnumConverter))]
      public ValdazaBackgroundRepeatEnum? BackGroundRepeat
      {
         get
         {
            return _backGroundRepeat;
         }
         set
         {
            _backGroundRepeat = value;
         }
      }
      private ValdazaBackgroundRepeatEnum? _backGroundRepeat = default( ValdazaBackgroundRepeatEnum? );
            
      /// <summary>
      /// Typed as object so it can hold either null or a boxed boolean value; it is hidden and
      /// read-only in the grid.
      /// </summary>
      [ReadOnly( true )]
      [Browsable( false )]
      [Category( "Layout" )]
      [TypeConverter( typeof( UbiBooleanConverter ) )]      
      public object CompactLayout
      {
         get { return _compactLayout; }
         set { _compactLayout = value; }
      }
      private object _compactLayout = default( object );

      /// <summary>
      /// Treats an unset value as true: if _compactLayout is null the result is true, otherwise
      /// UbiBoolean.Unbox decides. For example, a node that never had the value set is compact.
      /// </summary>
      public bool GetCompactLayout()
      {
         if ( _compactLayout == null )
            return true;
         return UbiBoolean.Unbox( _compactLayout );         
      }



      /// <summary>
      /// The parameter is this class's nested Factory, which derives from ValdazaElement.Factory,
      /// so the cast is an upcast and cannot fail.
      /// </summary>
      public ValdazaLayoutDesc( Factory factory, object parent ) : base( (ValdazaElement.Factory) factory, parent )
      {
      }

      /// <summary>
      /// Adds nothing to the base compilation; it only forwards the context.
      /// </summary>
      protected override void CompileExpression( ProgCompileContext compileContext)
      {
         base.CompileExpression(compileContext);
      }


      /// <summary>
      /// s starts true and is ANDed with the base result, so the return equals the base result. A
      /// later step joined with &amp;= would make the whole call report false if any one step
      /// fails.
      /// </summary>
      public override bool PropagateOperationToExpression( UbiOperation operation, UbiOperationParameter parameter )
      {
         bool s = true;

         s &= base.PropagateOperationToExpression( operation, parameter );

         return s;
      }


      /// <summary>
      /// Declares one UbiValdazaProperty for each editable value of the node. The second argument
      /// repeats the C# property name with a lowercase first letter. The third argument differs
      /// from it only for bgColor ("bgcolor") and the two background enums ("background-position",
      /// "background-repeat"). Enum-typed values get a domain built from their C# enum type; the
      /// others use the string or boolean default domain.
      /// </summary>
      [GlobalizedObject("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")]
      public class Factory : ValdazaElement.Factory
      {
            public readonly UbiValdazaProperty ZoneNameProperty;
            public readonly UbiValdazaProperty StyleProperty;
            public readonly UbiValdazaProperty ClassProperty;
            public readonly UbiValdazaProperty BgColorProperty;
            public readonly UbiValdazaProperty BorderColorProperty;
            public readonly UbiValdazaProperty BorderColorDarkProperty;
            public readonly UbiValdazaProperty BorderColorLightProperty;
            public readonly UbiValdazaProperty BackgroundProperty;
            public readonly UbiValdazaProperty BackGroundPositionProperty;
            public readonly UbiValdazaProperty BackGroundRepeatProperty;
            public readonly UbiValdazaProperty CompactLayoutProperty;

            /// <summary>
            /// The base constructor runs first, so properties registered by ValdazaElement.Factory
            /// exist before these are added.
            /// </summary>
            public Factory( string name, string valdazaTagName, string valdazaTagPrefix, System.Type tp) : base( name, valdazaTagName, valdazaTagPrefix, tp )
            {
               ZoneNameProperty = new UbiValdazaProperty( this
                  , "zoneName"
                  , "zoneName"
                  , UbiString.DefaultDomain);

                  StyleProperty = new UbiValdazaProperty( this
                  , "style"
                  , "style"
                  , UbiString.DefaultDomain);

                  ClassProperty = new UbiValdazaProperty( this
                  , "class"
                  , "class"
                  , UbiString.DefaultDomain);

                  BgColorProperty = new UbiValdazaProperty( this
                  , "bgColor"
                  , "bgcolor"
                  , UbiString.DefaultDomain);

                  BorderColorProperty = new UbiValdazaProperty( this
                  , "borderColor"
                  , "borderColor"
                  , UbiString.DefaultDomain);

                  BorderColorDarkProperty = new UbiValdazaProperty( this
                  , "borderColorDark"
                  , "borderColorDark"
                  , UbiString.DefaultDomain);

                  BorderColorLightProperty = new UbiValdazaProperty( this
                  , "borderColorLight"
                  , "borderColorLight"
                  , UbiString.DefaultDomain);

                  BackgroundProperty = new UbiValdazaProperty( this
                  , "background"
                  , "background"
                  , UbiString.DefaultDomain);

                  BackGroundPositionProperty = new UbiValdazaProperty( this
                  , "backGroundPosition"
                  , "background-position"
                  , UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaBackgroundPositionEnum), true));

                  BackGroundRepeatProperty = new UbiValdazaProperty( this
                  , "backGroundRepeat"
                  , "background-repeat"
                  , UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaBackgroundRepeatEnum), true));

                  CompactLayoutProperty = new UbiValdazaProperty( this
                  , "compactLayout"
                  , "compactLayout"
                  , UbiBoolean.DefaultDomain);
            }

            /// <summary>
            /// Marks this descriptor as not directly instantiable, which matches CreateObject
            /// throwing below.
            /// </summary>
            public override bool IsAbstract
            {
                get { return true; }
            }

            public override bool IsEditEnabled
            {
               get { return false; }
            }

            /// <summary>
            /// Always throws, so a ValdazaLayoutDesc can only be created through a subclass factory
            /// that overrides this method.
            /// </summary>
            public override UbiSerializableObject CreateObject( object parent )
            {
               throw new UbiException( " class" );
            }
      }
   }


   /// <summary>
   /// Sealed concrete node holding size, position, alignment, text and file references on top of
   /// the inherited format values. It does not override any of the tree operations, so hit testing,
   /// selection and reset for a block still just walk its children, and Renumber does nothing.
   /// </summary>
   public sealed class ValdazaLayoutBlock : ValdazaLayoutDesc
   {


      /// <summary>
      /// Passed to the base constructor by every block, so all blocks share this one descriptor.
      /// </summary>
      public static Factory FACTORY = new Factory( "ValdazaLayoutBlock", "layoutBlock", "valdaza-layout", typeof( ValdazaLayoutBlock ) );



      [ReadOnly( true )]
      [Browsable( false )]
      public override bool IsElementEditable
      {
         get { return true; }
      }
            
      /// <summary>
      /// Size and position values are free strings with no parsing or unit check, so they can hold
      /// any text.
      /// </summary>
      [Category( "TableSize" )]
      public string Width
      {
         get { return _width; }
         set { _width = value; }
      }
      private string _width = default( string );

      public string GetWidth()
      {
         return _width;
      }
            
      [Category( "TableSize" )]
      public string Height
      {
         get { return _height; }
         set { _height = value; }
      }
      private string _height = default( string );

      public string GetHeight()
      {
         return _height;
      }
            
      [Category( "Layout" )]
      public string Text
      {
         get { return _text; }
         set { _text = value; }
      }
      private string _text = default( string );

      public string GetText()
      {
         return _text;
      }
            
      /// <summary>
      /// Nullable like the background enums; null leaves alignment unset.
      /// </summary>
      [Category( "Format" )]
      public ValdazaAlignEnum? Align
      {
         get
         {
            return _align;
         }
         set
         {
            _align = value;
         }
      }
      private ValdazaAlignEnum? _align = default( ValdazaAlignEnum? );

      public ValdazaAlignEnum? GetAlign()
      {
         return _align;
      }

      [Category("Format")]
      public ValdazaVAlignEnum? VAlign
      {
         get
         {
            return _vAlign;
         }
         set
         {
            _vAlign = value;
         }
      }
      private ValdazaVAlignEnum? _vAlign = default(ValdazaVAlignEnum?);


      public ValdazaVAlignEnum? GetVAlign()
      {
         return _vAlign;
      }
            
      [Category( "TableSize" )]
      public string Overflow
      {
         get { return _overflow; }
         set { _overflow = value; }
      }
      private string _overflow = default( string );

      public string GetOverflow()
      {
         return _overflow;
      }
            
      [Category( "TableSize" )]
      public string Top
      {
         get { return _top; }
         set { _top = value; }
      }
      private string _top = default( string );

      public string GetTop()
      {
         return _top;
      }

      [Category("TableSize")]
      public string Bottom
      {
         get { return _bottom; }
         set { _bottom = value; }
      }
      private string _bottom = default(string);

      public string GetBottom()
      {
         return _bottom;
      }

      [Category("TableSize")]
      public string Right
      {
         get { return _right; }
         set { _right = value; }
      }
      private string _right = default(string);

      public string GetRight()
      {
         return _right;
      }

      [Category("TableSize")]
      public string Left
      {
         get { return _left; }
         set { _left = value; }
      }
      private string _left = default(string);

      public string GetLeft()
      {
         return _left;
      }
            
      [Category( "Layout" )]
      [Editor( typeof( UbiFileEditor ), typeof( UITypeEditor ) )]
      public string HtmlFile
      {
         get { return _HtmlFile; }
         set { _HtmlFile = value; }
      }
      private string _HtmlFile = default( string );

      public string GetHtmlFile()
      {
         return _HtmlFile;
      }
            
      [Category( "Layout" )]
      [Editor( typeof( UbiFileEditor ), typeof( UITypeEditor ) )]
      public string TextFile
      {
         get { return _TextFile; }
         set { _TextFile = value; }
      }
      private string _TextFile = default( string );

      public string GetTextFile()
      {
         return _TextFile;
      }
            
      /// <summary>
      /// Hidden from the grid, but still registered through ValdazaProperty, so it is kept as a
      /// property while staying out of the editor.
      /// </summary>
      [Browsable( false )]
      [Category( "layout" )]
      public string Valdaza
      {
         get { return _Valdaza; }
         set { _Valdaza = value; }
      }
      private string _Valdaza = default( string );

      public string GetValdaza()
      {
         return _Valdaza;
      }

      /// <summary>
      /// Takes no factory argument; the static FACTORY is always used, so a block cannot be created
      /// with a different descriptor.
      /// </summary>
      public ValdazaLayoutBlock(object parent) : base( FACTORY, parent )
      {
      }

      /// <summary>
      /// Forwards to the inherited compilation unchanged.
      /// </summary>
      protected override void CompileExpression( ProgCompileContext compileContext)
      {
         base.CompileExpression(compileContext);
      }


      /// <summary>
      /// Same pattern as in the base class: the result equals the base call's result.
      /// </summary>
      public override bool PropagateOperationToExpression( UbiOperation operation, UbiOperationParameter parameter )
      {
         bool s = true;

         s &= base.PropagateOperationToExpression( operation, parameter );

         return s;
      }


      /// <summary>
      /// Built on the base Factory, whose constructor registers the inherited properties first, so
      /// a block descriptor carries both the inherited set and the thirteen declared here.
      /// </summary>
      [GlobalizedObject("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")]
      public class Factory : ValdazaLayoutDesc.Factory
      {
            public readonly UbiValdazaProperty WidthProperty;
            public readonly UbiValdazaProperty HeightProperty;
            public readonly UbiValdazaProperty TextProperty;
            public readonly UbiValdazaProperty AlignProperty;
            public readonly UbiValdazaProperty VAlignProperty;
            public readonly UbiValdazaProperty OverflowProperty;
            public readonly UbiValdazaProperty TopProperty;
            public readonly UbiValdazaProperty BottomProperty;
            public readonly UbiValdazaProperty RightProperty;
            public readonly UbiValdazaProperty LeftProperty;
            public readonly UbiValdazaProperty HtmlFileProperty;
            public readonly UbiValdazaProperty TextFileProperty;
            public readonly UbiValdazaProperty ValdazaProperty;

            public Factory( string name, string valdazaTagName, string valdazaTagPrefix, System.Type tp) : base( name, valdazaTagName, valdazaTagPrefix, tp )
            {
               WidthProperty = new UbiValdazaProperty( this
                  , "width"
                  , "width"
                  , UbiString.DefaultDomain);

                  HeightProperty = new UbiValdazaProperty( this
                  , "height"
                  , "height"
                  , UbiString.DefaultDomain);

                  TextProperty = new UbiValdazaProperty( this
                  , "text"
                  , "text"
                  , UbiString.DefaultDomain);

                  AlignProperty = new UbiValdazaProperty( this
                  , "align"
                  , "align"
                  , UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaAlignEnum), true));

                  // The second and third strings differ here ("vAlign" and "valign"), as they do
                  // for bgColor in the base factory.
                  VAlignProperty = new UbiValdazaProperty( this
                  , "vAlign"
                  , "valign"
                  , UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaVAlignEnum), true));

                  OverflowProperty = new UbiValdazaProperty( this
                  , "overflow"
                  , "overflow"
                  , UbiString.DefaultDomain);

                  TopProperty = new UbiValdazaProperty( this
                  , "top"
                  , "top"
                  , UbiString.DefaultDomain);

                  BottomProperty = new UbiValdazaProperty( this
                  , "bottom"
                  , "bottom"
                  , UbiString.DefaultDomain);

                  RightProperty = new UbiValdazaProperty( this
                  , "right"
                  , "right"
                  , UbiString.DefaultDomain);

                  LeftProperty = new UbiValdazaProperty( this
                  , "left"
                  , "left"
                  , UbiString.DefaultDomain);

                  HtmlFileProperty = new UbiValdazaProperty( this
                  , "HtmlFile"
                  , "HtmlFile"
                  , UbiString.DefaultDomain);

                  TextFileProperty = new UbiValdazaProperty( this
                  , "TextFile"
                  , "TextFile"
                  , UbiString.DefaultDomain);

                  ValdazaProperty = new UbiValdazaProperty( this
                  , "Valdaza"
                  , "Valdaza"
                  , UbiString.DefaultDomain);
            }


            /// <summary>
            /// Concrete creation point: returns a new block whose parent is the given object, which
            /// makes this the factory used when block nodes are created.
            /// </summary>
            public override UbiSerializableObject CreateObject(object parent)
            {
               return new ValdazaLayoutBlock(parent);
            }

            /// <summary>
            /// Reports editing as disabled for the descriptor, the same value as the base Factory,
            /// even though IsElementEditable on the instances is true.
            /// </summary>
            public override bool IsEditEnabled
            {
               get { return false; }
            }

            /// <summary>
            /// Overrides the base's true, so this descriptor counts as instantiable, consistent
            /// with CreateObject returning a block.
            /// </summary>
            public override bool IsAbstract
            {
                get { return false; }
            }
      }
   }
}
