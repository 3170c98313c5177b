/*
 * Pairs the batch slip parameters with one AdministracaoPagamentoBoletoDto forecast; both are null
 * until assigned.
 */
namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class AdministracaoPagamentoBoletosEmLoteDto
    {
        public ParametroParaBoletoEmLoteDto ParametroParaBoletoEmLote { get; set; }

        public AdministracaoPagamentoBoletoDto Previsao { get; set; }

    }
}
