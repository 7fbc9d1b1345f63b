using Android.App;
using Android.Widget;
using Attendance;
using Xunit;

namespace Attendance.Tests
{
    // The main screen of the phone app, run on the Android stand-in.
    public class MainScreenTests
    {
        internal static Phone Launch(string deviceId)
        {
            var phone = new Phone(deviceId);
            phone.Launch(typeof(MainActivity).Assembly);
            return phone;
        }

        internal static string Text(Phone phone, int id)
        {
            return phone.Current.FindViewById<TextView>(id).Text;
        }

        [Fact]
        public void ShowsThePhoneId()
        {
            Phone phone = Launch("860000000000001");

            Assert.Equal("当前手机ID：860000000000001", Text(phone, Resource.Id.textViewPhoneNo));
        }

        [Theory]
        [InlineData(31.393, 120.8875, "当前位置：J2 楼")]
        [InlineData(31.394, 120.889, "当前位置：J3 楼")]
        [InlineData(31.393, 120.889, "当前位置：")]
        [InlineData(31.5, 120.889, "当前位置：")]
        public void ALocationFixShowsThePositionAndTheBuilding(double latitude, double longitude, string building)
        {
            Phone phone = Launch("860000000000001");

            phone.Fix(latitude, longitude);

            Assert.Equal("纬度：" + latitude, Text(phone, Resource.Id.latitude));
            Assert.Equal("经度：" + longitude, Text(phone, Resource.Id.longitude));
            Assert.Equal("定位模式：network", Text(phone, Resource.Id.provider));
            Assert.Equal(building, Text(phone, Resource.Id.txtJ2J3));
        }

        [Fact]
        public void CheckingInBeforeAnyFixOnlyShowsAToast()
        {
            Phone phone = Launch("860000000000001");

            phone.Tap(Resource.Id.ImgButton);

            Assert.StartsWith("签到失败", Assert.Single(phone.Toasts));
            var image = phone.Current.FindViewById<ImageButton>(Resource.Id.ImgButton);
            Assert.True(image.Enabled);
            Assert.Equal(Resource.Drawable.att2, image.ImageResource);
            Assert.Empty(phone.Dialogs);
        }
    }
}
