// Stand-in for BestHTTP: HTTP requests done for real on HttpClient, with form fields, binary parts, a Range
// header, streamed fragments, progress and a cache of fresh GET answers; every callback runs on the main
// thread, from the engine's frame loop (Engine.Post).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using BestHTTP.Caching;
using BestHTTP.Forms;

namespace BestHTTP
{
    public enum HTTPMethods : byte { Get, Head, Post, Put, Delete, Patch }

    public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

    public sealed class HTTPResponse
    {
        internal readonly List<byte[]> fragments = new List<byte[]>();

        public int StatusCode { get; internal set; }
        public string Message { get; internal set; }
        public byte[] Data { get; internal set; }
        public bool IsStreamingFinished { get; internal set; }

        public bool IsSuccess
        {
            get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
        }

        public string DataAsText
        {
            get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
        }

        // The fragments streamed since the last call, or null when none came.
        public List<byte[]> GetStreamedFragments()
        {
            lock (fragments)
            {
                if (fragments.Count == 0) return null;
                List<byte[]> result = new List<byte[]>(fragments);
                fragments.Clear();
                return result;
            }
        }
    }

    public sealed class HTTPRequest
    {
        /// <summary>
        /// Cookies are off in this stub, so response cookies are neither kept nor sent back; by
        /// default BestHTTP keeps them in its cookie jar and sends them on later requests.
        /// </summary>
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
        {
            ConnectTimeout = TimeSpan.FromSeconds(20),
            UseCookies = false
        }) { Timeout = Timeout.InfiniteTimeSpan };
        static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(60);

        readonly OnRequestFinishedDelegate callback;
        readonly List<HTTPFieldData> fields = new List<HTTPFieldData>();
        readonly HTTPMethods method;
        long rangeStart = -1;

        public Uri Uri { get; private set; }
        public HTTPRequestStates State { get; private set; }
        public Exception Exception { get; private set; }
        public bool DisableCache;
        public bool UseStreaming;
        public bool EnableTimoutForStreaming;
        public int StreamFragmentSize = 4096;
        public OnDownloadProgressDelegate OnProgress;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            method = methodType;
            this.callback = callback;
        }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new HTTPFieldData { Name = fieldName, Text = value });
        }

        public void AddBinaryData(string fieldName, byte[] content)
        {
            fields.Add(new HTTPFieldData { Name = fieldName, Binary = content });
        }

        public void SetRangeHeader(int firstBytePos)
        {
            rangeStart = firstBytePos;
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Queued;
            byte[] cached;
            if (!DisableCache && !UseStreaming && method == HTTPMethods.Get && HTTPCacheService.TryLoad(Uri, out cached))
            {
                HTTPResponse resp = new HTTPResponse { StatusCode = 200, Message = "OK", Data = cached };
                Finish(HTTPRequestStates.Finished, resp, null);
            }
            else
            {
                Engine.BeginWork();
                Task.Run(Run);
            }
            return this;
        }

        HttpContent BuildContent()
        {
            bool binary = fields.Exists(f => f.Binary != null);
            if (!binary)
            {
                HTTPUrlEncodedForm form = new HTTPUrlEncodedForm();
                foreach (HTTPFieldData f in fields) form.AddField(f.Name, f.Text);
                ByteArrayContent content = new ByteArrayContent(form.GetData());
                content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                return content;
            }
            MultipartFormDataContent multipart = new MultipartFormDataContent();
            foreach (HTTPFieldData f in fields)
            {
                if (f.Binary == null)
                {
                    multipart.Add(new StringContent(f.Text ?? string.Empty, Encoding.UTF8), f.Name);
                    continue;
                }
                ByteArrayContent part = new ByteArrayContent(f.Binary);
                part.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                multipart.Add(part, f.Name, f.Name);
            }
            return multipart;
        }

        async Task Run()
        {
            CancellationTokenSource cts = new CancellationTokenSource(RequestTimeout);
            HTTPResponse resp = new HTTPResponse();
            try
            {
                using HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method.ToString().ToUpperInvariant()), Uri);
                if (rangeStart >= 0) msg.Headers.Range = new RangeHeaderValue(rangeStart, null);
                if (method != HTTPMethods.Get && method != HTTPMethods.Head && fields.Count > 0) msg.Content = BuildContent();
                using (HttpResponseMessage r = await client.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, cts.Token))
                {
                    resp.StatusCode = (int)r.StatusCode;
                    resp.Message = r.ReasonPhrase;
                    long total = r.Content.Headers.ContentLength ?? -1;
                    if (UseStreaming && resp.IsSuccess)
                    {
                        if (!EnableTimoutForStreaming) cts.CancelAfter(Timeout.Infinite);
                        System.IO.Stream s = await r.Content.ReadAsStreamAsync(cts.Token);
                        byte[] buf = new byte[Math.Max(1, StreamFragmentSize)];
                        int fill = 0, n;
                        long got = 0;
                        while ((n = await s.ReadAsync(buf, fill, buf.Length - fill, cts.Token)) > 0)
                        {
                            fill += n;
                            got += n;
                            if (fill < buf.Length) continue;
                            Deliver(resp, buf, got, total);
                            buf = new byte[buf.Length];
                            fill = 0;
                        }
                        if (fill > 0) Deliver(resp, buf.AsSpan(0, fill).ToArray(), got, total);
                    }
                    else
                    {
                        resp.Data = await r.Content.ReadAsByteArrayAsync(cts.Token);
                        long len = resp.Data.Length;
                        if (OnProgress != null) Engine.Post(() => OnProgress(this, len, len));
                        if (resp.IsSuccess && !DisableCache && method == HTTPMethods.Get) HTTPCacheService.Store(Uri, resp.Data, r);
                    }
                }
                Finish(HTTPRequestStates.Finished, resp, null);
            }
            catch (OperationCanceledException e)
            {
                Finish(cts.IsCancellationRequested ? HTTPRequestStates.TimedOut : HTTPRequestStates.ConnectionTimedOut, null, e);
            }
            catch (Exception e)
            {
                Finish(HTTPRequestStates.Error, null, e);
            }
            finally
            {
                Engine.EndWork();
            }
        }

        void Deliver(HTTPResponse resp, byte[] fragment, long got, long total)
        {
            lock (resp.fragments) resp.fragments.Add(fragment);
            Engine.Post(() =>
            {
                State = HTTPRequestStates.Processing;
                if (OnProgress != null) OnProgress(this, got, total);
                if (callback != null) callback(this, resp);
            });
        }

        void Finish(HTTPRequestStates state, HTTPResponse resp, Exception e)
        {
            Engine.Post(() =>
            {
                State = state;
                Exception = e;
                if (resp != null) resp.IsStreamingFinished = UseStreaming;
                if (callback != null) callback(this, resp);
            });
        }
    }
}

