/*
 * Gives administrative helpers that read encoded entries from the QCHATADM.config XML file and
 * build the database connection string from them. It also records a paid order and applies the
 * follow-up for its recharge code, and strips listed SQL keywords from a string. All members are
 * static and keep no state between calls. The order and keyword helpers are repeated in dbclass
 * with the same logic.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace QCHAT_Code
{
    public class AdmConfig
    {
        public AdmConfig()
        { }

        #region readXmlAdm
        /// <summary>
        /// Reads the whole file into a fresh DataSet on every call. It returns Myfuncation.Decode
        /// of the cell at row R1, column R2 of the second table. A missing file or an out-of-range
        /// index throws to the caller.
        /// </summary>
        public static string Rdb2(int R1, int R2)
        {
            // The path is built from the current request's application root, so this needs an
            // active HttpContext.
            string configpath = HttpContext.Current.Server.MapPath(HttpContext.Current.Request.ApplicationPath + "/")
                + "QCHATADM.config";
            DataSet ds = new DataSet();
            ds.ReadXml(configpath);
            return Myfuncation.Decode(ds.Tables[1].Rows[R1][R2].ToString());
        }
                   #endregion readXmlAdm
        #region conn
        public static string readconn2()
        {
            // Calls Rdb2 three times, so the config file is read and parsed three times for each
            // connection string.
            try
            {
                // Rows 1, 0 and 2 of column 1 give the server, login and password. Each passes
                // through Decode and then Myfuncation.qcreplace(..., 2). The database name is fixed.
                return "server=" + Myfuncation.qcreplace(Rdb2(1, 1), 2) + ";database=QCHAT2010;"
                + "uid=" + Myfuncation.qcreplace(Rdb2(0, 1), 2) + ";"
                + "pwd=" + Myfuncation.qcreplace(Rdb2(2, 1), 2) + "";
            }
            catch (Exception e)
            {
                // Any failure, such as a missing file or a bad index, is logged and becomes an
                // empty connection string rather than an exception.
                Log.error("配置文件", e.ToString());
                return "";
            }
        }
        #endregion conn
        #region writeOrderReturn

        /// <summary>
        /// 交易成功存储过程后续处理-写入充值结果
        /// </summary>
        /// <param name="orderid"></param>
        /// <param name="dealAmount"></param>
        /// <param name="dealId"></param>
        /// <returns>-1=无符合条件的订单 0=存储过程未成功 1=处理成功</returns>
        public static int writeOrderReturn(string orderid, double dealAmount, string dealId)
        {
            QCDB mydb = new QCDB();
            // Doubling single quotes keeps the id inside the SQL string literal, and a null id
            // becomes an empty one. The stored procedures below receive the raw orderid, not this
            // escaped copy.
            string safeOrderid = (orderid ?? "").Replace("'", "''");
            string Sqlselect = "select count(*) from Q_Order where orderid='" + safeOrderid + "' and payStatus=1";
            // The money code is fetched before the status check, ready for checkpay. When no order
            // qualifies, the count below is zero and -1 is returned before checkpay runs.
            string moneytype = mydb.GetExecuteScalar("select moneyid from Q_Order where orderid='" + safeOrderid + "'");
            // Only orders with payStatus 1 qualify. Example: a payStatus 1 order whose QC_O2
            // returns 1 goes on to checkpay and yields 1. If QC_O2 returns 0, the method yields 0
            // and checkpay is skipped.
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
        /// <summary>
        /// Maps the order's money code to a QC_O3 call with code-specific arguments. Any other
        /// code, including 3000 to 3006 or null, goes to QC_O4. dbclass.checkpay holds the same
        /// table, so a new code has to be added in both places.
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
        #endregion writeOrderReturn

        #region disable update
        /// <summary>
        /// Removes the eight listed words in this order, each through Myfuncation.myReplace with an
        /// empty replacement. fireupdatecode below removes only the first five, leaving update,
        /// delete and insert in place.
        /// </summary>
        public static string fireselectcode(string sql)
        {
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
        public static string fireupdatecode(string sql)
        {
            sql = Myfuncation.myReplace(sql, "drop", "");
            sql = Myfuncation.myReplace(sql, "truncate", "");
            sql = Myfuncation.myReplace(sql, "create", "");
            sql = Myfuncation.myReplace(sql, "--", "");
            sql = Myfuncation.myReplace(sql, "script", "");

            return sql;
        }

        #endregion
    }
}
