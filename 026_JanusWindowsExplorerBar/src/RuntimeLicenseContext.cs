/*
 * Finds the saved runtime license key for a type by reading serialized license tables from ,LPK
 * resources. When no resource assembly is given and a license file and application base are both
 * set, the license file is opened through GetResource; otherwise the entry assembly, then each
 * loaded non-dynamic assembly, is searched. Both paths end in CheckResourceStreamForLicense, which
 * deserializes the table and looks up the type's name with its Version part stripped. Permissions
 * are asserted only around file, serialization and resource access and are reverted in finally
 * blocks.
 */
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System;

namespace Janus.Windows.ExplorerBar
{
    internal class RuntimeLicenseContext : LicenseContext
    {
        public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly)
        {
            Uri uri = null;
            if (resourceAssembly == null)
            {
                string licenseFile = AppDomain.CurrentDomain.SetupInformation.LicenseFile;
                FileIOPermission permission = new FileIOPermission(PermissionState.Unrestricted);
                permission.Assert();
                string appBase;
                try
                {
                    appBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
                if ((licenseFile != null) && (appBase != null))
                {
                    // The license file name is resolved against the application base, so a
                    // relative name points into the application directory.
                    uri = new Uri(new Uri(appBase), licenseFile);
                }
            }

            string licString;
            if (uri == null)
            {
                // This branch searches the entry assembly first, whatever resourceAssembly was
                // passed in, then every loaded assembly; the first non-empty key wins.
                resourceAssembly = Assembly.GetEntryAssembly();
                licString = null;
                if (resourceAssembly != null)
                {
                    licString = this.CheckAssemblyForLicense(type, resourceAssembly);
                }
                if ((licString != null) && (licString.Length > 0))
                {
                    return licString;
                }
                foreach (Assembly assembly3 in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!(assembly3 is AssemblyBuilder))
                    {
                        licString = this.CheckAssemblyForLicense(type, assembly3);
                        if ((licString != null) && (licString.Length > 0))
                        {
                            return licString;
                        }
                    }
                }
            }
            else
            {
                Stream stream = GetResource(uri);
                if (stream != null)
                {
                    string[] segments = uri.Segments;
                    // The file name must contain ,LPK, and the text before its last occurrence
                    // becomes the name ReadTable expects, so App.exe,LPK yields App.exe; without
                    // it, LastIndexOf returns -1 and Substring throws.
                    string file = segments[segments.Length - 1];
                    string assemblyName = file.Substring(0, file.LastIndexOf(",LPK"));
                    return this.CheckResourceStreamForLicense(type, assemblyName, stream);
                }
            }
            return null;
        }

