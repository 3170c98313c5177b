/*
 * Stores the lines of an e-Extrato remittance in the logged-in company's database. Lines are read,
 * deleted and inserted as a set tied to a remittance through RemessaId rather than one by one.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;

public class TodasAsRemessaEExtratoLinha(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : Repositorio<RemessaEExtratoLinha>(controleDeTransacao, mapeamentoCache), ITodasAsRemessaEExtratoLinha
{
    private readonly IEmpresaLogada _empresaLogada = empresaLogada;
    private readonly string _nomeDaTabela = nameof(RemessaEExtratoLinha).PrefixoDeTabela();

    public void MapearExtrutura(FluentMappingBuilder fluentMapping)
    {
        DefinirExtrutura(fluentMapping);
    }
    
    /// <summary>
    /// ProdutoDescricao is ignored, so it has no column; Id is an identity primary key assigned by
    /// the database.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder
            .Entity<RemessaEExtratoLinha>()
            .HasTableName(_nomeDaTabela)
            .Ignore(p => p.ProdutoDescricao)
            .Property(p => p.Id)
            .IsPrimaryKey()
            .IsIdentity();
    }

    /// <summary>
    /// Returns every line whose RemessaId matches, or an empty list when the remittance has none.
    /// </summary>
    public List<RemessaEExtratoLinha> ObterPor(int remessaId)
    {
        return ObterPor(_empresaLogada.CompanyDb, s => s.RemessaId == remessaId);
    }

    /// <summary>
    /// The parameter is a remittance id, not a line id: all lines of that remittance are deleted in
    /// one statement.
    /// </summary>
    public void Remover(int remessaId)
    {
        ExecutarComBancoETabela<RemessaEExtratoLinha>(_empresaLogada.CompanyDb, (db, table) =>
        {
            table.Where(x => x.RemessaId == remessaId).Delete();
            return null;
        });
    }

    /// <summary>
    /// Inserts the whole list in one IncluirBook call; an empty list is passed as an empty array.
    /// </summary>
    public void Incluir(List<RemessaEExtratoLinha> remessasLinhas)
    {
        IncluirBook(_empresaLogada.CompanyDb, remessasLinhas.ToArray());
    }
}
