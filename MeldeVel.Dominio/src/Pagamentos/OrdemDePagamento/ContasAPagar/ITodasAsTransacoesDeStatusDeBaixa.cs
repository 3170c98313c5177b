/*
 * Declares one operation that updates a write-off status transaction and returns an int.
 */
namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;

public interface ITodasAsTransacoesDeStatusDeBaixa
{
    int AtualizarStatus(TransacaoDeStatusDeBaixa transacao);
}
