using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;

/// <summary>
/// Registered for the E-Extrato sale movements; nothing calls a member of its interface yet.
/// </summary>
public class TodosOsMovimentoDeVendaEExtrato : ITodosOsMovimentoDeVendaEExtrato
{
}
