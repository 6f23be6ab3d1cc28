/*
 * Runs a modal drag of a UICommand between command bars. b() pumps the thread's messages itself
 * until the drag ends, passing pointer positions to a(Point). a(Point) finds the command bar under
 * the pointer, sets the drag cursor and lets that bar show where the command would land. a(bool)
 * ends the drag: it drops the command on the target bar, removes it from its source collection
 * when it is moved, or clears drop markers on cancel. copyMode, switched by messages carrying
 * wParam 17, chooses copying over moving.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Internal;
using NativeMethods = Janus.Windows.UI.BRARORA;

namespace Janus.Windows.UI.CommandBars
{
	internal partial class Janush
	{
		private Cursor dragCursor;
		private Cursor moveCursor;
		private Cursor invalidDragCursor;
		internal Janush(UICommandManager A_0, UICommand A_1) : this(A_0, A_1, null, Rectangle.Empty)
		{
		}

		private bool copyMode;
		/// <summary>
		/// Releasing the pointer inside these bounds leaves everything unchanged.
		/// </summary>
		private Rectangle sourceBounds;
		/// <summary>
		/// When null there is nothing to remove from, and the drag always uses the copy cursor.
		/// </summary>
		private UICommandCollection sourceCommands;
		private UICommand command;
		private UICommandManager commandManager;
		private nint originalCursor;
		private bool dragStarted;
		private Point startPosition;
		private UICommandBar targetBar;
		/// <summary>
		/// Latches true once the pointer leaves a box twice SystemInformation.DragSize, centred on
		/// startPosition. With DragSize 4x4 and a start at (100,100), the box covers X 96 to 103,
		/// so X 104 starts the drag.
		/// </summary>
		private bool IsDragging()
		{
			if (this.dragStarted)
			{
				return true;
			}
			Point position = Cursor.Position;
			Size dragSize = SystemInformation.DragSize;
			Rectangle rectangle = new Rectangle(this.startPosition.X - dragSize.Width, this.startPosition.Y - dragSize.Height, dragSize.Width * 2, dragSize.Height * 2);
			if (!rectangle.Contains(position.X, position.Y))
			{
				this.dragStarted = true;
			}
			return this.dragStarted;
		}

		/// <summary>
		/// Waits for messages and peeks at each one. Messages marked with flag2 are taken off the
		/// queue into a throwaway MSG without being dispatched; all others are translated and
		/// dispatched normally. Message 514 ends the loop with a drop, and the other ending
		/// messages cancel.
		/// </summary>
		internal void b()
		{
			NativeMethods.MSG msg = default(NativeMethods.MSG);
			bool flag = false;
			while (!flag)
			{
				if (NativeMethods.WaitMessage())
				{
					while (!flag && NativeMethods.PeekMessage(ref msg, 0, 0, 0, 0))
					{
						bool flag2 = false;
						switch (msg.message)
						{
							case 6:
							case 28:
							{
								this.a(true);
								flag = true;
								break;
							}
							case 161:
							case 164:
							case 167:
							case 171:
							case 513:
							case 516:
							case 519:
							case 523:
							{
								flag2 = true;
								break;
							}
							case 162:
							case 165:
							case 168:
							case 172:
							{
								this.a(true);
								flag = true;
								flag2 = true;
								break;
							}
							case 256:
							{
								if ((int)msg.wParam == 91)
								{
									this.a(true);
									flag = true;
								}
								else
								{
									if ((int)msg.wParam == 27)
									{
										this.a(true);
										flag = true;
									}
									else
									{
										if ((int)msg.wParam == 17)
										{
											this.copyMode = true;
											this.a(Cursor.Position);
										}
									}
								}
								flag2 = true;
								break;
							}
							case 257:
							case 260:
							{
								if ((int)msg.wParam == 17)
								{
									this.copyMode = false;
									this.a(Cursor.Position);
								}
								flag2 = true;
								break;
							}
							case 32:
							case 261:
							case 517:
							case 520:
							case 524:
							case 675:
							{
								flag2 = true;
								break;
							}
							case 512:
							{
								if (this.IsDragging())
								{
									this.a(Cursor.Position);
								}
								flag2 = true;
								break;
							}
							case 514:
							{
								this.a(false);
								flag = true;
								break;
							}
						}
						if (flag2)
						{
							NativeMethods.MSG b2 = default(NativeMethods.MSG);
							NativeMethods.GetMessage(ref b2, (IntPtr)0, 0, 0);
						}
						else
						{
							if (NativeMethods.GetMessage(ref msg, (IntPtr)0, 0, 0))
							{
								NativeMethods.TranslateMessage(ref msg);
								NativeMethods.DispatchMessage(ref msg);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The current target is kept while it still accepts the point; otherwise the first bar in
		/// CommandBars that accepts it wins. Changing target clears the old bar's drop index and
		/// child menu, or, on the first target, the child menus of every other bar.
		/// </summary>
		public void a(Point screenPoint)
		{
			UICommandBar uICommandBar = null;
			if (this.targetBar != null && this.targetBar.d(screenPoint))
			{
				uICommandBar = this.targetBar;
			}
			if (uICommandBar == null)
			{
				foreach (UICommandBar uICommandBar2 in this.commandManager.CommandBars)
				{
					if (uICommandBar2.d(screenPoint))
					{
						uICommandBar = uICommandBar2;
						break;
					}
				}
			}
			if (uICommandBar != null)
			{
				if (this.targetBar != uICommandBar)
				{
					if (this.targetBar != null)
					{
						this.targetBar.DropIndex = -1;
						this.targetBar.ChildMenu = null;
					}
					else
					{
						foreach (UICommandBar uICommandBar3 in this.commandManager.CommandBars)
						{
							if (uICommandBar3 != uICommandBar)
							{
								uICommandBar3.ChildMenu = null;
							}
						}
					}
					this.targetBar = uICommandBar;
				}
				Cursor cursor;
				if (this.sourceCommands == null || this.copyMode)
				{
					cursor = this.a("ToolBarDrag");
				}
				else
				{
					cursor = this.a("ToolBarMove");
				}
				if (cursor != null)
				{
					NativeMethods.SetCursor(cursor.Handle);
				}
				uICommandBar.a(this.command, screenPoint, this.sourceCommands, this.copyMode);
				return;
			}
			// With no bar under the pointer, the old target is told through b5() and the
			// invalid-drag cursor is shown.
			if (this.targetBar != null)
			{
				this.targetBar.b5();
				this.targetBar = null;
			}
			{
				Cursor cursor = this.a("ToolBarInvalidDrag");
				if (cursor != null)
				{
					NativeMethods.SetCursor(cursor.Handle);
				}
			}
		}

		/// <summary>
		/// Restores the original cursor first, even when the drag never started. A drop on the
		/// target bar goes through its b(). Releasing anywhere else moves the command out of its
		/// source unless copying. A merged command is hidden instead, and if it came from a merged
		/// bar, a5() runs in place of removal.
		/// </summary>
		public void a(bool cancel)
		{
			if (this.originalCursor != IntPtr.Zero)
			{
				NativeMethods.SetCursor(this.originalCursor);
			}
			if (!this.IsDragging())
			{
				return;
			}
			if (!cancel)
			{
				Point position = Cursor.Position;
				if (this.sourceBounds.Contains(position))
				{
					return;
				}
				if (this.targetBar != null)
				{
					if (this.targetBar.d(position))
					{
						this.targetBar.b(this.command, position, this.sourceCommands, this.copyMode);
						return;
					}
					if (this.sourceCommands != null && !this.copyMode)
					{
						this.sourceCommands.Remove(this.command);
						this.commandManager.SelectedDesignerObject = null;
					}
					this.targetBar.DropIndex = -1;
					this.targetBar.ChildMenu = null;
					return;
				}
				if (this.sourceCommands != null && !this.copyMode)
				{
					if (this.command.IsMergedCommand)
					{
						this.command.Visible = InheritableBoolean.False;
						if (this.sourceCommands.owner is UICommandBar && ((UICommandBar)this.sourceCommands.owner).IsMergedCommandBar)
						{
							this.commandManager.SelectedDesignerObject = null;
							this.commandManager.a5();
							return;
						}
					}
					this.sourceCommands.Remove(this.command);
					this.commandManager.SelectedDesignerObject = null;
					return;
				}
			}
			else
			{
				// A cancel clears the drop marker and child menu on every bar.
				foreach (UICommandBar uICommandBar in this.commandManager.CommandBars)
				{
					uICommandBar.DropIndex = -1;
					uICommandBar.ChildMenu = null;
				}
			}
		}
	}
	/// <summary>
	/// Event data whose b() returns firstCommand and a() returns secondCommand.
	/// </summary>
	internal class Janusm : EventArgs
	{
		private UICommand firstCommand;
		private UICommand secondCommand;
		public UICommand b()
		{
			return this.firstCommand;
		}

		public UICommand a()
		{
			return this.secondCommand;
		}
	}
}
