/*
 * Appends timestamped error entries to a per-day log file under the web application's logs folder.
 */
using System;
using System.IO;
using System.Web;

namespace QCHAT_Code
{
    /// <summary>
    /// 日志类
    /// </summary>
    public class Log
    {
        public Log()
        { 
        }


        /// <summary>
        /// 记录日志的文件名
        /// </summary>
        public static string FILE_NAME
        {
            // The name uses only month and day, so the same date in a later year appends to the
            // same file; mapping the folder needs a current HTTP request.
            get { return HttpContext.Current.Server.MapPath("~/logs") + "//" + DateTime.Now.ToString("MMdd") + ".log"; }
        }


        /// <summary>
        /// 错误日志
        /// <param name="message">错误信息</param>
        /// </summary>
        public static void error(string Node, string message)
        {
            // Any failure, including a call outside an HTTP request, is swallowed, so logging
            // never throws to the caller.
            try
            {
                // The name is taken once, so the check and the write use the same day's file.
                string fileName = FILE_NAME;
                if (File.Exists(fileName))
                {
                    using (StreamWriter sr = File.AppendText(fileName))
                    {
                        // Only appended entries get the separator line; the first entry of a new
                        // file has none.
                        sr.WriteLine("------------------------------------");
                        sr.WriteLine("[" + DateTime.Now.ToString() + "][" + Node + "]：" + message);
                    }
                }
                else
                {
                    using (StreamWriter sw = File.CreateText(fileName))
                    {
                        sw.WriteLine("[" + DateTime.Now.ToString() + "][" + Node + "]：" + message);
                    }
                }
            }catch
            {
                
            }
           
        }


    }
}
