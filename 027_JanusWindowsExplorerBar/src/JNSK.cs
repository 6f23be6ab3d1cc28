/*
 * Paints parts of an explorer bar with fixed colors: hot buttons, plain borders, group headers
 * with optional rounded top corners, group item backgrounds and the control background. The
 * constructor sets every color up front, and each paint method reads those fields. Each method
 * builds its own brushes and pens and disposes them before returning, apart from the pens returned
 * by a(hot, selected), which the caller disposes. Rectangles are drawn through the JNSV.a helpers.
 */
using System.Drawing;using System.Drawing.Drawing2D;
namespace Janus.Windows.ExplorerBar{
internal class JNSK {Color hotBorderColor;
Color borderColor,backColor;
/// <summary>
/// d is built by JNSV.a from groupBackColor, borderColor and 0.6; it strokes inactive headers and
/// plain group borders. e equals borderColor and strokes active headers.
/// </summary>
internal Color d,e;
Color groupBackColor,headerBackColor,headerActiveBackColor,hotSelectedBorderColor,selectedBorderColor,selectedBackColor,hotSelectedBackColor;
internal JNSK(){this.borderColor=Color.FromArgb(133,145,162);this.hotBorderColor=Color.FromArgb(229,195,101);
this.groupBackColor=SystemColors.Window;this.backColor=SystemColors.Window;this.headerBackColor=SystemColors.Control;
this.headerActiveBackColor=SystemColors.ControlDark;this.d=JNSV.a(this.groupBackColor,this.borderColor,0.6f);this.e=this.borderColor;
this.selectedBackColor=Color.FromArgb(255,239,187);this.hotSelectedBackColor=Color.FromArgb(255,232,166);
this.hotSelectedBorderColor=Color.FromArgb(229,195,101);this.selectedBorderColor=Color.FromArgb(229,195,101);}
/// <summary>
/// Paints nothing unless the button is both enabled and hot. The inner rectangle is split in two:
/// with bounds 20 high, the inner rect is 18 high, giving a 9-row top band and a 9-row bottom band
/// starting one row below the top band.
/// </summary>
public void a(Graphics graphics,Rectangle bounds,bool hot,bool enabled){if(!enabled||!hot){return;}
if(bounds.Width>0&&bounds.Height>0){var innerRect=Rectangle.Inflate(bounds,-1,-1);int halfHeight=innerRect.Height/2;
var topRect=new Rectangle(innerRect.X,innerRect.Y,innerRect.Width,halfHeight);
var bottomRect=new Rectangle(innerRect.X,topRect.Bottom,innerRect.Width,innerRect.Height-halfHeight);
Color topStartColor=Color.Empty,topEndColor=Color.Empty,bottomStartColor=Color.Empty,bottomEndColor=Color.Empty;
if(hot){topStartColor=Color.FromArgb(255,251,240);
topEndColor=Color.FromArgb(255,243,207);
bottomStartColor=Color.FromArgb(255,236,181);
bottomEndColor=Color.FromArgb(255,236,181);}
if(topRect.Width>0&&topRect.Height>0){using(Brush topBrush=new LinearGradientBrush(topRect,topStartColor,topEndColor,LinearGradientMode.Vertical))
{graphics.FillRectangle(topBrush,topRect);}}
// The brush is built one row higher than the area it fills, and Y is put back before
// FillRectangle. The fill therefore starts one row into the gradient.
bottomRect.Y-=1;
if(bottomRect.Width>0&&bottomRect.Height>0){using(Brush bottomBrush=new LinearGradientBrush(bottomRect,bottomStartColor,bottomEndColor,LinearGradientMode.Vertical))
{bottomRect.Y+=1;graphics.FillRectangle(bottomBrush,bottomRect);}}}using(Pen borderPen=new Pen(this.hotBorderColor))
{JNSV.a(graphics,borderPen,bounds);}}
public Rectangle a(Graphics graphics,Rectangle bounds){
using(var borderPen=new Pen(this.borderColor))
{bounds=JNSV.a(graphics,borderPen,bounds);}return bounds;}
/// <summary>
/// The corner radius is fixed at 4 and is passed to JNSV.a together with roundCorners to build the
/// header path.
/// </summary>
public void a(Graphics graphics,Rectangle bounds,bool active,HeaderRoundCorners roundCorners){int radius=4;
var path=JNSV.a(bounds,roundCorners,radius);
var pathBounds=path.GetBounds();
var headerRect=new Rectangle((int)pathBounds.Left,(int)pathBounds.Top,(int)pathBounds.Width,(int)pathBounds.Height);
// An empty path bounds leaves nothing to paint, so the method returns before any brush or pen
// exists.
if(headerRect.Height==0||headerRect.Width==0){return;}
Brush brush=null;
headerRect.Y-=1;
headerRect.Height+=1;
headerRect.X-=1;
headerRect.Width+=1;
Pen pen=null;if(!active){brush=new SolidBrush(this.headerBackColor);
pen=new Pen(this.d);}else{brush=new SolidBrush(this.headerActiveBackColor);
pen=new Pen(this.e);}
// With no rounded corners the plain bounds are filled and stroked and the path is not drawn. The
// path is still disposed at the end.
if(roundCorners==HeaderRoundCorners.None){graphics.FillRectangle(brush,bounds);
JNSV.a(graphics,pen,bounds);}else{var smoothingMode=graphics.SmoothingMode;
graphics.SmoothingMode=SmoothingMode.AntiAlias;
graphics.FillPath(brush,path);
graphics.DrawPath(pen,path);
// The pen is widened to 4 and drawn diagonally across each rounded top corner. Left and Both give
// the left corner; Right and Both give the right.
pen.Width=4f;
if(roundCorners==HeaderRoundCorners.Left||roundCorners==HeaderRoundCorners.Both)
{graphics.DrawLine(pen,bounds.Left+1,bounds.Top+radius,bounds.Left+radius,bounds.Top+1);}
if(roundCorners==HeaderRoundCorners.Right||roundCorners==HeaderRoundCorners.Both)
{graphics.DrawLine(pen,bounds.Right-radius-1,bounds.Top+1,bounds.Right-2,bounds.Top+radius);}
graphics.SmoothingMode=smoothingMode;}
pen.Dispose();
path.Dispose();
brush.Dispose();}
/// <summary>
/// Hot and selected gives a solid fill; hot alone gives the two-band gradient; selected alone gives
/// a solid fill. With neither, the method fills with groupBackColor and returns before any border
/// is drawn.
/// </summary>
public virtual void PaintGroupBackground(Graphics g,Rectangle layoutRect,Rectangle rect,bool enabled,bool hot,bool selected){if(rect.Height<=0||rect.Width<=0){return;}
var innerRect=Rectangle.Inflate(rect,-1,-1);
if(innerRect.Width<=0||innerRect.Height<=0){
return;}
int halfHeight=innerRect.Height/2;
var topRect=new Rectangle(innerRect.X,innerRect.Y,innerRect.Width,halfHeight);
var bottomRect=new Rectangle(innerRect.X,topRect.Bottom,innerRect.Width,innerRect.Height-halfHeight);
Color topStartColor=Color.Empty,topEndColor=Color.Empty,bottomStartColor=Color.Empty,bottomEndColor=Color.Empty;
if(hot&&selected){
using(Brush hotSelectedBrush=new SolidBrush(this.hotSelectedBackColor))
{g.FillRectangle(hotSelectedBrush,rect);}
topRect=Rectangle.Empty;
// The rectangles are emptied in the solid-fill cases so that the gradient steps below skip.
bottomRect=Rectangle.Empty;}else if(hot){topStartColor=Color.FromArgb(255,251,240);topEndColor=Color.FromArgb(255,243,207);bottomStartColor=Color.FromArgb(255,236,181);bottomEndColor=Color.FromArgb(255,236,181);}
else if(selected){using(Brush selectedBrush=new SolidBrush(this.selectedBackColor))
{g.FillRectangle(selectedBrush,rect);}topRect=Rectangle.Empty;bottomRect=Rectangle.Empty;}
else{using(Brush brush=new SolidBrush(this.groupBackColor))
{g.FillRectangle(brush,rect);}
return;}
if(topRect.Width>0&&topRect.Height>0)
{using(Brush topBrush=new LinearGradientBrush(topRect,topStartColor,topEndColor,LinearGradientMode.Vertical))
{g.FillRectangle(topBrush,topRect);}}
--bottomRect.Y;
if(bottomRect.Width>0&&bottomRect.Height>0)
{using(Brush bottomBrush=new LinearGradientBrush(bottomRect,bottomStartColor,bottomEndColor,LinearGradientMode.Vertical))
{++bottomRect.Y;
g.FillRectangle(bottomBrush,bottomRect);}}
// The state border is used only when the group is enabled. A disabled hot or selected group falls
// through to the plain d border.
if(enabled){if(hot||selected){using(var statePen=this.a(hot,selected))
{JNSV.a(g,statePen,rect);}
return;}}
using(var borderPen=new Pen(this.d))
{JNSV.a(g,borderPen,rect);}}
/// <summary>
/// A selected group gets hotSelectedBorderColor when hot and selectedBorderColor otherwise. A group
/// that is not selected always gets hotBorderColor, whatever hot is. The caller disposes the
/// returned pen.
/// </summary>
public Pen a(bool hot,bool selected){if(selected){if(hot){return new Pen(this.hotSelectedBorderColor);}}
if(selected){return new Pen(this.selectedBorderColor);}return new Pen(this.hotBorderColor);}
/// <summary>
/// Fills only paintRect with backColor; the bounds argument is not read.
/// </summary>
public void a(Graphics graphics,Rectangle bounds,Rectangle paintRect){
using(Brush brush=new SolidBrush(this.backColor))
{graphics.FillRectangle(brush,paintRect);}}}}
