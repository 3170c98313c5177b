/*
 * Pairs a numeric card-sale movement type code with its description.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeMovimentoDeVendaCartao
{
    public class TipoDeMovimentoDeVendaComCartao
    {
        public int Codigo { get; set; }
        public string Descricao { get; set; }
    }
}
