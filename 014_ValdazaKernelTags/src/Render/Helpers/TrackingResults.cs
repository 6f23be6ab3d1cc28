/*
 * Pairs an optional result string with a mode that is either NoAction or AddToRenderResult. The
 * mode-only constructor leaves Result null, and neither value changes after construction.
 */
using Ubiquis.Kernel.Core;

namespace Valdaza.Kernel.Tags.Render.Helpers
{
	public class TrackingResult
	{
		private TrackingResultModeEnum _mode;
		private string _result;

		public TrackingResult(string result, TrackingResultModeEnum mode)
		{
			_result = result;
			_mode = mode;
		}

		public TrackingResult(TrackingResultModeEnum mode)
		{
			_mode = mode;
		}

		public TrackingResultModeEnum Mode
		{
			get { return _mode; }
		}

		public string Result
		{
			get { return _result; }
		}
	}

	public sealed class TrackingResultModeEnum : UbiEnum
	{
		private TrackingResultModeEnum(int i, string sqlValue) : base(i, sqlValue)
		{}

		/// <summary>
		/// Each value passes an integer and a matching name to UbiEnum.
		/// </summary>
		public static readonly TrackingResultModeEnum NoAction = new TrackingResultModeEnum(1, "NoAction");
		public static readonly TrackingResultModeEnum AddToRenderResult = new TrackingResultModeEnum(2, "AddToRenderResult");

		public static readonly Domain DefaultDomain = new Domain(typeof (TrackingResultModeEnum),
		                                                         true, UbiString.DefaultDomain);
	}
}
