// The style attributes that a format style keeps in its
// view state, read as a Hashtable.
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Janus.Web.Common
{
	[Serializable]
	public class JanusDictionary : Hashtable
	{
		public JanusDictionary()
		{
		}

		protected JanusDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
