/*
 * Lets managed code create and drive a Java RecyclerView adapter class, and its nested holder and
 * companion classes, through JNI. Each member builds an argument array on the stack and names the
 * Java method by a name-plus-signature string. It then calls through the static _members peer
 * table that the type shares. Object arguments travel as raw handles and are kept alive with
 * GC.KeepAlive until the call returns, and a returned Java reference is wrapped by GetObject,
 * which takes over the local reference. Both public constructors build the Java object in a fixed
 * order: StartCreateInstance, then SetHandle, then FinishCreateInstance. The nested ViewHolder
 * passes the outer adapter as its first constructor argument.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Layout
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']"
	[global::Android.Runtime.Register("com/devexpress/dxgrid/layout/GridRowsAdapter", DoNotGenerateAcw=true)]
	public sealed class GridRowsAdapter : global::AndroidX.RecyclerView.Widget.RecyclerView.Adapter, global::DevExpress.Android.Grid.Utils.ICascadeUpdateProvider
	{

		/// <summary>
		/// JNI handle of the Java class this wrapper binds. It is read from the shared _members
		/// table, so it stays consistent with every method lookup below and needs no lookup of its
		/// own.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Used when an existing Java object must be wrapped. The handle and ownership mode pass
		/// straight to the base class and no Java constructor runs. The suppression only quiets the
		/// unused-parameter warning; the parameter pair keeps this overload distinct from the
		/// public constructor.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Necessary to avoid conflicting with the constructor below")]
		internal GridRowsAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// One peer table serves every instance and static member of this class. The class path
		/// string must match the Java class exactly, or each method and field lookup through it
		/// fails at call time.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/devexpress/dxgrid/layout/GridRowsAdapter", typeof (GridRowsAdapter));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the base class the same table this type uses, so calls made from inherited
			// code resolve against this Java class and not a parent's.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports the Java class handle of this wrapper to the base class. It comes from the
			// same table as class_ref, so the two never disagree.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// The managed type recorded in the table. Because the class is sealed, this is always
			// GridRowsAdapter.
			get { return _members.ManagedPeerType; }
		}
		// Metadata.xml XPath field reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/field[@name='Companion']"
		[Register ("Companion")]
		public static global::DevExpress.Android.Grid.Layout.GridRowsAdapter.CompanionStatic Companion {
			// Each read goes to Java again rather than caching. The string is the field name, a
			// dot, and the field's JNI type descriptor for the nested Companion class.
			get {
				var __v = _members.StaticFields.GetObjectValue ("Companion.Lcom/devexpress/dxgrid/layout/GridRowsAdapter$Companion;");
				// TransferLocalRef gives the returned local reference to the wrapper that
				// GetObject produces, so the caller does not release it separately.
				return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Layout.GridRowsAdapter.CompanionStatic> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/constructor[@name='GridRowsAdapter' and count(parameter)=10 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.devexpress.dxgrid.utils.providers.ServiceProvider'] and parameter[3][@type='com.devexpress.dxgrid.utils.providers.OffsetProvider'] and parameter[4][@type='com.devexpress.dxgrid.utils.providers.ViewPortWidthProvider'] and parameter[5][@type='com.devexpress.dxgrid.utils.providers.SwipeCacheProvider'] and parameter[6][@type='com.devexpress.dxgrid.utils.providers.LoadMoreActionProvider'] and parameter[7][@type='com.devexpress.dxgrid.utils.OnSwipeOffsetChangeListener'] and parameter[8][@type='androidx.recyclerview.widget.ItemTouchHelper'] and parameter[9][@type='com.devexpress.dxgrid.utils.providers.LayoutProvider'] and parameter[10][@type='com.devexpress.dxgrid.utils.providers.RowHeightProvider']]"
		[Register (".ctor", "(Landroid/content/Context;Lcom/devexpress/dxgrid/utils/providers/ServiceProvider;Lcom/devexpress/dxgrid/utils/providers/OffsetProvider;Lcom/devexpress/dxgrid/utils/providers/ViewPortWidthProvider;Lcom/devexpress/dxgrid/utils/providers/SwipeCacheProvider;Lcom/devexpress/dxgrid/utils/providers/LoadMoreActionProvider;Lcom/devexpress/dxgrid/utils/OnSwipeOffsetChangeListener;Landroidx/recyclerview/widget/ItemTouchHelper;Lcom/devexpress/dxgrid/utils/providers/LayoutProvider;Lcom/devexpress/dxgrid/utils/providers/RowHeightProvider;)V", "")]
		public unsafe GridRowsAdapter (global::Android.Content.Context? context, global::DevExpress.Android.Grid.Utils.Providers.ServiceProvider? serviceProvider, global::DevExpress.Android.Grid.Utils.Providers.IOffsetProvider? offsetProvider, global::DevExpress.Android.Grid.Utils.Providers.IViewPortWidthProvider? viewPortWidthProvider, global::DevExpress.Android.Grid.Utils.Providers.ISwipeCacheProvider? swipeCacheProvider, global::DevExpress.Android.Grid.Utils.Providers.ILoadMoreActionProvider? loadMoreActionProvider, global::DevExpress.Android.Grid.Utils.IOnSwipeOffsetChangeListener? onSwipeOffsetChangeListener, global::AndroidX.RecyclerView.Widget.ItemTouchHelper? itemTouchHelper, global::DevExpress.Android.Grid.Utils.Providers.ILayoutProvider? layoutProvider, global::DevExpress.Android.Grid.Utils.Providers.IRowHeightProvider? rowHeightProvider)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when Java created this object and the runtime is only
			// attaching a managed peer. Returning here avoids building a second Java instance.
			if (Handle != IntPtr.Zero)
				return;

			// The try/finally makes sure the KeepAlive calls run even if creation throws partway
			// through.
			try {

				// Ten slots, one per parameter, in the exact order of the JNI signature below.
				// Being stack-allocated, the array exists only for the length of this constructor
				// call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [10];
				// A null argument becomes a zero handle, which Java sees as null. A non-null
				// argument is cast to Java.Lang.Object to read its peer handle, so an interface
				// argument must be implemented by a Java-backed object or the cast throws.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((serviceProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) serviceProvider).Handle);
				__args [2] = new JniArgumentValue ((offsetProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) offsetProvider).Handle);
				__args [3] = new JniArgumentValue ((viewPortWidthProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) viewPortWidthProvider).Handle);
				__args [4] = new JniArgumentValue ((swipeCacheProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) swipeCacheProvider).Handle);
				__args [5] = new JniArgumentValue ((loadMoreActionProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) loadMoreActionProvider).Handle);
				__args [6] = new JniArgumentValue ((onSwipeOffsetChangeListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onSwipeOffsetChangeListener).Handle);
				__args [7] = new JniArgumentValue ((itemTouchHelper == null) ? IntPtr.Zero : ((global::Java.Lang.Object) itemTouchHelper).Handle);
				__args [8] = new JniArgumentValue ((layoutProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) layoutProvider).Handle);
				__args [9] = new JniArgumentValue ((rowHeightProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rowHeightProvider).Handle);
				// The descriptor must match the Register attribute above character for character.
				// GetType() identifies the managed type being created, which is always this sealed
				// class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Lcom/devexpress/dxgrid/utils/providers/ServiceProvider;Lcom/devexpress/dxgrid/utils/providers/OffsetProvider;Lcom/devexpress/dxgrid/utils/providers/ViewPortWidthProvider;Lcom/devexpress/dxgrid/utils/providers/SwipeCacheProvider;Lcom/devexpress/dxgrid/utils/providers/LoadMoreActionProvider;Lcom/devexpress/dxgrid/utils/OnSwipeOffsetChangeListener;Landroidx/recyclerview/widget/ItemTouchHelper;Lcom/devexpress/dxgrid/utils/providers/LayoutProvider;Lcom/devexpress/dxgrid/utils/providers/RowHeightProvider;)V", GetType (), __args);
				// Binds the new Java reference to this wrapper and takes over the local reference.
				// This must come before FinishCreateInstance, which completes construction against
				// the object now attached to this.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// The same descriptor and argument array are passed again so that the second step
				// sees exactly the values used by the first.
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Lcom/devexpress/dxgrid/utils/providers/ServiceProvider;Lcom/devexpress/dxgrid/utils/providers/OffsetProvider;Lcom/devexpress/dxgrid/utils/providers/ViewPortWidthProvider;Lcom/devexpress/dxgrid/utils/providers/SwipeCacheProvider;Lcom/devexpress/dxgrid/utils/providers/LoadMoreActionProvider;Lcom/devexpress/dxgrid/utils/OnSwipeOffsetChangeListener;Landroidx/recyclerview/widget/ItemTouchHelper;Lcom/devexpress/dxgrid/utils/providers/LayoutProvider;Lcom/devexpress/dxgrid/utils/providers/RowHeightProvider;)V", this, __args);
			} finally {
				// Each argument wrapper is held reachable until now. Without this the GC could
				// collect a wrapper, and release its Java peer, while its raw handle still sat in
				// the argument array.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (serviceProvider);
				global::System.GC.KeepAlive (offsetProvider);
				global::System.GC.KeepAlive (viewPortWidthProvider);
				global::System.GC.KeepAlive (swipeCacheProvider);
				global::System.GC.KeepAlive (loadMoreActionProvider);
				global::System.GC.KeepAlive (onSwipeOffsetChangeListener);
				global::System.GC.KeepAlive (itemTouchHelper);
				global::System.GC.KeepAlive (layoutProvider);
				global::System.GC.KeepAlive (rowHeightProvider);
			}
		}

		/// <summary>
		/// Both accessors dispatch through the Abstract invoke family, unlike the Nonvirtual calls
		/// used by most members here. The property is the one this class exposes alongside its
		/// ICascadeUpdateProvider base.
		/// </summary>
		public unsafe bool CascadeUpdateEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/method[@name='getCascadeUpdateEnabled' and count(parameter)=0]"
			[Register ("getCascadeUpdateEnabled", "()Z", "")]
			get {
				// The id is the Java method name, a dot, then the signature. Here ()Z means no
				// parameters and a boolean result.
				const string __id = "getCascadeUpdateEnabled.()Z";

				// A null argument pointer stands for a call with no parameters.
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
				return __rm;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/method[@name='setCascadeUpdateEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setCascadeUpdateEnabled", "(Z)V", "")]
			set {
				// (Z)V takes one boolean and returns nothing. For example, setting true puts true
				// in the single slot below.
				const string __id = "setCascadeUpdateEnabled.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Overrides the RecyclerView adapter count that the list uses to size itself. The value
		/// comes from the Java implementation on each read and is not cached here.
		/// </summary>
		public override unsafe int ItemCount {
			[Register ("getItemCount", "()I", "")]
			get {
				const string __id = "getItemCount.()I";

				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Read with a nonvirtual call, so the getter declared on this Java class runs even if a
		/// Java subclass overrides it.
		/// </summary>
		public unsafe bool LoadMoreRowExists {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/method[@name='getLoadMoreRowExists' and count(parameter)=0]"
			[Register ("getLoadMoreRowExists", "()Z", "")]
			get {
				const string __id = "getLoadMoreRowExists.()Z";

				var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/method[@name='addLoadMoreRow' and count(parameter)=0]"
		[Register ("addLoadMoreRow", "()V", "")]
		public unsafe void AddLoadMoreRow ()
		{
			// Takes no arguments and returns nothing, so no argument array is built and null is
			// passed in its place.
			const string __id = "addLoadMoreRow.()V";

			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/method[@name='onBindViewHolder' and count(parameter)=2 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder'] and parameter[2][@type='int']]"
		[Register ("onBindViewHolder", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;I)V", "")]
		public unsafe override void OnBindViewHolder (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? viewHolder, int position)
		{
			// RecyclerView calls this to fill the holder for the given adapter position. The
			// holder handle and the position are packed in signature order, holder first.
			const string __id = "onBindViewHolder.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;I)V";
			try {
				// Two slots: the holder handle, or a zero handle for null, then the int position.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((viewHolder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) viewHolder).Handle);
				__args [1] = new JniArgumentValue (position);
				// Dispatched through the Abstract invoke family like the other RecyclerView
				// overrides here, so binding runs in the Java class.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (viewHolder);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/method[@name='onCreateViewHolder' and count(parameter)=2 and parameter[1][@type='android.view.ViewGroup'] and parameter[2][@type='int']]"
		[Register ("onCreateViewHolder", "(Landroid/view/ViewGroup;I)Landroidx/recyclerview/widget/RecyclerView$ViewHolder;", "")]
		public unsafe override global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder (global::Android.Views.ViewGroup? viewGroup, int itemType)
		{
			// RecyclerView calls this with the parent group and the view type it needs. The Java
			// implementation builds the holder, and the result is returned as the base
			// RecyclerView holder type.
			const string __id = "onCreateViewHolder.(Landroid/view/ViewGroup;I)Landroidx/recyclerview/widget/RecyclerView$ViewHolder;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((viewGroup == null) ? IntPtr.Zero : ((global::Java.Lang.Object) viewGroup).Handle);
				__args [1] = new JniArgumentValue (itemType);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// The returned local reference is handed to GetObject, which gives back a managed
				// wrapper for it. The null-forgiving operator only silences the nullable warning
				// and adds no check.
				return global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Keeps the parent group's wrapper alive until Java has finished with its handle.
				global::System.GC.KeepAlive (viewGroup);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/method[@name='onDrag' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[Register ("onDrag", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "")]
		public unsafe void OnDrag (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? viewHolder)
		{
			// Passes one holder to the Java onDrag with a nonvirtual call. A null holder is sent
			// as a zero handle.
			const string __id = "onDrag.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((viewHolder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) viewHolder).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (viewHolder);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/method[@name='onDrop' and count(parameter)=0]"
		[Register ("onDrop", "()V", "")]
		public unsafe void OnDrop ()
		{
			// Called without arguments through the nonvirtual path, so the method declared on this
			// Java class runs.
			const string __id = "onDrop.()V";

			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/method[@name='onMove' and count(parameter)=2 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder'] and parameter[2][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[Register ("onMove", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "")]
		public unsafe void OnMove (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? source, global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? target)
		{
			// Source goes in the first slot and target in the second. Swapping them would reverse
			// the pair Java receives.
			const string __id = "onMove.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((source == null) ? IntPtr.Zero : ((global::Java.Lang.Object) source).Handle);
				__args [1] = new JniArgumentValue ((target == null) ? IntPtr.Zero : ((global::Java.Lang.Object) target).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Both holders are kept alive because both handles are read during the call.
				global::System.GC.KeepAlive (source);
				global::System.GC.KeepAlive (target);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/method[@name='removeLoadMoreRow' and count(parameter)=0]"
		[Register ("removeLoadMoreRow", "()V", "")]
		public unsafe void RemoveLoadMoreRow ()
		{
			// Nonvirtual, no-argument call, shaped the same way as AddLoadMoreRow.
			const string __id = "removeLoadMoreRow.()V";

			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/method[@name='setCascadeTreeCreationEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setCascadeTreeCreationEnabled", "(Z)V", "")]
		public unsafe void SetCascadeTreeCreationEnabled (bool isCascadeTreeCreationEnabled)
		{
			// Exposed as a plain method taking one boolean rather than as a property. The value is
			// sent through a single stack slot.
			const string __id = "setCascadeTreeCreationEnabled.(Z)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (isCascadeTreeCreationEnabled);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/method[@name='setGridAction' and count(parameter)=1 and parameter[1][@type='com.devexpress.dxgrid.providers.GridAction']]"
		[Register ("setGridAction", "(Lcom/devexpress/dxgrid/providers/GridAction;)V", "")]
		public unsafe void SetGridAction (global::DevExpress.Android.Grid.Providers.IGridAction? gridAction)
		{
			// A null gridAction is sent as a zero handle. A non-null one must be a Java-backed
			// object for the cast below to succeed.
			const string __id = "setGridAction.(Lcom/devexpress/dxgrid/providers/GridAction;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((gridAction == null) ? IntPtr.Zero : ((global::Java.Lang.Object) gridAction).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the action's wrapper, and so its Java peer, alive across the call.
				global::System.GC.KeepAlive (gridAction);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter']/method[@name='setMovePositions' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("setMovePositions", "(II)V", "")]
		public unsafe void SetMovePositions (int fromPosition, int toPosition)
		{
			// The two ints are sent in parameter order. For example, SetMovePositions(2, 5) puts 2
			// in the first slot and 5 in the second, matching the (II)V signature.
			const string __id = "setMovePositions.(II)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (fromPosition);
			__args [1] = new JniArgumentValue (toPosition);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Wraps the Java nested Companion class. It has no public constructor, so an instance only
		/// comes from wrapping an existing handle, as the static Companion property does.
		/// </summary>
		[Register ("com/devexpress/dxgrid/layout/GridRowsAdapter$Companion", DoNotGenerateAcw = true)]
		public sealed class CompanionStatic : global::Java.Lang.Object {
			/// <summary>
			/// Reads from this nested type's own _members, so it returns the Companion class handle
			/// and not the adapter's.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// Returns the Companion's table so inherited calls resolve against the Companion
				// class.
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Same handle as class_ref, taken from the Companion table.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				// Always CompanionStatic, which is the type recorded in its table.
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// The only constructor, so wrapping an existing reference is the sole way an instance
			/// comes to exist.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Necessary to avoid conflicting with the constructor below")]
			internal CompanionStatic (IntPtr javaReference, JniHandleOwnership transfer)
				: base (javaReference, transfer)
			{
			}

			/// <summary>
			/// The $ in the name marks the Java nested class. The string must match the Java class
			/// for lookups to succeed.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/devexpress/dxgrid/layout/GridRowsAdapter$Companion", typeof (CompanionStatic));
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter.ViewHolder']"
		[Register ("com/devexpress/dxgrid/layout/GridRowsAdapter$ViewHolder", DoNotGenerateAcw = true)]
		public sealed class ViewHolder : global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
		{

			/// <summary>
			/// Class handle for the Java nested ViewHolder, taken from its own table.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Wraps an existing Java holder handle without running a Java constructor.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Necessary to avoid conflicting with the constructor below")]
			internal ViewHolder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// The table is separate from the outer adapter's, so holder methods resolve against
			/// the nested Java class.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/devexpress/dxgrid/layout/GridRowsAdapter$ViewHolder", typeof (ViewHolder));

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// Inherited holder calls use the nested class's table.
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Class handle reported to the base class, taken from the nested table.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				// Always ViewHolder, the type recorded in its table.
				get { return _members.ManagedPeerType; }
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter.ViewHolder']/constructor[@name='GridRowsAdapter.ViewHolder' and count(parameter)=2 and parameter[1][@type='com.devexpress.dxgrid.layout.GridRowsAdapter'] and parameter[2][@type='com.devexpress.dxgrid.views.GridRowViewBase']]"
			[Register (".ctor", "(Lcom/devexpress/dxgrid/layout/GridRowsAdapter;Lcom/devexpress/dxgrid/views/GridRowViewBase;)V", "")]
			public unsafe ViewHolder (global::DevExpress.Android.Grid.Layout.GridRowsAdapter __self, global::DevExpress.Android.Grid.Views.GridRowViewBase rowView)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The descriptor is built when the constructor runs. Its first parameter type is
				// the JNI name of the declaring (outer) type, because a Java inner-class
				// constructor receives its enclosing instance first. The result matches the
				// Register attribute's descriptor. It is built before the Handle check, so it is
				// computed even when construction returns early.
				string __id = "(L" + global::Android.Runtime.JNIEnv.GetJniName (GetType ().DeclaringType) + ";Lcom/devexpress/dxgrid/views/GridRowViewBase;)V";
				// A non-zero Handle means the Java object already exists and only a managed peer
				// is being attached, so no second object is created.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					// The outer adapter goes in the first slot as the enclosing instance and the
					// row view in the second, matching the descriptor's order.
					__args [0] = new JniArgumentValue ((__self == null) ? IntPtr.Zero : ((global::Java.Lang.Object) __self).Handle);
					__args [1] = new JniArgumentValue ((rowView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rowView).Handle);
					// Uses the same three-step order as the adapter constructor: start creation,
					// bind the handle to this wrapper, then finish.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
					// Both the adapter's wrapper and the row view's wrapper stay alive until Java
					// has read their handles.
					global::System.GC.KeepAlive (__self);
					global::System.GC.KeepAlive (rowView);
				}
			}

			/// <summary>
			/// Each read calls the Java getter nonvirtually and wraps the returned local reference
			/// as the declared row-view base type.
			/// </summary>
			public unsafe global::DevExpress.Android.Grid.Views.GridRowViewBase RowView {
				// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter.ViewHolder']/method[@name='getRowView' and count(parameter)=0]"
				[Register ("getRowView", "()Lcom/devexpress/dxgrid/views/GridRowViewBase;", "")]
				get {
					const string __id = "getRowView.()Lcom/devexpress/dxgrid/views/GridRowViewBase;";

					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Views.GridRowViewBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// Read the same way as RowView, with a nonvirtual getter whose local reference is
			/// wrapped by GetObject. The result is typed as the nested Item class of
			/// RunnablesQueue.
			/// </summary>
			public unsafe global::DevExpress.Android.Grid.Layout.RunnablesQueue.Item UpdateRunnable {
				// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridRowsAdapter.ViewHolder']/method[@name='getUpdateRunnable' and count(parameter)=0]"
				[Register ("getUpdateRunnable", "()Lcom/devexpress/dxgrid/layout/RunnablesQueue$Item;", "")]
				get {
					const string __id = "getUpdateRunnable.()Lcom/devexpress/dxgrid/layout/RunnablesQueue$Item;";

					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Layout.RunnablesQueue.Item> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}
		}
	}
}
