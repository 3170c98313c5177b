/*
 * Implements the e-Extrato sales-movement filial filter interface with a class that declares no
 * members.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros;

public class FiltroMovimentoDeVendaEExtratoPorFilial : IFiltroMovimentoDeVendaEExtratoPorFilial
{
}
