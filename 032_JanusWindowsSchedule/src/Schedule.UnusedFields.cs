// Three fields of 032 Schedule.cs, as the first commit holds them, whose types (JNSY, JNSL, JNSAE) stand in no part
// and which nothing reads or writes. The project leaves this file out of the build.
namespace Janus.Windows.Schedule
{
	public partial class Schedule
	{
		internal JNSY tracker1;
		private JNSL layoutHelper;
		private JNSAE helper7;
	}
}
