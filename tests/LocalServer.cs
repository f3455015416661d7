/*
 * The constructor picks a free loopback port, starts the HttpListener and a background thread
 * running Serve, and arms a one-shot timer that calls Dispose. Serve handles one request at a time
 * and records it in the log under a lock before replying, so Find and Count on the test thread can
 * see it. Files is read under its own lock and Answer is read on each request, so both can be set
 * after construction. Dispose closes the listener, which makes GetContext throw and ends Serve.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// One request as Serve saw it. Path is the path with its query string, and Body is the full
/// request body.
/// </summary>
sealed class Request
{
    public string Method, Path, ContentType, Range;
    public NameValueCollection Query;
    public byte[] Body;
}

// A test's own HTTP server on 127.0.0.1: answers with Answer(query), not to be stored, when a test sets it,
// else serves Files by path (fresh for 60 s, honouring "bytes=N-" ranges), answers "got <path>" for other GET/POSTs not ending in
// .png/.bin, else 404. Logs each request. Stops on Dispose or after 60 s.
sealed class LocalServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly List<Request> log = new List<Request>();
    readonly Timer stopper;
    public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
    public Func<NameValueCollection, string> Answer;
    public readonly string Url;

    public LocalServer()
    {
        // HttpListener prefixes must end in a slash, so the URL ends with one.
        Url = "http://127.0.0.1:" + FreePort() + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        // As a background thread, Serve does not keep the process alive when tests finish.
        new Thread(Serve) { IsBackground = true }.Start();
        // A period of Timeout.Infinite makes the timer fire once, 60 s after start.
        stopper = new Timer(_ => Dispose(), null, 60000, Timeout.Infinite);
    }

    public static int FreePort()
    {
        // Binding port 0 lets the OS choose an unused port, which is read and then released for
        // the HttpListener to take.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext c;
            try { c = listener.GetContext(); }
            catch (Exception) { return; }
            HttpListenerRequest q = c.Request;
            MemoryStream body = new MemoryStream();
            // The body is read in full before the reply, so POSTed data is available in the log.
            q.InputStream.CopyTo(body);
            Request r = new Request { Method = q.HttpMethod, Path = q.Url.PathAndQuery, ContentType = q.ContentType, Range = q.Headers["Range"], Query = q.QueryString, Body = body.ToArray() };
            lock (log) log.Add(r);
            byte[] file, answer;
            int start = 0;
            string path = q.Url.AbsolutePath;
            lock (Files) Files.TryGetValue(path, out file);
            // Answer takes precedence over Files, and it only sees the query, not the path or
            // body.
            if (Answer != null)
            {
                answer = Encoding.UTF8.GetBytes(Answer(q.QueryString));
                c.Response.AddHeader("Cache-Control", "no-store");
            }
            else if (file != null)
            {
                if (r.Range != null && r.Range.StartsWith("bytes="))
                {
                    // Only the "bytes=N-" form is parsed. bytes=10- on a 50-byte file gives start
                    // 10, status 206, Content-Range bytes 10-49/50 and the last 40 bytes.
                    start = int.Parse(r.Range.Substring(6).TrimEnd('-'));
                    c.Response.StatusCode = 206;
                    c.Response.AddHeader("Content-Range", "bytes " + start + "-" + (file.Length - 1) + "/" + file.Length);
                }
                answer = file.AsSpan(start).ToArray();
                c.Response.AddHeader("Cache-Control", "max-age=60");
            }
            else
            {
                // A missing .png or .bin gets status 404 but still carries the "got" text as its
                // body.
                if (path.EndsWith(".png") || path.EndsWith(".bin")) c.Response.StatusCode = 404;
                answer = Encoding.UTF8.GetBytes("got " + path);
            }
            try
            {
                c.Response.ContentLength64 = answer.Length;
                c.Response.OutputStream.Write(answer, 0, answer.Length);
                c.Response.Close();
            }
            catch (Exception) { }
        }
    }

    public Request Find(string path)
    {
        // Returns the first request whose path, with the query dropped, matches.
        lock (log) return log.Find(r => r.Path.Split('?')[0] == path);
    }

    public int Count(string path)
    {
        // Counts exact matches of the path including its query string, unlike Find.
        lock (log) return log.FindAll(r => r.Path == path).Count;
    }

    public void Dispose()
    {
        // The timer is disposed first so it can't fire again; Close is wrapped in try because it
        // may run a second time, from the timer or a later Dispose.
        stopper.Dispose();
        try { listener.Close(); } catch (Exception) { }
    }
}
