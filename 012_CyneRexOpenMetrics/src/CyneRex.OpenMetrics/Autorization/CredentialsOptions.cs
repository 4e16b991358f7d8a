/*
 * Options class that names its configuration section through SectionName; both override properties
 * only read and write private backing fields, which stay null until set.
 */
namespace CyneRex.OpenMetrics.Autorization;
public class CredentialsOptions
{
    public static string SectionName => WellKnown.Credentials;

    private string _login;
    private string _passwordHash;

    public string LoginOverride
    {
        get => _login;
        set => _login = value;
    }

    public string PasswordHashOverride
    {
        get => _passwordHash;
        set => _passwordHash = value;
    }
}
