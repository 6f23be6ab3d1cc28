/*
 * DesignHelper members written against another layout model: item boxes, overflow popups and drop
 * information of the designer's glyphs, a backstage view with its own mouse handling and hit test,
 * the group panel, the designer mouse and pressed-item state, the ribbon's layout engine, and the
 * form subclass of the adorner. The built ribbon has none of these objects (its designer pages are
 * the forms of RibbonDesigner); the file is left out of the build.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon.Design
{
    public partial class DesignHelper
    {
        public static CommandBase GetCommandAt(object glyphOwner, Point point)
        {
            ItemsBox itemsBox = glyphOwner as ItemsBox;
            if (itemsBox != null)
                return itemsBox.GetCommandAt(point);

            return null;
        }

        public static Rectangle GetCommandBounds(object glyphOwner, CommandBase command)
        {
            ItemsBox itemsBox = glyphOwner as ItemsBox;
            if (itemsBox != null)
                return itemsBox.GetCommandBounds(command);

            return Rectangle.Empty;
        }

        public static Rectangle GetBackstageBarBounds(object glyphOwner)
        {
            ItemsBox itemsBox = glyphOwner as ItemsBox;
            if (itemsBox != null)
                return itemsBox.GetBackstageBarBounds();

            return Rectangle.Empty;
        }

        public static bool ProcessBackstageMouseDown(Ribbon ribbon, MouseButtons button, int x, int y)
        {
            return ribbon.ProcessBackstageMouseDown(button, x, y);
        }

        public static bool ProcessBackstageMouseUp(Ribbon ribbon, MouseButtons button, int x, int y)
        {
            return ribbon.ProcessBackstageMouseUp(button, x, y);
        }

        public static bool ProcessBackstageMouseMove(Ribbon ribbon, MouseButtons button, int x, int y)
        {
            return ribbon.ProcessBackstageMouseMove(button, x, y);
        }

        public static ISupportsDesignerMouse GetRibbonGroup(Ribbon ribbon, Point pt)
        {
            return ribbon.groupsPanel.GetRibbonGroup(pt.X, pt.Y);
        }

        public static ISupportsDesignerMouse GetPanelHandler(RibbonStatusBar statusBar, Point pt)
        {
            return statusBar.GetPanelHandler(pt.X, pt.Y);
        }

        public static void SetDesignerMouse(Ribbon ribbon, bool value)
        {
            ribbon.SetDesignerMouse(value);
        }

        public static void SetDesignerMouse(RibbonStatusBar statusBar, bool value)
        {
            statusBar.SetDesignerMouse(value);
        }

        public static void SetDesigner(Ribbon ribbon, object designer)
        {
            ribbon.Designer = designer;

            try
            {
                if (designer != null && ribbon.Site != null)
                {
                    IDesignerHost host = (IDesignerHost)ribbon.Site.GetService(typeof(IDesignerHost));
                    if (host != null)
                    {
                        ribbon.allowItemRecursion = !host.Loading;
                    }
                }
            }
            catch
            {
            }


        }

        public static void PerformFormSubclassVisibleChanged(OfficeFormAdorner formAdorner)
        {
            if (formAdorner != null && formAdorner.ParentRibbon != null)
            {
                ((OfficeForm)formAdorner.ParentRibbon).OnVisibleChanged(null, EventArgs.Empty);
            }
        }

        public static int HitTest(RibbonStatusBar statusBar, Point pt)
        {
            return (int)statusBar.HitTest(pt.X, pt.Y);
        }

        public static int HitTest(Ribbon ribbon, Point pt)
        {
            return (int)ribbon.HitTest(pt.X, pt.Y);
        }

        public static int BackstageHitTest(Ribbon ribbon, Point screenPt)
        {
            return ribbon.BackstageHitTest(screenPt);
        }

        public static bool GetDesignerItemPressed(RibbonStatusBar statusBar)
        {
            return statusBar.designerItemPressed;
        }

        public static void SetDesignerItemPresed(RibbonStatusBar statusBar, bool value)
        {
            statusBar.designerItemPressed = value;
        }

        public static bool GetDesignerItemPressed(Ribbon ribbon)
        {
            return ribbon.designerItemPressed;
        }

        public static void SetDesignerItemPresed(Ribbon ribbon, bool value)
        {
            ribbon.designerItemPressed = value;
        }

        public static Rectangle GetRibbonBounds(Ribbon ribbon)
        {
            return ribbon.GetRibbonBounds();
        }

        public static object GetItemsBox(Ribbon ribbon, CommandBase command)
        {
            return ribbon.GetItemsBox(command) as OverflowRibbonItem.OverflowPopUp;
        }

        public static object GetItemsBox(RibbonStatusBar statusBar, CommandBase command)
        {
            return statusBar.GetItemsBox(command) as OverflowRibbonItem.OverflowPopUp;
        }

        public static object GetDropInfo(object itemsBox, Point pt, CommandBase command)
        {
            OverflowRibbonItem.OverflowPopUp ob = itemsBox as OverflowRibbonItem.OverflowPopUp;
            if (ob != null)
                return ob.GetDropInfo(pt, command);

            return null;
        }

        public static Rectangle GetDropRect(object dropInfo)
        {
            TabDropInfo di = dropInfo as TabDropInfo;
            if (di != null)
                return di.dropRect;
            else
                throw new ArgumentException();
        }

        public static int GetDropIndex(object dropInfo)
        {
            TabDropInfo di = dropInfo as TabDropInfo;
            if (di != null)
                return di.Index;
            else
                throw new ArgumentException();
        }

        public static void DrawGlyphHot(Control ctl, Graphics graphics, Rectangle bounds)
        {
            ItemsBox itemsBox = ctl as ItemsBox;
            if (itemsBox != null)
            {
                RibbonColors colorScheme = itemsBox.ColorScheme;
                RibbonPainter.DrawRectangleFromColorScheme(graphics, bounds, colorScheme, true);
            }
        }

        public static void PerformDesignHostComplete(Ribbon ribbon)
        {
            LayoutEngine layout = ribbon.layoutEngine as LayoutEngine;
            ribbon.allowItemRecursion = true;
            ribbon.Invalidate();
            if (layout != null)
            {
                layout.PerformLayout(null, EventArgs.Empty);
            }
        }
    }
}
