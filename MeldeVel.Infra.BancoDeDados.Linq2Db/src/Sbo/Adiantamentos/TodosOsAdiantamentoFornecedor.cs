using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos;

/// <summary>
/// The supplier down payments of SAP (ODPO with its instalments, DPO15), in the logged-in company
/// database.
/// </summary>
public class TodosOsAdiantamentoFornecedor : Repositorio<AdiantamentoFornecedor>, ITodosOsAdiantamentoFornecedor
{
    private const string DocumentoFechado = "C";
    private const string NaoCancelado = "N";

    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsAdiantamentoFornecedor(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The paid (closed, not cancelled, with a paid sum) down payments of the given suppliers that still have a
    /// balance to apply: one entry per instalment with a balance (paid less applied), carrying that
    /// instalment and its amounts. An empty list of suppliers gives none.
    /// </summary>
    public List<AdiantamentoFornecedor> ObterAbertoPor(List<string> code)
    {
        if (code == null || !code.Any()) return new List<AdiantamentoFornecedor>();

        return Executar(_empresaLogada.CompanyDb, db =>
        {
            var linhas = from adiantamento in ObterTabela(db)
                         join linha in ObterTabela<AdiantamentoFornecedorLinha>(db) on adiantamento.DocumentoId equals linha.DocumentoId
                         where code.Contains(adiantamento.ParceiroCodigo)
                               && adiantamento.Status == DocumentoFechado
                               && adiantamento.Cancelado == NaoCancelado
                               && adiantamento.ValorPago > 0
                               && linha.ValorPago > 0
                               && linha.ValorPago - linha.ValorBaixado > 0
                         select new { adiantamento, linha };

            return linhas.ToList().Select(l =>
            {
                var adiantamento = l.adiantamento;
                adiantamento.ValorPago = l.linha.ValorPago;
                adiantamento.ValorBaixado = l.linha.ValorBaixado;
                adiantamento.Saldo = l.linha.Saldo;
                adiantamento.Linhas = new List<AdiantamentoFornecedorLinha> { l.linha };
                return adiantamento;
            }).ToList();
        });
    }
}
