using System.Globalization;
using System.Text;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Xmls;

/// <summary>
/// Writes the XML that the DI API reads into a business object (GetAsXML / UpdateFromXML): the
/// BOM envelope, groups, rows and one element a field. A compared field is written only when the
/// value in memory differs from the stored one, or when its inclusion is forced; values are written
/// in the invariant culture, dates as yyyyMMdd and flags as tYES / tNO.
/// </summary>
public static class ConversaoEmXmlExtentions
{
    private const string VersaoDoObjeto = "2";
    private const string FormatoDaData = "yyyyMMdd";
    private const string Verdadeiro = "tYES";
    private const string Falso = "tNO";

    public static StringBuilder AppendXmlBomFor(this StringBuilder xml, int codigoDoObjeto, Action<StringBuilder> conteudo)
    {
        xml.Append(@"<?xml version=""1.0"" encoding=""UTF-16""?>");
        return xml.AppendGroup("BOM", bom => bom.AppendGroup("BO", bo =>
        {
            bo.AppendGroup("AdmInfo", admInfo => admInfo.Append("Object", codigoDoObjeto.ToString(CultureInfo.InvariantCulture))
                                                        .Append("Version", VersaoDoObjeto));
            conteudo(bo);
        }));
    }

    public static StringBuilder AppendGroup(this StringBuilder xml, string nomeDoGrupo, Action<StringBuilder> conteudo)
    {
        xml.Append('<').Append(nomeDoGrupo).Append('>');
        conteudo(xml);
        return xml.Append("</").Append(nomeDoGrupo).Append('>');
    }

    public static StringBuilder AppendRow(this StringBuilder xml, Action<StringBuilder> conteudo)
    {
        return xml.AppendGroup("row", conteudo);
    }

    // A plain value that is null (a user field left empty) writes no element; an empty text
    // writes an empty one.
    public static StringBuilder Append(this StringBuilder xml, string nome, string valor)
    {
        return valor == null ? xml : AppendElemento(xml, nome, Codificar(valor));
    }

    public static StringBuilder Append(this StringBuilder xml, string nome, object valor)
    {
        return valor == null ? xml : AppendElemento(xml, nome, Formatar(valor));
    }

    // Here the texts are compared as they are: an empty text against no stored one is written.
    public static StringBuilder Append(this StringBuilder xml, string nome, string valorDaMemoria, string valorDoBanco)
    {
        return valorDaMemoria == valorDoBanco ? xml : AppendElemento(xml, nome, Codificar(valorDaMemoria));
    }

    public static StringBuilder Append(this StringBuilder xml, string nome, object valorDaMemoria, object valorDoBanco)
    {
        return Equals(valorDaMemoria, valorDoBanco) ? xml : AppendElemento(xml, nome, Formatar(valorDaMemoria));
    }

    public static StringBuilder Append<T, TValor>(this StringBuilder xml, string nome, T objeto, Func<T, TValor> valor)
    {
        return AppendElemento(xml, nome, Formatar(valor(objeto)));
    }

    public static StringBuilder Append<T>(this StringBuilder xml, string nome, T daMemoria, T doBanco, Func<T, string> valor, bool forcarInclusao = false)
    {
        var valorDaMemoria = valor(daMemoria);
        return !forcarInclusao && TextosIguais(valorDaMemoria, valor(doBanco)) ? xml : AppendElemento(xml, nome, Codificar(valorDaMemoria));
    }

    public static StringBuilder Append<T>(this StringBuilder xml, string nome, T daMemoria, T doBanco, Func<T, bool> valor, bool forcarInclusao = false)
    {
        // True is always sent; false only when it changes the stored flag.
        var valorDaMemoria = valor(daMemoria);
        if (!valorDaMemoria && !forcarInclusao && !valor(doBanco))
            return xml;

        return xml.Append(nome, valorDaMemoria ? Verdadeiro : Falso);
    }

