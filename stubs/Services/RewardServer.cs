// Stand-in for the game's check-process reward server (POST /GameData/GameReward.aspx, form fields idx and
// gameid; the answer is the number of peanuts waiting for that idx, as plain text, "0" when none). It listens on
// 127.0.0.1 at a free port; Start maps the host name that the game names to it (Engine.HostMap). A reward is
// handed out once.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;
using UnityEngine;

public class RewardServer : IDisposable
{
    public const string Host = "rewards.example";

    private readonly HttpListener m_listener = new HttpListener();
    private readonly ConcurrentDictionary<string, int> m_rewards = new ConcurrentDictionary<string, int>();

    public static RewardServer Start()
    {
        var server = new RewardServer();
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string address = "127.0.0.1:" + port;
        server.m_listener.Prefixes.Add("http://" + address + "/");
        server.m_listener.Start();
        server.m_listener.BeginGetContext(server.OnRequest, null);
        Engine.HostMap[Host] = address;
        return server;
    }

    /// <summary>Peanuts waiting for the user idx (added to what is already waiting).</summary>
    public void AddReward(string idx, int peanuts)
    {
        m_rewards.AddOrUpdate(idx, peanuts, (k, v) => v + peanuts);
    }

    private void OnRequest(IAsyncResult ar)
    {
        HttpListenerContext context;
        try { context = m_listener.EndGetContext(ar); }
        catch (Exception) { return; }
        m_listener.BeginGetContext(OnRequest, null);

        string answer = "0";
        int status = 404;
        if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/GameData/GameReward.aspx")
        {
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string idx = HttpUtility.ParseQueryString(body)["idx"] ?? string.Empty;
            int peanuts;
            if (m_rewards.TryRemove(idx, out peanuts)) answer = peanuts.ToString();
            status = 200;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = status;
        context.Response.ContentType = "text/plain";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    public void Dispose()
    {
        Engine.HostMap.Remove(Host);
        m_listener.Close();
    }
}
