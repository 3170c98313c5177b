/*
 * Supplies fixed values and builders for tests of SAP user-defined fields. It builds
 * CampoDeUsuarioDoSap objects, valid-value dictionaries with zero, one or two entries, an
 * EmpresaLocal, and raw row dictionaries keyed by column name. Tests share the public constants
 * with these builders, so expected values in assertions match what was built.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CamposDeUsuario;

public static class DadosDeCampoDeUsuarioDoSapParaTeste
{
    public const string TabelaPadraoDoSap = "OCRD";
    public const string TabelaDeUsuarioSemPrefixo = "TABTESTE";
    public const string TabelaDeUsuarioComPrefixo = $"@{TabelaDeUsuarioSemPrefixo}";
    public const string AliasDoCampoExistente = "CampoExistente";
    public const string AliasDoCampoNovo = "CampoNovo";
    public const string DescricaoDoCampo = "Campo de teste";
    public const string TabelaVinculada = "OITM";
    public const string ValorPadraoDoCampo = "0";
    public const short TamanhoDeEdicao = 10;
    public const short TamanhoDeEdicaoZerado = 0;
    public const int ObjetoDoSistemaVinculado = 2;
    public const string ChaveDoPrimeiroValorValido = "1";
    public const string DescricaoDoPrimeiroValorValido = "Um";
    public const string ChaveDoSegundoValorValido = "2";
    public const string DescricaoDoSegundoValorValido = "Dois";
    public const short IdDoCampoExistente = 1;
    public const int CodigoDaFilialDaEmpresaLocal = 7;
    public const string NomeDaEmpresaLocal = "Empresa Informada";

    /// <summary>
    /// Sets only the required properties: type is always alphanumeric with no subtype, and the
    /// description is DescricaoDoCampo. LinkedTo, ValorPadrao and LinkedSystemObject stay unset,
    /// while EditSize and ValoresValidos are null unless passed.
    /// </summary>
    public static CampoDeUsuarioDoSap ObterCampoSemOpcionais(
        string alias = AliasDoCampoNovo,
        string tabela = TabelaPadraoDoSap,
        bool tabelaDeUsuario = false,
        short? tamanhoDeEdicao = null,
        Dictionary<string, string>? valoresValidos = null) =>
        new()
        {
            TableID = tabela,
            AliasID = alias,
            Descr = DescricaoDoCampo,
            TabelaDeUsuario = tabelaDeUsuario,
            Type = TiposDeCamposDoSap.Alfanumerico,
            SubType = SubTiposDeCamposDoSap.Nenhum,
            EditSize = tamanhoDeEdicao,
            ValoresValidos = valoresValidos
        };

    /// <summary>
    /// Fills every optional property, with a numeric type and percentage subtype, so each mapped
    /// column gets a non-default value; only the valid values come from the caller.
    /// </summary>
    public static CampoDeUsuarioDoSap ObterCampoComTodosOsOpcionais(
        Dictionary<string, string> valoresValidos) =>
        new()
        {
            TableID = TabelaPadraoDoSap,
            AliasID = AliasDoCampoNovo,
            Descr = DescricaoDoCampo,
            TabelaDeUsuario = false,
            Type = TiposDeCamposDoSap.Numerico,
            SubType = SubTiposDeCamposDoSap.Percentagem,
            LinkedTo = TabelaVinculada,
            ValorPadrao = ValorPadraoDoCampo,
            EditSize = TamanhoDeEdicao,
            LinkedSystemObject = ObjetoDoSistemaVinculado,
            ValoresValidos = valoresValidos
        };

    /// <summary>
    /// Each builder returns a new dictionary, so a test that changes one does not affect another.
    /// </summary>
    public static Dictionary<string, string> ObterNenhumValorValido() => new();
    public static Dictionary<string, string> ObterUmValorValido() => new() { { ChaveDoPrimeiroValorValido, DescricaoDoPrimeiroValorValido } };

    public static Dictionary<string, string> ObterDoisValoresValidos() =>
        new()
        {
            { ChaveDoPrimeiroValorValido, DescricaoDoPrimeiroValorValido },
            { ChaveDoSegundoValorValido, DescricaoDoSegundoValorValido }
        };

    public static EmpresaLocal ObterEmpresaLocal(string bancoDeDados) =>
        new()
        {
            BancoDeDados = bancoDeDados,
            CodigoDaFilial = CodigoDaFilialDaEmpresaLocal,
            NomeDaEmpresa = NomeDaEmpresaLocal
        };

    /// <summary>
    /// The sizes are cast to short so the boxed values are Int16, not Int32; type and edit type are
    /// fixed at "A". Size 20 is independent of TamanhoDeEdicao, which is 10.
    /// </summary>
    public static Dictionary<string, object> ObterLinhaCufd(string tabela, short campoId, string alias)
    {
        return new Dictionary<string, object>
        {
            ["TableID"] = tabela,
            ["FieldID"] = campoId,
            ["AliasID"] = alias,
            ["Descr"] = DescricaoDoCampo,
            ["TypeID"] = "A",
            ["EditType"] = "A",
            ["SizeID"] = (short)20,
            ["EditSize"] = (short)20
        };
    }

    /// <summary>
    /// Only the name varies; description and type "N" are fixed.
    /// </summary>
    public static Dictionary<string, object> ObterLinhaOutb(string nomeDaTabela)
    {
        return new Dictionary<string, object>
        {
            ["TableName"] = nomeDaTabela,
            ["TableDescription"] = "Tabela de teste",
            ["TableType"] = "N"
        };
    }
}
