/*
 * Provides two transport types both as raw rows keyed by TrnspCode and TrnspName and as expected
 * TipoDeTransporteSap objects. Each list is built from the same code and name constants, in the
 * same order.
 */
using MeldeVel.Dominio.Sbo.Documentos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

public static class DadosDeTipoDeTransporteSapParaTeste
{
    public const int CodigoDoTransporteRodoviario = 1;
    public const int CodigoDoTransporteAereo = 2;

    private const string NomeDoTransporteRodoviario = "Rodoviario";
    private const string NomeDoTransporteAereo = "Aereo";

    /// <summary>
    /// Road comes before air in this list and in ObterTiposDeTransporteEsperados. An
    /// order-sensitive comparison needs both lists kept in the same order.
    /// </summary>
    public static List<Dictionary<string, object>> ObterColunasDosTiposDeTransporteParaTeste()
    {
        return
        [
            ObterColunasDoTipoDeTransporte(
                CodigoDoTransporteRodoviario,
                NomeDoTransporteRodoviario),
            ObterColunasDoTipoDeTransporte(
                CodigoDoTransporteAereo,
                NomeDoTransporteAereo),
        ];
    }

    public static List<TipoDeTransporteSap> ObterTiposDeTransporteEsperados()
    {
        return
        [
            ObterTipoDeTransporte(
                CodigoDoTransporteRodoviario,
                NomeDoTransporteRodoviario),
            ObterTipoDeTransporte(
                CodigoDoTransporteAereo,
                NomeDoTransporteAereo),
        ];
    }

    /// <summary>
    /// Codigo goes to TrnspCode and Nome to TrnspName. ObterTipoDeTransporte sets the same two
    /// values on the object.
    /// </summary>
    private static Dictionary<string, object> ObterColunasDoTipoDeTransporte(
        int codigo,
        string nome)
    {
        return new Dictionary<string, object>
        {
            ["TrnspCode"] = codigo,
            ["TrnspName"] = nome,
        };
    }

    private static TipoDeTransporteSap ObterTipoDeTransporte(
        int codigo,
        string nome)
    {
        return new TipoDeTransporteSap
        {
            Codigo = codigo,
            Nome = nome,
        };
    }
}
