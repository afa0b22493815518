using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace QCHAT_Code.Tests
{
    /// <summary>
    /// Runs stubs/sqlserver.py on a fresh data folder at the address QCHATWEB.config names
    /// (127.0.0.1,1433) while the tests of the "database" collection run.
    /// </summary>
    public class StandIn : IDisposable
    {
        public const string ConnectionString = "server=127.0.0.1,1433;database=QCHAT2010;uid=sa;pwd=test";
        Process process;

        public StandIn()
        {
            string root = SiteHost.FindRoot();
            string data = Path.Combine(Path.GetTempPath(), "qchat-db-" + Guid.NewGuid().ToString("N"));
            process = Process.Start(new ProcessStartInfo("python3", "stubs/sqlserver.py 1433 " + data) { WorkingDirectory = root, UseShellExecute = false });
            for (int i = 0; ; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", 1433).Close();
                    break;
                }
                catch (SocketException)
                {
                    if (i == 100) throw;
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Runs SQL on the stand-in as the test's own client and returns the first value, as text.
        /// </summary>
        public string Sql(string sql)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                return Convert.ToString(new SqlCommand(sql, connection).ExecuteScalar());
            }
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }

    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<StandIn>
    {
    }
}
