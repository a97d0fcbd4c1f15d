// Stand-in for the maker's logging package: writes each entry as one line to standard error.
namespace RalrinorLogging;

public class ConsoleLogger : IRalrinorLogger
{
    public void Debug(string message) => Write("DEBUG", message, null);
    public void Info(string message) => Write("INFO", message, null);
    public void Warn(string message) => Write("WARN", message, null);
    public void Warn(string message, Exception exception) => Write("WARN", message, exception);
    public void Error(string message) => Write("ERROR", message, null);
    public void Error(string message, Exception exception) => Write("ERROR", message, exception);

    private static void Write(string level, string message, Exception? exception) =>
        Console.Error.WriteLine(exception is null ? $"{level} {message}" : $"{level} {message} {exception.Message}");
}
