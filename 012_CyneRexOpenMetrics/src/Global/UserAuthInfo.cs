// The desktop program's stored sign-in (on Windows the installed program keeps it per product in the registry),
// in a plain local form: the per-user file <ApplicationData>/<product>/auth.json, {"user": "...", "password": "..."},
// written when the user signs in. This library only reads it.
using Newtonsoft.Json.Linq;

namespace Global
{
    internal static class UserAuthInfo
    {
        public static bool GetAuthInfoFromRegistry(string product, out string? user, out string? password)
        {
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product, "auth.json");
            var stored = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
            user = (string?)stored["user"];
            password = (string?)stored["password"];
            return !string.IsNullOrEmpty(user);
        }
    }
}
