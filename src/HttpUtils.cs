/*
 * Sends a form-style HTTP request with GET or POST and returns the whole response body decoded as
 * gb2312 text. The three-argument SendRequest does all the work: GET appends the parameter string
 * to the URL, while POST URL-encodes each parameter piece in gb2312 and writes it as the request
 * body. Failures while sending or reading come back as the exception message in place of a body.
 */
namespace QCHAT_Code
{
    using System;
    using System.Data;
    using System.Text;
    using System.Net;
    using System.IO;
    using System.Web;

    public abstract class HttpUtils
    {
        public HttpUtils()
        {
        }


        /// <summary>
        /// 发送HTTP请求
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="para">参数列表</param>
        /// <returns>请求执行后返回的文本</returns>
        /// <example>string str = HttpUtils.SendRequest("http://www.china.com", "a=1&b=2", "POST");</example>
        public static string SendRequest(string url, string para, string method)
        {
            string result = "";
            // A null or empty URL returns null before any request, and a null or empty method
            // falls back to GET. The method is compared upper-cased, so "post" works too; any
            // other method matches neither branch and returns the empty result.
            if (url == null || url == "")
            {
                return null;
            }
            if (method == null || method == "")
            {
                method = "GET";
            }

            if (method.ToUpper() == "GET")
            {
                try
                {
                    // The parameter string is appended as is, so it must carry its own leading
                    // "?", as in the two-argument example; a null para sends the bare URL.
                    WebRequest webreq = WebRequest.Create(url + para);
                    webreq.Method = "GET";

                    WebResponse webres = webreq.GetResponse();
                    StreamReader sr = new StreamReader(webres.GetResponseStream(), Encoding.GetEncoding("gb2312"));

                    result = sr.ReadToEnd();
                    webres.Close();
                }
                catch (Exception ee)
                {
                    return ee.Message;
                }
            }

            if (method.ToUpper() == "POST")
            {
                // A leading "?" is dropped because the body carries only the pairs, so the same
                // string can be passed as for GET.
                if (para != null && para.Length > 0 && para.IndexOf('?') == 0)
                {
                    para = para.Substring(1);
                }

                // Creating the request and encoding the body happen before the try, so an
                // exception here reaches the caller instead of being returned as text.
                WebRequest webreq = WebRequest.Create(url);
                webreq.Method = "POST";
                webreq.ContentType = "application/x-www-form-urlencoded";

                StringBuilder sBuilder = new StringBuilder();
                char[] focusChar = new char[] { '?', '=', '&' };
                byte[] bParaList = null;
                if (para != null)
                {
                    // Walks the string from separator to separator: each run of text between '?',
                    // '=' or '&' is URL-encoded in gb2312 and the separator itself is copied
                    // unencoded, so the pair structure survives. For example "a=x y&b=1" becomes
                    // "a=x+y&b=1"; the last run, with no separator after it, is encoded and ends
                    // the loop.
                    for (int i = 0; i < para.Length; )
                    {
                        int indexOf = para.IndexOfAny(focusChar, i);
                        if (indexOf == -1)
                        {
                            sBuilder.Append(HttpUtility.UrlEncode(para.Substring(i, para.Length - i), Encoding.GetEncoding("gb2312")));
                            break;
                        }
                        sBuilder.Append(HttpUtility.UrlEncode(para.Substring(i, indexOf - i), Encoding.GetEncoding("gb2312")));
                        sBuilder.Append(para.Substring(indexOf, 1));
                        i = indexOf + 1;
                    }

                    bParaList = Encoding.Default.GetBytes(sBuilder.ToString());
                    webreq.ContentLength = bParaList.Length;
                }
                else
                    webreq.ContentLength = 0;

                try
                {
                    // Writing the body is inside the try, so a server that can't be reached gives
                    // the message as every other failure does.
                    if (bParaList != null)
                    {
                        Stream newStream = webreq.GetRequestStream();
                        newStream.Write(bParaList, 0, bParaList.Length);
                        newStream.Close();
                    }
                    WebResponse webres = webreq.GetResponse();
                    // The answer is decoded as a whole, as in GET, so no gb2312 character is split.
                    StreamReader sr = new StreamReader(webres.GetResponseStream(), Encoding.GetEncoding("gb2312"));
                    result = sr.ReadToEnd();
                    webres.Close();
                    return result;
                }
                catch (Exception ee)
                {
                    return ee.Message;
                }
            }
            return result;
        }

        /// <summary>
        /// 发送HTTP GET请求
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="para">参数列表</param>
        /// <returns>请求执行后返回的文本</returns>
        /// <example>string str = HttpUtils.SendRequest("http://www.china.com/test.aspx", "?a=1&b=2");</example>
        public static string SendRequest(string url, string para)
        {
            // Always uses GET, so para is appended to the URL and should start with "?".
            return SendRequest(url, para, "GET");
        }

    }
}
