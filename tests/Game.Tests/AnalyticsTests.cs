/*
 * Checks that analytics events leave the game as url-encoded posts with the expected JSON fields.
 * A background HttpListener on a free local port plays the statistics server. Pointing http_proxy
 * at it makes WWW's HttpClient deliver every post there, whatever host the game addresses. Serve
 * queues each decoded body, and NextEvent takes them one per call in arrival order, so each event
 * must be taken before the next one is checked.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class AnalyticsTests
{
	private static BlockingCollection<string> bodies = new BlockingCollection<string>();

	// The statistics server's part: keeps each proxied POST's body and answers 200.
	private static void Serve(HttpListener server)
	{
		while(true)
		{
			HttpListenerContext context = server.GetContext();
			// The body is url-decoded here, so NextEvent sees the "data=" prefix followed by plain
			// JSON.
			bodies.Add(WebUtility.UrlDecode(new StreamReader(context.Request.InputStream).ReadToEnd()));
			context.Response.Close();
		}
	}

	private static JsonElement NextEvent()
	{
		string body;
		// Waits at most 5000 ms, so a lost event fails the test instead of hanging it.
		True(bodies.TryTake(out body, 5000), "nothing arrived");
		StartsWith("data=", body);
		JsonElement json = JsonDocument.Parse(body.Substring(5)).RootElement;
		Equal(SystemInfo.deviceUniqueIdentifier, json.GetProperty("Event_option_1").GetString());
		// Spaces in the device name arrive as underscores: "My Phone" must come back as
		// "My_Phone".
		Equal(SystemInfo.deviceName.Replace(" ", "_"), json.GetProperty("Event_option_2").GetString());
		Equal("iOS", json.GetProperty("Platform_ID").GetString());
		return json;
	}

	[Fact]
	public void EventsReachTheStatsServerThroughTheProxySetting()
	{
		// Binding to port 0 lets the system pick a free port. The listener is stopped at once so
		// the HttpListener can take that port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		HttpListener server = new HttpListener();
		// The wildcard host accepts proxied requests whatever Host header they carry.
		server.Prefixes.Add("http://*:" + port + "/");
		server.Start();
		new Thread(delegate() { Serve(server); }) { IsBackground = true }.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		using(Scene scene = new Scene())
		{
			GameAnalytics.FirstStart();
			JsonElement json = NextEvent();
			Equal("DAY_OF_MADNESS", json.GetProperty("Game_ID").GetString());
			Equal("first_start_after_install", json.GetProperty("Event_name").GetString());
			Equal("menu", json.GetProperty("Event_option_7").GetString());

			GameAnalytics.HeartBeat();
			json = NextEvent();
			Equal("heart_beat", json.GetProperty("Event_name").GetString());
			Equal("gameplay", json.GetProperty("Event_option_7").GetString());
			UnityEngine.Object.Destroy(scene.gameplay.gameObject);
			// With the gameplay object destroyed, the same heartbeat now reports the menu.
			GameAnalytics.HeartBeat();
			Equal("menu", NextEvent().GetProperty("Event_option_7").GetString());

			GameAnalytics.SendNagAnalytics(NagAnalyticsEvent.Open, "spring", -5);
			json = NextEvent();
			Equal("MOBILE_MARKETING", json.GetProperty("Game_ID").GetString());
			Equal("Notification", json.GetProperty("Event_option_6").GetString());
			Equal("notification_open_app", json.GetProperty("Event_option_7").GetString());
			Equal("spring", json.GetProperty("Event_option_5").GetString());
			Equal("-5", json.GetProperty("value").GetString());
			GameAnalytics.SendNagAnalytics(NagAnalyticsEvent.Close, "spring", 1);
			json = NextEvent();
			Equal("NagScreen", json.GetProperty("Event_option_6").GetString());
			Equal("", json.GetProperty("Event_option_7").GetString());
		}
	}
}
