/*
 * Unit checks of Myfuncation's validators, markup encoders, word filters, cutters, hashes,
 * reversible transforms, qcreplace and DateDiff. They also cover the SQL filters in dbclass and
 * AdmConfig. Most of these run without a site. The SQL filters and the one-argument ticket cipher
 * run inside a SiteHost request.
 */
using System;
using System.Text;
using Xunit;

namespace QCHAT_Code.Tests
{
    /// <summary>
    /// Text checks and filters, passwords and codes, and the date difference.
    /// </summary>
    public class HelperTests
    {
        [Fact]
        public void ValidatorsAcceptAndRejectAsTheirPatternsSay()
        {
            Assert.True(Myfuncation.IsValidNum("+120"));
            // "+120" passes but "0120" fails, so the pattern allows a leading sign but not a
            // leading zero.
            Assert.False(Myfuncation.IsValidNum("0120"));
            Assert.False(Myfuncation.IsValidNum("12a"));
            Assert.True(Myfuncation.IsValidPWD("abc_123"));
            Assert.False(Myfuncation.IsValidPWD("ab c"));
            Assert.True(Myfuncation.IsValidMail("li.si@qq.com"));
            Assert.False(Myfuncation.IsValidMail("li.si@qq"));
            Assert.True(Myfuncation.IsFireCode("1' or '1'='1"));
            Assert.True(Myfuncation.IsFireCode("1;shutdown"));
            Assert.False(Myfuncation.IsFireCode("zhangsan88"));
            // Only the final extension counts, and it is matched regardless of case.
            Assert.True(Myfuncation.IsImageEx("photo.2010.JPG"));
            Assert.False(Myfuncation.IsImageEx("photo.jpg.exe"));
        }

        [Fact]
        public void EncodeAndDecodeEscapeMarkup()
        {
            string encoded = Myfuncation.Encode("a<b> & \"c\" 'd'\n");
            // Encode escapes < > & and double quotes, drops single quotes and the spaces here, and
            // turns the newline into <br>. Decode restores the escapes and the newline, but the
            // dropped characters do not come back.
            Assert.Equal("a&lt;b&gt;&amp;&quot;c&quot;d<br>", encoded);
            Assert.Equal("a<b>&\"c\"d\n", Myfuncation.Decode(encoded));
        }

        [Fact]
        public void FiltersRemoveTheirWordsWhateverTheCase()
        {
            // myReplace matches regardless of case, so both "Select" and "SELECT" become x.
            Assert.Equal("x a x", Myfuncation.myReplace("Select a SELECT", "select", "x"));
            // Firecode removes &, the script tag and ; entirely, and turns % into the full-width
            // ％. Firebody keeps & < > ; and removes only the word SCRIPT.
            Assert.Equal("ab1％2", Myfuncation.Firecode("a&b<SCRIPT>;1%2"));
            Assert.Equal("a&b<>;1％2", Myfuncation.Firebody("a&b<SCRIPT>;1%2"));
            string[] r = (string[])SiteHost.Create().Run(() =>
            {
                string sql = "select * from t;DROP table t;update x;insert y;delete z";
                return new string[] { dbclass.fireselectcode(sql), AdmConfig.fireselectcode(sql), dbclass.fireupdatecode(sql), AdmConfig.fireupdatecode(sql) };
            });
            // fireselectcode removes drop, update, insert and delete but keeps select.
            // fireupdatecode removes only drop. The AdmConfig copies must give identical results.
            Assert.Equal("select * from t; table t; x; y; z", r[0]);
            Assert.Equal(r[0], r[1]);
            Assert.Equal("select * from t; table t;update x;insert y;delete z", r[2]);
            Assert.Equal(r[2], r[3]);
        }

        [Fact]
        public void CuttersShortenOnlyLongText()
        {
            // Only text longer than the limit is cut and marked. CutString trims the spaces first;
            // with a limit of 2, an eight-letter text keeps four letters, while a three-letter
            // text is left whole.
            Assert.Equal("abc…", Myfuncation.sub_str("abcdef", 3));
            Assert.Equal("ab", Myfuncation.sub_str("ab", 3));
            Assert.Equal("abcd..", Myfuncation.CutString(" abcdefgh ", 2, ".."));
            Assert.Equal("abc", Myfuncation.CutString(" abc ", 2, ".."));
        }

