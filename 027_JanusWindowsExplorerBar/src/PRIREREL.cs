/*
 * Gives a JNSI painter Office-style colors and draws group items and hot buttons with them.
 * SetColors fills the public d–l fields with fixed highlight colors, then sets scheme-dependent
 * base colors from the OfficeColorScheme in bd, or derives them from base.l for Custom.
 * PaintGroupBackground picks a painter from the hot and selected flags. Each painter fills the
 * inset rectangle, adds a glow where it has one, and strokes an outline with corner pixels removed
 * through a(graphics, bounds, pen), saving and restoring SmoothingMode around anti-aliased
 * drawing. Painting reads the colors SetColors assigned.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
namespace Janus.Windows.ExplorerBar{
internal class PRIREREL : JNSI {Color hotBorderBottomColor;
Color hotInnerBorderColor;
Color hotGlowColor;
/// <summary>
/// d and e form the hot-selected border gradient, f is the hot-selected fill, and g and h tint the
/// three inner outlines of that state. i and j form the selected border gradient, k is the selected
/// fill and l is the selected glow color.
/// </summary>
public Color d;
public Color e;
public Color f;
public Color g;
public Color h;
public Color i;
public Color j;
public Color k;
public Color l;
internal PRIREREL(OfficeColorScheme officeColorScheme, Color officeCustomColor) : base(officeColorScheme,officeCustomColor){}
public override void SetColors(){this.d=Color.FromArgb(194,118,43);
this.e=Color.FromArgb(194,158,71);
this.f=Color.FromArgb(255,228,138);
this.g=Color.FromArgb(246,200,103);
this.h=Color.FromArgb(250,215,122);
this.i=Color.FromArgb(194,138,48);
this.j=Color.FromArgb(194,164,77);
this.k=Color.FromArgb(255,217,108);
this.l=Color.FromArgb(255,244,128);
// Default and Blue share one palette. A scheme not listed in the switch leaves the base colors as
// they were.
switch(this.bd){
case OfficeColorScheme.Default:
case OfficeColorScheme.Blue:
base.g=Color.FromArgb(249,225,137);
base.h=Color.FromArgb(238,201,88);
this.hotBorderBottomColor=Color.FromArgb(241,212,73);
this.hotInnerBorderColor=Color.FromArgb(168,Color.White);
this.hotGlowColor=Color.FromArgb(255,255,255);
this.ba=Color.FromArgb(139,160,188);
this.az=Color.FromArgb(207,221,238);
base.k=Color.FromArgb(159,178,199);
base.i=Color.FromArgb(207,221,238);
base.j=Color.FromArgb(159,178,199);
this.bb=Color.FromArgb(159,178,199);
base.e=Color.FromArgb(159,183,214);
base.f=Color.FromArgb(106,139,184);break;
case OfficeColorScheme.Silver:
base.h=Color.FromArgb(241,202,88);
this.hotBorderBottomColor=Color.FromArgb(246,216,75);
this.hotInnerBorderColor=Color.FromArgb(178,Color.White);
base.g=Color.FromArgb(252,227,138);
this.hotGlowColor=Color.FromArgb(255,255,255);
this.ba=Color.FromArgb(157,159,161);
this.az=Color.FromArgb(233,237,241);
base.k=Color.FromArgb(177,181,186);
base.i=Color.FromArgb(233,237,241);
base.j=Color.FromArgb(177,181,186);
this.bb=Color.FromArgb(177,181,186);
base.e=Color.FromArgb(177,181,186);
base.f=Color.FromArgb(142,152,163);break;
case OfficeColorScheme.Black:
base.h=Color.FromArgb(247,200,64);
this.hotBorderBottomColor=Color.FromArgb(248,212,39);
this.hotInnerBorderColor=Color.FromArgb(198,Color.White);
base.g=Color.FromArgb(255,226,119);
this.hotGlowColor=Color.FromArgb(255,255,255);
this.ba=Color.FromArgb(78,78,78);
this.az=Color.FromArgb(139,139,139);
base.k=Color.FromArgb(106,106,106);
base.i=Color.FromArgb(137,137,137);
base.j=Color.FromArgb(106,106,106);
this.bb=Color.FromArgb(106,106,106);
base.e=Color.FromArgb(105,105,105);
base.f=Color.FromArgb(56,56,56);break;
// Custom schemes derive their palette from base.l instead of using fixed values.
case OfficeColorScheme.Custom:this.SetCustomColors(base.l);break;}
// bc takes bb after every branch, including Custom, so it always follows the palette just chosen.
this.bc=this.bb;}
/// <summary>
/// GetBrightness returns the HSL lightness from 0 to 1. Colors at 0.35 or below take the dark
/// branch, which uses the Black scheme's highlight colors and blends toward white with larger
/// amounts. Black (0) lands here.
/// </summary>
void SetCustomColors(Color customColor){var brightness=customColor.GetBrightness();
if(brightness<=0.35f){base.h=Color.FromArgb(247,200,64);
this.hotBorderBottomColor=Color.FromArgb(248,212,39);
this.hotInnerBorderColor=Color.FromArgb(198,Color.White);
base.g=Color.FromArgb(255,226,119);
this.hotGlowColor=Color.FromArgb(255,255,255);
this.ba=JNSV.a(customColor,Color.White,23);
this.az=JNSV.a(customColor,Color.White,55);
base.k=JNSV.a(customColor,Color.White,25);
base.i=JNSV.a(customColor,Color.White,55);
base.j=JNSV.a(customColor,Color.White,25);
this.bb=JNSV.a(customColor,Color.White,25);
base.e=JNSV.a(customColor,Color.White,41);
base.f=JNSV.a(customColor,Color.White,30);return;}
// Very light inputs, such as white at 1.0, first pass through JNSV.a with Color.Black and 25;
// colors between 0.35 and 0.85 are used unchanged. darkColor is then derived from the result.
if(brightness>=0.85f){customColor=JNSV.a(customColor,Color.Black,25 );}
var darkColor=JNSV.a(customColor,Color.Black,15);
base.h=Color.FromArgb(238,201,88);
this.hotBorderBottomColor=Color.FromArgb(241,212,73);
this.hotInnerBorderColor=Color.FromArgb(168,Color.White);
base.g=Color.FromArgb(249,225,137);
this.hotGlowColor=Color.FromArgb(255,255,255);
this.ba=JNSV.a(darkColor,Color.White,12);
this.az=JNSV.a(customColor,Color.White,60);
base.k=JNSV.a(darkColor,Color.White,30);
base.i=JNSV.a(customColor,Color.White,60);
base.j=JNSV.a(darkColor,Color.White,30);
this.bb=JNSV.a(darkColor,Color.White,30);
base.e=JNSV.a(customColor,Color.White,19);
base.f=JNSV.a(customColor,Color.Black,15);}
/// <summary>
/// The checks run in order: hot and selected uses a(g, rect), hot alone uses the hot painter,
/// selected alone uses the selected painter. Otherwise the item is filled with base.i and gets no
/// outline.
/// </summary>
public override void PaintGroupBackground(Graphics g,Rectangle layoutRect,Rectangle paintedRect,bool hot,bool selected){if(paintedRect.Height<=0||paintedRect.Width<=0){return;}
if(hot){if(selected){this.a(g,paintedRect);return;}}
if(hot){this.PaintHotBackground(g,paintedRect);return;}
if(selected){this.PaintSelectedBackground(g,paintedRect);return;}
using(Brush brush=new SolidBrush(base.i))
{g.FillRectangle(brush,paintedRect);}}
public override void PaintButton(Graphics g,Rectangle bounds,bool hot,bool enabled){if(!enabled||!hot){return;}
this.PaintHotBackground(g,bounds);}
/// <summary>
/// Paints the hot-selected state. The outer gradient rect is bounds.Height − 1 rows high, so bounds
/// 1 row high or less paint nothing.
/// </summary>
internal void a(Graphics graphics,Rectangle bounds){var gradientRect=Rectangle.Inflate(bounds,-1 ,-1);
gradientRect.Y-=1 ;
gradientRect.Height+=1 ;
if(gradientRect.Height<=0){return;}
var fillRect=bounds;
fillRect.Inflate(-1 ,-1 );
Brush fillBrush=new SolidBrush(this.f);
graphics.FillRectangle(fillBrush,fillRect);fillBrush.Dispose();
var smoothingMode=graphics.SmoothingMode;
// The border gradient is at least 67 rows tall and starts one row above the top. A 20-row item
// therefore strokes its border with only about the first 21/67 of the d-to-e blend.
var gradientHeight=67;
if(bounds.Height+1>gradientHeight){gradientHeight=bounds.Height+1;}
gradientRect=new Rectangle(bounds.X,bounds.Top-1,bounds.Width,gradientHeight);
var gradientBrush=new LinearGradientBrush(gradientRect,this.d,this.e,LinearGradientMode.Vertical);
graphics.SmoothingMode=SmoothingMode.AntiAlias;
using(var borderPen=new Pen(gradientBrush))
{this.a(graphics,bounds,borderPen);}
gradientBrush.Dispose();
// Three inner outlines follow, each one pixel further in, blending g to h at alpha 255, 125 and
// then 35. bounds is a local copy, so shrinking it does not affect the caller.
var alphas=new[]{255,125,35};graphics.SmoothingMode=smoothingMode;
for(var index=0;index<3;index++){bounds.Inflate(-1,-1);
gradientBrush=new LinearGradientBrush(bounds,Color.FromArgb(alphas[index],this.g),Color.FromArgb(alphas[index],this.h),LinearGradientMode.Vertical);
using(var innerPen=new Pen(gradientBrush))
{this.a(graphics,bounds,innerPen);}
gradientBrush.Dispose();}}
/// <summary>
/// Paints the selected state: a fill with k, then the glow in l clipped to the fill rect, then a
/// border graded from i to j over at least 67 rows.
/// </summary>
void PaintSelectedBackground(Graphics graphics,Rectangle bounds){var gradientRect=Rectangle.Inflate(bounds,-1,-1);
gradientRect.Y-=1;
gradientRect.Height+=1;
if(gradientRect.Height<=0){return;}
var fillRect=bounds;
fillRect.Inflate(-1,-1);
Brush fillBrush=new SolidBrush(this.k);
graphics.FillRectangle(fillBrush,fillRect);fillBrush.Dispose();
this.PaintSelectedGlow(graphics,fillRect,this.l);
var smoothingMode=graphics.SmoothingMode;
var gradientHeight=67;
if(bounds.Height+1 >gradientHeight){gradientHeight=bounds.Height+1;}
gradientRect=new Rectangle(bounds.X,bounds.Top-1 ,bounds.Width,gradientHeight);
var gradientBrush=new LinearGradientBrush(gradientRect,this.i,this.j,LinearGradientMode.Vertical);
graphics.SmoothingMode=SmoothingMode.AntiAlias;
using(var borderPen=new Pen(gradientBrush))
{this.a(graphics,bounds,borderPen);}
gradientBrush.Dispose();graphics.SmoothingMode=smoothingMode;}
/// <summary>
/// Paints the hot state: a fill with base.g, a faint white glow, and a translucent white outline
/// one pixel in. The outer border is then graded from base.h to hotBorderBottomColor.
/// </summary>
void PaintHotBackground(Graphics graphics,Rectangle bounds){var gradientRect=Rectangle.Inflate(bounds,-1 ,-1 );
gradientRect.Y-=1 ;
gradientRect.Height+=1 ;
if(gradientRect.Height<=0){return;}
var fillRect=bounds;
fillRect.Inflate(-1 ,-1 );
Brush fillBrush=new SolidBrush(base.g);
graphics.FillRectangle(fillBrush,fillRect);fillBrush.Dispose();
this.PaintHotGlow(graphics,fillRect,this.hotGlowColor);
var smoothingMode=graphics.SmoothingMode;
var innerRect=Rectangle.Inflate(bounds,-1 ,-1 );
using(var innerPen=new Pen(this.hotInnerBorderColor))
{this.a(graphics,innerRect,innerPen);}
var gradientHeight=67;
if(bounds.Height+1 >gradientHeight){gradientHeight=bounds.Height+1 ;}
gradientRect=new Rectangle(bounds.X,bounds.Top-1 ,bounds.Width,gradientHeight);
var gradientBrush=new LinearGradientBrush(gradientRect,base.h,this.hotBorderBottomColor,LinearGradientMode.Vertical);
graphics.SmoothingMode=SmoothingMode.AntiAlias;
using(var borderPen=new Pen(gradientBrush))
{this.a(graphics,bounds,borderPen);}
gradientBrush.Dispose();graphics.SmoothingMode=smoothingMode;}
/// <summary>
/// AddLine joins consecutive segments, so the path traces the edge with each corner pixel skipped.
/// For bounds (0,0,10,10) the top runs x 1–8 at y 0, steps to (9,1), runs down to y 8, and so on
/// around.
/// </summary>
internal void a(Graphics graphics,Rectangle bounds,Pen pen){var path=new GraphicsPath();
path.AddLine(bounds.X+1 ,bounds.Top,bounds.Right-1-1 ,bounds.Top);
path.AddLine(bounds.Right-1-1 ,bounds.Top,bounds.Right-1-1 ,bounds.Top+1 );
path.AddLine(bounds.Right-1 ,bounds.Top+1 ,bounds.Right-1,bounds.Bottom-1-1);
path.AddLine(bounds.Right-1 ,bounds.Bottom-1-1 ,bounds.Right-1-1,bounds.Bottom-1-1);
path.AddLine(bounds.Right-1-1 ,bounds.Bottom-1 ,bounds.X+1 ,bounds.Bottom-1);
path.AddLine(bounds.X+1 ,bounds.Bottom-1 ,bounds.X+1 ,bounds.Bottom-1-1);
path.AddLine(bounds.X,bounds.Bottom-1-1 ,bounds.X,bounds.Y+1 );
path.AddLine(bounds.X,bounds.Top+1 ,bounds.X+1,bounds.Top+1);
graphics.DrawPath(pen,path);path.Dispose();}
/// <summary>
/// Clipping to bounds keeps the ellipses, which overhang the item, inside it. The graphics'
/// previous clip and smoothing are restored at the end.
/// </summary>
void PaintSelectedGlow(Graphics graphics,Rectangle bounds,Color glowColor){var ellipseRect=Rectangle.Empty;
ellipseRect=bounds;
if(ellipseRect.Width<=0||ellipseRect.Height<=0){return;}
var oldClip=graphics.Clip;
var clipRegion=new Region(bounds);
graphics.Clip=clipRegion;
var smoothingMode=graphics.SmoothingMode;
graphics.SmoothingMode=SmoothingMode.AntiAlias;
// The bottom ellipse is 22 rows high and centered on the bottom edge, and it extends a quarter of
// the width past each side. With a width of 100 it starts 25 left of the item and is 150 wide.
ellipseRect=new Rectangle(bounds.X-bounds.Width/4,bounds.Top+bounds.Height-11,bounds.Width+bounds.Width/2,22);
if(ellipseRect.Width<=0||ellipseRect.Height<=0){return;}
using(var bottomPath=new GraphicsPath())
{bottomPath.AddEllipse(ellipseRect);var bottomBrush=new PathGradientBrush(bottomPath);
bottomBrush.CenterColor=glowColor;
bottomBrush.SurroundColors=new[]{Color.FromArgb(8,glowColor)};
bottomBrush.CenterPoint=new Point(ellipseRect.X+ellipseRect.Width/2 ,ellipseRect.Y+ellipseRect.Height/2+4 );
// The center point sits 4 rows below the middle. The path is filled twice: first with the full
// glow color, then with the same brush whose center alpha is 55, which strengthens the falloff.
bottomBrush.SetSigmaBellShape(0.5f);
graphics.FillPath(bottomBrush,bottomPath);
bottomBrush.CenterColor=Color.FromArgb(55,glowColor);
graphics.FillPath(bottomBrush,bottomPath);
bottomBrush.Dispose();}
// The top ellipse mirrors the bottom one on the top edge, fading from alpha 35 to transparent.
ellipseRect=new Rectangle(bounds.X-bounds.Width/4,bounds.Top-11,bounds.Width+bounds.Width/2,22);
using(var topPath=new GraphicsPath())
{topPath.AddEllipse(ellipseRect);
var topBrush=new PathGradientBrush(topPath);
topBrush.CenterColor=Color.FromArgb(35,glowColor);
topBrush.SurroundColors=new[]{Color.Transparent};
topBrush.CenterPoint=new Point(ellipseRect.X+ellipseRect.Width/2 ,ellipseRect.Y+ellipseRect.Height/2+4 );
topBrush.SetSigmaBellShape(0.5f);
graphics.FillPath(topBrush,topPath);
topBrush.Dispose();}
graphics.Clip=oldClip;oldClip.Dispose();clipRegion.Dispose();graphics.SmoothingMode=smoothingMode;}
/// <summary>
/// First lays a rectangle-shaped path gradient over bounds. It goes from a transparent center to
/// alpha-10 white edges, which gives a faint edge sheen.
/// </summary>
void PaintHotGlow(Graphics graphics,Rectangle bounds,Color glowColor){var ellipseRect=Rectangle.Empty;
ellipseRect=bounds;
if(ellipseRect.Width<=0||ellipseRect.Height<=0){return;}
var oldClip=graphics.Clip;
var clipRegion=new Region(bounds);
graphics.Clip=clipRegion;
var smoothingMode=graphics.SmoothingMode;
graphics.SmoothingMode=SmoothingMode.AntiAlias;
var path=new GraphicsPath();
path.AddRectangle(ellipseRect);
var brush=new PathGradientBrush(path);
brush.CenterColor=Color.Empty;
brush.SurroundColors=new[]{Color.FromArgb(10,Color.White)};
brush.CenterPoint=new Point(ellipseRect.X+ellipseRect.Width/2 ,ellipseRect.Y+ellipseRect.Height/2 );
graphics.FillRectangle(brush,bounds);path.Dispose();brush.Dispose();
// bounds.Width/3*2 uses integer division: a width of 100 gives 33*2 = 66, so the 18-row ellipse
// starts 33 left of the item and is 166 wide, centered on the bottom edge.
ellipseRect=new Rectangle(bounds.X-bounds.Width/3,bounds.Top+bounds.Height-9,bounds.Width+bounds.Width/3*2,18);
if(ellipseRect.Width<=0||ellipseRect.Height<=0){return;}
path=new GraphicsPath();
path.AddEllipse(ellipseRect);brush=new PathGradientBrush(path);
brush.CenterColor=glowColor;
brush.SurroundColors=new[]{Color.FromArgb(0,Color.White)};
brush.CenterPoint=new Point(ellipseRect.X+ellipseRect.Width/2 ,ellipseRect.Y+ellipseRect.Height/2);
graphics.FillPath(brush,path);
// The second fill uses the same ellipse with an alpha-125 white center over the first fill.
brush.CenterColor=Color.FromArgb(125,Color.White);
graphics.FillPath(brush,path);
path.Dispose();brush.Dispose();
// The top ellipse is 14 rows high and centered on the top edge. It replaces glowColor with
// alpha-100 white, so the top highlight ignores the color argument.
ellipseRect=new Rectangle(bounds.X-bounds.Width/3,bounds.Top-7,bounds.Width+bounds.Width/3*2,14);
path=new GraphicsPath();
path.AddEllipse(ellipseRect);brush=new PathGradientBrush(path);
glowColor=Color.FromArgb(100,Color.White);
brush.CenterColor=glowColor;
brush.SurroundColors=new[]{Color.Transparent};
brush.CenterPoint=new Point(ellipseRect.X+ellipseRect.Width/2 ,ellipseRect.Y+ellipseRect.Height/2);
graphics.FillPath(brush,path);
path.Dispose();brush.Dispose();
graphics.Clip=oldClip;oldClip.Dispose();clipRegion.Dispose();graphics.SmoothingMode=smoothingMode;}}}
