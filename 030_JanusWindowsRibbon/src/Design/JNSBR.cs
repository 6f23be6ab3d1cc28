/*
 * Lets a ribbon or status bar designer select and drag commands with the mouse. Each JNSBR
 * instance is bound to one command, one JNSD owner and exactly one of the two designer kinds; the
 * other designer field stays null and every handler checks which one is set. Mouse down records
 * the screen position and may select the command under the cursor. Mouse up handles Ctrl-clicks,
 * and mouse move starts a drag once the cursor leaves the system drag rectangle around that
 * recorded position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Behavior=System.Windows.Forms.Design.Behavior.Behavior;
using System.Windows.Forms.Design.Behavior;
using System.Collections;

namespace Janus.Windows.Ribbon.Design
{
	internal class JNSBR:Behavior
	{
		private CommandBase command;
		private JNSD owner;
		private RibbonDesigner ribbonDesigner;
		private StatusBarDesigner statusBarDesigner;
		private BehaviorService behaviorService;
		private Point mouseDownPosition;
		private bool mouseDown;
#region Constructors and Destructors
		internal JNSBR(CommandBase command,JNSD owner,RibbonDesigner designer,BehaviorService behaviorService)
		{			
			this.command=command;
			this.owner=owner;
			ribbonDesigner=designer;
			this.behaviorService=behaviorService;
			// The constructor seeds mouseDownPosition with the current screen cursor so the drag
			// test in OnMouseMove has a start point even before any mouse down.
			mouseDownPosition=Cursor.Position;
		}

		internal JNSBR(CommandBase command,JNSD owner,StatusBarDesigner designer,BehaviorService behaviorService)
		{			
			this.command=command;
			this.owner=owner;
			statusBarDesigner=designer;
			this.behaviorService=behaviorService;
			mouseDownPosition=Cursor.Position;
		}
#endregion
		public override bool OnMouseDown(Glyph g,MouseButtons button, Point mouseLoc)
		{
			mouseDownPosition=Cursor.Position;
			mouseDown=true;
			// mouseLoc is in adorner-window coordinates; it is taken to screen coordinates and
			// then into the owner's client space, where GetCommandAt does its hit test.
			Point screenPoint=behaviorService.AdornerWindowPointToScreen(mouseLoc);
			CommandBase commandAtPoint = owner.GetCommandAt(owner.PointToClient(screenPoint));
			// Selection changes here only for a different command and only without Ctrl;
			// Ctrl-clicks are resolved in OnMouseUp.
			if (commandAtPoint != null && Control.ModifierKeys != Keys.Control && commandAtPoint != command)
			{
				if (ribbonDesigner!=null)
				{
					ribbonDesigner.a(commandAtPoint);
				} 
				else if (statusBarDesigner!=null)
				{
					statusBarDesigner.a(commandAtPoint);
				}
			}
			// Returning true marks the event as handled, so the behavior service does no further
			// processing of this mouse down.
			return true;
		}

		public override bool OnMouseUp(Glyph g, MouseButtons button)
		{
			// Clearing the start point turns off drag detection in OnMouseMove until the next
			// mouse down sets it again.
			mouseDownPosition=Point.Empty;
			if (mouseDown)
			{
				mouseDown=false;
				if (ribbonDesigner != null)
				{
					if (Control.ModifierKeys == Keys.Control)
					{
						if (ribbonDesigner.a() != null)
						{
							CommandBase commandAtCursor = owner.GetCommandAt(owner.PointToClient(Cursor.Position));
							// Released over another command, that command is passed to the
							// designer; released over this behavior's own command, Ctrl-click
							// removes it from the current selection instead.
							if (commandAtCursor!=command)
							{
								ribbonDesigner.a(commandAtCursor);
							} else 
							{
								IList selection = new ArrayList();
								selection.Add(command);
								ribbonDesigner.a().SetSelectedComponents(selection, SelectionTypes.Remove);
							}

							return true;
						}
					}
				}
				else if (statusBarDesigner != null)
				{
					if (Control.ModifierKeys == Keys.Control)
					{
						if (statusBarDesigner.a() != null)
						{
							CommandBase commandAtCursor = owner.GetCommandAt(owner.PointToClient(Cursor.Position));
							if (commandAtCursor!=command)
							{
								statusBarDesigner.a(commandAtCursor);
							} else 
							{
								IList selection = new ArrayList();
								selection.Add(command);
								statusBarDesigner.a().SetSelectedComponents(selection, SelectionTypes.Remove);
							}

							return true;
						}
					}
				}
			}
			return base.OnMouseUp(g, button);
		}

		public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
		{
			if (button == MouseButtons.Left)
			{
				if (!mouseDownPosition.IsEmpty)
				{
					// Gallery items never start a drag from this behavior.
					if (command.CommandType!=CommandType.GalleryItem)
					{
						if (a(mouseDownPosition))
						{
							if (ribbonDesigner!=null) ribbonDesigner.blq(command);
							if (statusBarDesigner!=null) statusBarDesigner.bkk(command);
						}
					}
				}
			}
			return base.OnMouseMove(g, button, mouseLoc);
		}

		/// <summary>
		/// Returns true once the cursor has left a box twice the system drag size, centred on
		/// startPosition. Example: with DragSize 4x4 and start (100,100), the box covers x and y
		/// from 96 up to but not including 104, so (103,100) returns false and (104,100) returns
		/// true.
		/// </summary>
		internal bool a(Point startPosition)
		{
			Point cursorPosition=Cursor.Position;
			int x = cursorPosition.X;
			int y = cursorPosition.Y;
			Size dragSize=SystemInformation.DragSize;
			Rectangle dragRectangle=new Rectangle(startPosition.X-dragSize.Width, startPosition.Y-dragSize.Height, dragSize.Width*2, dragSize.Height*2);
			if (!dragRectangle.Contains(x, y))
			{
				return true;
			} else {
				return false;
			}
		}

	}
}
