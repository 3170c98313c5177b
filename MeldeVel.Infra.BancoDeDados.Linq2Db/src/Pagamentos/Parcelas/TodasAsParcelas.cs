/*
 * Lists open supplier installments (Parcela) from journal lines in the company database given by
 * _empresaLogada, on HANA or SQL Server, and saves the automatic-payment status of one
 * installment. ObtemAbertaPor turns filter objects into two strings: date conditions that replace
 * #PARAMS_DATA inside a large engine-specific inner query, and outer WHERE conditions with named
 * DataParameters aimed at the derived table "Parcela". ObterDados runs the two strings joined, and
 * ParcelaRowMapper fills each Parcela by column name. Installments tied to boletos are read
 * instead through LINQ over the fluent mapping from DefinirExtrutura, taken from either the custom
 * payment table or a prefixed view. Payment settings, company details and the three access-key
 * checks are read once in the constructor and decide which optional columns and which commitment
 * subquery the text contains, so the HANA and SQL Server builders must keep the same columns in
 * the same roles.
 */
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using FluentMigrator.Expressions;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filtros;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB;
using LinqToDB.Common;
using LinqToDB.Data;
using LinqToDB.Linq;
using LinqToDB.Mapping;
using DataConnection = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.DataConnection;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas;

public partial class TodasAsParcelas : Repositorio<Parcela>, ITodasAsParcelas
{
    /// <summary>
    /// Document types a payment installment can come from, kept as a quoted SQL list. It is
    /// inserted into the IN clause of the main query and of the boleto subquery, so both always
    /// look at the same set of entry types.
    /// </summary>
    private const string TiposDeLancamentoDaParcela = "'-2', '18', '19', '30', '204'";
    /// <summary>
    /// Left inside the boleto subquery text and filled in only after the whole query is built.
    /// ObtemAbertaPor fills it with a date filter, ObtemAbertaPorDocumentos with a document list,
    /// and an empty replacement leaves the subquery unfiltered.
    /// </summary>
    private const string MarcadorDoFiltroDoBoletoAlternativo = "#FILTRO_BOLETO_ALTERNATIVO";
    /// <summary>
    /// SQL Server table hint, appended right after a table name. The HANA queries get an empty
    /// string in its place.
    /// </summary>
    private const string DicaSemBloqueioSql = " With(NOLOCK)";
    /// <summary>
    /// Alias of the main JDT1 line, so the date filter builders can emit conditions for the main
    /// query.
    /// </summary>
    private const string AliasDoLancamentoDaParcela = "T0";
    /// <summary>
    /// Alias of the JDT1 copy inside the boleto filter subquery. It must differ from T0 because
    /// that subquery runs inside the query that already uses T0.
    /// </summary>
    private const string AliasDoLancamentoDoBoletoAlternativo = "LB";

    /// <summary>
    /// Supplies CompanyDb, the database name passed to every Executar call in this class. The
    /// constructor also passes it to each ExisteCampoIgual check.
    /// </summary>
    private readonly IEmpresaLogada _empresaLogada;

    /// <summary>
    /// Table name used by the fluent mapping and by ObterQueryParcelasDoPagamento when payments go
    /// through SAP boletos.
    /// </summary>
    private readonly string _nomeDaViewDeParcelasBaixadaDoSap =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("View_ParcelaBaixadaDoSap");

    /// <summary>
    /// Company details read once. Pais chooses the withheld-tax expression in both query builders,
    /// and MoedaCorrente is quoted into the balance filter to tell company-currency installments
    /// from foreign ones.
    /// </summary>
    private readonly DetalheDaEmpresa _dadosDaEmpresa;
    /// <summary>
    /// Asked on every call, so the choice between the HANA and SQL Server text, and between ':' and
    /// '@' parameter prefixes, follows the current connection type rather than a value fixed at
    /// construction.
    /// </summary>
    private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
    /// <summary>
    /// Passed to ObterJoinDosDadosBancariosDoFornecedor, where its account-type list becomes the
    /// CASE that fills TipoDeConta in the supplier bank join.
    /// </summary>
    private readonly ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;
    /// <summary>
    /// These three flags are read once per instance. Each decides whether its branch of the T3
    /// union selects U_ChaveAcesso or an empty string, so every branch keeps the same column count
    /// even when a table lacks the field.
    /// </summary>
    private readonly bool _existeCampoChaveDeAcessoOpch;
    private readonly bool _existeCampoChaveDeAcessoOdpo;
    private readonly bool _existeCampoChaveDeAcessoOrpc;
    /// <summary>
    /// These three table names and the field name are passed to ExisteCampoIgual. The T3 union
    /// builds its branches in the same order (OPCH, ODPO, ORPC), and each branch reads the flag of
    /// its own table.
    /// </summary>
    private const string TabelaNotaFiscalDeEntrada = "OPCH";
    private const string TabelaNotaFiscalDeEntradaDev = "ODPO";
    private const string TabelaAdiantamentoDeFornecedor = "ORPC";
    private const string CampoChaveDeAcesso = "U_ChaveAcesso";
    /// <summary>
    /// Payment settings shared by every query builder and filter here. GerarPagamentoAutomatico,
    /// NaoUtilizarFuncionalidadeBoletosSap, ConsiderarValorMoedaDocumento and the other flags
    /// switch optional fragments on or off, so two instances built under different settings can
    /// emit different SQL for the same filters.
    /// </summary>
    private readonly Parametro _parametroPagamento;

