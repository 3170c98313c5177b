/*
 * Maps the success JSON of a registration; the shown flow reads only numero and linhaDigitavel.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV10.Retornos;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV20.Retornos
{
    public class RetornoSucessoBancoSafraApiV2
    {
        public string numero { get; set; }
        public string numeroCarteira { get; set; }
        public string numeroVariacaoCarteira { get; set; }
        public string codigoCliente { get; set; }
        public string linhaDigitavel { get; set; }
        public string codigoBarraNumerico { get; set; }
        public string numeroContratoCobranca { get; set; }
        /// <summary>
        /// Beneficiario is the type from the BeldeLor ApiV10 Retornos namespace, reused here.
        /// </summary>
        public Beneficiario beneficiario { get; set; }
        public string quantidadeOcorrenciasNegativacao { get; set; }
    }
}
