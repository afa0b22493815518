/*
 * Creates a separate ASP.NET application domain for each call to Create. The site folder is copied
 * to a new temp folder along with the library and test assemblies, and ApplicationHost returns a
 * SiteHost proxy that lives in that domain. Calls on the proxy run there, so static state such as
 * App's caches and Output belong to that site alone. Run builds one request context and calls the
 * job on the same thread, and its result is passed back across the domain boundary.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;

namespace QCHAT_Code.Tests
{
    /// <summary>
    /// The library in a real ASP.NET app domain on a fresh copy of site/: Run sets up one request
    /// (Request, Response, Session, ApplicationInstance) and calls the job inside it.
    /// </summary>
    public class SiteHost : MarshalByRefObject
    {
        /// <summary>
        /// Static per app domain. Begin replaces it on every Run, and jobs read it after
        /// Response.Flush.
        /// </summary>
        public static StringWriter Output;

        public static SiteHost Create()
        {
            string dir = Path.Combine(Path.GetTempPath(), "qchat-site-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(FindRoot(), "site"), dir);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // The new domain loads assemblies from the site's bin folder, so the library and this
            // test assembly are copied there, overwriting any copies.
            File.Copy(Path.Combine(bin, "QCHAT_Code.dll"), Path.Combine(dir, "bin", "QCHAT_Code.dll"), true);
            File.Copy(typeof(SiteHost).Assembly.Location, Path.Combine(dir, "bin", Path.GetFileName(typeof(SiteHost).Assembly.Location)), true);
            return (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", dir);
        }

        public string Dir
        {
            get { return HttpRuntime.AppDomainAppPath; }
        }

        public string Log
        {
            get
            {
                // The file is named by the current month and day. A missing file reads as an empty
                // string, so an empty Log means nothing was logged that day.
                string file = Path.Combine(Dir, "logs", DateTime.Now.ToString("MMdd") + ".log");
                return File.Exists(file) ? File.ReadAllText(file) : "";
            }
        }

        /// <summary>
        /// Edits a file of this site's copy, e.g. a node of config.config.
        /// </summary>
        public void Replace(string file, string from, string to)
        {
            string path = Path.Combine(Dir, file);
            string text = File.ReadAllText(path);
            // Throwing when the text is absent makes a mistyped edit fail the test instead of
            // silently changing nothing.
            if (!text.Contains(from))
            {
                throw new ArgumentException(from + " is not in " + file);
            }
            File.WriteAllText(path, text.Replace(from, to));
        }

        public object Run(Func<object> job)
        {
            Begin();
            return job();
        }

        void Begin()
        {
            Output = new StringWriter();
            // The request is for default.aspx with an empty query string, and its output goes to
            // the fresh Output writer.
            HttpContext context = new HttpContext(new SimpleWorkerRequest("default.aspx", "", Output));
            // Adds a new in-process session with a 20-minute timeout and cookie mode.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            context.ApplicationInstance = new HttpApplication();
            // Only the calling thread gets this context, so threads a job starts must set
            // HttpContext.Current themselves.
            HttpContext.Current = context;
        }

        public override object InitializeLifetimeService()
        {
            // A null lease keeps the cross-domain proxy alive for as long as the tests hold it,
            // instead of expiring after the default idle time.
            return null;
        }

        public static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output folder to the first folder that holds both site and
            // src. If none exists, GetDirectoryName eventually returns null and Path.Combine
            // throws.
            while (!Directory.Exists(Path.Combine(dir, "site")) || !Directory.Exists(Path.Combine(dir, "src")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            Directory.CreateDirectory(Path.Combine(to, "bin"));
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // Keeps each file's path relative to the source, so nested folders are recreated
                // under the target.
                string target = to + file.Substring(from.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }
    }
}
