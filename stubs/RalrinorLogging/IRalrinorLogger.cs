// Stand-in for the maker's logging package: only the members that Ralrinor.LicenseManager calls.
namespace RalrinorLogging;

public interface IRalrinorLogger
{
    void Debug(string message);
    void Info(string message);
    void Warn(string message);
    void Warn(string message, Exception exception);
    void Error(string message);
    void Error(string message, Exception exception);
}
