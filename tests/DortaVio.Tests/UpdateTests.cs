using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ValriTia;
using Xunit;

namespace DortaVio.Tests
{
    /// <summary>
    /// A real FTP server (Debian's python3-pyftpdlib) serving a temporary folder on a free port.
    /// </summary>
    public class FtpServerFixture : IDisposable
    {
        /// <summary>
        /// One folder and server per test class through IClassFixture; Dispose removes both.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "dortavio_ftp_" + Guid.NewGuid().ToString("N"));
        public readonly string Url;
        private readonly Process server;

        public FtpServerFixture()
        {
            Directory.CreateDirectory(Folder);
            int port = ApiServerFixture.FreePort();
            Url = "ftp://127.0.0.1:" + port + "/";
            server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + port + " -d " + Folder) { UseShellExecute = false, RedirectStandardError = true });
            // Polls up to 100 times at 100 ms (about 10 s) until the port accepts. If it never
            // does, the constructor still returns and the first request fails.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            // The server is stopped before its served folder is deleted.
            server.Kill();
            Directory.Delete(Folder, true);
        }
    }

    public class UpdateTests : IClassFixture<FtpServerFixture>
    {
        private readonly FtpServerFixture ftp;

        public UpdateTests(FtpServerFixture prmFtp)
        {
            ftp = prmFtp;
        }

        [Fact]
        public void DownloadFileFromFtp_FetchesAFile_AndThrowsForAMissingOne()
        {
            // Written straight into the served folder, so it is downloadable at Url plus the same
            // name.
            File.WriteAllText(Path.Combine(ftp.Folder, Define.UpScheduleFileName), "<UpSchedule />");
            string dest = Path.GetTempFileName();

            FtpAccess.DownloadFileFromFtp(dest, ftp.Url + Define.UpScheduleFileName);
            Assert.Equal("<UpSchedule />", File.ReadAllText(dest));

            // A file absent on the server surfaces as a WebException from the FTP request.
            Assert.Throws<WebException>(() => FtpAccess.DownloadFileFromFtp(dest, ftp.Url + "DortaVio.exe"));
            File.Delete(dest);
        }

        [Fact]
        public void UpSchedule_WrittenIsReadBack_AndAMissingOrBrokenFileGivesAnEmptySchedule()
        {
            string path = Path.Combine(Path.GetTempPath(), "UpSchedule_" + Guid.NewGuid().ToString("N") + ".xml");
            UpScheduleFileAccess.SetUpScheduleToXml(new UpSchedule { Version = "1.0.0.9", ExecutionDate = new DateTime(2026, 12, 1) }, path);

            UpSchedule schedule = UpScheduleFileAccess.GetUpScheduleFromXml(path);
            Assert.Equal("1.0.0.9", schedule.Version);
            Assert.Equal(new DateTime(2026, 12, 1), schedule.ExecutionDate);

            File.Delete(path);
            // A missing file yields a non-null schedule with a null Version.
            Assert.Null(UpScheduleFileAccess.GetUpScheduleFromXml(path).Version);

            File.WriteAllText(path, "<UpSchedule><Version>1.0.0.9");
            Assert.Null(UpScheduleFileAccess.GetUpScheduleFromXml(path).Version);
            // Opening with FileShare.None throws if the reader still holds the broken file open
            // after failing to parse it.
            new FileStream(path, FileMode.Open, System.IO.FileAccess.ReadWrite, FileShare.None).Dispose();
            File.Delete(path);
        }
    }
}
