using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;

/// <summary>
/// Creates, in the logged-in company database, the tables of the E-Extrato sales integration
/// (IV_IB_RemessaEExtrato and IV_IB_RemessaEExtratoLinha) that no migration creates; a table that
/// already exists is left as it is.
/// </summary>
public class TodosOsCamposDeUsuarioRemessaEExtrato : Repositorio<RemessaEExtrato>, ITodosOsCamposDeUsuarioRemessaEExtrato
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsCamposDeUsuarioRemessaEExtrato(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public void CriarTabelaMovimentoVendaEExtrato()
    {
        Executar(_empresaLogada.CompanyDb, db =>
        {
            db.CreateTable<RemessaEExtrato>(tableOptions: TableOptions.CreateIfNotExists);
            db.CreateTable<RemessaEExtratoLinha>(tableOptions: TableOptions.CreateIfNotExists);
            return true;
        });
    }
}
