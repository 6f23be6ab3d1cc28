/*
 * Exposes embedded images and byte arrays through static properties, each fetching one named
 * resource from a shared, lazily created ResourceManager. Every getter passes resourceCulture, so
 * setting Culture changes which localized resources all later reads return. Left null, the
 * ResourceManager falls back to the current UI culture. No resource is cached here, so each
 * property read calls GetObject again.
 */
#region

using System.Drawing;
using System.Globalization;
using System.Resources;

#endregion

namespace Janus.Windows
{
	internal class ImageResources
	{
		/// <summary>
		/// Created on the first read of ResourceManager and reused by every getter afterwards.
		/// </summary>
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;

		internal ImageResources()
		{
		}

		/// <summary>
		/// The manager is built from the ResourceFile type, whose full name and assembly decide
		/// which resource data it reads.
		/// </summary>
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					// Keys passed to GetObject must match the stored names exactly, including
					// mixed case such as "flagdarkBlue", because IgnoreCase is left false.
					ResourceManager manager = new ResourceManager(typeof (ResourceFile));
					resourceMan = manager;
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// Null by default. Because the culture is passed on each call rather than stored in the
		/// manager, a new value applies to all later reads, including ones through an already
		/// created manager.
		/// </summary>
		internal static CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		/// <summary>
		/// Each Bitmap getter casts GetObject's result, so a missing key yields null, while a
		/// stored resource of another type throws InvalidCastException.
		/// </summary>
		internal static Bitmap FlagCustomize
		{
			get { return (Bitmap) ResourceManager.GetObject("flagcustomize", resourceCulture); }
		}

		internal static Bitmap FlagRed
		{
			get { return (Bitmap) ResourceManager.GetObject("flagred", resourceCulture); }
		}

		internal static Bitmap FlagGreen
		{
			get { return (Bitmap) ResourceManager.GetObject("flaggreen", resourceCulture); }
		}

		internal static Bitmap FlagDarkBlue
		{
			get { return (Bitmap) ResourceManager.GetObject("flagdarkBlue", resourceCulture); }
		}

		internal static Bitmap Folder
		{
			get { return (Bitmap) ResourceManager.GetObject("folderfolder", resourceCulture); }
		}

		internal static Bitmap FolderClosedFiledFolder
		{
			get { return (Bitmap) ResourceManager.GetObject("folderclosedFiledFolder", resourceCulture); }
		}

		internal static Bitmap FolderOpenFiledFolder
		{
			get { return (Bitmap) ResourceManager.GetObject("folderopenFiledFolder", resourceCulture); }
		}

		internal static Bitmap FolderReportsFolder
		{
			get { return (Bitmap) ResourceManager.GetObject("folderreportsFolder", resourceCulture); }
		}

		internal static Bitmap Computer
		{
			get { return (Bitmap) ResourceManager.GetObject("computer", resourceCulture); }
		}

		internal static Bitmap ComputerSearch
		{
			get { return (Bitmap) ResourceManager.GetObject("computercomputerSearch", resourceCulture); }
		}

		internal static Bitmap ThreeD
		{
			get { return (Bitmap) ResourceManager.GetObject("threeD", resourceCulture); }
		}

		internal static Bitmap Return
		{
			get { return (Bitmap) ResourceManager.GetObject("return", resourceCulture); }
		}

		internal static Bitmap CollapsePane
		{
			get { return (Bitmap) ResourceManager.GetObject("collapsepaneCollapsePane", resourceCulture); }
		}

		/// <summary>
		/// This getter and the other byte[] getters return raw bytes, not images, and the cast
		/// requires the stored resource to be a byte array; interpreting the bytes is left to the
		/// caller.
		/// </summary>
		internal static byte[] JCMSetup
		{
			get { return (byte[]) ResourceManager.GetObject("jCMSetup", resourceCulture); }
		}

		/// <summary>
		/// DockGuideWindow loads this image for the center guide when tabbing is allowed, and
		/// DockPanelWindowBottomBlue when it is not.
		/// </summary>
		internal static Bitmap DockPanelWindowDocked
		{
			get { return (Bitmap) ResourceManager.GetObject("janusdockPanelWindowDocked", resourceCulture); }
		}

		internal static Bitmap DockPanelWindowLeftBlue
		{
			get { return (Bitmap) ResourceManager.GetObject("janusdockPanelWindowLeftBlue", resourceCulture); }
		}

		internal static Bitmap DockPanelWindowRightBlue
		{
			get { return (Bitmap) ResourceManager.GetObject("janusdockPanelWindowRightBlue", resourceCulture); }
		}

		internal static Bitmap DockPanelWindowTopBlue
		{
			get { return (Bitmap) ResourceManager.GetObject("janusdockPanelWindowTopBlue", resourceCulture); }
		}

		internal static Bitmap DockPanelWindowBottomBlue
		{
			get { return (Bitmap) ResourceManager.GetObject("janusdockPanelWindowBottomBlue", resourceCulture); }
		}

		internal static Bitmap DockPanelWindowUnknown
		{
			get { return (Bitmap) ResourceManager.GetObject("janusdockPanelWindowUnknown", resourceCulture); }
		}

