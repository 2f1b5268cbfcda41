/*
 * Wraps a Java grid-action adapter object so managed code can call it through the IGridAction
 * interface. Each method packs its arguments into a JNI argument array on the stack and calls the
 * Java method with the same name and signature through the static _members table, which every
 * instance shares. Reference arguments are passed as their Java handles, or as a null handle for
 * null. The wrapper must hold a Java handle before any call, either from the public constructor or
 * from the runtime through the IntPtr constructor.
 */
using System;
using Java.Interop;

namespace DevExpress.Android.Grid.Layout {
	/// <java-name>
	/// com/devexpress/dxgrid/layout/GridActionAdapter
	/// </java-name>
	[global::Android.Runtime.Register ("com/devexpress/dxgrid/layout/GridActionAdapter", DoNotGenerateAcw=true)]
	public sealed class GridActionAdapter : global::Java.Lang.Object, global::DevExpress.Android.Grid.Providers.IGridAction {
		/// <summary>
		/// Returns the JNI class handle of the bound Java class, taken from the shared peer type
		/// rather than from any instance.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java.Lang.Object the shared member table, so its own lookups use the same
		/// cached class and method IDs as the calls below.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The base class compares this class handle and ThresholdType against the object's runtime
		/// type when it decides how to dispatch calls.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type registered in _members, here GridActionAdapter, because _members was
		/// built with typeof(GridActionAdapter).
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Lets the runtime wrap a Java instance that already exists; transfer says whether this
		/// wrapper takes over, copies or leaves the given reference.
		/// </summary>
		internal GridActionAdapter (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Binds the Java class name to this managed type once for the whole process; every method
		/// below resolves its JNI method ID through this table by name and signature.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/devexpress/dxgrid/layout/GridActionAdapter", typeof (GridActionAdapter));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/constructor[@name='GridActionAdapter' and count(parameter)=1 and parameter[1][@type='com.devexpress.dxgrid.providers.GridAction']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/devexpress/dxgrid/providers/GridAction;)V", "")]
		public unsafe GridActionAdapter (global::DevExpress.Android.Grid.Providers.IGridAction gridAction) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor was given IntPtr.Zero, so a non-zero handle here means the Java
			// object already exists and a second one must not be created.
			if (Handle != global::System.IntPtr.Zero)
				return;

			try {
				// One slot, matching the single GridAction parameter in the constructor signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast to Java.Lang.Object throws InvalidCastException if the IGridAction
				// implementation is not backed by a Java object; null becomes a Java null.
				__args [0] = new JniArgumentValue ((gridAction == null) ? IntPtr.Zero : ((global::Java.Lang.Object) gridAction).Handle);
				// Passing the runtime type lets a managed subclass have its own Java class
				// allocated instead of the base class; this step allocates but does not yet run
				// the Java constructor.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/devexpress/dxgrid/providers/GridAction;)V", ((object) this).GetType (), __args);
				// Takes ownership of the local reference returned by the allocation, so the
				// wrapper holds a lasting reference instead of one that ends with the current JNI
				// frame.
				SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor on the allocated object with the same signature and
				// arguments, completing the two-step creation begun above.
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/devexpress/dxgrid/providers/GridAction;)V", this, __args);
			} finally {
				// Keeps gridAction reachable until the JNI calls finish, so its Java handle cannot
				// be released while Java is still reading it.
				global::System.GC.KeepAlive (gridAction);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='canDragRow' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("canDragRow", "(I)Z", "")]
		public unsafe bool CanDragRow (int rowIndex)
		{
			// The descriptor "(I)Z" means one int parameter and a boolean result, so the array
			// holds exactly that one int.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (rowIndex);
			// Invokes the Java method with virtual dispatch, so an override in a Java subclass is
			// the one that runs and its answer is returned unchanged.
			var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("canDragRow.(I)Z", this, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='canDropRow' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("canDropRow", "(II)Z", "")]
		public unsafe bool CanDropRow (int sourceRowIndex, int targetRowIndex)
		{
			// Two int slots, in the order the "(II)Z" descriptor declares them: source row first,
			// then target row.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (sourceRowIndex);
			__args [1] = new JniArgumentValue (targetRowIndex);
			var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("canDropRow.(II)Z", this, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='canLoadMore' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("canLoadMore", "()Z", "")]
		public unsafe bool CanLoadMore ()
		{
			// No parameters, so null is passed for the argument array instead of an empty stack
			// allocation.
			var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("canLoadMore.()Z", this, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='canPullToRefresh' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("canPullToRefresh", "()Z", "")]
		public unsafe bool CanPullToRefresh ()
		{
			// Same shape as CanLoadMore: a parameterless boolean call whose result comes straight
			// from the Java side.
			var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("canPullToRefresh.()Z", this, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='cellDoubleTap' and count(parameter)=3 and parameter[1][@type='com.devexpress.dxgrid.models.GridElement'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("cellDoubleTap", "(Lcom/devexpress/dxgrid/models/GridElement;II)V", "")]
		public unsafe void CellDoubleTap (global::DevExpress.Android.Grid.Models.GridElement gridElement, int rowVisibleIndex, int columnIndex)
		{
			// The try covers the argument packing and the call so the KeepAlive in finally runs
			// even if the Java call raises an exception.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null gridElement is sent to Java as a null reference; the two int indices
				// follow in descriptor order.
				__args [0] = new JniArgumentValue ((gridElement == null) ? IntPtr.Zero : ((global::Java.Lang.Object) gridElement).Handle);
				__args [1] = new JniArgumentValue (rowVisibleIndex);
				__args [2] = new JniArgumentValue (columnIndex);
				// A void call, so nothing comes back; any Java exception surfaces here as a
				// managed exception.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("cellDoubleTap.(Lcom/devexpress/dxgrid/models/GridElement;II)V", this, __args);
			} finally {
				// Without this, gridElement could be collected once its handle was read, leaving
				// Java with a handle whose wrapper is gone.
				global::System.GC.KeepAlive (gridElement);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='cellLongPress' and count(parameter)=3 and parameter[1][@type='com.devexpress.dxgrid.models.GridElement'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("cellLongPress", "(Lcom/devexpress/dxgrid/models/GridElement;II)V", "")]
		public unsafe void CellLongPress (global::DevExpress.Android.Grid.Models.GridElement gridElement, int rowVisibleIndex, int columnIndex)
		{
			// Same marshalling as CellTap: element handle, visible row index, column index, then a
			// void call to cellLongPress.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((gridElement == null) ? IntPtr.Zero : ((global::Java.Lang.Object) gridElement).Handle);
				__args [1] = new JniArgumentValue (rowVisibleIndex);
				__args [2] = new JniArgumentValue (columnIndex);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("cellLongPress.(Lcom/devexpress/dxgrid/models/GridElement;II)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (gridElement);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='cellTap' and count(parameter)=3 and parameter[1][@type='com.devexpress.dxgrid.models.GridElement'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("cellTap", "(Lcom/devexpress/dxgrid/models/GridElement;II)V", "")]
		public unsafe void CellTap (global::DevExpress.Android.Grid.Models.GridElement gridElement, int rowVisibleIndex, int columnIndex)
		{
			// Marshals the tapped element and its position; rowVisibleIndex is passed as given,
			// with no mapping to any other row index here.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((gridElement == null) ? IntPtr.Zero : ((global::Java.Lang.Object) gridElement).Handle);
				__args [1] = new JniArgumentValue (rowVisibleIndex);
				__args [2] = new JniArgumentValue (columnIndex);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("cellTap.(Lcom/devexpress/dxgrid/models/GridElement;II)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (gridElement);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='cellTapConfirmed' and count(parameter)=3 and parameter[1][@type='com.devexpress.dxgrid.models.GridElement'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("cellTapConfirmed", "(Lcom/devexpress/dxgrid/models/GridElement;II)V", "")]
		public unsafe void CellTapConfirmed (global::DevExpress.Android.Grid.Models.GridElement gridElement, int rowVisibleIndex, int columnIndex)
		{
			// Same three-argument layout as the other cell callbacks, sent to cellTapConfirmed.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((gridElement == null) ? IntPtr.Zero : ((global::Java.Lang.Object) gridElement).Handle);
				__args [1] = new JniArgumentValue (rowVisibleIndex);
				__args [2] = new JniArgumentValue (columnIndex);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("cellTapConfirmed.(Lcom/devexpress/dxgrid/models/GridElement;II)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (gridElement);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='closeEditor' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.RegisterAttribute ("closeEditor", "(Z)Z", "")]
		public unsafe bool CloseEditor (bool applyChanges)
		{
			// The bool is packed as a JNI boolean; the "(Z)Z" descriptor means a boolean in and a
			// boolean out, and the result is returned directly.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (applyChanges);
			var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("closeEditor.(Z)Z", this, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='dropRow' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("dropRow", "(II)V", "")]
		public unsafe void DropRow (int sourceRowIndex, int targetRowIndex)
		{
			// Same argument order as CanDropRow, but the "(II)V" descriptor means this call
			// returns nothing.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (sourceRowIndex);
			__args [1] = new JniArgumentValue (targetRowIndex);
			_members.InstanceMethods.InvokeAbstractVoidMethod ("dropRow.(II)V", this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='loadMore' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("loadMore", "()V", "")]
		public unsafe void LoadMore ()
		{
			// Parameterless void call; null stands for the empty argument list.
			_members.InstanceMethods.InvokeAbstractVoidMethod ("loadMore.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='pullTeRefresh' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("pullTeRefresh", "()V", "")]
		public unsafe void PullTeRefresh ()
		{
			// The Java method name is used as it stands here and in the descriptor, so the lookup
			// only succeeds if the Java class declares a method with that exact name.
			_members.InstanceMethods.InvokeAbstractVoidMethod ("pullTeRefresh.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='scrolled' and count(parameter)=1 and parameter[1][@type='com.devexpress.dxgrid.DXGridViewScrolledEventArgs']]"
		[global::Android.Runtime.RegisterAttribute ("scrolled", "(Lcom/devexpress/dxgrid/DXGridViewScrolledEventArgs;)V", "")]
		public unsafe void Scrolled (global::DevExpress.Android.Grid.DXGridViewScrolledEventArgs args)
		{
			// The event-args object is passed by handle and kept alive in finally until the call
			// returns.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((args == null) ? IntPtr.Zero : ((global::Java.Lang.Object) args).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("scrolled.(Lcom/devexpress/dxgrid/DXGridViewScrolledEventArgs;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='selectionChanged' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("selectionChanged", "(Landroid/view/View;II)V", "")]
		public unsafe void SelectionChanged (global::Android.Views.View cellView, int rowIndex, int columnIndex)
		{
			// The Android View is passed by handle like the grid element, followed by the row and
			// column indices.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((cellView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cellView).Handle);
				__args [1] = new JniArgumentValue (rowIndex);
				__args [2] = new JniArgumentValue (columnIndex);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("selectionChanged.(Landroid/view/View;II)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (cellView);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='setTopRowIndex' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("setTopRowIndex", "(I)V", "")]
		public unsafe void SetTopRowIndex (int index)
		{
			// A single int argument with no result; the index is forwarded without any range check
			// on this side.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (index);
			_members.InstanceMethods.InvokeAbstractVoidMethod ("setTopRowIndex.(I)V", this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='swipeButtonShowing' and count(parameter)=3 and parameter[1][@type='boolean'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("swipeButtonShowing", "(ZII)Z", "")]
		public unsafe bool SwipeButtonShowing (bool leadingSwipe, int rowIndex, int swipeItemIndex)
		{
			// Order follows "(ZII)Z": the boolean swipe side first, then the row index and the
			// swipe item index.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (leadingSwipe);
			__args [1] = new JniArgumentValue (rowIndex);
			__args [2] = new JniArgumentValue (swipeItemIndex);
			var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("swipeButtonShowing.(ZII)Z", this, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.layout']/class[@name='GridActionAdapter']/method[@name='updateExtentSize' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("updateExtentSize", "(II)V", "")]
		public unsafe void UpdateExtentSize (int extentWidth, int extentHeight)
		{
			// Width then height as two ints, matching "(II)V"; no result comes back.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (extentWidth);
			__args [1] = new JniArgumentValue (extentHeight);
			_members.InstanceMethods.InvokeAbstractVoidMethod ("updateExtentSize.(II)V", this, __args);
		}

	}
}