    public static StringBuilder Append<T>(this StringBuilder xml, string nome, T daMemoria, T doBanco, Func<T, DateTime> valor, bool forcarInclusao = false)
    {
        return xml.Append(nome, daMemoria, doBanco, objeto => (DateTime?)valor(objeto), forcarInclusao);
    }

    public static StringBuilder Append<T>(this StringBuilder xml, string nome, T daMemoria, T doBanco, Func<T, DateTime?> valor, bool forcarInclusao = false)
    {
        var valorDaMemoria = valor(daMemoria);
        return !forcarInclusao && valorDaMemoria == valor(doBanco) ? xml : AppendElemento(xml, nome, valorDaMemoria?.ToString(FormatoDaData, CultureInfo.InvariantCulture));
    }

    public static StringBuilder Append<T>(this StringBuilder xml, string nome, T daMemoria, T doBanco, Func<T, int> valor, bool forcarInclusao = false)
    {
        return AppendComparado(xml, nome, valor(daMemoria), valor(doBanco), forcarInclusao);
    }

    public static StringBuilder Append<T>(this StringBuilder xml, string nome, T daMemoria, T doBanco, Func<T, double> valor, bool forcarInclusao = false)
    {
        return AppendComparado(xml, nome, valor(daMemoria), valor(doBanco), forcarInclusao);
    }

    public static StringBuilder Append<T>(this StringBuilder xml, string nome, T daMemoria, T doBanco, Func<T, decimal> valor, bool forcarInclusao = false)
    {
        return AppendComparado(xml, nome, valor(daMemoria), valor(doBanco), forcarInclusao);
    }

    public static StringBuilder AppendUserFields(this StringBuilder xml, IDictionary<string, object> camposDaMemoria, IDictionary<string, object> camposDoBanco, bool forcarInclusao = false)
    {
        foreach (var campo in camposDaMemoria)
        {
            camposDoBanco.TryGetValue(campo.Key, out var valorDoBanco);
            var existeNoBanco = camposDoBanco.ContainsKey(campo.Key);
            xml.AppendUserField(campo.Key, campo.Value, valorDoBanco, forcarInclusao || !existeNoBanco);
        }

        return xml;
    }

    public static StringBuilder AppendUserField(this StringBuilder xml, string nome, object valorDaMemoria, object valorDoBanco, bool forcarInclusao = false)
    {
        return forcarInclusao ? xml.Append(nome, valorDaMemoria) : xml.Append(nome, valorDaMemoria, valorDoBanco);
    }

    private static StringBuilder AppendComparado<TValor>(StringBuilder xml, string nome, TValor valorDaMemoria, TValor valorDoBanco, bool forcarInclusao)
    {
        return !forcarInclusao && Equals(valorDaMemoria, valorDoBanco) ? xml : AppendElemento(xml, nome, Formatar(valorDaMemoria));
    }

    private static StringBuilder AppendElemento(StringBuilder xml, string nome, string valorCodificado)
    {
        return xml.Append('<').Append(nome).Append('>').Append(valorCodificado).Append("</").Append(nome).Append('>');
    }

    private static bool TextosIguais(string valorDaMemoria, string valorDoBanco)
    {
        // Blank and null are one value, and letter case does not make a change.
        var memoria = string.IsNullOrWhiteSpace(valorDaMemoria) ? null : valorDaMemoria;
        var banco = string.IsNullOrWhiteSpace(valorDoBanco) ? null : valorDoBanco;
        return string.Equals(memoria, banco, StringComparison.OrdinalIgnoreCase);
    }

    private static string Formatar(object valor)
    {
        return valor switch
        {
            null => string.Empty,
            string texto => Codificar(texto),
            DateTime data => data.ToString(FormatoDaData, CultureInfo.InvariantCulture),
            bool indicador => indicador ? Verdadeiro : Falso,
            IFormattable formatavel => formatavel.ToString(null, CultureInfo.InvariantCulture),
            _ => Codificar(valor.ToString())
        };
    }

    private static string Codificar(string valor)
    {
        // The ampersand goes first so that the entities written for < and > are not escaped again.
        return valor?.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;") ?? string.Empty;
    }
}
