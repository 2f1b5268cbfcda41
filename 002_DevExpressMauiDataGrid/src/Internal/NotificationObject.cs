/*
 * Provides change notification. The property name defaults to the caller's member name through
 * CallerMemberName.
 */
using System.Runtime.CompilerServices;

namespace DevExpress.Maui.DataGrid.Internal {
	public class NotificationObject : System.ComponentModel.INotifyPropertyChanged {
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null) {
			if(PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
