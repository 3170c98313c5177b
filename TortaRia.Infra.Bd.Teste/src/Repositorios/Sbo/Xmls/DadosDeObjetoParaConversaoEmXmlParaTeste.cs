using System.Text;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Xmls;

/// <summary>
/// Dados de objeto para conversão em XML para teste.
/// </summary>
public static class DadosDeObjetoParaConversaoEmXmlParaTeste
{
    /// <summary>
    /// Cabeçalho do XML.
    /// </summary>
    public const string CabecalhoDoXml = "<?xml version=\"1.0\" encoding=\"UTF-16\"?>";

    /// <summary>
    /// Versão do objeto da DI API.
    /// </summary>
    public const string VersaoDoObjetoDaDiApi = "2";

    /// <summary>
    /// Values are formatted with the current culture and are not escaped. For example, 1.5 gives
    /// "&lt;Valor&gt;1,5&lt;/Valor&gt;" under pt-BR and "&lt;Valor&gt;1.5&lt;/Valor&gt;" under
    /// en-US, so build expected strings inside the same culture as the code under test.
    /// </summary>
    private const string FormatoDoElementoXml = "<{0}>{1}</{0}>";
    private const string FormatoDaAberturaDoElementoXml = "<{0}>";
    private const string FormatoDoFechamentoDoElementoXml = "</{0}>";

    /// <summary>
    /// Obtém um objeto.
    /// </summary>
    /// <param name="numero">Número.</param>
    /// <param name="texto">Texto.</param>
    /// <param name="indicador">Indicador.</param>
    /// <param name="data">Data.</param>
    /// <param name="dataOpcional">Data opcional.</param>
    /// <param name="valorDouble">Valor double.</param>
    /// <param name="valorDecimal">Valor decimal.</param>
    /// <returns>O objeto.</returns>
    public static ObjetoParaConversaoEmXml ObterObjeto(
        int numero = 0,
        string? texto = null,
        bool indicador = false,
        DateTime data = new(),
        DateTime? dataOpcional = null,
        double valorDouble = 0,
        decimal valorDecimal = 0)
    {
        // With no arguments every property keeps its default: Data is DateTime.MinValue, Texto and
        // DataOpcional are null, and the numbers are zero.
        return new ObjetoParaConversaoEmXml
        {
            Numero = numero,
            Texto = texto,
            Indicador = indicador,
            Data = data,
            DataOpcional = dataOpcional,
            ValorDouble = valorDouble,
            ValorDecimal = valorDecimal
        };
    }

    /// <summary>
    /// Obtém um XML vazio.
    /// </summary>
    /// <returns>XML vazio.</returns>
    public static StringBuilder ObterXmlVazio()
    {
        // A new empty builder on each call, so a test that appends to it does not affect other
        // tests.
        return new StringBuilder();
    }

    /// <summary>
    /// Obtém um XML com conteúdo.
    /// </summary>
    /// <param name="conteudo">Conteúdo.</param>
    /// <returns>XML com conteúdo.</returns>
    public static StringBuilder ObterXmlComConteudo(string conteudo)
    {
        return new StringBuilder(conteudo);
    }

    /// <summary>
    /// Obtém os campos do usuário.
    /// </summary>
    /// <param name="campos">Campos.</param>
    /// <returns>Os campos.</returns>
    public static Dictionary<string, object> ObterCamposDeUsuario(params (string, object)[] campos)
    {
        // An empty call returns an empty dictionary. A repeated name throws ArgumentException and
        // a null name throws, so each field must appear once.
        return campos.ToDictionary(campo => campo.Item1, campo => campo.Item2);
    }

    /// <summary>
    /// Obtém um elemento XML.
    /// </summary>
    /// <param name="nome">Nome.</param>
    /// <param name="valor">Valor.</param>
    /// <returns>Elemento XML.</returns>
    public static string ObterElementoXml(string nome, object valor)
    {
        // A null value becomes an empty element. For example, ("Numero", null) gives
        // "<Numero></Numero>".
        return string.Format(FormatoDoElementoXml, nome, valor);
    }

    /// <summary>
    /// Obtém a abertura do elemento XML.
    /// </summary>
    /// <param name="nome">Nome.</param>
    /// <returns>Abertura do elemento XML.</returns>
    public static string ObterAberturaDoElementoXml(string nome)
    {
        // Pair with ObterFechamentoDoElementoXml using the same name to wrap child elements.
        return string.Format(FormatoDaAberturaDoElementoXml, nome);
    }

    /// <summary>
    /// Obtém o fechamento do elemento XML.
    /// </summary>
    /// <param name="nome">Nome.</param>
    /// <returns>Fechamento do elemento XML.</returns>
    public static string ObterFechamentoDoElementoXml(string nome)
    {
        return string.Format(FormatoDoFechamentoDoElementoXml, nome);
    }
}

/// <summary>
/// Objeto para conversão em XML.
/// </summary>
public class ObjetoParaConversaoEmXml
{
    /// <summary>
    /// Número.
    /// </summary>
    public int Numero { get; set; }

    /// <summary>
    /// Texto.
    /// </summary>
    public string? Texto { get; set; }

    /// <summary>
    /// Indicador.
    /// </summary>
    public bool Indicador { get; set; }

    /// <summary>
    /// Data.
    /// </summary>
    public DateTime Data { get; set; }

    /// <summary>
    /// Data opcional.
    /// </summary>
    public DateTime? DataOpcional { get; set; }

    /// <summary>
    /// Valor double.
    /// </summary>
    public double ValorDouble { get; set; }

    /// <summary>
    /// Valor decimal.
    /// </summary>
    public decimal ValorDecimal { get; set; }
}
