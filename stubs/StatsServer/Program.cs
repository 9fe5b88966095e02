// Stand-in of the statistics server that GameAnalytics posts to: it prints each POST's body and answers 200.
using System;
using System.IO;
using System.Net;

public class Program
{
	public static void Main(string[] args)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://*:54565/");
		listener.Start();
		Console.WriteLine("StatsServer: listening on port 54565");
		while(true)
		{
			HttpListenerContext context = listener.GetContext();
			using(StreamReader reader = new StreamReader(context.Request.InputStream))
			{
				Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url + " " + WebUtility.UrlDecode(reader.ReadToEnd()));
			}
			context.Response.StatusCode = 200;
			context.Response.Close();
		}
	}
}
