/*
 * Runs HttpUtils.SendRequest against an HttpListener on a free loopback port. The listener serves
 * one request, records its method, query and body, and replies with the preset gb2312 bytes in
 * answer. Each test sets answer before calling SendRequest, and Dispose closes the listener.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace QCHAT_Code.Tests
{
    /// <summary>
    /// HttpUtils.SendRequest against a local server on 127.0.0.1 that answers in gb2312.
    /// </summary>
    public class HttpUtilsTests : IDisposable
    {
        static Encoding Gb2312 = Encoding.GetEncoding("gb2312");
        HttpListener listener = new HttpListener();
        string url;
        byte[] answer;
        string method, query, body;

        public HttpUtilsTests()
        {
            // Binding to port 0 lets the OS pick a free port. That port is released at once and
            // reused for the listener's prefix.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/pay.aspx";
            free.Stop();
            // HttpListener prefixes must end in "/", so pay.aspx is cut off and the prefix covers
            // that page.
            listener.Prefixes.Add(url.Substring(0, url.Length - "pay.aspx".Length));
            listener.Start();
            // Only one BeginGetContext is issued, so each test instance answers a single request,
            // and answer is read when that request arrives.
            listener.BeginGetContext(Answer, null);
        }

        void Answer(IAsyncResult result)
        {
            HttpListenerContext context = listener.EndGetContext(result);
            method = context.Request.HttpMethod;
            query = context.Request.Url.Query;
            body = new StreamReader(context.Request.InputStream, Encoding.ASCII).ReadToEnd();
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }

        [Fact]
        public void GetSendsTheQueryAndDecodesTheGb2312Answer()
        {
            answer = Gb2312.GetBytes("成功 ok");
            Assert.Equal("成功 ok", HttpUtils.SendRequest(url, "?a=1&b=2"));
            Assert.Equal("GET", method);
            Assert.Equal("?a=1&b=2", query);
        }

        [Fact]
        public void PostSendsTheBodyUrlEncodedInGb2312()
        {
            answer = Gb2312.GetBytes("收到");
            Assert.Equal("收到", HttpUtils.SendRequest(url, "?name=张三 李&id=5", "post"));
            Assert.Equal("POST", method);
            // The body is the query without "?", URL-encoded from gb2312 bytes in lowercase hex
            // with spaces as +. After that encoding it is plain ASCII, which is how Answer reads
            // it.
            Assert.Equal("name=%d5%c5%c8%fd+%c0%ee&id=5", body);
        }

        [Fact]
        public void PostDecodesAnAnswerWhoseCharacterCrossesByte512()
        {
            // 511 one-byte letters put the first two-byte character at bytes 511 and 512, so it
            // straddles a 512-byte boundary and must be decoded whole.
            answer = Gb2312.GetBytes(new string('a', 511) + "中文");
            Assert.Equal(new string('a', 511) + "中文", HttpUtils.SendRequest(url, "a=1", "POST"));
        }

        [Fact]
        public void AnUnreachableServerGivesTheErrorMessage()
        {
            // Nothing listens on port 1, so both methods return an error text instead of throwing.
            // An empty URL with POST returns null.
            string get = HttpUtils.SendRequest("http://127.0.0.1:1/", "?a=1", "GET");
            string post = HttpUtils.SendRequest("http://127.0.0.1:1/", "a=1", "POST");
            Assert.False(string.IsNullOrEmpty(get));
            Assert.False(string.IsNullOrEmpty(post));
            Assert.Null(HttpUtils.SendRequest("", "a=1", "POST"));
        }
    }
}
