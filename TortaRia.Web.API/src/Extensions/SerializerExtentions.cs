/*
 * Combines System.Text.Json with the string encryption extensions. SerializerCrypt serializes an
 * object to JSON and then encrypts it, and DeserializerCrypt decrypts and then deserializes. Both
 * pass the key through MaxLength(24) before use, so one key string gives the same cipher key in
 * both directions.
 */
using System.Text.Json;
using MeldeVel.Infra.Tipos.Extensoes;

namespace TortaRia.Web.API.Extensions;

public static class SerializerExtentions
{
    private static string Serializer<T>(this T one)
        where T : class
    {
        var result = JsonSerializer.Serialize(one);
        return result;
    }

    private static T Deserializer<T>(this string text)
        where T : class
    {
        var result = JsonSerializer.Deserialize<T>(text);
        return result;
    }

    public static string SerializerCrypt<T>(this T obj, string key)
        where T : class
    {
        var s = Serializer(obj);
        var encripted = s.Encrypt(key.MaxLength(24));
        return encripted;
    }

    public static T DeserializerCrypt<T>(this string text, string key)
        where T : class
    {
        var decripted = text.Decrypt(key.MaxLength(24));
        var obj = Deserializer<T>(decripted);
        return obj;
    }
}