        /// <summary>
        /// Looks for a resource named after the assembly's file name plus ,LPK, such as
        /// App.exe,LPK, first exactly and then ignoring case. Any exception, including a type
        /// rejected by LicenseTableBinder, yields null so the search moves on.
        /// </summary>
        private string CheckAssemblyForLicense(Type type, Assembly resourceAssembly)
        {
            FileIOPermission permission = new FileIOPermission(PermissionState.Unrestricted);
            permission.Assert();
            try
            {
                string name = new Uri(resourceAssembly.EscapedCodeBase).LocalPath;
                name = new FileInfo(name).Name;
                Stream manifestResourceStream 
                    = resourceAssembly.GetManifestResourceStream(name + ",LPK");
                if (manifestResourceStream == null)
                {
                    manifestResourceStream = this.FindResourceIgnoreCase(resourceAssembly, name + ",LPK");
                }
                return this.CheckResourceStreamForLicense(type, name, manifestResourceStream);
            }
            catch
            {
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
            return null;
        }

        /// <summary>
        /// Returns the key stored for the first table entry whose name matches the type's name once
        /// both lose their Version part. With no match it looks up the full assembly-qualified
        /// name, and a missing key gives null.
        /// </summary>
        private string CheckResourceStreamForLicense(Type type, string resourceName, Stream resourceStream)
        {
            Hashtable hashtable = null;
            if (resourceStream != null)
            {
                // ReadTable compares names with ==, so the name is upper-cased invariantly to
                // match the stored one exactly.
                hashtable = this.ReadTable(resourceStream, resourceName.ToUpper(CultureInfo.InvariantCulture));
            }
            if (hashtable != null)
            {
                string str = this.StripVersionAndCultureInfo(type.AssemblyQualifiedName);
                string assemblyQualifiedName = type.AssemblyQualifiedName;
                foreach (object obj2 in hashtable.Keys)
                {
                    string embeddedClassName = obj2 as string;
                    if (embeddedClassName != null)
                    {
                        embeddedClassName = this.StripVersionAndCultureInfo(embeddedClassName);
                        if (string.Compare(str, embeddedClassName, false, CultureInfo.InvariantCulture) == 0)
                        {
                            assemblyQualifiedName = obj2 as string;
                            break;
                        }
                    }
                }
                return (string) hashtable[assemblyQualifiedName];
            }
            return null;
        }

        /// <summary>
        /// With no case-insensitive match, name stays unchanged and GetManifestResourceStream then
        /// returns null.
        /// </summary>
        private Stream FindResourceIgnoreCase(Assembly resourceAssembly, string name)
        {
            CompareInfo compareInfo = CultureInfo.InvariantCulture.CompareInfo;
            string[] manifestResourceNames = resourceAssembly.GetManifestResourceNames();
            foreach (string name2 in manifestResourceNames)
            {
                if (compareInfo.Compare(name2, name, CompareOptions.IgnoreCase) == 0)
                {
                    name = name2;
                    break;
                }
            }
            return resourceAssembly.GetManifestResourceStream(name);
        }

        /// <summary>
        /// Expects an object[] whose first element equals cachedResourceName and whose second is
        /// the Hashtable of keys; other shapes return null. A SerializationException from the
        /// binder isn't caught here.
        /// </summary>
        private Hashtable ReadTable(Stream stream, string cachedResourceName)
        {
            IFormatter formatter = new BinaryFormatter();
            formatter.Binder = new LicenseTableBinder();
            SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.SerializationFormatter);
            permission.Assert();

            object obj2;
            try
            {
                obj2 = formatter.Deserialize(stream);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
            if (obj2 is object[])
            {
                object[] objArray = (object[]) obj2;
                if ((objArray[0] is string) && (((string) objArray[0]) == cachedResourceName))
                {
                    return (Hashtable) objArray[1];
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the Version segment: T, A, Version=V, Culture=C becomes T, A, Culture=C,
        /// and when Version comes last the comma before it goes too, so T, A, Version=V becomes T,
        /// A.
        /// </summary>
        private string StripVersionAndCultureInfo(string typeName)
        {
            int startIndex = typeName.IndexOf("Version=");
            if (startIndex == -1)
            {
                return typeName;
            }
            int index = typeName.IndexOf(',', startIndex + 1);
            if (index == -1)
            {
                startIndex -= 2;
                return typeName.Substring(0, startIndex);
            }
            index += 2;
            return typeName.Remove(startIndex, index - startIndex);
        }

        /// <summary>
        /// Opens the URI with WebClient under an asserted permission set; any failure yields null
        /// instead of an exception.
        /// </summary>
        internal static Stream GetResource(Uri resource)
        {
            Stream stream = null;
            PermissionSet set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();
            try
            {
                try
                {
                    stream = new WebClient().OpenRead(resource.ToString());
                    return stream;
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
            return stream;
        }

        /// <summary>
        /// Binds only object[], string, Hashtable and three comparer and hash-code interfaces; any
        /// other type, or a name Type.GetType can't resolve, throws SerializationException.
        /// </summary>
        private sealed class LicenseTableBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == typeof(object[]) || type == typeof(string) || type == typeof(Hashtable)
                    || type == typeof(IComparer) || type == typeof(IEqualityComparer) || type == typeof(IHashCodeProvider))
                {
                    return type;
                }
                throw new SerializationException("Unexpected type in license resource.");
            }
        }
    }
}
