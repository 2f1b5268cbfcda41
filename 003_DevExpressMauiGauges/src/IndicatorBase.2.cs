using System;

namespace DevExpress.Maui.Gauges {

	/// <summary>
	/// Adds a CustomDraw hook whose argument type is fixed by each marker kind.
	/// </summary>
	[DevExpress.Licensing.DXLicenseMAUI]
	public abstract class IndicatorBase<T> : IndicatorBase where T : CustomDrawEventArgs, new() {

		public event EventHandler<T> CustomDraw;
		protected IndicatorBase() { }
		protected abstract void OnRaiseCustomDraw(T args);
		/// <summary>
		/// Returns null when no handler is attached, so callers can skip custom-draw work.
		/// Otherwise it returns the arguments after the handlers have filled them.
		/// </summary>
		internal T RaiseCustomDraw() {
			if (CustomDraw == null) return null;
			T e = new T();
			CustomDraw(this, e);
			return e;
		}
	}
}
