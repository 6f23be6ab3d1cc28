namespace Janus.Web.Common
{
	/// <summary>
	/// Represents an object that can be validated.
	/// </summary>
	public interface IJanusValidate
	{
		bool Validate(object toValidate);
	}
}
