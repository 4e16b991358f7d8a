using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Web.Http;
using System.Web.Http.Results;

namespace CyneRex.AI.Chat.Api.Helpers;

/// <summary>
/// HTTP JSON response building for the Chat.Api controllers.
///
/// The response is built by hand with System.Text.Json camelCase serialization, independent
/// of the configured Web API formatters. Status code, content type and encoding all stay explicit.
/// </summary>
public static class JsonHelper
{
    private static readonly JsonSerializerOptions _jsonOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        WriteIndented = false
    };

    public static IHttpActionResult ToJsonResponse(HttpRequestMessage request, object data, HttpStatusCode statusCode = HttpStatusCode.OK)
    {
        // UTF-8 without a BOM, stated explicitly through the content header.
        var json = JsonSerializer.Serialize(data, _jsonOptions);
        // The status comes from the argument only. The body is set by hand just below, so no Web
        // API formatter takes part.
        var response = request.CreateResponse(statusCode);

        response.Content = new StringContent(json, Encoding.UTF8, "application/json");
        return new ResponseMessageResult(response);
    }

    /// <summary>
    /// Error bodies always take the shape {"error": message}, so a null message is written as
    /// {"error":null}. The status defaults to 500.
    /// </summary>
    public static IHttpActionResult ToErrorResponse(HttpRequestMessage request, string errorMessage, HttpStatusCode statusCode = HttpStatusCode.InternalServerError)
    {
        var error = new { error = errorMessage };

        return ToJsonResponse(request, error, statusCode);
    }
}
