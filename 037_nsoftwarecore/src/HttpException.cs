/*
 * Turns web-request error codes into fixed messages, filling ErrorMessage on the first call and
 * returning the stored text after that. Codes without their own text go to the base class.
 */
namespace nsoftware.core
{
  using nsoftware.core.j2cs;

  internal class HttpException : ComponentException
  {
    internal HttpException(int code, JString message) : base(code, message)
    {
    }

    /// <summary>
    /// A null message leaves the text to be derived from the code.
    /// </summary>
    internal HttpException(int code) : base(code, (JString)null)
    {
    }

    public override JString GetErrorMessage()
    {
      // A message passed to the constructor is never replaced.
      if (ErrorMessage == null)
      {
        switch (ErrorCode)
        {
          case 151:
            ErrorMessage = JString.FromString("HTTP protocol error.");
            break;
          case 152:
            ErrorMessage = JString.FromString("No server specified in URL.");
            break;
          case 153:
            ErrorMessage = JString.FromString("Specified URLScheme is invalid.");
            break;
          case 143:
            ErrorMessage = JString.FromString("Busy performing other action.");
            break;
          case 155:
            ErrorMessage = JString.FromString("Range operation is not supported by server. Set range to empty to retrieve the entire page.");
            break;
          case 156:
            ErrorMessage = JString.FromString("Invalid cookie index.");
            break;
          // The base call's return value is ignored, so the method returns whatever ErrorMessage
          // holds after it.
          case 154: default:
            base.GetErrorMessage();
            break;
        }
      }
      return ErrorMessage;
    }
  }
}
