/*
 * Supplies saved license keys at run time for the .NET licensing framework. When no resource
 * assembly is given and the AppDomain names a license file, that file is opened through OpenRead.
 * Otherwise embedded ".licenses" resources are searched, first in the entry assembly and then in
 * every loaded non-dynamic assembly. Either way the data is a BinaryFormatter-serialised object
 * array: its first element must equal an upper-cased file name, and its second is a Hashtable from
 * type names to keys, matched ignoring the Version part. Null means no key was found.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Permissions;

namespace Janus.Windows.ExplorerBar
{
    internal class RuntimeLicenseContext : LicenseContext
    {
		public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly)
        {
            Uri licenseUri = null;
            // The resourceAssembly argument only decides whether the configured license file is
            // tried; the search below starts from the entry assembly regardless.
            if (resourceAssembly == null)
            {
                string licenseFile = AppDomain.CurrentDomain.SetupInformation.LicenseFile;
                // Unrestricted file IO is asserted only while reading ApplicationBase, and
                // reverted in finally even if the read throws.
                FileIOPermission iop = new FileIOPermission(PermissionState.Unrestricted);
                iop.Assert();
                string applicationBase;
                
                try
                {
            		applicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            	}
				finally
                {
				    CodeAccessPermission.RevertAssert();
                }
                
                // A relative license file name is resolved against the application base; an
                // absolute one replaces the base.
                if (licenseFile != null && applicationBase != null)
                {
                    Uri baseUri = new Uri(applicationBase);
                    licenseUri = new Uri(baseUri, licenseFile);
                }
            }

            if (licenseUri == null)
            {
                resourceAssembly = Assembly.GetEntryAssembly();

                string key = null;

                if (resourceAssembly != null)
                {
                    key = GetKeyFromAssembly(type, resourceAssembly);
                }

                // An empty string counts as no key, so the search moves on.
                if (key != null && key.Length > 0)
                {
                    return key;
                }

                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                        
                foreach (Assembly assembly in assemblies)
                {
                	// Dynamic assemblies are skipped, since GetKeyFromAssembly needs a code base
                	// and they lack one.
                	if (! (assembly is System.Reflection.Emit.AssemblyBuilder))
                	{
		            	key = GetKeyFromAssembly(type, assembly);
		            	if (key != null && key.Length > 0)
		            	{
		            	    return key;
		            	}
            		}
                }
                
                return null;
            }
            else
            {
                Stream stream = RuntimeLicenseContext.OpenRead(licenseUri);
                if (stream != null)
                {
                    string[] segments = licenseUri.Segments;
                    // The lookup name is the last URI segment minus its final extension, so
                    // "app.lic" becomes "app". A name with no dot makes Substring throw
                    // ArgumentOutOfRangeException.
                    string fileName = segments[segments.Length - 1];
                    string name = fileName.Substring(0, fileName.LastIndexOf("."));
                    return GetKeyFromStream(type, name, stream);
                }
                return null;
            }
        }

        private string GetKeyFromAssembly(Type type, Assembly assembly)
        {
            // The resource is named after the assembly's file name with its extension, so
            // "App.exe" looks for "App.exe.licenses", first by exact name and then
            // case-insensitively.
            Uri codeBase = new Uri(assembly.EscapedCodeBase, true);
            string name = codeBase.LocalPath;
            FileInfo fileInfo = new FileInfo(name);
            name = fileInfo.Name;
            Stream stream = assembly.GetManifestResourceStream(name + ".licenses");
            if (stream == null)
            {
                stream = this.FindResourceStream(assembly, name + ".licenses");
            }
            return GetKeyFromStream(type, name, stream);
        }

        private string GetKeyFromStream(Type type, string name, Stream stream)
        {
            Hashtable licenses = null;

            // The upper-cased name must match the first element stored in the license data, or
            // ReadLicenses returns null.
            if (stream != null)
                licenses = ReadLicenses(stream, name.ToUpper(CultureInfo.InvariantCulture));

            if (licenses != null)
            {
                string typeName = StripVersion(type.AssemblyQualifiedName);
                string keyName = type.AssemblyQualifiedName;
                // Picks the first stored entry whose name equals the type's name ignoring Version.
                // If none matches, the full assembly-qualified name is tried as is, and a missing
                // key gives null from the Hashtable.
                foreach (object key in licenses.Keys)
    			{
    				string entryName = key as string;

    				if (entryName != null)
    				{
    					entryName = StripVersion(entryName);
    					if (string.Compare(typeName, entryName, false, CultureInfo.InvariantCulture) == 0)
    					{
    						keyName = (string)key;
    						break;
    					}
    				}
    			}
    			
    			return ((string)licenses[keyName]);
			}
			return null;
		}

		private Stream FindResourceStream(Assembly assembly, string resourceName)
		{
			CompareInfo c = CultureInfo.InvariantCulture.CompareInfo;

			string[] names = assembly.GetManifestResourceNames();

			foreach (string name in names)
			{
				// If no name matches, resourceName stays as passed and GetManifestResourceStream
				// finds nothing.
				if (c.Compare(name, resourceName, CompareOptions.IgnoreCase) == 0)
				{
					resourceName = name;
					break;
				}
			}
			
			return assembly.GetManifestResourceStream(resourceName);
		}

		private Hashtable ReadLicenses(Stream stream, string cryptoKey)
		{
			IFormatter formatter = new BinaryFormatter();
			// PermitOnly narrows the permissions, then Assert is applied; both are undone in
			// finally in reverse order.
			new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).PermitOnly();
			new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).Assert();
			object content;
			try
			{
				content = formatter.Deserialize(stream);
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
				CodeAccessPermission.RevertPermitOnly();
			}

			// Anything other than an object array, or a first element that differs, yields null.
			// An empty array or a second element that is not a Hashtable throws instead.
			if (content is object[])
			{
				object[] values = ((object[])content);

				if (values[0] is string && (string)values[0] == cryptoKey)
				{
					return (Hashtable)values[1];
				}
			}

			return null;
		}

		/// <summary>
		/// Removes the "Version=..." part and its separator: "T, Asm, Version=X, Culture=neutral"
		/// becomes "T, Asm, Culture=neutral", and a trailing "T, Asm, Version=X" becomes "T, Asm".
		/// Names without a version are returned unchanged.
		/// </summary>
		private string StripVersion(string typeName)
		{
			int start = typeName.IndexOf("Version=");


			if (start == -1)
			{
				return typeName;
			}

			int end = typeName.IndexOf(',', start + 1);

			if (end == -1)
			{
				start -= 2;
				return typeName.Substring(0, start);
			}
			end += 2;
			return typeName.Remove(start, end - start);
		}

		/// <summary>
		/// Asserts full trust around WebClient.OpenRead, which accepts file URIs as well as web
		/// URIs. Any failure is swallowed and gives null, and the caller owns the returned stream.
		/// </summary>
		internal static Stream OpenRead(Uri uri)
		{
			Stream stream = null;
			PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
			
			permissions.Assert();
			
			try
			{
				try
				{
					stream = new WebClient().OpenRead(uri.ToString());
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
	}
}
