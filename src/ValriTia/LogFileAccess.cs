using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Threading;

namespace ValriTia
{
    public static class LogFileAccess
    {
        /// <summary>
        /// XMLファイルを読込み、ログのリストを返却する
        /// </summary>
        /// <returns>List&lt;LogData&gt;</returns>
        public static List<LogData> GetLogFromXml(string prmPath)
        {
            List<LogData> retLogList = new List<LogData>();
            int tryCount = 0;
            string errDetail = "";

            // A missing file yields an empty list and logs nothing.
            if (!File.Exists(prmPath))
            {
                return retLogList;
            }

            // Up to five attempts, one second apart. FileShare.ReadWrite lets the file be read
            // while another process has it open. A read that catches a half-written file fails to
            // deserialize and is retried.
            for (tryCount = 0; tryCount < 5; tryCount++)
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(List<LogData>));
                try
                {
                    using (FileStream fs = new FileStream(prmPath, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                    {
                        retLogList = (List<LogData>)deserializer.Deserialize(fs);
                    }
                }
                catch (Exception e)
                {
                    errDetail = e.ToString();
                    Thread.Sleep(1000);
                    continue;
                }

                break;
            }
            // After five failures the returned list is the initial empty one. The log holds only
            // the last exception.
            if (tryCount >= 5)
            {
                Log.Output(Log.LogKindError, "ログファイル読み出しエラー", "リトライ回数：" + tryCount + "\n" + errDetail);
            }
            return retLogList;
        }
    }
}
