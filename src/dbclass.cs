/*
 * Serves the recharge pages. It prices a recharge code, builds the text shown for it, records a
 * paid order and applies its follow-up, reads the site id and a VIP session value, and strips SQL
 * keywords. Prices for codes 1000 and 2000 to 2002, and the day and minute counts, come from
 * GetServerSet. Codes 3000 to 3006 come from the payMode that Myconfig exposes. The two static
 * properties build new objects on every access, so the methods hold no state of their own.
 * writeOrderReturn, checkpay and the keyword helpers repeat AdmConfig's versions.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace QCHAT_Code
{
    public class dbclass
    {
        public dbclass()
        { }

        /// <summary>
        /// Both are built on each use, so they read through the 10-second caches of App.clientSet
        /// and App.serverSet and see a changed setting, or a load that failed before, once reloaded.
        /// </summary>
        static Myconfig my
        {
            get { return new Myconfig(); }
        }
        static GetServerSet vipmoney
        {
            get { return new GetServerSet(); }
        }
        /// <summary>
        /// Same code-to-procedure table as AdmConfig.checkpay, and writeOrderReturn below calls
        /// this copy.
        /// </summary>
        public static void checkpay(string moneytype, string orderid)
        {
            switch (moneytype)
            {
                case "1000":
                    Stored.QC_O3(orderid, 2, 2, 1000);
                    break;
                case "2000":
                    Stored.QC_O3(orderid, 3, 3, 2000);
                    break;
                case "2001":
                    Stored.QC_O3(orderid, 4, 4, 2001);
                    break;
                case "2002":
                    Stored.QC_O3(orderid, 5, 5, 2002);
                    break;
                default:
                    Stored.QC_O4(orderid);
                    break;
            }
        }

        /// <summary>
        /// Reads my.pay once into a local, but each vipmoney reference builds a new GetServerSet. A
        /// code not listed, including null, returns 0. Example: "2000" returns money_vip1 and
        /// "3003" returns pay.M3003.
        /// </summary>
        public static double checkmoney(string type)
        {
            payMode pay = my.pay;
            double money = 0;
            switch (type)
            {
                case "1000": money = vipmoney.money_vip0; break;
                case "2000": money = vipmoney.money_vip1; break;
                case "2001": money = vipmoney.money_vip2; break;
                case "2002": money = vipmoney.money_vip3; break;
                case "3000": money = pay.M3000; break;
                case "3001": money = pay.M3001; break;
                case "3002": money = pay.M3002; break;
                case "3003": money = pay.M3003; break;
                case "3004": money = pay.M3004; break;
                case "3005": money = pay.M3005; break;
                case "3006": money = pay.M3006; break;
            }
            return money;
        }

        /// <summary>
        /// Each vipmoney reference constructs its own GetServerSet, so case "1000" builds two
        /// snapshots. Example: with money_vip1 at 30 and vip1days at 7, "2000" shows 30.00元VIP会员
        /// followed by 独享7天免费聊天. An unlisted code returns an empty string.
        /// </summary>
        public static string checkmoneysm(string moneytype)
        {
            string thereturn = "";
            string remark = "";
            payMode pay = my.pay;
            switch (moneytype)
            {
                // The amount is printed with the default double-to-string conversion and then
                // followed by ".00", so a whole amount such as 30 reads 30.00.
                case "1000": thereturn = "您当前选择充值金额：" + vipmoney.money_vip0 + ".00元体验 <font color=#D30101>(包时" + vipmoney.sktime + "分钟)</font>"; break;
                case "2000":
                    remark = vipmoney.vip1days.ToString();
                    thereturn = "您当前选择充值金额：" + vipmoney.money_vip1 + ".00元VIP会员 <font color=#D30101>(独享" + remark + "天免费聊天)</font>";
                    break;
                case "2001":
                    remark = vipmoney.vip2days.ToString();
                    thereturn = "您当前选择充值金额：" + vipmoney.money_vip2 + ".00元富豪会员 <font color=#D30101>(独享" + remark + "天免费聊天)</font>";
                    break;
                case "2002":
                    remark = vipmoney.vip3days.ToString();
                    thereturn = "您当前选择充值金额：" + vipmoney.money_vip3 + ".00元超级富豪会员 <font color=#D30101>(独享" + remark + "天免费聊天)</font>";
                    break;
                case "3000": thereturn = "您当前选择充值金额：" + pay.M3000 + ".00元"; break;
                case "3001": thereturn = "您当前选择充值金额：" + pay.M3001 + ".00元"; break;
                case "3002": thereturn = "您当前选择充值金额：" + pay.M3002 + ".00元"; break;
                case "3003": thereturn = "您当前选择充值金额：" + pay.M3003 + ".00元"; break;
                case "3004": thereturn = "您当前选择充值金额：" + pay.M3004 + ".00元"; break;
                case "3005": thereturn = "您当前选择充值金额：" + pay.M3005 + ".00元"; break;
                case "3006": thereturn = "您当前选择充值金额：" + pay.M3006 + ".00元"; break;
            }
            return thereturn;
        }

        /// <summary>
        /// 禁止查询
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static string fireselectcode(string sql)
        {
            // Same as AdmConfig.fireselectcode: strips all eight words in the same order.
            sql = Myfuncation.myReplace(sql, "drop", "");
            sql = Myfuncation.myReplace(sql, "truncate", "");
            sql = Myfuncation.myReplace(sql, "create", "");
            sql = Myfuncation.myReplace(sql, "--", "");
            sql = Myfuncation.myReplace(sql, "script", "");
            sql = Myfuncation.myReplace(sql, "update", "");
            sql = Myfuncation.myReplace(sql, "delete", "");
            sql = Myfuncation.myReplace(sql, "insert", "");
            return sql;
        }
        /// <summary>
        /// 禁止更新
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static string fireupdatecode(string sql)
        {
            // Strips only the first five words, so unlike fireselectcode, update, delete and
            // insert survive.
            sql = Myfuncation.myReplace(sql, "drop", "");
            sql = Myfuncation.myReplace(sql, "truncate", "");
            sql = Myfuncation.myReplace(sql, "create", "");
            sql = Myfuncation.myReplace(sql, "--", "");
            sql = Myfuncation.myReplace(sql, "script", "");

            return sql;
        }

        /// <summary>
        /// Convert.ToInt16 limits the id to the range -32768 to 32767. A value that fails to
        /// convert or overflows is logged together with webkey and gives 0. The catch reads
        /// my.webkey again, which builds another Myconfig.
        /// </summary>
        public static int gethostid()
        {
            try
            {
                return Convert.ToInt16(my.webkey);
            }
            catch (Exception e)
            {
                Log.error("获取分站ID" + my.webkey, e.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Returns the session value isvipgirl only for codes 2000, 2001 and 2002. Any other code,
        /// or a missing session value, gives an empty string.
        /// </summary>
        public static string isgetvipgirlid(string moneytype)
        {
            MyCache cache = new MyCache();
            string getvipsession = "";
            // The session is read twice: once for the null check and once for the value.
            if (cache.GetSession("isvipgirl") != null && (moneytype == "2000" || moneytype == "2001" || moneytype == "2002"))
            {
                getvipsession = cache.GetSession("isvipgirl");
            }
            return getvipsession;
        }
        /// <summary>
        /// Same steps and return values as AdmConfig.writeOrderReturn, but the follow-up goes
        /// through this class's checkpay.
        /// </summary>
        public static int writeOrderReturn(string orderid, double dealAmount, string dealId)
        {
            QCDB mydb = new QCDB();
            // Quotes are doubled only for the SQL literals. Stored.QC_O2 and checkpay get the
            // original orderid.
            string safeOrderid = (orderid ?? "").Replace("'", "''");
            string Sqlselect = "select count(*) from Q_Order where orderid='" + safeOrderid + "' and payStatus=1";
            string moneytype = mydb.GetExecuteScalar("select moneyid from Q_Order where orderid='" + safeOrderid + "'");
            if (mydb.GetCount(Sqlselect) > 0)
            {
                int result = Stored.QC_O2(orderid, dealAmount, dealId);
                if (result > 0)
                {
                    checkpay(moneytype, orderid);
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return -1;
            }
        }
    }
}
