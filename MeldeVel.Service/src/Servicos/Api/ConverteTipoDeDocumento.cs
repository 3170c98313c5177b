/*
 * Converts between lowercase text codes and TipoDeDocumentoDeBoletoEnum, in both directions.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;

namespace MeldeVel.Service.Servicos.Api;

public class ConverteTipoDeDocumento
{
    /// <summary>
    /// Matching is exact and case-sensitive, so "NotaFiscal", a null and any unknown text all
    /// return 0.
    /// </summary>
    public static int ConverterEmTipoDeDocumentoDoSap(string tipoDeDocumento)
    {
        return tipoDeDocumento switch
        {
            "notafiscal" => (int)TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida,
            "adiantamento" => (int)TipoDeDocumentoDeBoletoEnum.AdiantamentoDeCliente,
            "lcm" => (int)TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
            _ => 0
        };
    }

    /// <summary>
    /// Any enum value other than the three listed becomes "boleto". ConverterEmTipoDeDocumentoDoSap
    /// maps "boleto" back to 0, not to the original value.
    /// </summary>
    public static string ObterTipoDeDocumento(TipoDeDocumentoDeBoletoEnum tipoDeDocumentoEnum)
    {
        return tipoDeDocumentoEnum switch
        {
            TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida => "notafiscal",
            TipoDeDocumentoDeBoletoEnum.AdiantamentoDeCliente => "adiantamento",
            TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual => "lcm",
            _ => "boleto"
        };
    }
}
