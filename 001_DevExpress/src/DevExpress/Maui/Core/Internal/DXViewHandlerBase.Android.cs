/*
 * Android base handler for views whose platform view is a ViewGroup. When the virtual view
 * changes, the old and new views go to the subclass's InitOnVirtualViewChanged. On disconnect,
 * UnInit runs first. Subclasses therefore pair their setup in the first hook with their teardown
 * in the second.
 */
using Android.Runtime;
using Android.Views;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
namespace DevExpress.Maui.Core.Internal {
	public abstract class DXViewHandlerBase<TVirtualView> : ViewHandler<TVirtualView, ViewGroup>
		where TVirtualView : class, IView {
		protected abstract void InitOnVirtualViewChanged([NotNull] ViewGroup pView, TVirtualView ov, [NotNull] TVirtualView nv);
		protected abstract void UnInit([NotNull] ViewGroup pView);
		protected DXViewHandlerBase(IPropertyMapper mapper, CommandMapper commandMapper = null) : base(mapper, commandMapper) { }
		public sealed override void SetVirtualView(IView view) {
			// Read before base.SetVirtualView replaces it, so the old view can be handed on.
			IElement preVView = ((IElementHandler)this).VirtualView;
			base.SetVirtualView(view);
			var nvView = VirtualView;
			// Setting the same view again skips re-initialization.
			if (!ReferenceEquals(preVView, nvView)) {
				InitOnVirtualViewChanged(PlatformView, (TVirtualView)preVView, nvView);
			}
		}
		protected sealed override void ConnectHandler([NotNull] ViewGroup platformView) {
			base.ConnectHandler(platformView);
		}
		protected sealed override void DisconnectHandler([NotNull] ViewGroup platformView) {
			// Subclass teardown runs before the base disconnect work.
			UnInit(platformView);
			base.DisconnectHandler(platformView);
		}
		protected void RecreatePlatformView() {
			throw new InvalidOperationException("TODO: RecreatePlatformView");
		}
	}
}
