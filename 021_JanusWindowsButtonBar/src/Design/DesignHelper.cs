using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Janus.Windows.ButtonBar.Design.Properties;
namespace Janus.Windows.ButtonBar.Design
{
    /// <summary>
    /// Usefull methods, that can be used in a Custom Designer.
    /// </summary>
    public static class DesignHelper
    {
        private static bool? _privateDesignerExists = null;

        /// <summary>
        /// It should not be used from outside.
        /// </summary>
        /// <exclude />
        internal static void AssertEnviroment()
        {
            if (_privateDesignerExists == null)
            {
                try
                {
                    System.Reflection.Assembly.Load(
                        Resources.MessageSecretDesignerClassName);
                    _privateDesignerExists = true;
                }
                catch
                {
                    _privateDesignerExists = false;
                }
            }
            if (_privateDesignerExists == false)
            {
                throw new Exception(
                    Resources.ErrorUplDesignerMissing_Part1 +
                    Resources.ErrorUplDesignerMissing_Part2);
            }
        }

        /// <summary>
        /// Runs when a ButtonBar is sited in design mode: the design-time assembly must be there.
        /// </summary>
        internal static void Initialize()
        {
            AssertEnviroment();
        }

        /// <summary>
        /// Shows the bar's about box.
        /// </summary>
        /// <param name="buttonBar">The button bar.</param>
        public static void ShowAboutBox(ButtonBar buttonBar)
        {
            BarAboutBoxDialog abbAboutDialog = new BarAboutBoxDialog();
            abbAboutDialog.BuildAbout(buttonBar);
            abbAboutDialog.Dispose();
        }

        /// <summary>
        /// Shows the button bar groups designer dialog window.
        /// </summary>
        /// <param name="buttonBar">The ButtonBar.</param>
        /// <returns>DialogResult object.</returns>
        public static DialogResult ShowGroupsDesigner(ButtonBar buttonBar)
        {
            GroupsDesigner groups = new GroupsDesigner();
            groups.ButtonBar = buttonBar;
            DialogResult result = groups.ShowDialog();
            groups.Dispose();
            return result;
        }

        /// <summary>
        /// Gets the ButtonBar groups's bounds.
        /// </summary>
        /// <param name="group">The ButtonBar group.</param>
        /// <returns>A Rectangle object.</returns>
        public static Rectangle GetGroupBounds(ButtonBarGroup group)
        {
            return group.GetBounds();
        }

        /// <summary>
        /// Scrolls the ButtonBar items up.
        /// </summary>
        /// <param name="buttonBar">The ButtonBar.</param>
        public static void ScrollItemsUp(ButtonBar buttonBar)
        {
            buttonBar.ScrollUp();
        }

        /// <summary>
        /// Scrolls the ButtonBar items down.
        /// </summary>
        /// <param name="buttonBar">The ButtonBar.</param>
        public static void ScrollItemsDown(ButtonBar buttonBar)
        {
            buttonBar.ScrollDown();
        }

        /// <summary>
        /// Specifies if the point is over the visible ScrollDown button.
        /// </summary>
        /// <param name="buttonBar">The button bar.</param>
        /// <param name="pt">The point.</param>
        /// <returns></returns>
        public static bool IsPointOverScrollDown(ButtonBar buttonBar, Point pt)
        {
            if (buttonBar.scrollDownButton.IsVisible)
            {
                return buttonBar.scrollDownButton.Bounds.Contains(pt);
            }
            return false;
        }

        /// <summary>
        /// Specifiy if the point is over the visible ScrollUp button.
        /// </summary>
        /// <param name="buttonBar">The bar.</param>
        /// <param name="pt">The point.</param>
        /// <returns></returns>
        public static bool IsPointOverScrollUp(ButtonBar buttonBar, Point pt)
        {
            if (buttonBar.scrollUpButton.IsVisible)
            {
                return buttonBar.scrollUpButton.Bounds.Contains(pt);
            }
            return false;
        }
    }
}
