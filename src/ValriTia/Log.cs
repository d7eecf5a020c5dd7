using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;

namespace ValriTia
{
    public static class Log
    {
        /// <summary>
        /// 表示する世代数
        /// </summary>
        public static int Generation = 4;

        /// <summary>
        /// 一つの世代あたり表示する最大行
        /// </summary>
        public static int MaxLogNum = 200;

        /// <summary>
        /// ログの種別としてエラー
        /// </summary>
        public static string LogKindError = "Error";

        /// <summary>
        /// ログの種別としてインフォメーション
        /// </summary>
        public static string LogKindInfo = "Info";

        /// <summary>
        /// ログを出力するスレッドセーフのキュー
        /// </summary>
        public static Queue LogQueue = Queue.Synchronized(new Queue());

        /// <summary>
        /// デシリアライズしメモリ上に保持したログのリスト
        /// </summary>
        public static List<List<LogData>> WholeLogList = new List<List<LogData>>();

        /// <summary>
        /// ログデータを出力する
        /// </summary>
        /// <param name="prmKind">ログの種類</param>
        /// <param name="prmTitle">タイトル</param>
        /// <param name="prmDetail">詳細メッセージ</param>
        public static void Output(string prmKind, string prmTitle, string prmDetail)
        {
            //このメソッドを呼んだメソッドからの呼び出し元
            System.Diagnostics.StackFrame frame = new System.Diagnostics.StackFrame(1);
            System.Reflection.MethodBase method = frame.GetMethod();
            string methodName = method.Name;

            LogData newLogData = new LogData();
            newLogData.Date = DateTime.Now;
            newLogData.Kind = prmKind;
            newLogData.Function = methodName;
            newLogData.Title = prmTitle;
            // Vertical tab is not a legal XML 1.0 character, so it and its character reference are
            // removed. A null detail throws here.
            newLogData.Detail = prmDetail.Replace("&#xB;", "").Replace("\u000B", "");


            Log.LogQueue.Enqueue(newLogData);
        }

        public static void LogLotate(string prmLogSavePath)
        {
            try
            {
                List<LogData> logCountResult = LogFileAccess.GetLogFromXml(prmLogSavePath.Replace(".xml", "0.xml"));
                // Rotate only once generation 0 holds at least MaxLogNum entries, e.g. 200.
                if (logCountResult.Count() >= MaxLogNum)
                {
                    int genPhysical = (Generation - 1);
                    // Walk from the highest kept generation down, so with Generation 4 the moves
                    // run 3→4, 2→3, 1→2, 0→1 and each target is vacated just before it is needed.
                    for (int i = 0; i <= genPhysical; i++)
                    {
                        string oldFileName = prmLogSavePath.Replace(".xml", (genPhysical - i).ToString() + ".xml");
                        string newFileName = prmLogSavePath.Replace(".xml", (genPhysical - i + 1).ToString() + ".xml");
                        // A move is skipped when its source is absent or its target still exists.
                        if (File.Exists(oldFileName) && !File.Exists(newFileName))
                        {
                            File.Move(oldFileName, newFileName);
                        }
                    }
                    // This is the file one past the kept generations, e.g. log4.xml for log.xml;
                    // deleting it drops the oldest log.
                    string newGen0File = prmLogSavePath.Replace(".xml", (genPhysical + 1).ToString() + ".xml");
                    FileAccess.DeleteFileSync(newGen0File);
                    System.Threading.Thread.Sleep(1000);
                }
            }
            catch (Exception e)
            {
                // Failures are queued as a log entry rather than rethrown.
                Log.Output(Log.LogKindError, "ログ世代変更時にエラー発生", e.ToString());
            }
        }
    }
}
