/*
 * Looks up one print document for a company by document id and type, and optionally by
 * installment. ObterPor builds a filter that accepts the type code with either sign. It runs the
 * query on the company's own database through Executar and hands it to a list-based or an
 * installment-based query builder. A private helper returns, for a given table name, the document
 * ids of future-delivery notes.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao;

public partial class TodosOsDocumentoImpressao : Repositorio<DocumentoImpressao>, ITodosOsDocumentoImpressao
{
    /// <summary>
    /// Flag value that EntregaFutura must equal on the future-delivery title table.
    /// </summary>
    private const string IndicadorDeNotaEntregaFutura = "Y";
    /// <summary>
    /// On any other table, only rows with an id below this value are kept.
    /// </summary>
    private const int PrimeiroDocumentoValido = 1;
    private const int TipoDeNotaDeEntregaFutura = -13;
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
    private readonly TodosOsDocumentoDoSapEnderecoDestinatario _todosOsDocumentoDoSapEnderecoDestinatario;
    private readonly string _tipoEnderecoEntrega = TipoDeEnderecoEnum.Entrega.ParaTipoEnderecoString();

    public TodosOsDocumentoImpressao(
        Dominio.Integridade.IControleDeTransacao controleDeTransacao,
        IBancoDeDadosAddon bancoDeDadosAddon,
        TodosOsDocumentoDoSapEnderecoDestinatario todosOsDocumentoDoSapEnderecoDestinatario,
        MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
        _todosOsDocumentoDoSapEnderecoDestinatario = todosOsDocumentoDoSapEnderecoDestinatario;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public DocumentoImpressao? ObterPor(IEmpresaLocal empresaLocal, int documentoId, int documentoTipo, int parcelaId = 0)
    {
        // Only a positive parcelaId adds the installment filter; the default 0 or a negative value
        // matches any installment.
        var comIdDeParcela = parcelaId > 0M;

        // Example: documentoTipo 13 or -13 gives tipoDoObjeto 13 and tipoDeExibicao -13, so rows
        // stored under either sign match.
        var tipoDoObjeto = Math.Abs(documentoTipo);
        var tipoDeExibicao = -tipoDoObjeto;

        var expressao = (Expression<Func<DocumentoImpressao, bool>>)
            (d => (d.DocumentoTipo == tipoDoObjeto || d.DocumentoTipo == tipoDeExibicao)
                  && d.DocumentoId == documentoId);

        // Replaces the whole filter rather than adding to it, so the type and id conditions are
        // repeated here.
        if (comIdDeParcela)
            expressao = d => (d.DocumentoTipo == tipoDoObjeto || d.DocumentoTipo == tipoDeExibicao)
                             && d.DocumentoId == documentoId
                             && d.ParcelaId == parcelaId;

        return Executar(empresaLocal.BancoDeDados, (DataConnection db) =>
        {
            // Only the positive type code goes into the type list; the sign-insensitive match
            // comes from the expression.
            IQueryable<DocumentoImpressao> query = comIdDeParcela
                ? ObterQueryDocumentosComParcela(empresaLocal, db, [tipoDoObjeto], expressao, false)
                : ObterQueryDocumentos(empresaLocal, db, [tipoDoObjeto], expressao);

            // Yields null when no row matches.
            return query.FirstOrDefault();
        });
    }

    private IQueryable<int> ObterQueryDeIdsDeNotaDeEntregaFutura(DataConnection db, string nomeDaTabela)
    {
        var query = ObterTabela<NotaFiscalDeEntregaFutura>(db)
            .TableName(nomeDaTabela);

        // Compares the given name with the future-delivery note table for the Titulo object.
        if (nomeDaTabela != 
            ObjetoDeDocumentoEnum.NotaFiscalDeEntregaFutura.ObterTabelaParaObjeto(TipoDeObjectoEnum.Titulo))
            return query
                .Where(nota => nota.DocumentoId < PrimeiroDocumentoValido)
                .Select(nota => nota.DocumentoId);

        // On that table, only notes flagged with the future-delivery indicator are returned.
        return query
            .Where(nota => nota.EntregaFutura == IndicadorDeNotaEntregaFutura)
            .Select(nota => nota.DocumentoId);
    }

}
