// Stand-in for the game's code-redemption server, which RedeemCodePanel posts its form to (fields
// rw_app_id, code, device_id). A small HttpListener on 127.0.0.1 that checks the posted code against
// its list: 200 with {"unlock_code": ...} the first time a listed code is redeemed, 403 when it has
// been redeemed already, 400 for a code not on the list or a form without its fields. Own code
// written from the panel's calls; the WWW stand-in reaches it through UNITY_WWW_HOSTS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class CodeServer : IDisposable
{
    readonly HttpListener m_listener = new HttpListener();
    readonly Dictionary<string, string> m_unlockCodes;
    readonly HashSet<string> m_redeemed = new HashSet<string>();

    /// <summary>The server's address, "http://127.0.0.1:port/".</summary>
    public string Address { get; private set; }

    /// <param name="unlockCodes">Each code the server accepts, with the unlock code it answers.</param>
    public CodeServer(IDictionary<string, string> unlockCodes)
    {
        m_unlockCodes = new Dictionary<string, string>(unlockCodes, StringComparer.OrdinalIgnoreCase);
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = "http://127.0.0.1:" + port + "/";
        m_listener.Prefixes.Add(Address);
        m_listener.Start();
        new Thread(Serve) { IsBackground = true, Name = "CodeServer" }.Start();
    }

    /// <summary>A server for the codes of a file whose lines read "code unlock-code".</summary>
    public static CodeServer FromFile(string path)
    {
        return new CodeServer(File.ReadAllLines(path).Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            .Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]));
    }

    void Serve()
    {
        while (m_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = m_listener.GetContext(); }
            catch (Exception) { return; }
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            Dictionary<string, string> form = body.Split('&').Select(f => f.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .GroupBy(p => WebUtility.UrlDecode(p[0])).ToDictionary(g => g.Key, g => WebUtility.UrlDecode(g.First()[1]));
            int status;
            string answer = "";
            lock (m_redeemed)
            {
                string code, unlock;
                if (context.Request.HttpMethod != "POST" || !form.ContainsKey("rw_app_id") || !form.ContainsKey("device_id")
                    || !form.TryGetValue("code", out code) || !m_unlockCodes.TryGetValue(code, out unlock)) status = 400;
                else if (!m_redeemed.Add(code.ToUpperInvariant())) status = 403;
                else
                {
                    status = 200;
                    answer = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string> { { "unlock_code", unlock } });
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    public void Dispose() { m_listener.Close(); }
}
