/*
 * Five column types, Text through BLOB, numbered 0 to 4 and declared inside the System.Data.SQLite
 * namespace.
 */
namespace System.Data.SQLite
{
    public enum ColType
    {
        Text = 0,
        DateTime = 1,
        Integer = 2,
        Decimal = 3,
        BLOB = 4,
    }
}
