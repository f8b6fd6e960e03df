/*
 * Starts a database server process on a free loopback port, with a database file in a new
 * temporary folder. It then points PubConstant's connection settings at that server; Dispose tears
 * both down. The settings are written only after the server reports "listening on", so nothing
 * connects before it is ready. Both output streams of the child process are read to the end for
 * its whole life.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using MyMusic.DBUtility;

namespace MyMusic.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a free loopback port with a fresh database in a temporary folder,
    /// points PubConstant (and so DbHelperSQL, DAL, BLL) at it, and stops it at the end.
    /// </summary>
    public class DbFixture : IDisposable
    {
        public readonly string Dir;
        readonly Process server;

        public DbFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries to the folder that holds MyMusic.slnx. TrimEnd keeps
            // a trailing slash from making GetDirectoryName return the same folder.
            while (!File.Exists(Path.Combine(root, "MyMusic.slnx")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            Dir = Path.Combine(Path.GetTempPath(), "mymusic-db-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Dir);
            // Binding to port 0 lets the system pick a free port. The listener is stopped right
            // away so the server can bind that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            ProcessStartInfo si = new ProcessStartInfo("mono", string.Format(
                "\"{0}\" --port {1} --db \"{2}\" --database MyMusic --user sa --password Lib_2024 --schema \"{3}\"",
                Path.Combine(root, "stubs/SqlServer/bin/Debug/SqlServer.exe"), port, Path.Combine(Dir, "MyMusic.db"),
                Path.Combine(root, "004_MyMusic/src/App_Data/MyMusic.sql")))
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            server = Process.Start(si);
            // Standard error is read and dropped so the child cannot block on a full pipe. The
            // rest of standard output is drained later for the same reason.
            server.ErrorDataReceived += delegate { };
            server.BeginErrorReadLine();
            string line;
            while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith("listening on")) { }
            // A null line means standard output closed before the server reported that it was
            // listening.
            if (line == null)
                throw new InvalidOperationException("SqlServer stand-in did not start");
            System.Threading.Tasks.Task.Run(() => server.StandardOutput.ReadToEnd());
            PubConstant.SetAppSetting("ConnectionString", "Data Source=127.0.0.1," + port + ";Initial Catalog=MyMusic;User ID=sa;Password=Lib_2024");
            PubConstant.SetAppSetting("ConStringEncrypt", "false");
            PubConstant.SetAppSetting("ModelCache", "30");
        }

        public void Dispose()
        {
            // Pooled connections are cleared before the server is killed. Kill throws
            // InvalidOperationException when the process has already ended. An IOException leaves
            // the folder in place.
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            try { server.Kill(); server.WaitForExit(5000); } catch (InvalidOperationException) { }
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
