// Stand-in for the analytics server that LogServerManager posts its events to: a listener on this
// machine (loopback only) that answers each post and keeps its body, where a person or a test can
// read it. The start and the tests open it at NetEngine.Config's log server url.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;

public static class LogCollector
{
    static HttpListener s_Listener;
    static readonly List<string> s_Bodies = new List<string>();

    /// <summary>
    /// Every body received so far, oldest first.
    /// </summary>
    public static string[] Bodies { get { lock (s_Bodies) return s_Bodies.ToArray(); } }

    /// <summary>
    /// Listens at prefix (an http://127.0.0.1:PORT/PATH/ url); a second call keeps the first listener.
    /// </summary>
    public static void Start(string prefix)
    {
        if (s_Listener != null) return;
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        try
        {
            listener.Start();
        }
        catch (HttpListenerException e)
        {
            Debug.LogError("LogCollector " + prefix + ": " + e.Message);
            return;
        }
        s_Listener = listener;
        new Thread(() => Serve(listener)) { IsBackground = true }.Start();
    }

    static void Serve(HttpListener listener)
    {
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string body;
            using (var reader = new StreamReader(context.Request.InputStream)) body = reader.ReadToEnd();
            lock (s_Bodies) s_Bodies.Add(body);
            Debug.Log("LogCollector " + body);
            context.Response.Close();
        }
    }
}
