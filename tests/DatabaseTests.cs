/*
 * Checks QCDB's query helpers, GetServerSet's settings read from Q_System_info, and dbclass's
 * recharge prices against a SQL Server database reached through the db object. Tests in the
 * "database" collection run one at a time and share that db object. Any test that changes
 * Q_System_info restores the seeded row in a finally block, because the other tests expect the
 * seeded values. site.Log is checked to show which reads logged an error.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Web;
using Xunit;

namespace QCHAT_Code.Tests
{
    /// <summary>
    /// System settings, SQL queries, stored procedures, paid orders and recharge prices on the SQL
    /// Server stand-in.
    /// </summary>
    [Collection("database")]
    public class DatabaseTests
    {
        StandIn db;
        /// <summary>
        /// xUnit makes a new class instance for each Fact, so every test gets its own site, app
        /// domain and empty settings caches.
        /// </summary>
        SiteHost site = SiteHost.Create();

        public DatabaseTests(StandIn db)
        {
            this.db = db;
        }

        [Fact]
        public void QueriesReturnTheDatabaseAnswer()
        {
            db.Sql("insert into Q_Order (orderid, moneyid, payStatus) values ('q1', '2000', 1)");
            string[] r = (string[])site.Run(() =>
            {
                QCDB mydb = new QCDB();
                string sql = "select orderid, moneyid, payStatus from Q_Order where orderid='q1'";
                SqlDataReader reader = mydb.GetDataReader(sql);
                reader.Read();
                string read = reader.GetString(0) + reader.GetString(1) + reader.GetInt32(2);
                reader.Close();
                reader = mydb.GetSaDataReader(sql);
                reader.Read();
                string sa = reader.GetString(0) + reader.GetString(1) + reader.GetInt32(2);
                reader.Close();
                DataSet filled = new DataSet();
                mydb.GetDataAdapter(sql).Fill(filled);
                DataRow row = mydb.GetDataSet(sql).Tables[0].Rows[0];
                // The last query asks for 'qdrop1' but expects "q1". That shows the word drop is
                // removed from the SQL text before it runs, so the row inserted above matches.
                return new string[] { mydb.GetCount("select count(*) from Q_Order where orderid='q1'").ToString(),
                    mydb.GetExecuteScalar("select moneyid from Q_Order where orderid='q1'"), read, sa,
                    filled.Tables[0].Rows[0]["moneyid"].ToString(), row["orderid"] + "," + row["payStatus"],
                    mydb.GetExecuteScalar("select orderid from Q_Order where orderid='qdrop1'") };
            });
            // "q120001" is orderid, moneyid and the integer payStatus joined together. Both reader
            // methods, the adapter and the DataSet must all return the same row.
            Assert.Equal(new string[] { "1", "2000", "q120001", "q120001", "2000", "q1,1", "q1" }, r);
        }

        [Fact]
        public void SystemSettingsComeFromQSystemInfo()
        {
            string[] r = (string[])site.Run(() =>
            {
                GetServerSet s = new GetServerSet();
                return new string[] { s.money_vip0 + "," + s.money_vip1 + "," + s.money_vip2 + "," + s.money_vip3,
                    s.sktime + "," + s.vip1days + "," + s.vip2days + "," + s.vip3days, s.songvip0 + "," + s.cpsbd,
                    "[" + s.stopip + "]," + s.pointline + "," + s.onezfID + "," + s.onezfMD5, App.serverSet.S2_money_vip1.ToString() };
            });
            // The expected values are the seeded row that is reinserted below. "True" shows
            // songvip0 is read as a bool from a 1. The last entry shows that constructing
            // GetServerSet also fills App.serverSet, and the empty log shows no read failed.
            Assert.Equal(new string[] { "10,50,100,200", "60,30,90,365", "True,0.5", "[],100,10001,qchatmd5key", "50" }, r);
            Assert.Equal("", site.Log);
        }

        [Fact]
        public void RequestsThatLoadTheSettingsAtOnceAllGetThemWhole()
        {
            string wrong = (string)site.Run(() =>
            {
                HttpContext context = HttpContext.Current;
                string seen = "";
                for (int round = 0; round < 200; round++)
                {
                    // Even rounds load the web settings, odd rounds the system settings, each from
                    // an empty cache by eight requests started one after another.
                    App.clientSet = null;
                    App.serverSet = null;
                    Func<string> load = () => new Myconfig().webtitle;
                    string want = "QCHAT 聊天";
                    if (round % 2 == 1)
                    {
                        load = () => new GetServerSet().money_vip1.ToString();
                        want = "50";
                    }
                    // Each round starts eight threads against empty caches, so several threads
                    // load the settings at the same moment.
                    Thread[] requests = new Thread[8];
                    string[] got = new string[requests.Length];
                    for (int t = 0; t < requests.Length; t++)
                    {
                        int n = t;
                        requests[n] = new Thread(() =>
                        {
                            // HttpContext.Current belongs to each thread, so every new thread must
                            // be given the request's context before it reads settings.
                            HttpContext.Current = context;
                            got[n] = load();
                        });
                        requests[n].Start();
                    }
                    foreach (Thread request in requests)
                    {
                        request.Join();
                    }
                    foreach (string answer in got)
                    {
                        if (answer != want)
                        {
                            // Any answer other than the wanted one is kept in brackets. A thread
                            // that read the settings before they were fully loaded then shows up
                            // as, for example, "[]" or "[0]".
                            seen += "[" + answer + "]";
                        }
                    }
                }
                return seen;
            });
            Assert.Equal("", wrong);
            Assert.Equal("", site.Log);
        }

        [Fact]
        public void PricesFollowQSystemInfoThroughTheTenSecondCache()
        {
            // Code 2000 is priced from the seeded row: vip1 = 50 with 30 days.
            Assert.Equal("您当前选择充值金额：50.00元VIP会员 <font color=#D30101>(独享30天免费聊天)</font>", site.Run(() => dbclass.checkmoneysm("2000")));
            db.Sql("update Q_System_info set vip1=66, sktime=43200");
            try
            {
                object[] r = (object[])site.Run(() =>
                {
                    double cached = dbclass.checkmoney("2000");
                    // Setting S15_updateTime 11 seconds back makes the ten-second cache stale. The
                    // first call still returns the cached 50, and the next call reloads and sees
                    // 66. In the same reload, code 1000 gives money_vip0 = 10 with sktime = 43200
                    // minutes, and code 2002 gives 200.
                    App.serverSet.S15_updateTime = DateTime.Now.AddSeconds(-11);
                    return new object[] { cached, dbclass.checkmoney("2000"), dbclass.checkmoney("1000"), dbclass.checkmoney("2002"), dbclass.checkmoneysm("1000") };
                });
                Assert.Equal(new object[] { 50.0, 66.0, 10.0, 200.0, "您当前选择充值金额：10.00元体验 <font color=#D30101>(包时43200分钟)</font>" }, r);
            }
            finally
            {
                // Puts the seeded values back so later tests in the collection see 50 and 60
                // again.
                db.Sql("update Q_System_info set vip1=50, sktime=60");
            }
        }

        [Fact]
        public void WithNoSettingsRowTheFieldsStayAtTheirDefaultsAndItIsLogged()
        {
            db.Sql("delete from Q_System_info");
            try
            {
                // With no row, the load throws a NullReferenceException, which is logged. The
                // numeric fields stay 0, stopip stays null and prints as empty, and checkmoney
                // returns 0.
                Assert.Equal("0,0,,0", site.Run(() =>
                {
                    GetServerSet s = new GetServerSet();
                    return s.money_vip1 + "," + s.vip1days + "," + s.stopip + "," + dbclass.checkmoney("2000");
                }));
                Assert.Contains("[读取数据库系统配置]：System.NullReferenceException", site.Log);
            }
            finally
            {
                // Reinserts the row column for column with the values that
                // SystemSettingsComeFromQSystemInfo expects.
                db.Sql("insert into Q_System_info values (10, 50, 100, 200, 60, 30, 90, 365, 1, 0.5, '', 100, '10001', 'qchatmd5key')");
            }
        }
    }
}
