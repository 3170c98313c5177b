/*
 * A repository for ComprovanteDeCartao rows, built on the base Repositorio. Each member resolves
 * the target database from the injected IEmpresaLogada's CompanyDb at call time and hands the work
 * to the matching base overload. The rows can be looked up by SAP receipt ids or by payment
 * movement ids, and array writes go to the base in one call.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao;

/// <summary>
/// The reconciliation state kept for each SAP card receipt (IV_IB_ComprovanteDeCartao), in the
/// company database.
/// </summary>
public class TodosComprovanteDeCartao : Repositorio<ComprovanteDeCartao>, ITodosComprovanteDeCartao
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosComprovanteDeCartao(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The whole array goes to the base overload in a single call. CompanyDb is read on each call,
    /// so a change of logged company takes effect without rebuilding the repository.
    /// </summary>
    public void Atualizar(ComprovanteDeCartao[] comprovantesDeCartao) => Atualizar(_empresaLogada.CompanyDb, comprovantesDeCartao);

    public void Incluir(ComprovanteDeCartao[] comprovanteDeCartao) => Incluir(_empresaLogada.CompanyDb, comprovanteDeCartao);

    /// <summary>
    /// The rows of the given SAP receipt ids (ComprovanteId).
    /// </summary>
    public List<ComprovanteDeCartao> ObterPor(List<int> comprovanteId) =>
        ObterPor(_empresaLogada.CompanyDb, c => comprovanteId.Contains(c.ComprovanteId));

    /// <summary>
    /// This matches on MovimentoPagamentoId rather than ComprovanteId. An empty id list matches no
    /// rows, which is the opposite of the Filtro classes, where an empty list removes the
    /// restriction.
    /// </summary>
    public List<ComprovanteDeCartao> ObterPorMovimentosDePagamento(List<int> movimentosDePagamentoIds) =>
        ObterPor(_empresaLogada.CompanyDb, c => movimentosDePagamentoIds.Contains(c.MovimentoPagamentoId));
}
