/*
 * Renders a list tag through a pluggable ListRenderer, whose callbacks receive the ListData,
 * RowData and CellData records built here. InitListData prepares a ListData for one of three kinds
 * of list: bound to a data source, bound to an integer range, or made of the list's own item
 * children. It also evaluates each column's condition once. RenderList then calls the renderer for
 * the list start, the headers, the rows, the footers and the list end. Each phase runs between
 * SaveContext and UndoSaveContext, or RestoreContext on failure, and only the first failure is
 * rethrown once all phases have run. For data-bound lists, UpdateState loads or creates the paging
 * and sort state kept in the session, and GetMaxPageNumber clamps the current page to the last
 * one.
 */
using System;
using System.Collections;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Tags.List;
using Valdaza.Kernel.Tags.List.Helpers;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;

namespace Valdaza.Kernel.Tags.Render.Helpers
{
public class ListHelper
{
/// <summary>
/// The private constructor keeps the class from being instantiated; every member is static or a
/// nested type.
/// </summary>
private ListHelper()
{
}

#region Class: ListData
/// <summary>
/// State for one render pass: InitListData fills it and every render method reads it. Rows run over
/// the half-open range [FirstIndex, LastIndex), and DataCount is that range's length.
/// ColumnsConditionsResult maps a column's name or id to its boxed condition result.
/// </summary>
public class ListData
{
public UbiDatasource DataSource = null;
public IEnumerator DataSourceIterator = null;
public UbiHashtable ColumnsConditionsResult;
public int FirstIndex;
public int LastIndex;
public int DataCount;
public int MaxPageNumber;
public ValdazaRenderElement Columns = null;
public ValdazaListState ListState = null;
public object userData;
public bool isIntBound = false;
public bool isDataBound = false;
public bool hasHeader = true;
public HostContainer parentContainer = null;
public bool isNexted=false;
public valdaza_listBase list = null;
public ValdazaList listDesc = null;

}
#endregion

#region Class: RowData
/// <summary>
/// Per-row values handed to the renderer. rowIndex counts loop passes from FirstIndex, plus one
/// when hasHeader is set. classIndex counts rendered rows and drives header and alternate styling.
/// </summary>
public class RowData
{
public ValdazaItem item = null;
public bool isHeader = false;
public bool isAlternate = false;
public long  rowIndex=0;
public long  classIndex=0;
}
#endregion

#region Class: CellData
/// <summary>
/// Per-cell values. column stays null for item lists without columns. nextedElement is set only
/// when value is null, giving the element to render in its place.
/// </summary>
public class CellData
{
public ValdazaColumn column = null;
public ValdazaCell cell = null;
public int columnIndex=0;
public ValdazaRenderElement nextedElement = null;
public object value =null;
public UbiDomain valueDomain = null;
}
#endregion

#region Class: ListRenderer
/// <summary>
/// Callbacks that RenderList calls in order: list start, header start/cells/end, each row's start,
/// cells and end, footer start/cells/end, and list end. The default row replaces rows when there is
/// no data.
/// </summary>
public interface ListRenderer
{
void RenderListStart(RenderingContext ctx, ListData data);
void RenderListEnd(RenderingContext ctx, ListData data);
void RenderDefaultRow(RenderingContext ctx, ListData data);

void RenderRowStart(RenderingContext ctx, RowData rowData, ListData data);
void RenderRowEnd(RenderingContext ctx, RowData rowData, ListData data);
void RenderCell(RenderingContext ctx, RowData rowData, CellData cellData, ListData data);

void RenderHeadersStart(RenderingContext ctx, ListData data);
void RenderHeadersCell(RenderingContext ctx, CellData cellData, ListData data);
void RenderHeadersEnd(RenderingContext ctx, ListData data);

void RenderFootersStart(RenderingContext ctx, ListData data);
void RenderFootersCell(RenderingContext ctx, CellData cellData, ListData data);
void RenderFootersEnd(RenderingContext ctx, ListData data);
}
#endregion

/// <summary>
/// With columns, returns how many columns pass their condition. Without them, returns the widest
/// item in the range, summing colspans, or -1 when the range is empty.
/// </summary>
public static int CountColumn(RenderingContext ctx, ListData data)
{
int result,j;
ValdazaColumn column;
bool v_inv;

if(data.Columns != null)
{
result=0;
for(j=0; j < data.Columns.ChildrenCount; j++)
{
column= (ValdazaColumn)(data.Columns.Children[j]);
v_inv=column.GetConditionResult(ctx);
if(v_inv)
{
result++;
}
}
return result;
}
ValdazaList l_desc = (ValdazaList)(data.list.GetResource(ctx));

int v_firstToRender = data.FirstIndex;
int v_lastToRender = data.LastIndex;
long count=0;
long classIndex = 0;
int result2 = -1;
count=1;
while(v_firstToRender < v_lastToRender)
{
ValdazaItem v_loop=null;
int v_j=0;

if (!data.isIntBound && !data.isDataBound )
{
v_loop = l_desc[v_firstToRender];
}
if(data.isDataBound)
{
v_j= data.Columns.ChildrenCount;
}
else	
if(data.isIntBound)
{
v_j= data.Columns.ChildrenCount;
}
else
if(v_loop != null)
{
v_j= v_loop.ChildrenCount;
}
else
{
v_j=0;
}
// At least one pass is made, so an item with no cells still counts as one column.
if(v_j==0) v_j=1;//for default row !

int v_i = 0;
int v_colcount=0;
int decalColumn=0;
ValdazaColumn v_linechildElement=null;
ValdazaCell v_nextedElement=null;

for(v_i=0; v_i < v_j; v_i++)
{
if(data.Columns != null)
v_linechildElement = (ValdazaColumn)(data.Columns.GetChild(decalColumn));
if(data.isDataBound || data.isIntBound)
{
if(v_linechildElement != null) v_colcount++;
}
else
if(v_loop != null)
{
// A missing cell or an empty colspan adds one column; otherwise the parsed colspan is added, so
// cells with "" and "3" give 4.
v_nextedElement = v_loop.GetCell(v_i); //tag=cell 
string v_colspan = v_nextedElement != null ? v_nextedElement.GetColSpan() : null;
if(v_colspan == null || v_colspan.Length==0)
{
v_colcount += 1;
}
else
{
v_colcount = v_colcount +UbiInteger.Parse(v_colspan);
}
}
}//for  v_j
// Keeps the largest width seen so far across the rows.
if(v_colcount > result2)
{
result2 =v_colcount;
}
v_firstToRender++;
count++;
classIndex++;
}//while
return result2;
}
///<summary>
/// Render the list
///</summary>
public static void RenderList(ListRenderer renderer, RenderingContext ctx, valdaza_listBase list, bool isNexted, ListData data)
{
// Every phase below runs even if an earlier one threw, so the end callback still follows the start
// callback.
ProgEvalContext evalCtx = ctx.EvalContext;
ValdazaList l_desc = (ValdazaList)(list.GetResource(ctx));
// Stored on data so that the renderer callbacks can reach the list and its descriptor.
data.isNexted = isNexted;
data.list = list;
data.listDesc = l_desc;
Exception error = null;
 try
 {
  // SaveContext then UndoSaveContext on success, and RestoreContext on failure, so a failing phase
  // leaves no partial context changes behind.
  ctx.SaveContext();
  renderer.RenderListStart(ctx, data);
  ctx.UndoSaveContext();
 }
 catch(Exception e)
 {
  ctx.RestoreContext();
  if(error == null) error = e;
 }
 // For lists that ignore children at design time, the ignore index is popped after the start
 // callback and before headers and rows.
 if(list.isIgnoreChildAtDesignTime())
 {
  ctx.PopIgnoreIndex();
 }

 if(data.Columns != null)
 {
  if(data.isDataBound || data.isIntBound)
  {
   try
   {
    ctx.SaveContext();

    // Headers appear only for bound lists, and only when there are rows or the list forces its
    // header.
    if(data.DataCount >0 || list.IsForceHeader(evalCtx)) 
    {
     if (data.hasHeader) 
     {
      RenderHeaders(renderer, ctx, data);
     }
    }
    ctx.UndoSaveContext();
   }
   catch(Exception e)
   {
    ctx.RestoreContext();
    if(error == null) error = e;
   }
  }
 }

 try
 {
  ctx.SaveContext();
  RenderRows(renderer, ctx, data);
  ctx.UndoSaveContext();
 }
 catch(Exception e)
 {
  ctx.RestoreContext();
  if(error == null) error = e;
 }

 if(data.Columns != null)
 {
  // Footers require an actual data source, or an integer binding, and the same row or
  // forced-header condition as headers.
  if(data.DataSource != null || data.isIntBound)
  {
   try
   {
    ctx.SaveContext();

    if(data.DataCount >0 || list.IsForceHeader(evalCtx)) 
    {
     RenderFooters(renderer, ctx, data);
    }
    ctx.UndoSaveContext();
   }
   catch(Exception e)
   {
    ctx.RestoreContext();
    if(error == null) error = e;
   }
  }
 }

 try
 {
  ctx.SaveContext();
  renderer.RenderListEnd(ctx, data);
  ctx.UndoSaveContext();
 }
 catch(Exception e)
 {
  ctx.RestoreContext();
  if(error == null) error = e;
 }
 // Only the first failure is wrapped and rethrown; later ones are dropped.
 if(error != null) {
  throw new UbiException(error, "error while rendering list");
 }
}

///<summary>
/// Render the rows of the list
///</summary>
public static void RenderRows(ListRenderer renderer, RenderingContext ctx, ListData data)
{
// Rows use FirstIndex and LastIndex directly; an empty range renders no rows.
int v_firstToRender = data.FirstIndex;
int v_lastToRender = data.LastIndex;
int classIndex = 0;
long rowIndex = 0;
long rowCount = 0;
Exception error = null;

ProgEvalContext evalCtx = ctx.EvalContext;

// Without a forced header, classIndex starts at 1, so the first row is odd and not alternate. With
// one, it starts at 0, which RenderRow treats as the header row when there are no columns.
if(!data.list.IsForceHeader(evalCtx))
{
classIndex++;
}
// With no data, a single default row is rendered if the list has a default value; the loop below
// then makes no passes.
if(data.DataCount==0)
{
if(data.list.GetDefaultValue(evalCtx) != null)
{
renderer.RenderDefaultRow(ctx, data);
}
}


rowCount=1;
while(v_firstToRender < v_lastToRender)
{
 //initialize the loop context
 try
 {
  ctx.SaveContext();
  bool v_it_inv = true;
  ValdazaItem v_loop = null;

  object inValue = null;

  // The current element becomes "this" on both the compile context (its type) and the eval context
  // (its value). Both are popped after the row. Integer-bound lists push the boxed index instead.
  if(data.isDataBound)
  {
   inValue = data.DataSourceIterator.Current;
   ctx.CompileContext.PushThisType((UbiDomain)data.DataSource.ElementDomain);
   ctx.EvalContext.PushThis(inValue);
  }
  else
  if(data.isIntBound)
  {
   ctx.CompileContext.PushThisType(UbiInteger.Int32Domain);
   ctx.EvalContext.PushThis(UbiInteger.Box(v_firstToRender));
  }
  else
  {
   v_loop = data.listDesc[v_firstToRender];
  }
  // For item lists, an item whose condition is false is skipped without advancing classIndex, so
  // alternation counts only rendered rows.
  if(v_loop != null)
  {
   v_it_inv =v_loop.GetConditionResult(ctx);
  }

  if(v_it_inv)
  {
   RowData rowData = new RowData();
   rowData.item = v_loop;
   // Once headers are rendered, row numbering starts at 1 instead of 0.
   if(data.hasHeader) 
   {
    rowData.rowIndex = rowIndex+1;
   }
   else
   {
    rowData.rowIndex = rowIndex;
   }
   rowData.classIndex = classIndex;
   RenderRow(renderer, ctx, rowData, data);
   classIndex++;
  }//end of the test

  /* context update */
  if(data.isDataBound)
  {
   ctx.EvalContext.PopThis();
   ctx.CompileContext.PopThisType();
  }
  else
  if(data.isIntBound)
  {
   ctx.EvalContext.PopThis();
   ctx.CompileContext.PopThisType();
  }
  ctx.UndoSaveContext();
 }
 catch(Exception e)
 {
  if(error == null) error = e;
  ctx.RestoreContext();
 }
 // The iterator moves on after every pass, even a failed one, so it stays in step with
 // v_firstToRender.
 if(data.isDataBound && data.DataSourceIterator != null) {
  data.DataSourceIterator.MoveNext();
 }
 v_firstToRender++;
 rowCount++;
 rowIndex ++;
}//end of the loop on the data
if(error != null) {
  throw new UbiException(error, "error while rendering list");
 }
}

///<summary>
/// Render the row (start tag row+ all cells)
///</summary>
public static void RenderRow(ListRenderer renderer, RenderingContext ctx, RowData rowData, ListData data)
{
// Renders one row: the start callback, one RenderCell per visible cell, then the end callback.
// Columns (bound lists) or the item's cells (item lists) supply the values.
int v_i=0;
int v_j=0;
int v_decalColumn=0;
ValdazaColumn v_linechildElement=null;
ValdazaCell v_linechildNextedElement=null;
UbiDomain valueDomain = null;

ProgEvalContext evalCtx = ctx.EvalContext;

//---START process action
	object lineActionVal  = data.list.RowBeginActionObject;
	// Only when RowBeginActionObject is an expression that evaluates to a bool false is the row
	// dropped. Any other value renders it, although RenderRows still advances classIndex.
	bool lineActionRes = true;
	if(lineActionVal is UbiExpression) {
		object lineActionObj =ValdazaElement.GetValue(lineActionVal, evalCtx);
		if(lineActionObj is bool) {
			lineActionRes= (bool)lineActionObj;
		}
	}
	if(!lineActionRes) {
		return;//cut this row
	}
//---END process action

if( rowData.classIndex==0  && data.Columns == null && data.list.IsForceHeader(evalCtx) )
{
// The row is a header row only as the very first row, with no columns, when the header is forced.
rowData.isHeader = true;
rowData.isAlternate = false;
renderer.RenderRowStart(ctx, rowData, data);
}
else
{
rowData.isHeader = false;
// Even classIndex rows are flagged alternate. Without a forced header, classIndex values 1, 2, 3
// give not alternate, alternate, not alternate.
if(rowData.classIndex%2==0)
{
rowData.isAlternate = true;
renderer.RenderRowStart(ctx, rowData, data);
}
else
{
rowData.isAlternate = false;
renderer.RenderRowStart(ctx, rowData, data);
}
}
// The number of cell passes: the column count for bound lists, the child count for items, and at
// least one.
if(data.isDataBound)
{
v_j = data.Columns.ChildrenCount;
}
else 
if(data.isIntBound)
{
v_j= data.Columns.ChildrenCount;
}
else 
if(rowData.item != null)
{
v_j= rowData.item.ChildrenCount;
}
else
{
v_j=0;
}
if(v_j==0) v_j=1;


Exception error = null;
////for default row !
for(v_i=0;v_i<v_j;v_i++)
{
 try
 {
  ctx.SaveContext();
  object value = null;
  ValdazaRenderElement linechildElementLIST = null;
  bool v_inv = true;

  // v_decalColumn moves on once per pass, skipped cells included, so it stays the column's
  // position in Columns.
  if(data.Columns != null)
  {
   v_linechildElement = (ValdazaColumn)(data.Columns.GetChild(v_decalColumn));
  }
  // Only data-bound lists hide columns here. A column with no precomputed result counts as
  // visible.
  if(data.isDataBound)
  {
   object v_val = null;
   v_val = data.ColumnsConditionsResult[ v_linechildElement.GetNameOrId(evalCtx) ];
   if(v_val != null)
   {
    if(!UbiBoolean.Unbox(v_val))
    {
     v_inv = false;
    }
   }
  }
  // A hidden column undoes the saved context and moves on; continue skips the increment at the
  // loop's end, so the column is counted once.
  if(!v_inv)
  {
   v_decalColumn++;
   /* finally : erase context*/
   ctx.RestoreContext();
   continue;
  }
  if(data.isDataBound || data.isIntBound)
  {
   if(v_linechildElement != null)
   {
    value = v_linechildElement.GetValueObject(evalCtx);
    valueDomain = v_linechildElement.GetValueDomain();
   }
  }
  else 
  if(rowData.item != null)
  {
   // For item lists, a missing cell i makes the item itself the value. In both cases a null value
   // falls back to the prompt value and prompt domain.
   v_linechildNextedElement= rowData.item.GetCell(v_i); 
   if(v_linechildNextedElement == null)
   {
    value = rowData.item.GetValueObject(evalCtx);
    valueDomain = rowData.item.GetValueDomain();
    if(value == null)
    {
     value = rowData.item.GetPromptValue(evalCtx);
     valueDomain = rowData.item.GetPromptDomain();
    }
   }
   else
   {
    value = v_linechildNextedElement.GetValueObject(evalCtx);
    valueDomain = v_linechildNextedElement.GetValueDomain();
    if(value == null)
    {
     value = v_linechildNextedElement.GetPromptValue(evalCtx);
     valueDomain = v_linechildNextedElement.GetPromptDomain();
    }
   }
  }
  // When there is still no value, the element's resource is passed as nextedElement so the
  // renderer can render nested content.
  if(value == null)
  {
   if(data.isDataBound || data.isIntBound)
   {
    linechildElementLIST = (ValdazaRenderElement)(v_linechildElement.GetResource(ctx));
   }
   else
   if(v_linechildNextedElement ==null && rowData.item != null)
   {
    linechildElementLIST = (ValdazaRenderElement)(rowData.item.GetResource(ctx));
   }
   else
   if(v_linechildNextedElement != null)
   {
    linechildElementLIST = (ValdazaRenderElement)(v_linechildNextedElement.GetResource(ctx));
   }
  }
  bool v_it_inv =true;
  // A cell whose condition is false is not rendered, but the column position still advances.
  if(v_linechildNextedElement != null)
  {
   v_it_inv = v_linechildNextedElement.GetConditionResult(ctx);
  }
  if(v_it_inv)
  {
   CellData cellData = new CellData();
   cellData.column = v_linechildElement;
   cellData.cell = v_linechildNextedElement;
   cellData.columnIndex = v_decalColumn;
   cellData.value = value;
   cellData.valueDomain = valueDomain;
   cellData.nextedElement = linechildElementLIST;
   renderer.RenderCell(ctx, rowData, cellData, data);
  }
  /* finally : erase context*/
  ctx.UndoSaveContext();
 }
 catch(Exception e)
 {
  ctx.RestoreContext();
  if(error==null) error=e;
 }

 v_decalColumn++;

}//for v_i all properties
// The row end is emitted even when cells failed; the first cell error is thrown only afterwards.
renderer.RenderRowEnd(ctx, rowData, data);
if(error!=null)
{
 throw new UbiException(error, "error while rendering list");
}
}

///<summary>
///Render Headers
///</summary>
public static void RenderHeaders(ListRenderer renderer, RenderingContext ctx, ListData data)
{
// Calls the header callbacks with the element type as the compile-time "this", or Int32 when there
// is no data source.
ProgEvalContext evalCtx = ctx.EvalContext;
// Set before rows are rendered, so rows after a header are numbered from 1.
data.hasHeader = true;

UbiDomain oldth;
if(data.DataSource != null)
{
oldth = data.DataSource.ElementDomain;
ctx.CompileContext.PushThisType((UbiDomain)oldth);
}
else
{
ctx.CompileContext.PushThisType(UbiInteger.Int32Domain);
}

int nbColumn=0;
if(data.Columns != null)
{
nbColumn = data.Columns.ChildrenCount;
}
// Header callbacks are made only if at least one column has a non-null heading; otherwise the
// pushed type is popped and nothing is emitted.
bool hasHeaders = false;
for(int i = 0; i < nbColumn; i++)
{
ValdazaColumn column = (ValdazaColumn)(data.Columns.GetChild(i));
String v_temp = column.GetHeading(evalCtx);
if(v_temp != null)
{
hasHeaders = true;
}
}
if(!hasHeaders)
{
ctx.CompileContext.PopThisType();
return;
}

renderer.RenderHeadersStart(ctx, data);

for(int i = 0; i < nbColumn; i++)
{
ValdazaColumn column = (ValdazaColumn)(data.Columns.GetChild(i));
bool v_it_inv = true;

// Hidden columns get no header cell, but columnIndex keeps the column's real position i.
if(data.isDataBound)
{
object v_val = null;
v_val = data.ColumnsConditionsResult[ column.GetNameOrId(evalCtx) ];
if(v_val != null)
{
if(!UbiBoolean.Unbox(v_val))
{
v_it_inv = false;
}
}
}
CellData cellData = new CellData();
cellData.column = column;
cellData.columnIndex = i;
if(v_it_inv)
{
renderer.RenderHeadersCell(ctx, cellData, data);
}
}
renderer.RenderHeadersEnd(ctx, data);

ctx.CompileContext.PopThisType();
}


///<summary>
///Render Footer
///</summary>
public static void RenderFooters(ListRenderer renderer, RenderingContext ctx, ListData data)
{

// Same pattern as RenderHeaders, using each column's footer text; it leaves hasHeader untouched.
ProgEvalContext evalCtx = ctx.EvalContext;

UbiDomain oldth;
if(data.DataSource != null)
{
oldth = data.DataSource.ElementDomain;
ctx.CompileContext.PushThisType((UbiDomain)oldth);
}
else
{
ctx.CompileContext.PushThisType(UbiInteger.Int32Domain);
}
int i=0;
int nbColumn=0;
if(data.Columns != null)
{
nbColumn = data.Columns.ChildrenCount;
}
bool hasFooters = false;
for(i = 0; i < nbColumn; i++)
{
ValdazaColumn column = (ValdazaColumn)(data.Columns.GetChild(i));
String v_temp = column.GetFooter(evalCtx);
if(v_temp != null)
{
hasFooters = true;
}
}
// Without any footer text, the type is popped and no footer callbacks are made.
if(!hasFooters)
{
ctx.CompileContext.PopThisType();
return;
}

renderer.RenderFootersStart(ctx, data);
for(i = 0; i < nbColumn; i++)
{
ValdazaColumn column = (ValdazaColumn)(data.Columns.GetChild(i));
bool v_it_inv = true;
if(data.isDataBound)
{
object v_val = null;
v_val = data.ColumnsConditionsResult[ column.GetNameOrId(evalCtx) ];
if(v_val != null)
{
if(!UbiBoolean.Unbox(v_val))
{
v_it_inv = false;
}
}
}
CellData cellData = new CellData();
cellData.column = column;
cellData.columnIndex = i;
if(v_it_inv)
{
renderer.RenderFootersCell(ctx, cellData, data);
}
}
renderer.RenderFootersEnd(ctx, data);

ctx.CompileContext.PopThisType();
}

/// <summary>
/// Builds the ListData for a render pass. ignoreNavigator set to true disables paging even when the
/// list has a navigator.
/// </summary>
public static ListData InitListData(RenderingContext ctx, valdaza_listBase list, bool ignoreNavigator)
{
 ListData _data = new ListData();
 ValdazaList lo_desc = (ValdazaList)(list.GetResource(ctx));
 _data.list = list;
 _data.Columns = null;
 ProgEvalContext _evalCtx = ctx.EvalContext;
 // hasHeader starts as the forced-header setting; RenderHeaders can later set it to true.
 _data.hasHeader = list.GetForceHeader(_evalCtx);

 if(list.IsDatabound)
 {
  _data.isDataBound = true;
 }
 if(list.IsIntBound)
 {
  _data.isIntBound = true;
 }

 _data.FirstIndex = 0;
 _data.LastIndex = 0;
 _data.DataSource = null;
 if(_data.isDataBound)
 {
  _data.Columns = lo_desc;
  _data.DataSource = (UbiDatasource)(list.GetDataSource(ctx));
  if(_data.DataSource != null)
  {
   _data.ListState = UpdateState(ctx, list, list.Navigator, _data, ignoreNavigator);
   _data.MaxPageNumber= GetMaxPageNumber(ctx, list, _data.ListState, _data.DataSource);

   // With paging, LastIndex is the item count on the current page. With Count 25 and 10 per page,
   // page 2 gives 25/10 == 2, so 25 % 10 = 5. Page 0 gives 10, and Count 8 gives 8. FirstIndex
   // stays 0.
   if(list.Navigator != null && !ignoreNavigator)
   {
    if(_data.DataSource.Count / _data.ListState.NbItemsByPage == _data.ListState.CurrentPage)
    {
     _data.LastIndex = _data.DataSource.Count % (_data.ListState.NbItemsByPage);
    }
    else
    if(_data.DataSource.Count <= _data.ListState.NbItemsByPage)
    {
     _data.LastIndex =  _data.DataSource.Count;
    }
    else
    {
     _data.LastIndex =  _data.ListState.NbItemsByPage;
    }
    _data.DataSourceIterator = _data.DataSource.GetPageIterator(_data.ListState.CurrentPage ,_data.ListState.NbItemsByPage ,_data.ListState.NbItemsByPage);
    // The iterator is moved onto its first element, because RenderRows reads Current before it
    // calls MoveNext.
    _data.DataSourceIterator.MoveNext();
   }
   else
   {
    _data.FirstIndex=0;
    // Without paging, LastIndex is Count divided by the column number: 12 items with 3 give 4
    // rows. A column number of zero or less gives no rows.
    int numberColunm = list.GetNumberColunm();
    if(numberColunm >0)
    {
     _data.LastIndex= _data.DataSource.Count /numberColunm;
    }
    else
    {
     _data.LastIndex=0;
    }
    _data.DataSourceIterator = _data.DataSource.GetPageIterator(_data.FirstIndex,_data.LastIndex,_data.LastIndex);
    _data.DataSourceIterator.MoveNext();
   }
  }
  else
  {
   // With no data source, a temporary state holds only the page size, taken from the navigator or
   // the session default; UpdateState is not called.
   _data.ListState = new ValdazaListState("temp");
   int nbItemsByPage = ctx.Session.NbItemsByPage;
   if(list.Navigator != null)
   {
    nbItemsByPage = UbiInteger.Parse(list.Navigator.NbItemsByPage, ctx.Session.NbItemsByPage);
   }
   _data.ListState.NbItemsByPage = nbItemsByPage;
  }
 }
 else 
 if(_data.isIntBound)
 {
  _data.Columns = lo_desc;
  _data.FirstIndex = UbiInteger.Parse(list.GetFirstIndex(_evalCtx));
  _data.LastIndex = UbiInteger.Parse(list.GetLastIndex(_evalCtx));
 }
 else 
 {
  // For item lists, a first item that has a column becomes the column set, and rows then start at
  // index 1.
  ValdazaItem v_memeInListTag = lo_desc[0];
  if(v_memeInListTag!=null && v_memeInListTag.GetColumn(0) != null)
  {
   _data.Columns = v_memeInListTag;
   _data.FirstIndex = _data.FirstIndex+1;
  }
  _data.LastIndex = lo_desc.ChildrenCount;
 }

 _data.DataCount = _data.LastIndex - _data.FirstIndex;

 // Column conditions are evaluated once here, with a null "this" and the element type pushed. The
 // finally block pops exactly what was pushed.
 _data.ColumnsConditionsResult = new UbiHashtable();
 if(_data.Columns != null)
 {
  if(_data.isDataBound && _data.DataSource != null)
  {
   UbiDomain oldth = _data.DataSource.ElementDomain;
   ctx.CompileContext.PushThisType((UbiDomain)oldth);
  }
  else
  if(_data.isIntBound)
  {
   ctx.CompileContext.PushThisType(UbiInteger.Int32Domain);
  }
  _evalCtx.PushThis( null );
  try
  {
   IEnumerator enumerator = _data.Columns.GetChildrenEnumerator();
   while(enumerator.MoveNext())
   {
    ValdazaColumn column = (ValdazaColumn)enumerator.Current;
    bool inv = column.GetConditionResult(ctx);
    _data.ColumnsConditionsResult[ column.GetNameOrId(_evalCtx) ] = UbiBoolean.Box(inv);
   }
  }
  finally
  {
   ctx.EvalContext.PopThis();
   if((_data.isDataBound && _data.DataSource != null) || _data.isIntBound)
   {
    ctx.CompileContext.PopThisType();
   }
  }
 }
 return _data;
}

/// <summary>
/// Returns the paging and sort state for a data-bound list, keyed by the list's name or id plus a
/// secondary key derived from the data source. It may replace data.DataSource with a sorted copy.
/// Returns null when there is no source.
/// </summary>
public static ValdazaListState UpdateState(RenderingContext ctx, valdaza_listBase list, valdaza_navigator navigator, ListData data, bool ignoreNavigator)
{
if(data.DataSource == null)
{
return null;
}
else
{
ProgEvalContext lxt_evalCtx = ctx.EvalContext;
string lo_secondaryKey = valdaza_listBase.GetSecondaryKey(lxt_evalCtx, data.DataSource);
string lo_id = list.GetNameOrId(lxt_evalCtx);
ValdazaListState lo_savedState = (ValdazaListState)(ctx.Session.StateManager.GetWidgetState(ctx, lo_id, lo_secondaryKey));
bool initDone = false;

/* compute the number of elements per page */
int nbItemsByPage = ctx.Session.NbItemsByPage;
if(navigator != null)
{
// An unparsable navigator page size falls back to the session default.
nbItemsByPage = UbiInteger.Parse(navigator.NbItemsByPage, ctx.Session.NbItemsByPage);
}

if(lo_savedState ==null)
{
// A new state starts on page 0. Its page size comes from the navigator unless that is ignored,
// with a negative value replaced by the session default. It takes the default sort column and is
// stored in the session right away.
lo_savedState = new ValdazaListState(lo_id);
lo_savedState.CurrentPage= 0;
if(!ignoreNavigator)
{
valdaza_navigator lo_nav = list.Navigator;
if(lo_nav != null )
{
nbItemsByPage = lo_nav.GetNbItemsByPage(lxt_evalCtx);
if(nbItemsByPage<0) 
{
nbItemsByPage = ctx.Session.NbItemsByPage;
}
}
}
lo_savedState.NbItemsByPage = nbItemsByPage;
initDone =true;
lo_savedState.CurrentSortColumn = _getCurrentColumnSort(lxt_evalCtx, data);
ctx.Session.StateManager.PutWigetState(ctx, lo_id, lo_secondaryKey, lo_savedState);
}

{
// The element type is pushed so the column's sort expression is read against the element type.
UbiDomain oldth = data.DataSource.ElementDomain;
ctx.CompileContext.PushThisType((UbiDomain)oldth);
}
int v_currentSortColumnNb = lo_savedState.CurrentSortColumn;
if( v_currentSortColumnNb != -1 )
{
bool v_currentSortOrder = lo_savedState.CurrentSortOrder;
ValdazaColumn v_column = (ValdazaColumn)(data.Columns.GetChild(v_currentSortColumnNb));
string v_sort_exp = v_column.GetSort();
if(v_sort_exp != null)
{
// An expression without a leading sign gets "+". Reverse order swaps every sign through a '*'
// placeholder, so "+name-age" becomes "-name+age".
if(v_sort_exp[0]!='+' && v_sort_exp[0]!='-')
{
v_sort_exp = "+"+v_sort_exp;
}
if(v_currentSortOrder)
{
v_sort_exp = v_sort_exp.Replace('-','*');
v_sort_exp = v_sort_exp.Replace('+','-');
v_sort_exp = v_sort_exp.Replace('*','+');
}
try
{
data.DataSource = data.DataSource.SortedBy(v_sort_exp);
}
catch(Exception ex)
{
// A failed sort is logged, and the unsorted source is kept.
UbiLog.Exception(ex);
}
}
}
// The popup page is applied only when the state was just created.
if(initDone)
{
_setPopupPage(ctx, list, nbItemsByPage, data, lo_savedState);
}

ctx.CompileContext.PopThisType();

//if nostate has changed , reset state
if( ctx.checkAndResetState(lo_savedState, list.GetNoState()) )
{
// A reset returns to page 0 and the default sort order, then applies the popup page again.
lo_savedState.CurrentPage = 0;
lo_savedState.DefaultSortColumn = _getCurrentColumnSort(lxt_evalCtx, data);
lo_savedState.ResetSortOrder();

_setPopupPage(ctx, list, nbItemsByPage, data, lo_savedState);

}

return lo_savedState;
}
}

/// <summary>
/// Handle popup_value.
/// </summary>
private static void _setPopupPage(RenderingContext ctx, valdaza_listBase list, int nbItemsByPage,  ListData data, ValdazaListState state)
{
// When a popup sub-session is open and the list is in popup mode, moves the state to the page that
// holds the popup's source value.
ValdazaSubSessionPopupContext subSessionPopupCtx = (ValdazaSubSessionPopupContext) ctx.Session.GetOpenContext(typeof(ValdazaSubSessionPopupContext), false);
if(subSessionPopupCtx == null)
{
return;
}

string popupValue = subSessionPopupCtx.PopupSourceValue;

if(list.PopupMode && popupValue != null && (data.DataSource != null) && (data.Columns != null))
{
ValdazaColumn column = (ValdazaColumn)(data.Columns.SearchElementByName(ctx.CompileContext,ctx.EvalContext, list.PopupInSubContext));
UbiExpression valueExp = column.GetValueExp();
if(valueExp == null)
{
return;
}
// The matched index is turned into a page: index 23 with 10 per page gives page 2.
int popupIdx = data.DataSource.MatchObject(valueExp, ctx.EvalContext, popupValue, true);
int page = popupIdx / nbItemsByPage;
state.CurrentPage = page;
}
}

/// <summary>
/// Returns the position of the first column marked as the default sort, or -1 if no column is.
/// </summary>
private static int _getCurrentColumnSort(ProgEvalContext evalCtx, ListData data)
{
int i = 0;
IEnumerator enumerator = data.Columns.GetChildrenEnumerator();
while(enumerator.MoveNext())
{
ValdazaColumn column = (ValdazaColumn)enumerator.Current;
if(column.GetIsDefaultSort())
{
return i;
}
i++;
}

return -1;
}

/// <summary>
/// Computes the page count by rounding up: Count 25 with 10 per page gives (24 / 10) + 1 = 3, and a
/// count at or below the page size, zero included, gives 1. Returns -1 when the list or state is
/// null.
/// </summary>
public static int GetMaxPageNumber(RenderingContext ctx, valdaza_listBase list, ValdazaListState listState, UbiDatasource dataSource)
{
int lxt_maxPages =-1;
if ( (list != null) &&( listState != null ))
{
if(dataSource.Count <= listState.NbItemsByPage )
{
lxt_maxPages=1;
}
else
{
lxt_maxPages= ((dataSource.Count -1) / listState.NbItemsByPage ) +1;
}
if(lxt_maxPages < 1 )
{
lxt_maxPages = 1;
}
// A current page past the end is pulled back to the last page; page 5 of 3 becomes index 2.
if(listState.CurrentPage+1 > lxt_maxPages  )
{
listState.CurrentPage= lxt_maxPages -1 ;
}
}

return lxt_maxPages;
}

}//end of Class ListHelper
}//end of namespace
