using System;
using System.Net;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Telephony;
using Android.Locations;
using Android.Util;
using System.IO;

namespace Attendance
{
    //学生签到系统
    [Activity(Label = "学生签到系统", MainLauncher = true, Icon = "@drawable/attMain")]
    public partial class MainActivity : Activity, ILocationListener
    {
        string tag = "MainActivity";

        LocationManager locMgr;//位置服务管理类

        ImageButton _imgBtn;//签到图片按钮

        TextView txtPhoneNo;//显示当前手机号
        string _phoneIDNo = "";//当前手机卡IDNO

        Button btnGetLocation;
        TextView txtLatitude;
        TextView txtLongitude;
        TextView txtProvider;
        TextView txtInfo;//签到信息

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Log.Debug(tag, "OnCreate called");
            SetContentView(Resource.Layout.Main);

            //签到按钮
            _imgBtn = FindViewById<ImageButton>(Resource.Id.ImgButton);
            _imgBtn.Click += new EventHandler(ImgBtn_Click);

            //获取手机号并显示
            TelephonyManager tlm = (TelephonyManager)GetSystemService(TelephonyService);
            string phoneNo = tlm.Line1Number;//手机号……亲，此号不是所有手机卡都可以被读取
            //显示IDNO
            _phoneIDNo = tlm.DeviceId;
            txtPhoneNo = FindViewById<TextView>(Resource.Id.textViewPhoneNo);
            txtPhoneNo.Text = "当前手机ID：" + _phoneIDNo;

            //定位按钮
            btnGetLocation = FindViewById<Button>(Resource.Id.btnGetLoc);
            txtLatitude = FindViewById<TextView>(Resource.Id.latitude);
            txtLongitude = FindViewById<TextView>(Resource.Id.longitude);
            txtProvider = FindViewById<TextView>(Resource.Id.provider);

            //查看签到流水记录按钮
            Button btnSeeAttHistory = FindViewById<Button>(Resource.Id.btnSeeAttHistory);
            btnSeeAttHistory.Click += delegate//匿名委托
            {
                Intent intent = new Intent(this, typeof(ActivityAttHistory));
                intent.PutExtra("PhoneIDNo", _phoneIDNo);
                this.StartActivity(intent);
            };

            //绑定身份证号码按钮
            Button btnBindIDNo = FindViewById<Button>(Resource.Id.btnBind);
            btnBindIDNo.Click += delegate//匿名委托
            {
                Intent intent = new Intent(this, typeof(ActivityIDNoBind));
                intent.PutExtra("PhoneIDNo", _phoneIDNo);
                this.StartActivity(intent);
            };
        }

        private void ImgBtn_Click(object sender, EventArgs e)
        {
            txtInfo = FindViewById<TextView>(Resource.Id.txtInfo);

            //若定位信息为默认值，则代表GPS信号较差，提示用户
            if (txtLatitude.Text == "纬度：" || txtLongitude.Text == "经度：")
            {
                Toast.MakeText(this, "签到失败！无法定位，请确保 GPS 服务已开启。", ToastLength.Long).Show();
            }
            else//位置信息正确
            {
                string latt = txtLatitude.Text.TrimStart("纬度：".ToCharArray());//提取具体值，加TrimStart是想前面可能有多个的空格
                string lont = txtLongitude.Text.TrimStart("经度：".ToCharArray());//提取具体值

                //OP:操作类型，PhoneIDNo:当前手机IDNo，lat:纬度，lon:经度
                string uri = "http://checkin.example:8080/ATT.aspx?OP=ADD&PhoneIDNo=" + _phoneIDNo + "&lat=" + latt + "&lon=" + lont;
                try
                {
                    System.Net.HttpWebRequest request = System.Net.WebRequest.Create(uri) as System.Net.HttpWebRequest;
                    request.Method = "GET";
                    request.BeginGetResponse(new AsyncCallback(ProcessDATA), request);
                }
                catch (Exception ex)
                {
                    Util.ShowDialog(this, ex.Message);
                }

                //签到成功的话，把图片改位签到成功的效果
                _imgBtn.SetImageResource(Resource.Drawable.att3);
                _imgBtn.Enabled = false;
            }
        }

