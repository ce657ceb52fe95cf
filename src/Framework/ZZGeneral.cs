/*
 * Static helpers over the current ASP.NET request and the file system, plus trace output; every
 * request helper reads HttpContext.Current, so it needs a current request.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Web;

namespace Ixlelin.Framework.Util
{
	public static class ZZGeneral
	{
		public static string XUID()
		{
			// Gives 32 hex digits without dashes.
			return Guid.NewGuid().ToString("N");
		}

		public static string XRequest(string name, string value = "")
		{
			// The query string wins over the form; a name found in neither gives the supplied
			// default, which is "" unless one is passed.
			return HttpContext.Current.Request.QueryString[name] ?? HttpContext.Current.Request.Form[name] ?? value;
		}

		public static string IPAddress()
		{
			return HttpContext.Current.Request.UserHostAddress;
		}

		public static string DbName()
		{
			string value = XRequest("d");
			// A d parameter picks the database; otherwise the DbName app setting is used.
			return value != "" ? value : ConfigurationManager.AppSettings["DbName"];
		}

		public static bool IsMobile()
		{
			return (HttpContext.Current.Request.UserAgent ?? "").Contains("Mobi");
		}

		public static StringBuilder ReadStream(string path)
		{
			return new StringBuilder(File.ReadAllText(path));
		}

		public static string XUrlEncode(string text)
		{
			return HttpUtility.UrlEncode(text);
		}
	}

	public static class ZZTrace
	{
		public static void Debug(string module, object message, params object[] args)
		{
			Trace.WriteLine(module + ": " + message + " " + string.Join(" ", args));
		}

		public static void Error(string module, object message, params object[] args)
		{
			Console.Error.WriteLine(module + ": " + message + " " + string.Join(" ", args));
		}
	}
}
