/*
 * Turns a file path into either a path on this machine's own disks or a network (UNC) name, so
 * callers can tell whether data lives locally. AnalyseFileName is the entry point: UNC paths and
 * mapped network drives are turned into a universal name through mpr.dll. When the share's host is
 * this machine, NetShareGetInfo supplies the share's local folder, which replaces the share root
 * in the path. GetUNCName does only the drive-to-share step, through WNetGetConnection. No state
 * is kept between calls, and each native buffer is freed by the method that receives it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Net;

namespace Eai.Products.Welvirix
{
    public static class DirectoryNetworkHelper
    {
        #region structures and dll import

        /// <summary>
        /// Level-2 share record filled by NetShareGetInfo and read back with PtrToStructure, so the
        /// field order must match the native layout; only shi2_path is used.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHARE_INFO_2
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi2_netname;
            public uint shi2_type;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi2_remark;
            public uint shi2_permissions;
            public uint shi2_max_uses;
            public uint shi2_current_uses;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi2_path;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi2_passwd;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct UNIVERSAL_NAME_INFO
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpUniversalName;
        }

        [DllImport("Netapi32.dll", SetLastError = true)]
        static extern int NetShareGetInfo(
             [MarshalAs(UnmanagedType.LPWStr)] string serverName,
             [MarshalAs(UnmanagedType.LPWStr)] string netName,
             int level,
             out IntPtr bufPtr);

        [DllImport("Netapi32.dll", SetLastError = true)]
        static extern int NetApiBufferFree(IntPtr Buffer);

        #endregion 

        [DllImport("mpr.dll", EntryPoint = "WNetGetConnectionW", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int WNetGetConnection(
            [MarshalAs(UnmanagedType.LPWStr)] string lpLocalName,
            StringBuilder lpRemoteName,
            ref int lpnLength);

        #region WNetGetUniversalName

         
        [DllImport("mpr.dll")]
        private static extern int WNetGetUniversalName(
            string lpLocalPath,
            Int32 dwInfoLevel,
            ref UNIVERSAL_NAME_INFO lpBuffer,
            ref Int32 lpBufferSize);

        [DllImport("mpr.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int WNetGetUniversalName(string lpLocalPath,
          [MarshalAs(UnmanagedType.U4)] int dwInfoLevel, IntPtr lpBuffer,
          [MarshalAs(UnmanagedType.U4)] ref int lpBufferSize);

        #endregion

        /// <summary>
        /// Works only when the share's host is this machine. Example: for \\HOST\DATA\dir\f.db the
        /// root is \\HOST\DATA, so the share name is DATA and the remainder is \dir\f.db; if the
        /// share's folder is D:\Shares\Data, the result is D:\Shares\Data\dir\f.db.
        /// </summary>
        private static bool _getLocalPathFromUNC(string UNCPath, out string localPath)
        {
            localPath = null;
            string cheminUni = _getUNCWithHostName(UNCPath);
            Uri uriCheminUni = new Uri(cheminUni);
            if (uriCheminUni.IsUnc == false)
                return false;

            if (IsLocalHost(uriCheminUni) == false)
                return false;

            // Both sides are upper-cased, so removing the host prefix ignores case. The root of a
            // UNC path has no trailing backslash, so only the share name is left.
            string UNCShareName = Path.GetPathRoot(cheminUni).ToUpperInvariant().Replace(@"\\" + uriCheminUni.Host.ToUpperInvariant() + @"\", "");
            string filePathName = cheminUni.Replace(Path.GetPathRoot(cheminUni), "");

            IntPtr ptrInfo = IntPtr.Zero;
            // Level 2 selects the SHARE_INFO_2 layout. Any non-zero status leaves localPath null
            // and returns false.
            int result = NetShareGetInfo(uriCheminUni.Host, UNCShareName, 2 , out ptrInfo);
            if( result == 0)
            {
                SHARE_INFO_2 info = (SHARE_INFO_2) Marshal.PtrToStructure(ptrInfo, typeof(SHARE_INFO_2));
                localPath = info.shi2_path + filePathName;
                NetApiBufferFree(ptrInfo);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses two calls. The first asks for the needed size and must report 234, the more-data
        /// status; any other result, success included, yields null. The second call fills a buffer
        /// of that size at level 1, the universal-name structure.
        /// </summary>
        private static string _getUniversalName(string chemin)
        {
            string result = null;
            IntPtr buffer = IntPtr.Zero;
            try
            {
                int bufferSize = 0;
                int res = WNetGetUniversalName(chemin, (int)1, (IntPtr)IntPtr.Size, ref bufferSize);

                if (res != 234) // nécessite allocation d'un buffer plus grand pour résultat
                    return null;

                buffer = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(bufferSize);
                res = WNetGetUniversalName(chemin, (int)1, buffer, ref bufferSize);

                if (res != 0)
                    return null;

                // The buffer starts with the structure's pointer field. The name's characters are
                // read from just after it and cut at the first null.
                result = Marshal.PtrToStringAuto(new IntPtr(buffer.ToInt64() + IntPtr.Size), (bufferSize - IntPtr.Size) / Marshal.SystemDefaultCharSize);
                result = result.Substring(0, result.IndexOf('\0'));
            }
            finally
            {
                // Runs on every exit. When the first call fails, the buffer is still IntPtr.Zero,
                // which FreeCoTaskMem ignores.
                Marshal.FreeCoTaskMem(buffer);
              
            }
            return result;
        }

        /// <summary>
        /// Returns true when the path could be classified. localDrive with localPath means the data
        /// is on this machine; uncName alone means a remote share. A UNC path always yields true.
        /// Relative or malformed paths make new Uri throw, and every exception becomes false.
        /// </summary>
        public static bool AnalyseFileName(string chemin, out bool localDrive,  out string localPath, out string uncName)
        {
            localDrive = false;
            uncName = null;
            localPath = null;

            try
            {
                Uri uriChemin = new Uri(chemin);
                if (uriChemin.IsUnc)
                {
                    if (true == _getLocalPathFromUNC(chemin, out localPath))
                    {
                        localDrive = true;
                        return true;
                    }
                    else
                    {
                        uncName = chemin;
                        return true;
                    }
                }

                // DriveInfo.Name has the form C:\, so the root is upper-cased to match it.
                // Removable, optical and other drive types fall through to false.
                string root = Path.GetPathRoot(chemin); // c:\
                DriveInfo[] availableDrive = DriveInfo.GetDrives();
                foreach (DriveInfo drv in availableDrive)
                {
                    if (drv.Name == root.ToUpperInvariant())
                    {
                        if (drv.DriveType == DriveType.Fixed)
                        {
                            localDrive = true;
                            localPath = chemin;
                            return true;
                        }
                        else if (drv.DriveType == DriveType.Network)
                        {
                            // A null or empty universal name skips this branch and ends in false.
                            uncName = _getUNCWithHostName(_getUniversalName(chemin));

                            if (false == string.IsNullOrEmpty(uncName))
                            {
                                if (true == _getLocalPathFromUNC(uncName, out localPath))
                                {
                                    localDrive = true;
                                }

                                return true;
                            }
                        }
                    }
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns its argument unchanged; every UNC result in this class passes through it.
        /// </summary>
        static string _getUNCWithHostName(string chemin)
        {
            return chemin;
        }

        /// <summary>
        /// Example: with Z: mapped to \\srv\share, Z:\a\b has root Z:\. WNetGetConnection is asked
        /// about Z:, and the remainder a\b is combined into \\srv\share\a\b. UNC input comes back
        /// as is. Exceptions from new Uri are not caught here.
        /// </summary>
        public static bool GetUNCName(string chemin, out string UNCName)
        {
            Uri uriChemin = new Uri(chemin);
            if (uriChemin.IsUnc)
            {
                UNCName = _getUNCWithHostName(chemin);
                return true;
            }
            
            string root = Path.GetPathRoot(chemin); // c:\

            StringBuilder lpServerName = new StringBuilder(260);
            int lpServerNameSize = 260;
            int lastError = WNetGetConnection(root.Replace("\\", ""), lpServerName, ref lpServerNameSize);
            if (lastError == 0)
            {
                string sunc = chemin;
                sunc = sunc.Remove(0, root.Length);
                sunc = Path.Combine(lpServerName.ToString(), sunc);
                UNCName = _getUNCWithHostName(sunc);

                return true;
            }
            UNCName = null;
            return false;
        }

        /// <summary>
        /// A host name is compared with this computer's name, ignoring case. An IP host is matched
        /// as text against the addresses resolved for that name. Any other host kind counts as not
        /// local.
        /// </summary>
        public static bool IsLocalHost(Uri uri)
        {
            // machine name
            if (uri.HostNameType == UriHostNameType.Dns)
                return uri.Host.ToUpperInvariant() == Dns.GetHostName().ToUpperInvariant();

            if (uri.HostNameType == UriHostNameType.IPv4 || uri.HostNameType == UriHostNameType.IPv6)
            {
                IPHostEntry hostEntry = Dns.GetHostEntry(Dns.GetHostName());

                foreach (IPAddress ip in hostEntry.AddressList)
                {
                    if (ip.ToString() == uri.Host)
                        return true;
                }
                return false;
            }
            return false;
        }

    }
}
