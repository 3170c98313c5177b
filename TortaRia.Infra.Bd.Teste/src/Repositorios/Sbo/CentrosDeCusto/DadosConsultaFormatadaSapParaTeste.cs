/*
 * Builds the expected formatted queries for five cost centres, each tied to the same list of form
 * IDs. ObterFormularioIdsCentroDeCustoParaTeste copies the fixed document form list and appends
 * FormIdPlanoContas. ObterConsultasFormatadaCentroDeCustoParaTeste takes that one list and hands
 * it to the private builder for each number, and the builder fills in the SQL, the name and the
 * field name.
 */
using Dominio = MeldeVel.Dominio;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CentrosDeCusto;

public static class DadosConsultaFormatadaSapParaTeste
{
    private const string CategoriaTortaRia = "TortaRia";
    private const string FormIdPlanoContas = "804";
    private static readonly List<string> FormsIdsDocumento =
    [
        "133",
        "149",
        "139",
        "140",
        "180",
        "65300",
        "133",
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
        "392"
    ];

    public static List<string> ObterFormularioIdsCentroDeCustoParaTeste()
    {
        // Copies into a new list so that appending FormIdPlanoContas never grows the static
        // FormsIdsDocumento. The 19 listed entries come first in their order and the constant
        // comes last, giving 20.
        var formsIds = new List<string>(FormsIdsDocumento)
        {
            FormIdPlanoContas
        };

        return formsIds;
    }

    public static List<Dominio.Sbo.ConsultasFormatada.ConsultaFormatadaSap> ObterConsultasFormatadaCentroDeCustoParaTeste()
    {
        // All five results hold this same list instance, so changing one result's FormularioIds
        // changes all of them.
        var formsIds = ObterFormularioIdsCentroDeCustoParaTeste();

        return
        [
            ObterConsultaFormatadaCentroDeCusto(1, formsIds, temEspacoDuploAntesDaTabelaOprc: false),
            ObterConsultaFormatadaCentroDeCusto(2, formsIds, temEspacoDuploAntesDaTabelaOprc: true),
            ObterConsultaFormatadaCentroDeCusto(3, formsIds, temEspacoDuploAntesDaTabelaOprc: true),
            ObterConsultaFormatadaCentroDeCusto(4, formsIds, temEspacoDuploAntesDaTabelaOprc: true),
            ObterConsultaFormatadaCentroDeCusto(5, formsIds, temEspacoDuploAntesDaTabelaOprc: true)
        ];
    }

    private static Dominio.Sbo.ConsultasFormatada.ConsultaFormatadaSap ObterConsultaFormatadaCentroDeCusto(
        int numeroDoCentroDeCusto,
        List<string> formularioIds,
        bool temEspacoDuploAntesDaTabelaOprc)
    {
        var espaco = temEspacoDuploAntesDaTabelaOprc ? "  " : " ";

        const string selectInicio =
            "SELECT \"PrcCode\" AS \"Regra distribuição\", \"PrcName\" AS \"Nome da regra de distribuição\"";

        // For number 2 the text ends with FROM, two spaces, then OPRC WHERE "DimCode" = 2.
        var selectDeTesteAtual =
            $"{selectInicio} FROM{espaco}OPRC WHERE \"DimCode\" = {numeroDoCentroDeCusto}";

        return new Dominio.Sbo.ConsultasFormatada.ConsultaFormatadaSap
        {
            Categoria = CategoriaTortaRia,
            Nome = $"Centro de Custo {numeroDoCentroDeCusto}",
            QuerySql = selectDeTesteAtual,
            FormularioIds = formularioIds,
            NomeDoCampo = $"U_IV_IB_CentroDeCusto{numeroDoCentroDeCusto}"
        };
    }
}
