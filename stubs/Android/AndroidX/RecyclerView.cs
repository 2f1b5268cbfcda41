// Stand-in for AndroidX.RecyclerView.Widget (the AndroidX RecyclerView binding): the adapter and
// view holder bases and the item touch helper that bound grid code derives from or names.
using System;
using Android.Runtime;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract class Adapter : Java.Lang.Object
        {
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public abstract int ItemCount { get; }
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        }
    }

    public class ItemTouchHelper : Java.Lang.Object
    {
    }
}
