/*
 * Plain code and description pair for a bank payment form.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public class TipoDeFormaDePagamentoBanco
    {
        public int Codigo { get; set; }

        public string Descricao { get; set; }
    }
}
