/*
 * Builds the expected formatted-search definition for the flow-item field: its category, name, SQL
 * text, target field name and the form ids it is attached to. A new object and a new id list are
 * built on every call, so one test's changes do not reach another.
 */
using MeldeVel.Dominio.Sbo.ConsultasFormatada;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ItensDeFormulario;

public static class DadosDeConsultaFormatadaSapParaTeste
{
    private const string CategoriaDaConsultaFormatada = "TortaRia";
    private const string NomeDaConsultaFormatada = "Item do Fluxo de Caixa";
    /// <summary>
    /// Holds the alias IB_ItemFluxo, defined for the user field in
    /// DadosDeCampoDeUsuarioDoSapParaTeste, behind a U_ prefix.
    /// </summary>
    private const string NomeDoCampoDaConsultaFormatada = "U_IB_ItemFluxo";
    private const string QuerySqlDaConsultaFormatada = "SELECT T0.\"CFWId\" AS \"Codigo\", T0.\"CFWName\" AS \"Nome do item de linha do fluxo de caixa\" FROM  OCFW T0";

    private const string FormularioIdDoPlanoDeContas = "804";
    private const string FormularioIdRepetidoDeDocumento = "133";

    public static ConsultaFormatadaSap ObterConsultaFormatadaDoItemDeFluxo()
        => new()
        {
            Categoria = CategoriaDaConsultaFormatada,
            Nome = NomeDaConsultaFormatada,
            QuerySql = QuerySqlDaConsultaFormatada,
            FormularioIds = ObterFormularioIdsDaConsultaFormatada(),
            NomeDoCampo = NomeDoCampoDaConsultaFormatada
        };

    /// <summary>
    /// The list has 20 entries and "133" appears twice, so there are 19 distinct ids. A comparison
    /// against this list sees the duplicate unless it removes repeats, and the entries stay in the
    /// order shown.
    /// </summary>
    private static List<string> ObterFormularioIdsDaConsultaFormatada()
        => new()
        {
            FormularioIdRepetidoDeDocumento,
            "149",
            "139",
            "140",
            "180",
            "65300",
            FormularioIdRepetidoDeDocumento,
            "179",
            "60091",
            "1470000200",
            "540000988",
            "142",
            "143",
            "182",
            "65301",
            "141",
            "181",
            "60092",
            "392",
            FormularioIdDoPlanoDeContas
        };
}
