/*
 * Finds the saved license key for a licensed type at run time. If no resource assembly is given
 * and the AppDomain setup names a license file, that file is opened through WebClient, relative to
 * the application base. Otherwise a "<assembly file name>.licenses" manifest resource is looked
 * for in the entry assembly, then in each loaded non-dynamic assembly. Each stream is read either
 * as a serialized pair of a name and a Hashtable of keys, or as plain text, depending on the
 * resourceString field.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Permissions;
using System.Reflection;

namespace Janus.Web.UI {

  internal class WebLicenseContext : LicenseContext {

    public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly) {

      Uri licenseFileUri = null;
      if (resourceAssembly == null) {

        string licenseFile = AppDomain.CurrentDomain.SetupInformation.LicenseFile;
        string appBase;

        FileIOPermission Fp = new FileIOPermission(PermissionState.Unrestricted);
        // ApplicationBase is read under an asserted unrestricted file permission, which the
        // finally block reverts even if the read throws.
        Fp.Assert();

        try {
          appBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        }
        finally {
          SecurityPermission.RevertAssert();
        }

        if (licenseFile != null && appBase != null) {
          licenseFileUri = new Uri(new Uri(appBase), licenseFile);
        }
      }

      if (licenseFileUri == null) {

        // The search starts from the entry assembly, whatever assembly was passed in. It scans
        // every loaded assembly only when that gives a null or empty key.
        resourceAssembly = Assembly.GetEntryAssembly();
        string key = null;

        if (resourceAssembly != null) {
          key = GetAssemblyLicenseKey(type, resourceAssembly);
        }

        if (key != null && key.Length > 0) {
          return key;
        }

        var assemblies = AppDomain.CurrentDomain.GetAssemblies();

        foreach (Assembly readerAssembly in assemblies) {
          if (!(readerAssembly is System.Reflection.Emit.AssemblyBuilder)) {
            key = GetAssemblyLicenseKey(type, readerAssembly);
            if (key != null && key.Length > 0) {
              return key;
            }
          }
        }
      }
      else {
        Stream resourceStream = LocateLicense(licenseFileUri);
        if (resourceStream != null) {
          string[] segs = licenseFileUri.Segments;
          // The last URI segment, up to its last '~', becomes the resource name that the contents
          // must match.
          string licFileFull = segs[segs.Length - 1];
          int lastSlash = licFileFull.LastIndexOf("~");
          string licFilePart = licFileFull.Substring(0, lastSlash);
          return GetSavedLicenseKey(type, licFilePart, resourceStream);
        }
      }

      return null;
    }

    internal string GetAssemblyLicenseKey(Type type, Assembly resourceAssembly) {

      FileIOPermission FP = new FileIOPermission(PermissionState.Unrestricted);

      FP.Assert();

      try {

        string assemblyPath = new Uri(resourceAssembly.EscapedCodeBase).LocalPath;

        assemblyPath = new FileInfo(assemblyPath).Name;

        Stream resourceStream = resourceAssembly.GetManifestResourceStream(assemblyPath + ".licenses");

        if (resourceStream == null)
          resourceStream = LocateLicense(resourceAssembly, assemblyPath + ".licenses");

        // Any exception here is swallowed and gives null. A null stream also ends in null on both
        // the binary and the text path.
        return GetSavedLicenseKey(type, assemblyPath, resourceStream);
      }
      catch { }
      finally {
        SecurityPermission.RevertAssert();
      }

      return null;
    }

    private string GetSavedLicenseKey(Stream resourceStream, string resourceName, Type type) {

      string key = null;

      try {

        StreamReader reader = new StreamReader(resourceStream);
        string content = reader.ReadToEnd();
        reader.Close();

        // The whole text becomes the key only if it contains the upper-cased resource name and,
        // ignoring case, the type's full name.
        if (content.IndexOf(resourceName.ToUpper(CultureInfo.InvariantCulture)) >= 0 &&
          content.IndexOf(type.FullName, StringComparison.InvariantCultureIgnoreCase) >= 0) {
          key = content;
        }
      }
      catch { }

      return key;
    }

    private string GetSavedLicenseKey(Type type, string resourceName, Stream resourceStream) {

      if (!resourceString) {
        return GetSavedLicenseKey(resourceStream, resourceName, type);
      }

      Hashtable reader = null;

      if (resourceStream != null) {
        try {
          reader = ReadKeyFromBinary(resourceStream, resourceName.ToUpper(CultureInfo.InvariantCulture));
        }
        catch {
          // If the binary read fails, the same stream goes to the text reader instead.
          if (reader == null) {
            return GetSavedLicenseKey(resourceStream, resourceName, type);
          }
        }
      }

      if (reader != null) {
        // Table keys get the same trimming as the requested type, so keys that differ only in the
        // trimmed part still match. Without a match, the full assembly-qualified name is looked
        // up, which gives null if it is absent.
        string partialName = GetAssemblyName(type.AssemblyQualifiedName);
        string fullName = type.AssemblyQualifiedName;

        foreach (object key in reader.Keys) {
          string keyVal = key as string;

          if (keyVal != null) {
            keyVal = GetAssemblyName(keyVal);

            if (String.Compare(partialName, keyVal, false, CultureInfo.InvariantCulture) == 0) {
              fullName = key as string;
              break;
            }
          }
        }

        return (string)reader[fullName];
      }

      return null;
    }

    private Stream LocateLicense(Assembly resourceAssembly, string resourceName) {

      CompareInfo ci = CultureInfo.InvariantCulture.CompareInfo;

      foreach (string name in resourceAssembly.GetManifestResourceNames()) {
        if (ci.Compare(name, resourceName, CompareOptions.IgnoreCase) == 0) {
          resourceName = name;
          break;
        }
      }

      return resourceAssembly.GetManifestResourceStream(resourceName);
    }

    private Hashtable ReadKeyFromBinary(Stream stream, string resourceName) {

      IFormatter formatter = new BinaryFormatter();

      // Deserialize runs with only the serialization-formatter permission permitted and asserted;
      // the finally block reverts both.
      new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).PermitOnly();

      SecurityPermission SP = new SecurityPermission(SecurityPermissionFlag.SerializationFormatter);

      SP.Assert();

      object obj;

      try {
        obj = formatter.Deserialize(stream);
      }
      finally {
        SecurityPermission.RevertAssert();
        SecurityPermission.RevertPermitOnly();
      }

      // If the payload is not an object array, or its first element is not the upper-cased
      // resource name, the result is null.
      if (obj is object[]) {
        object[] fork = (object[])obj;

        if ((fork[0] is string) && ((string)fork[0] == resourceName)) {
          return (Hashtable)fork[1];
        }
      }

      return null;
    }

    private string GetAssemblyName(string fullTypeName) {
      // A name without ", Version" is returned unchanged. Otherwise the span from ", Version"
      // through two characters past the next comma is removed. If no comma follows, the string is
      // cut two characters before ", Version".
      int i = fullTypeName.IndexOf(", Version");

      if (i == -1) {
        return fullTypeName;
      }

      int j = fullTypeName.IndexOf(',', i + 1);

      if (j == -1) {
        i -= 2;
        return fullTypeName.Substring(0, i);
      }
      else {
        j += 2;
        return fullTypeName.Remove(i, j - i);
      }
    }

    internal static Stream LocateLicense(Uri licenseFileUri) {

      Stream stream = null;

      PermissionSet licensePermissions = new PermissionSet(PermissionState.Unrestricted);

      // OpenRead runs under an asserted unrestricted permission set. Any exception leaves the
      // stream null, and the finally block reverts the assert.
      licensePermissions.Assert();

      try {
        WebClient Wc = new WebClient();

        stream = Wc.OpenRead(licenseFileUri.ToString());
      }
      catch (System.Exception) { }
      finally {
        CodeAccessPermission.RevertAssert();
      }

      return stream;
    }

    internal string GetTextLicenseKey(Type type, Assembly resourceAssembly) {

      // The flag is an instance field, so every lookup on this context reads plain text until it
      // is set back to true.
      resourceString = false;
      string key = GetAssemblyLicenseKey(type, resourceAssembly);
      resourceString = true;

      return key;
    }

    private bool resourceString = true;
  }
}
