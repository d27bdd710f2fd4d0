using System.Text;

/// <summary>
/// One shared StringBuilder for building label texts.
/// </summary>
public static class StringBuilderSingleton
{
    private static readonly StringBuilder _builder = new StringBuilder();

    /// <summary>
    /// The shared builder, emptied.
    /// </summary>
    public static StringBuilder NewString()
    {
        _builder.Length = 0;
        return _builder;
    }
}
