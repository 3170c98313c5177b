/*
 * Reads and writes the occurrence history of payments, inter-account transfers and customer
 * transfers in the logged-in company's database. Each lookup by payment, transfer or customer
 * transfer returns that item's occurrences in ascending Codigo order. ObterUltimasOcorrenciaPor
 * keeps the row with the highest Codigo per payment. For keys 10 and 11, with rows of key 10 coded
 * 3 and 7 and no rows for 11, it returns only code 7. Inserts, updates and removals go straight to
 * the base repository, as one row, a batch, or a set of codes.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Ocorrencias;

/// <summary>
/// The history of each payment, transfer between accounts and transfer to a customer
/// (IV_IB_OcorrenciasDoPagamento).
/// </summary>
public class TodasOcorrenciasDoPagamento : Repositorio<OcorrenciasDoPagamento>, ITodasOcorrenciasDoPagamento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasOcorrenciasDoPagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public OcorrenciasDoPagamento ObterPor(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, o => o.Codigo == codigo);

    public IEnumerable<OcorrenciasDoPagamento> ObterTodas() => ObterTodos(_empresaLogada.CompanyDb);

    /// <summary>
    /// OrderBy runs over the rows ObterPor returns, giving ascending Codigo order.
    /// </summary>
    public IEnumerable<OcorrenciasDoPagamento> ObterPorPagamento(int chaveBoleto) =>
        ObterPor(_empresaLogada.CompanyDb, o => o.ChaveBoleto == chaveBoleto).OrderBy(o => o.Codigo);

    public IEnumerable<OcorrenciasDoPagamento> ObterPorTransferencia(int chaveTransferencia) =>
        ObterPor(_empresaLogada.CompanyDb, o => o.ChaveTransferencia == chaveTransferencia).OrderBy(o => o.Codigo);

    public List<OcorrenciasDoPagamento> ObterPorTransferenciaCliente(int chaveTransferenciaCliente) =>
        ObterPor(_empresaLogada.CompanyDb, o => o.ChaveTransferenciaCliente == chaveTransferenciaCliente).OrderBy(o => o.Codigo).ToList();

    /// <summary>
    /// The latest occurrence (highest code) of each payment given.
    /// </summary>
    public List<OcorrenciasDoPagamento> ObterUltimasOcorrenciaPor(List<int> chavesDosPagamentos) =>
        ObterPor(_empresaLogada.CompanyDb, o => chavesDosPagamentos.Contains(o.ChaveBoleto))
            .GroupBy(o => o.ChaveBoleto)
            .Select(g => g.OrderByDescending(o => o.Codigo).First())
            .ToList();

    public void Incluir(OcorrenciasDoPagamento ocorrencia) => Incluir(_empresaLogada.CompanyDb, ocorrencia);

    /// <summary>
    /// The whole list goes to the base repository in a single call, as one array.
    /// </summary>
    public void Incluir(List<OcorrenciasDoPagamento> ocorrencias) => Incluir(_empresaLogada.CompanyDb, ocorrencias.ToArray());

    public void Atualizar(OcorrenciasDoPagamento ocorrencia) => Atualizar(_empresaLogada.CompanyDb, ocorrencia);

    public void Remover(OcorrenciasDoPagamento ocorrencia) => Remover(_empresaLogada.CompanyDb, ocorrencia);

    /// <summary>
    /// Removes every row whose Codigo is in the list using one predicate; codes that have no row
    /// are simply not matched.
    /// </summary>
    public void Remover(List<int> codigos) => Remover(_empresaLogada.CompanyDb, o => codigos.Contains(o.Codigo));
}
