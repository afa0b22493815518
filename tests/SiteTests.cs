/*
 * Checks settings read from the files in the site copy. These are Myconfig's web settings from
 * config.config, their decoding and ten-second cache in App.clientSet, single-node reads, the
 * connection strings decoded by Myconfig and AdmConfig, the site id from WebKey, and prices for
 * the 3000 codes. Edits made with Replace touch only the test's own site, since every test
 * instance creates a fresh one.
 */
using System;
using Xunit;

namespace QCHAT_Code.Tests
{
    /// <summary>
    /// Web settings, single settings, connection strings, the site id and the 3000-3006 prices: the
    /// settings files in site/.
    /// </summary>
    [Collection("database")]
    public class SiteTests
    {
        SiteHost site = SiteHost.Create();

        [Fact]
        public void WebSettingsComeFromConfigConfig()
        {
            string[] r = (string[])site.Run(() =>
            {
                Myconfig c = new Myconfig();
                return new string[] { c.thetel, c.theqq, c.cpsurl, c.weburl, c.sendpoint.ToString(), c.webkey, c.moneyStr,
                    c.pay.M3000 + "," + c.pay.M3003 + "," + c.pay.M3006, c.webtitle, c.cpstitle, c.cpsqq, c.cpscheck,
                    c.PayChannel.ToString(), c.SuccessOrder.ToString(), c.PaymentKey, c.PaymentURL, c.CallBackURL,
                    (App.clientSet.webUrl == c.weburl).ToString() };
            });
            Assert.Equal(new string[] { "010-88886666", "800001", "http://127.0.0.1:8080/cps/", "http://127.0.0.1:8080/", "10", "1",
                "10,20,30,50,100,200,500", "10,50,500", "QCHAT 聊天", "QCHAT 推广", "800002", "1", "1", "1", "qchatpaykey",
                "http://127.0.0.1:8080/pay/", "http://127.0.0.1:8080/payreturn.aspx", "True" }, r);
            Assert.Equal("", site.Log);
        }

        [Fact]
        public void WebSettingsAreDecodedAndCachedForTenSeconds()
        {
            // The title is escaped twice. XML parsing leaves &lt;QCHAT&gt;, and Myconfig decodes
            // those entities once more to give <QCHAT>.
            site.Replace("config.config", "QCHAT 聊天", "&amp;lt;QCHAT&amp;gt;");
            Assert.Equal("<QCHAT>", site.Run(() => new Myconfig().webtitle));
            site.Replace("config.config", "&amp;lt;QCHAT&amp;gt;", "新标题");
            // The second edit is not seen yet because the settings are cached. Setting UpdateTime
            // 11 seconds back makes the next read reload the file.
            Assert.Equal("<QCHAT>", site.Run(() => new Myconfig().webtitle));
            Assert.Equal("新标题", site.Run(() =>
            {
                App.clientSet.UpdateTime = DateTime.Now.AddSeconds(-11);
                return new Myconfig().webtitle;
            }));
        }

        [Fact]
        public void ABadSendPointIsLogged()
        {
            site.Replace("config.config", "<SendPoint>10</SendPoint>", "<SendPoint>ten</SendPoint>");
            // A non-numeric SendPoint throws FormatException while loading. The error is logged
            // and sendpoint stays 0.
            Assert.Equal(0, site.Run(() => new Myconfig().sendpoint));
            Assert.Contains("[加载WEB配置]：System.FormatException", site.Log);
        }

        [Fact]
        public void SingleSettingsAreReadAndAMissingNodeGivesEmptyAndIsLogged()
        {
            // The same double escaping applies to quotes. A missing node in either file returns
            // empty and logs a NullReferenceException.
            site.Replace("config.config", "800002", "&amp;quot;8&amp;quot;");
            string[] r = (string[])site.Run(() => new string[] { Myconfig.GetWebXml("CPSQQ"), Myconfig.GetClientXml("ServerUrl"),
                Myconfig.GetWebXml("NoSuchNode"), Myconfig.GetClientXml("NoSuchNode") });
            Assert.Equal(new string[] { "\"8\"", "http://127.0.0.1:8080/", "", "" }, r);
            Assert.Contains("[加载WEB配置]：System.NullReferenceException", site.Log);
            Assert.Contains("[加载客户端配置]：System.NullReferenceException", site.Log);
        }

        [Fact]
        public void ConnectionStringsDecodeFromBothConfigFiles()
        {
            string[] r = (string[])site.Run(() => new string[] { Myconfig.Rdb(1, 1), Myconfig.readconn(), AdmConfig.Rdb2(1, 1), AdmConfig.readconn2() });
            // Rdb and Rdb2 return the stored text unchanged, the inputs that qcreplace decodes in
            // HelperTests. readconn and readconn2 decode both into the same connection string.
            Assert.Equal("3C0856E767E77CC181C281D372C09F", r[0]);
            Assert.Equal("server=127.0.0.1,1433;database=QCHAT2010;uid=sa;pwd=Qchat#2010", r[1]);
            Assert.Equal("3C1C380C52E873D087D08CD26CEE54", r[2]);
            Assert.Equal(r[1], r[3]);
        }

        [Fact]
        public void SiteIdIsWebKeyAndANonNumberIsLogged()
        {
            Assert.Equal(1, site.Run(() => dbclass.gethostid()));
            SiteHost other = SiteHost.Create();
            other.Replace("config.config", "<WebKey>1</WebKey>", "<WebKey>abc</WebKey>");
            // A non-numeric WebKey gives 0, and the log names the node with the bad value
            // appended.
            Assert.Equal(0, other.Run(() => dbclass.gethostid()));
            Assert.Contains("[获取分站IDabc]：System.FormatException", other.Log);
        }

        [Fact]
        public void PaymentCodesArePricedFromConfigConfig()
        {
            object[] r = (object[])site.Run(() => new object[] { dbclass.checkmoney("3001"), dbclass.checkmoneysm("3006"),
                dbclass.checkmoney("9999"), dbclass.checkmoneysm("9999"), dbclass.checkmoney(null) });
            // Codes 3000 to 3006 index the pay list, so 3001 gives 20 and 3006 gives 500,
            // described by amount only. An unknown code gives 0 and "", and null gives 0.
            Assert.Equal(new object[] { 20.0, "您当前选择充值金额：500.00元", 0.0, "", 0.0 }, r);
        }
    }
}
