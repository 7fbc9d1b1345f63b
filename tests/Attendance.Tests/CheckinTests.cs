using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.App;
using Android.Widget;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Attendance.Tests
{
    // The check-in server stand-in on 127.0.0.1, reached through the proxy setting as the app's
    // fixed address would be; it notes the query of every request.
    public sealed class CheckinServerFixture : IDisposable
    {
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();
        public string Url { get; }
        readonly WebApplication server;

        public CheckinServerFixture()
        {
            server = Checkin.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            server.Use((context, next) =>
            {
                Requests.Enqueue(context.Request.QueryString.Value);
                return next(context);
            });
            server.StartAsync().GetAwaiter().GetResult();
            Url = server.Urls.First();
            WebRequest.DefaultWebProxy = new WebProxy(Url);
        }

        public void Dispose()
        {
            server.StopAsync().GetAwaiter().GetResult();
        }
    }

    // Check in, history and bind, through the app's own activities against the server.
    public class CheckinTests : IClassFixture<CheckinServerFixture>
    {
        readonly CheckinServerFixture server;

        public CheckinTests(CheckinServerFixture server)
        {
            this.server = server;
        }

        static void Until(Phone phone, Func<bool> condition)
        {
            Assert.True(SpinWait.SpinUntil(() => { lock (phone.Ui) return condition(); }, TimeSpan.FromSeconds(10)));
        }

        static void Bind(Phone phone, string personIdNo)
        {
            phone.Tap(Resource.Id.btnBind);
            phone.Type(Resource.Id.editTextPersonIDNo, personIdNo);
            phone.Tap(Resource.Id.btnSaveBind);
        }

        [Fact]
        public void ABoundPhoneChecksInAndFindsItInItsHistory()
        {
            Phone phone = MainScreenTests.Launch("860000000000101");
            Bind(phone, "320000199001011234");
            Until(phone, () => phone.Dialogs.Count == 1);
            Assert.Equal("OK", phone.Dialogs[0].Message);
            phone.Press();
            phone.Back();

            phone.Fix(31.394, 120.889);
            phone.Tap(Resource.Id.ImgButton);
            Until(phone, () => MainScreenTests.Text(phone, Resource.Id.txtInfo) == "签到成功！");
            var image = phone.Current.FindViewById<ImageButton>(Resource.Id.ImgButton);
            Assert.Equal(Resource.Drawable.att3, image.ImageResource);
            Assert.False(image.Enabled);

            phone.Tap(Resource.Id.btnSeeAttHistory);
            var history = Assert.IsType<ActivityAttHistory>(phone.Current);
            Until(phone, () => history.ListAdapter != null);
            Assert.Equal(1, history.ListAdapter.Count);
            Assert.EndsWith(" 纬度：31.394 经度：120.889", (string)history.ListAdapter.GetItem(0));
        }

        [Fact]
        public void SavingAnEmptyIdNumberAsksForOneAndSendsNothing()
        {
            Phone phone = MainScreenTests.Launch("860000000000102");
            Bind(phone, "  ");
            Assert.Equal("请输入身份证号码！", Assert.Single(phone.Dialogs).Message);
            phone.Press();

            phone.Type(Resource.Id.editTextPersonIDNo, "320000199001011234");
            phone.Tap(Resource.Id.btnSaveBind);
            Until(phone, () => phone.Dialogs.Count == 1);
            Assert.Equal("OK", phone.Dialogs[0].Message);
            Assert.Single(server.Requests, query => query.Contains("PhoneIDNo=860000000000102"));
        }

        [Fact]
        public void APhoneNotBoundGetsTheServersErrorText()
        {
            Phone phone = MainScreenTests.Launch("860000000000103");
            phone.Fix(31.393, 120.8875);
            phone.Tap(Resource.Id.ImgButton);

            Until(phone, () => phone.Dialogs.Count == 1);
            Assert.Equal("签到失败：该手机尚未绑定身份证号码", phone.Dialogs[0].Message);
            Assert.Equal("", MainScreenTests.Text(phone, Resource.Id.txtInfo));
        }

        [Fact]
        public void AFailedRequestShowsItsMessage()
        {
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            try
            {
                Phone phone = MainScreenTests.Launch("860000000000104");
                Bind(phone, "320000199001011234");

                Until(phone, () => phone.Dialogs.Count == 1);
                Assert.Equal("错误提示", phone.Dialogs[0].Title);
                Assert.NotEqual("OK", phone.Dialogs[0].Message);
            }
            finally
            {
                WebRequest.DefaultWebProxy = new WebProxy(server.Url);
            }
        }
    }
}
