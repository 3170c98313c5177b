/*
 * Extension methods that add a field to a JsonObject only when it is worth sending. The two-value
 * overloads compare the in-memory value with the database one and write only on a difference. The
 * one-value overloads write only when the value is not the type's default. Values are converted as
 * they are written: decimals become doubles, dates become day-only text and booleans become SAP
 * indicators.
 */
using System.Globalization;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;

/// <summary>
/// Builds the JSON bodies sent to the SAP Service Layer: a field goes in only when the value in
/// memory differs from the one in the database (or, with no database value, when it is filled).
/// Dates go as "yyyy-MM-dd" and booleans as "tYES"/"tNO".
/// </summary>
public static class ExtensaoJson
{
    /// <summary>
    /// Custom format used with the invariant culture, so the text does not depend on the machine's
    /// settings.
    /// </summary>
    private const string FormatoDeData = "yyyy-MM-dd";

    /// <summary>
    /// The comparison is exact on decimal, so 10.50m and 10.5m count as equal and nothing is
    /// written; only the written value is converted to double.
    /// </summary>
    public static void AddNew<T>(this JsonObject json, string nome, T memoria, T banco, Func<T, decimal> valor)
    {
        if (valor(memoria) != valor(banco)) json[nome] = (double)valor(memoria);
    }

    public static void AddNew<T>(this JsonObject json, string nome, T memoria, T banco, Func<T, double> valor)
    {
        if (valor(memoria) != valor(banco)) json[nome] = valor(memoria);
    }

    public static void AddNew<T>(this JsonObject json, string nome, T memoria, T banco, Func<T, string> valor)
    {
        if (valor(memoria) != valor(banco)) json[nome] = valor(memoria);
    }

    public static void AddNew<T>(this JsonObject json, string nome, T memoria, T banco, Func<T, int> valor)
    {
        if (valor(memoria) != valor(banco)) json[nome] = valor(memoria);
    }

    /// <summary>
    /// The whole DateTime is compared, so the same day at another time counts as a change even
    /// though only the day is written.
    /// </summary>
    public static void AddNew<T>(this JsonObject json, string nome, T memoria, T banco, Func<T, DateTime> valor)
    {
        if (valor(memoria) != valor(banco)) json[nome] = valor(memoria).ToString(FormatoDeData, CultureInfo.InvariantCulture);
    }

    public static void AddNew<T>(this JsonObject json, string nome, T memoria, T banco, Func<T, bool> valor)
    {
        if (valor(memoria) != valor(banco)) json[nome] = IndicadorDoSap(valor(memoria));
    }

    /// <summary>
    /// Zero is the default, so a real value of 0 is never sent by this overload.
    /// </summary>
    public static void AddNew<T>(this JsonObject json, string nome, T memoria, Func<T, decimal> valor)
    {
        if (valor(memoria) != default) json[nome] = (double)valor(memoria);
    }

    public static void AddNew<T>(this JsonObject json, string nome, T memoria, Func<T, double> valor)
    {
        if (valor(memoria) != default) json[nome] = valor(memoria);
    }

    /// <summary>
    /// Null and empty are both skipped here, unlike the string overload with a database value,
    /// where they are compared.
    /// </summary>
    public static void AddNew<T>(this JsonObject json, string nome, T memoria, Func<T, string> valor)
    {
        if (!string.IsNullOrEmpty(valor(memoria))) json[nome] = valor(memoria);
    }

    public static void AddNew<T>(this JsonObject json, string nome, T memoria, Func<T, int> valor)
    {
        if (valor(memoria) != default) json[nome] = valor(memoria);
    }

    public static void AddNew<T>(this JsonObject json, string nome, T memoria, Func<T, DateTime> valor)
    {
        if (valor(memoria) != default) json[nome] = valor(memoria).ToString(FormatoDeData, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Always written, because false is also the default and still has to reach SAP as "tNO".
    /// </summary>
    public static void AddNew<T>(this JsonObject json, string nome, T memoria, Func<T, bool> valor)
        => json[nome] = IndicadorDoSap(valor(memoria));

    /// <summary>
    /// With no database value the default is null, so an empty string differs from it and is
    /// written while null is not.
    /// </summary>
    public static void AddNew(this JsonObject json, string nome, string valorDaMemoria, string valorDoBanco = null)
    {
        if (valorDaMemoria != valorDoBanco) json[nome] = valorDaMemoria;
    }

    public static void AddNew(this JsonObject json, string nome, int valorDaMemoria, int valorDoBanco = default)
    {
        if (valorDaMemoria != valorDoBanco) json[nome] = valorDaMemoria;
    }

    public static void AddNew(this JsonObject json, string nome, decimal valorDaMemoria, decimal valorDoBanco = default)
    {
        if (valorDaMemoria != valorDoBanco) json[nome] = valorDaMemoria;
    }

    public static void AddNew(this JsonObject json, string nome, double valorDaMemoria, double valorDoBanco = default)
    {
        if (valorDaMemoria != valorDoBanco) json[nome] = valorDaMemoria;
    }

    /// <summary>
    /// Equals(object, object) compares boxed values by value, so a boxed 5 equals another boxed 5.
    /// A double is written as invariant-culture text, so 1.5 becomes "1.5" and never "1,5"; any
    /// other value is written as it is.
    /// </summary>
    public static void AddNew(this JsonObject json, string nome, object valorDaMemoria, object valorDoBanco = null)
    {
        if (Equals(valorDaMemoria, valorDoBanco)) return;
        json[nome] = valorDaMemoria is double numero ? numero.ToString(CultureInfo.InvariantCulture) : valorDaMemoria;
    }

    private static string IndicadorDoSap(bool valor) => valor ? "tYES" : "tNO";
}
