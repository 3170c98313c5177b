/*
 * Reads pre-entry lines from the logged-in company's database in three ways: by batch number and
 * line id, by batch number alone, or by joining each line to its batch header and filtering on the
 * header's references and status and the line's account. Each method reads
 * IEmpresaLogada.CompanyDb when it is called, so the database follows whichever company is logged
 * in at that moment.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil;

public class TodosOsPreLancamentoContabilLinhaSap : Repositorio<PreLancamentoContabilLinha>, ITodosOsPreLancamentoContabilLinhaSap
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsPreLancamentoContabilLinhaSap(
        IControleDeTransacao controleDeTransacao,
        IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    { }

    /// <summary>
    /// The filter needs both the batch number and the line id to match, and the nullable return
    /// type allows for no matching line.
    /// </summary>
    public PreLancamentoContabilLinha? ObterPor(int numeroLote, int linhaId) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, l => l.NumeroLote == numeroLote && l.LinhaId == linhaId);

    public List<PreLancamentoContabilLinha> ObterPor(int numeroLote) => ObterPor(_empresaLogada.CompanyDb, l => l.NumeroLote == numeroLote);

    /// <summary>
    /// The join is on NumeroLote, and a line is kept only when its Referencia1 equals its header's
    /// Ref1Lancamento, which the header filter has already fixed to referencia1. Example: with
    /// referencia1 "A" and status "O", this returns the lines for contaContabil whose Referencia1
    /// is "A", taken from every "O" batch with Ref1 "A" and Ref3 equal to referencia3.
    /// </summary>
    public List<PreLancamentoContabilLinha> ObterPor(string contaContabil, string referencia1, string referencia3, string status)
    {
        return
            Executar(_empresaLogada.CompanyDb, db =>
                {
                    var lancamentoQuery = ObterTabela<Dominio.Sbo.PreLancamentoContabil.PreLancamentoContabil>(db);
                    var linhaQuery = ObterTabela<PreLancamentoContabilLinha>(db);

                    var resultado =
                        from lanc in lancamentoQuery
                        join linha in linhaQuery on lanc.NumeroLote equals linha.NumeroLote
                        where lanc.Ref1Lancamento == referencia1
                              && lanc.Ref3Lancamento == referencia3
                              && lanc.Status == status
                              && linha.Referencia1 == lanc.Ref1Lancamento
                              && linha.ContaContabil == contaContabil
                        select linha;

                    // ToList runs inside the Executar callback, so the rows are read while the db
                    // connection given to the lambda is still in use.
                    return resultado.ToList();
                }
            );
    }
}
