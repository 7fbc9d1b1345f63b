using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace Attendance
{
    //查看签到记录流水
    [Activity(Label = "签到记录流水")]
    public partial class ActivityAttHistory : ListActivity
    {
        string[] items;//ListView列表内容数组

        string _phoneIDNo = "";
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _phoneIDNo = this.Intent.GetStringExtra("PhoneIDNo");

            //OP:操作(查询)SEL,PhoneIDNo:手机号
            string uri = "http://checkin.example:8080/ATT.aspx?OP=SEL&PhoneIDNo=" + _phoneIDNo;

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
        }

        //查询请求的回调：服务器答复每行一条签到记录
        private void ProcessDATA(IAsyncResult result)
        {
            Util.ProcessReply(this, result, reply =>
            {
                items = reply.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Refresh();
            });
        }

        /// <summary>
        /// 利用列表数组items生成ListView列表
        /// </summary>
        private void Refresh()
        {
            //使用一个ArrayAdapter绑定具体的显示布局到ListView，
            //我们这里不创建layout的xml文件来指定现实样式，
            //而是直接使用系统内置样式（Android.Resource.Layout.SimpleListItem1）
            ListAdapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, items);
        }
    }
}
