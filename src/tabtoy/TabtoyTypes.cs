/*
 * Tabtoy types: a typed deserialize callback and log severity levels.
 */
namespace tabtoy
{
    public delegate void DeserializeHandler<T>(T ins, DataReader reader);

    public enum LogLevel
    {
        Debug,
        Info,
        Warnning,
        Error
    }
}
