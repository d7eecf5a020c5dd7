// PhpApiServer: a stand-in for the company's PHP/MySQL API server, which cannot be had here. It is not that server:
// it answers what ValriTia.PhpAccess posts to …/table:NAME/mode:MODE/ (whatever the host) from tables kept in memory,
// loaded at start from a JSON seed file. Usage: PhpApiServer.exe PORT [seed.json]; clients reach it through
// http_proxy=http://127.0.0.1:PORT (or, in-process, WebRequest.DefaultWebProxy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace PhpApiServer
{
    using Row = Dictionary<string, string>;

    public class PhpApiServer
    {
        /// <summary>The shared AES-128 key of the protocol (UTF-8 bytes of a 16-character constant).</summary>
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("PLACEHOLDER_KEY_");

        /// <summary>The id column that an update without "key" is matched on.</summary>
        private static readonly Dictionary<string, string> IdColumns = new Dictionary<string, string>
        {
            { "m_shop", "shop_id" }, { "m_theme", "theme_id" }, { "m_server", "server_id" },
            { "t_timerank_schedule", "theme_id" }, { "m_customer", "belmenia_id" },
        };

        private static readonly Regex TableMode = new Regex(@"table:([^/]+)/mode:([^/]+)/?$");

        private readonly HttpListener listener = new HttpListener();
        private readonly object sync = new object();
        private Dictionary<string, List<Row>> tables = new Dictionary<string, List<Row>>();

        public PhpApiServer(int prmPort)
        {
            listener.Prefixes.Add("http://*:" + prmPort + "/");
        }

        public static void Main(string[] args)
        {
            var server = new PhpApiServer(int.Parse(args[0]));
            if (args.Length > 1)
            {
                server.Load(File.ReadAllText(args[1]));
            }
            server.Start();
            Console.WriteLine("PhpApiServer listening on port " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Replaces every table with those of a seed: {"table": [{column: value, …}, …], …}.</summary>
        public void Load(string prmSeedJson)
        {
            var seed = new JavaScriptSerializer().Deserialize<Dictionary<string, ArrayList>>(prmSeedJson);
            lock (sync)
            {
                tables = seed.ToDictionary(t => t.Key, t => t.Value.Cast<Dictionary<string, object>>().Select(ToRow).ToList());
            }
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string answer;
                try
                {
                    answer = Answer(context.Request.Url.AbsolutePath, body);
                }
                catch (Exception e)
                {
                    // an undecryptable body, bad JSON, an update without its key column
                    answer = "error: " + e.Message;
                }
                byte[] reply = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = reply.Length;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        /// <summary>The reply to one POST: encrypted rows for find/select, "0" for a write that succeeded, else an error text.</summary>
        private string Answer(string prmPath, string prmBody)
        {
            Match m = TableMode.Match(prmPath);
            if (!m.Success)
            {
                return "error: no table:NAME/mode:MODE/ in " + prmPath;
            }
            string table = m.Groups[1].Value;
            string mode = m.Groups[2].Value;
            if (mode == "find")
            {
                lock (sync)
                {
                    return Encrypt(new JavaScriptSerializer().Serialize(Rows(table)));
                }
            }

            string text = Decrypt(HttpUtility.ParseQueryString(prmBody)["json"] ?? "");
            ArrayList request = new JavaScriptSerializer().Deserialize<ArrayList>(text);
            if (request == null)
            {
                return "error: empty request";
            }

            lock (sync)
            {
                List<Row> rows = Rows(table);
                foreach (Dictionary<string, object> entry in request)
                {
                    Row json = ToRow((Dictionary<string, object>)entry["json"]);
                    Row key = entry.ContainsKey("key") ? ToRow((Dictionary<string, object>)entry["key"]) : null;
                    switch (mode)
                    {
                        case "select":
                            return Encrypt(new JavaScriptSerializer().Serialize(rows.Where(r => Matches(r, json)).ToList()));
                        case "insert":
                            if (key != null)
                            {
                                rows.RemoveAll(r => Matches(r, key));
                            }
                            rows.Add(json);
                            break;
                        case "update":
                            if (key == null)
                            {
                                string id = IdColumns[table];
                                key = new Row { { id, json[id] } };
                            }
                            foreach (Row row in rows.Where(r => Matches(r, key)))
                            {
                                foreach (var field in json)
                                {
                                    row[field.Key] = field.Value;
                                }
                            }
                            break;
                        case "delete":
                            rows.RemoveAll(r => Matches(r, json));
                            break;
                        default:
                            return "error: unknown mode " + mode;
                    }
                }
            }
            return "0";
        }

        /// <summary>The rows of a table; v_timer is a view made at each request.</summary>
        private List<Row> Rows(string prmTable)
        {
            if (prmTable == "v_timer")
            {
                return ViewTimer();
            }
            if (!tables.ContainsKey(prmTable))
            {
                tables[prmTable] = new List<Row>();
            }
            return tables[prmTable];
        }

        /// <summary>One row for each time of each valid timer template, joined with its shop.</summary>
        private List<Row> ViewTimer()
        {
            var view = new List<Row>();
            foreach (Row template in Rows("t_timer_template").Where(t => Value(t, "valid") == "1"))
            {
                Row shop = Rows("m_shop").FirstOrDefault(s => Value(s, "shop_id") == Value(template, "shop_id")) ?? new Row();
                for (int n = 1; n <= 24; n++)
                {
                    if (string.IsNullOrEmpty(Value(template, "time" + n)))
                    {
                        continue;
                    }
                    var row = new Row();
                    foreach (string column in new[] { "shop_id", "content_id", "youbi_id" })
                    {
                        row[column] = Value(template, column);
                    }
                    row["time"] = Value(template, "time" + n);
                    foreach (string column in new[] { "sub_content_id", "template_id", "kuuseki_id" })
                    {
                        row[column] = Value(template, column + n);
                    }
                    foreach (string column in new[] { "shop_name", "login_id", "login_password", "login_id_tabelog", "login_password_tabelog",
                        "login_id_hotpepper", "login_password_hotpepper", "login_id_hitosara", "login_password_hitosara", "server_id" })
                    {
                        row[column] = Value(shop, column);
                    }
                    view.Add(row);
                }
            }
            return view;
        }

        private static string Value(Row prmRow, string prmColumn)
        {
            string value;
            return prmRow.TryGetValue(prmColumn, out value) ? value : null;
        }

        private static bool Matches(Row prmRow, Row prmWhere)
        {
            return prmWhere.All(w => Value(prmRow, w.Key) == w.Value);
        }

        /// <summary>Values as MySQL through PHP answers them: strings, numbers in invariant text, booleans as "1"/"0", null.</summary>
        private static Row ToRow(Dictionary<string, object> prmObject)
        {
            var row = new Row();
            foreach (var field in prmObject)
            {
                object v = field.Value;
                row[field.Key] = v == null ? null : v is bool ? ((bool)v ? "1" : "0") : System.Convert.ToString(v, CultureInfo.InvariantCulture);
            }
            return row;
        }

        private static Aes NewAes()
        {
            Aes aes = Aes.Create();
            aes.KeySize = 128;
            aes.BlockSize = 128;
            aes.Key = Key;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.Zeros;
            return aes;
        }

        /// <summary>base64(IV‖AES-CBC(IV, text)).</summary>
        private static string Encrypt(string prmText)
        {
            using (Aes aes = NewAes())
            {
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(prmText);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    return System.Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
                }
            }
        }

        /// <summary>The first 16 bytes are the IV of the rest; the zero padding is dropped.</summary>
        private static string Decrypt(string prmBase64)
        {
            byte[] source = System.Convert.FromBase64String(prmBase64);
            using (Aes aes = NewAes())
            {
                aes.IV = source.Take(16).ToArray();
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(source, 16, source.Length - 16);
                    return Encoding.UTF8.GetString(plain).TrimEnd('\0');
                }
            }
        }
    }
}