namespace BestHTTP.Forms
{
    public sealed class HTTPFieldData
    {
        public string Name;
        public string Text;
        public byte[] Binary;
    }

    public sealed class HTTPUrlEncodedForm
    {
        public List<HTTPFieldData> Fields { get; private set; }

        public void AddField(string fieldName, string value)
        {
            if (Fields == null) Fields = new List<HTTPFieldData>();
            Fields.Add(new HTTPFieldData { Name = fieldName, Text = value });
        }

        public byte[] GetData()
        {
            StringBuilder sb = new StringBuilder();
            if (Fields != null)
            {
                foreach (HTTPFieldData f in Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Name)).Append('=').Append(Uri.EscapeDataString(f.Text ?? string.Empty));
                }
            }
            return Encoding.UTF8.GetBytes(sb.ToString());
        }
    }
}

namespace BestHTTP.Caching
{
    // Successful GET responses kept in memory by absolute URI when they give a freshness lifetime (max-age, or
    // Expires) and allow storing; served again without a request while fresh and while the request allows the cache.
    public static class HTTPCacheService
    {
        /// <summary>
        /// Entries live only as long as the process in this stub, whereas BestHTTP keeps its cache
        /// on disk across runs.
        /// </summary>
        static readonly Dictionary<string, KeyValuePair<byte[], DateTime>> entities = new Dictionary<string, KeyValuePair<byte[], DateTime>>();

        internal static bool TryLoad(Uri uri, out byte[] data)
        {
            KeyValuePair<byte[], DateTime> e;
            lock (entities)
            {
                data = entities.TryGetValue(uri.AbsoluteUri, out e) && DateTime.UtcNow < e.Value ? e.Key : null;
                return data != null;
            }
        }

        internal static void Store(Uri uri, byte[] data, HttpResponseMessage r)
        {
            CacheControlHeaderValue cc = r.Headers.CacheControl;
            TimeSpan? life = null;
            if (cc != null && cc.MaxAge != null) life = cc.MaxAge;
            else if (r.Content.Headers.Expires != null) life = r.Content.Headers.Expires.Value - (r.Headers.Date ?? DateTimeOffset.UtcNow);
            if (life == null || (cc != null && (cc.NoStore || cc.NoCache))) return;
            lock (entities) entities[uri.AbsoluteUri] = new KeyValuePair<byte[], DateTime>(data, DateTime.UtcNow + life.Value);
        }

        /// <summary>
        /// removeFromLibrary is ignored in this stub and the entry is always dropped; in BestHTTP
        /// the default of true also removes it.
        /// </summary>
        public static void DeleteEntity(Uri uri, bool removeFromLibrary = true)
        {
            lock (entities) entities.Remove(uri.AbsoluteUri);
        }
    }
}
