// Stand-in for the Android host: views and widgets (Android.Views, Android.Widget) and the
// framework's own resources (Android.Resource). Only the members the phone app calls.
using System;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Views
{
    public class View
    {
        public int Id { get; set; }
        public bool Enabled { get; set; } = true;

        public event EventHandler Click;

        /// <summary>
        /// A tap: a disabled view takes none.
        /// </summary>
        public bool PerformClick()
        {
            if (!Enabled)
            {
                return false;
            }
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public bool RequestFocus()
        {
            return Enabled;
        }
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public string Text { get; set; } = "";
    }

    public class Button : TextView
    {
    }

    public class EditText : TextView
    {
    }

    public class ImageView : View
    {
        public int ImageResource { get; private set; }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
        }
    }

    public class ImageButton : ImageView
    {
    }

    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        readonly Context context;
        public string Text { get; }

        Toast(Context context, string text)
        {
            this.context = context;
            Text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context, text);
        }

        public void Show()
        {
            context.Phone.Toasts.Add(Text);
        }
    }

    public interface IListAdapter
    {
        int Count { get; }
        object GetItem(int position);
    }

    public class ArrayAdapter<T> : IListAdapter
    {
        readonly T[] objects;

        public ArrayAdapter(Context context, int textViewResourceId, T[] objects)
        {
            this.objects = objects;
        }

        public int Count => objects.Length;

        public object GetItem(int position)
        {
            return objects[position];
        }
    }
}

namespace Android
{
    public class Resource
    {
        public class Layout
        {
            public const int SimpleListItem1 = 17367043;
        }
    }
}
