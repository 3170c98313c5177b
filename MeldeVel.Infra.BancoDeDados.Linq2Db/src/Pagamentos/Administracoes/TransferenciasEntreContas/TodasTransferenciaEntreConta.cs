/*
 * Stores and queries the transfers between accounts in the logged-in company's database through
 * the Repositorio base. The fluent mapping decides which entity properties are columns. Every
 * method passes IEmpresaLogada.CompanyDb to a base call, so each call reaches the company logged
 * in at that moment. ObterPor joins the optional predicates of the filter objects into one WHERE.
 * The bulk updates change the Situacao column of many rows in one statement without loading them.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas;

/// <summary>
/// The transfers between the company's own accounts (IV_IB_TransferenciaEntreConta).
/// </summary>
public class TodasTransferenciaEntreConta : Repositorio<TransferenciaEntreConta>, ITodasTransferenciaEntreConta
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasTransferenciaEntreConta(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<TransferenciaEntreConta>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TransferenciaEntreConta"))
            .Property(t => t.Id).IsPrimaryKey().IsIdentity()
            .Property(t => t.StatusEnum).IsNotColumn()
            .Property(t => t.MultiplasContas).IsNotColumn()
            .Property(t => t.FavorecidoContaNome).IsNotColumn()
            .Property(t => t.FavorecidoEnderecoBairro).IsNotColumn()
            .Property(t => t.FavorecidoEnderecoCep).IsNotColumn()
            .Property(t => t.FavorecidoEnderecoComplemento).IsNotColumn()
            .Property(t => t.FavorecidoEnderecoLogradouro).IsNotColumn()
            .Property(t => t.FavorecidoEnderecoMunicipio).IsNotColumn()
            .Property(t => t.FavorecidoEnderecoNumero).IsNotColumn()
            .Property(t => t.FavorecidoEnderecoTipoLogradouro).IsNotColumn()
            .Property(t => t.FavorecidoEnderecoUf).IsNotColumn()
            .Property(t => t.FavorecidoInscricao).IsNotColumn()
            .Property(t => t.FavorecidoNome).IsNotColumn()
            .Property(t => t.FavorecidoTipoInscricao).IsNotColumn()
            .Property(t => t.NrTransferencia).IsNotColumn()
            .Property(t => t.Ocorrencias).IsNotColumn()
            .Property(t => t.SacadoBancoAgencia).IsNotColumn()
            .Property(t => t.SacadoBancoCodigo).IsNotColumn()
            .Property(t => t.SacadoBancoConta).IsNotColumn()
            .Property(t => t.SacadoBancoNome).IsNotColumn()
            .Property(t => t.SacadoBancoPais).IsNotColumn()
            .Property(t => t.SituacaoEnum).IsNotColumn()
            .Property(t => t.TiposDeTransferenciaEnum).IsNotColumn()
            .Property(t => t.LogValidacao).IsNotColumn()
            .Property(t => t.FavorecidoNomeBanco).IsNotColumn()
            .Property(t => t.MeioDePagamentoEnum).IsNotColumn()
            .Property(t => t.TipoDePagamentoBanco).IsNotColumn()
            .Property(t => t.FavorecidoContaDigito).IsNotColumn()
            .Property(t => t.ContratoOrigemCombo).IsNotColumn()
            .Property(t => t.ContratoDestinoCombo).IsNotColumn()
            .Property(t => t.StatusCombo).IsNotColumn()
            .Property(t => t.SituacaoCombo).IsNotColumn()
            .Property(t => t.TipoDeTransfrenciaCombo).IsNotColumn()
            .Property(t => t.FilialDestinoCombo).IsNotColumn()
            .Property(t => t.FormaDePagamentoBancoCombo).IsNotColumn();
    }

    public List<TransferenciaEntreConta> ObterTodas() => ObterTodos(_empresaLogada.CompanyDb);

    public TransferenciaEntreConta ObterPor(long id) => ObterSimplesPor(_empresaLogada.CompanyDb, t => t.Id == id);

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every transfer.
    /// </summary>
    public List<TransferenciaEntreConta> ObterPor(params IFiltraTransferenciaEntreConta[] filtros)
    {
        // Stays null until the first filter that yields an expression, and later ones are ANDed
        // onto it. For example, Status [1,2], an empty contract list and Ids [7] give Status IN
        // (1,2) AND Id IN (7).
        Expression<Func<TransferenciaEntreConta, bool>> expressao = null;
        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoLambdaParaFiltro();
            // A null expression means that filter had nothing to restrict, so it is skipped rather
            // than combined.
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(_empresaLogada.CompanyDb, expressao);
    }

    public int Incluir(TransferenciaEntreConta transferenciaEntreConta)
    {
        // The identity from the base is converted to int and written onto the entity, so the
        // caller's object carries its new key after the insert.
        transferenciaEntreConta.Id = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, transferenciaEntreConta));
        return transferenciaEntreConta.Id;
    }

    /// <summary>
    /// The whole list goes to the base update as one array; an empty list passes an empty array.
    /// </summary>
    public void Atualizar(List<TransferenciaEntreConta> transferenciasEntreConta) =>
        Atualizar(_empresaLogada.CompanyDb, transferenciasEntreConta.ToArray());

    public void AtualizarSituacao(List<int> ids, BoletoSituacao situacao)
    {
        // The enum is cast once to the int that the Situacao column holds, so the SET receives a
        // plain value.
        var codigoDaSituacao = (int)situacao;
        // One UPDATE sets Situacao on every row whose Id is listed. No row is loaded, other
        // columns stay as they are, and entities already in memory keep their old Situacao.
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(t => ids.Contains(t.Id))
            .Set(t => t.Situacao, codigoDaSituacao)
            .Update());
    }

    /// <summary>
    /// Deletes by predicate in the database; ids that have no row are simply not matched.
    /// </summary>
    public void Remover(List<int> ids) => Remover(_empresaLogada.CompanyDb, t => ids.Contains(t.Id));

    /// <summary>
    /// Writes idDaSituacao to Situacao as given, with no check against the BoletoSituacao codes; an
    /// id with no row updates nothing.
    /// </summary>
    public void AtualizarSituacaoDeProcessamento(int id, int idDaSituacao) =>
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(t => t.Id == id)
            .Set(t => t.Situacao, idDaSituacao)
            .Update());
}
