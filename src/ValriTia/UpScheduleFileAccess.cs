using System;
using System.Xml.Serialization;
using System.IO;
using System.Threading;

namespace ValriTia
{
    public static class UpScheduleFileAccess
    {
        /// <summary>
        /// XMLファイルを読込み、ベンリー更新スケジュールの設定を返却する
        /// </summary>
        /// <returns>UpSchedule</returns>
        public static UpSchedule GetUpScheduleFromXml(string prmPath)
        {
            // Returned as-is when every attempt fails, so callers always get an instance, never
            // null.
            UpSchedule retUpSchedule = new UpSchedule();
            int tryCount = 0;
            string errDetail = "";

            // Up to five read attempts. A read failure waits one second before the next try, so a
            // failing read costs about five seconds.
            for (tryCount = 0; tryCount < 5; tryCount++)
            {
                // A missing file is not waited on: all five passes fall through, the error is
                // logged with an empty detail, and the default instance is returned.
                if (File.Exists(prmPath))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(UpSchedule));
                    try
                    {
                        // FileShare.ReadWrite lets the read open the file even while another
                        // handle has it open for writing.
                        using (FileStream fs = new FileStream(prmPath, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                        {
                            retUpSchedule = (UpSchedule)deserializer.Deserialize(fs);
                        }
                    }
                    catch (Exception e)
                    {
                        errDetail = e.ToString();
                        Thread.Sleep(1000);
                        continue;
                    }                    

                    // Only a successful read reaches here, leaving tryCount below 5 so no error is
                    // logged.
                    break;

                }
            }
            if (tryCount >= 5)
            {
                Log.Output(Log.LogKindError, "バージョン情報ファイル読み出しエラー", "リトライ回数：" + tryCount + "\n" + errDetail);
            }
            return retUpSchedule;
        }

        /// <summary>
        /// XMLファイルへ、ベンリー更新スケジュールの設定を書き込む
        /// </summary>
        public static void SetUpScheduleToXml(UpSchedule prmUpSchedule, string prmPath)
        {
            // OpenOrCreate does not truncate, so a shorter new XML would leave old trailing bytes.
            // Deleting first keeps the file to exactly what is serialized.
            FileAccess.DeleteFileSync(prmPath);

            XmlSerializer serializer = new XmlSerializer(typeof(UpSchedule));
            try
            {
                using (FileStream fs = new FileStream(prmPath, FileMode.OpenOrCreate))
                {
                    serializer.Serialize(fs, prmUpSchedule);
                }
            }
            catch (Exception e)
            {
                Log.Output(Log.LogKindError, "バージョン情報ファイル書き込みエラー", e.ToString());
            }
        }
    }
}
