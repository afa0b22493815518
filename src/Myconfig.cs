/*
 * Loads site and payment settings from the application's config.config XML file and exposes them
 * as fields on each Myconfig instance. The constructor reuses a shared settings object held in
 * App.clientSet, reloading it from the file once it is more than 10 seconds old, then copies each
 * value into its own fields. GetWebXml and GetClientXml read one node from the web or client XML
 * file per call, and Rdb and readconn build database settings from QCHATWEB.config. Failures are
 * logged through Log.error and give empty strings or default fields instead of exceptions; mypay
 * only keeps defaults.
 */
using System;
using System.Data;
using System.Xml;
using System.Data.SqlClient;
using System.Web;

namespace QCHAT_Code
{
    public class Myconfig
    {
        /// <summary>
        /// Public copies of the cached settings, filled by the constructor; after a failed load
        /// they keep their defaults, null strings and zero numbers.
        /// </summary>
        public string thetel;
        public string theqq;
        public string cpsurl;
        public string weburl;
        public int sendpoint;
        public string webkey;
        public payMode pay;
        public string moneyStr;
        public string webtitle;
        public string cpstitle;
        public string cpsqq;
        public string cpscheck;
        public int PayChannel;
        public int SuccessOrder;
        public string PaymentKey;
        public string PaymentURL;
        public string CallBackURL;

        public Myconfig()
        {
            try
            {
                // The shared cache is read once, so another request that discards or replaces it
                // meanwhile does not change what this construction copies.
                AppClientMode clientSet = App.clientSet;
                if (clientSet != null)
                {
                    // A cached set older than 10 seconds, as measured by Myfuncation.DateDiff, is
                    // dropped from the shared slot so it is reloaded below; within that window
                    // each construction copies the same values without touching the file.
                    if (Myfuncation.DateDiff(Myfuncation.DateInterval.Second, clientSet.UpdateTime, DateTime.Now) > 10)
                    {
                        App.clientSet = null;
                        clientSet = null;
                    }
                }

                if (clientSet == null)
                {
                    clientSet = new AppClientMode();
                    string URL = HttpContext.Current.Server.MapPath(HttpContext.Current.Request.ApplicationPath + "/") + "config.config";
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(URL);

                    // A missing node makes SelectSingleNode return null and the following
                    // InnerText throw, which ends the load, logs it and leaves the fields at
                    // defaults.
                    XmlNode xmlNode = xmlDoc.SelectSingleNode("root");

                    clientSet.theTel = Myfuncation.Decode(xmlNode.SelectSingleNode("ServerTel").InnerText).Trim();
                    clientSet.theQQ = Myfuncation.Decode(xmlNode.SelectSingleNode("ServerQQ").InnerText).Trim();
                    clientSet.cpsUrl = Myfuncation.Decode(xmlNode.SelectSingleNode("CPSDomain").InnerText).Trim();
                    clientSet.webUrl = Myfuncation.Decode(xmlNode.SelectSingleNode("WebUrl").InnerText).Trim();
                    // An empty SendPoint means 0; any other text must parse as a 16-bit integer,
                    // -32768 to 32767, or the whole load fails.
                    string sendpointstr = Myfuncation.Decode(xmlNode.SelectSingleNode("SendPoint").InnerText).Trim();
                    if (sendpointstr != "")
                        clientSet.sendPoint = Convert.ToInt16(sendpointstr);
                    else
                        clientSet.sendPoint = 0;
                    clientSet.webKey = Myfuncation.Decode(xmlNode.SelectSingleNode("WebKey").InnerText).Trim();
                    clientSet.MoneyStr = Myfuncation.Decode(xmlNode.SelectSingleNode("Payment").InnerText).Trim();
                    // mypay splits MoneyStr, so Payment must be assigned first.
                    clientSet.Pay = mypay(clientSet.MoneyStr);
                    clientSet.webTitle = Myfuncation.Decode(xmlNode.SelectSingleNode("WebTitle").InnerText).Trim();
                    clientSet.cpsTitle = Myfuncation.Decode(xmlNode.SelectSingleNode("CPSTitle").InnerText).Trim();
                    clientSet.cpsQQ = Myfuncation.Decode(xmlNode.SelectSingleNode("CPSQQ").InnerText).Trim();
                    clientSet.cpsCheck = Myfuncation.Decode(xmlNode.SelectSingleNode("CPSCHECK").InnerText).Trim();

                    // Unlike the values above, these five are read without Myfuncation.Decode, and
                    // the two numbers have no empty check, so a blank PayChannel or SuccessOrder
                    // fails the load.
                    clientSet.PayChannel = Convert.ToInt16(xmlNode.SelectSingleNode("PayChannel").InnerText.Trim());
                    clientSet.SuccessOrder = Convert.ToInt16(xmlNode.SelectSingleNode("SuccessOrder").InnerText.Trim());
                    clientSet.PaymentKey = xmlNode.SelectSingleNode("PaymentKey").InnerText.Trim();
                    clientSet.PaymentURL = xmlNode.SelectSingleNode("PaymentURL").InnerText.Trim();
                    clientSet.CallBackURL = xmlNode.SelectSingleNode("CallBackURL").InnerText.Trim();

                    // The settings are published only once loaded, so no request copies a partly
                    // loaded set, and after a failed load the next call retries.
                    clientSet.UpdateTime = DateTime.Now;
                    App.clientSet = clientSet;
                }

                thetel = clientSet.theTel;
                theqq = clientSet.theQQ;
                cpsurl = clientSet.cpsUrl;
                weburl = clientSet.webUrl;
                sendpoint = clientSet.sendPoint;
                webkey = clientSet.webKey;
                pay = clientSet.Pay;
                moneyStr = clientSet.MoneyStr;
                webtitle = clientSet.webTitle;
                cpstitle = clientSet.cpsTitle;
                cpsqq = clientSet.cpsQQ;
                cpscheck = clientSet.cpsCheck;
                PayChannel = clientSet.PayChannel;
                SuccessOrder = clientSet.SuccessOrder;
                PaymentKey = clientSet.PaymentKey;
                PaymentURL = clientSet.PaymentURL;
                CallBackURL = clientSet.CallBackURL;
            }
            catch (Exception ee)
            {
                Log.error("加载WEB配置", ee.ToString());
            }
        }

