/*
 * Starts the sample server if needed, then opens its home page.
 */
namespace Janus.RunWebControls
{
	class Program
	{
		static void Main(string[] args)
		{			
			MyWebServer ws = new MyWebServer();
			ws.RunMyWebServer();

			MyWebUrl vp = new MyWebUrl();
			vp.RunMyUrl();
		}
	}
}