        [Fact]
        public void DirtyDataIsFoundAndReported()
        {
            StringBuilder bad = new StringBuilder();
            // The word list is comma-separated, and a matched word is appended to the
            // StringBuilder. An empty list matches nothing.
            Assert.True(Myfuncation.IsExitDirtyData("坏人,bad", "this is bad", bad));
            Assert.Equal("bad", bad.ToString());
            Assert.False(Myfuncation.IsExitDirtyData("坏人,bad", "好人 good", bad));
            Assert.False(Myfuncation.IsExitDirtyData("", "bad", bad));
        }

        [Fact]
        public void PasswordsHashToUpperCaseHex()
        {
            // Type 0 gives 40 uppercase hex digits, type 1 gives 32, and any other type gives an
            // empty string.
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", Myfuncation.Encrypt("abc", 0));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Myfuncation.Encrypt("abc", 1));
            Assert.Equal("", Myfuncation.Encrypt("abc", 2));
        }

        [Fact]
        public void TicketRoundTripsInTheSite()
        {
            SiteHost site = SiteHost.Create();
            string[] r = (string[])site.Run(() =>
            {
                // The one-argument Encrypt gives a ticket that differs from the text, and Decrypt
                // turns it back, including non-ASCII characters.
                string ticket = Myfuncation.Encrypt("密码pw1");
                return new string[] { ticket, Myfuncation.Decrypt(ticket) };
            });
            Assert.NotEqual("密码pw1", r[0]);
            Assert.Equal("密码pw1", r[1]);
        }

        [Fact]
        public void TransformsShiftByTheirCycleAndAreUndone()
        {
            // Seven equal letters show shifts that depend on position: the seventh letter repeats
            // the first's shift, so Transform1 cycles 1, 5, 7, 2, 4, 9 every six characters. The
            // DeTransform methods undo them for mixed Chinese, ASCII and punctuation.
            Assert.Equal("bfhcejb", Myfuncation.Transform1("aaaaaaa"));
            Assert.Equal("dgihfcd", Myfuncation.Transform3("aaaaaaa"));
            string text = "Hello,世界 123!";
            Assert.Equal(text, Myfuncation.DeTransform1(Myfuncation.Transform1(text)));
            Assert.Equal(text, Myfuncation.DeTransform3(Myfuncation.Transform3(text)));
        }

        [Fact]
        public void QcreplaceDecodesWithTheKeyOfEachConfigFile()
        {
            // Key 1 and key 2 decode different inputs to the same text. These inputs are the
            // strings that Rdb and Rdb2 read from the two config files in SiteTests.
            Assert.Equal("127.0.0.1,1433", Myfuncation.qcreplace("3C0856E767E77CC181C281D372C09F", 1));
            Assert.Equal("127.0.0.1,1433", Myfuncation.qcreplace("3C1C380C52E873D087D08CD26CEE54", 2));
            Assert.Equal("abc~xyz{}", Myfuncation.qcreplace("3CF837F01EE60AE90BF8", 1));
        }

        [Fact]
        public void DateDiffCountsEveryInterval()
        {
            DateTime start = new DateTime(2020, 1, 1);
            DateTime end = new DateTime(2021, 3, 2, 3, 4, 5);
            // Results are whole intervals of end minus start. For example, 426 days is 10227 hours
            // with the extra 3 hours, and 426 / 7 truncates to 60 weeks. Swapping the dates
            // negates the count.
            Assert.Equal(36817445, Myfuncation.DateDiff(Myfuncation.DateInterval.Second, start, end));
            Assert.Equal(613624, Myfuncation.DateDiff(Myfuncation.DateInterval.Minute, start, end));
            Assert.Equal(10227, Myfuncation.DateDiff(Myfuncation.DateInterval.Hour, start, end));
            Assert.Equal(426, Myfuncation.DateDiff(Myfuncation.DateInterval.Day, start, end));
            Assert.Equal(60, Myfuncation.DateDiff(Myfuncation.DateInterval.Week, start, end));
            Assert.Equal(14, Myfuncation.DateDiff(Myfuncation.DateInterval.Month, start, end));
            Assert.Equal(4, Myfuncation.DateDiff(Myfuncation.DateInterval.Quarter, start, end));
            Assert.Equal(1, Myfuncation.DateDiff(Myfuncation.DateInterval.Year, start, end));
            Assert.Equal(-426, Myfuncation.DateDiff(Myfuncation.DateInterval.Day, end, start));
        }
    }
}
