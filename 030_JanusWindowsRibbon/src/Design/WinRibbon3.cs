/*
 * Provides design-time support for ribbon button groups and a status bar, plus two items that lay
 * out and paint status bar content. JNSCI adds designer verbs that each create one command type
 * and append it to the designed ButtonGroup's Commands, raising change notifications. JNSCJ lays
 * out and paints a StatusBarPanel command according to the panel's alignment, auto-size mode and
 * behavior. JNSCL draws an item with a caption and an arrow. On left click it shows a context menu
 * of the command types its owner accepts, and a menu click creates the chosen command and hands it
 * to the owner and the status bar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Data;
using Janus.Windows.Common;
using Janus.Windows.Ribbon;
using Janus.Windows.Ribbon.Design;
#pragma warning disable 168
#pragma warning disable 162
namespace Janus.Windows.Ribbon.Design
{
	internal class JNSCI : JNSBX
	{
		
		public JNSCI()
		{
		}

		/// <summary>
		/// Takes the verb collection from the base class and appends six verbs, each wired to a
		/// handler below that creates one kind of command.
		/// </summary>
		public override System.ComponentModel.Design.DesignerVerbCollection Verbs
		{
			get
			{
				System.ComponentModel.Design.DesignerVerbCollection v = base.Verbs;
				v.Add(new System.ComponentModel.Design.DesignerVerb(global::a.bjq("ᒷᓎᓠᒉᒫᓞᓝᓝᓘᓗ"), new System.EventHandler(this.OnAddButton)));
				v.Add(new System.ComponentModel.Design.DesignerVerb(global::a.bjq("ᒷᓎᓠᒉᒬᓑᓎᓌᓔᒫᓘᓡ"), new System.EventHandler(this.OnAddCheckBox)));
				v.Add(new System.ComponentModel.Design.DesignerVerb(global::a.bjq("ᒷᓎᓠᒉᒬᓘᓖᓋᓘᒫᓘᓡ"), new System.EventHandler(this.OnAddComboBox)));
				v.Add(new System.ComponentModel.Design.DesignerVerb(global::a.bjq("ᒷᓎᓠᒉᒬᓘᓗᓝᓊᓒᓗᓎᓛᒉᒬᓘᓗᓝᓛᓘᓕ"), new System.EventHandler(this.OnAddContainerControl)));
				v.Add(new System.ComponentModel.Design.DesignerVerb(global::a.bjq("ᒷᓎᓠᒉᒭᓛᓘᓙᒭᓘᓠᓗ"), new System.EventHandler(this.OnAddDropDown)));
				v.Add(new System.ComponentModel.Design.DesignerVerb(global::a.bjq("ᒷᓎᓠᒉᒰᓊᓕᓕᓎᓛᓢ"), new System.EventHandler(this.OnAddGallery)));
				return v;
			}
		}

		/// <summary>
		/// The new button is added to the group first. If it then has a Site, its Text takes the
		/// site name, so it shows that name instead of empty text.
		/// </summary>
		private void OnAddButton(object sender, System.EventArgs e)
		{
			this.RaiseComponentChanged();
			ButtonCommand button = new ButtonCommand();
			this.AddCommandToGroup((CommandBase)button);
			if (button.Site != null)
			{
				button.Text = button.Site.Name;
			}
		}
		
		private void OnAddCheckBox(object sender, System.EventArgs e)
		{
			this.RaiseComponentChanged();
			CheckBoxCommand check = new CheckBoxCommand();
			this.AddCommandToGroup((CommandBase)check);
		}
		
		private void OnAddComboBox(object sender, System.EventArgs e)
		{
			this.RaiseComponentChanged();
			ComboBoxCommand combo = new ComboBoxCommand();
			this.AddCommandToGroup((CommandBase)combo);
		}
		
		private void OnAddContainerControl(object sender, System.EventArgs e)
		{
			this.RaiseComponentChanged();
			ContainerControlCommand container = new ContainerControlCommand();
			this.AddCommandToGroup((CommandBase)container);
		}
		
		/// <summary>
		/// Like OnAddButton, a drop-down that ends up sited gets its site name as its Text.
		/// </summary>
		private void OnAddDropDown(object sender, System.EventArgs e)
		{
			this.RaiseComponentChanged();
			DropDownCommand dd = new DropDownCommand();
			this.AddCommandToGroup((CommandBase)dd);
			if (dd.Site != null)
			{
				dd.Text = dd.Site.Name;
			}
		}
		
		private void OnAddGallery(object sender, System.EventArgs e)
		{
			this.RaiseComponentChanged();
			Gallery gal = new Gallery();
			this.AddCommandToGroup((CommandBase)gal);
		}
		
		/// <summary>
		/// Casts Component to ButtonGroup, so this throws InvalidCastException if the designer is
		/// attached to any other component type.
		/// </summary>
		private void AddCommandToGroup(CommandBase command)
		{
			this.RaiseComponentChanged();
			ButtonGroup group = (ButtonGroup)this.Component;
			group.Commands.Add(command);
		}
		
		/// <summary>
		/// Does nothing when no IComponentChangeService is available. Otherwise it sends
		/// OnComponentChanging and then OnComponentChanged, passing null old and new values. The
		/// descriptor is looked up by name and is null if no such property exists.
		/// </summary>
		private void RaiseComponentChanged()
		{
			IComponentChangeService service = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
			if(service != null)
			{
				service.OnComponentChanging(this, TypeDescriptor.GetProperties(this)[global::a.bjq("ᒮᓗᓊᓋᓕᓎᓍ")]);
				service.OnComponentChanged(this, TypeDescriptor.GetProperties(this)[global::a.bjq("ᒮᓗᓊᓋᓕᓎᓍ")], null, null);
			}
		}
	}
}
namespace Janus.Windows.Ribbon
{
	internal class JNSCJ : ButtonItem
	{
		/// <summary>
		/// Set in the constructor to true unless the command's style is CommandStyle.Image.
		/// </summary>
		private bool showText;

		public JNSCJ(ButtonCommand command, JNSC owner, JNSI layoutItemOwner) : base(command, owner, layoutItemOwner)
		{
			this.showText = command.a() != CommandStyle.Image;
			// True when the string from a.bjq is absent from Text (IndexOf returns -1) or occurs
			// only at index 0.
			this.b = command.Text.IndexOf(global::a.bjq("ᒉ")) <= 0;
		}

		/// <summary>
		/// Label panels can never take focus and all other panels can. Items whose command is not a
		/// StatusBarPanel use the base rule.
		/// </summary>
		public override bool Focusable
		{
			get
			{
				if (this.StatusBarPanel != null)
				{
					if (this.StatusBarPanel.PanelBehavior == PanelBehavior.Label)
					{
						return false;
					}
					return true;
				}
				return base.Focusable;
			}
		}

		public StatusBarPanel StatusBarPanel
		{
			get
			{
				// Uses an as cast, so the result is null when the value from a() is not a
				// StatusBarPanel.
				return ((JNSI)this).a() as StatusBarPanel;
			}
		}


		public override void OnMouseUp(MouseEventArgs e)
		{
			// Acts only when a() is a JNSF that is enabled. The mouse-up is always forwarded to
			// that JNSF at the end.
			if (((JNSI)this).a() is JNSF && ((JNSI)this).a().Enabled)
			{
				if (e.Button == MouseButtons.Left)
				{
					// A left release clicks only when the item is pushed and the panel behaves as
					// a button, so label panels never fire a click.
					if ((base.Pushed && this.StatusBarPanel.PanelBehavior == PanelBehavior.Button))
					{
						((JNSI)this).a().InvokeOnClick();
					}
				}
				else if (((JNSI)this).a().MouseDownItem == this)
				{
					((JNSI)this).a().ShowQuickCustomizeMenu(((JNSI)this).a());
				}
				((JNSF)((JNSI)this).a()).InvokeMouseUp(e);
			}
		}

		public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
		{
			base.CalculateFullItemWidth(g, textRenderer, font);
			// With AutoSize None the width measured by the base class is replaced by the panel's
			// fixed Width. For example, Width 120 gives a 120 px item whatever the text length.
			if (this.StatusBarPanel.AutoSize == StatusBarPanelAutoSize.None)
			{
				this.mj = this.StatusBarPanel.Width;
			}
		}

		public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
		{
			// Keeps the full item rectangle. The branches below only fill the text and image
			// rectangles.
			this.me = new Rectangle(left, top, width, itemHeight);
			if (((JNSI)this).a() != null)
			{
				if (this.mk)
				{
					textRenderer.a();
					// Maps the panel's HorizontalAlignment to the renderer: Left to Near, Center
					// to Center, Right to Far.
					switch (this.StatusBarPanel.TextAlignment)
					{
					case HorizontalAlignment.Left:
						textRenderer.a(StringAlignment.Near);
						break;
					case HorizontalAlignment.Center:
						textRenderer.a(StringAlignment.Center);
						break;
					case HorizontalAlignment.Right:
						textRenderer.a(StringAlignment.Far);
						break;
					}
					int h = base.SmallItemSize.Height;
					Size size = this.SmallItemSize;
					Rectangle restText = this.me;

					// JNSBH.a receives restText by ref, and the final restText becomes the text
					// rectangle. Its return value is used as the x position of the image
					// rectangle.
					int u = JNSBH.a(g, size, ref restText, width, this.StatusBarPanel.ImageAlignment, this.StatusBarPanel.Text, textRenderer, ((JNSI)this).a().Font, this.StatusBarPanel.ForegroundStyle);

					((JNSH)this).c = new Rectangle(u, top + (itemHeight - h) / 2, size.Width, size.Height);
					((JNSH)this).b = restText;
					// Returns early so the else branch cannot overwrite the text rectangle placed
					// by JNSBH.a.
					return;
				}
				else
				{
					((JNSH)this).b = new Rectangle(left + 2, top, width - 4, itemHeight);
				}
			}
		}

		public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRect)
		{
			// Saves the renderer's current alignment so it can be restored at the end. The
			// renderer is passed into every Paint call, so leaving it changed would affect later
			// drawing.
			StringAlignment alignment = textRenderer.a();
			switch (this.StatusBarPanel.TextAlignment)
			{
			case HorizontalAlignment.Left:
				textRenderer.a(StringAlignment.Near);
				break;
			case HorizontalAlignment.Center:
				textRenderer.a(StringAlignment.Center);
				break;
			case HorizontalAlignment.Right:
				textRenderer.a(StringAlignment.Far);
				break;
			}

			bool hot = base.Hot || base.Active;
			bool pushed = base.Pushed;
			bool chk = ((ButtonItem)this).a().Checked;

			// Label panels are never drawn hot or pushed.
			if (this.StatusBarPanel.PanelBehavior == PanelBehavior.Label)
			{
				hot = false;
				pushed = false;
			}

			// When the bool form of a() is true, the item is always drawn checked, with no hot or
			// pushed state.
			if (((ButtonItem)this).a())
			{
				pushed = false;
				chk = true;
				hot = false;
			}

			// A background is drawn only when the item is enabled or active and is hot, checked or
			// pushed. An idle panel paints no background.
			if (((JNSI)this).a().IsEnabled || base.Active)
			{
				if (hot || chk || pushed)
				{
					base.DrawButtonBackground(g, colorScheme, this.SizeStyle, hot, chk, pushed);
				}
			}
			if (this.ml)
			{
				Rectangle textBounds = ((JNSH)this).b;
				textRenderer.b(StringAlignment.Center);
				textRenderer.a(false);
				textRenderer.a(g, this.Text, textBounds, ((ButtonItem)this).a().ForegroundStyle, font, foreColor, colorScheme.ei, ((JNSI)this).a().IsEnabled);
			}
			// Draws the image into the rectangle from ComputeLayout, choosing from the large and
			// small image lists.
			if (this.mk)
			{
				JNSBH.a(g, ((ButtonItem)this).a(), ((JNSI)this).a().GetLargeImageList(((JNSI)this).a()), ((JNSI)this).a().GetImageList(((JNSI)this).a()), ((JNSH)this).c, this.SizeStyle, this.UseBitmap);
			}
			// Puts back the alignment saved at the start of Paint.
			textRenderer.a(alignment);
		}
	}

	internal class JNSCL : JNSI
	{
		/// <summary>
		/// Static and shared by all instances. It is filled on the first menu click and maps each
		/// menu key to a case of the switch in OnAddCommandMenuClick.
		/// </summary>
		private static Dictionary<string, int> commandKeyIndexes;

		private RibbonContextMenu addCommandMenu;

		private RibbonStatusBar statusBar;

		private PRIREREL owner;

		/// <summary>
		/// Width in pixels of the arrow area at the item's right end. CalculateFullItemWidth resets
		/// it to 12.
		/// </summary>
		private int arrowWidth = 12;

		private Rectangle arrowBounds;

		private Rectangle dropDownBounds;

		internal JNSCL(RibbonStatusBar statusBar, PRIREREL owner)
		{
			this.statusBar = statusBar;
			this.owner = owner;
		}

		public override CommandType CommandType
		{
			get
			{
				return CommandType.SmallButton;
			}
		}


		/// <summary>
		/// Unhooks CommandClick before disposing the menu. Setting the field to null means a later
		/// AddCommandMenu call would build a new menu.
		/// </summary>
		public override void Dispose()
		{
			if (this.addCommandMenu != null)
			{
				this.addCommandMenu.CommandClick-=new CommandEventHandler(this.OnAddCommandMenuClick);
				this.addCommandMenu.Dispose();
				this.addCommandMenu = null;
			}
			base.Dispose();
		}

		public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
		{
			textRenderer.a(false);
			this.arrowWidth = 12;
			// The item width is the measured caption width plus 2, plus the arrow width. For
			// example, a caption measuring 80 px gives 80 + 2 + 12 = 94.
			int num = (int)textRenderer.a(g, global::a.bjq("ᒪᓍᓍᒉᒷᓎᓠᒉᒬᓘᓖᓖᓊᓗᓍᒉ"), (RibbonForegroundStyle)null, font, 0, 0).Width + 2;
			this.ml = true;
			this.mj = num + this.arrowWidth;
		}

		/// <summary>
		/// For left 0 and width 100, arrowBounds covers x 88 to 100. dropDownBounds starts at x 87
		/// with width 13 and spans the text rectangle's height.
		/// </summary>
		public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
		{
			((JNSH)this).b = new Rectangle(left + 2, top, width - 4, itemHeight);
			this.me = new Rectangle(left, top, width, itemHeight);
			this.arrowBounds = new Rectangle(this.me.Right - this.arrowWidth, this.me.Top, this.arrowWidth, this.me.Height);
			this.dropDownBounds = new Rectangle(this.me.Right - this.arrowWidth - 1, ((JNSH)this).b.Y, this.arrowWidth + 1, ((JNSH)this).b.Height);
		}

		public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			// The background depends on Pushed, which OnMouseDown holds true while the menu is
			// shown.
			if (base.Pushed)
			{
				JNSAH.c(g, this.me, colorScheme, true);
			}
			else
			{
				JNSAH.e(g, this.me, colorScheme, true);
			}
			Rectangle bounds = ((JNSH)this).b;
			textRenderer.a(true);
			textRenderer.b(StringAlignment.Near);
			textRenderer.a(StringAlignment.Center);
			// Moves the caption down 2 px inside the text rectangle.
			bounds.Y += 2;
			using (Brush brush = new SolidBrush(foreColor))
			{
				textRenderer.a(g, global::a.bjq("ᒪᓍᓍᒉᒷᓎᓠᒉᒬᓘᓖᓖᓊᓗᓍᒉ"), bounds, font, brush);
			}
			textRenderer.a(false);
			// The arrow is drawn twice: first one pixel lower with a white pen at alpha 130, then
			// at its real position with the scheme color from bU.
			bounds = this.arrowBounds;
			bounds.Offset(0, 1);
			using (Pen pen = new Pen(System.Drawing.Color.FromArgb(130, System.Drawing.Color.White)))
			{
				JNSBH.a(g, bounds.Width, bounds, 1, pen);
			}
			using (Pen pen2 = new Pen(colorScheme.bU))
			{
				JNSBH.a(g, this.arrowBounds.Width, this.arrowBounds, 1, pen2);
			}
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Converts the item's bottom-left corner to screen coordinates, which is where the
				// menu opens.
				Point point = this.owner.PointToScreen(new Point(this.me.Left, this.me.Bottom));
				// Pushed and statusBar.adk are set before Show and cleared after it returns. ahf
				// receives the item height.
				base.Pushed = true;
				this.statusBar.adk = true;
				this.AddCommandMenu.ahf = this.me.Height;
				this.AddCommandMenu.Show(point);
				this.statusBar.adk = false;
				base.Pushed = false;
			}
		}

		/// <summary>
		/// Builds the menu on first use and returns the same instance afterwards. Each entry is
		/// added only if owner.CanAddCommand allows its type. The entry keys are the same strings
		/// used in the dictionary in OnAddCommandMenuClick, and ImageIndex selects an icon from the
		/// owner's DesingerImageList.
		/// </summary>
		public RibbonContextMenu AddCommandMenu
		{
			get
			{
				if (this.addCommandMenu == null)
				{
					this.addCommandMenu = new RibbonContextMenu();
					this.addCommandMenu.ImageList = this.owner.DesingerImageList;
					if (this.owner.CanAddCommand(CommandType.StatusBarPanel))
					{
						ButtonCommand buttonCommand = new ButtonCommand(global::a.bjq("ᒼᓝᓊᓝᓞᓜᒫᓊᓛᒹᓊᓗᓎᓕ"), global::a.bjq("ᒼᓝᓊᓝᓞᓜᒫᓊᓛᒉᒹᓊᓗᓎᓕ"));
						buttonCommand.ImageIndex = 4;
						this.addCommandMenu.Commands.Add(buttonCommand);
					}
					if (this.owner.CanAddCommand(CommandType.SmallButton))
					{
						ButtonCommand buttonCommand2 = new ButtonCommand(global::a.bjq("ᒫᓞᓝᓝᓘᓗᒬᓘᓖᓖᓊᓗᓍ"), global::a.bjq("ᒫᓞᓝᓝᓘᓗᒉᒬᓘᓖᓖᓊᓗᓍ"));
						buttonCommand2.ImageIndex = 4;
						this.addCommandMenu.Commands.Add(buttonCommand2);
					}
					if (this.owner.CanAddCommand(CommandType.DropDownButton))
					{
						ButtonCommand buttonCommand3 = new ButtonCommand(global::a.bjq("ᒭᓛᓘᓙᒭᓘᓠᓗᒬᓘᓖᓖᓊᓗᓍ"), global::a.bjq("ᒭᓛᓘᓙᒭᓘᓠᓗᒉᒬᓘᓖᓖᓊᓗᓍ"));
						buttonCommand3.ImageIndex = 6;
						this.addCommandMenu.Commands.Add(buttonCommand3);
					}
					if (this.owner.CanAddCommand(CommandType.ButtonGroup))
					{
						ButtonCommand buttonCommand4 = new ButtonCommand(global::a.bjq("ᒫᓞᓝᓝᓘᓗᒰᓛᓘᓞᓙ"), global::a.bjq("ᒫᓞᓝᓝᓘᓗᒉᒰᓛᓘᓞᓙ"));
						buttonCommand4.ImageIndex = 1;
						this.addCommandMenu.Commands.Add(buttonCommand4);
					}
					if (this.owner.CanAddCommand(CommandType.Separator))
					{
						ButtonCommand buttonCommand5 = new ButtonCommand(global::a.bjq("ᒼᓎᓙᓊᓛᓊᓝᓘᓛ"), global::a.bjq("ᒼᓎᓙᓊᓛᓊᓝᓘᓛ"));
						buttonCommand5.ImageIndex = 0;
						this.addCommandMenu.Commands.Add(buttonCommand5);
					}
					if (this.owner.CanAddCommand(CommandType.Label))
					{
						ButtonCommand buttonCommand6 = new ButtonCommand(global::a.bjq("ᒵᓊᓋᓎᓕ"), global::a.bjq("ᒵᓊᓋᓎᓕ"));
						buttonCommand6.ImageIndex = 11;
						this.addCommandMenu.Commands.Add(buttonCommand6);
					}
					if (this.owner.CanAddCommand(CommandType.ContainerControl))
					{
						ButtonCommand buttonCommand7 = new ButtonCommand(global::a.bjq("ᒬᓘᓖᓋᓘᒫᓘᓡ"), global::a.bjq("ᒬᓘᓖᓋᓘᒫᓘᓡ"));
						buttonCommand7.ImageIndex = 3;
						this.addCommandMenu.Commands.Add(buttonCommand7);
					}
					// This entry and the two after it also depend on
					// CanAddCommand(CommandType.ContainerControl).
					if (this.owner.CanAddCommand(CommandType.ContainerControl))
					{
						ButtonCommand buttonCommand8 = new ButtonCommand(global::a.bjq("ᒬᓑᓎᓌᓔᒫᓘᓡ"), global::a.bjq("ᒬᓑᓎᓌᓔᒫᓘᓡ"));
						buttonCommand8.ImageIndex = 2;
						this.addCommandMenu.Commands.Add(buttonCommand8);
					}
					if (this.owner.CanAddCommand(CommandType.ContainerControl))
					{
						ButtonCommand buttonCommand9 = new ButtonCommand(global::a.bjq("ᒽᓎᓡᓝᒫᓘᓡ"), global::a.bjq("ᒽᓎᓡᓝᒫᓘᓡ"));
						buttonCommand9.ImageIndex = 9;
						this.addCommandMenu.Commands.Add(buttonCommand9);
					}
					if (this.owner.CanAddCommand(CommandType.ContainerControl))
					{
						ButtonCommand buttonCommand10 = new ButtonCommand(global::a.bjq("ᒬᓘᓗᓝᓊᓒᓗᓎᓛᒬᓘᓗᓝᓛᓘᓕ"), global::a.bjq("ᒬᓘᓗᓝᓊᓒᓗᓎᓛᒉᒬᓘᓗᓝᓛᓘᓕ"));
						buttonCommand10.ImageIndex = 7;
						this.addCommandMenu.Commands.Add(buttonCommand10);
					}
					// The handler is attached once, when the menu is built, and Dispose removes
					// it.
					this.addCommandMenu.CommandClick+=new CommandEventHandler(this.OnAddCommandMenuClick);
				}
				return this.addCommandMenu;
			}
		}

		/// <summary>
		/// Turns the clicked menu key into a new command of the matching type. Status bar panels,
		/// buttons and drop-downs are given CommandSizeStyle.Small.
		/// </summary>
		private void OnAddCommandMenuClick(object sender, CommandEventArgs e)
		{
			CommandBase item = null;
			string key = e.Command.Key;
			if (key != null)
			{
				if (JNSCL.commandKeyIndexes == null)
				{
					Dictionary<string, int> dictionary = new Dictionary<string, int>(10);
					dictionary.Add(global::a.bjq("ᒼᓝᓊᓝᓞᓜᒫᓊᓛᒹᓊᓗᓎᓕ"), 0);
					dictionary.Add(global::a.bjq("ᒫᓞᓝᓝᓘᓗᒬᓘᓖᓖᓊᓗᓍ"), 1);
					dictionary.Add(global::a.bjq("ᒭᓛᓘᓙᒭᓘᓠᓗᒬᓘᓖᓖᓊᓗᓍ"), 2);
					dictionary.Add(global::a.bjq("ᒬᓘᓖᓋᓘᒫᓘᓡ"), 3);
					dictionary.Add(global::a.bjq("ᒬᓑᓎᓌᓔᒫᓘᓡ"), 4);
					dictionary.Add(global::a.bjq("ᒬᓘᓗᓝᓊᓒᓗᓎᓛᒬᓘᓗᓝᓛᓘᓕ"), 5);
					dictionary.Add(global::a.bjq("ᒼᓎᓙᓊᓛᓊᓝᓘᓛ"), 6);
					dictionary.Add(global::a.bjq("ᒽᓎᓡᓝᒫᓘᓡ"), 7);
					dictionary.Add(global::a.bjq("ᒵᓊᓋᓎᓕ"), 8);
					dictionary.Add(global::a.bjq("ᒫᓞᓝᓝᓘᓗᒰᓛᓘᓞᓙ"), 9);
					JNSCL.commandKeyIndexes = dictionary;
				}
				int num;
				// A key that is not in the dictionary matches no case, so item is not assigned and
				// keeps its initial null.
				if (JNSCL.commandKeyIndexes.TryGetValue(key, out num))
				{
					switch (num)
					{
					case 0:
						item = new StatusBarPanel();
						((ButtonCommand)item).SizeStyle = CommandSizeStyle.Small;
						break;
					case 1:
						item = new ButtonCommand();
						((ButtonCommand)item).SizeStyle = CommandSizeStyle.Small;
						break;
					case 2:
						item = new DropDownCommand();
						((ButtonCommand)item).SizeStyle = CommandSizeStyle.Small;
						break;
					case 3:
						item = new ComboBoxCommand();
						break;
					case 4:
						item = new CheckBoxCommand();
						break;
					case 5:
						item = new ContainerControlCommand();
						break;
					case 6:
						item = new SeparatorCommand();
						break;
					case 7:
						item = new TextBoxCommand();
						break;
					case 8:
						item = new LabelCommand();
						break;
					case 9:
						item = new ButtonGroup();
						break;
					}
				}
			}
			// The command is added through the owner first. The Text assignments below then copy
			// into Text the Key the item has after that call.
			this.owner.AddNewCommand(item, false);
			string key2 = e.Command.Key;
			if (key2 != null)
			{
				if (key2 == global::a.bjq("ᒼᓝᓊᓝᓞᓜᒫᓊᓛᒹᓊᓗᓎᓕ") || key2 == global::a.bjq("ᒫᓞᓝᓝᓘᓗᒬᓘᓖᓖᓊᓗᓍ") || key2 == global::a.bjq("ᒭᓛᓘᓙᒭᓘᓠᓗᒬᓘᓖᓖᓊᓗᓍ"))
				{
					((ButtonCommand)item).Text = item.Key;
				}
				else if (key2 == global::a.bjq("ᒵᓊᓋᓎᓕ"))
				{
					((LabelCommand)item).Text = item.Key;
				}
			}
			// Passes the item to the status bar. A new drop-down command is then opened
			// immediately.
			this.statusBar.c(item);
			if (item is DropDownCommand)
			{
				((DropDownCommand)item).DropDown();
			}
		}
	}
}
