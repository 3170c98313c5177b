/*
 * Plain code and description pair for a payment medium type.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public class TipoDeMeioDePagamento
    {
        public int Codigo { get; set; }

        public string Descricao { get; set; }
    }
}
