using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
	private static BlockingCollection<string> bodies = new BlockingCollection<string>();

	// The statistics server's part: reads each proxied POST's body and answers 200.
	private static void Serve(TcpListener listener)
	{
		while(true)
		{
			using(TcpClient client = listener.AcceptTcpClient())
			{
				NetworkStream stream = client.GetStream();
				StringBuilder head = new StringBuilder();
				while(!head.ToString().EndsWith("\r\n\r\n")) { head.Append((char)stream.ReadByte()); }
				int length = 0;
				foreach(string line in head.ToString().Split("\r\n"))
				{
					if(line.ToLower().StartsWith("content-length:")) { length = int.Parse(line.Substring(15).Trim()); }
				}
				byte[] body = new byte[length];
				for(int read = 0; read < length; ) { read += stream.Read(body, read, length - read); }
				bodies.Add(WebUtility.UrlDecode(Encoding.UTF8.GetString(body)));
				byte[] ok = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
				stream.Write(ok, 0, ok.Length);
			}
		}
	}

	private static JsonElement Next()
	{
		string body;
		Assert.True(bodies.TryTake(out body, 5000), "nothing arrived");
		Assert.StartsWith("data=", body);
		JsonElement json = JsonDocument.Parse(body.Substring(5)).RootElement;
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, json.GetProperty("Event_option_1").GetString());
		Assert.Equal(SystemInfo.deviceName.Replace(" ", "_"), json.GetProperty("Event_option_2").GetString());
		Assert.Equal("iOS", json.GetProperty("Platform_ID").GetString());
		return json;
	}

	[Fact]
	public void EventsReachTheStatsServerThroughTheProxySetting()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		new Thread(delegate() { Serve(listener); }) { IsBackground = true }.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		using(Scene s = new Scene())
		{
			GameAnalytics.FirstStart();
			JsonElement json = Next();
			Assert.Equal("DAY_OF_MADNESS", json.GetProperty("Game_ID").GetString());
			Assert.Equal("first_start_after_install", json.GetProperty("Event_name").GetString());
			Assert.Equal("menu", json.GetProperty("Event_option_7").GetString());

			GameAnalytics.HeartBeat();
			json = Next();
			Assert.Equal("heart_beat", json.GetProperty("Event_name").GetString());
			Assert.Equal("gameplay", json.GetProperty("Event_option_7").GetString());
			UnityEngine.Object.Destroy(s.gameplay.gameObject);
			GameAnalytics.HeartBeat();
			Assert.Equal("menu", Next().GetProperty("Event_option_7").GetString());

			GameAnalytics.SendNagAnalytics(NagAnalyticsEvent.Open, "spring", -5);
			json = Next();
			Assert.Equal("MOBILE_MARKETING", json.GetProperty("Game_ID").GetString());
			Assert.Equal("Notification", json.GetProperty("Event_option_6").GetString());
			Assert.Equal("notification_open_app", json.GetProperty("Event_option_7").GetString());
			Assert.Equal("spring", json.GetProperty("Event_option_5").GetString());
			Assert.Equal("-5", json.GetProperty("value").GetString());
			GameAnalytics.SendNagAnalytics(NagAnalyticsEvent.Close, "spring", 1);
			json = Next();
			Assert.Equal("NagScreen", json.GetProperty("Event_option_6").GetString());
			Assert.Equal("", json.GetProperty("Event_option_7").GetString());
		}
	}
}
