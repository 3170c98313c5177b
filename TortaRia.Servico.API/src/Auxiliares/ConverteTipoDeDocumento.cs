/*
 * Translates between lowercase text codes for document types and TipoDeDocumentoDeBoletoEnum, in
 * both directions, with Boleto as the fallback each way.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;

namespace TortaRia.Servico.API.Auxiliares
{
    public class ConverteTipoDeDocumento
    {
        /// <summary>
        /// Matching is exact and case-sensitive, so "NotaFiscal" or null matches no case and falls
        /// through to the default.
        /// </summary>
        public static int ConverterEmTipoDeDocumentoDoSap(string tipoDeDocumento)
        {
            switch (tipoDeDocumento)
            {
                case "notafiscal":
                    return (int)TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida;
                case "adiantamento":
                    {
                        return (int)TipoDeDocumentoDeBoletoEnum.AdiantamentoDeCliente;
                    }
                case "lcm":
                    return (int)TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual;
            }
            // Any unrecognised text lands here; for example, "duplicata" yields the Boleto value.
            return (int)TipoDeDocumentoDeBoletoEnum.Boleto;
        }

        public static string ObterTipoDeDocumento(TipoDeDocumentoDeBoletoEnum tipoDeDocumentoEnum)
        {
            switch (tipoDeDocumentoEnum)
            {
                case TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida:
                    return "notafiscal";

                case TipoDeDocumentoDeBoletoEnum.AdiantamentoDeCliente:
                    return "adiantamento";

                case TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual:
                    return "lcm";
            }
            // Any other enum value, Boleto included, yields "boleto", which the method above maps
            // back to Boleto.
            return "boleto";
        }
    }
}
