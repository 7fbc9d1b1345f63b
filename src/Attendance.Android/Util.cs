using Android.Util;
using Android.Widget;
using Android.App;
using Android.Content;

namespace Attendance
{
    //公用静态方法类
    public class Util
    {
        public static void ShowDialog(Activity activity, string message)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(activity);
            builder.SetMessage(message);
            builder.SetTitle("错误提示");
            builder.SetPositiveButton("确认", delegate { return; });
            builder.Show();
        }
    }
}
