/*
 * Keeps one sequence row per online payment API key in the logged company's database, read by key,
 * by a list of keys or by code. Insert returns the generated code and update writes a row as it is
 * given; no sequence value is computed here.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos;

/// <summary>
/// Sequence numbers of the online payment APIs per API key (IV_IB_SequencialApiPagamentoOnline), in the company database.
/// </summary>
public class TodasAsSequencialApiPagamentoOnline : Repositorio<SequencialApiPagamentoOnline>, ITodasAsSequencialApiPagamentoOnline
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsSequencialApiPagamentoOnline(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// Adds no fluent mapping, so no table name, key or ignored property is set here.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Converts the identity the base insert returns to int and gives it to the caller; this method
    /// does not set it on the object.
    /// </summary>
    public int Incluir(SequencialApiPagamentoOnline sequencialApiPagamento) => Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, sequencialApiPagamento));

    public void Atualizar(SequencialApiPagamentoOnline sequencialApiPagamento) => Atualizar(_empresaLogada.CompanyDb, sequencialApiPagamento);

    public List<SequencialApiPagamentoOnline> ObterPor(List<string> chaveApis) => ObterPor(_empresaLogada.CompanyDb, s => chaveApis.Contains(s.ChaveApi));

    /// <summary>
    /// Looks up a single row by API key; the list overload above gives the rows of any listed key.
    /// </summary>
    public SequencialApiPagamentoOnline ObterPor(string chaveApi) => ObterSimplesPor(_empresaLogada.CompanyDb, s => s.ChaveApi == chaveApi);

    public SequencialApiPagamentoOnline ObterPor(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, s => s.Codigo == codigo);
}
