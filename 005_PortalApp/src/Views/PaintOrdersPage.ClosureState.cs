/*
 * Nests an empty private class, with no fields or behavior, inside the MAUI page.
 */
using Microsoft.Maui.Controls;

namespace PortalApp.Views;

public partial class PaintOrdersPage : ContentPage
{
    private sealed class ClosureState
    {
        public ClosureState()
        {
        }
    }
}
