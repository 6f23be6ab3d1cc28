/*
 * Declares the license provider that reports which control types are licensed, here only the
 * TimeLine control, and runs a suite validation once, when the provider type is first touched.
 */
using System;
using Janus.Licensing;

namespace Janus.Windows.TimeLine
{
	public class TimeLineLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Licensed Control Types
		/// </summary>
		private static Type[] typeList = new System.Type[]
        { 
            typeof( Janus.Windows.TimeLine.TimeLine )
        };
 


		/// <summary>
		/// Get the list of all licensed types.
		/// </summary>
		public override Type[] LicensedTypes
		{
			get { return TimeLineLicenseProvider.typeList; }
		}


        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TimeLineLicenseProvider()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        static TimeLineLicenseProvider()
        {
            // A static constructor runs once per application domain, before the first instance is
            // created or any static member is used, so the validation happens before any licensed
            // type is reported.
            ExtendedLicenseManager.ValidateSuite();
        }


        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override Type[] GetLicensedTypes()
        {
            // A clone is returned, so a caller that changes the array cannot change the shared
            // static list.
            return (Type[])TimeLineLicenseProvider.typeList.Clone();
        }

	}
}	
