/*
 * Turns objects into encrypted Base64 strings and back by pairing System.Text.Json with the
 * Encrypt and Decrypt extensions, passing the key through MaxLength(24) on both sides so one key
 * string decrypts what it encrypted.
 */
using System.Text.Json;
using MeldeVel.Infra.Tipos.Extensoes;

namespace TortaRia.Web.API.Extensions;

public static class SerializerExtentions
{
    private static string Serializer<T>(this T one) where T : class
    {
        var text = JsonSerializer.Serialize(one);
        return text;
    }

    private static T Deserializer<T>(this string text) where T : class
    {
        var deserializerObject = JsonSerializer.Deserialize<T>(text);
        return deserializerObject;
    }


    public static string SerializerCrypt<T>(this T obj, string key) where T : class
    {
        var objSerializer = Serializer(obj);
        var encoder = objSerializer.Encrypt(key.MaxLength(24));
        return encoder;
    }


    public static T DeserializerCrypt<T>(this string text, string key) where T : class
    {
        // An empty input decrypts to an empty string, which JsonSerializer rejects with a
        // JsonException.
        var deserializerText = text.Decrypt(key.MaxLength(24));
        var deserializerObject = Deserializer<T>(deserializerText);
        return deserializerObject;
    }
}
