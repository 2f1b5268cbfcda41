// Stand-in for Android.Database.ICursor (Mono.Android): the rows a ContentResolver query returns.
using System;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int GetColumnIndexOrThrow(string columnName);
        bool MoveToNext();
        long GetLong(int columnIndex);
        string GetString(int columnIndex);
    }
}