		/// <summary>
		/// The _Over keys are the variants DockGuideWindow loads for the VS2010 and Office2010
		/// panel styles.
		/// </summary>
		internal static Bitmap DockPanelWindowDockedOver
		{
			get { return (Bitmap) ResourceManager.GetObject("janusdockPanelWindowDocked_Over", resourceCulture); }
		}

		internal static Bitmap DockPanelWindowLeftBlueOver
		{
			get { return (Bitmap) ResourceManager.GetObject("janusdockPanelWindowLeftBlue_Over", resourceCulture); }
		}

		internal static Bitmap DockPanelWindowRightBlueOver
		{
			get { return (Bitmap) ResourceManager.GetObject("janusdockPanelWindowRightBlue_Over", resourceCulture); }
		}

		internal static Bitmap DockPanelWindowTopBlueOver
		{
			get { return (Bitmap) ResourceManager.GetObject("janusdockPanelWindowTopBlue_Over", resourceCulture); }
		}

		internal static Bitmap DockPanelWindowBottomBlueOver
		{
			get { return (Bitmap) ResourceManager.GetObject("janusdockPanelWindowBottomBlue_Over", resourceCulture); }
		}

		internal static Bitmap DockPanelWindowUnknownOver
		{
			get { return (Bitmap) ResourceManager.GetObject("janusdockPanelWindowUnknown_Over", resourceCulture); }
		}

		internal static Bitmap CMSetup
		{
			get { return (Bitmap) ResourceManager.GetObject("CMSetup", resourceCulture); }
		}

		internal static Bitmap CMSetupDockPanelWindowDocked
		{
			get { return (Bitmap) ResourceManager.GetObject("CMSetupdockPanelWindowDocked", resourceCulture); }
		}

		internal static Bitmap CMSetupMainWindowLeft
		{
			get { return (Bitmap) ResourceManager.GetObject("CMSetupmainWindowLeft", resourceCulture); }
		}

		internal static Bitmap CMSetupMainWindowTop
		{
			get { return (Bitmap) ResourceManager.GetObject("CMSetupmainWindowTop", resourceCulture); }
		}

		internal static Bitmap CMSetupMainWindowLeftOver
		{
			get { return (Bitmap) ResourceManager.GetObject("CMSetupmainWindowLeft_Over", resourceCulture); }
		}

		internal static Bitmap CMSetupMainWindowTopOver
		{
			get { return (Bitmap) ResourceManager.GetObject("CMSetupmainWindowTop_Over", resourceCulture); }
		}

		/// <summary>
		/// Reads the same key as CMSetupMainWindowLeft, so both properties return the same
		/// resource.
		/// </summary>
		internal static Bitmap MainWindowLeft
		{
			get { return (Bitmap) ResourceManager.GetObject("CMSetupmainWindowLeft", resourceCulture); }
		}

		/// <summary>
		/// Reads the same key as CMSetupMainWindowTop, so both properties return the same resource.
		/// </summary>
		internal static Bitmap MainWindowTop
		{
			get { return (Bitmap) ResourceManager.GetObject("CMSetupmainWindowTop", resourceCulture); }
		}

		internal static Bitmap Cancel
		{
			get { return (Bitmap) ResourceManager.GetObject("cancelCancel", resourceCulture); }
		}

		internal static byte[] GlobeJCMSetup
		{
			get { return (byte[]) ResourceManager.GetObject("globeJCMSetup", resourceCulture); }
		}

		internal static Bitmap AlignBottomDockPanelWindowDocked
		{
			get { return (Bitmap) ResourceManager.GetObject("alignBottomJCMSetupdockPanelWindowDocked", resourceCulture); }
		}

		internal static Bitmap AlignBottomModalContent
		{
			get { return (Bitmap) ResourceManager.GetObject("alignBottomJCMSetupjanusdockPanelWindowModalContent", resourceCulture); }
		}

		internal static Bitmap ArrowUp
		{
			get { return (Bitmap) ResourceManager.GetObject("arrowUp", resourceCulture); }
		}

		internal static Bitmap ArrowDown
		{
			get { return (Bitmap) ResourceManager.GetObject("arrowDown", resourceCulture); }
		}

		internal static byte[] NoteElement6
		{
			get { return (byte[]) ResourceManager.GetObject("note1JCMSetupproperELEMENT6", resourceCulture); }
		}

		internal static byte[] NoteElement7
		{
			get { return (byte[]) ResourceManager.GetObject("note1JCMSetupproperELEMENT7propertyENTITY_ELEMENT8", resourceCulture); }
		}

		internal static byte[] NoteRtf
		{
			get { return (byte[]) ResourceManager.GetObject("note1JCMSetuppropertyrTF", resourceCulture); }
		}

		internal static Bitmap Info
		{
			get { return (Bitmap) ResourceManager.GetObject("infoi", resourceCulture); }
		}

		internal static Bitmap Endehi
		{
			get { return (Bitmap) ResourceManager.GetObject("endehi", resourceCulture); }
		}

		internal static Bitmap DisableModalContent
		{
			get { return (Bitmap) ResourceManager.GetObject("disablejanusdockPanelWindowModalContent", resourceCulture); }
		}

		/// <summary>
		/// Performs the same lookup as the other getters, only storing the result in a local before
		/// the cast.
		/// </summary>
		internal static Bitmap Images
		{
			get
			{
				object image = ResourceManager.GetObject("imagesJCMSetup", resourceCulture);
				return (Bitmap) image;
			}
		}
	}
}
