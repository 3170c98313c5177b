/*
 * Resolves a payment method from an int payment code.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public interface ITodosOsMeiosDePagamentos
    {
        IMeioDePagamento ObterPor(int codigoDoPagamento);
    }
}
