using Newtonsoft.Json;

/// <summary>
/// JSON for the values sent over Photon (ints, floats and enums).
/// </summary>
public static class JsonController
{
    public static string GetJSONFromObject(object obj)
    {
        return JsonConvert.SerializeObject(obj);
    }

    public static T GetValueFromJSON<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }
}