        private void ShowAttSuccess()
        {
            txtInfo.Text = "签到成功！";
        }

        //签到请求的回调：服务器答复“OK”即签到成功，否则显示服务器的出错信息
        private void ProcessDATA(IAsyncResult result)
        {
            Util.ProcessReply(this, result, reply =>
            {
                if (reply == "OK")
                {
                    ShowAttSuccess();
                }
                else
                {
                    Util.ShowDialog(this, reply);
                }
            });
        }

        protected override void OnStart()
        {
            base.OnStart();
            Log.Debug(tag, "OnStart called");
        }

        protected override void OnResume()
        {
            base.OnResume();

            Log.Debug(tag, "OnResume called");

            locMgr = GetSystemService(Context.LocationService) as LocationManager;//初始化位置服务管理类
            string provider = LocationManager.NetworkProvider;//网络定位模式
            locMgr.GetProvider(provider);
            //执行定位信息刷新（定位方式，提供的位置信息最小时间间隔2000毫秒，提供的位置信息最小距离为1米，事件监听器）
            Criteria criteria = new Criteria();
            criteria.Accuracy = Accuracy.Coarse;
            criteria.PowerRequirement = Power.High;
            string locationProvider = locMgr.GetBestProvider(criteria, true);
            Log.Debug(tag, "Starting location updates with " + locationProvider);
            locMgr.RequestLocationUpdates(locationProvider, 2000L, 1f, this);
        }

        protected override void OnPause()
        {
            base.OnPause();
            locMgr.RemoveUpdates(this);//删除刷新GPS定位信息监听器
            Log.Debug(tag, "Location updates paused because application is entering the background");
        }

        protected override void OnStop()
        {
            base.OnStop();
            Log.Debug(tag, "OnStop called");
        }

        //位置改变时执行
        public void OnLocationChanged(Location location)
        {
            Log.Debug(tag, "Location changed");
            txtLatitude.Text = "纬度：" + location.Latitude.ToString();
            txtLongitude.Text = "经度：" + location.Longitude.ToString();
            txtProvider.Text = "定位模式：" + location.Provider;//定位方式

            //判断当前定位，显示在校期间所在的教学楼
            TextView txtJ2J3 = FindViewById<TextView>(Resource.Id.txtJ2J3);
            //J2教学楼判断
            if (location.Latitude >= 31.3928229732352 && location.Latitude <= 31.3934013300231)//纬度值在定义的范围内
            {
                if (location.Longitude >= 120.886887767527 && location.Longitude <= 120.888201427634)//经度值在定义的范围内
                {
                    txtJ2J3.Text = "当前位置：J2 楼";
                }
                else
                {
                    txtJ2J3.Text = "当前位置：";
                }
            }
            //J3教学楼判断
            else if (location.Latitude >= 31.3937079727211 && location.Latitude <= 31.3946479264996)//纬度值在定义的范围内
            {
                if (location.Longitude >= 120.88782565272 && location.Longitude <= 120.890267822921)//经度值在定义的范围内
                {
                    txtJ2J3.Text = "当前位置：J3 楼";
                }
                else
                {
                    txtJ2J3.Text = "当前位置：";
                }
            }
            else//不再规定范围内，则不显示“当前位置：”的提示文字
            {
                txtJ2J3.Text = "当前位置：";
            }
        }

        public void OnProviderDisabled(string provider)
        {
            Log.Debug(tag, provider + " disabled by user");
        }

        public void OnProviderEnabled(string provider)
        {
            Log.Debug(tag, provider + " enabled by user");
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
            Log.Debug(tag, provider + " availability has changed to " + status.ToString());
        }
    }
}
