/*
 * Holds one key tip entry: the key tip text, a command of any type, its JNSI layout item, an
 * optional SuperTipWindow and an enabled flag. The constructor fixes all of them except the key
 * tip text, which can be reassigned later.
 */
namespace Janus.Windows.Ribbon
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Security;
	using System.Security.Permissions;
	using System.Windows.Forms;

	using Janus.Windows.Common;

	internal class KeyTipItem
	{
		private string keyTip;
		private object command;
		private SuperTipWindow toolTip;
		private bool enabled;
		private JNSI layoutItem;

		public KeyTipItem(string keyTip, object command, JNSI layoutItem, SuperTipWindow toolTip, bool enabled)
		{
			this.keyTip = keyTip;
			this.command = command;
			this.toolTip = toolTip;
			this.enabled = enabled;
			this.layoutItem = layoutItem;
		}

		/// <summary>
		/// Does nothing when the item was built with a null tooltip. Otherwise it calls Destroy on
		/// the window passed in.
		/// </summary>
		public void DestroyToolTip()
		{
			if (this.toolTip != null)
			{
				this.toolTip.Destroy();
			}
		}

		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
		}

		public string KeyTip
		{
			get
			{
				return this.keyTip;
			}
			// This is the only setter, so the text can change while every other value stays as
			// constructed.
			set
			{
				this.keyTip = value;
			}
		}

		public object Command
		{
			get
			{
				return this.command;
			}
		}

		public JNSI LayoutItem
		{
			get
			{
				return this.layoutItem;
			}
		}

		public SuperTipWindow ToolTip
		{
			get
			{
				return this.toolTip;
			}
		}
	}
}
