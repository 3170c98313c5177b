using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos;

/// <summary>
/// The card contracts (IV_IB_ContratosDeCartaoDeCredito), in the company database. Their branches,
/// products, points of sale and statement kinds have repositories of their own.
/// </summary>
public class TodosOsContratosDeCartaoDeCredito : Repositorio<ContratoDeCartaoDeCredito>, ITodosOsContratosDeCartaoDeCredito
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsContratosDeCartaoDeCredito(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public ContratoDeCartaoDeCredito ObterPor(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, c => c.Codigo == codigo);

    public List<ContratoDeCartaoDeCredito> ObterPor(int[] codigos) => ObterPor(_empresaLogada.CompanyDb, c => codigos.Contains(c.Codigo));

    public List<ContratoDeCartaoDeCredito> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public List<ContratoDeCartaoDeCredito> ObterPorConsoliador(string consolidadorCodigo) =>
        ObterPor(_empresaLogada.CompanyDb, c => c.ConsolidadorCodigo == consolidadorCodigo);

    public List<ContratoDeCartaoDeCredito> ObterPorOperadora(string consolidadorCodigo, string operadoraCodigo) =>
        ObterPor(_empresaLogada.CompanyDb, c => c.ConsolidadorCodigo == consolidadorCodigo && c.OperadoraCodigo == operadoraCodigo);

    /// <summary>
    /// Inserts the contract and hands back (and sets) its new code.
    /// </summary>
    public int Incluir(ContratoDeCartaoDeCredito contrato)
    {
        contrato.Codigo = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, contrato));
        return contrato.Codigo;
    }

    public void Atualizar(ContratoDeCartaoDeCredito contrato) => Atualizar(_empresaLogada.CompanyDb, contrato);

    public void Remover(ContratoDeCartaoDeCredito contrato) => Remover(_empresaLogada.CompanyDb, contrato);

    /// <summary>
    /// Writes only the web-service keys the consolidator handed back, leaving the rest of the
    /// stored contract as it is.
    /// </summary>
    public void AtualizarChavesContrato(ContratoDeCartaoDeCredito contrato)
    {
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(c => c.Codigo == contrato.Codigo)
            .Set(c => c.WsChaveAutorizacaoRawData, contrato.WsChaveAutorizacaoRawData)
            .Set(c => c.WsChaveAutorizacaoEncryptedData, contrato.WsChaveAutorizacaoEncryptedData)
            .Update());
    }
}
