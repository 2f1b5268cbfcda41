namespace PortalApp.Helpers;

public static class KeyboardHelper
{
    /// <summary>
    /// Closes the soft keyboard: every focused view of the page on screen loses its focus.
    /// </summary>
    public static void HideKeyboard()
    {
        var page = Shell.Current?.CurrentPage ?? Application.Current?.Windows.FirstOrDefault()?.Page;
        if (page is null)
            return;
        foreach (var view in page.GetVisualTreeDescendants().OfType<VisualElement>().Where(v => v.IsFocused).ToList())
            view.Unfocus();
    }
}
