/*
 * A repository for ImportacaoDeMovimentoDeCartaoLinha rows in the logged company's CompanyDb,
 * grouped by ImportacaoId. It reads all lines of one import and writes lines in bulk from lists.
 * It can also change the status of, or delete, every line of an import by its ImportacaoId,
 * without first loading the entities.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao;

/// <summary>
/// The lines of each card movement import (IV_IB_ImportacaoDeMovimentoDeCartaoLinha), linked by
/// ImportacaoId, in the company database.
/// </summary>
public class TodasImportacaoDeMovimentoDeCartaoLinha : Repositorio<ImportacaoDeMovimentoDeCartaoLinha>, ITodasImportacaoDeMovimentoDeCartaoLinha
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasImportacaoDeMovimentoDeCartaoLinha(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// This returns every line of one import. An ImportacaoId with no lines gives an empty list.
    /// </summary>
    public List<ImportacaoDeMovimentoDeCartaoLinha> ObterPorMovimento(int importacaoId) =>
        ObterPor(_empresaLogada.CompanyDb, l => l.ImportacaoId == importacaoId);

    public void Incluir(List<ImportacaoDeMovimentoDeCartaoLinha> linhas) => Incluir(_empresaLogada.CompanyDb, linhas.ToArray());

    public void Atualizar(List<ImportacaoDeMovimentoDeCartaoLinha> linhas) => Atualizar(_empresaLogada.CompanyDb, linhas.ToArray());

    /// <summary>
    /// This is a single set-based UPDATE through LinqToDB's Set and Update, run inside
    /// ExecutarComTabela. It sets Status to the enum's integer value on every line of the import
    /// without loading them. Lines read earlier keep their old Status in memory, and the
    /// affected-row count from Update is not returned.
    /// </summary>
    public void AtualizarStatusPara(int importacaoId, StatusDoMovimentoDeCartaoEnum status)
    {
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(l => l.ImportacaoId == importacaoId)
            .Set(l => l.Status, (int)status)
            .Update());
    }

    /// <summary>
    /// A predicate is passed instead of entities, so the removal covers every line with this
    /// ImportacaoId, including lines the caller never loaded.
    /// </summary>
    public void Remover(int importacaoId) => Remover(_empresaLogada.CompanyDb, l => l.ImportacaoId == importacaoId);
}
