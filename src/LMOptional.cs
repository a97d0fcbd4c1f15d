using System.Diagnostics;

namespace Ralrinor.LicenseManager;

/// <summary>
///  A generic class that represents an optional value that may or may not be present.
/// </summary>
/// <typeparam name="T">The type of the value because License Manager functions don't have return values.</typeparam>
[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public struct LMOptional<T>
{
    /// <summary>
    /// Holds default(T) on error results; Value checks HasValue first, while ToString and
    /// DebugString read it directly so that error results print too.
    /// </summary>
    private readonly T _value;
    public T Value
    {
        get
        {
            // Error results throw here and list the stored messages, e.g. "No value. Messages: a,
            // b".
            if (!HasValue)
            {
                // References: https://stackoverflow.com/questions/1863011/c-sharp-string-join-fails-with-a-cannot-implicitly-convert-type-error
                throw new InvalidOperationException("No value. Messages: " + string.Join(", ", Messages));
            }
            return _value;
        }
    }
    /// <summary>
    /// False for every error constructor and for default(LMOptional&lt;T&gt;), whose Messages is
    /// also null.
    /// </summary>
    public bool HasValue { get; }

    /// <summary>  Gets the messages associated with the LM operation. </summary>
    public List<string> Messages { get; private set; }

    /// <summary>  Success constructor. </summary>
    /// <param name="value"> Value. </param>
    public LMOptional(T value)
    {
        _value = value;
        HasValue = true;
        Messages = new List<string>();
    }
    /// <summary>  Errors constructor. </summary>
    /// <param name="messages"> Errors to report. </param>
    /// <seealso href="https://codeql.github.com/codeql-query-help/csharp/cs-inconsistent-parameter-nullability/">cs/inconsistent-parameter-nullability</seealso>
    public LMOptional(List<string> messages)
    {
        _value = default!;
        HasValue = false;
        // Keeps the caller's list itself, so later changes to that list show in Messages.
        Messages = messages;
    }

    public LMOptional(string message)
    {
        _value = default!;
        HasValue = false;
        Messages = new List<string>() { message };
    }

    /// <summary>
    /// Success that also carries a message; ToString then shows only the messages.
    /// </summary>
    public LMOptional(T value, string message)
    {
        _value = value;
        HasValue = true;
        Messages = new List<string>() { message };
    }

    /// <summary>  Implicit operator. </summary>
    /// <param name="value"> Value converted. </param>
    /// <returns> A LMOptional&lt;T&gt; </returns>
    // ReSharper disable once InconsistentNaming
    public static implicit operator LMOptional<T>(T? value)
    {
        // Any T converts as a success, so a null value still gives HasValue true.
        return new LMOptional<T>(value!);
    }
    /// <summary>  Implicit operator. </summary>
    /// <param name="errors"> Error converted. </param>
    /// <returns> A LMOptional&lt;T&gt; </returns>
    public static implicit operator LMOptional<T>(List<string> errors)
    {
        return new LMOptional<T>(errors);
    }
    
    private string GetDebuggerDisplay()
    {
        return DebugString();
    }

    public override string ToString()
    {
        if (Messages is {Count: > 0})
        {
            return string.Join(", ", Messages) ?? "";
        }

        return $"<{typeof(T).Name}>: Value={_value}";
    }

    public string DebugString()
    {
        if (Messages is {Count: > 0})
        {
            return $"<{typeof(T).Name}>: Value={_value}, Messages={string.Join(", ", Messages)}";
        }
        else
        {
            return $"<{typeof(T).Name}>: Value={_value}";
        }
    }
}
