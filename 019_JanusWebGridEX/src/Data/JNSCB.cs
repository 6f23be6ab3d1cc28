using System;
using System.Collections;
using System.Security.Cryptography;

namespace Janus.Web.GridEX.Data
{	   
	#region class JNSCB
	internal class JNSCB : CollectionBase
	{       
        public void Add(JNSBE Range)
        {
            this.List.Add((object)Range);
        }

        public JNSBE this[int index]
        {
            get
            {
                return (JNSBE)this.List[index];
            }
        }
    }
	#endregion	
}
