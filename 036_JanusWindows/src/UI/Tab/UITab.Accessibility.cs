/*
 * Exposes a UITab to accessibility clients as a page tab list. Its children are the tabs in order,
 * followed by the left and then the right scroll button. GetChildCount and GetChild share that
 * index layout.
 */
namespace Janus.Windows.UI.Tab
{
	/// <summary>
	/// Provides accessibility support for <see cref="UITab"/>.
	/// </summary>
	internal class UITabAccessibleObject: System.Windows.Forms.Control.ControlAccessibleObject
	{
		private UITab tabControl;
		
		/// <summary>
		/// Creates a new instance of <see cref="UITabAccessibleObject"/>.
		/// </summary>
		public UITabAccessibleObject(UITab tabControl) : base((System.Windows.Forms.Control) tabControl)
		{
			this.tabControl = tabControl;
		}

        /// <summary>
        /// Gets the accessible role.
        /// </summary>
		public override System.Windows.Forms.AccessibleRole Role 
		{
			get 
			{
				// An explicit AccessibleRole set on the control takes precedence over the
				// PageTabList default.
				if (tabControl.AccessibleRole != System.Windows.Forms.AccessibleRole.Default)
				{
					return tabControl.AccessibleRole;
				}

				return System.Windows.Forms.AccessibleRole.PageTabList;
			}
		}

        /// <summary>
        /// Gets the number of child objects.
        /// </summary>
        public override int GetChildCount()
        {
            // For example, three tabs with both scroll buttons shown and IsValidGraphics true give
            // a count of 5.
            int count = tabControl.tabs.Count;
            
            // A scroll button adds to the count only when it exists, is Visible and reports
            // IsValidGraphics.
            if (tabControl.scrollLeftButton != null && ((Janus.Windows.UI.Internal.InSSBox)tabControl.scrollLeftButton).Visible && ((Janus.Windows.UI.Internal.InSSBox)tabControl.scrollLeftButton).IsValidGraphics)
            {
                count++;
            }

            if (tabControl.scrollRightButton != null && ((Janus.Windows.UI.Internal.InSSBox)tabControl.scrollRightButton).Visible && ((Janus.Windows.UI.Internal.InSSBox)tabControl.scrollRightButton).IsValidGraphics)
            {
                count++;
            }

			return count;
		}

        /// <summary>
        /// Gets the child object by index.
        /// </summary>
		public override System.Windows.Forms.AccessibleObject GetChild(int index)
		{
			// With three tabs, indexes 0 to 2 are tabs, 3 is the left scroll button and 4 is the
			// right one.
			if (index >= 0 && index < tabControl.tabs.Count)
			{
                return ((Janus.Windows.UI.Internal.InlineList)tabControl.tabs.GetValue(index)).GetAccessibility();
			}
            else if (index == tabControl.tabs.Count)
            {
                // Here only a null check is made, without the visibility test used when counting.
                if (tabControl.scrollLeftButton != null)
                {
                    return ((Janus.Windows.UI.Internal.InSSBox)tabControl.scrollLeftButton).GetAccessibility();
                }
            }
            else if (index == tabControl.tabs.Count + 1)
            {
                if (tabControl.scrollRightButton != null)
                {
                    return ((Janus.Windows.UI.Internal.InSSBox)tabControl.scrollRightButton).GetAccessibility();
                }
            }

			// A negative index, an index past the right button, or a missing button all fall back
			// to the control's own AccessibilityObject.
			return this.tabControl.AccessibilityObject;
		}
	}
}
