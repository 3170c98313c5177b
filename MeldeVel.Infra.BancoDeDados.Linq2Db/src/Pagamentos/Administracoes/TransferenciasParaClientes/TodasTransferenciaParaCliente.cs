/*
 * Stores and queries transfers to customers in the logged-in company's database through the
 * Repositorio base. The fluent mapping makes Id a database identity and keeps the listed
 * properties, such as Parcelas, out of the table, so saving a transfer never writes its
 * installments. Queries take a single id, a list of ids, or optional filter objects ANDed into one
 * predicate. The bulk updates write Situacao directly without loading rows.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes;

/// <summary>
/// The transfers to customers (IV_IB_TransferenciaParaCliente); their installments are in TodasAsTransferenciaParaClienteParcela.
/// </summary>
public class TodasTransferenciaParaCliente : Repositorio<TransferenciaParaCliente>, ITodasAsTransferenciaParaCliente
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasTransferenciaParaCliente(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<TransferenciaParaCliente>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TransferenciaParaCliente"))
            .Property(t => t.Id).IsPrimaryKey().IsIdentity()
            .Property(t => t.TipoConta).IsNotColumn()
            .Property(t => t.TipoContaFornecedor).IsNotColumn()
            .Property(t => t.Parcelas).IsNotColumn()
            .Property(t => t.StatusEnum).IsNotColumn()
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
            .Property(t => t.ContratoOrigemCombo).IsNotColumn()
            .Property(t => t.TipoDePagamentoBanco).IsNotColumn()
            .Property(t => t.TipoDePagamentoBancoCombo).IsNotColumn()
            .Property(t => t.SituacaoCombo).IsNotColumn()
            .Property(t => t.StatusCombo).IsNotColumn()
            .Property(t => t.TipoDeTransfrenciaCombo).IsNotColumn();
    }

    public TransferenciaParaCliente ObterPor(int id) => ObterSimplesPor(_empresaLogada.CompanyDb, t => t.Id == id);

    public TransferenciaParaCliente ObterPor(string nrTransferencia) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, t => t.NrTransferencia == nrTransferencia);

    /// <summary>
    /// Runs as an IN over the ids; an empty list returns no transfer.
    /// </summary>
    public List<TransferenciaParaCliente> ObterPor(List<int> ids) => ObterPor(_empresaLogada.CompanyDb, t => ids.Contains(t.Id));

    /// <summary>
    /// The transfers whose status and situation are both other than cancelled.
    /// </summary>
    public List<TransferenciaParaCliente> ObterTransferenciaNaoCancelada()
    {
        // Both codes come from the boleto enums as constants, so the query receives fixed ints.
        const int statusCancelado = (int)BoletoStatus.Cancelado;
        const int situacaoCancelada = (int)BoletoSituacao.Cancelado;
        // A transfer is dropped if either field is cancelled: a cancelled Status is left out with
        // any Situacao, and so is a cancelled Situacao with any Status.
        return ObterPor(_empresaLogada.CompanyDb, t => t.Status != statusCancelado && t.Situacao != situacaoCancelada);
    }

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every transfer.
    /// </summary>
    public List<TransferenciaParaCliente> ObterPor(params IFiltraTransferenciaParaCliente[] filtros)
    {
        // Stays null until the first filter that yields an expression. For example, Situacao [2]
        // plus an empty CodigoCliente gives only Situacao IN (2), because the empty code returns
        // null and is skipped.
        Expression<Func<TransferenciaParaCliente, bool>> expressao = null;
        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoLambdaParaFiltro();
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(_empresaLogada.CompanyDb, expressao);
    }

    public int Incluir(TransferenciaParaCliente transferenciaParaCliente)
    {
        // The identity is converted to int and set on the entity, so the caller's object holds its
        // new Id after the insert.
        transferenciaParaCliente.Id = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, transferenciaParaCliente));
        return transferenciaParaCliente.Id;
    }

    public void Atualizar(List<TransferenciaParaCliente> transferenciasParaCliente) =>
        Atualizar(_empresaLogada.CompanyDb, transferenciasParaCliente.ToArray());

    /// <summary>
    /// Deletes the given transfers through the base; their installment rows are not touched here.
    /// </summary>
    public void Remover(List<TransferenciaParaCliente> transferenciasParaCliente) =>
        Remover(_empresaLogada.CompanyDb, transferenciasParaCliente.ToArray());

    /// <summary>
    /// Only the Id of the passed transfer is used; its other fields are ignored.
    /// </summary>
    public void RemoverPor(TransferenciaParaCliente transferenciaParaCliente) =>
        Remover(_empresaLogada.CompanyDb, t => t.Id == transferenciaParaCliente.Id);

    public void AtualizarSituacao(List<int> ids, BoletoSituacao situacao)
    {
        // The enum is cast once to the int that the Situacao column holds.
        var codigoDaSituacao = (int)situacao;
        // One UPDATE covers all listed ids and loads no row; objects already in memory keep their
        // old Situacao.
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(t => ids.Contains(t.Id))
            .Set(t => t.Situacao, codigoDaSituacao)
            .Update());
    }

    /// <summary>
    /// Writes the int as given, with no check against the BoletoSituacao codes; a missing id
    /// updates nothing.
    /// </summary>
    public void AtualizarSituacaoDeProcessamento(int id, int idDaSituacao) =>
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(t => t.Id == id)
            .Set(t => t.Situacao, idDaSituacao)
            .Update());

    /// <summary>
    /// The value of each of the transfer's columns, by property name.
    /// </summary>
    public Dictionary<string, object> ObterCamposDaTransferenciaParaClienteEValor(TransferenciaParaCliente transferenciaParaCliente) =>
        Executar(_empresaLogada.CompanyDb, db => db.MappingSchema.GetEntityDescriptor(typeof(TransferenciaParaCliente)).Columns
            .ToDictionary(c => c.MemberName, c => c.MemberAccessor.GetValue(transferenciaParaCliente)));
}
