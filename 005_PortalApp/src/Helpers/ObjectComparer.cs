namespace PortalApp.Helpers;

public static class ObjectComparer
{
    /// <summary>
    /// True when every public property of the two objects holds an equal value.
    /// </summary>
    public static bool IsEqual<T>(T a, T b) =>
        typeof(T).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
            .All(p => Equals(p.GetValue(a), p.GetValue(b)));
}
