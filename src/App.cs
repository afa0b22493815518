/*
 * Holds the configuration caches that the whole process shares. App exposes two static slots that
 * every request sees. serverSet takes an AppServerMode that GetServerSet fills from the
 * Q_System_info row, and clientSet takes an AppClientMode. Both mode classes are plain property
 * bags with no logic. Each carries an update-time stamp, and callers use it to judge whether the
 * cached object is fresh. The slots have no locking, so a reader copies the reference to a local
 * once and works from that, as GetServerSet does.
 */
namespace QCHAT_Code
{
    public class App
    {
        /// <summary>
        /// Null until GetServerSet first loads successfully. GetServerSet sets it back to null once
        /// its stamp is more than 10 seconds old. The shown code replaces it with a whole new
        /// object and never edits a published one in place.
        /// </summary>
        public static AppServerMode serverSet;
        public static AppClientMode clientSet;
    }

    public class AppServerMode
    {
        double s1_money_vip0;
        /// <summary>
        /// Price for recharge code 1000. S2, S3 and S4 hold the prices for 2000, 2001 and 2002.
        /// dbclass.checkmoney returns these prices and checkmoneysm prints them, both through
        /// GetServerSet's copies.
        /// </summary>
        public double S1_money_vip0
        {
            get { return s1_money_vip0; }
            set { s1_money_vip0 = value; }
        }
        double s2_money_vip1;
        public double S2_money_vip1
        {
            get { return s2_money_vip1; }
            set { s2_money_vip1 = value; }
        }
        double s3_money_vip2;
        public double S3_money_vip2
        {
            get { return s3_money_vip2; }
            set { s3_money_vip2 = value; }
        }
        double s4_money_vip3;
        public double S4_money_vip3
        {
            get { return s4_money_vip3; }
            set { s4_money_vip3 = value; }
        }
        /// <summary>
        /// Minutes shown for code 1000 ("包时 N 分钟"), loaded with Convert.ToInt32.
        /// </summary>
        int s5_sktime;
        public int S5_sktime
        {
            get { return s5_sktime; }
            set { s5_sktime = value; }
        }
        /// <summary>
        /// Days shown for code 2000. S7 and S8 do the same for 2001 and 2002.
        /// </summary>
        int s6_vip1days;
        public int S6_vip1days
        {
            get { return s6_vip1days; }
            set { s6_vip1days = value; }
        }
        int s7_vip2days;
        public int S7_vip2days
        {
            get { return s7_vip2days; }
            set { s7_vip2days = value; }
        }
        int s8_vip3days;
        public int S8_vip3days
        {
            get { return s8_vip3days; }
            set { s8_vip3days = value; }
        }
        bool s9_songvip0;
        /// <summary>
        /// True only when the text of the svip0 column is exactly "1". Any other value, including a
        /// database null, leaves the default of false.
        /// </summary>
        public bool S9_songvip0
        {
            get { return s9_songvip0; }
            set { s9_songvip0 = value; }
        }
        double s10_cpsbd;
        /// <summary>
        /// Loaded from the bd column and copied out to GetServerSet.cpsbd.
        /// </summary>
        public double S10_cpsbd
        {
            get { return s10_cpsbd; }
            set { s10_cpsbd = value; }
        }
        string s11_stopip;
        /// <summary>
        /// Text of the stopip column. A database null becomes an empty string, because
        /// DBNull.ToString() returns "".
        /// </summary>
        public string S11_stopip
        {
            get { return s11_stopip; }
            set { s11_stopip = value; }
        }
        /// <summary>
        /// Converted with ToInt32, like the day and minute counts, so the full int range loads.
        /// </summary>
        int s12_pointline;
        public int S12_pointline
        {
            get { return s12_pointline; }
            set { s12_pointline = value; }
        }
        string s13_onezfID;
        /// <summary>
        /// Copied as text from onezfID, and S14 does the same from onezfMD5. Neither value is
        /// parsed or checked here.
        /// </summary>
        public string S13_onezfID
        {
            get { return s13_onezfID; }
            set { s13_onezfID = value; }
        }
        string s14_onezfMD5;
        public string S14_onezfMD5
        {
            get { return s14_onezfMD5; }
            set { s14_onezfMD5 = value; }
        }
        System.DateTime s15_updateTime;
        /// <summary>
        /// Set from the server's DateTime.Now when the row is loaded, not taken from the database.
        /// GetServerSet compares it with the current time to decide whether to reload.
        /// </summary>
        public System.DateTime S15_updateTime
        {
            get { return s15_updateTime; }
            set { s15_updateTime = value; }
        }
    }

    /// <summary>
    /// Each property only stores and returns its backing field. Nothing is validated, and unset
    /// members keep the language defaults: null strings, zero ints and DateTime.MinValue.
    /// </summary>
    public class AppClientMode
    {
        string thetel;
        public string theTel
        {
            get { return thetel; }
            set { thetel = value; }
        }
        string theqq;
        public string theQQ
        {
            get { return theqq; }
            set { theqq = value; }
        }
        string cpsurl;
        public string cpsUrl
        {
            get { return cpsurl; }
            set { cpsurl = value; }
        }
        string weburl;
        public string webUrl
        {
            get { return weburl; }
            set { weburl = value; }
        }
        int sendpoint;
        public int sendPoint
        {
            get { return sendpoint; }
            set { sendpoint = value; }
        }
        string webkey;
        public string webKey
        {
            get { return webkey; }
            set { webkey = value; }
        }
        payMode pay;
        public payMode Pay
        {
            get { return pay; }
            set { pay = value; }
        }
        string moneyStr;
        public string MoneyStr
        {
            get { return moneyStr; }
            set { moneyStr = value; }
        }
        string webtitle;
        public string webTitle
        {
            get { return webtitle; }
            set { webtitle = value; }
        }
        string cpstitle;
        public string cpsTitle
        {
            get { return cpstitle; }
            set { cpstitle = value; }
        }
        string cpsqq;
        public string cpsQQ
        {
            get { return cpsqq; }
            set { cpsqq = value; }
        }
        string cpscheck;
        public string cpsCheck
        {
            get { return cpscheck; }
            set { cpscheck = value; }
        }
        int payChannel;
        public int PayChannel
        {
            get { return payChannel; }
            set { payChannel = value; }
        }
        int successOrder;
        public int SuccessOrder
        {
            get { return successOrder; }
            set { successOrder = value; }
        }
        string paymentKey;
        public string PaymentKey
        {
            get { return paymentKey; }
            set { paymentKey = value; }
        }
        string paymentURL;
        public string PaymentURL
        {
            get { return paymentURL; }
            set { paymentURL = value; }
        }
        string callBackURL;
        public string CallBackURL
        {
            get { return callBackURL; }
            set { callBackURL = value; }
        }
        System.DateTime updateTime;
        /// <summary>
        /// Load stamp for this object, the counterpart of AppServerMode.S15_updateTime.
        /// </summary>
        public System.DateTime UpdateTime
        {
            get { return updateTime; }
            set { updateTime = value; }
        }
    }
}
