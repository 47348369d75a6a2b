/*
 * A JetpadSession subclass with only an empty constructor, adding no behavior of its own.
 */
using Bridaro.Utility;

public class JetpadSession_iOS : JetpadSession
{
    public JetpadSession_iOS()
    {
    }
}
