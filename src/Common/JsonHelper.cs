using System.Text.Json;

namespace QuaviNia.TaldeTia.Helper;

/// <summary>
/// JSON reading for job parameters and stored values.
/// </summary>
public static class JsonHelper
{
    private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

    /// <summary>
    /// Reads the JSON text as T, matching property names whatever their case.
    /// </summary>
    public static T Deserialize<T>(this string json)
    {
        return JsonSerializer.Deserialize<T>(json, Options);
    }
}
