using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using ValriTia;
using Xunit;
using static DortaVio.Tests.ApiServerFixture;

namespace DortaVio.Tests
{
    [Collection("api")]
    public class ErrorPathTests
    {
        private readonly ApiServerFixture fixture;

        public ErrorPathTests(ApiServerFixture prmFixture)
        {
            fixture = prmFixture;
            fixture.Server.Load(Seed);
        }

        [Fact]
        public void AWriteThatIsNotAnsweredZero_FailsAfterItsRetries()
        {
            // LogQueue is process-wide. Clearing it first means the assertion sees only this
            // call's entries.
            Log.LogQueue.Clear();
            //壊れたJSON（引用符入りのID）にサーバは"0"以外を返す
            Assert.False(PhpAccess.DeleteCustomerMaster("bl\"0001"));
            Assert.Contains(Log.LogQueue.Cast<LogData>(), l => l.Kind == Log.LogKindError && l.Title == "削除失敗");
            // The seed's seven customers are all still present, so the failed delete removed
            // nothing.
            Assert.Equal(7, PhpAccess.FindCustomerMaster().Count);
        }

        [Fact]
        public void ARowWithABadShopId_IsSkipped()
        {
            // A non-numeric shop_id must drop just that row and log the bad value. The read as a
            // whole must not fail.
            fixture.Server.Load(Seed.Replace("\"shop_id\": \"1008\"", "\"shop_id\": \"10x8\""));
            Log.LogQueue.Clear();
            Assert.DoesNotContain(PhpAccess.FindShopMaster(), s => s.ShopName == "契約者なし 酒場");
            Assert.Equal(7, PhpAccess.FindShopMaster().Count);
            Assert.Contains(Log.LogQueue.Cast<LogData>(), l => l.Title == "データエラー" && l.Detail.Contains("10x8"));
        }

        [Fact]
        public void AnAnswerThatIsNotJson_IsRetriedAndLogged()
        {
            //暗号化したエラー文（JSONでない）を返すサーバ
            int port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            // The thread is a background thread, so it can't keep the process alive. GetContext
            // throws once the listener is closed in finally, and the catch ends the loop.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        byte[] reply = Encoding.UTF8.GetBytes(CryptString.EncryptString("Fatal error: MySQL server has gone away"));
                        context.Response.OutputStream.Write(reply, 0, reply.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
            // The global proxy is restored in finally. Otherwise later tests would send requests
            // to the closed listener.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            try
            {
                Log.LogQueue.Clear();
                // After its retries, the read yields an empty list instead of throwing.
                Assert.Empty(PhpAccess.FindShopMaster());
                Assert.Contains(Log.LogQueue.Cast<LogData>(), l => l.Title == "全件取得失敗");
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                listener.Close();
            }
        }
    }
}
