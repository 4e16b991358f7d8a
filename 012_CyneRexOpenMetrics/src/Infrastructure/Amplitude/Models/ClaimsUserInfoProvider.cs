/*
 * Maps a claims principal to UserInfo by reading the claim named by WellKnown.Amplitude,
 * deserializing its JSON value and taking the id and username fields; a missing or empty claim
 * yields null.
 */
using System.Security.Claims;
using Newtonsoft.Json;

internal sealed class ClaimsUserInfoProvider : IClaimsMapper
{
    public UserInfo? MapClaims(ClaimsPrincipal principal)
    {
        var user = principal.FindFirst(WellKnown.Amplitude);

        if (user == null || string.IsNullOrEmpty(user.Value))
        {
            return null;
        }

        var result = JsonConvert.DeserializeObject<ClaimsPayload>(user.Value);
        return new UserInfo(result.UserId, result.username);
    }

    private sealed class ClaimsPayload
    {
        [JsonProperty("id")]
        public string UserId { get; set; } = null!;

        public string username { get; set; } = null!;
    }
}
