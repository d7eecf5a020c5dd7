using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using ValriTia;
using Xunit;

namespace DortaVio.Tests
{
    public class LogTests
    {
        /// <summary>
        /// Writes prmCount entries as a serialized List&lt;LogData&gt;, replacing any file already
        /// at prmPath.
        /// </summary>
        private static void WriteLog(string prmPath, int prmCount)
        {
            var list = new List<LogData>();
            for (int i = 0; i < prmCount; i++)
            {
                list.Add(new LogData { Date = DateTime.Now, Kind = Log.LogKindInfo, Function = "Test", Title = "t" + i, Detail = "" });
            }
            using (var fs = new FileStream(prmPath, FileMode.Create))
            {
                new XmlSerializer(typeof(List<LogData>)).Serialize(fs, list);
            }
        }

        [Fact]
        public void LogLotate_MovesAFullLogToTheNextGenerationOnly()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dortavio_log_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "log.xml");

            // One entry short of MaxLogNum is not full, so rotation must leave log0.xml where it
            // is and create no log1.xml.
            WriteLog(Path.Combine(dir, "log0.xml"), Log.MaxLogNum - 1);
            Log.LogLotate(path);
            Assert.Equal(Log.MaxLogNum - 1, LogFileAccess.GetLogFromXml(Path.Combine(dir, "log0.xml")).Count);
            Assert.False(File.Exists(Path.Combine(dir, "log1.xml")));

            // Exactly MaxLogNum entries counts as full, so log0.xml moves to log1.xml.
            WriteLog(Path.Combine(dir, "log0.xml"), Log.MaxLogNum);
            Log.LogLotate(path);
            Assert.False(File.Exists(Path.Combine(dir, "log0.xml")));
            // A missing log file reads back as an empty list, not an error.
            Assert.Empty(LogFileAccess.GetLogFromXml(Path.Combine(dir, "log0.xml")));
            Assert.Equal(Log.MaxLogNum, LogFileAccess.GetLogFromXml(Path.Combine(dir, "log1.xml")).Count);

            Directory.Delete(dir, true);
        }
    }
}
