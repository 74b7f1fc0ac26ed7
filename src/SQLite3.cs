/// <summary>
/// SQLite's result codes and column types, as Sqlite3Interface's imports return them. The values
/// are those of sqlite3.h (primary result codes).
/// </summary>
public static class SQLite3
{
    public enum Result : int
    {
        OK = 0,
        Error = 1,
        Internal = 2,
        Perm = 3,
        Abort = 4,
        Busy = 5,
        Locked = 6,
        NoMem = 7,
        ReadOnly = 8,
        Interrupt = 9,
        IOError = 10,
        Corrupt = 11,
        NotFound = 12,
        Full = 13,
        CannotOpen = 14,
        Protocol = 15,
        Empty = 16,
        Schema = 17,
        TooBig = 18,
        Constraint = 19,
        Mismatch = 20,
        Misuse = 21,
        NoLFS = 22,
        Auth = 23,
        Format = 24,
        Range = 25,
        NotADB = 26,
        Notice = 27,
        Warning = 28,
        Row = 100,
        Done = 101,
    }

    public enum ColType : int
    {
        Integer = 1,
        Float = 2,
        Text = 3,
        Blob = 4,
        Null = 5,
    }
}
