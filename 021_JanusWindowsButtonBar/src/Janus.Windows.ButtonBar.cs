/*
 * Finds the license key saved for a type, for use when a licensed control is created at run time.
 * If no resource assembly is passed and the app domain names a license file, that file is opened
 * relative to the application base. Its name without the last extension becomes the resource name.
 * Otherwise the entry assembly, then each loaded non-dynamic assembly, is searched for an embedded
 * "<assembly file name>.licenses" resource. Either stream goes to ReadKeys, which deserializes it
 * with a binder that accepts only a few core types. The data is accepted only if its first element
 * equals the upper-cased resource name. The table is then searched by type name with the public
 * key token removed.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.Net;
using System.IO;
using System.Security.Permissions;

namespace Janus.Windows.ButtonBar
{
	/// <summary>
	/// Overrides GetSavedLicenseKey; the private members below are the helpers it calls.
	/// </summary>
	internal class JNSB : LicenseContext
	{
        /// <summary>
        /// Gets a key for the specified type.
        /// </summary>
        /// <param name="type">The <see cref="Type" /> of the licensed object.</param>
        /// <param name="resourceAssembly">The <see cref="Assembly" /> of the project to check for the specified license type.</param>
        /// <returns>A key, if one is available; otherwise, null.</returns>
        public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly)
        {
            // Set only when no assembly is passed and a license file is configured; otherwise the
            // assembly search in the else branch runs, starting from the entry assembly.
            Uri locationUri = null;
            if (resourceAssembly == null)
            {
                string licenseFile = AppDomain.CurrentDomain.SetupInformation.LicenseFile;
                // Unrestricted file access is asserted only to read ApplicationBase, and
                // RevertAssert in the finally ends it even if the read throws.
                FileIOPermission permission = new FileIOPermission(PermissionState.Unrestricted);
                permission.Assert();
                string applicationBase;
                try
                {
                    applicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                }
                finally
                {
                    FileIOPermission.RevertAssert();
                }
                if (licenseFile != null && applicationBase != null)
                {
                    // A relative license file name is resolved against the application base; under
                    // the Uri rules an absolute path replaces the base.
                    locationUri = new Uri(new Uri(applicationBase), licenseFile);
                }
            }
            if (locationUri != null)
            {
                // ReadLicenseFile returns null on any failure, and then null is returned with no
                // fallback to the assembly search.
                Stream stream = ReadLicenseFile(locationUri);
                if (stream != null)
                {
                    String[] segments = locationUri.Segments;
                    String licenseFileName = segments[segments.Length - 1];
                    // Drops the last extension, so "App.exe.licenses" becomes "App.exe", the name
                    // ReadKeys expects inside the data.
                    String projectName = licenseFileName.Substring(0, licenseFileName.LastIndexOf("."));
                    return GetSavedLicenseKey(type, projectName, stream);
                }
                return null;
            }
            else
            {
                resourceAssembly = Assembly.GetEntryAssembly();
                string licenseKey = null;
                if (resourceAssembly != null)
                {
                    licenseKey = GetSavedLicenseKeyFromAssembly(type, resourceAssembly);
                }
                if (licenseKey != null && licenseKey.Length > 0)
                {
                    return licenseKey;
                }
                // Every loaded assembly is tried in load order and the first non-empty key wins;
                // dynamic assemblies are skipped because they have no file to name the resource
                // after.
                Assembly[] assemblies = System.AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly assembly in assemblies)
                {
                    if (!(assembly is System.Reflection.Emit.AssemblyBuilder))
                    {
                        licenseKey = GetSavedLicenseKeyFromAssembly(type, assembly);
                        if (licenseKey != null && licenseKey.Length > 0)
                        {
                            return licenseKey;
                        }
                    }
                }
                return null;
            }
        }

        private string GetSavedLicenseKeyFromAssembly(System.Type type, System.Reflection.Assembly resourceAssembly)
        {
            // The internal builder type is matched by name as well as by type, so both kinds of
            // dynamic assembly return null before EscapedCodeBase is read.
            if ((resourceAssembly is System.Reflection.Emit.AssemblyBuilder)
                || String.Compare(resourceAssembly.GetType().FullName, "System.Reflection.Emit.InternalAssemblyBuilder"
                , StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return null;
            }
            FileIOPermission permission = new FileIOPermission(PermissionState.Unrestricted);
            permission.Assert();
            try
            {
                // The resource name comes from the assembly's file name, e.g. "MyApp.exe" leads to
                // "MyApp.exe.licenses".
                String filePath = new Uri(resourceAssembly.EscapedCodeBase).LocalPath;
                FileInfo cbFile = new FileInfo(filePath);

                String resourceName = cbFile.Name;
                Stream stream = resourceAssembly.GetManifestResourceStream(resourceName + ".licenses");
                if (stream == null)
                {
                    // The exact-case lookup failed, so the manifest names are searched again
                    // ignoring case.
                    stream = ReadManifestResource(resourceAssembly, resourceName + ".licenses");
                }
                return GetSavedLicenseKey(type, resourceName, stream);
            }
            catch
            {
                // Any failure, including a type rejected by the binder, gives null, so the caller
                // moves on to the next assembly.
                return null;
            }
            finally
            {
                FileIOPermission.RevertAssert();
            }
        }

        private string GetSavedLicenseKey(System.Type type, string resourceName, Stream stream)
        {
            System.Collections.Hashtable licenseTable = null;
            if (stream != null)
            {
                // Upper-cased with the invariant culture because ReadKeys compares it with plain
                // string equality against the stored name.
                licenseTable = ReadKeys(stream, resourceName.ToUpper(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (licenseTable != null)
            {
                string typeFullName = this.GetTypeName(type.AssemblyQualifiedName);
                // Fallback lookup key: if no table key matches by stripped name, the full
                // assembly-qualified name is tried, and a missing entry gives null from the
                // Hashtable.
                string licenseKey = type.AssemblyQualifiedName;
                foreach (object o in licenseTable.Keys)
                {
                    string s = o as System.String;
                    if (s != null)
                    {
                        s = this.GetTypeName(s);
                        // Both names have the public key token removed and are compared
                        // case-sensitively, so table keys that differ from the type only in that
                        // token still match.
                        if (String.Compare(typeFullName, s, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        {
                            licenseKey = (o as System.String);
                            break;
                        }
                    }
                }
                return (string)licenseTable[licenseKey];
            }
            return null;
        }

        /// <summary>
        /// Reads an embedded resource from the specified assembly.
        /// </summary>
        /// <param name="resourceAssembly">The Assembly containing the resource.</param>
        /// <param name="resourceName">Name of the resource file.</param>
        /// <returns>The Steam object for the resource or null.</returns>
        private Stream ReadManifestResource(Assembly resourceAssembly, String resourceName)
        {
            // Finds the real name of the resource ignoring case; if none matches, the name passed
            // in is used unchanged.
            CompareInfo caseInsensitiveComparer = CultureInfo.InvariantCulture.CompareInfo;
            foreach (string s in resourceAssembly.GetManifestResourceNames())
            {
                if (caseInsensitiveComparer.Compare(s, resourceName, CompareOptions.IgnoreCase) == 0)
                {
                    resourceName = s;
                    break;
                }
            }
            return resourceAssembly.GetManifestResourceStream(resourceName);
        }

        /// <summary>
        /// Read the licenses from the stream.
        /// </summary>
        /// <param name="stream">The stream to read the licenses from.</param>
        /// <param name="resName">The name to use for verification.</param>
        /// <returns>A licenses table or null.</returns>
        private Hashtable ReadKeys(Stream stream, string resName)
        {
            IFormatter formatter = new BinaryFormatter();
            // The binder must be set before Deserialize, so any type outside its list stops
            // deserialization with an exception.
            formatter.Binder = new LicenseKeysBinder();
            SecurityPermission serPermission = new SecurityPermission(SecurityPermissionFlag.SerializationFormatter);
            // The serialization permission is asserted only for the Deserialize call and reverted
            // in the finally.
            serPermission.Assert();
            object data;
            try
            {
                data = formatter.Deserialize(stream);
            }
            finally
            {
                SecurityPermission.RevertAssert();
            }
            if (data is object[])
            {
                object[] args = (object[])data;
                // The data must be an object array whose first element is the expected resource
                // name; the second element is taken as the key table.
                if (args[0] is string && (string)args[0] == resName)
                {
                    return (Hashtable)args[1];
                }
            }
            return null;
        }

        /// <summary>
        /// Restricts the types read from license data to those a license table is made of.
        /// </summary>
        private sealed class LicenseKeysBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Allows only mscorlib types without generic markers: object arrays, strings,
                // Hashtable, and types whose names end in Comparer or HashCodeProvider.
                bool allowed = assemblyName != null && typeName != null
                    && assemblyName.StartsWith("mscorlib", StringComparison.OrdinalIgnoreCase)
                    && typeName.IndexOf('`') < 0
                    && (typeName == "System.Object[]"
                        || typeName == "System.String"
                        || typeName == "System.Collections.Hashtable"
                        || typeName.EndsWith("Comparer", StringComparison.Ordinal)
                        || typeName.EndsWith("HashCodeProvider", StringComparison.Ordinal));
                if (!allowed)
                {
                    throw new SerializationException("Unexpected type in license data: " + typeName);
                }
                // The type is resolved from the same assembly name that passed the check.
                return Type.GetType(typeName + ", " + assemblyName);
            }
        }

        private string GetTypeName(string fullName)
        {
            int pos = fullName.IndexOf("PublicKeyToken=");
            if (pos == -1)
            {
                return fullName;
            }
            int end = fullName.IndexOf(',', pos + 1);
            if (end == -1)
            {
                pos -= 2;
                return fullName.Substring(0, pos);
            }
            else
            {
                // When a comma follows, the token, that comma and the space after it are removed,
                // keeping the rest of the name intact.
                end += 2;
                return fullName.Remove(pos, end - pos);
            }
        }

        internal static Stream ReadLicenseFile(Uri locationUri)
        {
            Stream stream = null;
            System.Security.PermissionSet permSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
            // Asserts all permissions around the read; WebClient accepts both file and network
            // URIs.
            permSet.Assert();
            try
            {
                WebClient wc = new WebClient();
                stream = wc.OpenRead(locationUri.ToString());
            }
            catch (Exception)
            {
                // do nothing
            }
            finally
            {
                System.Security.PermissionSet.RevertAssert();
            }
            // Null when opening failed, since the exception above is swallowed.
            return stream;
        }
    }
}
