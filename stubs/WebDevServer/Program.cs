// Stand-in for the development web server (WebDev.WebServer.exe) that Janus.RunWebControls starts: it takes the same
// arguments (/path:"<folder>" /port:<n> /vpath:/<name>) and serves the folder at http://localhost:<port>/<name>/
// by handing on to Debian's fastcgi-mono-server4 behind nginx, until it is stopped; those two end with it.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace WebDevServer
{
	class Program
	{
		static int Main(string[] args)
		{
			string path = null, port = null, vpath = "/";
			foreach (string arg in args)
			{
				if (arg.StartsWith("/path:")) path = arg.Substring(6).Trim('"');
				else if (arg.StartsWith("/port:")) port = arg.Substring(6);
				else if (arg.StartsWith("/vpath:")) vpath = arg.Substring(7);
			}
			if (string.IsNullOrEmpty(path) || !Directory.Exists(path) || port == null)
			{
				Console.Error.WriteLine("usage: WebDev.WebServer /path:\"<folder>\" /port:<n> /vpath:/<name>");
				return 1;
			}
			path = Path.GetFullPath(path).TrimEnd('/');
			vpath = "/" + vpath.Trim('/');

			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int fastCgiPort = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();

			string work = Path.Combine(Path.GetTempPath(), "webdev-" + port);
			Directory.CreateDirectory(work);
			string conf = Path.Combine(work, "nginx.conf");
			File.WriteAllText(conf,
				"worker_processes 1;\ndaemon off;\npid " + work + "/nginx.pid;\nerror_log " + work + "/error.log;\n" +
				"events { worker_connections 64; }\n" +
				"http {\n access_log off;\n" +
				" client_body_temp_path " + work + "/body;\n fastcgi_temp_path " + work + "/fastcgi;\n" +
				" proxy_temp_path " + work + "/proxy;\n uwsgi_temp_path " + work + "/uwsgi;\n scgi_temp_path " + work + "/scgi;\n" +
				" server {\n  listen 127.0.0.1:" + port + ";\n  root " + path + ";\n" +
				"  location " + vpath + "/ {\n   include /etc/nginx/fastcgi_params;\n" +
				"   fastcgi_param SCRIPT_FILENAME $document_root$fastcgi_script_name;\n   fastcgi_param PATH_INFO \"\";\n" +
				"   fastcgi_pass 127.0.0.1:" + fastCgiPort + ";\n  }\n }\n}\n");

			Process fastCgi = Start("fastcgi-mono-server4",
				"/applications=" + vpath + ":" + path + " /socket=tcp:127.0.0.1:" + fastCgiPort + " /printlog=False");
			WaitForPort(fastCgiPort, fastCgi);
			Process nginx = Start("nginx", "-c " + conf + " -p " + work);
			Console.WriteLine("Serving " + path + " at http://localhost:" + port + vpath + "/");

			AppDomain.CurrentDomain.ProcessExit += delegate { Stop(nginx); Stop(fastCgi); };
			while (!nginx.HasExited && !fastCgi.HasExited)
			{
				Thread.Sleep(500);
			}
			Stop(nginx);
			Stop(fastCgi);
			return 0;
		}

		// Each is started under setpriv --pdeathsig TERM, so the kernel ends it when this server ends, however it is
		// stopped (a killed process runs no exit handler).
		static Process Start(string file, string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo("setpriv", "--pdeathsig TERM -- " + file + " " + arguments);
			info.UseShellExecute = false;
			return Process.Start(info);
		}

		// nginx listens only once the application server takes connections, so the first request is served.
		static void WaitForPort(int port, Process process)
		{
			for (int i = 0; i < 120 && !process.HasExited; i++)
			{
				try
				{
					using (TcpClient client = new TcpClient("127.0.0.1", port))
					{
						return;
					}
				}
				catch (SocketException)
				{
					Thread.Sleep(250);
				}
			}
		}

		static void Stop(Process process)
		{
			try
			{
				if (!process.HasExited)
				{
					process.Kill();
				}
			}
			catch (InvalidOperationException)
			{
			}
		}
	}
}
