using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;

/// <summary>
/// Creates, in the logged-in company database, the tables of the E-Extrato sales integration
/// (IV_IB_RemessaEExtrato and IV_IB_RemessaEExtratoLinha); a table that the database already holds is
/// left as it is (HANA's CREATE TABLE has no IF NOT EXISTS).
/// </summary>
public class TodosOsCamposDeUsuarioRemessaEExtrato : Repositorio<RemessaEExtrato>, ITodosOsCamposDeUsuarioRemessaEExtrato
{
    private readonly IEmpresaLogada _empresaLogada;
    private readonly ITodasAsVersaoDoBancoDeDados _todasAsVersaoDoBancoDeDados;

    public TodosOsCamposDeUsuarioRemessaEExtrato(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        ITodasAsVersaoDoBancoDeDados todasAsVersaoDoBancoDeDados, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
        _todasAsVersaoDoBancoDeDados = todasAsVersaoDoBancoDeDados;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public void CriarTabelaMovimentoVendaEExtrato()
    {
        Executar(_empresaLogada.CompanyDb, db =>
        {
            if (!ExisteATabela(nameof(RemessaEExtrato)))
                db.CreateTable<RemessaEExtrato>(tableOptions: TableOptions.CreateIfNotExists);
            if (!ExisteATabela(nameof(RemessaEExtratoLinha)))
                db.CreateTable<RemessaEExtratoLinha>(tableOptions: TableOptions.CreateIfNotExists);
            return true;
        });
    }

    private bool ExisteATabela(string entidade) =>
        _todasAsVersaoDoBancoDeDados.ExisteATabelaNoBancoDeDados(_empresaLogada.CompanyDb, entidade.PrefixoDeTabela());
}
