/*
 * Subclasses an MdiClient's window so two window messages get a zero result and never reach the
 * default handling. One filter per client is kept in a static list: Attach adds one unless the
 * client already has it, Detach disposes and removes it. Each filter follows the client's handle
 * through its visibility and handle events, with handleCreated recording whether a handle is
 * assigned.
 */
using System.Collections;
using System.Security.Permissions;
using System.Windows.Forms;
using System;

namespace Janus.Windows.Ribbon
{
	internal class MdiClientMenuFilter : NativeWindow
	{
		private static ArrayList instances;

		private MdiClient mdiClient;
		private bool handleCreated;

		internal static void Attach(MdiClient client)
		{
			if (MdiClientMenuFilter.instances == null)
			{
				MdiClientMenuFilter.instances = new ArrayList();
			}
			// A client already in the list is left alone, so repeated Attach calls add nothing.
			foreach (MdiClientMenuFilter f in MdiClientMenuFilter.instances)
			{
				if (f.mdiClient == client)
				{
					return;
				}
			}
			MdiClientMenuFilter window = new MdiClientMenuFilter(client, true, false);
			MdiClientMenuFilter.instances.Add(window);
		}

		internal static void Detach(MdiClient client)
		{
			if (MdiClientMenuFilter.instances == null || client == null)
			{
				return;
			}
			MdiClientMenuFilter f = null;
			foreach (MdiClientMenuFilter g in MdiClientMenuFilter.instances)
			{
				if (g.mdiClient == client)
				{
					f = g;
					break;
				}
			}
			if (f != null)
			{
				f.Dispose();
				MdiClientMenuFilter.instances.Remove(f);
			}
		}

		private MdiClientMenuFilter(MdiClient ctl, bool menu, bool tabs)
		{
			this.mdiClient = ctl;
			// Reading Handle creates the window if needed, so a hidden client is assigned later,
			// on becoming visible or on handle creation.
			if (ctl.Visible)
			{
				AssignHandle(ctl.Handle);
				this.handleCreated = true;
			}
			ctl.VisibleChanged += new EventHandler(OnClientVisibleChanged);
			ctl.HandleDestroyed += new EventHandler(OnClientHandleDestroyed);
			ctl.HandleCreated += new EventHandler(OnClientHandleCreated);
		}

		private void OnClientVisibleChanged(object sender, EventArgs e)
		{
			// Assigns only when no handle is held, so repeated visibility changes reassign
			// nothing.
			if (this.mdiClient != null && this.mdiClient.Visible && !this.handleCreated)
			{
				AssignHandle(this.mdiClient.Handle);
				this.handleCreated = true;
			}
		}

		private void OnClientHandleDestroyed(object sender, EventArgs e)
		{
			ReleaseHandle();
			this.handleCreated = false;
		}

		private void OnClientHandleCreated(object sender, EventArgs e)
		{
			AssignHandle(this.mdiClient.Handle);
			this.handleCreated = true;
		}

		internal void Dispose()
		{
			// Removing handlers built from the same method on this instance detaches the ones
			// added in the constructor.
			ReleaseHandle();
			this.mdiClient.VisibleChanged -= new EventHandler(OnClientVisibleChanged);
			this.mdiClient.HandleCreated -= new EventHandler(OnClientHandleCreated);
			this.mdiClient.HandleDestroyed -= new EventHandler(OnClientHandleDestroyed);
			this.mdiClient = null;
		}

		[
		SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode=true)]
		protected override void WndProc(ref Message m)
		{
			// Both message numbers are answered with zero and not passed to base.WndProc.
			if (m.Msg == 560 || m.Msg == 0x234)
			{
				m.Result = IntPtr.Zero;
				return;
			}
			base.WndProc(ref m);
		}
	}
}
