using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ConsultasFormatada;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CentrosDeCusto;

/// <summary>
/// Creates the five cost-centre user fields of the purchase documents (U_IV_IB_CentroDeCusto1 to 5,
/// which the payment forecast reads from OPCH, ODPO and ORPC), each with a formatted search listing
/// the active cost centres of its dimension (OPRC).
/// </summary>
public class CriarCampoCentrosDeCustoSbo : ICriarCampoCentrosDeCustoSbo
{
    private const int QuantidadeDeDimensoes = 5;
    private static readonly string[] TabelasDeDocumentosDeCompra = { "OPCH", "ODPO", "ORPC" };
    private static readonly List<string> FormulariosDeDocumentosDeCompra = new() { "141", "65301", "181" };

    private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;
    private readonly ITodasAsConsultaFormatadaDoSap _todasAsConsultaFormatadaDoSap;

    public CriarCampoCentrosDeCustoSbo(ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap,
        ITodasAsConsultaFormatadaDoSap todasAsConsultaFormatadaDoSap)
    {
        _todosOsCamposDeUsuariosDoSap = todosOsCamposDeUsuariosDoSap;
        _todasAsConsultaFormatadaDoSap = todasAsConsultaFormatadaDoSap;
    }

    public void CriarCampoComConusltaCentrosDeCustoSbo()
    {
        var dimensoes = Enumerable.Range(1, QuantidadeDeDimensoes).ToList();

        var campos = TabelasDeDocumentosDeCompra
            .SelectMany(tabela => dimensoes.Select(dimensao => new CampoDeUsuarioDoSap
            {
                TableID = tabela,
                AliasID = NomeDoCampo(dimensao),
                Descr = $"Centro de Custo {dimensao}",
                EditSize = 8,
                Type = TiposDeCamposDoSap.db_Alpha,
                SubType = SubTiposDeCamposDoSap.st_None
            }))
            .ToArray();
        _todosOsCamposDeUsuariosDoSap.Incluir(null, campos);

        // The query is the same on SQL Server and HANA: quoted names and a literal dimension.
        foreach (var dimensao in dimensoes)
        {
            _todasAsConsultaFormatadaDoSap.Incluir(new ConsultaFormatadaSap
            {
                Categoria = "TortaRia",
                Nome = $"Centros de Custo da Dimensão {dimensao}",
                QuerySql = $@"SELECT T0.""PrcCode"" AS ""Centro de Custo"", T0.""PrcName"" AS ""Descrição"" FROM ""OPRC"" T0 WHERE T0.""DimCode"" = {dimensao} AND T0.""Active"" = 'Y'",
                FormularioIds = FormulariosDeDocumentosDeCompra,
                NomeDoCampo = "U_" + NomeDoCampo(dimensao)
            });
        }
    }

    private static string NomeDoCampo(int dimensao) => $"IV_IB_CentroDeCusto{dimensao}";
}
