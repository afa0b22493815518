/*
 * Static helpers for a web application: regex checks on user input, HTML-style encoding and
 * decoding, case-insensitive keyword stripping, reversible character shifts, a hex decoder keyed
 * by a fixed string, FormsAuthentication ticketing and hashing, date differences, truncation,
 * alert scripts and a banned-word scan. The class keeps no state between calls. Some methods
 * reverse others: Decode undoes Encode's entity replacements, DeTransform1 and DeTransform3 undo
 * Transform1 and Transform3, and Decrypt reads back what Encrypt(string) stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
namespace QCHAT_Code
{
    public class Myfuncation
    {
        /// <summary>
        /// Unit selector for DateDiff; there Week, Month, Quarter and Year are fixed day counts,
        /// not calendar units.
        /// </summary>
        public enum DateInterval
        {
            Second, Minute, Hour, Day, Week, Month, Quarter, Year
        }

        public Myfuncation() { }

        //验证ID
        public static bool IsValidNum(string num)
        {
            // Optional leading plus, then a positive whole number with no leading zero: "+12" and
            // "7" match, "0", "012" and "-3" do not.
            Regex reg = new Regex(@"^\+?[1-9][0-9]*$");
            return reg.IsMatch(num);
        }
        public static bool IsFireCode(string num)
        {
            Regex reg = new Regex(@"'|;|#|([\s\b+()]+([email=select%7Cupdate%7Cinsert%7Cdelete%7Cdeclare%7C@%7Cexec%7Cdbcc%7Calter%7Cdrop%7Ccreate%7Cbackup%7Cif%7Celse%7Cend%7Cand%7Cor%7Cadd%7Cset%7Copen%7Cclose%7Cuse%7Cbegin%7Cretun%7Cas%7Cgo%7Cexists)[/s/b]select|update|insert|delete|declare|@|exec|dbcc|alter|drop|create|backup|if|else|end|and|or|add|set|open|close|use|begin|retun|as|go|exists)[\s\b[/email]+]*)");
            return reg.IsMatch(num);
        }
        //验证密码
        public static bool IsValidPWD(string num)
        {
            // One or more word characters and nothing else, so an empty string or one containing a
            // space or symbol fails.
            Regex reg = new Regex(@"^\w+$");
            return reg.IsMatch(num);
        }
        //验证电子邮件地址
        public static bool IsValidMail(string num)
        {
            Regex reg = new Regex(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
            return reg.IsMatch(num);
        }


        //数据编码
        public static string Encode(string str)
        {
            // & is replaced first so the & in the entities added below is not escaped again.
            // Quotes and spaces are removed outright, which Decode cannot restore: "a b<c" becomes
            // "ab&lt;c" and decodes to "ab<c".
            str = str.Replace("&", "&amp;");
            str = str.Replace("'", "");
            str = str.Replace("\"", "&quot;");
            str = str.Replace(" ", "");
            str = str.Replace("<", "&lt;");
            str = str.Replace(">", "&gt;");
            str = str.Replace("\n", "<br>");

            return str;
        }


        /// <summary>
        /// 将DataReader对象转为DataTable对象，并关闭DataReader
        /// </summary>
        /// <param name="dataReader">DataReader对象</param>
        /// <returns>DataTable对象</returns>
        public static DataTable ConvertDataReaderToDataTable(SqlDataReader dataReader)
        {
            // Every column is typed string and every value stored through ToString, so types are
            // lost and database nulls become empty strings.
            DataTable objDataTable = new DataTable();
            DataTable objSchemaTable = dataReader.GetSchemaTable();

            try
            {
                foreach (DataRow dataRow in objSchemaTable.Rows)
                {
                    DataColumn dataColumn = new DataColumn();
                    dataColumn.DataType = typeof(string);
                    dataColumn.ColumnName = dataRow[0].ToString();
                    objDataTable.Columns.Add(dataColumn);
                }

                while (dataReader.Read())
                {
                    DataRow dataRow = objDataTable.NewRow();
                    for (int i = 0; i < objSchemaTable.Rows.Count; i++)
                    {
                        dataRow[i] = dataReader[i].ToString();
                    }
                    objDataTable.Rows.Add(dataRow);
                }

                // The reader is closed on both paths; on failure the error is logged and rethrown
                // wrapped, with the original as inner exception.
                dataReader.Close();
                return objDataTable;
            }
            catch (Exception e)
            {
                Log.error("DataReader转DataTable", e.ToString());
                dataReader.Close();
                throw new Exception("转换出错!", e);
            }
        }



        //替换
        public static string myReplace(string strSource, string strRe, string strTo)
        {
            // Case-insensitive replace: the match position in the lowercased copy is used on the
            // original, strTo is inserted, and recursion handles the rest after the match, so
            // inserted text is never rescanned. ("SeLect x", "select", "") gives " x". strRe must
            // be non-empty, since an empty pattern matches at 0 and the remainder never shrinks.
            string LCaseStr = strSource.ToLower();
            string LCaseRe = strRe.ToLower();
            int iStart = LCaseStr.IndexOf(LCaseRe);
            if (iStart != -1)
            {
                strSource = strSource.Substring(0, iStart) + strTo + myReplace(strSource.Substring(iStart + strRe.Length), strRe, strTo);
            }
            return strSource;
        }

        //关键词过滤
        public static string Firecode(string str)
        {
            // Words are removed case-insensitively one at a time in list order, then any remaining
            // % becomes full-width ％. Order matters: "sel'ect" loses the quote and then the joined
            // "select"; "%20" goes before the % step, so "a%20b" gives "ab" while "50%" gives
            // "50％".
            string words = "&‖#‖$‖|‖'‖;‖<‖>‖%20‖--‖==‖select‖update‖delete‖insert‖script‖drop‖truncate‖create‖everyone‖强奸‖死B‖口交‖肛交‖做爱‖作爱‖射精‖双P‖单P";
            string[] list = words.Split('‖');

            for (int i = 0; i < list.Length; i++)
            {
                str = myReplace(str, list[i], "");
            }
            str = str.Replace("%", "％");
            return str;
        }

        public static string Firebody(string str)
        {
            // Same removal as Firecode, but its shorter list leaves &, #, $, |, ; and angle
            // brackets in the text.
            string words = "%20‖'‖--‖==‖select‖update‖delete‖insert‖script‖drop‖truncate‖create‖everyone‖强奸‖死B‖口交‖肛交‖做爱‖作爱‖射精‖双P‖单P";
            string[] list = words.Split('‖');

            for (int i = 0; i < list.Length; i++)
            {
                str = myReplace(str, list[i], "");
            }
            str = str.Replace("%", "％");
            return str;
        }
        //取消字符编码
        public static string Decode(string str)
        {
            // &amp; is decoded last so "&amp;lt;" becomes the literal "&lt;" rather than "<".
            str = str.Replace("<br>", "\n");
            str = str.Replace("&gt;", ">");
            str = str.Replace("&lt;", "<");
            str = str.Replace("&quot;", "\"");
            str = str.Replace("&amp;", "&");

            return str;
        }
        //密码加密
        public static string Encrypt(string Password)
        {
            //Create And Set Property For FormsAuthenticationTicket
            FormsAuthenticationTicket MyTicket = new FormsAuthenticationTicket
            (Password, true, 2);

            //Encrypt The Password And Return It
            return FormsAuthentication.Encrypt(MyTicket);
        }
        /// <summary>
        /// The first hex pair seeds lastCode; each later pair is XORed with the next key character
        /// (keyIndex cycles 1 to keyLength), then the previous raw pair is subtracted, adding 255
        /// when the result would be zero or less: XOR result 10 after pair 20 gives 255 + 10 - 20 =
        /// 245. x equal to 2 picks the second key, anything else the first. str needs an even count
        /// of at least two hex digits; output has one character per pair after the first.
        /// </summary>
        public static string qcreplace(string str, int x)
        {
            string key;
            if (x != 2)
            {
                key = "eljqpjmnpoaz";
            }
            else
            {
                key = "qvchjdsyhpok";
            }

            int keyLength = key.Length;
            int keyIndex = 0;
            int code = 0;
            int value = 0;
            int i;
            string result = "";
            int lastCode = Convert.ToInt32(str.Substring(0, 2), 16);

            for (i = 2; i < str.Length; i = i + 2)
            {
                code = Convert.ToInt32(str.Substring(i, 2), 16);
                if (keyIndex < keyLength)
                {
                    keyIndex = keyIndex + 1;
                }
                else
                {
                    keyIndex = 1;
                }
                value = code ^ key[keyIndex - 1];
                if (value <= lastCode)
                {
                    value = 255 + value - lastCode;
                }
                else
                {
                    value = value - lastCode;
                }
                result = result + ((char)value);
                lastCode = code;
            }
            return result;
        }


        public static long DateDiff(DateInterval Interval, System.DateTime StartDate, System.DateTime EndDate)
        {
            long lngDateDiffValue = 0;
            System.TimeSpan TS = new System.TimeSpan(EndDate.Ticks - StartDate.Ticks);
            // Negative when EndDate precedes StartDate. Second, Minute and Hour truncate toward
            // zero; other units divide whole days by 7, 30, 90 or 365, so 100 days gives Week 14,
            // Month 3, Quarter 1, Year 0.
            switch (Interval)
            {
                case DateInterval.Second:
                    lngDateDiffValue = (long)TS.TotalSeconds;
                    break;
                case DateInterval.Minute:
                    lngDateDiffValue = (long)TS.TotalMinutes;
                    break;
                case DateInterval.Hour:
                    lngDateDiffValue = (long)TS.TotalHours;
                    break;
                case DateInterval.Day:
                    lngDateDiffValue = TS.Days;
                    break;
                case DateInterval.Week:
                    lngDateDiffValue = TS.Days / 7;
                    break;
                case DateInterval.Month:
                    lngDateDiffValue = TS.Days / 30;
                    break;
                case DateInterval.Quarter:
                    lngDateDiffValue = (TS.Days / 30) / 3;
                    break;
                case DateInterval.Year:
                    lngDateDiffValue = TS.Days / 365;
                    break;
            }
            return lngDateDiffValue;
        }
        //密码散列（SHA1或MD5）
        public static string Encrypt(string Password, int Format)
        {
            string strReturn = "";
            // 0 gives SHA1 and 1 gives MD5 as hex text; any other Format returns an empty string.
            switch (Format)
            {
                case 0:
                    strReturn = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Password, "SHA1");
                    break;
                case 1:
                    strReturn = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Password, "MD5");
                    break;
            }
            return strReturn;
        }
        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="Password">密文</param>
        /// <returns>明文</returns>
        public static string Decrypt(string Password)
        {
            // The decrypted ticket's Name is the password Encrypt(string) put there.
            return FormsAuthentication.Decrypt(Password).Name;
        }
        //截取字符串
        public static string sub_str(string subject, int lon)
        {
            // Longer strings are cut to lon characters plus an ellipsis, lon + 1 in all; a string
            // of exactly lon is returned unchanged.
            if (subject.Length > lon)
            {
                subject = subject.Substring(0, lon);
                subject += "…";
            }
            return subject;
        }
        /// <summary>
        /// 用于解密的算法1
        /// </summary>
        /// <param name="str">解密字符串</param>
        /// <returns></returns>
        public static string DeTransform1(string str)
        {
            int i = 0;
            StringBuilder sb = new StringBuilder();
            foreach (char s in str)
            {
                switch (i % 6)
                {
                    case 0:
                        sb.Append((char)(s - 1));
                        break;
                    case 1:
                        sb.Append((char)(s - 5));
                        break;
                    case 2:
                        sb.Append((char)(s - 7));
                        break;
                    case 3:
                        sb.Append((char)(s - 2));
                        break;
                    case 4:
                        sb.Append((char)(s - 4));
                        break;
                    case 5:
                        sb.Append((char)(s - 9));
                        break;
                }
                i++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// 转码算法1
        /// </summary>
        /// <param name="str">原始字符串</param>
        /// <returns></returns>
        public static string Transform1(string str)
        {
            int i = 0;
            StringBuilder sb = new StringBuilder();
            foreach (char s in str)
            {
                // Adds 1, 5, 7, 2, 4, 9 by position modulo 6, so "abc" becomes "bgj"; DeTransform1
                // subtracts the same offsets.
                switch (i % 6)
                {
                    case 0:
                        sb.Append((char)(s + 1));
                        break;
                    case 1:
                        sb.Append((char)(s + 5));
                        break;
                    case 2:
                        sb.Append((char)(s + 7));
                        break;
                    case 3:
                        sb.Append((char)(s + 2));
                        break;
                    case 4:
                        sb.Append((char)(s + 4));
                        break;
                    case 5:
                        sb.Append((char)(s + 9));
                        break;
                }
                i++;
            }
            return sb.ToString();
        }
        //截取字符串
        public static string CutString(string str, int length, string overstr)
        {
            // The budget is 2 × length bytes in Encoding.Default, the system code page. If the
            // trimmed string exceeds it, characters are appended while the prefix is under budget,
            // so the last one may overshoot by less than its width. With one-byte characters,
            // length 2 and "abcdef" give "abcd" plus overstr.
            length *= 2;
            str = str.Trim();
            byte[] bt = Encoding.Default.GetBytes(str);
            if (bt.Length > length)
            {
                string strnew = "";
                for (int i = 0; i < str.Length; i++)
                {
                    byte[] bn = Encoding.Default.GetBytes(strnew);
                    if (bn.Length >= length)
                        break;
                    strnew = strnew + str.Substring(i, 1);
                }
                return strnew + overstr;
            }
            else
            {
                return str;
            }
        }

        /// <summary>
        /// 用于解密的算法3
        /// </summary>
        /// <param name="str">解密字符串</param>
        /// <returns></returns>
        public static string DeTransform3(string str)
        {
            int i = 0;
            StringBuilder sb = new StringBuilder();
            foreach (char s in str)
            {
                // Inverse of Transform3: subtracts 3, 6, 8, 7, 5, 2 by position modulo 6.
                switch (i % 6)
                {
                    case 0:
                        sb.Append((char)(s - 3));
                        break;
                    case 1:
                        sb.Append((char)(s - 6));
                        break;
                    case 2:
                        sb.Append((char)(s - 8));
                        break;
                    case 3:
                        sb.Append((char)(s - 7));
                        break;
                    case 4:
                        sb.Append((char)(s - 5));
                        break;
                    case 5:
                        sb.Append((char)(s - 2));
                        break;
                }
                i++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// 转码算法3
        /// </summary>
        /// <param name="str">原始字符串</param>
        /// <returns></returns>
        public static string Transform3(string str)
        {
            int i = 0;
            StringBuilder sb = new StringBuilder();
            foreach (char s in str)
            {
                // Adds 3, 6, 8, 7, 5, 2 by position modulo 6, so "ab" becomes "dh".
                switch (i % 6)
                {
                    case 0:
                        sb.Append((char)(s + 3));
                        break;
                    case 1:
                        sb.Append((char)(s + 6));
                        break;
                    case 2:
                        sb.Append((char)(s + 8));
                        break;
                    case 3:
                        sb.Append((char)(s + 7));
                        break;
                    case 4:
                        sb.Append((char)(s + 5));
                        break;
                    case 5:
                        sb.Append((char)(s + 2));
                        break;
                }
                i++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// 客户端弹出信息框
        /// </summary>
        /// <param name="msg">信息</param>
        public static void Alert(System.Web.UI.Page page, string msg)
        {
            // A fresh GUID key each call keeps several alerts on one page from being merged as the
            // same script block.
            page.ClientScript.RegisterClientScriptBlock(page.GetType(), Guid.NewGuid().ToString(), "<script type='text/javascript'>alert('" + msg + "');</script>");
        }
        /// <summary>
        /// 输出提示信息，并终止当前页面执行
        /// </summary>
        /// <param name="msg">消息</param>
        public static void AlertBack(string msg)
        {
            // CompleteRequest skips the remaining pipeline events but throws nothing, so the
            // caller keeps running after this returns.
            HttpContext.Current.Response.Write("<script>alert('" + msg + "');history.back(-1);</script>");
            HttpContext.Current.ApplicationInstance.CompleteRequest();
        }
        /// <summary>
        /// 输出提示信息，页面跳转，并终止当前页面执行
        /// </summary>
        public static void AlertJump(string msg, string url)
        {
            // Like AlertBack, but the script navigates to url after the alert.
            HttpContext.Current.Response.Write("<script>alert('" + msg + "');" + "window.location='" + url + "';</script>");
            HttpContext.Current.ApplicationInstance.CompleteRequest();
        }
        /// <summary>
        /// 判断文件是不是图片
        /// </summary>
        /// <param name="fileName">文件地址</param>
        /// <returns></returns>
        public static bool IsImageEx(string fileName)
        {
            // Extension from the last dot, lowercased: "photo.JPG" matches, "a.jpeg" does not, and
            // a name without a dot fails at once.
            if (fileName.LastIndexOf('.') == -1) return false;
            string fileEx = fileName.Substring(fileName.LastIndexOf('.')).ToLower();
            List<string> imageEx = new List<string>();
            imageEx.Add(".jpg");
            imageEx.Add(".bmp");
            imageEx.Add(".png");
            imageEx.Add(".gif");
            return imageEx.Contains(fileEx);
        }

        public static bool IsExitDirtyData(string key, string text, StringBuilder badstring)
        {
            // key is comma-separated; empty and duplicate entries are skipped. firstbits marks
            // characters that start a word and bits every character in any word, indexed by char
            // code, so the scan skips positions and cuts candidates short without lookups.
            if (string.IsNullOrEmpty(key)) return false;
            Dictionary<string, object> dic = new Dictionary<string, object>();
            BitArray firstbits = new BitArray(65535);
            BitArray bits = new BitArray(65535);
            int maxLength = 0;

            foreach (string k in key.Split(','))
            {
                if (k.Length > 0 && !dic.ContainsKey(k))
                {
                    dic.Add(k, null);
                    maxLength = Math.Max(maxLength, k.Length);
                    firstbits[k[0]] = true;

                    foreach (char x in k)
                    {
                        bits[x] = true;
                    }
                }
            }

            // Each position advances to a possible word start, then tries lengths 1 up to the
            // longest word, stopping at a character no word contains; the first hit goes to
            // badstring and returns true. Key "ab,cd", text "xcd": 'x' is skipped, "c" misses,
            // "cd" hits. Empty text returns false.
            for (int i = 0; i < text.Length; i++)
            {
                while (!firstbits[text[i]])
                {
                    if (i >= text.Length - 1) break;
                    i++;
                }

                for (int j = 1; j <= Math.Min(maxLength, text.Length - i); j++)
                {
                    if (!bits[text[i + j - 1]]) break;
                    string s = text.Substring(i, j);
                    if (dic.ContainsKey(s))
                    {
                        badstring.Append(s);
                        return true;
                    }
                }
            }

            return false;
        }
	}
}
