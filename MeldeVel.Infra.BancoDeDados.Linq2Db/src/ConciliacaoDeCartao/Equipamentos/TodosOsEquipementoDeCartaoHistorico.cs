using MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Equipamentos;

/// <summary>
/// Where the card terminals were in use (IV_IB_EquipamentoDeCartaoHistorico), in the company
/// database.
/// </summary>
public class TodosOsEquipementoDeCartaoHistorico : Repositorio<EquipamentoDeCartaoHistorico>, ITodosOsEquipementoDeCartaoHistorico
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsEquipementoDeCartaoHistorico(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The placement whose period covers the whole of dataInicial to dataFinal (open when its
    /// DataFinal is null), the latest first; null when none does.
    /// </summary>
    public EquipamentoDeCartaoHistorico ObterPor(string numeroSerieTerminal, DateTime dataInicial, DateTime dataFinal)
    {
        return ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(h => h.NumeroSerieTerminal == numeroSerieTerminal
                        && h.DataInicial <= dataInicial
                        && (h.DataFinal == null || h.DataFinal >= dataFinal))
            .OrderByDescending(h => h.DataInicial)
            .FirstOrDefault());
    }
}
