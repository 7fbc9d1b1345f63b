// Stand-in for the Android host: the phone itself. It launches the app's MainLauncher activity,
// runs the lifecycle, keeps the back stack, and lets a host tap, type, send a location fix, press
// the back key or a dialog's button, and read what the screen, toasts and dialogs show.
// Work of the "UI thread" runs under the lock Ui.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.Content;
using Android.Locations;
using Android.Telephony;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Phone
    {
        readonly List<Activity> stack = new List<Activity>();
        int toastsRead;

        public Phone(string deviceId)
        {
            Telephony = new TelephonyManager(deviceId);
        }

        public object Ui { get; } = new object();
        public TelephonyManager Telephony { get; }
        public LocationManager Location { get; } = new LocationManager();
        public List<string> Toasts { get; } = new List<string>();
        /// <summary>
        /// The dialogs open, the newest last; those of the screen on top are on screen.
        /// </summary>
        public List<AlertDialog> Dialogs { get; } = new List<AlertDialog>();
        /// <summary>
        /// The activity on screen; null once the last one is closed.
        /// </summary>
        public Activity Current => stack.LastOrDefault();

        /// <summary>
        /// Raised after the app ran work on the UI thread from another thread.
        /// </summary>
        public event Action Updated;

        internal void RaiseUpdated()
        {
            Updated?.Invoke();
        }

        public Activity Launch(Assembly app)
        {
            Type main = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Start(new Intent(null, main));
            return Current;
        }

        internal void Start(Intent intent)
        {
            lock (Ui)
            {
                Activity previous = Current;
                previous?.Pause();
                Activity activity = (Activity)Activator.CreateInstance(intent.Component);
                activity.Phone = this;
                activity.Intent = intent;
                stack.Add(activity);
                activity.Create();
                previous?.Stop();
            }
        }

        /// <summary>
        /// The back key: the screen on top closes and the one below comes back.
        /// </summary>
        public void Back()
        {
            lock (Ui)
            {
                Activity top = Current;
                top.Pause();
                stack.Remove(top);
                Dialogs.RemoveAll(d => d.Owner == top);
                Current?.Restart();
                top.Stop();
            }
        }

        public int IdOf(string name)
        {
            return AppResources.ValueOf(Current.GetType(), "Id", name);
        }

        public bool Tap(int id)
        {
            lock (Ui)
            {
                return ViewOnScreen<View>(id).PerformClick();
            }
        }

        /// <summary>
        /// Typing into a disabled box changes nothing.
        /// </summary>
        public void Type(int id, string text)
        {
            lock (Ui)
            {
                EditText box = ViewOnScreen<EditText>(id);
                if (box.Enabled)
                {
                    box.Text = text;
                }
            }
        }

        public void Fix(double latitude, double longitude)
        {
            lock (Ui)
            {
                Location.Deliver(latitude, longitude);
            }
        }

        /// <summary>
        /// Presses the button of the newest dialog on screen, which closes it.
        /// </summary>
        public void Press()
        {
            lock (Ui)
            {
                AlertDialog dialog = Dialogs.Last(d => d.Owner == Current);
                Dialogs.Remove(dialog);
                dialog.PressPositive();
            }
        }

        T ViewOnScreen<T>(int id) where T : View
        {
            return Current.FindViewById<T>(id) ?? throw new InvalidOperationException("no such view on this screen");
        }

        /// <summary>
        /// The screen as text: each view with an id, the list, the toasts not read yet, the dialogs.
        /// </summary>
        public string Screen()
        {
            lock (Ui)
            {
                var text = new StringBuilder();
                Type screen = Current.GetType();
                text.AppendLine("== " + screen.GetCustomAttribute<ActivityAttribute>()?.Label + " ==");
                foreach (View view in Current.Views.Where(v => v.Id != 0))
                {
                    text.Append(AppResources.NameOf(screen, "Id", view.Id) + " [" + view.GetType().Name + "]");
                    if (view is TextView textView)
                    {
                        text.Append(" " + textView.Text);
                    }
                    if (view is ImageView image)
                    {
                        text.Append(" @drawable/" + AppResources.NameOf(screen, "Drawable", image.ImageResource));
                    }
                    text.AppendLine(view.Enabled ? "" : " (disabled)");
                }
                IListAdapter list = (Current as ListActivity)?.ListAdapter;
                for (int i = 0; list != null && i < list.Count; i++)
                {
                    text.AppendLine("  " + list.GetItem(i));
                }
                foreach (string toast in Toasts.Skip(toastsRead))
                {
                    text.AppendLine("(toast) " + toast);
                }
                toastsRead = Toasts.Count;
                foreach (AlertDialog dialog in Dialogs.Where(d => d.Owner == Current))
                {
                    text.AppendLine("[" + dialog.Title + "] " + dialog.Message + " <" + dialog.PositiveButton + ">");
                }
                return text.ToString();
            }
        }
    }
}
