/*
 * Looks up a saved license key for a type inside a LicenseContext. When no resource assembly is
 * given and the app domain names a license file, it resolves that file against the application
 * base, downloads it with WebClient and reads the key from it. Otherwise it searches the entry
 * assembly, then every loaded assembly, and returns the first nonempty key. A license resource
 * must deserialize with BinaryFormatter to an object array whose first element equals the
 * upper-cased file name and whose second is a Hashtable from type names to keys. Each permission
 * assert is reverted in a finally block.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Permissions;

namespace Janus.Windows.GridEX
{
internal class JNSCG : LicenseContext
{
	public override void SetSavedLicenseKey(Type type, string key)
	{
		base.SetSavedLicenseKey(type, key);
	}

	public override string GetSavedLicenseKey(Type type, System.Reflection.Assembly resourceAssembly)
	{
		Uri licenseUri = null;
		if (resourceAssembly == null)
		{
			string licenseFile = AppDomain.CurrentDomain.SetupInformation.LicenseFile;
			FileIOPermission fileIOPermission = new FileIOPermission(PermissionState.Unrestricted);
			fileIOPermission.Assert();
			string applicationBase;
			try
			{
				applicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
			// Both values are needed; a relative license file name resolves against the
			// application base URI.
			if (licenseFile != null && applicationBase != null)
			{
				licenseUri = new Uri(new Uri(applicationBase), licenseFile);
			}
		}
		if (licenseUri == null)
		{
			resourceAssembly = System.Reflection.Assembly.GetEntryAssembly();
			string key = null;
			if (resourceAssembly != null)
			{
				key = this.GetLicenseKeyFromAssembly(type, resourceAssembly);
			}
			// An empty key is treated like null, so the search moves on.
			if (key != null && key.Length > 0)
			{
				return key;
			}
			// The loop also revisits the entry assembly; the first nonempty key in GetAssemblies
			// order wins.
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				key = this.GetLicenseKeyFromAssembly(type, assembly);
				if (key != null && key.Length > 0)
				{
					return key;
				}
			}
		}
		else
		{
			Stream stream = JNSCG.a(licenseUri);
			if (stream != null)
			{
				// The last path segment is cut at the last occurrence of the marker string. If the
				// marker is absent, LastIndexOf returns -1 and Substring throws
				// ArgumentOutOfRangeException.
				string[] segments = licenseUri.Segments;
				string lastSegment = segments[segments.Length - 1];
				string fileName = lastSegment.Substring(0, lastSegment.LastIndexOf(global::a.cli("ᒗ")));
				return this.GetLicenseKeyFromStream(type, fileName, stream);
			}
		}
		return null;
	}

	private string GetLicenseKeyFromAssembly(Type type, System.Reflection.Assembly assembly)
	{
		string assemblyTypeName = assembly.GetType().FullName;
		if (assembly is AssemblyBuilder)
		{
			return null;
		}
		if (string.Compare(assemblyTypeName, global::a.cli("ᒼᓢᓜᓝᓎᓖᒗᒻᓎᓏᓕᓎᓌᓝᓒᓘᓗᒗᒮᓖᓒᓝᒗᒲᓗᓝᓎᓛᓗᓊᓕᒪᓜᓜᓎᓖᓋᓕᓢᒫᓞᓒᓕᓍᓎᓛ"), StringComparison.InvariantCultureIgnoreCase) == 0)
		{
			return null;
		}
		string fileName;
		try
		{
			// The file name of the code base becomes both the resource prefix and the key the
			// stream must carry; any failure here returns null.
			fileName = new Uri(assembly.EscapedCodeBase).LocalPath;
			fileName = new FileInfo(fileName).Name;
		}
		catch
		{
			return null;
		}
		// Lookup order is exact resource name, then case-insensitive name, then any resource
		// containing the suffix. In the last case the expected key switches to the assembly's
		// simple name plus another suffix.
		Stream stream = assembly.GetManifestResourceStream(fileName + global::a.cli("ᒗᓕᓒᓌᓎᓗᓜᓎᓜ"));
		if (stream == null)
		{
			stream = this.GetResourceStreamIgnoreCase(assembly, fileName + global::a.cli("ᒗᓕᓒᓌᓎᓗᓜᓎᓜ"));
			if (stream == null)
			{
				stream = this.FindLicensesResource(assembly);
				if (stream != null)
				{
					fileName = assembly.GetName().Name + global::a.cli("ᒗᓍᓕᓕ");
				}
			}
		}
		return this.GetLicenseKeyFromStream(type, fileName, stream);
	}

	private Stream FindLicensesResource(System.Reflection.Assembly assembly)
	{
		// Empty means no resource matched; the first match in manifest order is used.
		string resourceName = string.Empty;
		string[] manifestResourceNames = assembly.GetManifestResourceNames();
		for (int i = 0; i < manifestResourceNames.Length; i++)
		{
			string name = manifestResourceNames[i];
			if (name.IndexOf(global::a.cli("ᒗᓕᓒᓌᓎᓗᓜᓎᓜ")) >= 0)
			{
				resourceName = name;
				break;
			}
		}
		if (resourceName.Length > 0)
		{
			return assembly.GetManifestResourceStream(resourceName);
		}
		return null;
	}

	private string GetLicenseKeyFromStream(Type type, string fileName, Stream stream)
	{
		Hashtable hashtable = null;
		if (stream != null)
		{
			// The expected header is the file name upper-cased in the invariant culture.
			hashtable = this.DeserializeLicenses(stream, fileName.ToUpper(CultureInfo.InvariantCulture));
		}
		if (hashtable != null)
		{
			// Names are compared with their version part stripped. On a match the stored key
			// string is used verbatim; otherwise the full name is looked up, and Hashtable returns
			// null for a missing key.
			string value = this.RemoveVersion(type.AssemblyQualifiedName);
			string lookupKey = type.AssemblyQualifiedName;
			foreach (object obj in hashtable.Keys)
			{
				string candidate = obj as string;
				if (candidate != null)
				{
					candidate = this.RemoveVersion(candidate);
					if (string.Compare(value, candidate, false, CultureInfo.InvariantCulture) == 0)
					{
						lookupKey = (obj as string);
						break;
					}
				}
			}
			return (string)hashtable[lookupKey];
		}
		return null;
	}

	private Stream GetResourceStreamIgnoreCase(System.Reflection.Assembly assembly, string resourceName)
	{
		CompareInfo compareInfo = CultureInfo.InvariantCulture.CompareInfo;
		string[] manifestResourceNames = assembly.GetManifestResourceNames();
		for (int i = 0; i < manifestResourceNames.Length; i++)
		{
			string name = manifestResourceNames[i];
			if (compareInfo.Compare(name, resourceName, CompareOptions.IgnoreCase) == 0)
			{
				resourceName = name;
				break;
			}
		}
		// With no case-insensitive match the original name is kept, so GetManifestResourceStream
		// returns null.
		return assembly.GetManifestResourceStream(resourceName);
	}

	private Hashtable DeserializeLicenses(Stream stream, string cryptoKey)
	{
		IFormatter formatter = new BinaryFormatter();
		// The PermitOnly and the Assert are both undone in the finally block.
		new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).PermitOnly();
		new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).Assert();
		object obj;
		try
		{
			obj = formatter.Deserialize(stream);
		}
		catch
		{
			return null;
		}
		finally
		{
			CodeAccessPermission.RevertAssert();
			CodeAccessPermission.RevertPermitOnly();
		}
		// Anything other than an object array with a matching first string yields null.
		if (obj is object[])
		{
			object[] array = (object[])obj;
			if (array[0] is string && (string)array[0] == cryptoKey)
			{
				return (Hashtable)array[1];
			}
		}
		return null;
	}

	private string RemoveVersion(string typeName)
	{
		int start = typeName.IndexOf(global::a.cli("ᒿᓎᓛᓜᓒᓘᓗᒦ"));
		if (start == -1)
		{
			return typeName;
		}
		// With a marker at index 10 and the next comma at 25, end becomes 27 and characters 10 to
		// 26 are removed, taking the comma and one character after it. With no later comma, the
		// two characters before the marker and everything after it are cut.
		int end = typeName.IndexOf(',', start + 1);
		if (end == -1)
		{
			start -= 2;
			return typeName.Substring(0, start);
		}
		end += 2;
		return typeName.Remove(start, end - start);
	}

	internal static Stream a(Uri uri)
	{
		Stream result = null;
		PermissionSet permissionSet = new PermissionSet(PermissionState.Unrestricted);
		permissionSet.Assert();
		try
		{
			// Any exception from WebClient is swallowed, so callers see null for every failure.
			result = new WebClient().OpenRead(uri.ToString());
		}
		catch (Exception)
		{
		}
		finally
		{
			CodeAccessPermission.RevertAssert();
		}
		return result;
	}
}
}
