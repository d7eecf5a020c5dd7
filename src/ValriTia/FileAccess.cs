/*
 * Static helpers for local file work: deleting a file, deleting a directory tree depth-first,
 * clearing a file's read-only flag, and reading or overwriting a whole text file as Shift_JIS. The
 * methods share no state. DeleteDirectorySync calls DeleteFileSync for each file and calls itself
 * for each subdirectory, so every folder is emptied before it is removed.
 */
using System.IO;
using System.Text;

namespace ValriTia
{
    public class FileAccess
    {
        /// <summary>
        /// フォルダ・ファイル削除
        /// </summary>
        /// <param name="path"></param>
        /// <param name="recursive"></param>
        public static void DeleteDirectorySync(string path, bool recursive)
        {
            // Without recursive the directory must already be empty, because Directory.Delete with
            // false throws IOException when it still holds entries.
            if (recursive)
            {
                // Both listings are taken before anything is deleted and cover only the top level
                // of path; deeper levels are listed by the recursive calls.
                string[] fs = Directory.GetFiles(path);
                //フォルダを再帰的に削除する
                string[] ds = Directory.GetDirectories(path);

                // Attributes are reset before each delete because File.Delete refuses a read-only
                // file.
                foreach (string f in fs)
                {
                    //FileAttributes.Normalは属性が何もないことを示すので、
                    //すべての属性のビットを落とす
                    File.SetAttributes(f, FileAttributes.Normal);

                    //ファイルを削除する
                    DeleteFileSync(f);
                }

                foreach (string d in ds)
                {
                    // Each subdirectory is emptied and removed before the parent's own
                    // non-recursive Delete below, which needs the parent to be empty.
                    DeleteDirectorySync(d, true);
                }
            }

            //フォルダを削除する
            Directory.Delete(path, false);

            // Blocks the calling thread, polling without any sleep, until Directory.Exists reports
            // the folder gone, so the caller sees it deleted on return.
            while (Directory.Exists(path)) { }
        }


        /// <summary>
        /// パスで指定されたファイルを同期的に削除する
        /// </summary>
        /// <param name="path"></param>
        public static void DeleteFileSync(string path)
        {
            File.Delete(path);
        }

        /// <summary>
        /// 読み取りオンリー属性をなしに
        /// </summary>
        /// <param name="prmFileName"></param>
        /// <returns></returns>
        public static void SetNoReadOnly(string prmFileName)
        {
            // A missing file is left alone without error. Only the ReadOnly bit is cleared; other
            // bits such as Hidden keep their values.
            if (File.Exists(prmFileName))
            {
                //現在のファイルの属性（FileAttributes型）を取得する
                FileAttributes attributes = File.GetAttributes(prmFileName);

                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    //読み取り専用属性を削除する
                    attributes &= ~FileAttributes.ReadOnly;
                    File.SetAttributes(prmFileName, attributes);
                }
            }
        }

        /// <summary>
        /// ファイルを読み込みSTRINGで返す
        /// </summary>
        /// <param name="prmFilePath"></param>
        /// <returns></returns>
        public static string ReadFile(string prmFilePath)
        {
            string Result = "";

            // A missing file gives an empty string, the same result as an empty file.
            if (File.Exists(prmFilePath))
            {
                // Decoded as Shift_JIS, the same encoding WriteTextFile uses, so text written
                // there reads back unchanged.
                using (StreamReader sr = new StreamReader(prmFilePath, Encoding.GetEncoding("shift_jis")))
                {
                    Result = sr.ReadToEnd();
                    sr.Close();
                }
            }

            return Result;
        }

        /// <summary>
        /// ファイルに書き込み
        /// </summary>
        /// <param name="prmFilePath"></param>
        /// <param name="prmText"></param>
        public static bool WriteTextFile(string prmFilePath, string prmText)
        {
            bool Result = true;
            // append is false, so an existing file is overwritten. The file is opened outside the
            // try, so a bad path or a missing folder throws to the caller instead of returning
            // false.
            using (System.IO.StreamWriter myStreamWriter = new System.IO.StreamWriter(prmFilePath,
                false, Encoding.GetEncoding("shift_jis")))
            {
                try
                {
                    myStreamWriter.Write(prmText);
                }
                catch
                {
                    // Only a failure of Write itself is reported as false.
                    Result = false;
                }
            }

            return Result;
        }
    }
}
