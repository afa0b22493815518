/*
 * Checks the Stored procedure wrappers, writeOrderReturn and checkpay by running site code through
 * SiteHost.Run and then reading the rows back with StandIn.Sql. StoredTests belongs to the
 * "database" collection, so xUnit gives every test there one shared StandIn with one server and
 * one data folder. Rows from one test therefore stay visible to the others, which is why each test
 * uses its own order ids. StandInDownTests points the site at the same address with a short
 * timeout and checks the failure values and the log.
 */
using System;
using System.Data;
using System.Reflection;
using Xunit;

namespace QCHAT_Code.Tests
{
    /// <summary>
    /// Stored procedures through DataSql, and completing a paid order.
    /// </summary>
    [Collection("database")]
    public class StoredTests
    {
        /// <summary>
        /// The collection fixture, shared by every test in this class and not rebuilt per test.
        /// </summary>
        StandIn db;
        /// <summary>
        /// xUnit constructs the class anew for each test, so each test gets a fresh SiteHost.
        /// </summary>
        SiteHost site = SiteHost.Create();

        public StoredTests(StandIn db)
        {
            this.db = db;
        }

        [Fact]
        public void AProcedureGetsItsParametersAndReturnsI()
        {
            // Run returns the lambda's result as object, so the cast unboxes the int, which the
            // query below uses as the rowid of the inserted row.
            int i = (int)site.Run(() => Stored.QC_O1("o1", "man1", 12.5, "2000", 7, "127.0.0.1", "是"));
            Assert.True(i > 0);
            // The columns are joined in argument order, so 12.5 must read back as "12.5" and the
            // non-ASCII isvip value must come back unchanged.
            Assert.Equal("o1|man1|12.5|2000|7|127.0.0.1|是", db.Sql("select orderid||'|'||manid||'|'||orderamount||'|'||moneyid||'|'||cid||'|'||payip||'|'||isvip from QC_O1 where rowid=" + i));
        }

        [Fact]
        public void EveryProcedureReachesTheProcedureOfItsName()
        {
            // Collects the names of failing methods inside the site, so an empty string means
            // every call passed.
            string failed = (string)site.Run(() =>
            {
                string wrong = "";
                foreach (MethodInfo method in typeof(Stored).GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    ParameterInfo[] types = method.GetParameters();
                    object[] args = new object[types.Length];
                    for (int a = 0; a < args.Length; a++)
                    {
                        // String parameters get "x", and every other parameter gets 1 converted to
                        // its type, for example 1.0 for a double.
                        args[a] = types[a].ParameterType == typeof(string) ? (object)"x" : Convert.ChangeType(1, types[a].ParameterType);
                    }
                    object result = method.Invoke(null, args);
                    // A non-null result that is not an int passes, such as a DataTable, while an
                    // int passes only when it is at least 1.
                    if (result == null || (result is int && (int)result < 1))
                    {
                        wrong += method.Name + " ";
                    }
                }
                return wrong;
            });
            Assert.Equal("", failed);
            // Exactly one QC_29 row must match the dummy arguments "x" and 1.
            Assert.Equal("1", db.Sql("select count(*) from QC_29 where girlid='x' and girlstar=1"));
        }

        [Fact]
        public void QC51ReturnsItsRowsAndQC52ItsCount()
        {
            object[] r = (object[])site.Run(() =>
            {
                // The expected values mean the second table holds both rows, its second row has so
                // "b" and pi "2" as text, and QC_52 counts only the "b" row.
                Stored.QC_51(1, "否", "a", 2, 1);
                DataTable table = Stored.QC_51(1, "否", "b", 2, 2);
                return new object[] { table.Rows.Count, table.Columns[2].ColumnName, table.Rows[1]["so"], table.Rows[1]["pi"], Stored.QC_52(1, "否", "b", 2) };
            });
            Assert.Equal(new object[] { 2, "so", "b", "2", 1 }, r);
        }

