// Stand-in for the Android host: Android.App (activities, dialogs) and Android.Content (context,
// intents). Only the members the phone app calls; the lifecycle is driven by Phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Content
{
    public abstract class Context
    {
        public const string TelephonyService = "phone";
        public const string LocationService = "location";

        internal Android.App.Phone Phone { get; set; }

        public object GetSystemService(string name)
        {
            switch (name)
            {
                case TelephonyService:
                    return Phone.Telephony;
                case LocationService:
                    return Phone.Location;
                default:
                    return null;
            }
        }

        public void StartActivity(Intent intent)
        {
            Phone.Start(intent);
        }
    }

    public class Intent
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Type Component { get; }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return extras.TryGetValue(name, out string value) ? value : null;
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public int Which { get; }

        public DialogClickEventArgs(int which)
        {
            Which = which;
        }
    }
}

namespace Android.App
{
    using Android.Content;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
    }

    public class Activity : Context
    {
        const string AndroidXml = "http://schemas.android.com/apk/res/android";

        List<View> views = new List<View>();

        public Intent Intent { get; internal set; }

        /// <summary>
        /// The views of the screen, in the order of the layout file.
        /// </summary>
        public IReadOnlyList<View> Views => views;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }

        internal void Create() { OnCreate(null); OnStart(); OnResume(); }
        internal void Restart() { OnRestart(); OnStart(); OnResume(); }
        internal void Pause() { OnPause(); }
        internal void Stop() { OnStop(); }

        /// <summary>
        /// Inflates Resources/layout/NAME.axml beside the app, NAME being the Resource.Layout
        /// constant of that value: one view per element, with its android:id, android:text and
        /// android:src.
        /// </summary>
        public void SetContentView(int layoutResID)
        {
            string folder = Path.GetDirectoryName(GetType().Assembly.Location);
            string name = AppResources.NameOf(GetType(), "Layout", layoutResID);
            XDocument layout = XDocument.Load(Path.Combine(folder, "Resources", "layout", name + ".axml"));
            views = layout.Descendants().Select(Inflate).ToList();
        }

        View Inflate(XElement element)
        {
            Type type = typeof(View).Assembly.GetType("Android.Widget." + element.Name.LocalName) ?? typeof(View);
            View view = (View)Activator.CreateInstance(type);
            string id = (string)element.Attribute(XName.Get("id", AndroidXml));
            if (id != null)
            {
                view.Id = AppResources.ValueOf(GetType(), "Id", id.Substring(id.IndexOf('/') + 1));
            }
            string text = (string)element.Attribute(XName.Get("text", AndroidXml));
            if (text != null && view is TextView textView)
            {
                textView.Text = text;
            }
            string src = (string)element.Attribute(XName.Get("src", AndroidXml));
            if (src != null && view is ImageView image)
            {
                image.SetImageResource(AppResources.ValueOf(GetType(), "Drawable", src.Substring(src.IndexOf('/') + 1)));
            }
            return view;
        }

        /// <summary>
        /// Null for an id the layout lacks, as on a phone.
        /// </summary>
        public T FindViewById<T>(int id) where T : View
        {
            return (T)views.FirstOrDefault(v => v.Id == id);
        }

        public void RunOnUiThread(Action action)
        {
            lock (Phone.Ui)
            {
                action();
            }
            Phone.RaiseUpdated();
        }
    }

    public class ListActivity : Activity
    {
        public IListAdapter ListAdapter { get; set; }
    }

    public class AlertDialog
    {
        public string Title { get; private set; }
        public string Message { get; private set; }
        public string PositiveButton { get; private set; }
        /// <summary>
        /// The screen the dialog belongs to: it closes with it.
        /// </summary>
        public Context Owner { get; private set; }
        EventHandler<DialogClickEventArgs> onPositive;

        internal void PressPositive()
        {
            onPositive?.Invoke(this, new DialogClickEventArgs(-1));
        }

        public class Builder
        {
            readonly Context context;
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
                this.context = context;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.PositiveButton = text;
                dialog.onPositive = handler;
                return this;
            }

            public AlertDialog Show()
            {
                dialog.Owner = context;
                context.Phone.Dialogs.Add(dialog);
                return dialog;
            }
        }
    }

    /// <summary>
    /// The app's generated Resource class: its nested classes Layout, Id and Drawable map names to
    /// values.
    /// </summary>
    static class AppResources
    {
        static IEnumerable<FieldInfo> Fields(Type inApp, string kind)
        {
            Type nested = inApp.Assembly.GetTypes().First(t => t.Name == kind && t.DeclaringType?.Name == "Resource");
            return nested.GetFields(BindingFlags.Public | BindingFlags.Static);
        }

        internal static string NameOf(Type inApp, string kind, int value)
        {
            return Fields(inApp, kind).FirstOrDefault(f => (int)f.GetValue(null) == value)?.Name;
        }

        internal static int ValueOf(Type inApp, string kind, string name)
        {
            return (int)Fields(inApp, kind).First(f => f.Name == name).GetValue(null);
        }
    }
}