        /// <summary>
        /// 获取指定的web系统参数
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
		public static string GetWebXml(string nodeName)
        {
            try
            {
                // The file is read and parsed on every call with no caching; a missing file or
                // node gives "" after logging.
                string URL = HttpContext.Current.Server.MapPath(HttpContext.Current.Request.ApplicationPath + "/") + "config.config";
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(URL);

                XmlNode xmlNode = xmlDoc.SelectSingleNode("root");

                string returnValue = Myfuncation.Decode(xmlNode.SelectSingleNode(nodeName).InnerText).Trim();

                return returnValue;
            }
            catch (Exception ee)
            {
                Log.error("加载WEB配置", ee.ToString());
                return "";
            }
        }

        /// <summary>
        /// 获取指定的客户端系统参数
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public static string GetClientXml(string nodeName)
        {
            try
            {
                // Same as GetWebXml but for the client file resources/xml/qchat2010v3.xml under
                // the application path.
                string URL = HttpContext.Current.Server.MapPath(HttpContext.Current.Request.ApplicationPath + "/resources/xml/") + "qchat2010v3.xml";
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(URL);

                XmlNode xmlNode = xmlDoc.SelectSingleNode("root");

                string returnValue = Myfuncation.Decode(xmlNode.SelectSingleNode(nodeName).InnerText).Trim();

                return returnValue;
            }
            catch (Exception ee)
            {
                Log.error("加载客户端配置", ee.ToString());
                return "";
            }
        }
        /// <summary>
        /// Parses the comma-separated Payment string into M3000 to M3006 in order. Parsing stops at
        /// the first entry that is missing or not a 16-bit integer, keeping earlier values:
        /// "10,20,30" sets M3000=10, M3001=20, M3002=30, then list[3] throws and the other four
        /// keep their defaults; a null string sets none. Entries past the seventh are ignored.
        /// </summary>
        private static payMode mypay(string MoneyStr)
        {
            payMode s = new payMode();

            try
            {
                string[] list;
                list = MoneyStr.Split(',');
                s.M3000 = Convert.ToInt16(list[0]);
                s.M3001 = Convert.ToInt16(list[1]);
                s.M3002 = Convert.ToInt16(list[2]);
                s.M3003 = Convert.ToInt16(list[3]);
                s.M3004 = Convert.ToInt16(list[4]);
                s.M3005 = Convert.ToInt16(list[5]);
                s.M3006 = Convert.ToInt16(list[6]);
            }
            catch { }
            return s;
        }

        #region 服务器配置文件
        /// <summary>
        /// Reads QCHATWEB.config into a DataSet on every call and returns the decoded cell at row
        /// R1, column R2 of its second table; any failure, such as a missing table or row, is
        /// logged and gives "".
        /// </summary>
        public static string Rdb(int R1, int R2)
        {

            try
            {
                //数据库连接字符串
                string configpath = HttpContext.Current.Server.MapPath(HttpContext.Current.Request.ApplicationPath + "/") + "QCHATWEB.config";
                DataSet QCHATWEB = new DataSet();
                QCHATWEB.ReadXml(configpath);
                return Myfuncation.Decode(QCHATWEB.Tables[1].Rows[R1][R2].ToString());
            }
            catch (Exception ee)
            {
                Log.error("配置文件", ee.ToString());
                return "";
            }
        }
        public static string readconn()
        {
            string result;
            try
            {
                // Each part is a cell from column 1 of Rdb's table passed through
                // Myfuncation.qcreplace: row 1 gives the server, row 0 the user id and row 2 the
                // password, with the database fixed as QCHAT2010, so the file is read three times.
                // Rdb catches its own failures, so this catch sees only exceptions from qcreplace.
                result = "server=" + Myfuncation.qcreplace(Rdb(1, 1), 1) + ";database=QCHAT2010;uid=" + Myfuncation.qcreplace(Rdb(0, 1), 1) + ";pwd=" + Myfuncation.qcreplace(Rdb(2, 1), 1);
            }
            catch (Exception ee)
            {
                Log.error("配置文件", ee.ToString());
                result = "";
            }
            return result;
        }
        #endregion
    }
}
