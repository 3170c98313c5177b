/*
 * Pairs an integer code with a description and has no behaviour.
 */
namespace MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco
{
    public class TipoDePagamentoBanco
    {
        public int Codigo { get; set; }

        public string Descricao { get; set; }
    }
}
