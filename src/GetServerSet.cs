/*
 * Gives each caller its own snapshot of the system settings row, reusing a process-wide copy for a
 * short time. The constructor checks App.serverSet and drops it when stale. When needed it reloads
 * from Q_System_info through QCDB and publishes a new AppServerMode. It then copies every value
 * into this object's public fields. dbclass builds a new instance on each use and reads those
 * fields directly. Any exception is logged and swallowed, so construction never throws, and fields
 * not yet copied keep their initializer values.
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
    /// <summary>
    /// The public fields mirror AppServerMode's S1 to S14 one for one. The string fields start as
    /// empty strings rather than null, and that is what callers see if construction fails before
    /// the copy.
    /// </summary>
    public class GetServerSet
    {
        public double money_vip0;
        public double money_vip1;
        public double money_vip2;
        public double money_vip3;
        public int sktime;
        public int vip1days;
        public int vip2days;
        public int vip3days;
        public bool songvip0;
        public double cpsbd;
        public string stopip = "";
        public int pointline;
        public string onezfID = "";
        public string onezfMD5 = "";
        public GetServerSet()
        {
            try
            {
                // A cache older than 10 seconds is discarded. For example, a load stamped 12:00:00
                // is reused until 12:00:10 and reloaded after that.
                // The shared cache is read once, so another request that discards or replaces it
                // meanwhile does not change what this construction copies.
                AppServerMode serverSet = App.serverSet;
                if (serverSet != null && Myfuncation.DateDiff(Myfuncation.DateInterval.Second, serverSet.S15_updateTime, DateTime.Now) > 10)
                {
                    // The shared slot is cleared as well as the local, so later requests also
                    // reload instead of copying the stale object.
                    App.serverSet = null;
                    serverSet = null;
                }
                if (serverSet == null)
                {
                    QCDB mydb = new QCDB();
                    // top 1 with no order by returns a single row, and which row is unspecified if
                    // the table holds several. Values are read by column name below, so the order
                    // of the select list does not matter.
                    string SqlConfig = "select top 1 vip0,vip1,vip2,vip3,sktime,vip1days,vip2days,vip3days,svip0,bd,stopip,pointline,onezfID,onezfMD5 from Q_System_info";
                    DataSet dsConfig = mydb.GetDataSet(SqlConfig);
                    if (dsConfig.Tables[0].Rows.Count > 0)
                    {
                        // serverSet is published only once its fields are filled, so no request
                        // copies a partly filled one. If a conversion throws, nothing is published
                        // and the next construction loads again.
                        serverSet = new AppServerMode();
                        serverSet.S1_money_vip0 = Convert.ToDouble(dsConfig.Tables[0].Rows[0]["vip0"]);
                        serverSet.S2_money_vip1 = Convert.ToDouble(dsConfig.Tables[0].Rows[0]["vip1"]);
                        serverSet.S3_money_vip2 = Convert.ToDouble(dsConfig.Tables[0].Rows[0]["vip2"]);
                        serverSet.S4_money_vip3 = Convert.ToDouble(dsConfig.Tables[0].Rows[0]["vip3"]);
                        serverSet.S5_sktime = Convert.ToInt32(dsConfig.Tables[0].Rows[0]["sktime"]);
                        serverSet.S6_vip1days = Convert.ToInt32(dsConfig.Tables[0].Rows[0]["vip1days"]);
                        serverSet.S7_vip2days = Convert.ToInt32(dsConfig.Tables[0].Rows[0]["vip2days"]);
                        serverSet.S8_vip3days = Convert.ToInt32(dsConfig.Tables[0].Rows[0]["vip3days"]);
                        // Compared as text, so only "1" sets true. The property already defaults
                        // to false on a new object.
                        if (dsConfig.Tables[0].Rows[0]["svip0"].ToString() == "1")
                        {
                            serverSet.S9_songvip0 = true;
                        }
                        serverSet.S10_cpsbd = Convert.ToDouble(dsConfig.Tables[0].Rows[0]["bd"]);
                        serverSet.S11_stopip = dsConfig.Tables[0].Rows[0]["stopip"].ToString();
                        serverSet.S12_pointline =Convert.ToInt32(dsConfig.Tables[0].Rows[0]["pointline"]);
                        serverSet.S13_onezfID = dsConfig.Tables[0].Rows[0]["onezfID"].ToString();
                        serverSet.S14_onezfMD5 = dsConfig.Tables[0].Rows[0]["onezfMD5"].ToString();
                        // The stamp is taken after every conversion has succeeded, so the
                        // 10-second window starts once the values are complete.
                        serverSet.S15_updateTime = DateTime.Now;
                        App.serverSet = serverSet;
                    }
                    // Reached only when no exception occurred. The values have already been copied
                    // out, so nothing later depends on the DataSet.
                    dsConfig.Clear();
                    dsConfig.Dispose();
                }
                // Every copied field is a value type or an immutable string, so this instance
                // keeps its values after the cache is replaced.
                this.money_vip0 = serverSet.S1_money_vip0;
                this.money_vip1 = serverSet.S2_money_vip1;
                this.money_vip2 = serverSet.S3_money_vip2;
                this.money_vip3 = serverSet.S4_money_vip3;
                this.sktime = serverSet.S5_sktime;
                this.vip1days = serverSet.S6_vip1days;
                this.vip2days = serverSet.S7_vip2days;
                this.vip3days = serverSet.S8_vip3days;
                this.songvip0 = serverSet.S9_songvip0;
                this.cpsbd = serverSet.S10_cpsbd;
                this.stopip = serverSet.S11_stopip;
                this.pointline = serverSet.S12_pointline;
                this.onezfID = serverSet.S13_onezfID;
                this.onezfMD5 = serverSet.S14_onezfMD5;
            }
            catch (Exception e)
            {
                // Logs the full exception text under a fixed message. Since nothing propagates, a
                // caller can only tell a failed load from the field values left at their initial
                // state.
                Log.error("读取数据库系统配置", e.ToString());
            }
        }

    }
}
