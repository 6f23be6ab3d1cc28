/*
 * A License subclass that holds an owner, a type and trial and design-time flags; only a trial
 * instance creates a JNSAV from the design-time flag, exposed as LicData.
 */
using System;
using System.ComponentModel;

namespace Janus.Web.GridEX
{
	internal class JNSAU : License
	{
		private bool			bDesignTime;
		private bool			bTrial;
		private JNSBR			oOwner;
		private Type			oType;
		private JNSAV			sLicenseData;
		public bool				bValidated;
		public string			oTimebomb = string.Empty;

		public JNSAU(JNSBR owner, Type type, bool trial, bool designTime)
		{
			oOwner = owner;
			oType = type;
			bTrial = trial;
			bDesignTime = designTime;

			if(bTrial)
				sLicenseData = new JNSAV(designTime);
		}
		public JNSAV LicData
		{
			get { return sLicenseData; }
		}

		public bool Trial
		{
			get { return bTrial; }
		}

		public override string LicenseKey
		{
			get
			{
				// A trial instance returns an empty key; otherwise the four parts are joined in
				// the order first, third, second, fourth.
				if(bTrial)
					return "";
				else
				{
					string sKey1 = "<LICENSE_KEY_PART_1>";
					string sKey2 = "<LICENSE_KEY_PART_2>";
					string sKey3 = "<LICENSE_KEY_PART_3>";
					string sKey4 = "<LICENSE_KEY_PART_4>";

					return sKey1 + sKey3 + sKey2 + sKey4;
				}
			}
		}

		/// <summary>
		/// Holds no resources, so disposing does nothing.
		/// </summary>
		public override void Dispose()
		{
		}
	}
}
