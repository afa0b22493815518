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
    /// Each construction refreshes the shared App.serverSet if it is stale and then copies it into
    /// these fields. An instance never changes after construction.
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
                if (App.serverSet != null && Myfuncation.DateDiff(Myfuncation.DateInterval.Second, App.serverSet.S15_updateTime, DateTime.Now) > 10)
                {
                    App.serverSet = null;
                }
                if (App.serverSet == null)
                {
                    QCDB mydb = new QCDB();
                    string SqlConfig = "select top 1 vip0,vip1,vip2,vip3,sktime,vip1days,vip2days,vip3days,svip0,bd,stopip,pointline,onezfID,onezfMD5 from Q_System_info";
                    DataSet dsConfig = mydb.GetDataSet(SqlConfig);
                    // With no row, serverSet stays null. The copy below then throws, and the catch
                    // logs it, leaving every field at its default.
                    if (dsConfig.Tables[0].Rows.Count > 0)
                    {
                        // serverSet is published before its fields are filled. If a conversion
                        // throws, the partly filled object keeps DateTime.MinValue as its time, so
                        // the next construction discards and reloads it.
                        App.serverSet = new AppServerMode();
                        App.serverSet.S1_money_vip0 = Convert.ToDouble(dsConfig.Tables[0].Rows[0]["vip0"]);
                        App.serverSet.S2_money_vip1 = Convert.ToDouble(dsConfig.Tables[0].Rows[0]["vip1"]);
                        App.serverSet.S3_money_vip2 = Convert.ToDouble(dsConfig.Tables[0].Rows[0]["vip2"]);
                        App.serverSet.S4_money_vip3 = Convert.ToDouble(dsConfig.Tables[0].Rows[0]["vip3"]);
                        App.serverSet.S5_sktime = Convert.ToInt32(dsConfig.Tables[0].Rows[0]["sktime"]);
                        App.serverSet.S6_vip1days = Convert.ToInt32(dsConfig.Tables[0].Rows[0]["vip1days"]);
                        App.serverSet.S7_vip2days = Convert.ToInt32(dsConfig.Tables[0].Rows[0]["vip2days"]);
                        App.serverSet.S8_vip3days = Convert.ToInt32(dsConfig.Tables[0].Rows[0]["vip3days"]);
                        if (dsConfig.Tables[0].Rows[0]["svip0"].ToString() == "1")
                        {
                            App.serverSet.S9_songvip0 = true;
                        }
                        App.serverSet.S10_cpsbd = Convert.ToDouble(dsConfig.Tables[0].Rows[0]["bd"]);
                        App.serverSet.S11_stopip = dsConfig.Tables[0].Rows[0]["stopip"].ToString();
                        App.serverSet.S12_pointline =Convert.ToInt32(dsConfig.Tables[0].Rows[0]["pointline"]);
                        App.serverSet.S13_onezfID = dsConfig.Tables[0].Rows[0]["onezfID"].ToString();
                        App.serverSet.S14_onezfMD5 = dsConfig.Tables[0].Rows[0]["onezfMD5"].ToString();
                        App.serverSet.S15_updateTime = DateTime.Now;
                    }
                    // Cleared and disposed whether or not a row was found.
                    dsConfig.Clear();
                    dsConfig.Dispose();
                }
                this.money_vip0 = App.serverSet.S1_money_vip0;
                this.money_vip1 = App.serverSet.S2_money_vip1;
                this.money_vip2 = App.serverSet.S3_money_vip2;
                this.money_vip3 = App.serverSet.S4_money_vip3;
                this.sktime = App.serverSet.S5_sktime;
                this.vip1days = App.serverSet.S6_vip1days;
                this.vip2days = App.serverSet.S7_vip2days;
                this.vip3days = App.serverSet.S8_vip3days;
                this.songvip0 = App.serverSet.S9_songvip0;
                this.cpsbd = App.serverSet.S10_cpsbd;
                this.stopip = App.serverSet.S11_stopip;
                this.pointline = App.serverSet.S12_pointline;
                this.onezfID = App.serverSet.S13_onezfID;
                this.onezfMD5 = App.serverSet.S14_onezfMD5;
            }
            catch (Exception e)
            {
                // On any failure, the numbers stay 0 and songvip0 false. The three initialised
                // strings stay empty and stopip stays empty too.
                Log.error("读取数据库系统配置", e.ToString());
            }
        }

    }
}
