using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasContabils;

/// <summary>
/// G/L account determination of the SAP company per period category (OACP).
/// </summary>
public class TodasAsContaDeteminacaoRazaoSap : Repositorio<ContaDeteminacaoRazaoSap>, ITodasAsContaDeteminacaoRazaoSap
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsContaDeteminacaoRazaoSap(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The last entry (highest AbsEntry); null when there is none.
    /// </summary>
    public ContaDeteminacaoRazaoSap ObterUltimoPeriodo(string bancoDeDados = null) =>
        ExecutarComTabela(bancoDeDados ?? _empresaLogada.CompanyDb, tabela => tabela.OrderByDescending(c => c.Codigo).FirstOrDefault());
}
