/*
 * Sends one Parcela together with a column name given as free text. There is no constructor, so
 * both start null.
 */
using MeldeVel.Dominio.Pagamentos.Parcelas;

namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class AdministracaoPagamentoCalcularParcelaDto
    {
        public string NomeDaColuna { get; set; }

        public Parcela Parcela { get; set; }
    }
}
