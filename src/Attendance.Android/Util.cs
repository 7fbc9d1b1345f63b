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

        /// <summary>
        /// 结束请求并读取服务器的答复，交给 UI 线程上的 show 显示；请求失败则显示出错信息
        /// </summary>
        /// <param name="activity">发出请求的界面</param>
        /// <param name="result">BeginGetResponse 的结果，AsyncState 为该请求</param>
        /// <param name="show">显示答复的方法</param>
        public static void ProcessReply(Activity activity, System.IAsyncResult result, System.Action<string> show)
        {
            string reply;
            try
            {
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)result.AsyncState;
                using (System.Net.WebResponse response = request.EndGetResponse(result))
                using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream()))
                {
                    reply = reader.ReadToEnd().Trim();
                }
            }
            catch (System.Exception ex)
            {
                activity.RunOnUiThread(() => ShowDialog(activity, ex.Message));
                return;
            }
            activity.RunOnUiThread(() => show(reply));
        }
    }
}
