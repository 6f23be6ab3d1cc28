using System;

namespace Janus.Windows.GridEX.Internal
{
	internal class CaseInsensitiveKey
	{
		private object key;

		internal CaseInsensitiveKey(object value)
		{
			if (value is string)
				this.key = ((string)value).ToUpperInvariant();
			else
				this.key = value;
		}

		public object a()
		{
			return this.key;
		}

		public override bool Equals(object obj)
		{
			CaseInsensitiveKey that = (CaseInsensitiveKey)obj;
			if (this.key is string && that.key is string)
				return string.Compare((string)this.key, (string)that.key, true) == 0;
			if (this.key != null)
				return this.key.Equals(that.key);
			if (that.key == null)
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			if (this.key == null || this.key is global::System.DBNull)
				return 0;
			return this.key.GetHashCode();
		}
	}
}
