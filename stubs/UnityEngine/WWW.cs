// Stand-in for the Unity engine (UnityEngine): WWW, an HTTP (or file://) request run on a background task through HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebTransfer m_Transfer;

        public WWW(string url)
        {
            m_Transfer = new WebTransfer(url, null, null, 0);
        }

        public WWW(string url, WWWForm form)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers["Content-Type"] = WWWForm.ContentType;
            m_Transfer = new WebTransfer(url, form.data, headers, 0);
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Transfer = new WebTransfer(url, postData, headers, 0);
        }

        public bool isDone { get { return m_Transfer.done; } }

        public override bool keepWaiting { get { return !m_Transfer.done; } }

        // null while running and on success.
        public string error { get { return m_Transfer.done ? m_Transfer.error : null; } }

        public byte[] bytes { get { return m_Transfer.done ? m_Transfer.bytes : new byte[0]; } }

        /// <summary>
        /// In this stub bytes stays empty until the transfer is done, so this reads 0 for the whole
        /// download, unlike Unity, where it counts the bytes as they arrive.
        /// </summary>
        public int bytesDownloaded { get { return bytes.Length; } }

        // The share of the body received so far, by its Content-Length (0 while that is unknown).
        public float progress { get { return m_Transfer.done ? 1f : m_Transfer.length > 0 ? (float)m_Transfer.received / m_Transfer.length : 0f; } }

        public string text { get { return WebTransfer.Decode(bytes); } }

        // Images are not decoded: a blank texture of the image's size.
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose()
        {
            m_Transfer.Cancel();
        }
    }

    // One request: runs at once on the thread pool; the results are published by the volatile done flag.
    internal sealed class WebTransfer
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        public volatile bool done;
        public byte[] bytes = new byte[0];
        public long responseCode;
        public long received, length;
        public string error;
        public bool protocolError;

        // postData null: GET; otherwise POST. timeoutSeconds 0: no limit.
        public WebTransfer(string url, byte[] postData, Dictionary<string, string> headers, int timeoutSeconds)
        {
            if (timeoutSeconds > 0)
            {
                m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            }
            Task.Run(() => Run(url, postData, headers));
        }

        async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    bytes = await File.ReadAllBytesAsync(uri.LocalPath, m_Cancel.Token);
                    responseCode = 200;
                    return;
                }
                using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri))
                {
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", WWWForm.ContentType);
                    }
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> h in headers)
                        {
                            if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                            {
                                request.Content.Headers.Remove(h.Key);
                                request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                            else
                            {
                                request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                        }
                    }
                    using (HttpResponseMessage response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
                    {
                        length = response.Content.Headers.ContentLength ?? 0;
                        using (Stream body = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
                        using (MemoryStream all = new MemoryStream())
                        {
                            byte[] chunk = new byte[81920];
                            int n;
                            while ((n = await body.ReadAsync(chunk, 0, chunk.Length, m_Cancel.Token)) > 0)
                            {
                                all.Write(chunk, 0, n);
                                received += n;
                            }
                            bytes = all.ToArray();
                        }
                        responseCode = (long)response.StatusCode;
                        if (!response.IsSuccessStatusCode)
                        {
                            protocolError = true;
                            error = responseCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                error = "Request timeout";
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                done = true;
            }
        }

        public void Cancel()
        {
            if (!done)
            {
                m_Cancel.Cancel();
            }
        }

        // UTF-8, skipping a byte order mark, as Unity does.
        public static string Decode(byte[] data)
        {
            int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, start, data.Length - start);
        }
    }
}
