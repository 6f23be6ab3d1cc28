/*
 * Finds a saved runtime license key for a type in binary-serialized ".licenses" data.
 * GetSavedLicenseKey tries one of two paths. The first is the license file named in the app domain
 * setup, resolved against the application base and opened through GetLicenseStream. The second
 * searches the entry assembly's manifest resources and then every other loaded non-dynamic
 * assembly. Both paths end in GetKey, which reads the data through ReadKeys and matches the type
 * name with its Version part removed by GetNameNoVersion. Every permission assert is reverted in a
 * finally block, and null means no key was found.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Permissions;

namespace Janus.Windows.UI
{
    ///<summary>
    ///This class provides context for licenses that have been saved in a binary serialization format. 
    ///</summary>
    [ToolboxItem(false)]
    internal class JNSDD : LicenseContext
    {
        ///<summary>
        ///Retrieves the serialized license key for a specific type if one is available. 
        ///</summary>
        public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly)
        {
            // Check if there's a licenses file in the app domain and
            // use it first, because we don't want to look around the folder.

            Uri codeBase = null;
            // The configured license file is only considered when no assembly is passed; otherwise
            // codeBase stays null and the assembly search runs.
            if (resourceAssembly == null)
            {
                string cfgPath = AppDomain.CurrentDomain.SetupInformation.LicenseFile;
                FileIOPermission fiop = new FileIOPermission(PermissionState.Unrestricted);
                // The assert lets ApplicationBase be read even when callers lack file permission;
                // the finally block always reverts it.
                fiop.Assert();
                string cfgUrl;
                try
                {
                    cfgUrl = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
                if (null != cfgPath && null != cfgUrl)
                {
                    // Resolves the license file against the application base: a relative name such
                    // as "app.exe.licenses" lands in that folder, while an absolute path replaces
                    // the base.
                    codeBase = new Uri(new Uri(cfgUrl), cfgPath);
                }
            }

            if (codeBase == null)
            {
                // The resourceAssembly parameter is overwritten here with the entry assembly,
                // which can be null when the process was not started from a managed executable.
                resourceAssembly = Assembly.GetEntryAssembly();
                string text = null;
                if (resourceAssembly != null)
                {
                    text = GetSavedLicenseKeyFromAssembly(type, resourceAssembly);
                }
                if (text != null && text.Length > 0)
                {
                    return text;
                }
                // This fallback checks loaded assemblies in the order returned, and the first
                // non-empty key wins.
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly assembly in assemblies)
                {
                    // Dynamic assemblies are skipped because they have no code base to build a
                    // resource name from.
                    if (!(assembly is AssemblyBuilder))
                    {
                        text = GetSavedLicenseKeyFromAssembly(type, assembly);
                        if (text != null && text.Length > 0)
                            return text;
                    }
                }
            }
            else
            {
                Stream stream = GetLicenseStream(codeBase);
                if (null != stream)
                {
                    string[] segments = codeBase.Segments;
                    string fileName = segments[segments.Length - 1];
                    // Strips the last extension: "app.exe.licenses" gives "app.exe", the name
                    // stored in the data. A file name without a dot makes Substring throw.
                    string resourceName = fileName.Substring(0, fileName.LastIndexOf(".")); // NOTRANS
                    return GetKey(type, resourceName, stream);
                }
            }

            return null;
        }

        private string GetSavedLicenseKeyFromAssembly(Type type, Assembly resourceAssembly)
        {
            FileIOPermission permission = new FileIOPermission(PermissionState.Unrestricted);
            permission.Assert();

            try
            {
                // Reduces the code base to a bare file name, e.g. "C:\app\app.exe" gives
                // "app.exe", so the resource sought is "app.exe.licenses".
                string localPath = new Uri(resourceAssembly.EscapedCodeBase, true).LocalPath;
                localPath = new FileInfo(localPath).Name;

                Stream stream = resourceAssembly.GetManifestResourceStream(localPath + ".licenses");
                if (null == stream)
                {
                    // The direct lookup is case-sensitive, so a miss is retried with a
                    // case-insensitive name match.
                    stream = GetResourceStream(resourceAssembly, localPath + ".licenses");
                }
                // The stream can still be null here; GetKey then returns null.
                return this.GetKey(type, localPath, stream);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        private string GetKey(Type type, string resourceName, Stream stream)
        {
            Hashtable keys = null;
            if (null != stream)
            {
                // The name is upper-cased because ReadKeys compares it with the stored name by
                // exact equality.
                keys = ReadKeys(stream, resourceName.ToUpper(CultureInfo.InvariantCulture));
            }

            if (null != keys)
            {
                // Dropping the version lets a key saved for another version of the same type still
                // match.
                string ourKey = GetNameNoVersion(type.AssemblyQualifiedName);

                string licKey = type.AssemblyQualifiedName;
                foreach (object key in keys.Keys)
                {
                    string testKey = key as string;
                    if (null != testKey)
                    {
                        testKey = GetNameNoVersion(testKey);
                        // This comparison is case-sensitive.
                        if (System.String.Compare(ourKey, testKey, false, CultureInfo.InvariantCulture) == 0)
                        {
                            licKey = key as string;
                            break;
                        }
                    }
                }
                // If nothing matched, the full assembly-qualified name is used, and the Hashtable
                // indexer yields null for a missing key.
                return (string)keys[licKey];
            }

            return null;
        }

        ///<exclude/>
        internal static Stream GetLicenseStream(Uri location)
        {
            Stream resultStream = null;

            PermissionSet perms = new PermissionSet(PermissionState.Unrestricted);
            perms.Assert();
            try
            {
                // we use a WebClient because it will also work with non HTTP protocols
                resultStream = (new WebClient()).OpenRead(location.ToString());
            }
            catch (Exception)
            {
                /* not much we can do... */
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }

            return resultStream;
        }

        private Stream GetResourceStream(Assembly resourceAssembly, string fileName)
        {
            CompareInfo comparer = CultureInfo.InvariantCulture.CompareInfo;

            foreach (string name in resourceAssembly.GetManifestResourceNames())
            {
                // The first resource name equal ignoring case replaces fileName; if none matches,
                // the original name is tried and the result may be null.
                if (comparer.Compare(name, fileName, CompareOptions.IgnoreCase) == 0)
                {
                    fileName = name;
                    break;
                }
            }
            return resourceAssembly.GetManifestResourceStream(fileName);
        }

        private Hashtable ReadKeys(Stream stream, string resName)
        {
            IFormatter formatter = new BinaryFormatter();

            // this hash is completely controlled by the code we use - we never see anything "live"
            (new SecurityPermission(SecurityPermissionFlag.SerializationFormatter)).PermitOnly();
            (new SecurityPermission(SecurityPermissionFlag.SerializationFormatter)).Assert();
            object obj;
            try
            {
                obj = formatter.Deserialize(stream);
            }
            finally
            {
                // Both stack modifiers are undone in the finally block, so they hold only for the
                // Deserialize call.
                CodeAccessPermission.RevertAssert();
                CodeAccessPermission.RevertPermitOnly();
            }
            // The expected shape is an object array whose element 0 is the resource name and
            // element 1 is a Hashtable mapping type names to keys; any other shape gives null.
            if (obj is Object[])
            {
                Object[] savedLicenseData = (Object[])obj;
                if (savedLicenseData[0] is String)
                {
                    // Our extra String that lets us know which
                    // DesigntimeLicenseContext this data is for.  This is
                    // for the case when multiple licenses per assembly are permitted.
                    if ((String)savedLicenseData[0] == resName)
                    {
                        return (Hashtable)savedLicenseData[1];
                    }
                }
            }

            return null;
        }

        private string GetNameNoVersion(string name)
        {
            int versIdx = name.IndexOf("Version=");

            if (versIdx == -1)
            {
                return name;
            }

            // let's assume a full name
            //
            // The structure of this name is
            // typename.Version=0.0.0.0, Culture=neutral...

            int commaIdx = name.IndexOf(',', versIdx + 1);
            if (commaIdx == -1)
            { // no comma, the version is the last thing
                versIdx -= 2; // get rid of ", "
                return name.Substring(0, versIdx);
            }

            commaIdx += 2; // get past ", "
            return name.Remove(versIdx, commaIdx - versIdx);
        }
    }
}