    /// <summary>
    /// Everything read here goes into readonly fields, so settings, company details and the three
    /// field checks stay fixed for the life of this instance. A setting changed later is seen only
    /// by a new instance. Construction costs two Obter calls and three ExisteCampoIgual lookups
    /// before any query runs.
    /// </summary>
    public TodasAsParcelas(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados,
        ITodosOsParametros todosOsParametros, ITodosOsEnumeradores todosOsEnumeradores, IDetalhesDaEmpresa detalhesDaEmpresa,
        ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap, MapeamentoCache mapeamentoCache) :
        base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
        _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
        _todosOsEnumeradores = todosOsEnumeradores;
        // A missing parameter record becomes a default Parametro. The query builders still test
        // for null because the static ObtemAbertaPorDocumentos can receive one from its caller.
        _parametroPagamento = todosOsParametros.Obter() ?? new Parametro();
        // Stored without a fallback. The query builders read Pais from this object, and the
        // balance filter reads MoedaCorrente, with no null check, so they expect Obter to return
        // an instance.
        _dadosDaEmpresa = detalhesDaEmpresa.Obter();
        _todosOsCamposDeUsuariosDoSap = todosOsCamposDeUsuariosDoSap;
        // Each check is made per table. A field present on OPCH but absent on ORPC gives true then
        // false, and only the OPCH branch of the union selects the real column while ORPC selects
        // ''.
        _existeCampoChaveDeAcessoOpch = todosOsCamposDeUsuariosDoSap
            .ExisteCampoIgual(empresaLogada, TabelaNotaFiscalDeEntrada, CampoChaveDeAcesso);
        _existeCampoChaveDeAcessoOdpo = todosOsCamposDeUsuariosDoSap
            .ExisteCampoIgual(empresaLogada, TabelaNotaFiscalDeEntradaDev, CampoChaveDeAcesso);
        _existeCampoChaveDeAcessoOrpc = todosOsCamposDeUsuariosDoSap
            .ExisteCampoIgual(empresaLogada, TabelaAdiantamentoDeFornecedor, CampoChaveDeAcesso);
    }

    /// <summary>
    /// Maps Parcela onto the view of installments. Every ignored member has no column in that view,
    /// and each property is bound by its exact column name.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // HasTableName binds Parcela to the prefixed view name, the same one
        // ObterQueryParcelasDoPagamento passes to TableName. The final Property calls without
        // HasColumnName keep the default column name, which is the property name itself. Any
        // property added to Parcela that has no column in the view must be added to the Ignore
        // list, or LINQ queries over the view will ask for a column that is not there.
        fluentMappingBuilder
        .Entity<Parcela>()
            .HasTableName(_nomeDaViewDeParcelasBaixadaDoSap)
            .Ignore(c => c.Status)
            .Ignore(c => c.MeioDePagamento)
            .Ignore(c => c.DataPagamento)
            .Ignore(c => c.ImpostoRetidoTempParaCalculo)
            .Ignore(c => c.TaxaMoedaCorrente)
            .Ignore(c => c.VariacaoCambial)
            .Ignore(c => c.TotalMoedaEstrangeira)
            .Ignore(c => c.ValorDescontoMoedaEstrangeira)
            .Ignore(c => c.PercentualDescontoMoedaEstrangeira)
            .Ignore(c => c.CodigoDoTipoDeDocumento)
            .Ignore(c => c.BeneficiarioDePagamento)
            .Ignore(c => c.Ref1Lancamento)
            .Ignore(c => c.Filial)
            .Ignore(c => c.NumRefFornecedor)
            .Ignore(c => c.IdUsuarioDeOrigem)
            .Ignore(c => c.QrCodePix)
            .Ignore(c => c.CodigoBloqueioPagamento)
            .Ignore(c => c.ParcelaTipoDeJurosEnum)
            .Ignore(c => c.ItemDeFormulario)
            .Ignore(c => c.ContaBancariaParceiro)
            .Ignore(c => c.BancoPagamento)
            .Ignore(c => c.AgenciaPagamento)
            .Ignore(c => c.ContaPagamento)
            .Ignore(c => c.NomeBeneficiarioDePagamento)
            .Ignore(c => c.DonoTitular)
            .Ignore(c => c.DonoTitularNome)
            .Ignore(c => c.TipoTransfRealizar)
            .Ignore(c => c.IdentificadorFgts)
            .Ignore(c => c.DigitoContaPadrao)
            .Ignore(c => c.DigitoAgenciaPadrao)
            .Ignore(c => c.ValorTotalJurosMora)
            .Ignore(c => c.DescontoDescricao)
            .Ignore(c => c.DescontoCodigo)
            .Ignore(c => c.NumeroDaFatura)
            .Ignore(c => c.GrupoParceiro)
            .Ignore(c => c.CodigoBancoPadrao)
            .Ignore(c => c.NumeroContaPadrao)
            .Ignore(c => c.AgenciaPadrao)
            .Ignore(c => c.NomeDoBancoPadrao)
            .Ignore(c => c.ChavePix)
            .Ignore(c => c.TipoDeConta)
            .Ignore(c => c.SerieStr)
            .Ignore(c => c.ContaPagarId)
            .Ignore(c => c.FilialDescricao)
            .Ignore(c => c.TipoDeJurosDescricao)
            .Ignore(c => c.TotalAPagarMoedaEstrangeira)
            .Ignore(c => c.ValorParcelaMoedaEstrangeira)
            .Ignore(c => c.SaldoParcelaMoedaEstrangeira)
            .Ignore(c => c.SaldoParcelaMe)
            .Ignore(c => c.ValorDoDescontoMe)
            .Ignore(c => c.ValorMultaMe)
            .Ignore(c => c.ValorDoJurosMe)
            .Ignore(c => c.TotalDoPagamentoMe)
            .Ignore(c => c.NumeroDasNotas)
            .Ignore(c => c.CpfCnpj)
            .Ignore(c => c.ValorImpostoIcms)
            .Ignore(c => c.PagamentoAutomatico)
            .Ignore(c => c.StatusProcessamento)
            .Ignore(c => c.StatusProcessamentoEnum)
            .Ignore(c => c.LogErro)
            .Ignore(c => c.NrTentativasGerarPagamento)
            .Ignore(c => c.ContratoId)
            .Ignore(c => c.MeioPagamentoEnum)
            .Property(c => c.NumeroInterno).HasColumnName("NumeroInterno")
            .Property(c => c.NumeroManual).HasColumnName("NumeroManual")
            .Property(c => c.TipoDeDocumento).HasColumnName("TipoDeDocumento")
            .Property(c => c.DescricaoTipoDeDocumento).HasColumnName("DescricaoTipoDeDocumento")
            .Property(c => c.NumeroNota).HasColumnName("NumeroNota")
            .Property(c => c.CodigoFornecedor).HasColumnName("CodigoFornecedor")
            .Property(c => c.NomeFornecedor).HasColumnName("NomeFornecedor")
            .Property(c => c.DataLancamento).HasColumnName("DataLancamento")
            .Property(c => c.DataVencimento).HasColumnName("DataVencimento")
            .Property(c => c.DataDocumento).HasColumnName("DataDocumento")
            .Property(c => c.FormaDePagamento).HasColumnName("FormaDePagamento")
            .Property(c => c.CondicaoDePagamento).HasColumnName("CondicaoDePagamento")
            .Property(c => c.TotalNota).HasColumnName("TotalNota")
            .Property(c => c.NumeroDaParcela).HasColumnName("NumeroDaParcela")
            .Property(c => c.PercentualDaParcela).HasColumnName("PercentualDaParcela")
            .Property(c => c.DiasAtraso).HasColumnName("DiasAtraso")
            .Property(c => c.ValorParcela).HasColumnName("ValorParcela")
            .Property(c => c.ValorPago).HasColumnName("ValorPago")
            .Property(c => c.SaldoParcela).HasColumnName("SaldoParcela")
            .Property(c => c.TotalAPagar).HasColumnName("TotalAPagar")
            .Property(c => c.ValorDoDesconto).HasColumnName("ValorDoDesconto")
            .Property(c => c.PorcentagemDesconto).HasColumnName("PorcentagemDesconto")
            .Property(c => c.ValorMulta).HasColumnName("ValorMulta")
            .Property(c => c.PorcentagemMulta).HasColumnName("PorcentagemMulta")
            .Property(c => c.ValorDoJurosMora).HasColumnName("ValorDoJurosMora")
            .Property(c => c.PorcentagemJurosMora).HasColumnName("PorcentagemJurosMora")
            .Property(c => c.ValorDoImpostoRetido).HasColumnName("ValorDoImpostoRetido")
            .Property(c => c.TotalDoPagamento).HasColumnName("TotalDoPagamento")
            .Property(c => c.CodigoDaFilial).HasColumnName("CodigoDaFilial")
            .Property(c => c.Dimensao1).HasColumnName("Dimensao1")
            .Property(c => c.Dimensao2).HasColumnName("Dimensao2")
            .Property(c => c.Dimensao3).HasColumnName("Dimensao3")
            .Property(c => c.Dimensao4).HasColumnName("Dimensao4")
            .Property(c => c.Dimensao5).HasColumnName("Dimensao5")
            .Property(c => c.ChaveDeAcesso).HasColumnName("ChaveDeAcesso")
            .Property(c => c.CodigoDoStatusDaParcela).HasColumnName("CodigoDoStatusDaParcela")
            .Property(c => c.CodigoDoPagamento).HasColumnName("CodigoDoPagamento")
            .Property(c => c.Observacao).HasColumnName("Observacao")
            .Property(c => c.Projeto).Property(c => c.CodigoDeBarras).Property(c => c.TipoImposto)
            .Property(c => c.LinhaDigitavel).Property(c => c.CodigoDaReceita);
    }

    /// <summary>
    /// Builds the engine-specific query, applies the filters and maps the rows. The outer filters
    /// go into complementoQuery and reference the aliased columns of the "Parcela" derived table.
    /// Date filters go into #PARAMS_DATA inside the inner query, where T0 and T3 columns are still
    /// visible.
    /// </summary>
    public List<Parcela> ObtemAbertaPor(params IFiltroDaParcela[] filtrosDaParcela)
    {
        // Asked once per call. The same answer is passed to the status and payment-date builders
        // for identifier quoting, chooses which builder produces the text, and decides whether '@'
        // becomes ':'.
        var ehHana = _tiposDeConexaoComBancoDeDados.IsHana();
        // Starts as a blank string, so Trim() finds it empty and the first filter appended opens
        // with WHERE instead of AND.
        var complementoQuery = " ";

        // This runs first so the parameter list exists before the date builders receive it. It
        // also always adds the balance and active-branch conditions, so complementoQuery is never
        // empty afterwards.
        var todosOsFiltros = MontaExpressaoDeFiltroParaParcelaDataParameter(filtrosDaParcela, ref complementoQuery);  

        var parametrosDePeriodoDeLancamento = ObterFiltroPorLancamento(filtrosDaParcela, todosOsFiltros, AliasDoLancamentoDaParcela);
        // The order of the two parts does not matter, because each is an independent AND condition
        // on the same journal line alias T0.
        parametrosDePeriodoDeLancamento += ObterFiltroPorVencimento(filtrosDaParcela, todosOsFiltros, AliasDoLancamentoDaParcela);
        // The status and payment-date conditions point at T3 columns that T3 only has when
        // automatic payment generation is on. That is why both builders return empty otherwise.
        parametrosDePeriodoDeLancamento += ObterFiltroPorStatusProcessamento(filtrosDaParcela, ehHana);
        parametrosDePeriodoDeLancamento += ObterFiltroPorDataPagamento(filtrosDaParcela, ehHana);

        // Uses the same launch and due-date filters again, aimed at the LB alias. This restricts
        // the boleto subquery to documents whose lines fall in the period.
        var parametrosDePeriodoDeLancamentoBoletoAlternativo = ObterFiltroDoBoletoAlternativoPorLancamento(filtrosDaParcela, todosOsFiltros, ehHana);

        // HANA takes positional parameters with ":" rather than "@", so the date fragment is
        // converted there. The SQL Server text keeps "@".
        var sqlQuery = ehHana
            ? ObterQueryParcelaParaHana(_parametroPagamento, _todosOsEnumeradores, _dadosDaEmpresa,
                _existeCampoChaveDeAcessoOpch, _existeCampoChaveDeAcessoOdpo, _existeCampoChaveDeAcessoOrpc).Replace("#PARAMS_DATA", parametrosDePeriodoDeLancamento.Replace("@", ":"))
            : ObterQueryParcelaParaSql(_parametroPagamento, _todosOsEnumeradores, _dadosDaEmpresa,
                _existeCampoChaveDeAcessoOpch, _existeCampoChaveDeAcessoOdpo, _existeCampoChaveDeAcessoOrpc).Replace("#PARAMS_DATA", parametrosDePeriodoDeLancamento);

        // The marker only exists in the SAP boleto subquery. When the custom payment tables are
        // used instead, this replace finds nothing and changes nothing.
        sqlQuery = sqlQuery.Replace(MarcadorDoFiltroDoBoletoAlternativo, parametrosDePeriodoDeLancamentoBoletoAlternativo);
        // The outer filters were written with "@name" placeholders. HANA needs ":name", matching
        // the DataParameter names added earlier.
        complementoQuery = ehHana ? complementoQuery.Replace("@", ":") : complementoQuery;

        return Executar(_empresaLogada.CompanyDb,
            db => ObterDados(db, complementoQuery, todosOsFiltros.ToArray(), sqlQuery, ehHana));
    }

    /// <summary>
    /// Adds an IN condition on U_IV_StatusProcesso when automatic payment is on and the filter
    /// lists at least one status. Each enum value is written as its integer, e.g. statuses 1 and 3
    /// give " AND T3.U_IV_StatusProcesso IN (1,3) ".
    /// </summary>
    private string ObterFiltroPorStatusProcessamento(IEnumerable<IFiltroDaParcela> filtros, bool ehHana)
    {
        // Comparing with true treats a missing parameter object and a false flag alike. Both
        // return an empty fragment, so no reference to the T3 status column is emitted when T3
        // does not carry it.
        if (_parametroPagamento?.GerarPagamentoAutomatico != true)
            return string.Empty;
        // Only the first status filter in the array is used. A second IFiltroStatusProcessamento
        // passed in the same call is ignored.
        var filtroStatusProcessamento = filtros.OfType<IFiltroStatusProcessamento>().FirstOrDefault();
        // An empty status list adds nothing, which keeps an empty IN () out of the text.
        if (filtroStatusProcessamento is null || !filtroStatusProcessamento.StatusProcessamento.Any())
            return string.Empty;
        // The enum values go into the text as integers, not as parameters. For this reason the
        // fragment needs no '@' to ':' change, even though it passes through that replace on HANA.
        var statusProcessamentoString = string.Join(",", filtroStatusProcessamento.StatusProcessamento.Select(s => ((int)s).ToString()));
        // HANA needs the quoted identifier, while SQL Server takes the bare column name.
        var nomeCampo = ehHana ? $"T3.\"U_IV_StatusProcesso\"" : $"T3.U_IV_StatusProcesso"; 
        // The leading AND attaches this to the inner WHERE through #PARAMS_DATA, before GROUP BY.
        // There, T3 columns are still in scope.
        return $" AND {nomeCampo} IN ({statusProcessamentoString}) ";
    }

    /// <summary>
    /// Same precondition as the status filter, because U_IV_DataPagamento only reaches T3 when
    /// automatic payment is on. Both bounds are inclusive, and with only one bound the range stays
    /// open on the other side.
    /// </summary>
    private string ObterFiltroPorDataPagamento(IEnumerable<IFiltroDaParcela> filtros, bool ehHana)
    {
        if (_parametroPagamento?.GerarPagamentoAutomatico != true)
            return string.Empty;

        // As with the status filter, only the first payment-date filter found is used.
        var filtroPorDataPagamento = filtros.OfType<IFiltroPorDataPagamento>().FirstOrDefault();

        if(filtroPorDataPagamento is null)
            return string.Empty;

        // A filter object with neither bound does not restrict anything, so passing an empty
        // filter behaves like passing none.
        if (filtroPorDataPagamento.DataDeInicio is null && filtroPorDataPagamento.DataDeTermino is null)
            return string.Empty;

        var campoDataPagamento = ehHana ? $"T3.\"U_IV_DataPagamento\"" : $"T3.U_IV_DataPagamento";

        if(filtroPorDataPagamento.DataDeInicio.HasValue && filtroPorDataPagamento.DataDeTermino.HasValue)
        {
            // Dates are written as yyyy-MM-dd literals. On SQL Server, ObterDados sets DATEFORMAT
            // YMD so these literals are read as year-month-day.
            return $" AND {campoDataPagamento} BETWEEN '{filtroPorDataPagamento.DataDeInicio:yyyy-MM-dd}' AND '{filtroPorDataPagamento.DataDeTermino:yyyy-MM-dd}' ";
        }

        if(filtroPorDataPagamento.DataDeInicio.HasValue)
            return $" AND {campoDataPagamento} >= '{filtroPorDataPagamento.DataDeInicio:yyyy-MM-dd}' ";

        if(filtroPorDataPagamento.DataDeTermino.HasValue)
            return $" AND {campoDataPagamento} <= '{filtroPorDataPagamento.DataDeTermino:yyyy-MM-dd}' ";
        
        return string.Empty;
    }

    /// <summary>
    /// Returns a full WHERE that keeps boleto rows whose document (TA0.DocEntry) was created by a
    /// JDT1 line of the allowed types within the requested period. With no date filter it returns
    /// empty, so the subquery covers every boleto.
    /// </summary>
    private string ObterFiltroDoBoletoAlternativoPorLancamento(IFiltroDaParcela[] filtrosDaParcela, List<DataParameter> parametros, bool ehHana)
    {
        // Passing the LB alias makes the two shared builders write LB."RefDate" and LB."DueDate".
        // The same user dates then apply to the JDT1 copy inside the subquery instead of the outer
        // T0 line.
        var expressao = ObterFiltroPorLancamento(filtrosDaParcela, parametros, AliasDoLancamentoDoBoletoAlternativo) +
                        ObterFiltroPorVencimento(filtrosDaParcela, parametros, AliasDoLancamentoDoBoletoAlternativo);
        
        // Each builder returns a single space when its filter is absent, so this concatenation is
        // two spaces in that case. IsNullOrWhiteSpace treats that as "no filter", and the boleto
        // marker is then replaced by an empty string.
        if(string.IsNullOrWhiteSpace(expressao))
            return string.Empty;
        // LB is a second JDT1 scan inside the SQL Server query, so it gets the same NOLOCK hint as
        // the other tables there. HANA gets none.
        var dicaSemBloqueio = ehHana ? string.Empty : DicaSemBloqueioSql;
        // The result opens with WHERE because the marker sits after the OBOE join conditions and
        // before GROUP BY, where the SAP commitment query has no WHERE of its own. The IN list
        // keeps commitments only for documents created by a line of the same TransType set as the
        // main query. The "\r\n" and the spaces only lay out the text.
        return $"WHERE TA0.\"DocEntry\" IN (SELECT {AliasDoLancamentoDoBoletoAlternativo}.\"CreatedBy\"\r\n                        " +
               $"FROM JDT1 {AliasDoLancamentoDoBoletoAlternativo}{dicaSemBloqueio}\r\n" +
               $"                        WHERE {AliasDoLancamentoDoBoletoAlternativo}.\"TransType\" IN ({TiposDeLancamentoDaParcela}) {expressao})";
    }

    /// <summary>
    /// Used by ObtemAbertaPorDocumentos. The list is the same comma-joined set of document numbers
    /// that filters NumeroInterno.
    /// </summary>
    private static string ObterFiltroDoBoletoAlternativoPorDocumentos(string numerosDosDocumentos)
    {
        // The joined document numbers become TA0.DocEntry values, so only payments applied to
        // those documents are summed as commitments. For example, "7,9" keeps payment lines of
        // documents 7 and 9.
        return $"WHERE TA0.\"DocEntry\" IN ({numerosDosDocumentos})";
    }

    /// <summary>
    /// Only an instance whose exact type is FiltroPorVencimento counts, so subclasses are ignored.
    /// Only the first one found is used. The result always starts with AND, or is a single space,
    /// because it is appended after existing conditions.
    /// </summary>
    private string ObterFiltroPorVencimento(IFiltroDaParcela[] filtrosDaParcela, List<DataParameter> parametros, string aliasDoLancamento)
    {
        // The cast cannot fail, because the predicate matched the exact runtime type. When nothing
        // matches, FirstOrDefault yields null and the cast leaves it null, which the next line
        // handles.
        var filtro = (FiltroPorVencimento)filtrosDaParcela.FirstOrDefault(x => x.GetType() == typeof(FiltroPorVencimento));
        if(filtro is null)
            return " ";

        // A filter with neither bound behaves exactly like no filter, returning the same single
        // space.
        if(filtro.DataDeInicio is null && filtro.DataDeTermino is null)
            return " ";

        // Both bounds are inclusive and compared against DueDate as yyyy-MM-dd text.
        if(filtro.DataDeInicio is not null && filtro.DataDeTermino is not null)
            return $" AND  {aliasDoLancamento}.\"DueDate\" >= '{filtro.DataDeInicio?.ToString("yyyy-MM-dd")}'  AND  {aliasDoLancamento}.\"DueDate\" <= '{filtro.DataDeTermino?.ToString("yyyy-MM-dd")}'";
        if(filtro.DataDeInicio is not null && filtro.DataDeTermino is null)
            return $" AND  {aliasDoLancamento}.\"DueDate\" >= '{filtro.DataDeInicio?.ToString("yyyy-MM-dd")}'";
        // Reaching this return means the start date is null and the end date is set, so only an
        // upper bound on DueDate is written.
        return $" AND  {aliasDoLancamento}.\"DueDate\" <= '{filtro.DataDeTermino?.ToString("yyyy-MM-dd")}'";
    }
    
    /// <summary>
    /// Same rules as ObterFiltroPorVencimento, applied to the posting date (RefDate).
    /// </summary>
    private string ObterFiltroPorLancamento(IFiltroDaParcela[] filtrosDaParcela, List<DataParameter> parametros, string aliasDoLancamento)
    {
        var filtro = (FiltroPorLancamento)filtrosDaParcela.FirstOrDefault(x => x.GetType() == typeof(FiltroPorLancamento));
        if(filtro is null)
            return " ";

        if(filtro.DataDeInicio is null && filtro.DataDeTermino is null)
            return " ";

        // With both bounds the range is closed on both sides. For example, a start and end on the
        // same day keep only lines posted that day, because RefDate is compared with the same
        // yyyy-MM-dd text on both sides.
        if(filtro.DataDeInicio is not null && filtro.DataDeTermino is not null)
            return $" AND {aliasDoLancamento}.\"RefDate\" >= '{filtro.DataDeInicio?.ToString("yyyy-MM-dd")}'  AND  {aliasDoLancamento}.\"RefDate\" <= '{filtro.DataDeTermino?.ToString("yyyy-MM-dd")}'";
        if(filtro.DataDeInicio is not null && filtro.DataDeTermino is null)
            return $" AND  {aliasDoLancamento}.\"RefDate\" >= '{filtro.DataDeInicio?.ToString("yyyy-MM-dd")}'";
        // Only the end bound remains here, so every line posted up to and including that day
        // passes.
        return $" AND {aliasDoLancamento}.\"RefDate\" <= '{filtro.DataDeTermino?.ToString("yyyy-MM-dd")}'";
    }

    /// <summary>
    /// Runs the final text, which is the inner query plus the outer filters appended as one string.
    /// The ordinal cache is created per call, so one column layout is shared by every row of this
    /// single query.
    /// </summary>
    private static List<Parcela> ObterDados(DataConnection db, string complementoQuery, DataParameter[] todosOsFiltros, 
        string sqlQuery, bool ehHana)
    {
        var ordinalByProperty = new Dictionary<int, PropertyInfo>();
        // The mapper holds the dictionary, and its MapParcela method is passed to Query as the
        // per-row delegate. The cache is filled while the first row is read and reused for the
        // rest.
        var mapeadorDeParcela = new ParcelaRowMapper(ordinalByProperty);

        if (!ehHana)
        {
            // Makes SQL Server read the yyyy-MM-dd literals in the query as year-month-day,
            // whatever the session language. It must run on the same connection before the query.
            db.Execute("SET DATEFORMAT YMD;");
        }
        // The overload without parameters is used when no DataParameter was collected.
        var requisicao = !todosOsFiltros.Any()
            ? db.Query<Parcela>(mapeadorDeParcela.MapParcela, sqlQuery + complementoQuery)
            : db.Query<Parcela>(mapeadorDeParcela.MapParcela, sqlQuery + complementoQuery, todosOsFiltros);
        // ToList reads every row inside the Executar callback. The results are therefore complete
        // before the connection handed to this method is given back.
        return requisicao.ToList();
    }

    /// <summary>
    /// Builds the HANA query. The sqlTaReplace text is interpolated into the main string, and the
    /// "#..." placeholders are replaced at the end. The boleto marker and #PARAMS_DATA are left for
    /// the caller to fill.
    /// </summary>
    private static string ObterQueryParcelaParaHana(Parametro parametroPagamento, ITodosOsEnumeradores todosOsEnumeradores, DetalheDaEmpresa dadosDaEmpresa,
        bool existeCampoChaveDeAcessoOpch, bool existeCampoChaveDeAcessoOdpo, bool existeCampoChaveDeAcessoOrpc)
    {
        // Every optional fragment starts empty. With a null parametroPagamento, all optional
        // columns are left out, the SAP boleto commitment query is kept, and payBlock takes its
        // CASE form.
        string beneficiarioPagamento = string.Empty;
        string beneficiarioPagamentoSelect = string.Empty;
        // Setting value 4 makes the foreign-currency balances subtract
        // DebitBoletoAlternativoMoedaEstrangeira, a column only the custom payment-table subquery
        // produces.
        var consideraMoeda = parametroPagamento != null && parametroPagamento.ConsiderarValorMoedaDocumento == 4;
        // Only the two foreign-currency balance columns use this name. The local balances,
        // TotalAPagar and the inner WHERE always subtract DebitBoletoAlternativo.
        var debitoAlternativo = consideraMoeda ? "DebitBoletoAlternativoMoedaEstrangeira" : "DebitBoletoAlternativo";
        // Fragments starting with a comma are appended to the column list of each T3 union branch.
        // Fragments ending with a comma are select items placed before the next column of the
        // outer select, so each pair must be added or left out together.
        if (parametroPagamento != null && parametroPagamento.PermitirInformarPagamentoTerceiroDocumento)
        {
            // With this setting off, the union branches have no CntctCode column and no
            // BeneficiarioDePagamento is selected. ParcelaRowMapper then finds no such column, and
            // that property keeps its default.
            beneficiarioPagamento = ", T0V.\"CntctCode\"";
            beneficiarioPagamentoSelect = "Max(IFNULL(T3.\"CntctCode\", 0)) AS \"BeneficiarioDePagamento\",";
        }

        string contaBancariaPagamento = string.Empty;
        string agenciaContaBancariaPagamento = string.Empty;
        string digitoContaBancariaPagamento = string.Empty;
        string bancoDaContaPagamentoSelect = string.Empty;
        string agenciaDaContaPagamentoSelect = string.Empty;
        string numeroContaBancariaPagamentoSelect = string.Empty;
        // The three account fields come from the document header T0V in each union branch. Each
        // outer select item takes MAX with '' for null, so one value per journal line group comes
        // back.
        if (parametroPagamento != null && parametroPagamento.PermitirInformarContaPagamentoDocumento)
        {
            contaBancariaPagamento = ", T0V.\"U_IB_Banco\"";
            agenciaContaBancariaPagamento = ", T0V.\"U_IB_Agencia\"";
            digitoContaBancariaPagamento = ", T0V.\"U_IB_Conta\"";
            bancoDaContaPagamentoSelect = "Max(IFNULL(T3.\"U_IB_Banco\", '')) AS \"BancoPagamento\",";
            agenciaDaContaPagamentoSelect = "Max(IFNULL(T3.\"U_IB_Agencia\", '')) AS \"AgenciaPagamento\",";
            numeroContaBancariaPagamentoSelect = "Max(IFNULL(T3.\"U_IB_Conta\", '')) AS \"ContaPagamento\",";
        }


        // Default source of amounts already committed. It takes payments tied to boletos with
        // status 'G', post type 'A' and boleto type 'O'. SumApplied plus DcntSum is negated, e.g.
        // 400 applied plus 20 discount gives -420.
        string sqlTaReplace = $@"SELECT 
						  TA0.""InvType"",
						  TA0.""DocEntry"", 
						  CASE TA0.""InvType"" WHEN '30' THEN TA0.""DocLine"" ELSE TA0.""InstId"" END AS ""InstId"",
						  TA0.""DocLine"",
						  ((SUM(TA0.""SumApplied"") + SUM(TA0.""DcntSum"")) * -1) as ""DebitBoletoAlternativo""
						FROM  VPM2  TA0   INNER
						        JOIN OVPM TA1   ON TA1.""DocEntry"" = TA0.""DocNum""
						        JOIN OBOE TA2   ON TA2.""PmntNum"" = TA1.""DocEntry""
						AND TA2.""BoeStatus"" = 'G'
						AND TA2.""PostType""  = 'A'
                        AND TA2.""BoeType""   = 'O'
						{MarcadorDoFiltroDoBoletoAlternativo}
						GROUP BY TA0.""InvType"",TA0.""DocEntry"", TA0.""InstId"",TA0.""DocLine"" ";
        // When SAP boletos are not used, commitments come from the custom payment tables, counting
        // only payments with StatusId 1.
        if (parametroPagamento != null && parametroPagamento.NaoUtilizarFuncionalidadeBoletosSap)
        {
            // consideraMoeda picks the variant that also returns
            // DebitBoletoAlternativoMoedaEstrangeira. The other variant lacks that column, which
            // is why debitoAlternativo names it only when consideraMoeda is true. The foreign
            // amount is rounded to 2 places: 100.004 paid with 0 discount gives -100.00. InstId
            // and DocLine both come from ParcelaId, so the outer join on InstId works the same way
            // for every document type.
            sqlTaReplace = consideraMoeda ? $@"SELECT
                                               PAGP.""TipoDocumento"" As ""InvType"",
                                               PAGP.""DocumentoId"" As ""DocEntry"", 
                                               PAGP.""ParcelaId"" as ""InstId"",
                                               PAGP.""ParcelaId"" as ""DocLine"",
                                              (((SUM(PAGP.""TotalAPagar"") + SUM(PAGP.""ValorDoDesconto"")) / (Case 0 when 0 then 1 else  PAGP.""TaxaMoedaCorrente"" end ) ) *-1) as ""DebitBoletoAlternativo"",
                                              ROUND(((SUM(PAGP.""TotalMoedaEstrangeira"") + SUM(PAGP.""ValorDescontoMoedaEstrangeira"")) *-1),2)  as ""DebitBoletoAlternativoMoedaEstrangeira""
                                            FROM 
                                              ""IV_IB_Pagamento"" PAG,
                                              ""IV_IB_PagamentoParcela"" PAGP
                                            WHERE PAGP.""PagamentoCodigo"" = PAG.""Codigo""
                                            AND   PAG.""StatusId"" = 1
                                            GROUP BY  
                                                PAGP.""TipoDocumento"",
                                                PAGP.""DocumentoId"", 
                                                PAGP.""ParcelaId"",
                                                PAGP.""TaxaMoedaCorrente""" : $@"SELECT
                                               PAGP.""TipoDocumento"" As ""InvType"",
                                               PAGP.""DocumentoId"" As ""DocEntry"", 
                                               PAGP.""ParcelaId"" as ""InstId"",
                                               PAGP.""ParcelaId"" as ""DocLine"",
                                               ((SUM(PAGP.""TotalAPagar"") + SUM(PAGP.""ValorDoDesconto"")) *-1) as ""DebitBoletoAlternativo""
                                            FROM 
                                              ""IV_IB_Pagamento"" PAG,
                                              ""IV_IB_PagamentoParcela"" PAGP
                                            WHERE PAGP.""PagamentoCodigo"" = PAG.""Codigo""
                                            AND   PAG.""StatusId"" = 1
                                            GROUP BY  
                                                PAGP.""TipoDocumento"",
                                                PAGP.""DocumentoId"", 
                                                PAGP.""ParcelaId""";
        }

        // A single space marks that the item field is off. varItemDeFormulario compares against
        // that exact value to decide whether T0V must expose U_IB_ItemFluxo.
        string itemDeFormulario = parametroPagamento != null && parametroPagamento.UsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao ? @"Max(IFNULL(T3.""U_IB_ItemFluxo"", 0)) AS ""ItemDeFormulario""," : " ";
        string varItemDeFormulario = (itemDeFormulario == " " ? " " : @", T0V.""U_IB_ItemFluxo""");

        // When blocked documents are listed, the block flag comes from the document alone.
        // Otherwise a CASE takes it from the document for types 18 and 204 and from the journal
        // line for the rest. That CASE is repeated in GROUP BY because it is not aggregated.
        string payBlock = parametroPagamento != null && !parametroPagamento.NaoListaDocumentoComBloqueioPagmento
                ? """Max(IFNULL(T3."PayBlock", 'N')) AS "CodigoBloqueioPagamento","""
                : $"""(CASE WHEN T0."TransType" IN ('18','204') THEN IFNULL(T3."PayBlock",'N')  else  IFNULL(T0."PayBlock",'N')   end)  AS "CodigoBloqueioPagamento","""
            ;

        var campoMulta = string.Empty;
        var campoJurosMora = string.Empty;
        var varCampoMulta = string.Empty;
        var varCampoJurosMora = string.Empty;
        // The document's penalty and interest fields are read only when both settings ask for the
        // user field. Otherwise ValorMulta and ValorDoJurosMora are not selected by this query.
        if(parametroPagamento != null && parametroPagamento.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto && parametroPagamento.TipoDeJurosPadrao == (int)ParcelaTipoDeJurosEnum.JurosManual)
        {
            // Penalty and interest are read from the installment rows (T6V), not the document
            // header, so each installment of a document can carry its own values.
            varCampoMulta = ", T6V.\"U_IV_Multa\"";
            varCampoJurosMora = ", T6V.\"U_IV_Juros\"";
            campoMulta = "Max(IFNULL(T3.\"U_IV_Multa\", 0)) as \"ValorMulta\",";
            campoJurosMora = "Max(IFNULL(T3.\"U_IV_Juros\", 0)) as \"ValorDoJurosMora\",";
        }

        // There are two matching pieces. Ten installment columns are added to each T3 branch, and
        // ten select items fill #VALORESGERARPAGAMENTO. The T3 status and payment-date columns
        // used by ObterFiltroPorStatusProcessamento and ObterFiltroPorDataPagamento exist only
        // through this block.
        var camposGeraPagamentos = string.Empty;
        var perfilBoletosParaHana = string.Empty;
        // A missing parameter object counts as false here, leaving both strings empty.
        if (parametroPagamento?.GerarPagamentoAutomatico ?? false)
        {
            camposGeraPagamentos = @"
                    , T6V.""U_IV_AutoPay""
                    , T6V.""U_IV_ContratoID""
                    , T6V.""U_IV_MeioPagto""
                    , T6V.""U_IV_DataPagamento""
                    , T6V.""U_IV_Banco""
                    , T6V.""U_IV_Conta""
                    , T6V.""U_IV_Agencia""
                    , T6V.""U_IV_StatusProcesso""
                    , T6V.""U_IV_NrTentaGerarPagamento""
                    , T6V.""U_IV_LogErro""";

            // Defaults apply when the user fields are null, e.g. AutoPay '2', means of payment
            // '0', status '0'. The trailing comma is needed because the next select item follows
            // directly.
            perfilBoletosParaHana = @"
                      MAX(IFNULL(T3.""U_IV_AutoPay"", '2'))                    AS ""PagamentoAutomatico""
                    , MAX(IFNULL(T3.""U_IV_ContratoID"", 0))                   AS ""ContratoId""
                    , MAX(IFNULL(T3.""U_IV_MeioPagto"", '0'))                  AS ""MeioDePagamento""
                    , MAX(IFNULL(T3.""U_IV_DataPagamento"", NULL))             AS ""DataPagamento""
                    , MAX(IFNULL(T3.""U_IV_Banco"", ''))                       AS ""BancoPagamento""
                    , MAX(IFNULL(T3.""U_IV_Agencia"", ''))                     AS ""AgenciaPagamento""
                    , MAX(IFNULL(T3.""U_IV_Conta"", ''))                       AS ""ContaPagamento""
                    , MAX(IFNULL(T3.""U_IV_StatusProcesso"", '0'))             AS ""StatusProcessamento""
                    , MAX(IFNULL(T3.""U_IV_NrTentaGerarPagamento"", 0))        AS ""NrTentativasGerarPagamento""
                    , MAX(IFNULL(T3.""U_IV_LogErro"", ''))                     AS ""LogErro"",";
        }

        // For country "AR" the withheld tax is the sum of rates from OWTD/WTD3 valid today for the
        // supplier's LicTradNum. For any other country it is the sum of the TX01 per-installment
        // amounts. Today's date is fixed when the text is built, not when the query runs.
        string valorDoImposto = dadosDaEmpresa.Pais != "AR"
            ? "IFNULL(SUM(TX01.\"ValorRetido\"),0) As \"ValorDoImpostoRetido\","
            : $@"(SELECT SUM(W.""Rate"")
                        FROM OWTD W
                        INNER JOIN WTD3 W3 ON W3.""WTCode"" = W.""WTCode"" AND W3.""KeyPart1"" = T2.""LicTradNum""
                        WHERE (W.""Inactive"" IS NULL OR W.""Inactive"" = 'N')
                          AND W3.""DateFrom"" <= '{DateTime.Today:yyyy-MM-dd}'
                          AND (W3.""DateTo"" IS NULL OR W3.""DateTo"" >= '{DateTime.Today.Date:yyyy-MM-dd}')) As ""ValorDoImpostoRetido"",";

        // Each of the three union branches gets its own choice, so a field present on one document
        // table and absent on another still yields a ChaveDeAcesso column in every branch.
        string campoChaveAcessoOpchSelect = existeCampoChaveDeAcessoOpch
            ? ", T0V.\"U_ChaveAcesso\" As \"ChaveDeAcesso\""
            : ", '' As \"ChaveDeAcesso\"";
        
        string campoChaveAcessoOdpoSelect = existeCampoChaveDeAcessoOdpo
            ? ", T0V.\"U_ChaveAcesso\" As \"ChaveDeAcesso\""
            : ", '' As \"ChaveDeAcesso\"";

        string campoChaveAcessoOrpcSelect = existeCampoChaveDeAcessoOrpc
            ? ", T0V.\"U_ChaveAcesso\" As \"ChaveDeAcesso\""
            : ", '' As \"ChaveDeAcesso\"";

        // The inner query groups JDT1 supplier lines (CardType 'S') of the allowed types. The
        // outer SELECT * wraps it as "Parcela", so the later filters can use the aliased column
        // names and "Parcela"."CodigoDaFilial".
        var sqlQuery = $@" SELECT
                      *
                    FROM
                   (SELECT 
                        T0.""CreatedBy"" As ""NumeroInterno"",
                        T3.""DocNum""  As ""NumeroManual"",
                         (CASE
                            WHEN T0.""TransType"" = -2 THEN -2
                            WHEN T0.""TransType"" != -2 THEN CAST(T0.""TransType"" AS INT)
                            ELSE 30
                                 END) AS ""CodigoDoTipoDeDocumento"",		  
                        MAX((Case When T0.""TransType""='18' then 'NE' 
							  When T0.""TransType""='19' then 'DE'
                                                           When T0.""TransType""='30' then 'LC'
                                                           When T0.""TransType""='46' then 'CP'
                                                           When T0.""TransType""='201' then 'AT'
							   When T0.""TransType""='204' then 'AT'
							   When T0.""TransType""='-2' then 'SI'
                                                            else
                                                            'LC'
                                                            end)) As ""DescricaoTipoDeDocumento"",
		  
                        MAX((Case    When T0.""TransType""='18' then T3.""Serial""
							When T0.""TransType""='19' then T3.""Serial""
                                                When T0.""TransType""='201' then T0.""BaseRef""
							When T0.""TransType""='204' then T0.""BaseRef""
                                                When T0.""TransType""='46' then T0.""BaseRef""
                                                else
                                                0
                                                end)) As ""NumeroNota"", 	
                        MAX(T0.""ShortName"") As ""CodigoFornecedor"",  
                        MAX(T2.""CardName"") As ""NomeFornecedor"",
                        T0.""RefDate"" As ""DataLancamento"", 
                        T0.""DueDate"" As ""DataVencimento"",                        
                        MAX(IFNULL(T3.""PeyMethod"",''))  As ""FormaDePagamento"",
                        T3.""GroupNum""     As ""CondicaoDePagamento"",
                        0.00 As ""TotalNota"",
                        MAX((Case When T0.""TransType"" IN ('18','19','201','204') then T0.""SourceLine"" else T0.""Line_ID"" end)) As ""NumeroDaParcela"",
                        0.00 As ""PercentualDaParcela"",
                        0 As ""DiasAtraso"",
                        ABS(MAX(T0.""Credit"") - MAX(T0.""Debit"")) As ""ValorParcela"",
                        ABS(MAX(T0.""FCCredit"") - MAX(T0.""FCDebit"")) As ""ValorParcelaMoedaEstrangeira"",
                        0.00 As ""ValorPago"",                 
                        (case when (MAX(T0.""BalDueCred"") + MAX(T0.""BalDueDeb"")) = 0 then 0
							else MAX(T0.""BalDueCred"") - (MAX(T0.""BalDueDeb"")-MAX(IFNULL(TA.""DebitBoletoAlternativo"",0))) end) As ""SaldoParcela"",
                        MAX(T0.""BalDueCred"") - (MAX(T0.""BalDueDeb"")-MAX(IFNULL(TA.""DebitBoletoAlternativo"",0))) As ""TotalAPagar"",
                        MAX(T0.""BalFcCred"") - (MAX(T0.""BalFcDeb"")-MAX(IFNULL(TA.""{debitoAlternativo}"",0))) As ""SaldoParcelaMoedaEstrangeira"",
                        MAX(T0.""BalFcCred"") - (MAX(T0.""BalFcDeb"")-MAX(IFNULL(TA.""{debitoAlternativo}"",0))) As ""TotalAPagarMoedaEstrangeira"",
                        0.00 As ""ValorDoDesconto"",
                        0.00 As ""PorcentagemDesconto"",
                        0.00 As ""PorcentagemMulta"",
                        0.00 As ""PorcentagemJurosMora"",
						T0.""Project"" As ""Projeto"",
                        T1.""Ref1"" AS ""Ref1Lancamento"",
                        {valorDoImposto}
                        ABS(MAX(T0.""BalDueCred"") - MAX(T0.""BalDueDeb"")) As ""TotalDoPagamento"",
                        ABS(MAX(T0.""BalFcCred"") - MAX(T0.""BalFcDeb"")) As ""TotalMoedaEstrangeira"",
                        T0.""BPLId"" As ""CodigoDaFilial"",
                        T3.""ChaveDeAcesso"",
                        MAX((Case When T0.""TransType""='46' then 'Fechado' else 'Aberto' end)) As ""CodigoDoStatusDaParcela"",
                        0  As ""CodigoDoPagamento"",
                        T0.""BPLName"",
						(CASE WHEN T0.""TransType"" IN ('18','204') THEN IFNULL(T3.""Comments"",'')  else  IFNULL(T0.""LineMemo"",'')  end) as ""Observacao"",
						Max((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN IFNull(T1.""TransRate"", 0) else  IFNull(T3.""DocRate"", 0) end)) as ""TaxaMoeda"",
						Max((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN IFNull(T1.""TransCurr"", '') else  IFNull(T3.""DocCur"", '') end)) as ""Moeda"",
						Max((CASE WHEN T0.""TransType"" IN ('18','204') THEN IFNull(T3.""U_TX_DctfReceita"", '') else  IFNull(T0.""U_CodigoDaReceita"", '') end)) as ""CodigoDaReceita"",
                        Max((CASE WHEN T0.""TransType"" IN ('18','204') THEN IFNULL(T3.""U_CodigoDeBarras"",'') else  IFNULL(T0.""U_CodigoBarras"",'') end)) as ""CodigoDeBarras"",
                        MAX((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN IFNULL(T0.""U_IB_TipoImposto"", 0) else  IFNULL(T3.""U_IB_TipoImposto"", 0) end)) AS ""TipoImposto"",
                        MAX(IFNULL(T3.""U_IdentificadorFgts"",'')) as ""IdentificadorFgts"",
                        Max(IFNULL(T3.""U_TipoTransfRealizar"", 0)) AS ""TipoTransfRealizar"",
                        Max(IFNULL(T3.""U_IV_Desconto"", 0)) as ""ValorDoDesconto"",
                        MAX((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN IFNull(T0.""ProfitCode"", '') else  IFNull(T3.""U_IV_IB_CentroDeCusto1"", '') end)) AS ""Dimensao1"",
                        MAX((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN IFNull(T0.""OcrCode2"", '') else  IFNull(T3.""U_IV_IB_CentroDeCusto2"", '') end)) AS ""Dimensao2"",
                        MAX((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN IFNull(T0.""OcrCode3"", '') else  IFNull(T3.""U_IV_IB_CentroDeCusto3"", '') end)) AS ""Dimensao3"",
                        MAX((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN IFNull(T0.""OcrCode4"", '') else  IFNull(T3.""U_IV_IB_CentroDeCusto4"", '') end)) AS ""Dimensao4"",
                        MAX((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN IFNull(T0.""OcrCode5"", '') else  IFNull(T3.""U_IV_IB_CentroDeCusto5"", '') end)) AS ""Dimensao5"",
                        #VALORMULTA
                        #VALORJUROSMORA
                        #ITEMDEFLUXO
                        #BANCOPAGAMENTO
                        #AGENCIAPAGAMENTO
                        #CONTAPAGAMENTO
                        #BENEFICIARIOPAGAMENTO
                        #BLOQUEIOPAGAMENTO
                        #VALORESGERARPAGAMENTO
                        Max(IFNULL(T3.""VatSum"", 0)) AS ""ValorImpostoIcms"",
                        Max(IFNULL(T3.""OwnerCode"", 0)) AS ""DonoTitular"",
                        Max((CASE WHEN T0.""TransType"" IN ('18','204') THEN IFNULL(T3.""U_LinhaDigitavel"", '') else  IFNULL(T0.""U_LinhaDigitavel"",'') end)) AS ""LinhaDigitavel"",
                        CAST((CASE WHEN T0.""TransType"" IN ('18','204') THEN IFNULL(T3.""U_QrCodePix"", '') else  IFNULL(T0.""U_QrCodePix"", '') end) AS VARCHAR(4000)) AS ""QrCodePix"",
                        MAX(IFNULL(T3.""NumAtCard"", '')) AS ""NumRefFornecedor"",
                        Max(CASE WHEN T0.""TransType"" IN ('18','204') THEN T3.""TaxDate""  else  T1.""TaxDate""   end) as ""DataDocumento"",
                        Max(CASE WHEN T0.""TransType"" IN ('18','19') THEN T3.""SeriesStr""  else  T1.""SeriesStr""   end) as ""SerieStr"",
                        MAX((Case    When T0.""TransType"" IN ('18', '19') then T3.""UserSign""
                                     When T0.""TransType"" IN ('201', '204', '46') then T0.""UserSign""
                                     else
                                         T1.""UserSign""
							 end )) AS ""IdUsuarioDeOrigem"",
                        T6.""TableDesc"" AS ""DescontoDescricao"",
						MAX(IFNUll(T6.""Code"", '')) AS ""DescontoCodigo"",
                        --MAX(IFNULL(T3.""U_IB_NumeroFaturaDDA"", '')) AS ""NumeroDaFatura"",
                        MAX((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN 
                        IFNULL(T1.""U_IB_NumeroFaturaDDA"", '')
                        ELSE
                        IFNULL(T3.""U_IB_NumeroFaturaDDA"", '') END)) AS ""NumeroDaFatura"",
                        T2.""GroupCode"" as ""GrupoParceiro"",
                        1 AS""TipoDeJurosId"",
                        0.00 As ""ValorTotalJurosMora"",
                        T2.""BankCode"" As ""CodigoBancoPadrao"",
                        T2.""DflAccount"" As ""NumeroContaPadrao"",
                        T2.""DflBranch"" As ""AgenciaPadrao"",
                        T2.""BankCtlKey"" As ""DigitoContaPadrao"",
                        MAX(CB.""TipoDeConta"") AS ""TipoDeConta"",
                        MAX(CB.""DigitoAgenciaPadrao"") AS ""DigitoAgenciaPadrao"",
                        MAX(BC.""NomeDoBancoPadrao"") AS ""NomeDoBancoPadrao"",
                        MAX(FI.""CpfCnpj"") AS ""CpfCnpj"",
                        MAX(CB.""ChavePix"") AS ""ChavePix""
                        FROM  JDT1 T0
                        INNER  JOIN OJDT T1   ON  T1.""TransId"" = T0.""TransId""  
                        INNER  JOIN OCRD T2   ON  T2.""CardCode"" = T0.""ShortName""
                        LEFT OUTER  JOIN ( SELECT  T0V.""DocNum"", T0V.""DocEntry"", T0V.""ObjType"",  T0V.""Serial"" ,T0v.""DocRate"",T0v.""TaxDate"",T0v.""DocCur"",T0v.""Comments"",""PeyMethod"",""U_TX_DctfReceita"",T6V.""InstlmntID"",T6V.""InstPrcnt"", T0V.""VatSum"", T6V.""U_CodigoDeBarras"", T6V.""U_IB_TipoImposto"", T6V.""U_LinhaDigitavel"", T0V.""NumAtCard"", T0V.""UserSign"",T6V.""U_QrCodePix"", T0V.""GroupNum"",  T0V.""PayBlock"", T0V.""U_IB_NumeroFaturaDDA"",T0V.""OwnerCode"",""U_IdentificadorFgts"", T6V.""U_TipoTransfRealizar"",T0v.""SeriesStr"", T6V.""U_IV_Desconto"", T0V.""U_IV_IB_CentroDeCusto1"", T0V.""U_IV_IB_CentroDeCusto2"", T0V.""U_IV_IB_CentroDeCusto3"", T0V.""U_IV_IB_CentroDeCusto4"", T0V.""U_IV_IB_CentroDeCusto5"" {campoChaveAcessoOpchSelect} #VARIAVELITEMDEFLUXO #CAMPOBANCOPAGAMENTO #CAMPOAGENCIAPAGAMENTO #CAMPOCONTAPAGAMENTO #CAMPOBENEFICIARIOPAGAMENTO #CAMPOMULTA #CAMPOJUROSMORA #CAMPOSGERARPAGAMENTO
                                           FROM  ""OPCH"" T0V
						                 INNER JOIN PCH6 T6V   ON T0V.""DocEntry"" = T6V.""DocEntry""
						    UNION ALL
						   SELECT  T0V.""DocNum"", T0V.""DocEntry"", T0V.""ObjType"",  T0V.""Serial"" ,T0v.""DocRate"",T0v.""TaxDate"",T0v.""DocCur"",T0v.""Comments"",""PeyMethod"",""U_TX_DctfReceita"",T6V.""InstlmntID"",T6V.""InstPrcnt"", T0V.""VatSum"", T6V.""U_CodigoDeBarras"", T6V.""U_IB_TipoImposto"", T6V.""U_LinhaDigitavel"", T0V.""NumAtCard"", T0V.""UserSign"",T6V.""U_QrCodePix"", T0V.""GroupNum"", T0V.""PayBlock"",  T0V.""U_IB_NumeroFaturaDDA"",T0V.""OwnerCode"",""U_IdentificadorFgts"", T6V.""U_TipoTransfRealizar"",T0v.""SeriesStr"", T6V.""U_IV_Desconto"", T0V.""U_IV_IB_CentroDeCusto1"", T0V.""U_IV_IB_CentroDeCusto2"", T0V.""U_IV_IB_CentroDeCusto3"", T0V.""U_IV_IB_CentroDeCusto4"", T0V.""U_IV_IB_CentroDeCusto5"" {campoChaveAcessoOdpoSelect} #VARIAVELITEMDEFLUXO #CAMPOBANCOPAGAMENTO #CAMPOAGENCIAPAGAMENTO #CAMPOCONTAPAGAMENTO #CAMPOBENEFICIARIOPAGAMENTO #CAMPOMULTA #CAMPOJUROSMORA #CAMPOSGERARPAGAMENTO
                                           FROM  ""ODPO"" T0V
								          INNER JOIN ""DPO6"" T6V   ON T0V.""DocEntry"" = T6V.""DocEntry""
						   UNION ALL                                                                                                                                                                                                                                           
						   SELECT  T0V.""DocNum"", T0V.""DocEntry"", T0V.""ObjType"",  T0V.""Serial"" ,T0v.""DocRate"",T0v.""TaxDate"",T0v.""DocCur"",T0v.""Comments"",""PeyMethod"",""U_TX_DctfReceita"",T6V.""InstlmntID"",T6V.""InstPrcnt"", T0V.""VatSum"", T6V.""U_CodigoDeBarras"", T6V.""U_IB_TipoImposto"", T6V.""U_LinhaDigitavel"", T0V.""NumAtCard"", T0V.""UserSign"",T6V.""U_QrCodePix"", T0V.""GroupNum"" , T0V.""PayBlock"", T0V.""U_IB_NumeroFaturaDDA"",T0V.""OwnerCode"",""U_IdentificadorFgts"", T6V.""U_TipoTransfRealizar"",T0v.""SeriesStr"", T6V.""U_IV_Desconto"", T0V.""U_IV_IB_CentroDeCusto1"", T0V.""U_IV_IB_CentroDeCusto2"", T0V.""U_IV_IB_CentroDeCusto3"", T0V.""U_IV_IB_CentroDeCusto4"", T0V.""U_IV_IB_CentroDeCusto5"" {campoChaveAcessoOrpcSelect} #VARIAVELITEMDEFLUXO #CAMPOBANCOPAGAMENTO #CAMPOAGENCIAPAGAMENTO #CAMPOCONTAPAGAMENTO #CAMPOBENEFICIARIOPAGAMENTO #CAMPOMULTA #CAMPOJUROSMORA #CAMPOSGERARPAGAMENTO
						   FROM  ""ORPC"" T0V
								  INNER JOIN ""RPC6"" T6V   ON T0V.""DocEntry"" = T6V.""DocEntry""
							) T3  ON  T3.""ObjType"" = T0.""TransType""  AND T3.""DocEntry"" = T0.""CreatedBy"" AND T3.""InstlmntID"" = T0.""SourceLine""
                        LEFT JOIN ""OCTG"" T5  ON T3.""GroupNum"" = T5.""GroupNum""
						LEFT JOIN ""OCDC"" T6 ON T5.""DiscCode"" = T6.""Code""
                        LEFT OUTER JOIN ( 
                        Select 
                            TP5.""InstPrcnt"",
                            TP5.""InstlmntID"",
                            TP5.""DocEntry"",
                            TP5.""ObjType"",
                            ROUND((TP5.""TotalImpostosRetidos"" * TP5.""InstPrcnt""/100), 2) AS ""ValorRetido""
                        from ( 
                            Select
                                P6.""InstPrcnt"",
                                P6.""InstlmntID"",
                                P6.""DocEntry"",
                                P6.""ObjType"",
                                Sum(P5.""WTAmnt"") As ""TotalImpostosRetidos""								
                            From 
                                PCH6 P6  
                                INNER JOIN PCH5 P5 ON P6.""DocEntry""=P5.""AbsEntry""
                            Where P5.""Category""='P'
                            Group By 
                                P6.""InstPrcnt"",
                                P6.""InstlmntID"",
                                P6.""DocEntry"",
                                P6.""ObjType""

                            UNION ALL
        
                            Select
                                P6.""InstPrcnt"",
                                P6.""InstlmntID"",
                                P6.""DocEntry"",
                                P6.""ObjType"",
                                Sum(P5.""WTAmnt"") As ""TotalImpostosRetidos""								
                            From 
                                RPC6 P6  
                                INNER JOIN RPC5 P5 ON P6.""DocEntry""=P5.""AbsEntry""
                            Where P5.""Category""='P'
                            Group By 
                                P6.""InstPrcnt"",
                                P6.""InstlmntID"",
                                P6.""DocEntry"",
                                P6.""ObjType""
            
                            UNION ALL
        
                            Select
                                P6.""InstPrcnt"",
                                P6.""InstlmntID"",
                                P6.""DocEntry"",
                                P6.""ObjType"",
                                Sum(P5.""WTAmnt"") As ""TotalImpostosRetidos""								
                            From 
                                DPO6 P6  
                                INNER JOIN DPO5 P5 ON P6.""DocEntry""=P5.""AbsEntry""
                            Where P5.""Category""='P'
                            Group By 
                                P6.""InstPrcnt"",
                                P6.""InstlmntID"",
                                P6.""DocEntry"",
                                P6.""ObjType""
                            Having Sum(P5.""WTAmnt"") >= 0 
                        ) TP5
                        INNER JOIN (
                            SELECT DISTINCT 
                                P5.""AbsEntry"" as ""DocEntry"",
                                P6.""ObjType"",
                                MIN(W1.""WTThresh"") as ""MinThreshold""
                            FROM PCH6 P6  
                            INNER JOIN PCH5 P5 ON P6.""DocEntry""=P5.""AbsEntry""
                            INNER JOIN OWHT W0 ON W0.""WTCode"" = P5.""WTCode"" 
                            INNER JOIN OWTT W1 ON W1.""WTTypeId""=W0.""WTTypeId""
                            WHERE P5.""Category""='P'
                            GROUP BY P5.""AbsEntry"", P6.""ObjType""
        
                            UNION ALL
        
                            SELECT DISTINCT 
                                P5.""AbsEntry"" as ""DocEntry"",
                                P6.""ObjType"",
                                MIN(W1.""WTThresh"") as ""MinThreshold""
                            FROM RPC6 P6  
                            INNER JOIN RPC5 P5 ON P6.""DocEntry""=P5.""AbsEntry""
                            INNER JOIN OWHT W0 ON W0.""WTCode"" = P5.""WTCode"" 
                            INNER JOIN OWTT W1 ON W1.""WTTypeId""=W0.""WTTypeId""
                            WHERE P5.""Category""='P'
                            GROUP BY P5.""AbsEntry"", P6.""ObjType""
        
                            UNION ALL
        
                            SELECT DISTINCT 
                                P5.""AbsEntry"" as ""DocEntry"",
                                P6.""ObjType"",
                                MIN(W1.""WTThresh"") as ""MinThreshold""
                            FROM DPO6 P6  
                            INNER JOIN DPO5 P5 ON P6.""DocEntry""=P5.""AbsEntry""
                            INNER JOIN OWHT W0 ON W0.""WTCode"" = P5.""WTCode"" 
                            INNER JOIN OWTT W1 ON W1.""WTTypeId""=W0.""WTTypeId""
                            WHERE P5.""Category""='P'
                            GROUP BY P5.""AbsEntry"", P6.""ObjType""
                        ) W_THRESH ON W_THRESH.""DocEntry"" = TP5.""DocEntry"" AND W_THRESH.""ObjType"" = TP5.""ObjType""
                        WHERE (W_THRESH.""MinThreshold"" IS NULL OR 
                               ROUND((TP5.""TotalImpostosRetidos"" * TP5.""InstPrcnt""/100), 2) >= W_THRESH.""MinThreshold"")
                    ) TX01 ON (TX01.""DocEntry""=T0.""CreatedBy""  
                        and TX01.""InstlmntID""=T0.""SourceLine""
                        and TX01.""ObjType"" = T0.""TransType"")

                         LEFT JOIN ({sqlTaReplace} 
						) TA ON TA.""InvType"" = T0.""TransType"" 
						  AND TA.""DocEntry""  =  T0.""CreatedBy""   
						  AND (TA.""InstId"" =  CASE WHEN T0.""TransType"" IN ('30', '-2') THEN T0.""Line_ID"" ELSE T0.""SourceLine"" END)
                         {ObterJoinDosDadosBancariosDoFornecedor(todosOsEnumeradores, string.Empty)}
				        WHERE (T0.""BalDueCred"" <> (T0.""BalDueDeb""+IFNULL(TA.""DebitBoletoAlternativo"",0)))
                        AND  T2.""CardType""='S'
                        AND T0.""TransType"" IN ({TiposDeLancamentoDaParcela})

                        #PARAMS_DATA

                        GROUP BY 
						T0.""TransId"", 
                        T0.""Line_ID"", 
                        T0.""BPLId"",
                        T0.""BPLName"",
						T0.""CreatedBy"",
						T0.""SourceLine"",
						T0.""TransType"",
						T1.""VersionNum"",                       
						T0.""Project"",
                        T1.""Ref1"",
						T0.""CreatedBy"",
						T3.""DocNum"",
						T1.""Memo"",
						T3.""Comments"",
                        T3.""NumAtCard"",
                        (CASE WHEN T0.""TransType"" IN ('18','204') THEN IFNULL(T3.""U_LinhaDigitavel"", '') else  IFNULL(T0.""U_LinhaDigitavel"",'') end),  
                        CAST((CASE WHEN T0.""TransType"" IN ('18','204') THEN IFNULL(T3.""U_QrCodePix"", '') else  IFNULL(T0.""U_QrCodePix"", '') end) AS VARCHAR(4000)),
                        T0.""UserSign"",
						T3.""UserSign"",
                        T3.""GroupNum"" ,
                        T3.""ChaveDeAcesso"" ,
                        T0.""RefDate"" ,
                        T0.""DueDate"" ,
                        T6.""TableDesc"",
						T6.""Code"",
                        T2.""GroupCode"",
                        (CASE WHEN T0.""TransType"" IN ('30', '-2') THEN IFNULL(T1.""U_IB_NumeroFaturaDDA"",'')  ELSE  IFNULL(T3.""U_IB_NumeroFaturaDDA"",'')   END),
                        (CASE WHEN T0.""TransType"" IN ('30', '-2') THEN IFNULL(T0.""U_IB_TipoImposto"", 0) ELSE  IFNULL(T3.""U_IB_TipoImposto"", 0) END),
                        (CASE WHEN T0.""TransType"" IN ('18','204') THEN IFNULL(T3.""PayBlock"",'N')  else  IFNULL(T0.""PayBlock"",'N')   end),
                        T2.""BankCode"",
                        T2.""DflAccount"",
                        T2.""DflBranch"",
                        T2.""BankCtlKey"",
                        T2.""CardCode"",
                        T0.""LineMemo""
						) ""Parcela""";

        // Each placeholder appears once in the outer select or three times in the T3 union.
        // Replace substitutes every occurrence, which keeps the three branches in step.
        sqlQuery = sqlQuery.Replace("#ITEMDEFLUXO", itemDeFormulario);
        // The replacement order is free. Every placeholder begins with '#', so none is found
        // inside another: "#BANCOPAGAMENTO" does not occur in "#CAMPOBANCOPAGAMENTO", because
        // there the letters follow "CAMPO" rather than '#'. A new placeholder must keep that
        // property, or be replaced before any longer placeholder containing it.
        sqlQuery = sqlQuery.Replace("#VARIAVELITEMDEFLUXO", varItemDeFormulario);
        sqlQuery = sqlQuery.Replace("#CAMPOBANCOPAGAMENTO", contaBancariaPagamento);
        sqlQuery = sqlQuery.Replace("#BANCOPAGAMENTO", bancoDaContaPagamentoSelect);
        sqlQuery = sqlQuery.Replace("#CAMPOAGENCIAPAGAMENTO", agenciaContaBancariaPagamento);
        sqlQuery = sqlQuery.Replace("#AGENCIAPAGAMENTO", agenciaDaContaPagamentoSelect);
        sqlQuery = sqlQuery.Replace("#CAMPOCONTAPAGAMENTO", digitoContaBancariaPagamento);
        sqlQuery = sqlQuery.Replace("#CONTAPAGAMENTO", numeroContaBancariaPagamentoSelect);
        sqlQuery = sqlQuery.Replace("#CAMPOBENEFICIARIOPAGAMENTO", beneficiarioPagamento);
        sqlQuery = sqlQuery.Replace("#BENEFICIARIOPAGAMENTO", beneficiarioPagamentoSelect);
        sqlQuery = sqlQuery.Replace("#BLOQUEIOPAGAMENTO", payBlock);
        sqlQuery = sqlQuery.Replace("#CAMPOMULTA", varCampoMulta);
        sqlQuery = sqlQuery.Replace("#VALORMULTA", campoMulta);
        sqlQuery = sqlQuery.Replace("#CAMPOJUROSMORA", varCampoJurosMora);
        sqlQuery = sqlQuery.Replace("#VALORJUROSMORA", campoJurosMora);
        sqlQuery = sqlQuery.Replace("#VALORDOIMPOSTORETIDO", valorDoImposto);
        sqlQuery = sqlQuery.Replace("#CAMPOSGERARPAGAMENTO", camposGeraPagamentos);
        sqlQuery = sqlQuery.Replace("#VALORESGERARPAGAMENTO", perfilBoletosParaHana);
        sqlQuery = sqlQuery.Replace("#CAMPOCHAVEACESSOOPCH", campoChaveAcessoOpchSelect);
        sqlQuery = sqlQuery.Replace("#CAMPOCHAVEACESSOODPO", campoChaveAcessoOdpoSelect);
        sqlQuery = sqlQuery.Replace("#CAMPOCHAVEACESSOORPC", campoChaveAcessoOrpcSelect);

        // The returned text computes balances per journal line. SaldoParcela and TotalAPagar are
        // BalDueCred minus (BalDueDeb minus the TA commitment), so 1000 credit, 0 debit and -400
        // committed give 1000 - (0 - (-400)) = 600 still to pay. SaldoParcela alone returns 0 when
        // both balances are 0. TotalDoPagamento ignores commitments: ABS(BalDueCred - BalDueDeb)
        // gives 1000 in the same case. ValorParcela is ABS(Credit - Debit) of the original line.
        return sqlQuery;
    }

    /// <summary>
    /// Produces one "When U_TipoConta = id then 'description'" line per account type except
    /// NaoDefinido. The StringBuilder is turned into text when it is interpolated into the CASE.
    /// </summary>
    private static object ObterCondicaoTipoDeConta(ITodosOsEnumeradores todosOsEnumeradores)
    {
        // NaoDefinido is left out. An account with that type, or with any U_TipoConta value not
        // listed, falls to the CASE's else branch and gets ''.
        var tipos = todosOsEnumeradores.ObterTodos<TipoContaBancariaEnum>()
                .Where(tipo => tipo.ID != TipoContaBancariaEnum.NaoDefinido);

        var stringCondicao = new StringBuilder();
        // ToList is needed because ForEach is defined on List, not on IEnumerable. Each entry
        // appends one WHEN line to the shared builder.
        tipos
            .ToList()
            .ForEach(tipo => stringCondicao.AppendLine($"When \"U_TipoConta\" = {tipo.ID.To<int>()} then '{tipo.Description}'"));

        // The StringBuilder is returned as object. Interpolation calls its ToString, and each
        // AppendLine puts one WHEN on its own line. An entry whose ID converts to 2 gives When
        // "U_TipoConta" = 2 then '<its description>'.
        return stringCondicao;
    }

    /// <summary>
    /// Each lookup is grouped down to one row per key, so joining bank, bank name and tax id never
    /// multiplies installment rows. dicaDeBloqueio follows each table name: the NOLOCK hint on SQL
    /// Server, empty on HANA.
    /// </summary>
    private static string ObterJoinDosDadosBancariosDoFornecedor(ITodosOsEnumeradores todosOsEnumeradores, string dicaDeBloqueio)
    {
        // CB is joined on both the CardCode and the BankCode of the supplier, so only the account
        // of the supplier's default bank supplies TipoDeConta, DigitoAgenciaPadrao and ChavePix.
        // FI takes TaxId0 when it is not empty and TaxId4 otherwise. The HANA builder passes an
        // empty hint, so "OCRB" is followed directly by the line break.
        return @$"LEFT JOIN (SELECT ""CardCode"", ""BankCode"",
                                    MAX((Case {ObterCondicaoTipoDeConta(todosOsEnumeradores)}
                                            else
                                            ''
                                            end)) AS ""TipoDeConta"",
                                    MAX(""BranchChk"") AS ""DigitoAgenciaPadrao"",
                                    MAX(""U_ChavePix"") AS ""ChavePix""
                                FROM ""OCRB""{dicaDeBloqueio}
                                GROUP BY ""CardCode"", ""BankCode"") CB ON CB.""CardCode"" = T2.""CardCode"" AND CB.""BankCode"" = T2.""BankCode""
                        LEFT JOIN (SELECT ""BankCode"", MAX(""BankName"") AS ""NomeDoBancoPadrao""
                                FROM ""ODSC""{dicaDeBloqueio}
                                GROUP BY ""BankCode"") BC ON BC.""BankCode"" = T2.""BankCode""
                        LEFT JOIN (SELECT ""CardCode"", MAX(CASE WHEN ""TaxId0"" <> '' THEN ""TaxId0"" ELSE ""TaxId4"" END) AS ""CpfCnpj""
                                FROM ""CRD7""{dicaDeBloqueio}
                                GROUP BY ""CardCode"") FI ON FI.""CardCode"" = T2.""CardCode""";
    }

    /// <summary>
    /// SQL Server twin of ObterQueryParcelaParaHana. It uses ISNULL instead of IFNULL and NOLOCK
    /// hints on the main tables. Any column or placeholder changed in one must be changed in the
    /// other, or the two engines return different shapes.
    /// </summary>
    private static string ObterQueryParcelaParaSql(Parametro parametroPagamento, ITodosOsEnumeradores todosOsEnumeradores, DetalheDaEmpresa dadosDaEmpresa,
        bool existeCampoChaveDeAcessoOpch, bool existeCampoChaveDeAcessoOdpo, bool existeCampoChaveDeAcessoOrpc)
    {
        // Mirrors the HANA builder step by step and writes ISNULL where that one writes IFNULL.
        // Each fragment pair below must stay paired the same way, because the query text uses the
        // same placeholders.
        string beneficiarioPagamento = string.Empty;
        string beneficiarioPagamentoSelect = string.Empty;
        bool consideraMoeda = parametroPagamento != null && parametroPagamento.ConsiderarValorMoedaDocumento == 4;
        string debitoAlternativo =
            consideraMoeda ? "DebitBoletoAlternativoMoedaEstrangeira" : "DebitBoletoAlternativo";

        if (parametroPagamento != null && parametroPagamento.PermitirInformarPagamentoTerceiroDocumento)
        {
            beneficiarioPagamento = ", T0V.\"cntctCode\"";
            beneficiarioPagamentoSelect = "Max(ISNULL(T3.\"cntctCode\", '')) AS \"BeneficiarioDePagamento\",";
        }

        string contaBancariaPagamento = string.Empty;
        string agenciaContaBancariaPagamento = string.Empty;
        string digitoContaBancariaPagamento = string.Empty;
        string bancoDaContaPagamentoSelect = string.Empty;
        string agenciaDaContaPagamentoSelect = string.Empty;
        string numeroContaBancariaPagamentoSelect = string.Empty;
        if (parametroPagamento != null && parametroPagamento.PermitirInformarContaPagamentoDocumento)
        {
            contaBancariaPagamento = ", T0V.\"U_IB_Banco\"";
            agenciaContaBancariaPagamento = ", T0V.\"U_IB_Agencia\"";
            digitoContaBancariaPagamento = ", T0V.\"U_IB_Conta\"";
            bancoDaContaPagamentoSelect = "Max(ISNULL(T3.\"U_IB_Banco\", '')) AS \"BancoPagamento\",";
            agenciaDaContaPagamentoSelect = "Max(ISNULL(T3.\"U_IB_Agencia\", '')) AS \"AgenciaPagamento\",";
            numeroContaBancariaPagamentoSelect = "Max(ISNULL(T3.\"U_IB_Conta\", '')) AS \"ContaPagamento\",";
        }


        // SAP boleto commitments here carry NOLOCK on VPM2, OVPM and OBOE. For InvType '30' the
        // InstId column is DocLine, which matches the outer join comparing type 30 lines by
        // Line_ID. The boleto marker sits after the OBOE conditions, so a WHERE from
        // ObterFiltroDoBoletoAlternativoPorLancamento, with its NOLOCK LB scan, fits before GROUP
        // BY.
        string sqlTaReplace = $@"SELECT
                                            TA0.""InvType"",
                                            TA0.""DocEntry"", 
                                            CASE TA0.""InvType"" WHEN '30' THEN TA0.""DocLine"" ELSE TA0.""InstId"" END AS ""InstId"",
                                            TA0.""DocLine"",
                                            ((SUM(TA0.""SumApplied"") + SUM(TA0.""DcntSum"")) * -1) as ""DebitBoletoAlternativo""
                                            FROM VPM2 TA0 With(NOLOCK) INNER
                                                JOIN OVPM TA1 With(NOLOCK) ON TA1.""DocEntry"" = TA0.""DocNum""
                                            JOIN OBOE TA2 With(NOLOCK) ON TA2.""PmntNum"" = TA1.""DocEntry""
                                            AND TA2.""BoeStatus"" = 'G'
                                            AND TA2.""PostType""  = 'A'
                                            AND TA2.""BoeType""   = 'O'
                                            {MarcadorDoFiltroDoBoletoAlternativo}
                                            GROUP BY TA0.""InvType"",TA0.""DocEntry"", TA0.""InstId"",TA0.""DocLine""";
        if (parametroPagamento != null && parametroPagamento.NaoUtilizarFuncionalidadeBoletosSap)
        {
            // Grouping by DocumentoId and ParcelaId gives one commitment per installment. For
            // example, two payments with StatusId 1 of 300 and 200 on the same installment, with
            // no discount, sum to -500. That amount is then subtracted from BalDueDeb in the
            // balance columns, which leaves 500 less to pay.
            sqlTaReplace = consideraMoeda
                ? $@"SELECT
                                               PAGP.""TipoDocumento"" As ""InvType"",
                                               PAGP.""DocumentoId"" As ""DocEntry"", 
                                               PAGP.""ParcelaId"" as ""InstId"",
                                               PAGP.""ParcelaId"" as ""DocLine"",
                                              (((SUM(PAGP.""TotalAPagar"") + SUM(PAGP.""ValorDoDesconto"")) / (Case 0 when 0 then 1 else  PAGP.""TaxaMoedaCorrente"" end ) ) *-1) as ""DebitBoletoAlternativo"",
                                              ROUND(((SUM(PAGP.""TotalMoedaEstrangeira"") + SUM(PAGP.""ValorDescontoMoedaEstrangeira"")) *-1),2)  as ""DebitBoletoAlternativoMoedaEstrangeira""
                                            FROM 
                                              ""IV_IB_Pagamento"" PAG With(NOLOCK),
                                              ""IV_IB_PagamentoParcela"" PAGP With(NOLOCK) 
                                            WHERE PAGP.""PagamentoCodigo"" = PAG.""Codigo""
                                            AND   PAG.""StatusId"" = 1
                                            GROUP BY  
                                                PAGP.""TipoDocumento"",
                                                PAGP.""DocumentoId"", 
                                                PAGP.""ParcelaId"",
                                                PAGP.""TaxaMoedaCorrente"""
                : $@"SELECT
                                               PAGP.""TipoDocumento"" As ""InvType"",
                                               PAGP.""DocumentoId"" As ""DocEntry"", 
                                               PAGP.""ParcelaId"" as ""InstId"",
                                               PAGP.""ParcelaId"" as ""DocLine"",
                                               ((SUM(PAGP.""TotalAPagar"") + SUM(PAGP.""ValorDoDesconto"")) *-1) as ""DebitBoletoAlternativo""
                                            FROM 
                                              ""IV_IB_Pagamento"" PAG With(NOLOCK),
                                              ""IV_IB_PagamentoParcela"" PAGP With(NOLOCK) 
                                            WHERE PAGP.""PagamentoCodigo"" = PAG.""Codigo""
                                            AND   PAG.""StatusId"" = 1
                                            GROUP BY  
                                                PAGP.""TipoDocumento"",
                                                PAGP.""DocumentoId"", 
                                                PAGP.""ParcelaId""";
        }

        string itemDeFormulario = parametroPagamento != null && parametroPagamento.UsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao ? "Max(ISNULL(T3.\"U_IB_ItemFluxo\", 0)) AS \"ItemDeFormulario\"," : " ";
        string varItemDeFormulario = (itemDeFormulario == " " ? " " : ", T0V.\"U_IB_ItemFluxo\"");

        // When changing the CASE form, change the copy in the GROUP BY list near the end of the
        // query as well. SQL Server rejects a select expression that is neither aggregated nor
        // grouped.
        string payBlock = parametroPagamento != null && !parametroPagamento.NaoListaDocumentoComBloqueioPagmento
                ? "Max(ISNULL(T3.\"PayBlock\", 'N')) AS \"CodigoBloqueioPagamento\","
                : "(CASE WHEN T0.\"TransType\" IN ('18','204') THEN ISNUll(T3.\"PayBlock\",'N')  else  ISNUll(T0.\"PayBlock\",'N')   end)  AS \"CodigoBloqueioPagamento\",";

        
        var campoMulta = string.Empty;
        var campoJurosMora = string.Empty;
        var varCampoMulta = string.Empty;
        var varCampoJurosMora = string.Empty;
        // Both settings must hold. Manual interest alone, or the user-field setting alone, leaves
        // ValorMulta and ValorDoJurosMora out of the select.
        if (parametroPagamento != null && parametroPagamento.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto && parametroPagamento.TipoDeJurosPadrao == (int)ParcelaTipoDeJurosEnum.JurosManual)
        {
            varCampoMulta = ", T6V.\"U_IV_Multa\"";
            varCampoJurosMora = ", T6V.\"U_IV_Juros\"";
            campoMulta = "Max(ISNUll(T3.\"U_IV_Multa\", 0)) as \"ValorMulta\",";
            campoJurosMora = "Max(ISNUll(T3.\"U_IV_Juros\", 0)) as \"ValorDoJurosMora\",";
        }

        var camposGeraPagamentos = string.Empty;
        var perfilBoletos = string.Empty;
        // Mirrors the HANA block. DataPagamento uses NULL as its own default, so an unset date
        // stays NULL and maps to the property's default, while the other nine columns fall back to
        // '2', '0', '' or 0.
        if (parametroPagamento?.GerarPagamentoAutomatico ?? false)
        {
            camposGeraPagamentos = @"
                    , T6V.""U_IV_AutoPay""
                    , T6V.""U_IV_ContratoID""
                    , T6V.""U_IV_MeioPagto""
                    , T6V.""U_IV_DataPagamento""
                    , T6V.""U_IV_Banco""
                    , T6V.""U_IV_Conta""
                    , T6V.""U_IV_Agencia""
                    , T6V.""U_IV_StatusProcesso""
                    , T6V.""U_IV_NrTentaGerarPagamento""
                    , T6V.""U_IV_LogErro""";

            perfilBoletos = @"
                      MAX(ISNULL(T3.""U_IV_AutoPay"", '2'))                    AS ""PagamentoAutomatico""
                    , MAX(ISNULL(T3.""U_IV_ContratoID"", 0))                   AS ""ContratoId""
                    , MAX(ISNULL(T3.""U_IV_MeioPagto"", '0'))                  AS ""MeioDePagamento""
                    , MAX(ISNULL(T3.""U_IV_DataPagamento"", NULL))             AS ""DataPagamento""
                    , MAX(ISNULL(T3.""U_IV_Banco"", ''))                       AS ""BancoPagamento""
                    , MAX(ISNULL(T3.""U_IV_Agencia"", ''))                     AS ""AgenciaPagamento""
                    , MAX(ISNULL(T3.""U_IV_Conta"", ''))                       AS ""ContaPagamento""
                    , MAX(ISNULL(T3.""U_IV_StatusProcesso"", '0'))             AS ""StatusProcessamento""
                    , MAX(ISNULL(T3.""U_IV_NrTentaGerarPagamento"", 0))        AS ""NrTentativasGerarPagamento""
                    , MAX(ISNULL(T3.""U_IV_LogErro"", ''))                     AS ""LogErro"",";
        }

        // DateTime.Today comes from the application's clock, not the database server's. It is
        // written as a literal when the text is built, so a query built just before midnight
        // compares against the earlier day.
        string valorDoImposto = dadosDaEmpresa.Pais != "AR"
            ? "ISNULL(SUM(TX01.\"ValorRetido\"), 0) As \"ValorDoImpostoRetido\","
            : $@"(SELECT SUM(W.""Rate"")
                        FROM OWTD W
                        INNER JOIN WTD3 W3 ON W3.""WTCode"" = W.""WTCode"" AND W3.""KeyPart1"" = T2.""LicTradNum""
                        WHERE (W.""Inactive"" IS NULL OR W.""Inactive"" = 'N')
                          AND W3.""DateFrom"" <= '{DateTime.Today:yyyy-MM-dd}'
                          AND (W3.""DateTo"" IS NULL OR W3.""DateTo"" >= '{DateTime.Today.Date:yyyy-MM-dd}')) As ""ValorDoImpostoRetido"",";

        string campoChaveAcessoOpchSelect = existeCampoChaveDeAcessoOpch
            ? ", T0V.\"U_ChaveAcesso\" As \"ChaveDeAcesso\""
            : ", '' As \"ChaveDeAcesso\"";

        string campoChaveAcessoOdpoSelect = existeCampoChaveDeAcessoOdpo
            ? ", T0V.\"U_ChaveAcesso\" As \"ChaveDeAcesso\""
            : ", '' As \"ChaveDeAcesso\"";

        string campoChaveAcessoOrpcSelect = existeCampoChaveDeAcessoOrpc
            ? ", T0V.\"U_ChaveAcesso\" As \"ChaveDeAcesso\""
            : ", '' As \"ChaveDeAcesso\"";

        // The inner query forms one group per journal line (TransId, Line_ID) plus every
        // non-aggregated column. T3 is joined on ObjType = TransType, DocEntry = CreatedBy and
        // InstlmntID = SourceLine, so a line whose type matches no branch gets NULLs from T3, and
        // columns for types 30 and -2 read T0 or T1 through CASE. TA is joined on InstId against
        // Line_ID for types 30 and -2 and against SourceLine otherwise.
        var sqlQuery = $@"SELECT
                      *
                    FROM
                   (SELECT
                        T0.""CreatedBy"" As ""NumeroInterno"",
                        T3.DocNum  As ""NumeroManual"",
                        (CASE
                            WHEN T0.""TransType"" = -2 THEN -2
                            WHEN T0.""TransType"" != -2 THEN CAST(T0.""TransType"" AS INT)
                            ELSE 30
                                 END) AS ""CodigoDoTipoDeDocumento"",	  
                        MAX((Case When T0.""TransType"" = '18' then 'NE'

                                                          When T0.""TransType"" = '19' then 'DE'
                                                           When T0.""TransType"" = '30' then 'LC'
                                                           When T0.""TransType"" = '46' then 'CP'
                                                           When T0.""TransType"" = '201' then 'AT'
                                                           When T0.""TransType"" = '204' then 'AT'
                                                           When T0.""TransType"" = '-2' then 'SI'	
                                                                else
                                                            'LC'
                                                            end)) As ""DescricaoTipoDeDocumento"",
		  
                        MAX((Case    When T0.""TransType"" = '18' then T3.""Serial""

                                                When T0.""TransType"" = '19' then T3.""Serial""
                                                When T0.""TransType"" = '201' then T0.""BaseRef""
                                                When T0.""TransType"" = '204' then T0.""BaseRef""
                                                When T0.""TransType"" = '46' then T0.""BaseRef""
                                                else
                                                0
                                                end)) As ""NumeroNota"", 	
                        MAX(T0.""ShortName"") As ""CodigoFornecedor"",  
                        MAX(T2.""CardName"") As ""NomeFornecedor"",
                        T0.""RefDate"" As ""DataLancamento"", 
                        T0.""DueDate"" As ""DataVencimento"",     
                        MAX(ISNUll(T3.""PeyMethod"", ''))  As ""FormaDePagamento"",
                        T3.""GroupNum""   As ""CondicaoDePagamento"",
                        0.00 As ""TotalNota"",
                        MAX((Case When T0.""TransType"" IN('18', '19', '201', '204') then T0.""SourceLine"" else T0.""Line_ID"" end)) As ""NumeroDaParcela"",
                        0.00 As ""PercentualDaParcela"",
                        0 As ""DiasAtraso"",
                        ABS(MAX(T0.""Credit"") - MAX(T0.""Debit"")) As ""ValorParcela"",
                        ABS(MAX(T0.""FCCredit"") - MAX(T0.""FCDebit"")) As ""ValorParcelaMoedaEstrangeira"",
                        0.00 As ""ValorPago"",
                        (case when (MAX(T0.""BalDueCred"") + MAX(T0.""BalDueDeb"")) = 0 then 0
							else MAX(T0.""BalDueCred"") - (MAX(T0.""BalDueDeb"")-MAX(ISNULL(TA.""DebitBoletoAlternativo"",0))) end) As ""SaldoParcela"",
                        MAX(T0.""BalDueCred"") - (MAX(T0.""BalDueDeb"") - MAX(Isnull(TA.""DebitBoletoAlternativo"", 0))) As ""TotalAPagar"",
                        MAX(T0.""BalFcCred"") - (MAX(T0.""BalFcDeb"") - MAX(Isnull(TA.""{debitoAlternativo}"", 0))) As ""SaldoParcelaMoedaEstrangeira"",
                        MAX(T0.""BalFcCred"") - (MAX(T0.""BalFcDeb"") - MAX(Isnull(TA.""{debitoAlternativo}"", 0))) As ""TotalAPagarMoedaEstrangeira"",
                        0.00 As ""PorcentagemDesconto"",
                        0.00 As ""PorcentagemMulta"",
                        0.00 As ""PorcentagemJurosMora"",
						T0.""Project"" As ""Projeto"",
                        T1.""Ref1"" AS ""Ref1Lancamento"",    
                        {valorDoImposto}
                        ABS(MAX(T0.""BalDueCred"") - MAX(T0.""BalDueDeb"")) As ""TotalDoPagamento"",
                        ABS(MAX(T0.""BalFcCred"") - MAX(T0.""BalFcDeb"")) As ""TotalMoedaEstrangeira"",
                        T0.""BPLId"" As ""CodigoDaFilial"",
                        T3.""ChaveDeAcesso"",
                        MAX((Case When T0.""TransType"" = '46' then 'Fechado' else 'Aberto' end)) As ""CodigoDoStatusDaParcela"",
                        0  As ""CodigoDoPagamento"",
                        T0.""BPLName"",
						(CASE WHEN T0.""TransType"" IN('18', '204') THEN ISNUll(T3.""Comments"",'')  else  ISNUll(T0.""LineMemo"", '')  end) as ""Observacao"",
						Max((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN ISNUll(T1.""TransRate"", 0) else  ISNUll(T3.""DocRate"", 0) end)) as ""TaxaMoeda"",
						Max((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN ISNUll(T1.""TransCurr"", '') else  ISNUll(T3.""DocCur"", '') end)) as ""Moeda"",
						Max((CASE WHEN T0.""TransType"" IN ('18','204') THEN ISNUll(T3.""U_TX_DctfReceita"", '') else  ISNUll(T0.""U_CodigoDaReceita"", '') end)) as ""CodigoDaReceita"",
						Max((CASE WHEN T0.""TransType"" IN ('18','204') THEN ISNUll(T3.""U_CodigoDeBarras"", '') else  ISNUll(T0.""U_CodigoBarras"", '') end)) as ""CodigoDeBarras"",
                        MAX((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN ISNUll(T0.""U_IB_TipoImposto"", 0) else  ISNUll(T3.""U_IB_TipoImposto"", 0) end)) AS ""TipoImposto"",
						MAX(ISNUll(T3.""U_IdentificadorFgts"", '')) as ""IdentificadorFgts"",
                        Max(ISNULL(T3.""U_TipoTransfRealizar"", 0)) AS ""TipoTransfRealizar"",
                        Max(ISNUll(T3.""U_IV_Desconto"", 0)) as ""ValorDoDesconto"",
                        MAX((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN ISNUll(T0.""ProfitCode"", '') else  ISNUll(T3.""U_IV_IB_CentroDeCusto1"", '') end)) AS ""Dimensao1"",
                        MAX((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN ISNUll(T0.""OcrCode2"", '') else  ISNUll(T3.""U_IV_IB_CentroDeCusto2"", '') end)) AS ""Dimensao2"",
                        MAX((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN ISNUll(T0.""OcrCode3"", '') else  ISNUll(T3.""U_IV_IB_CentroDeCusto3"", '') end)) AS ""Dimensao3"",
                        MAX((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN ISNUll(T0.""OcrCode4"", '') else  ISNUll(T3.""U_IV_IB_CentroDeCusto4"", '') end)) AS ""Dimensao4"",
                        MAX((CASE WHEN T0.""TransType"" IN ('30', '-2') THEN ISNUll(T0.""OcrCode5"", '') else  ISNUll(T3.""U_IV_IB_CentroDeCusto5"", '') end)) AS ""Dimensao5"",
                        #VALORMULTA
                        #VALORJUROSMORA
                        #ITEMDEFLUXO
                        #BANCOPAGAMENTO
                        #AGENCIAPAGAMENTO
                        #CONTAPAGAMENTO
                        #BENEFICIARIOPAGAMENTO
                        #BLOQUEIOPAGAMENTO
                        #VALORESGERARPAGAMENTO
                        Max(ISNULL(T3.""VatSum"", 0)) AS ""ValorImpostoIcms"",
                        Max(ISNULL(T3.""OwnerCode"", 0)) AS ""DonoTitular"",
                        Max((CASE WHEN T0.""TransType"" IN ('18','204') THEN ISNUll(T3.""U_LinhaDigitavel"", '') else  ISNUll(T0.""U_LinhaDigitavel"", '') end)) as ""LinhaDigitavel"",
                        CAST((CASE WHEN T0.""TransType"" IN ('18','204') THEN ISNUll(T3.""U_QrCodePix"", '') else  ISNUll(T0.""U_QrCodePix"", '') end) AS VARCHAR(4000)) AS ""QrCodePix"",
                        MAX(ISNULL(T3.""NumAtCard"", '')) AS ""NumRefFornecedor"",
                        Max(CASE WHEN T0.""TransType"" IN ('18','204') THEN T3.""TaxDate""  else T1.""TaxDate""  end) as ""DataDocumento"",
                        Max(CASE WHEN T0.""TransType"" IN ('18','19') THEN T3.""SeriesStr""  else T1.""SeriesStr""  end) as ""SerieStr"",
                        MAX((Case    When T0.""TransType"" IN ('18', '19') then T3.""UserSign""
                                     When T0.""TransType"" IN ('201', '204', '46') then T0.""UserSign""
                                     else
                                         T1.""UserSign""
							 end )) AS ""IdUsuarioDeOrigem"",
                           T6.""TableDesc"" AS ""DescontoDescricao"",
						   MAX(ISNUll(T6.""Code"", '')) AS ""DescontoCodigo"",                        
                        MAX((CASE WHEN T0.""TransType"" IN ('30','-2') THEN 
                        ISNULL(T1.""U_IB_NumeroFaturaDDA"", '')
                        ELSE
                        ISNULL(T3.""U_IB_NumeroFaturaDDA"", '') END)) AS ""NumeroDaFatura"",
                        T2.""GroupCode"" as ""GrupoParceiro"",
                        1 AS""TipoDeJurosId"",
                        0.00 As ""ValorTotalJurosMora"",
                        T2.""BankCode"" As ""CodigoBancoPadrao"",
                        T2.""DflAccount"" As ""NumeroContaPadrao"",
                        T2.""DflBranch"" As ""AgenciaPadrao"",
                        T2.""BankCtlKey"" As ""DigitoContaPadrao"",
                        MAX(CB.""TipoDeConta"") AS ""TipoDeConta"",
                        MAX(CB.""DigitoAgenciaPadrao"") AS ""DigitoAgenciaPadrao"",
                        MAX(BC.""NomeDoBancoPadrao"") AS ""NomeDoBancoPadrao"",
                        MAX(FI.""CpfCnpj"") AS ""CpfCnpj"",
                        MAX(CB.""ChavePix"") AS ""ChavePix""
                        FROM JDT1 T0 With(NOLOCK)
                        INNER JOIN OJDT T1 With(NOLOCK) ON T1.""TransId"" = T0.""TransId""
                        INNER JOIN OCRD T2 With(NOLOCK) ON T2.""CardCode"" = T0.""ShortName""
                        LEFT OUTER  JOIN(SELECT  T0V.""DocNum"", T0V.""DocEntry"", T0V.""ObjType"", T0V.""Serial"", T0v.""DocRate"",T0v.""TaxDate"", T0v.""DocCur"", T0v.""Comments"", ""PeyMethod"", ""U_TX_DctfReceita"", T6V.""InstlmntID"", T6V.""InstPrcnt"", T0V.""VatSum"", T6V.""U_CodigoDeBarras"" , T6V.""U_IB_TipoImposto"", T6V.""U_LinhaDigitavel"", T0V.""NumAtCard"", T0V.""UserSign"",T6V.""U_QrCodePix"", T0V.""GroupNum"" ,  T0V.""PayBlock"", T0V.""U_IB_NumeroFaturaDDA"",T0V.""OwnerCode"",""U_IdentificadorFgts"", T6V.""U_TipoTransfRealizar"",T0v.""SeriesStr"", T6V.""U_IV_Desconto"", T0V.""U_IV_IB_CentroDeCusto1"", T0V.""U_IV_IB_CentroDeCusto2"", T0V.""U_IV_IB_CentroDeCusto3"", T0V.""U_IV_IB_CentroDeCusto4"", T0V.""U_IV_IB_CentroDeCusto5"" {campoChaveAcessoOpchSelect} #VARIAVELITEMDEFLUXO #CAMPOBANCOPAGAMENTO #CAMPOAGENCIAPAGAMENTO #CAMPOCONTAPAGAMENTO #CAMPOBENEFICIARIOPAGAMENTO #CAMPOMULTA #CAMPOJUROSMORA #CAMPOSGERARPAGAMENTO
                                           FROM  ""OPCH"" T0V  With(NOLOCK)
                                                 INNER JOIN PCH6 T6V With(NOLOCK) ON T0V.""DocEntry"" = T6V.""DocEntry""
                                            UNION ALL
                                           SELECT  T0V.""DocNum"", T0V.""DocEntry"", T0V.""ObjType"", T0V.""Serial"", T0v.""DocRate"",T0v.""TaxDate"", T0v.""DocCur"", T0v.""Comments"", ""PeyMethod"", ""U_TX_DctfReceita"", T6V.""InstlmntID"", T6V.""InstPrcnt"", T0V.""VatSum"", T6V.""U_CodigoDeBarras"" , T6V.""U_IB_TipoImposto"", T6V.""U_LinhaDigitavel"", T0V.""NumAtCard"", T0V.""UserSign"",T6V.""U_QrCodePix"", T0V.""GroupNum"", T0V.""PayBlock"" , T0V.""U_IB_NumeroFaturaDDA"",T0V.""OwnerCode"",""U_IdentificadorFgts"", T6V.""U_TipoTransfRealizar"",T0v.""SeriesStr"", T6V.""U_IV_Desconto"", T0V.""U_IV_IB_CentroDeCusto1"", T0V.""U_IV_IB_CentroDeCusto2"", T0V.""U_IV_IB_CentroDeCusto3"", T0V.""U_IV_IB_CentroDeCusto4"", T0V.""U_IV_IB_CentroDeCusto5"" {campoChaveAcessoOdpoSelect} #VARIAVELITEMDEFLUXO #CAMPOBANCOPAGAMENTO #CAMPOAGENCIAPAGAMENTO #CAMPOCONTAPAGAMENTO #CAMPOBENEFICIARIOPAGAMENTO #CAMPOMULTA #CAMPOJUROSMORA #CAMPOSGERARPAGAMENTO
                                           FROM  ""ODPO"" T0V  With(NOLOCK)
                                                  INNER JOIN ""DPO6"" T6V With(NOLOCK) ON T0V.""DocEntry"" = T6V.""DocEntry""
                                           UNION ALL
                                           SELECT  T0V.""DocNum"", T0V.""DocEntry"", T0V.""ObjType"", T0V.""Serial"", T0v.""DocRate"",T0v.""TaxDate"", T0v.""DocCur"", T0v.""Comments"", ""PeyMethod"", ""U_TX_DctfReceita"", T6V.""InstlmntID"", T6V.""InstPrcnt"", T0V.""VatSum"", T6V.""U_CodigoDeBarras"", T6V.""U_IB_TipoImposto"", T6V.""U_LinhaDigitavel"", T0V.""NumAtCard"", T0V.""UserSign"",T6V.""U_QrCodePix"", T0V.""GroupNum"" , T0V.""PayBlock"", T0V.""U_IB_NumeroFaturaDDA"",T0V.""OwnerCode"",""U_IdentificadorFgts"", T6V.""U_TipoTransfRealizar"",T0v.""SeriesStr"", T6V.""U_IV_Desconto"", T0V.""U_IV_IB_CentroDeCusto1"", T0V.""U_IV_IB_CentroDeCusto2"", T0V.""U_IV_IB_CentroDeCusto3"", T0V.""U_IV_IB_CentroDeCusto4"", T0V.""U_IV_IB_CentroDeCusto5"" {campoChaveAcessoOrpcSelect} #VARIAVELITEMDEFLUXO #CAMPOBANCOPAGAMENTO #CAMPOAGENCIAPAGAMENTO #CAMPOCONTAPAGAMENTO #CAMPOBENEFICIARIOPAGAMENTO #CAMPOMULTA #CAMPOJUROSMORA #CAMPOSGERARPAGAMENTO
                                           FROM  ""ORPC"" T0V  With(NOLOCK)
                                                  INNER JOIN ""RPC6"" T6V With(NOLOCK) ON T0V.""DocEntry"" = T6V.""DocEntry""
                                            ) T3 ON  T3.""ObjType"" = T0.""TransType""  AND T3.""DocEntry"" = T0.""CreatedBy"" AND T3.""InstlmntID"" = T0.""SourceLine""
                        LEFT JOIN ""OCTG"" T5 With(NOLOCK) ON T3.""GroupNum"" = T5.""GroupNum""
						LEFT JOIN ""OCDC"" T6 With(NOLOCK) ON T5.""DiscCode"" = T6.""Code""
                        LEFT OUTER JOIN ( 
                        Select 
                            TP5.""InstPrcnt"",
                            TP5.""InstlmntID"",
                            TP5.""DocEntry"",
                            TP5.""ObjType"",
                            ROUND((TP5.""TotalImpostosRetidos"" * TP5.""InstPrcnt""/100), 2) AS ""ValorRetido""
                        from ( 
                            Select
                                P6.""InstPrcnt"",
                                P6.""InstlmntID"",
                                P6.""DocEntry"",
                                P6.""ObjType"",
                                Sum(P5.""WTAmnt"") As ""TotalImpostosRetidos""								
                            From 
                                PCH6 P6  
                                INNER JOIN PCH5 P5 ON P6.""DocEntry""=P5.""AbsEntry""
                            Where P5.""Category""='P'
                            Group By 
                                P6.""InstPrcnt"",
                                P6.""InstlmntID"",
                                P6.""DocEntry"",
                                P6.""ObjType""

                            UNION ALL
        
                            Select
                                P6.""InstPrcnt"",
                                P6.""InstlmntID"",
                                P6.""DocEntry"",
                                P6.""ObjType"",
                                Sum(P5.""WTAmnt"") As ""TotalImpostosRetidos""								
                            From 
                                RPC6 P6  
                                INNER JOIN RPC5 P5 ON P6.""DocEntry""=P5.""AbsEntry""
                            Where P5.""Category""='P'
                            Group By 
                                P6.""InstPrcnt"",
                                P6.""InstlmntID"",
                                P6.""DocEntry"",
                                P6.""ObjType""
            
                            UNION ALL
        
                            Select
                                P6.""InstPrcnt"",
                                P6.""InstlmntID"",
                                P6.""DocEntry"",
                                P6.""ObjType"",
                                Sum(P5.""WTAmnt"") As ""TotalImpostosRetidos""								
                            From 
                                DPO6 P6  
                                INNER JOIN DPO5 P5 ON P6.""DocEntry""=P5.""AbsEntry""
                            Where P5.""Category""='P'
                            Group By 
                                P6.""InstPrcnt"",
                                P6.""InstlmntID"",
                                P6.""DocEntry"",
                                P6.""ObjType""
                            Having Sum(P5.""WTAmnt"") >= 0 
                        ) TP5
                        INNER JOIN (
                            SELECT DISTINCT 
                                P5.""AbsEntry"" as ""DocEntry"",
                                P6.""ObjType"",
                                MIN(W1.""WTThresh"") as ""MinThreshold""
                            FROM PCH6 P6  
                            INNER JOIN PCH5 P5 ON P6.""DocEntry""=P5.""AbsEntry""
                            INNER JOIN OWHT W0 ON W0.""WTCode"" = P5.""WTCode"" 
                            INNER JOIN OWTT W1 ON W1.""WTTypeId""=W0.""WTTypeId""
                            WHERE P5.""Category""='P'
                            GROUP BY P5.""AbsEntry"", P6.""ObjType""
        
                            UNION ALL
        
                            SELECT DISTINCT 
                                P5.""AbsEntry"" as ""DocEntry"",
                                P6.""ObjType"",
                                MIN(W1.""WTThresh"") as ""MinThreshold""
                            FROM RPC6 P6  
                            INNER JOIN RPC5 P5 ON P6.""DocEntry""=P5.""AbsEntry""
                            INNER JOIN OWHT W0 ON W0.""WTCode"" = P5.""WTCode"" 
                            INNER JOIN OWTT W1 ON W1.""WTTypeId""=W0.""WTTypeId""
                            WHERE P5.""Category""='P'
                            GROUP BY P5.""AbsEntry"", P6.""ObjType""
        
                            UNION ALL
        
                            SELECT DISTINCT 
                                P5.""AbsEntry"" as ""DocEntry"",
                                P6.""ObjType"",
                                MIN(W1.""WTThresh"") as ""MinThreshold""
                            FROM DPO6 P6  
                            INNER JOIN DPO5 P5 ON P6.""DocEntry""=P5.""AbsEntry""
                            INNER JOIN OWHT W0 ON W0.""WTCode"" = P5.""WTCode"" 
                            INNER JOIN OWTT W1 ON W1.""WTTypeId""=W0.""WTTypeId""
                            WHERE P5.""Category""='P'
                            GROUP BY P5.""AbsEntry"", P6.""ObjType""
                        ) W_THRESH ON W_THRESH.""DocEntry"" = TP5.""DocEntry"" AND W_THRESH.""ObjType"" = TP5.""ObjType""
                        WHERE (W_THRESH.""MinThreshold"" IS NULL OR 
                               ROUND((TP5.""TotalImpostosRetidos"" * TP5.""InstPrcnt""/100), 2) >= W_THRESH.""MinThreshold"")
                    ) TX01 ON (TX01.""DocEntry""=T0.""CreatedBy""  
                        and TX01.""InstlmntID""=T0.""SourceLine""
                        and TX01.""ObjType"" = T0.""TransType"")

                        LEFT JOIN({sqlTaReplace}
						) TA ON TA.""InvType"" = T0.""TransType""
                          AND TA.""DocEntry"" = T0.""CreatedBy""
                          AND (TA.""InstId"" =  CASE WHEN T0.""TransType"" IN ('30', '-2') THEN T0.""Line_ID"" ELSE T0.""SourceLine"" END)
                        {ObterJoinDosDadosBancariosDoFornecedor(todosOsEnumeradores, DicaSemBloqueioSql)}
				        WHERE(T0.""BalDueCred"" <> (T0.""BalDueDeb"" + Isnull(TA.""DebitBoletoAlternativo"", 0)))
                        AND T2.""CardType"" = 'S'
                        AND T0.""TransType"" IN ({TiposDeLancamentoDaParcela})

                        #PARAMS_DATA

                        GROUP BY
                        T0.""TransId"", 
                        T0.""Line_ID"", 
                        T0.""BPLId"",
                        T0.""BPLName"",
						T0.""CreatedBy"",
						T0.""SourceLine"",
						T0.""TransType"",
						T1.""VersionNum"",
						T0.""Project"",
                        T1.""Ref1"",
						T0.""CreatedBy"",
						T3.""DocNum"",
						T1.""Memo"",
						T3.""Comments"",
                        T3.""NumAtCard"",
                        (CASE WHEN T0.""TransType"" IN ('18','204') THEN ISNUll(T3.""U_LinhaDigitavel"", '') else  ISNUll(T0.""U_LinhaDigitavel"", '') end),
                        CAST((CASE WHEN T0.""TransType"" IN ('18','204') THEN ISNUll(T3.""U_QrCodePix"", '') else  ISNUll(T0.""U_QrCodePix"", '') end) AS VARCHAR(4000)),
                        T0.""UserSign"",
						T3.""UserSign"",
                        T3.""GroupNum"",
                        T3.""ChaveDeAcesso"",
                        T0.""RefDate"" ,
                        T0.""DueDate"" ,
                        T6.""TableDesc"",
						T6.""Code"",
                        T2.""GroupCode"",
                        (CASE WHEN T0.""TransType"" IN ('30', '-2') THEN ISNUll(T1.""U_IB_NumeroFaturaDDA"",'')  else  ISNUll(T3.""U_IB_NumeroFaturaDDA"",'')   end),
                        (CASE WHEN T0.""TransType"" IN ('30', '-2') THEN ISNUll(T0.""U_IB_TipoImposto"", 0) else  ISNUll(T3.""U_IB_TipoImposto"", 0) END),
                        (CASE WHEN T0.""TransType"" IN ('18','204') THEN ISNUll(T3.""PayBlock"",'N')  else  ISNUll(T0.""PayBlock"",'N')   end),
                        T2.""BankCode"",
                        T2.""DflAccount"",
                        T2.""DflBranch"",
                        T2.""BankCtlKey"",
                        T2.""CardCode"",
                        T0.""LineMemo""
						) ""Parcela""";

        // A setting that is off turns its placeholders into "" or " ". The select list stays valid
        // because each filled select fragment brings its own trailing comma and each T3 fragment
        // its own leading comma. Every union branch receives the same replacement, so their column
        // counts stay equal.
        sqlQuery = sqlQuery.Replace("#ITEMDEFLUXO", itemDeFormulario);
        sqlQuery = sqlQuery.Replace("#VARIAVELITEMDEFLUXO", varItemDeFormulario);
        sqlQuery = sqlQuery.Replace("#CAMPOBANCOPAGAMENTO", contaBancariaPagamento);
        sqlQuery = sqlQuery.Replace("#BANCOPAGAMENTO", bancoDaContaPagamentoSelect);
        sqlQuery = sqlQuery.Replace("#CAMPOAGENCIAPAGAMENTO", agenciaContaBancariaPagamento);
        sqlQuery = sqlQuery.Replace("#AGENCIAPAGAMENTO", agenciaDaContaPagamentoSelect);
        sqlQuery = sqlQuery.Replace("#CAMPOCONTAPAGAMENTO", digitoContaBancariaPagamento);
        sqlQuery = sqlQuery.Replace("#CONTAPAGAMENTO", numeroContaBancariaPagamentoSelect);
        sqlQuery = sqlQuery.Replace("#CAMPOBENEFICIARIOPAGAMENTO", beneficiarioPagamento);
        sqlQuery = sqlQuery.Replace("#BENEFICIARIOPAGAMENTO", beneficiarioPagamentoSelect);
        sqlQuery = sqlQuery.Replace("#BLOQUEIOPAGAMENTO", payBlock);
        sqlQuery = sqlQuery.Replace("#CAMPOMULTA", varCampoMulta);
        sqlQuery = sqlQuery.Replace("#VALORMULTA", campoMulta);
        sqlQuery = sqlQuery.Replace("#CAMPOJUROSMORA", varCampoJurosMora);
        sqlQuery = sqlQuery.Replace("#VALORJUROSMORA", campoJurosMora);
        sqlQuery = sqlQuery.Replace("#VALORDOIMPOSTORETIDO", valorDoImposto);
        sqlQuery = sqlQuery.Replace("#CAMPOSGERARPAGAMENTO", camposGeraPagamentos);
        sqlQuery = sqlQuery.Replace("#VALORESGERARPAGAMENTO", perfilBoletos);
        sqlQuery = sqlQuery.Replace("#CAMPOCHAVEACESSOOPCH", campoChaveAcessoOpchSelect);
        sqlQuery = sqlQuery.Replace("#CAMPOCHAVEACESSOODPO", campoChaveAcessoOdpoSelect);
        sqlQuery = sqlQuery.Replace("#CAMPOCHAVEACESSOORPC", campoChaveAcessoOrpcSelect);

        // TX01 gives the withheld tax per installment: the document's total WTAmnt of category
        // 'P', times InstPrcnt / 100, rounded to 2 places. For example, 150 withheld on a 40%
        // installment gives 60.00. A share below the smallest WTThresh of the document's
        // withholding types is left out, and a null threshold keeps it. The share is summed as
        // ValorDoImpostoRetido unless the company country is "AR".
        return sqlQuery;
    }

    /// <summary>
    /// Order matters. The balance filter runs first and always opens the WHERE, and every later
    /// filter appends with AND. Parameter names take parametros.Count as a suffix, e.g. projeto0
    /// then codigoFornecedor1, so repeated filters never clash.
    /// </summary>
    private List<DataParameter> MontaExpressaoDeFiltroParaParcelaDataParameter(IFiltroDaParcela[] filtros, ref string queryComplemento)
    {
        // This single list is returned to ObtemAbertaPor and later passed to Query as an array.
        // Only the outer filters add to it; the date fragments write literals instead.
        var parametros = new List<DataParameter>();

        AdicionaFiltroPorSaldoDaParcela(ref queryComplemento, parametros);
        // Runs after the balance filter, which never leaves the text blank, so the branch
        // condition always joins with AND here.
        AdicionaFiltroPorFilialAtiva(ref queryComplemento);

        // Every builder is tried on every filter, and each checks one exact runtime type, so a
        // filter object adds at most one condition. FiltroPorLancamento and FiltroPorVencimento
        // match none of these builders and are handled by the date builders instead.
        foreach (var filtro in filtros)
        {
            AdicionaFiltroPorChave(ref queryComplemento, filtro, parametros);
            AdicionaFiltroPorChaveNfe(ref queryComplemento, filtro, parametros);
            AdicionaFiltroPorFilial(ref queryComplemento, filtro);
            AdicionaFiltroPorFormaDePagamento(ref queryComplemento, filtro, parametros);
            AdicionaFiltroPorFornecedor(ref queryComplemento, filtro, parametros);
            AdicionaFiltroPorNumeroDaNota(ref queryComplemento, filtro);
            AdicionaFiltroPorNumeroDoDocumento(ref queryComplemento, filtro);
            AdicionaFiltroPorPagamento(ref queryComplemento, filtro, parametros);
            AdicionaFiltroPorPagamentoVinculado(ref queryComplemento, filtro, parametros);
            AdicionaFiltroPorProjeto(ref queryComplemento, filtro, parametros);
            AdicionaFiltroPorStatusDaParcela(ref queryComplemento, filtro, parametros);
            AdicionaFiltroPorNumRefFornecedor(ref queryComplemento, filtro, parametros);
            AdicionaFiltroPorBloqueioPagamento(ref queryComplemento, filtro);
            AdicionaFiltroPorGrupoParceiro(ref queryComplemento, filtro, parametros);
            AdicionaFiltroPorListaFornecedor(ref queryComplemento, filtro, parametros);
        }

        return parametros;
    }

    /// <summary>
    /// Called first by MontaExpressaoDeFiltroParaParcelaDataParameter while complementoQuery is
    /// still " ", so on that path it takes the WHERE branch. The value 0 comes from decimal.Zero,
    /// which formats as "0" in the text.
    /// </summary>
    private void AdicionaFiltroPorSaldoDaParcela(ref string complementoQuery, List<DataParameter> parametros)
    {
        // When document currency is considered, a type 30 entry with no currency is checked on its
        // local balance, and one with a currency on its foreign balance. For other types the
        // company currency also counts as local, so an installment in the company currency is
        // checked on SaldoParcela.
        if (_parametroPagamento != null && _parametroPagamento.ConsiderarValorMoedaDocumento != (int)ConsiderarValorMoedaDocumentoEnum.MoedaCorrente)
        {
            // In the non-30 case, an installment in the company currency with SaldoParcela 0 and
            // SaldoParcelaMoedaEstrangeira 50 is dropped, because only its local balance is
            // tested. An installment in another currency with a foreign balance of 50 is kept
            // whatever its SaldoParcela. MoedaCorrente is quoted into the text, so no parameter is
            // needed for it.
            complementoQuery +=
            string.IsNullOrEmpty(complementoQuery.Trim())
                ? $@"WHERE((""{nameof(Parcela.CodigoDoTipoDeDocumento)}"" = '30' AND (((""{nameof(Parcela.Moeda)}"" IS NULL OR ""{nameof(Parcela.Moeda)}"" = '') AND ""{nameof(Parcela.SaldoParcela)}"" <> {decimal.Zero}) OR (""{nameof(Parcela.Moeda)}"" IS NOT NULL AND ""{nameof(Parcela.Moeda)}"" <> '' AND ""{nameof(Parcela.SaldoParcelaMoedaEstrangeira)}"" <> {decimal.Zero}))) OR (""{nameof(Parcela.CodigoDoTipoDeDocumento)}"" <> '30' AND (((""{nameof(Parcela.Moeda)}"" IS NULL OR ""{nameof(Parcela.Moeda)}"" = '' OR ""{nameof(Parcela.Moeda)}"" = '{_dadosDaEmpresa.MoedaCorrente}') AND ""{nameof(Parcela.SaldoParcela)}"" <> {decimal.Zero}) OR (""{nameof(Parcela.Moeda)}"" <> '{_dadosDaEmpresa.MoedaCorrente}' AND ""{nameof(Parcela.Moeda)}"" IS NOT NULL AND ""{nameof(Parcela.Moeda)}"" <> '' AND ""{nameof(Parcela.SaldoParcelaMoedaEstrangeira)}"" <> {decimal.Zero}))))"
                : $@" AND ((""{nameof(Parcela.CodigoDoTipoDeDocumento)}"" = '30' AND (((""{nameof(Parcela.Moeda)}"" IS NULL OR ""{nameof(Parcela.Moeda)}"" = '') AND ""{nameof(Parcela.SaldoParcela)}"" <> {decimal.Zero}) OR (""{nameof(Parcela.Moeda)}"" IS NOT NULL AND ""{nameof(Parcela.Moeda)}"" <> '' AND ""{nameof(Parcela.SaldoParcelaMoedaEstrangeira)}"" <> {decimal.Zero}))) OR (""{nameof(Parcela.CodigoDoTipoDeDocumento)}"" <> '30' AND (((""{nameof(Parcela.Moeda)}"" IS NULL OR ""{nameof(Parcela.Moeda)}"" = '' OR ""{nameof(Parcela.Moeda)}"" = '{_dadosDaEmpresa.MoedaCorrente}') AND ""{nameof(Parcela.SaldoParcela)}"" <> {decimal.Zero}) OR (""{nameof(Parcela.Moeda)}"" <> '{_dadosDaEmpresa.MoedaCorrente}' AND ""{nameof(Parcela.Moeda)}"" IS NOT NULL AND ""{nameof(Parcela.Moeda)}"" <> '' AND ""{nameof(Parcela.SaldoParcelaMoedaEstrangeira)}"" <> {decimal.Zero}))))";
        }
        else
        {
            // Only installments with a nonzero local balance are kept. For example, 1000 credit
            // with -1000 committed gives 1000 - (0 - (-1000)) = 0, and the installment is dropped.
            complementoQuery +=
            string.IsNullOrEmpty(complementoQuery.Trim())
                ? $@" WHERE ""{nameof(Parcela.SaldoParcela)}"" <> {decimal.Zero}"
                : $@" AND ""{nameof(Parcela.SaldoParcela)}"" <> {decimal.Zero}";
        }
    }

    private static void AdicionaFiltroPorFilialAtiva(ref string queryComplemento)
    {
        // Excludes installments of disabled branches. Installments with no matching branch row are
        // kept, because this is NOT EXISTS rather than a join.
        var condicaoFilialAtiva = $@"NOT EXISTS (SELECT 1 FROM ""OBPL"" FIL WHERE FIL.""BPLId"" = ""{nameof(Parcela)}"".""{nameof(Parcela.CodigoDaFilial)}"" AND FIL.""Disabled"" = 'Y')";

        // The correlated NOT EXISTS uses the outer alias "Parcela". It resolves only because
        // complementoQuery is appended after the derived table's closing alias, so moving this
        // condition into the inner query would break it.
        queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
                ? " WHERE " + condicaoFilialAtiva
                : " AND " + condicaoFilialAtiva;
    }

    private void AdicionaFiltroPorGrupoParceiro(ref string queryComplemento, IFiltroDaParcela filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroPorGrupoParceiro))
            return;

        var filtroGrupoParceiro = (IFiltroPorGrupoParceiro)filtro;

        if (filtroGrupoParceiro == null)
            return;

        var grupoParceiro = filtroGrupoParceiro.CodigoGrupo;

        // CodigoGrupo goes into the text unquoted and without a DataParameter. It is compared as a
        // number with GrupoParceiro, which the query takes from T2.GroupCode, and it needs no '@'
        // to ':' change on HANA.
        queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
                ? $@" WHERE ""{nameof(Parcela.GrupoParceiro)}"" = {grupoParceiro}"
                : $@" AND   ""{nameof(Parcela.GrupoParceiro)}"" = {grupoParceiro}";
    }

    private void AdicionaFiltroPorBloqueioPagamento(ref string queryComplemento, IFiltroDaParcela filtro)
    {
        if (filtro.GetType() != typeof(FiltroPorBloqueioDePagamento))
            return;

        var filtroBloqueioDePagamento = (IFiltroPorBloqueioDePagamento)filtro;

        if (filtroBloqueioDePagamento == null)
            return;

        // The block filter applies only when blocked documents are listed separately. Otherwise it
        // adds nothing, even when the filter is given.
        if ((_parametroPagamento == null || !_parametroPagamento.NaoListaDocumentoComBloqueioPagmento))
            return;

        // True maps to 'Y' and false to 'N'. This matches the 'N' default the query gives a null
        // PayBlock, so an unset block counts as not blocked.
        var payBlock = filtroBloqueioDePagamento.BloqueioDePagamento ? "Y" : "N";

        queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
                ? $@" WHERE ""{nameof(Parcela.CodigoBloqueioPagamento)}"" = '{payBlock}' "
                : $@" AND   ""{nameof(Parcela.CodigoBloqueioPagamento)}"" = '{payBlock}' ";
    }

    private void AdicionaFiltroPorNumRefFornecedor(ref string queryComplemento, IFiltroDaParcela filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroPorNumRefFornecedor))
            return;

        var filtroPorNumRef = (IFiltroPorNumRefFornecedor)filtro;

        // A null, empty or whitespace reference adds neither a parameter nor a condition, so
        // parametros.Count and every later suffix stay as they were.
        if (string.IsNullOrEmpty(filtroPorNumRef.NumRefFornecedor?.Trim()))
            return;

        var nomeDoParametro = $"numRefFornecedor{parametros.Count}";
        // The leading % makes this an ends-with match, e.g. "123" matches "NF-123" but not
        // "123-A".
        parametros.Add(new DataParameter(nomeDoParametro, "%" + filtroPorNumRef.NumRefFornecedor));

        queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
            ? $@" WHERE ""{nameof(Parcela.NumRefFornecedor)}"" like @{nomeDoParametro}"
            : $@" AND   ""{nameof(Parcela.NumRefFornecedor)}"" like @{nomeDoParametro}";
    }

    private static void AdicionaFiltroPorStatusDaParcela(ref string queryComplemento, IFiltroDaParcela filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroPorStatusDaParcela))
            return;

        var filtroPorStatus = (IFiltroPorStatusDaParcela)filtro;

        // When ParcelasAbertas is false, the closed code is chosen instead, so a status filter
        // always narrows the rows to one of the two codes.
        if (filtroPorStatus.ParcelasAbertas)
        {
            // The code is taken from Parcela for the Open status, so it has to match the 'Aberto'
            // and 'Fechado' literals the query emits.
            var codigoDoSatus = new Parcela { Status = StatusDaParcela.Aberto }.CodigoDoStatusDaParcela;

            queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
                ? $@" WHERE ""{nameof(Parcela.CodigoDoStatusDaParcela)}"" = '{codigoDoSatus}'"
                : $@" AND   ""{nameof(Parcela.CodigoDoStatusDaParcela)}"" = '{codigoDoSatus}'";
        }
        else
        {
            var codigoDoSatus = new Parcela { Status = StatusDaParcela.Fechado }.CodigoDoStatusDaParcela;
            queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
                ? $@" WHERE ""{nameof(Parcela.CodigoDoStatusDaParcela)}"" = '{codigoDoSatus}'"
                : $@" AND   ""{nameof(Parcela.CodigoDoStatusDaParcela)}"" = '{codigoDoSatus}'";
        }
    }

    private static void AdicionaFiltroPorProjeto(ref string queryComplemento, IFiltroDaParcela filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroPorProjeto))
            return;

        var filtroPorProjeto = (IFiltroPorProjeto)filtro;

        // The suffix is the count before adding. With two parameters already in the list, the name
        // is projeto2, and the next parameter added gets suffix 3.
        var nomeDoParametro = $"projeto{parametros.Count}";
        // A null project is sent as '', so the parameter always carries a value and the condition
        // compares Projeto with an empty string.
        parametros.Add(new DataParameter(nomeDoParametro, filtroPorProjeto.Projeto ?? string.Empty));

        queryComplemento +=
                string.IsNullOrEmpty(queryComplemento.Trim())
                ? $@" WHERE ""{nameof(Parcela.Projeto)}"" = @{nomeDoParametro}"
                : $@" AND   ""{nameof(Parcela.Projeto)}"" = @{nomeDoParametro}";
    }

    private static void AdicionaFiltroPorPagamentoVinculado(ref string queryComplemento, IFiltroDaParcela filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroPorPagamentoVinculado))
            return;

        var filtroPorPagamento = (IFiltroPorPagamentoVinculado)filtro;

        if (filtroPorPagamento.ComPagamentoVinculado)
        {
            queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
                ? $@" WHERE ""{nameof(Parcela.CodigoDoPagamento)}"" > {0}"
                : $@" AND   ""{nameof(Parcela.CodigoDoPagamento)}"" > {0}";
        }
        else
        {
            queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
                ? $@" WHERE ""{nameof(Parcela.CodigoDoPagamento)}"" = {null}"
                : $@" AND   ""{nameof(Parcela.CodigoDoPagamento)}"" = {null}";
        }

    }

    private static void AdicionaFiltroPorPagamento(ref string queryComplemento, IFiltroDaParcela filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroPorPagamento))
            return;

        var filtroPorPagamento = (IFiltroPorPagamento)filtro;

        // The payment code is written as a literal integer rather than a parameter, so it needs no
        // prefix change on HANA.
        queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
            ? $@" WHERE ""{nameof(Parcela.CodigoDoPagamento)}"" = {filtroPorPagamento.CodigoDoPagamento}"
            : $@" AND   ""{nameof(Parcela.CodigoDoPagamento)}"" = {filtroPorPagamento.CodigoDoPagamento}";
    }

    private static void AdicionaFiltroPorNumeroDoDocumento(ref string queryComplemento, IFiltroDaParcela filtro)
    {
        if (filtro.GetType() != typeof(FiltroPorNumeroDoDocumento))
            return;

        var filtroPorNumeroDoDocumento = (IFiltroPorNumeroDoDocumento)filtro;

        // An empty list returns early because "IN()" is invalid SQL on both engines.
        if (!filtroPorNumeroDoDocumento.NumeroDoDocumento.Any())
            return;

        // string.Join writes each number with its ToString. Documents 10, 20 and 30 give
        // IN(10,20,30), compared with NumeroInterno, which is the CreatedBy of the journal line.
        var numerosDosDocumentos = string.Join(",", filtroPorNumeroDoDocumento.NumeroDoDocumento.Select(x => x));

        queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
                ? $@" WHERE ""{nameof(Parcela.NumeroInterno)}"" IN({numerosDosDocumentos})"
                : $@" AND   ""{nameof(Parcela.NumeroInterno)}"" IN({numerosDosDocumentos})";
    }

    private static void AdicionaFiltroPorNumeroDaNota(ref string queryComplemento, IFiltroDaParcela filtro)
    {
        if (filtro.GetType() != typeof(FiltroPorNumeroDaNota))
            return;

        var filtroPorNumeroNota = (IFiltroPorNumeroDaNota)filtro;

        // An empty list of invoice numbers adds nothing, so no empty IN() is written.
        if (!filtroPorNumeroNota.NumerosDaNotaFiscal.Any())
            return;

        // NumeroNota is filled by the query from Serial or BaseRef depending on the type, and is 0
        // otherwise. A list containing 0 therefore also matches lines of the other types.
        var numerosDasNotas = string.Join(",", filtroPorNumeroNota.NumerosDaNotaFiscal.Select(x => x));

        queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
                ? $@" WHERE ""{nameof(Parcela.NumeroNota)}"" IN({numerosDasNotas})"
                : $@" AND   ""{nameof(Parcela.NumeroNota)}"" IN({numerosDasNotas})";
    }

    private static void AdicionaFiltroPorFornecedor(ref string queryComplemento, IFiltroDaParcela filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroPorFornecedor))
            return;

        var filtroPorFornecedor = (IFiltroPorFornecedor)filtro;

        // This is the single-supplier form. The code travels as a parameter, and a null CardCode
        // is sent as ''.
        var nomeDoParametro = $"codigoFornecedor{parametros.Count}";
        parametros.Add(new DataParameter(nomeDoParametro, filtroPorFornecedor.CardCode ?? string.Empty));

        queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
            ? $@" WHERE ""{nameof(Parcela.CodigoFornecedor)}"" = @{nomeDoParametro}"
            : $@" AND   ""{nameof(Parcela.CodigoFornecedor)}"" = @{nomeDoParametro}";
    }

    private static void AdicionaFiltroPorListaFornecedor(ref string queryComplemento, IFiltroDaParcela filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroPorCodigosDoFornecedor))
            return;

        var filtroPorFornecedor = (FiltroPorCodigosDoFornecedor)filtro;

        // An empty code list returns before any parameter is added, so the names of later
        // parameters are unaffected.
        if (!filtroPorFornecedor.CodigosDoFornecedor.Any())
            return;

        // Select runs lazily inside string.Join, so parametros.Count grows per code and each gets
        // its own name, e.g. codigoFornecedor0, codigoFornecedor1.
        var codigosDosFornecedores = string.Join(",",
            filtroPorFornecedor.CodigosDoFornecedor.Select(codigoFornecedor =>
            {
                var nomeDoParametro = $"codigoFornecedor{parametros.Count}";
                parametros.Add(new DataParameter(nomeDoParametro, codigoFornecedor ?? string.Empty));
                // Each returned placeholder carries '@', so two codes give
                // IN(@codigoFornecedor0,@codigoFornecedor1) when the list started empty. On HANA,
                // ObtemAbertaPor turns both into ':' names, matching the DataParameter names.
                return "@" + nomeDoParametro;
            }));

        queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
            ? $@" WHERE ""{nameof(Parcela.CodigoFornecedor)}"" IN({codigosDosFornecedores})"
            : $@" AND   ""{nameof(Parcela.CodigoFornecedor)}"" IN({codigosDosFornecedores})";
    }

    private static void AdicionaFiltroPorFormaDePagamento(ref string queryComplemento, IFiltroDaParcela filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroPorFormaPagamento))
            return;

        var filtroPorFormaDePagamento = (IFiltroPorFormaPagamento)filtro;

        // The value is compared with FormaDePagamento, which the query takes from PeyMethod with
        // '' for null. A null filter value is sent as '' and so matches rows with no payment
        // method.
        var nomeDoParametro = $"formaDePagamento{parametros.Count}";
        parametros.Add(new DataParameter(nomeDoParametro, filtroPorFormaDePagamento.FormaDePagamento ?? string.Empty));

        queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
            ? $@" WHERE ""{nameof(Parcela.FormaDePagamento)}"" = @{nomeDoParametro}"
            : $@" AND   ""{nameof(Parcela.FormaDePagamento)}"" = @{nomeDoParametro}";
    }

    private static void AdicionaFiltroPorFilial(ref string queryComplemento, IFiltroDaParcela filtro)
    {
        if (filtro.GetType() != typeof(FiltroPorFilial))
            return;

        var filtroPorFilial = (IFiltroPorFilial)filtro;

        // An empty branch list adds nothing rather than emitting an empty IN.
        if (!filtroPorFilial.CodigoDaFilial.Any())
            return;

        // Branch codes go in as literal numbers. Branches 1 and 3 give IN(1,3) on CodigoDaFilial,
        // which the query takes from the BPLId of the journal line.
        var filiaisPesquisadas = string.Join(",", filtroPorFilial.CodigoDaFilial.Select(x => x));

        queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
                ? $@" WHERE ""{nameof(Parcela.CodigoDaFilial)}"" IN({filiaisPesquisadas})"
                : $@" AND   ""{nameof(Parcela.CodigoDaFilial)}"" IN({filiaisPesquisadas})";
    }

    private static void AdicionaFiltroPorChaveNfe(ref string queryComplemento, IFiltroDaParcela filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroPorChaveDeNfe))
            return;

        var filtroPorChaveDeNfe = (IFiltroPorChaveDeNfe)filtro;

        var nomeDoParametro = $"chaveDaNfe{parametros.Count}";
        // A null key is sent as ''. That value equals the '' placeholder selected by union
        // branches whose table lacks U_ChaveAcesso.
        parametros.Add(new DataParameter(nomeDoParametro, filtroPorChaveDeNfe.ChaveDaNfe ?? string.Empty));

        queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
                ? $@" WHERE ""{nameof(Parcela.ChaveDeAcesso)}"" = @{nomeDoParametro}"
                : $@" AND   ""{nameof(Parcela.ChaveDeAcesso)}"" = @{nomeDoParametro}";
    }

    private static void AdicionaFiltroPorChave(ref string queryComplemento, IFiltroDaParcela filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroPorChave))
            return;

        var filtroPorChave = (IFiltroPorChave)filtro;

        // NumeroInterno, NumeroDaParcela and TipoDeDocumento are written as literals, not
        // parameters. NumeroDaParcela is compared with the query's value, which is SourceLine for
        // types 18, 19, 201 and 204 and Line_ID otherwise.
        queryComplemento +=
            string.IsNullOrEmpty(queryComplemento.Trim())
                ? $@" WHERE ""{nameof(Parcela.NumeroInterno)}"" = {filtroPorChave.NumeroInterno}"
                : $@" AND   ""{nameof(Parcela.NumeroInterno)}"" = {filtroPorChave.NumeroInterno}";

        // These two conditions are appended with AND unconditionally. That is valid because the
        // line above has already added WHERE or AND.
        queryComplemento += $@" AND   ""{nameof(Parcela.NumeroDaParcela)}"" = {filtroPorChave.NumeroDaParcela}";
        // The type is compared with CodigoDoTipoDeDocumento, which the query builds as the integer
        // cast of TransType. The filter's value must therefore be written as that same integer.
        queryComplemento += $@" AND   ""{nameof(Parcela.CodigoDoTipoDeDocumento)}"" = {filtroPorChave.TipoDeDocumento}";
    }

    /// <summary>
    /// The key identifies one installment by document, installment number and type, so only the
    /// first row is returned, or null when none is open.
    /// </summary>
    public Parcela? ObtemParcelaAbertaPor(IFiltroPorChave chave)
    {
        // Runs the full open-installment query with the key filter plus the balance and
        // active-branch conditions that are always added. A key whose installment has no balance
        // left, or belongs to a disabled branch, gives null.
        var parcelas = ObtemAbertaPor(chave);
        return parcelas.FirstOrDefault();
    }

    public List<Parcela> ObtemParcelaVinculadaAoBoletoPor(int numeroBoleto)
    {
        // Kept as an Expression so that LINQ to DB translates the comparison into SQL, rather than
        // filtering rows in memory.
        Expression<Func<Parcela, bool>> expressoDeFiltro = s => s.CodigoDoPagamento == numeroBoleto;

        return Executar(_empresaLogada.CompanyDb, db =>
        {
            // The mapping is applied to this connection's schema on every call, before the view is
            // queried.
            var fluentMappingBuilder = new FluentMappingBuilder(db.MappingSchema);
            DefinirExtrutura(fluentMappingBuilder);
            // The source query is built before Where, so the boleto number is compared with the
            // projected CodigoDoPagamento of whichever source the settings chose.
            var query = ObterQueryParcelasDoPagamento(db);
            return query.Where(expressoDeFiltro).ToList();
        });
    }

    private IQueryable<Parcela> ObterQueryParcelasDoPagamento(DataConnection db)
    {
        IQueryable<Parcela> query;
        // The same setting that picks the commitment source in the raw queries decides here
        // whether installments come from the custom payment table or from the SAP view.
        if (_parametroPagamento != null && _parametroPagamento.NaoUtilizarFuncionalidadeBoletosSap)
        {
            // Convert calls on NumeroNota, CondicaoPagamento, ParcelaId and PagamentoCodigo sit
            // inside the projection, so they are part of the SQL that LINQ to DB generates.
            // NumeroManual is filled from DocumentoId as well. SaldoParcela,
            // CodigoDoStatusDaParcela and DescricaoTipoDeDocumento are not set in this branch and
            // keep their defaults.
            query = ObterTabela<PagamentoParcela>(db).Select(parc => new Parcela
            {
                NumeroInterno = parc.DocumentoId,
                NumeroManual = parc.DocumentoId,
                TipoDeDocumento = (TiposDeDocumentosDaParcelaEnum)parc.TipoDocumento,
                NumeroNota = Convert.ToInt32(parc.NumeroNota),
                CodigoFornecedor = parc.ParceiroCodigo,
                NomeFornecedor = parc.ParceiroNome,
                DataLancamento = parc.DataLancamento,
                DataVencimento = parc.DataVencimento,
                DataDocumento = parc.DataDocumento,
                FormaDePagamento = parc.FormaPagamento,
                CondicaoDePagamento = Convert.ToInt16(parc.CondicaoPagamento),
                TotalNota = parc.TotalAPagar,
                NumeroDaParcela = Convert.ToInt16(parc.ParcelaId),
                PercentualDaParcela = parc.PercentualParcela,
                ValorParcela = parc.ValorParcela,
                ValorPago = parc.ValorPago,
                TotalAPagar = parc.TotalAPagar,
                ValorDoDesconto = parc.ValorDoDesconto,
                PorcentagemDesconto = parc.PercentualDescontoMoedaEstrangeira,
                ValorMulta = parc.ValorMulta,
                PorcentagemMulta = parc.PorcentagemMulta,
                ValorDoJurosMora = parc.ValorTotalJurosMora,
                PorcentagemJurosMora = parc.PorcentagemJurosMora,
                ValorDoImpostoRetido = parc.ValorDoImpostoRetido,
                TotalDoPagamento = parc.TotalDoPagamento,
                TotalMoedaEstrangeira = parc.TotalMoedaEstrangeira,
                PercentualDescontoMoedaEstrangeira = parc.PercentualDescontoMoedaEstrangeira,
                ValorDescontoMoedaEstrangeira = parc.ValorDescontoMoedaEstrangeira,
                CodigoDaFilial = parc.FilialId,
                Dimensao1 = parc.Dimensao1,
                Dimensao2 = parc.Dimensao2,
                Dimensao3 = parc.Dimensao3,
                Dimensao4 = parc.Dimensao4,
                Dimensao5 = parc.Dimensao5,
                ChaveDeAcesso = parc.ChaveDeAcesso,
                CodigoDoPagamento = Convert.ToInt32(parc.PagamentoCodigo),
                Observacao = parc.ObervacoesDoDiario,
                Projeto = parc.Projeto,
                CodigoDeBarras = parc.CodigoDeBarras,
                TipoImposto = parc.TipoImposto,
                LinhaDigitavel = parc.LinhaDigitavel,
                TipoDeJurosId = parc.TipoJuros,
                ItemDeFormulario = parc.ItemDeFormulario,
                Moeda = parc.Moeda,
                TaxaMoedaCorrente = parc.TaxaMoedaCorrente,
                ContaPagarId = parc.ContaPagarId
            });
        }
        else
        {
            // TableName gives the same prefixed view name that the mapping already uses. The
            // projection copies only the listed members, so values such as Moeda or the
            // foreign-currency amounts keep their defaults in this branch.
            query = ObterTabela<Parcela>(db).TableName(_nomeDaViewDeParcelasBaixadaDoSap).Select(parc => new Parcela
            {
                NumeroInterno = parc.NumeroInterno,
                NumeroManual = parc.NumeroManual,
                TipoDeDocumento = parc.TipoDeDocumento,
                DescricaoTipoDeDocumento = parc.DescricaoTipoDeDocumento,
                NumeroNota = parc.NumeroNota,
                CodigoFornecedor = parc.CodigoFornecedor,
                NomeFornecedor = parc.NomeFornecedor,
                DataLancamento = parc.DataLancamento,
                DataVencimento = parc.DataVencimento,
                DataDocumento = parc.DataDocumento,
                FormaDePagamento = parc.FormaDePagamento,
                CondicaoDePagamento = parc.CondicaoDePagamento,
                TotalNota = parc.TotalNota,
                NumeroDaParcela = parc.NumeroDaParcela,
                PercentualDaParcela = parc.PercentualDaParcela,
                ValorParcela = parc.ValorParcela,
                ValorPago = parc.ValorPago,
                SaldoParcela = parc.SaldoParcela,
                TotalAPagar = parc.TotalAPagar,
                ValorDoDesconto = parc.ValorDoDesconto,
                PorcentagemDesconto = parc.PorcentagemDesconto,
                ValorMulta = parc.ValorMulta,
                PorcentagemMulta = parc.PorcentagemMulta,
                ValorDoJurosMora = parc.ValorDoJurosMora,
                PorcentagemJurosMora = parc.PorcentagemJurosMora,
                ValorDoImpostoRetido = parc.ValorDoImpostoRetido,
                TotalDoPagamento = parc.TotalDoPagamento,
                CodigoDaFilial = parc.CodigoDaFilial,
                ChaveDeAcesso = parc.ChaveDeAcesso,
                CodigoDoStatusDaParcela = parc.CodigoDoStatusDaParcela,
                CodigoDoPagamento = parc.CodigoDoPagamento,
                Observacao = parc.Observacao,
                Projeto = parc.Projeto,
                CodigoDeBarras = parc.CodigoDeBarras,
                TipoImposto = parc.TipoImposto,
                LinhaDigitavel = parc.LinhaDigitavel,
                TipoDeJurosId = parc.TipoDeJurosId,
                ItemDeFormulario = parc.ItemDeFormulario
            });
        }
        return query;
    }

    public List<Parcela> ObtemParcelaVinculadaAoBoletoPor(List<int> numerosBoleto)
    {
        // Contains on the captured list is translated to an IN over the list's values, evaluated
        // in the database.
        Expression<Func<Parcela, bool>> expressoDeFiltro = s => numerosBoleto.Contains(s.CodigoDoPagamento);

        return Executar(_empresaLogada.CompanyDb, db =>
        {
            // Same mapping-then-query sequence as the single-boleto overload. Only the predicate
            // differs.
            var fluentMappingBuilder = new FluentMappingBuilder(db.MappingSchema);
            DefinirExtrutura(fluentMappingBuilder);
            var query = ObterQueryParcelasDoPagamento(db);
            return query.Where(expressoDeFiltro).ToList();
        });
    }

    public List<Parcela> ObtemAbertaPorDocumentos(List<int> numerosDocumento)
    {
        // Returns early on null or empty input, which also keeps an empty IN() out of both filters
        // that the static overload builds.
        if (numerosDocumento == null || !numerosDocumento.Any())
            return new List<Parcela>();

        var ehHana = _tiposDeConexaoComBancoDeDados.IsHana();

        // The instance values, including the three access-key flags, are passed on, so the static
        // method builds the same query shape as ObtemAbertaPor on the same settings.
        return Executar(_empresaLogada.CompanyDb,
            db => ObtemAbertaPorDocumentos(numerosDocumento, db, ehHana, _parametroPagamento, _todosOsEnumeradores, _dadosDaEmpresa, _existeCampoChaveDeAcessoOpch,
                _existeCampoChaveDeAcessoOdpo, _existeCampoChaveDeAcessoOrpc));
    }

    /// <summary>
    /// Static so it can run on a connection the caller already holds. It adds no balance, branch or
    /// date filters: #PARAMS_DATA is blanked and only the document list filters both the outer rows
    /// and the boleto subquery.
    /// </summary>
    public static List<Parcela> ObtemAbertaPorDocumentos(List<int> numerosDocumento, DataConnection db, bool ehHana, Parametro parametro,
        ITodosOsEnumeradores todosOsEnumeradores, DetalheDaEmpresa dadosDaEmpresa, bool existeCampoChaveDeAcessoOpch =false,
        bool existeCampoChaveDeAcessoOdpo = false, bool existeCampoChaveDeAcessoOrpc = false)
    {
        // Documents 7 and 9 give "7,9". This string is used both in the outer NumeroInterno
        // IN(7,9) and in the boleto filter on TA0.DocEntry.
        var numeroDosDocumentos = string.Join(",", numerosDocumento.Select(x => x));
        // This string is the outer WHERE, passed to ObterDados as complementoQuery. It opens with
        // WHERE because no balance or branch condition comes before it.
        var parametrosDePeriodoDeLancamento = $@" WHERE ""{nameof(Parcela.NumeroInterno)}"" IN({numeroDosDocumentos})";

        var parametrosDePeriodoDeLancamentoBoletoAlternativo = ObterFiltroDoBoletoAlternativoPorDocumentos(numeroDosDocumentos);
        
        // #PARAMS_DATA becomes a single space, so the inner WHERE ends at the TransType list. No
        // parameter is used, so the HANA text needs no '@' to ':' change.
        var sqlQuery = ehHana
            ? ObterQueryParcelaParaHana(parametro, todosOsEnumeradores, dadosDaEmpresa, existeCampoChaveDeAcessoOpch,
                existeCampoChaveDeAcessoOdpo, existeCampoChaveDeAcessoOrpc).Replace("#PARAMS_DATA", " ")
            : ObterQueryParcelaParaSql(parametro, todosOsEnumeradores, dadosDaEmpresa, existeCampoChaveDeAcessoOpch,
                existeCampoChaveDeAcessoOdpo, existeCampoChaveDeAcessoOrpc).Replace("#PARAMS_DATA", " ");

        sqlQuery = sqlQuery.Replace(MarcadorDoFiltroDoBoletoAlternativo, parametrosDePeriodoDeLancamentoBoletoAlternativo);
        
        // The empty parameter array makes ObterDados take the Query overload without parameters.
        return ObterDados(db, parametrosDePeriodoDeLancamento, Array.Empty<DataParameter>(), sqlQuery, ehHana);
    }

    /// <summary>
    /// The context object holds the installment, and its method is passed to Executar as the
    /// callback that receives the connection. The boolean it returns is discarded here.
    /// </summary>
    public void AtualizarStatusProcessamento(Parcela parcela)
    {
        var contexto = new StatusUpdateContext { parcela = parcela };
        Executar<bool>(_empresaLogada.CompanyDb, contexto.AtualizarStatusProcessamento);
    }

    /// <summary>
    /// Maps reader columns to Parcela properties by exact column name, caching each ordinal's
    /// property after the first row. Missing properties are cached as null, so those columns are
    /// skipped on every later row.
    /// </summary>
    private sealed class ParcelaRowMapper
    {
        private readonly Dictionary<int, PropertyInfo> _ordinalByProperty;

        public ParcelaRowMapper(Dictionary<int, PropertyInfo> ordinalByProperty)
        {
            _ordinalByProperty = ordinalByProperty;
        }

        /// <summary>
        /// The cache assumes every reader given to this instance has the same column order.
        /// ObterDados creates one instance per query.
        /// </summary>
        internal PropertyInfo? GetPropertyForOrdinal(Parcela parcela, int ordinalId, IDataReader dataAdapter)
        {
            // TryGetValue also returns true for a cached null, so a column with no matching
            // property is looked up only on the first row.
            if (_ordinalByProperty.TryGetValue(ordinalId, out var propriedade))
                return propriedade;

            // GetProperty with only a name is case-sensitive and sees public members only. A
            // column alias must therefore match the property name exactly, e.g. "SaldoParcela".
            var nomeDaColuna = dataAdapter.GetName(ordinalId);
            var propriedadeDaColuna = parcela.GetType().GetProperty(nomeDaColuna);
            // Add throws on a duplicate key. That cannot happen here, because TryGetValue has just
            // missed for this ordinal.
            _ordinalByProperty.Add(ordinalId, propriedadeDaColuna!);
            return propriedadeDaColuna;
        }

        internal Parcela MapParcela(IDataReader leitor)
        {
            var parcela = new Parcela();
            // Each row walks all FieldCount columns. A selected alias such as BPLName or TaxaMoeda
            // is stored only if Parcela has a public property with that exact name.
            for (var ordinal = 0; ordinal < leitor.FieldCount; ordinal++)
            {
                var propriedade = GetPropertyForOrdinal(parcela, ordinal, leitor);
                if (propriedade is null)
                    continue;

                // Each value is converted to the property's type, so numeric and text columns that
                // differ between engines still fit the same property.
                propriedade.SetValue(parcela, ConvertExtentions.To(leitor.GetValue(ordinal), propriedade.PropertyType), null);
            }
            return parcela;
        }
    }

    private sealed partial class StatusUpdateContext
    {
        /// <summary>
        /// Set by the outer AtualizarStatusProcessamento before the callback runs. The update
        /// method dereferences it with '!'.
        /// </summary>
        public Parcela? parcela;

        /// <summary>
        /// Saves the automatic-payment status, error log and attempt count on the instalment's
        /// PCH6 row (the document is NumeroInterno, the instalment NumeroDaParcela).
        /// </summary>
        public bool AtualizarStatusProcessamento(DataConnection db)
        {
            // The prefix follows the provider name of this connection rather than
            // ITiposDeConexaoComBancoDeDados. A provider whose name contains "SapHana" gets
            // ":status", and any other provider gets "@status".
            var p = db.DataProvider.Name.Contains("SapHana") ? ":" : "@";
            // LogErro is cut to 100 characters by MaxLength, and a null log becomes ''.
            // StatusProcessamento is sent as its ToString text. The row is found by DocEntry and
            // InstlmntID, and the method returns true only when at least one PCH6 row was updated.
            return db.Execute(
                $@"UPDATE ""PCH6"" SET ""U_IV_StatusProcesso"" = {p}status, ""U_IV_LogErro"" = {p}logErro,
                    ""U_IV_NrTentaGerarPagamento"" = {p}tentativas WHERE ""DocEntry"" = {p}documento AND ""InstlmntID"" = {p}parcela",
                new DataParameter("status", parcela!.StatusProcessamento.ToString(), LinqToDB.DataType.NVarChar),
                new DataParameter("logErro", (parcela.LogErro ?? string.Empty).MaxLength(100), LinqToDB.DataType.NVarChar),
                new DataParameter("tentativas", parcela.NrTentativasGerarPagamento, LinqToDB.DataType.Int32),
                new DataParameter("documento", parcela.NumeroInterno, LinqToDB.DataType.Int32),
                new DataParameter("parcela", parcela.NumeroDaParcela, LinqToDB.DataType.Int32)) > 0;
        }
    }
}
