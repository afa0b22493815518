/*
 * Wraps the current HTTP context's cookies and session state for string values. Cookie values go
 * through des encryption on save and decryption on read, while session values are stored as given;
 * every method reads HttpContext.Current, so it works only during a request.
 */
using System;
using System.Web;

namespace QCHAT_Code
{
    public class MyCache
    {
        private des _des;
        

        public MyCache()
        {
        }

        #region Cookie操作

        /// <summary>
        /// 保存COOKIE
        /// </summary>
        /// <param name="CookieName">Cookie名称</param>
        /// <param name="CookieValue">Cookie值</param>
        /// <param name="CookieTime">保存天数</param>
        public void SaveCookie(string CookieName, string CookieValue, double CookieTime)
        {
            _des = new des();
            HttpCookie myCookie = new HttpCookie(CookieName);
            DateTime now = DateTime.Now;

            myCookie.Value = _des.Encrypt(CookieValue);

            // A CookieTime of 0 leaves Expires unset, making a session cookie the browser drops
            // when closed; otherwise it is a day count, so 7 expires a week from now and 0.5 in
            // twelve hours.
            if (CookieTime != 0)
            {
                myCookie.Expires = now.AddDays(CookieTime);

                // Any cookie of this name already added to this response is removed first, so the
                // response carries only the new one.
                if (HttpContext.Current.Response.Cookies[CookieName] != null)
                {
                    HttpContext.Current.Response.Cookies.Remove(CookieName);
                }

                HttpContext.Current.Response.Cookies.Add(myCookie);
            }
            else
            {
                if (HttpContext.Current.Response.Cookies[CookieName] != null)
                {
                    HttpContext.Current.Response.Cookies.Remove(CookieName);
                }
                HttpContext.Current.Response.Cookies.Add(myCookie);
            }
        }

        /// <summary>
        /// 读COOKIE
        /// </summary>
        /// <param name="CookieName">Cookie名称</param>
        /// <returns>COOKIE值</returns>
        public string GetCookie(string CookieName)
        {
            _des = new des();
            // Null when the request has no cookie of this name.
            HttpCookie myCookie = HttpContext.Current.Request.Cookies[CookieName];

            // The request holds the cookies the browser sent, so a value saved earlier in the same
            // request is not seen until the next one.
            if (myCookie != null)
            {
                return _des.Decrypt(myCookie.Value);
            }
            else
            {
                return null;
            }
        }
        public void ClearCookie(string CookieName)
        {
            HttpCookie myCookie = new HttpCookie(CookieName);
            DateTime now = DateTime.Now;
            // An expiry two years back makes the browser discard its copy; the request's cookie is
            // untouched, so GetCookie still returns the old value during this request.
            myCookie.Expires = now.AddYears(-2);

            HttpContext.Current.Response.Cookies.Add(myCookie);

        }
        #endregion

        #region Session方法

        /// <summary>
        /// 保存SESSION对象VALUE，超时时间＝23分钟
        /// </summary>
        /// <param name="strSessionName"></param>
        /// <param name="strValue"></param>
        public void AddSession(string strSessionName, string strValue)
        {
            // Timeout belongs to the whole session, not to this key, so each call resets how long
            // every session value lives.
            HttpContext.Current.Session[strSessionName] = strValue;
            //保存Session对象，以String类型存储，时间为分钟
            HttpContext.Current.Session.Timeout = 23;
        }

        /// <summary>
        /// 保存SESSION对象VALUE(超时时间＝iExpires)
        /// </summary>
        /// <param name="strSessionName"></param>
        /// <param name="strValue"></param>
        /// <param name="iExpires"></param>
        public void AddSession(string strSessionName, string strValue, int iExpires)
        {
            // iExpires is in minutes and, like the fixed 23, replaces the timeout of the whole
            // session.
            HttpContext.Current.Session[strSessionName] = strValue;
            //保存Session对象，以String类型存储，时间为分钟
            HttpContext.Current.Session.Timeout = iExpires;
        }

        /// <summary>
        /// 读SESSION对象的VALUE
        /// </summary>
        /// <param name="strSessionName"></param>
        /// <returns>string</returns>
        public string GetSession(string strSessionName)
        {
            if (HttpContext.Current.Session[strSessionName] == null)
                return null;
            else
                return HttpContext.Current.Session[strSessionName].ToString();
        }

        /// <summary>
        /// 删除SESSION对象
        /// </summary>
        /// <param name="strSessionName"></param>
        public void DelSession(string strSessionName)
        {
            // Setting null keeps the key, but GetSession then returns null just as for a key never
            // stored.
            HttpContext.Current.Session[strSessionName] = null;
        }
        #endregion
    }
}
