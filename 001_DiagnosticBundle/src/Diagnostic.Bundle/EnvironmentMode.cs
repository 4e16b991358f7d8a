/*
 * Declares two environment modes, Full and Quick, valued 0 and 1.
 */
namespace Diagnostic.Bundle
{
    public enum EnvironmentMode
    {
        Full,
        Quick,
    }
}
