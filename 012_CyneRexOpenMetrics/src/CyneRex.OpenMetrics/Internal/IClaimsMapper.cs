/*
 * Turns a claims principal into a UserInfo through a single mapping call.
 */
using System.Security.Claims;

internal interface IClaimsMapper
{
    UserInfo MapClaims(ClaimsPrincipal principal);
}