        [Fact]
        public void APaidOrderIsCompletedThroughBothClasses()
        {
            db.Sql("insert into Q_Order (orderid, moneyid, payStatus) values ('p2000', '2000', 1)");
            db.Sql("insert into Q_Order (orderid, moneyid, payStatus) values ('p3001', '3001', 1)");
            // payStatus 0 marks this order as unpaid, unlike the two above.
            db.Sql("insert into Q_Order (orderid, moneyid, payStatus) values ('u2000', '2000', 0)");
            int[] r = (int[])site.Run(() => new int[] { AdmConfig.writeOrderReturn("p2000", 50, "d1"), dbclass.writeOrderReturn("p3001", 20, "d2"),
                AdmConfig.writeOrderReturn("u2000", 50, "d3"), dbclass.writeOrderReturn("u2000", 50, "d4"), dbclass.writeOrderReturn("none", 1, "d5") });
            // Paid orders give 1 through either class, while the unpaid order and the unknown id
            // "none" give -1.
            Assert.Equal(new int[] { 1, 1, -1, -1, -1 }, r);
            Assert.Equal("50.0|d1", db.Sql("select dealAmount||'|'||dealId from QC_O2 where orderid='p2000'"));
            Assert.Equal("3|3", db.Sql("select Qlevle||'|'||paytype from QC_O3 where orderid='p2000'"));
            DateTime payover = DateTime.Parse(db.Sql("select payover from QC_O3 where orderid='p2000'"));
            // The one-minute window allows for the time between the procedure call and this check.
            Assert.InRange(payover, DateTime.Now.AddDays(30).AddMinutes(-1), DateTime.Now.AddDays(30));
            Assert.Equal("1", db.Sql("select count(*) from QC_O4 where orderid='p3001'"));
            // The rejected unpaid order wrote no QC_O2 row.
            Assert.Equal("0", db.Sql("select count(*) from QC_O2 where orderid='u2000'"));
        }

        [Fact]
        public void CheckpayMapsEachCodeToItsProcedure()
        {
            site.Run(() =>
            {
                AdmConfig.checkpay("1000", "c1000");
                dbclass.checkpay("2002", "c2002");
                dbclass.checkpay(null, "cnull");
                AdmConfig.checkpay("3006", "c3006-20261213215723");
                return null;
            });
            Assert.Equal("2|2", db.Sql("select Qlevle||'|'||paytype from QC_O3 where orderid='c1000'"));
            Assert.Equal("5|5", db.Sql("select Qlevle||'|'||paytype from QC_O3 where orderid='c2002'"));
            Assert.Equal("1", db.Sql("select count(*) from QC_O4 where orderid='cnull'"));
            Assert.Equal("1", db.Sql("select count(*) from QC_O4 where orderid='c3006-20261213215723'"));
            DateTime payover = DateTime.Parse(db.Sql("select payover from QC_O3 where orderid='c1000'"));
            // Code 1000 sets payover about one hour ahead, so the window runs from 59 to 60
            // minutes.
            Assert.InRange(payover, DateTime.Now.AddMinutes(59), DateTime.Now.AddMinutes(60));
        }
    }

    /// <summary>
    /// Runs outside the "database" collection, so the stand-in is down.
    /// </summary>
    public class StandInDownTests
    {
        [Fact]
        public void ProcedureCallsWithTheDatabaseDownGiveTheirFailureValuesAndAreLogged()
        {
            SiteHost site = SiteHost.Create();
            // The same server, 127.0.0.1,1433, with "Connect Timeout=2" so each call gives up soon.
            site.Replace("QCHATWEB.config", "3C0856E767E77CC181C281D372C09F", "3C09B31466ECC0EEAFA9E4FFC6556ECCDE863AA312436A49785CCD084A46A84EF5");
            // QC_O2 gives -1, QC_51 gives null and QC_52 gives 0 when the connection fails.
            object[] r = (object[])site.Run(() => new object[] { Stored.QC_O2("o1", 1, "d1"), Stored.QC_51(1, "", "", 1, 1), Stored.QC_52(1, "", "", 1) });
            Assert.Equal(new object[] { -1, null, 0 }, r);
            // The log entry starts with "[Stored]" and a full-width colon, followed by the
            // exception type.
            Assert.Contains("[Stored]：System.Data.SqlClient.SqlException", site.Log);
        }
    }
}
