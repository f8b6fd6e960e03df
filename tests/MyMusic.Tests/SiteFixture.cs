/*
 * Starts the sites and a SQL Server once for the "Site" collection and shares them with its tests.
 * The constructor walks up from the output folder to the one holding MyMusic.slnx, picks three
 * free loopback ports, builds the URLs and connection string, runs start.sh with these values in
 * its environment, and warms up the site. Dispose runs stop.sh and removes the run folder. Exec,
 * Scalar and Query each open a new connection per call and bind their arguments through Command.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace MyMusic.Tests
{
    /// <summary>Tests that need the running sites: [Collection("Site")] and a SiteFixture constructor argument.</summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }

    /// <summary>
    /// Runs scripts/start.sh (without its build: the test project builds the sites) on free loopback ports
    /// in a temporary run folder, and scripts/stop.sh at the end.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        public const string Database = "MyMusic", User = "sa", Password = "MyMusic_2024";
        public readonly string Root, RunDir, MyMusicUrl, AppServerUrl, SqlServer, ConnectionString;
        public readonly int MyMusicPort, AppServerPort, SqlPort;

        public SiteFixture()
        {
            Root = AppDomain.CurrentDomain.BaseDirectory;
            // TrimEnd stops a trailing slash from making GetDirectoryName return the same folder
            // again.
            while (!File.Exists(Path.Combine(Root, "MyMusic.slnx")))
                Root = Path.GetDirectoryName(Root.TrimEnd('/'));
            // A fresh folder per run, passed to the scripts as RUN_DIR.
            RunDir = Path.Combine(Path.GetTempPath(), "mymusic-run-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            MyMusicPort = FreePort(); AppServerPort = FreePort(); SqlPort = FreePort();
            MyMusicUrl = "http://127.0.0.1:" + MyMusicPort + "/";
            AppServerUrl = "http://127.0.0.1:" + AppServerPort + "/";
            SqlServer = "127.0.0.1," + SqlPort;
            ConnectionString = "Data Source=" + SqlServer + ";Initial Catalog=" + Database + ";User ID=" + User + ";Password=" + Password;
            string output;
            // A non-zero exit throws with the combined output, so the fixture is never created and
            // the collection's tests fail.
            if (Script("start.sh", out output) != 0)
                throw new InvalidOperationException("start.sh failed:\n" + output);
            // Allows five minutes (300000 ms) for the first request, which compiles the site.
            new Browser(MyMusicUrl) { Timeout = 300000 }.Get("");   // the first request compiles the site
        }

        public void Dispose()
        {
            string output;
            Script("stop.sh", out output);
            // An IOException while deleting is ignored so that teardown still completes; other
            // exceptions propagate.
            try { Directory.Delete(RunDir, true); } catch (IOException) { }
        }

        /// <summary>A new browser (own cookies) on MyMusic, or on AppServer.</summary>
        public Browser MyMusic() { return new Browser(MyMusicUrl); }
        public Browser AppServer() { return new Browser(AppServerUrl); }

        /// <summary>Runs SQL on the stand-in with @p0, @p1… bound to args; returns the row count.</summary>
        public int Exec(string sql, params object[] args)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = Command(con, sql, args))
                return cmd.ExecuteNonQuery();
        }

        public object Scalar(string sql, params object[] args)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = Command(con, sql, args))
                return cmd.ExecuteScalar();
        }

        public DataTable Query(string sql, params object[] args)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = Command(con, sql, args))
            {
                DataTable t = new DataTable();
                new SqlDataAdapter(cmd).Fill(t);
                return t;
            }
        }

        /// <summary>
        /// Opens the connection itself, so callers pass a closed one; null arguments become
        /// DBNull.Value, since a parameter whose value is null is not sent to SQL Server at all.
        /// </summary>
        static SqlCommand Command(SqlConnection con, string sql, object[] args)
        {
            con.Open();
            SqlCommand cmd = new SqlCommand(sql, con);
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        int Script(string name, out string output)
        {
            ProcessStartInfo si = new ProcessStartInfo("bash", "scripts/" + name)
            {
                WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            };
            // start.sh and stop.sh read the folder and ports from these variables;
            // MYMUSIC_NO_BUILD skips the scripts' build.
            si.EnvironmentVariables["RUN_DIR"] = RunDir;
            si.EnvironmentVariables["MYMUSIC_PORT"] = MyMusicPort.ToString();
            si.EnvironmentVariables["APPSERVER_PORT"] = AppServerPort.ToString();
            si.EnvironmentVariables["SQL_PORT"] = SqlPort.ToString();
            si.EnvironmentVariables["MYMUSIC_NO_BUILD"] = "1";
            using (Process p = Process.Start(si))
            {
                // Standard error is drained asynchronously while standard output is read, so a
                // full error pipe cannot block the script.
                var err = p.StandardError.ReadToEndAsync();
                output = p.StandardOutput.ReadToEnd() + err.Result;
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>
        /// Binds port 0 so the OS picks an unused port, reads it back, then releases it for
        /// start.sh to use.
        /// </summary>
        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
