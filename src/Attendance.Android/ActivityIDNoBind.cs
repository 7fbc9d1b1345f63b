using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace Attendance
{
    //绑定考勤
    [Activity(Label = "绑定身份证号码")]
    public partial class ActivityIDNoBind : Activity
    {
        EditText _editTxtPhoneIDNo;//手机号EditText
        EditText _editTxtPersonIDNo;//身份证号EditText
        Button _btnSaveBind;//保存绑定信息Button

        string _phoneIDNo = "";
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.IDNoBind);
            _phoneIDNo = this.Intent.GetStringExtra("PhoneIDNo");

            //绑定控件
            _editTxtPhoneIDNo = FindViewById<EditText>(Resource.Id.editTextPhoneIDNo);
            _editTxtPhoneIDNo.Text = _phoneIDNo;
            _editTxtPhoneIDNo.Enabled = false;
            _editTxtPersonIDNo = FindViewById<EditText>(Resource.Id.editTextPersonIDNo);
            _editTxtPersonIDNo.RequestFocus();
            _btnSaveBind = FindViewById<Button>(Resource.Id.btnSaveBind);
            _btnSaveBind.Click += new EventHandler(_btnSaveBind_Click);//注册保存绑定身份证号码按钮事件
        }

        //点击“保存绑定信息”按钮
        void _btnSaveBind_Click(object sender, EventArgs e)
        {
            //检查身份证号码是否已输入
            if (_editTxtPersonIDNo.Text.Trim() == "")
            {
                ShowDialog("请输入身份证号码！");
                return;
            }

            //OP:操作,PhoneIDNo:手机号,PersonIDNo:大学生信息系统学号(大学生身份证号码)
            string _PersonIDNo = _editTxtPersonIDNo.Text.Trim();
            string uri = "http://checkin.example:8080/ATT.aspx?OP=BIND&PhoneIDNo=" + _phoneIDNo + "&PersonIDNo=" + _PersonIDNo;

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

        //绑定请求的回调：显示服务器的答复
        private void ProcessDATA(IAsyncResult result)
        {
            Util.ProcessReply(this, result, ShowDialog);
        }

        /// <summary>
        /// 显示提示信息框
        /// </summary>
        /// <param name="message">提示信息</param>
        private void ShowDialog(string message)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
            builder.SetMessage(message);
            builder.SetTitle("提示");
            builder.SetPositiveButton("确认", delegate
            {
                
                _editTxtPersonIDNo.RequestFocus();//光标指向“身份证号”编辑框
                return;
            });
            builder.Show();
        }
    }
}
