/*
 * Builds and runs the raw SQL behind the cash-flow analysis. It returns forecast rows first:
 * customer and supplier journal lines, payment boletos scheduled for payment and, optionally,
 * receipt card lines. Realized rows follow: lines posted to accounts flagged Finanse='Y'. ObterPor
 * turns the filters into one outer WHERE suffix and a DataParameter list. Each query builder fills
 * the #PARAMS_ markers in its template with date and document-type text, adapts the result for
 * Hana when needed, and appends the suffix after a SELECT * FROM (...) AS "Lancamento" wrapper.
 * ObterDados executes the text, and RowReader copies each column into the AnaliseVisaoFluxo
 * property of the same name.
 */
using LinqToDB;
using LinqToDB.Mapping;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo;
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Pagamentos.Parametros;
using LinqToDB.Data;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Tipos.Extensoes;
using DataConnection = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.DataConnection;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo;

/// <summary>
/// Every query this instance builds reuses the injected services and the payment parameter, which
/// is read once in the constructor.
/// </summary>
public class TodasAsAnaliseVisaoFluxo : Repositorio<AnaliseVisaoFluxo>, ITodasAsAnaliseVisaoFluxo
{
    /// <summary>
    /// Supplies CompanyDb, the database name handed to Executar for both queries.
    /// </summary>
    private readonly IEmpresaLogada _empresaLogada;
    /// <summary>
    /// Its BancoDeDados value prefixes the add-on boleto tables in the forecast templates as
    /// "name".."table", so those joins reach across databases.
    /// </summary>
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
    /// <summary>
    /// Chooses, in ObterQueryBoletoPagamento, which source of payment boletos feeds the forecast.
    /// </summary>
    private readonly Parametro _parametroPagamento;
    /// <summary>
    /// IsHana() decides the parameter marker, the "@" to ":" rewrite of fragments, the SqlToHana
    /// conversion and whether SET DATEFORMAT runs.
    /// </summary>
    private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
    /// <summary>
    /// These defaults equal the fallbacks the SQL writes for missing values: ISNULL(...,'#') for
    /// category and project, ISNULL(...,0) for cash-flow item and branch. The list filters add them
    /// to their IN lists so rows lacking that attribute still pass.
    /// </summary>
    private const string CategoriaFinanceiraPadrao = "#";
    private const string ProjetoPadrao = "#";
    private const int ItemDeFluxoPadrao = 0;
    private const int FilialPadrao = 0;
    /// <summary>
    /// -1 is the BoletoSituacao literal carried by every realized row, so a situation filter that
    /// includes it keeps the realized rows.
    /// </summary>
    private const int SituacaoBoletoPadrao = -1;

    /// <summary>
    /// controleDeTransacao and mapeamentoCache go only to the base repository; the rest are kept
    /// for building and running the queries.
    /// </summary>
    public TodasAsAnaliseVisaoFluxo(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, IBancoDeDadosAddon bancoDeDadosAddon, ITodosOsParametros todosOsParametros, ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
        _bancoDeDadosAddon = bancoDeDadosAddon;
        _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
        // A null result from Obter is replaced by a default Parametro, so _parametroPagamento is
        // never null once construction ends.
        _parametroPagamento = todosOsParametros.Obter() ?? new Parametro();
    }
        
    /// <summary>
    /// Adds no fluent mapping; rows from this repository are filled by RowReader, which matches
    /// result columns to AnaliseVisaoFluxo properties by name.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Filters are recognised by exact runtime type, so a filter of a type no builder checks has no
    /// effect. An empty array gives both full result sets with no outer WHERE and blank date
    /// markers.
    /// </summary>
    public List<AnaliseVisaoFluxo> ObterPor(params IFiltroAnaliseVisaoFluxo[] filtros)
    {
        // A single space trims to empty, so the first appended condition opens with WHERE. It also
        // separates the closing "Lancamento" alias from that condition.
        var queryComplemento = " ";
        // Fills queryComplemento with the shared conditions and returns the bound values; both are
        // then handed to the two query builders below.
        var todosOsFiltros = MontaExpressaoDeFiltroParaLancamentoDataParameter(filtros, ref queryComplemento);
        var lista = new List<AnaliseVisaoFluxo>();
        // Runs first and writes back the suffix it executed, already adapted for Hana, which is
        // the suffix the realized query then starts from.
        var listaAnaliseFluxoPrevisto = ObterAnaliseFluxoPrevisto(filtros, todosOsFiltros, ref queryComplemento);
        lista.AddRange(listaAnaliseFluxoPrevisto);
        // Takes its arguments in a different order from the forecast call; its rows are appended
        // after all forecast rows.
        var listaAnaliseFluxoRealizado = ObterAnaliseFluxoRealizado(filtros, ref queryComplemento, todosOsFiltros);
        lista.AddRange(listaAnaliseFluxoRealizado);
        return lista;
    }

    /// <summary>
    /// Copies the shared suffix and adds the cash-account condition that only this query uses. It
    /// then fills the RefDate and document-type markers, drops the due-date parameters and runs the
    /// query against the company database. The suffix it used is written back through the ref
    /// parameter.
    /// </summary>
    private List<AnaliseVisaoFluxo> ObterAnaliseFluxoRealizado(IFiltroAnaliseVisaoFluxo[] filtros, ref string queryComplemento, List<DataParameter> todosOsFiltros)
    {
        // A local copy keeps the cash-account condition out of the caller's string until the
        // write-back at the end.
        var complementoQuery = queryComplemento;
        var ehHana = _tiposDeConexaoComBancoDeDados.IsHana();
        // Only the first filter whose type is exactly FiltroAnaliseVisaoFluxoPorContaCaixa is
        // used; any later one is ignored.
        var filtroPorContaCaixa = filtros.FirstOrDefault(filtro => filtro.GetType() == typeof(FiltroAnaliseVisaoFluxoPorContaCaixa));
        if (filtroPorContaCaixa is not null)
        {
            // Restricts ContaTransacao, which in the first realized branch is the cash line found
            // through JCsh, not the entry's own account.
            AdicionaFiltroPorContasCaixas(ref complementoQuery, filtroPorContaCaixa);
        }
        // Both #PARAMS_DATA_LANCTO markers receive this one RefDate fragment: the one inside the
        // JCsh subquery and the one in the second branch. In both places T1 is the JDT1 line.
        var filtroPorLancamento = ObterFiltroPorLancamento(filtros);
        var filtroTipoDocumento = ObterFiltroPorTipoDocumento(filtros);            
        
        var strQueryRealizado = ObterQueryRealizadoSql().SqlToHana(ehHana);
        // On Hana only the fragment has "@" turned into ":". The whole query is not rewritten,
        // because its text contains the table name "@IB_CATEG_FIN", which must stay unchanged.
        strQueryRealizado = ehHana ? strQueryRealizado.Replace("#PARAMS_DATA_LANCTO", filtroPorLancamento.Replace("@",":")) : strQueryRealizado.Replace("#PARAMS_DATA_LANCTO", filtroPorLancamento);
        // With no document-type filter this becomes NOT IN (24,46). The second branch then keeps
        // only types other than those handled by the first branch, which its own NOT IN check also
        // requires.
        strQueryRealizado = strQueryRealizado.Replace("#PARAMS_TIPO_DOCUMENTO", filtroTipoDocumento);

        // Only the suffix gets the "@" to ":" change on Hana, for the same reason as the date
        // fragment: the query body has to keep "@IB_CATEG_FIN" intact.
        complementoQuery = ehHana ? complementoQuery.Replace("@", ":") : complementoQuery;
        
        // Parameters named VencimentoInicio or VencimentoTermino are left out for this query;
        // single-value filter parameters such as ParceiroCodigo stay.
        todosOsFiltros = RemoverParametrosDesnecessarioParaRealizado(todosOsFiltros);

        // Both texts go through SqlToHana once more before ObterDados joins them as query plus
        // suffix; the callback receives the connection opened for CompanyDb.
        var response = Executar(_empresaLogada.CompanyDb, db => ObterDados(db, complementoQuery.SqlToHana(ehHana), todosOsFiltros.ToArray(), strQueryRealizado.SqlToHana(ehHana)));
        // Hands back the suffix exactly as executed, including any cash-account condition added
        // above.
        queryComplemento = complementoQuery.SqlToHana(ehHana);
        return response;
    }

    /// <summary>
    /// Where plus ToList returns a new list, so the list the forecast query already used is
    /// untouched. Example: parameters CategoriaFinanceira and VencimentoInicio give a list holding
    /// only CategoriaFinanceira.
    /// </summary>
    private static List<DataParameter> RemoverParametrosDesnecessarioParaRealizado(List<DataParameter> todosOsFiltros)
    {
        var parametrosDesnecessarios = new List<string>() { "VencimentoInicio", "VencimentoTermino" };
        todosOsFiltros = todosOsFiltros.Where(x => !parametrosDesnecessarios.Contains(x.Name)).ToList();
        return todosOsFiltros;
    }

    /// <summary>
    /// Fills three due-date fragments and the document-type list. When a document-type filter is
    /// present it also splices in the card-receipt query. It then runs the result with every
    /// collected parameter. The suffix is used as received and written back after the Hana
    /// adjustment.
    /// </summary>
    private List<AnaliseVisaoFluxo> ObterAnaliseFluxoPrevisto(IFiltroAnaliseVisaoFluxo[] filtros, List<DataParameter> todosOsFiltros, ref string queryComplemento)
    {
        var complementoQuery = queryComplemento;
        var ehHana = _tiposDeConexaoComBancoDeDados.IsHana();
        var strQueryPrevisto = ObterQueryPrevistoSql().SqlToHana(ehHana);
        // The card query is converted on its own because it is later inserted into the forecast
        // text as a plain string.
        var strQueryPrevistoCartao = ObterQueryPrevistoCartao().SqlToHana(ehHana);
        // Compares ISNULL(T5.DueDate, T0.DueDate), so in the first branch the add-on boleto due
        // date takes precedence over the journal line's due date.
        var filtroData = ObterFiltroPorVencimento(filtros, todosOsFiltros);
        // Targets the second branch, where T0 is the payment-boleto subquery and DueDate is the
        // boleto's own due date.
        var filtroData2 = ObterFiltroPorVencimento2(filtros, todosOsFiltros);
        var filtroTipoDocumento = ObterFiltroPorTipoDocumento(filtros);
        // Replace swaps every occurrence of the marker. On Hana only the fragment is rewritten,
        // leaving "@IB_CATEG_FIN" in the template as it is.
        strQueryPrevisto = ehHana ? strQueryPrevisto.Replace("#PARAMS_DATA_VENCTO", filtroData.Replace("@", ":")) : strQueryPrevisto.Replace("#PARAMS_DATA_VENCTO", filtroData);
        strQueryPrevisto = ehHana ? strQueryPrevisto.Replace("#PARAMS_DATA_VENCIMENTOTO2", filtroData2.Replace("@", ":")) : strQueryPrevisto.Replace("#PARAMS_DATA_VENCIMENTOTO2", filtroData2);
        var filtroDataPrevistoCartao = ObterFiltroPorVencimentoPrevistoCartao(filtros, todosOsFiltros);
        // The card text carries its own #PARAMS_DATA_VENCTO. The forecast template's marker was
        // replaced before the card text is spliced in, so without this step the raw marker would
        // reach the database.
        strQueryPrevistoCartao = ehHana ? strQueryPrevistoCartao.Replace("#PARAMS_DATA_VENCTO", filtroDataPrevistoCartao.Replace("@", ":")) : strQueryPrevistoCartao.Replace("#PARAMS_DATA_VENCTO", filtroDataPrevistoCartao);
        // Only the first forecast branch uses this list; the card branch fixes TransType IN (24)
        // and the boleto branch has no type condition.
        strQueryPrevisto = strQueryPrevisto.Replace("#PARAMS_TIPO_DOCUMENTO", filtroTipoDocumento);
        // Empty unless a FiltroAnaliseVisaoFluxoTiposDocumento is present, even one with no types.
        // Example: TiposDocumento {13} gives IN (13) in the first branch plus the card lines.
        var filtroQueryPrevistoCartaoSeNecessario = ObterQueryPrevistoCartaoSeNecessario(strQueryPrevistoCartao, filtros);
        // The marker sits after the boleto branch's conditions and the card text begins with UNION
        // ALL, so it becomes a third branch inside the "Lancamento" wrapper.
        strQueryPrevisto = strQueryPrevisto.Replace("#PARAMS_QUERY_PREVISTO_CARTAO", filtroQueryPrevistoCartaoSeNecessario);

        complementoQuery = ehHana ? complementoQuery.Replace("@", ":") : complementoQuery;
        
        // Every parameter from the filter loop is passed. SQL Server binds them by @name; on Hana
        // the single-value filters use "?", which binds by position in list order.
        var response = Executar(_empresaLogada.CompanyDb, db => ObterDados(db, complementoQuery.SqlToHana(ehHana), todosOsFiltros.ToArray(), strQueryPrevisto.SqlToHana(ehHana)));
        queryComplemento = complementoQuery.SqlToHana(ehHana);
        return response;
    }

    /// <summary>
    /// Builds the card branch's due-date condition on T0.DueDate, where T0 is the JDT1 line. Dates
    /// are inlined as 'yyyy-MM-dd' literals, which ObterDados makes SQL Server read year-month-day.
    /// A missing filter, or one with both dates null, yields an empty string.
    /// </summary>
    private string ObterFiltroPorVencimentoPrevistoCartao(IFiltroAnaliseVisaoFluxo[] filtros, List<DataParameter> parametros)
    {
        // The first filter whose type is exactly FiltroAnaliseVisaoFluxoPorPeriodo is used; any
        // later ones are ignored.
        var filtro = (FiltroAnaliseVisaoFluxoPorPeriodo?)filtros.FirstOrDefault(x => x.GetType() == typeof(FiltroAnaliseVisaoFluxoPorPeriodo));
       
        if (filtro is null)
            return string.Empty;
        
        if (!filtro.DataDeInicio.HasValue && !filtro.DataDeTermino.HasValue)
            return string.Empty;
        
        // Both bounds are inclusive: start and end give >= start AND <= end.
        if (filtro.DataDeInicio.HasValue && filtro.DataDeTermino.HasValue)
            return $" AND  T0.\"DueDate\" >= '{filtro.DataDeInicio?.ToString("yyyy-MM-dd")}'  AND  T0.\"DueDate\" <= '{filtro.DataDeTermino?.ToString("yyyy-MM-dd")}'";
        
        if (filtro.DataDeInicio.HasValue && !filtro.DataDeTermino.HasValue)
            return $" AND  T0.\"DueDate\" >= '{filtro.DataDeInicio?.ToString("yyyy-MM-dd")}'";
        
        // Reached only when DataDeTermino alone has a value.
        return $" AND  T0.\"DueDate\" <= '{filtro.DataDeTermino?.ToString("yyyy-MM-dd")}'";
    }
        
    /// <summary>
    /// Returns the card text whenever a document-type filter is present, otherwise an empty string
    /// that erases the marker. The filter's type list is not inspected here, so an empty list still
    /// adds the card branch.
    /// </summary>
    private string ObterQueryPrevistoCartaoSeNecessario(string strQueryPrevistoCartao, IFiltroAnaliseVisaoFluxo[] filtros)
    {
        var filtro = (FiltroAnaliseVisaoFluxoTiposDocumento?)filtros.FirstOrDefault(x => x.GetType() == typeof(FiltroAnaliseVisaoFluxoTiposDocumento));

        if (filtro is null)
            return string.Empty;

        return strQueryPrevistoCartao;
    }

    /// <summary>
    /// Builds the card-receipt branch. It selects journal lines of receipts (TransType 24) with a
    /// debit, tied to their ORCT receipt and to RCT3 rows through that receipt's DocNum. These
    /// lines are enriched with the same boleto, category, project and cash-flow item columns as the
    /// forecast branches.
    /// </summary>
    private string ObterQueryPrevistoCartao()
    {
        // The same text ObterQueryBoletoPagamento gives the other branches, so the card branch
        // follows the payment parameter choice as well.
        var strQueryBoletoPagamento = ObterQueryBoletoPagamento();
        // A UNION takes its column names from the first SELECT, so these columns must line up by
        // position with the first forecast branch. T0.Credit lands in Debito and T0.Debit in
        // Credito. Partner columns repeat the account code and name, and OCRD is a left join, so
        // lines without a partner are kept. Category falls back from the partner to the account
        // itself.
        var strSql = @$"
							     UNION ALL  
									 --- Previsto Cartao
								SELECT
								   0  AS ""TipoFluxo"",
								   T0.""TransType"" AS ""TipoDocumento"",
								   T0.""CreatedBy"" AS ""DocumentoId"",
								   T0.""BaseRef"" AS ""NumeroDocumento"",
								   ISNULL(T5.""DueDate"",T0.""DueDate"") AS ""Data"",
								   T0.""TransId"" AS ""TransacaoId"",
								   T0.""Line_ID"" AS ""TransacaoLinha"",
								   T0.""Account"" AS ""ContaTransacao"",
								   T1.""ActId"" AS ""IdContaTransacaoNoSap"",
								   T1.""AcctName"" AS ""ContaTransacaoNome"",
								   (CASE WHEN T0.""Credit"">0 THEN CASE T2.""CardType"" WHEN 'C' THEN 1 ELSE 2 END ELSE CASE T2.""CardType"" WHEN 'S' THEN 2 ELSE 1 END END)  AS ""TipoMovimento"",
								    T0.""Credit"",
									T0.""Debit"",
								   T0.""Account"" AS ""Conta"",
								   T1.""ActId"" AS ""IdContaNoSap"",
								   T1.""AcctName"" AS ""ContaNome"",
								   T0.""ContraAct"" AS ""ContaContraPartida"",
								  (SELECT MAX(""AcctName"") FROM
									( 
										SELECT
										""AcctCode"",
										""AcctName""
									    FROM OACT 
										UNION ALL
										SELECT 
										 ""CardCode"" AS ""AcctCode"",
										 ""CardName"" AS ""AcctName"" 
										FROM OCRD
									 ) PNC
										WHERE PNC.""AcctCode"" = T0.""ContraAct""
								   ) AS ""ContaContraPartidaNome"",
								   T0.""Account"" AS ""ParceiroCodigo"",
								   T1.""AcctName"" AS ""ParceiroNome"",
								   T1.""AcctName"" AS ""ParceiroFantasia"",
								   '' AS ""ParceiroCnpjCpf"",
								   T0.""LineMemo"" AS ""ObservacaoDiario"",
								   T0.""TransType"" AS ""TipoDocOrigem"",
								   T0.""CreatedBy"" AS ""DocOrigemId"",
								   T3.""Serial"" AS ""DocOrigemSerial"",
								   T0.""SourceLine"" AS ""DocOrigemParcela"",
								   T0.""TransId"" AS ""TransacaoIdOrigem"",
								   T0.""Line_ID"" AS ""TransacaoOrigemLinha"",
								   T3.""Comments"" AS ""ObservacaoOrigem"",
								   ISNULL(ISNULL(T5.""BoeStatusId"",T4.""BoeStatusId""), 0) AS ""BoletoStatus"",
								   ISNULL(T5.""BoeStatusName"",T4.""BoeStatusName"") AS ""BoletoStatusNome"",
								   ISNULL(T5.""SituationId"", T4.""SituationId"") AS ""BoletoSituacao"",
								   ISNULL(T5.""SituationName"",T4.""SituationName"") AS ""BoletoSituacaoNome"",
								   T5.""PayMethodCode"" AS ""FormaDePagamento"",
                                   ISNULL(T5.""ContratoId"", T4.""ContratoId"") AS ""ContratoId"" ,
								   ISNULL(T5.""ContratoNome"",T4.""ContratoNome"") AS ""ContratoNome"" ,
                                   ISNULL(T0.""BPLId"",0) AS ""FilialId"",
                                   ISNULL(T0.""BPLName"",'Sem Filial') AS ""FilialNome"",	

                                   ISNULL(ISNULL(TC.""Code"",TCP.""Code""),'#') As ""CategoriaFinanceira"",
                                   ISNULL(ISNULL(TC.""Name"",TCP.""Name""),'Sem Categoria Financeira') As ""CategoriaFinanceiraNome"",	

								   ISNULL(ISNULL(PJ.""PrjCode"",PJ2.""PrjCode""),'#') As ""Projeto"",
								   ISNULL(ISNULL(PJ.""PrjName"",PJ2.""PrjName""),'Sem Projeto') As ""ProjetoNome"",
								   ISNULL(ISNULL(FL.""CFWId"",FL2.""CFWId""),0) AS ""ItemFluxoCaixa"",
								   ISNULL(ISNULL(FL.""CFWName"",FL2.""CFWName""),'Sem Item de Fluxo de Caixa') AS ""ItemFluxoCaixaNome"",	
								   T0.""ProfitCode"" AS ""CentroDeCusto"",
								   NULL As ""DataDocumento""
								FROM 
								  JDT1 T0 INNER JOIN OACT T1 ON T0.""Account""=T1.""AcctCode""
										  INNER JOIN ORCT CR ON T0.""CreatedBy"" = CR.""DocEntry""
										  INNER JOIN RCT3 MP ON MP.""DocNum"" = CR.""DocNum""
								          LEFT JOIN OCRD T2 ON T2.""CardCode"" = T0.""ShortName""  
								          LEFT JOIN ""@IB_CATEG_FIN"" TC ON TC.""Code"" = T2.""U_IB_Categ_Fin""
										  LEFT JOIN OPRJ PJ ON PJ.""PrjCode"" = T0.""Project""
										  LEFT JOIN OCFT CF ON CF.""JDTId"" = T0.""TransId"" AND CF.""JDTLineId""=T0.""Line_ID""  
										  LEFT JOIN OCFW FL ON FL.""CFWId"" = CF.""CFWId"" 
								          LEFT JOIN ""@IB_CATEG_FIN"" TCP ON TCP.""Code"" = T1.""U_IB_Categ_Fin""

								 LEFT JOIN
								  (SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"",""U_IB_ItemFluxo"", ""Project"" FROM ""OINV"" 
									UNION ALL
									SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"",""U_IB_ItemFluxo"", ""Project"" FROM ""ODPI"" 
									    UNION ALL 
									SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"", ""U_IB_ItemFluxo"", ""Project"" FROM ""ODPO""
									    UNION ALL
									SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"",""U_IB_ItemFluxo"", ""Project"" FROM ""OPCH"" ) T3 ON T0.""TransType""=T3.""ObjType"" AND T0.""CreatedBy""=T3.""DocEntry""
								     LEFT JOIN OCFW FL2 ON FL2.""CFWId"" = T3.""U_IB_ItemFluxo""
                                     LEFT JOIN OPRJ PJ2 ON PJ2.""PrjCode"" = T3.""Project""
                                LEFT JOIN
								 ({strQueryBoletoPagamento}) T4 ON T0.""TransType""=T4.""TransType"" AND T0.""CreatedBy""=T4.""CreatedBy"" AND T0.""Line_ID""=T4.""Line_ID""
								   LEFT JOIN
								   (SELECT ISNULL(T1.""BoeId"",T0.""ID"") AS ""BoeId"",
								           ISNULL(T1.""DocType"",T0.""DocType"") AS ""DocType"",
								                ISNULL(T1.""DocEntry"",T0.""DocEntry"") AS ""DocEntry"",
								                ISNULL(T1.""InstallmentId"",T0.""InstallmentID"") AS ""InstallmentID"",
								                T0.""Status"" AS ""BoeStatusId"",
								                 T3.""Description"" AS ""BoeStatusName"",
								                T0.""Situation"" AS ""SituationId"",
								                T2.""Description"" AS ""SituationName"",
								                T0.""DueDate"",
								                T0.""PayMethodCode"",
                                                TC.""ID"" AS ""ContratoId"",
                                                TC.""Description"" AS ""ContratoNome""

								             FROM ""{_bancoDeDadosAddon.BancoDeDados}""..""IV_IB_BillOfExchange"" T0
								        LEFT JOIN
								             ""{_bancoDeDadosAddon.BancoDeDados}""..""IV_IB_BillOfExchangeInstallment"" T1 ON T0.""ID""=T1.""BoeId""
								          LEFT JOIN
								             ""{_bancoDeDadosAddon.BancoDeDados}""..""IV_IB_BillOfExchangeSituation"" T2 ON T0.""Situation""=T2.""ID""
								          LEFT JOIN
								             ""{_bancoDeDadosAddon.BancoDeDados}""..""IV_IB_BoeStatus"" T3 ON T0.""Status""=T3.""ID""
                                          LEFT JOIN
								             ""{_bancoDeDadosAddon.BancoDeDados}""..""IV_IB_ContractBank"" TC ON TC.""ID""=T0.""ContractBank""

								         WHERE T0.""Status""!=5 -- Cancelado
								             ) T5 ON T0.""TransType""=T5.""DocType"" AND T0.""CreatedBy""=T5.""DocEntry"" AND T0.""SourceLine""=T5.""InstallmentID""              
								                 
								  WHERE
										T0.""TransType"" IN (24) 
										 AND T0.""Debit"" > 0
										 AND (MP.""CreditAcct"" IS NOT NULL OR MP.""CreditAcct"" <> '')
                                        #PARAMS_DATA_VENCTO
								Group By 
										T0.""TransType"",
										T0.""CreatedBy"",
										T0.""BaseRef"",
										T5.""DueDate"",
										T0.""DueDate"",
										T0.""TransId"",
										T0.""Line_ID"",
										T0.""Account"",
										T1.""ActId"",
										T1.""AcctName"",
										T2.""CardType"",
										T0.""Credit"",
										T0.""Debit"",
										T0.""Account"",
										T1.""AcctName"",
										T1.""ActId"",
										T0.""ContraAct"",
										T0.""Account""	,
										T1.""AcctName"",
										T1.""AcctName"",
										T0.""LineMemo"",
										T0.""TransType"",
										T0.""CreatedBy"",
										T3.""Serial""	,
										T0.""SourceLine"",
										T0.""TransId""	,
										T0.""Line_ID""	,
										T3.""Comments"",
										T5.""BoeStatusId"",
										T4.""BoeStatusId"",
										T5.""BoeStatusName"",
										T4.""BoeStatusName"",
										T5.""SituationId"", 
										T4.""SituationId"",
										T5.""SituationName"",
										T4.""SituationName"",
										T5.""PayMethodCode"",
										T5.""ContratoId"", 
										T4.""ContratoId"",
										T5.""ContratoNome"",
										T4.""ContratoNome"",
										T0.""BPLId"",
										T0.""BPLName"",	
										TC.""Code"",
										TCP.""Code"",
										TC.""Name"",
										TCP.""Name"",
										PJ.""PrjCode"",
										PJ2.""PrjCode"",
										PJ.""PrjName"",
										PJ2.""PrjName"",
										FL.""CFWId"",
										FL2.""CFWId"",
										FL.""CFWName"",
										FL2.""CFWName"",	
										T0.""ProfitCode""";

        // The GROUP BY covers every non-aggregated selected column, so rows repeated by the RCT3
        // join collapse into one. A receipt with two RCT3 rows would otherwise return each of its
        // journal lines twice.
        return strSql;
    }

    /// <summary>
    /// Produces the text that follows TransType in the templates. No filter, or an empty list,
    /// gives NOT IN (24,46). Otherwise the ids are joined unquoted, so TiposDocumento {13, 18}
    /// yields IN (13,18); the fragment goes into the SQL as text, not as a parameter.
    /// </summary>
    private string ObterFiltroPorTipoDocumento(IFiltroAnaliseVisaoFluxo[] filtros)
    {
        var filtro = (FiltroAnaliseVisaoFluxoTiposDocumento?)filtros.FirstOrDefault(x => x.GetType() == typeof(FiltroAnaliseVisaoFluxoTiposDocumento));

        if (filtro is null)
            return "NOT IN (24,46)";
        
        if (!filtro.TiposDocumento.Any())
            return "NOT IN (24,46)";

        return $"IN ({string.Join(",", filtro.TiposDocumento)})";
    }

    /// <summary>
    /// Builds the first forecast branch's due-date condition. A missing filter or two null dates
    /// yield a single space, which leaves that branch's WHERE clause as it stands.
    /// </summary>
    private string ObterFiltroPorVencimento(IFiltroAnaliseVisaoFluxo[] filtros, List<DataParameter> parametros)
    {
        var filtro = (FiltroAnaliseVisaoFluxoPorPeriodo?)filtros.FirstOrDefault(x => x.GetType() == typeof(FiltroAnaliseVisaoFluxoPorPeriodo));
        
        if (filtro is null)
            return " ";
        
        if (!filtro.DataDeInicio.HasValue && !filtro.DataDeTermino.HasValue)
            return " ";

        if (filtro.DataDeInicio.HasValue && filtro.DataDeTermino.HasValue)
        {            
            // Example: start and end give two inclusive bounds on ISNULL(T5.DueDate, T0.DueDate),
            // each date written as 'yyyy-MM-dd'.
            return $" AND  ISNULL(T5.\"DueDate\",T0.\"DueDate\") >= '{filtro.DataDeInicio?.ToString("yyyy-MM-dd")}'  AND  ISNULL(T5.\"DueDate\",T0.\"DueDate\") <= '{filtro.DataDeTermino?.ToString("yyyy-MM-dd")}'";
        }
        if (filtro.DataDeInicio.HasValue && !filtro.DataDeTermino.HasValue)
        {
            return $" AND  ISNULL(T5.\"DueDate\",T0.\"DueDate\") >= '{filtro.DataDeInicio?.ToString("yyyy-MM-dd")}'";
        }
        // Reached only when DataDeTermino alone has a value, giving a single upper bound.
        return $" AND  ISNULL(T5.\"DueDate\",T0.\"DueDate\") <= '{filtro.DataDeTermino?.ToString("yyyy-MM-dd")}'";
    }

    /// <summary>
    /// Same three cases as ObterFiltroPorVencimento, but on T0.DueDate alone. In the second
    /// forecast branch that is the due date from OBOE or, in the add-on variant, Vencimento.
    /// </summary>
    private string ObterFiltroPorVencimento2(IFiltroAnaliseVisaoFluxo[] filtros, List<DataParameter> parametros)
    {
        var filtroPorData = (FiltroAnaliseVisaoFluxoPorPeriodo?)filtros.FirstOrDefault(x => x.GetType() == typeof(FiltroAnaliseVisaoFluxoPorPeriodo));
        
        if (filtroPorData is null)
            return " ";
        
        if (!filtroPorData.DataDeInicio.HasValue && !filtroPorData.DataDeTermino.HasValue)
            return " ";

        if (filtroPorData.DataDeInicio.HasValue && filtroPorData.DataDeTermino.HasValue)
        {            
            return $" AND  T0.\"DueDate\" >= '{filtroPorData.DataDeInicio?.ToString("yyyy-MM-dd")}'  AND  T0.\"DueDate\" <= '{filtroPorData.DataDeTermino?.ToString("yyyy-MM-dd")}'";
        }
        if (filtroPorData.DataDeInicio.HasValue && !filtroPorData.DataDeTermino.HasValue)
        {
            return $" AND  T0.\"DueDate\" >= '{filtroPorData.DataDeInicio?.ToString("yyyy-MM-dd")}'";
        }
        return $" AND  T0.\"DueDate\" <= '{filtroPorData.DataDeTermino?.ToString("yyyy-MM-dd")}'";
    }
        
    /// <summary>
    /// Builds the realized date condition on T1.RefDate. Realized rows are also dated by RefDate in
    /// their Data column, while forecast rows use a due date.
    /// </summary>
    private string ObterFiltroPorLancamento(IFiltroAnaliseVisaoFluxo[] filtros)
    {
        var filtroPorData = (FiltroAnaliseVisaoFluxoPorPeriodo?)filtros.FirstOrDefault(x => x.GetType() == typeof(FiltroAnaliseVisaoFluxoPorPeriodo));
        
        if (filtroPorData is null)
            return " ";
        
        if (!filtroPorData.DataDeInicio.HasValue && !filtroPorData.DataDeTermino.HasValue)
            return " ";

        if (filtroPorData.DataDeInicio.HasValue && filtroPorData.DataDeTermino.HasValue)
        {            
            return $" AND T1.\"RefDate\" >= '{filtroPorData.DataDeInicio?.ToString("yyyy-MM-dd")}'  AND  T1.\"RefDate\" <= '{filtroPorData.DataDeTermino?.ToString("yyyy-MM-dd")}'";
        }
        if (filtroPorData.DataDeInicio.HasValue && !filtroPorData.DataDeTermino.HasValue)
        {
            // The start-only case ends with a trailing space; the other cases do not, which makes
            // no difference to the SQL.
            return $" AND  T1.\"RefDate\" >= '{filtroPorData.DataDeInicio?.ToString("yyyy-MM-dd")}' ";
        }
        return $" AND T1.\"RefDate\" <= '{filtroPorData.DataDeTermino?.ToString("yyyy-MM-dd")}'";
    }

    /// <summary>
    /// Visits each filter once and lets every Adiciona method test the type and append its own
    /// condition. Conditions therefore follow the order of the filter array, joined by AND. Only
    /// the single-value filters for category, transaction account, project and partner add
    /// DataParameters; the rest inline their values. The cash-account filter is not handled here,
    /// because it belongs only to the realized query.
    /// </summary>
    private List<DataParameter> MontaExpressaoDeFiltroParaLancamentoDataParameter(IFiltroAnaliseVisaoFluxo[] filtros, ref string queryComplemento)
    {
        var parametros = new List<DataParameter>();
        foreach (var filtro in filtros)
        {
            AdicionaFiltroPorFiliais(ref queryComplemento, filtro);
            AdicionaFiltroPorTipoFluxo(ref queryComplemento, filtro);
            AdicionaFiltroPorTipoEntradaSaida(ref queryComplemento, filtro);
            AdicionaFiltroPorCategoriasFinanceiras(ref queryComplemento, filtro);
            AdicionaFiltroPorItemsFluxosCaixa(ref queryComplemento, filtro);
            AdicionaFiltroPorStatusBoleto(ref queryComplemento, filtro);
            AdicionaFiltroPorSituacaoBoleto(ref queryComplemento, filtro);
            AdicionaFiltroPorProjetos(ref queryComplemento, filtro);
            AdicionaFiltroPorContaParaDesconsiderar(ref queryComplemento, filtro);
            AdicionaFiltroPorUmaFilial(ref queryComplemento, filtro);
            AdicionaFiltroPorUmaCategoriaFinanceira(ref queryComplemento, filtro,parametros);
            AdicionaFiltroPorUmaContaTransacao(ref queryComplemento, filtro, parametros);
            AdicionaFiltroPorUmItemFluxo(ref queryComplemento, filtro);
            AdicionaFiltroPorUmProjeto(ref queryComplemento, filtro, parametros);
            AdicionaFiltroPorUmParceiro(ref queryComplemento, filtro, parametros);
        }
        return parametros;
    }

    /// <summary>
    /// Excludes the listed transaction accounts with NOT IN. Each code is quoted with any single
    /// quote doubled, so O'X becomes 'O''X', and a null code becomes ''. An empty list adds
    /// nothing.
    /// </summary>
    private void AdicionaFiltroPorContaParaDesconsiderar(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorContasParaDesconsiderar)) return;
        var filtroTipoFluxo = (IFiltroAnaliseVisaoFluxoPorContasParaDesconsiderar)filtro;
        if (!filtroTipoFluxo.ContasParaDesconsiderar.Any()) return;
        
        var contas = string.Join(",", filtroTipoFluxo.ContasParaDesconsiderar.Select(x => $"'{x?.Replace("'", "''")}'"));
        queryComplemento += string.IsNullOrEmpty(queryComplemento.Trim()) ?
             $" WHERE \"{nameof(AnaliseVisaoFluxo.ContaTransacao)}\" NOT IN({contas})"
        :    $" AND   \"{nameof(AnaliseVisaoFluxo.ContaTransacao)}\" NOT IN({contas})";
    }

    private void AdicionaFiltroPorUmParceiro(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorUmParceiro)) return;
        var filtroParaAnalisar = (FiltroAnaliseVisaoFluxoPorUmParceiro)filtro;
        var parametro = nameof(AnaliseVisaoFluxo.ParceiroCodigo);
        parametros.Add(new DataParameter(nameof(AnaliseVisaoFluxo.ParceiroCodigo), filtroParaAnalisar.ParceiroCodigo, DataType.VarChar));
        var parametroComSimboloDeValor = _tiposDeConexaoComBancoDeDados.IsHana() ? "?" : $"@{parametro}";
        var filtroConcatenado = "\"" + parametro + "\" = " + parametroComSimboloDeValor;
        queryComplemento += string.IsNullOrWhiteSpace(queryComplemento.Trim())
            ? " WHERE " + filtroConcatenado
            : " AND " + filtroConcatenado;
    }

    /// <summary>
    /// Same pattern for CategoriaFinanceira. The column compared is the one the queries fill with
    /// '#' when no category is found, so passing '#' selects uncategorised rows.
    /// </summary>
    private void AdicionaFiltroPorUmaCategoriaFinanceira(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorUmaCategoria)) return;
        var filtroParaAnalisar = (FiltroAnaliseVisaoFluxoPorUmaCategoria)filtro;
        var parametro = nameof(AnaliseVisaoFluxo.CategoriaFinanceira);
        parametros.Add(new DataParameter(nameof(AnaliseVisaoFluxo.CategoriaFinanceira), filtroParaAnalisar.CategoriaFinanceira, DataType.VarChar));
        var parametroComSimboloDeValor = _tiposDeConexaoComBancoDeDados.IsHana() ? $"?" : $"@{parametro}";
        var filtroConcatenado = "\"" + parametro + "\" = " + parametroComSimboloDeValor;
        queryComplemento += string.IsNullOrWhiteSpace(queryComplemento.Trim()) 
            ? " WHERE " + filtroConcatenado 
            : " AND " + filtroConcatenado;
    }

    /// <summary>
    /// Same pattern for Projeto. Unlike AdicionaFiltroPorProjetos this adds no '#' default, so rows
    /// without a project match only when the value itself is '#'.
    /// </summary>
    private void AdicionaFiltroPorUmProjeto(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorUmProjeto)) return;
        var filtroParaAnalisar = (FiltroAnaliseVisaoFluxoPorUmProjeto)filtro;
        var parametro = nameof(AnaliseVisaoFluxo.Projeto);
        parametros.Add(new DataParameter(parametro, filtroParaAnalisar.Projeto, DataType.VarChar));
        var parametroComSimboloDeValor = _tiposDeConexaoComBancoDeDados.IsHana() ? "?" : $"@{parametro}";
        var filtroConcatenado = "\"" + parametro + "\" = " + parametroComSimboloDeValor;
        queryComplemento += string.IsNullOrWhiteSpace(queryComplemento.Trim()) 
            ? " WHERE " + filtroConcatenado 
            : " AND " + filtroConcatenado;
    }

    /// <summary>
    /// Inlines ItemFluxo as a number; no parameter is added, and 0 selects lines with no cash-flow
    /// item.
    /// </summary>
    private void AdicionaFiltroPorUmItemFluxo(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorUmItemFluxo)) return;
        var filtroParaAnalisar = (FiltroAnaliseVisaoFluxoPorUmItemFluxo)filtro;
        queryComplemento += string.IsNullOrEmpty(queryComplemento.Trim()) ?
            $" WHERE \"{nameof(AnaliseVisaoFluxo.ItemFluxoCaixa)}\" = {filtroParaAnalisar.ItemFluxo}"
        :   $" AND   \"{nameof(AnaliseVisaoFluxo.ItemFluxoCaixa)}\" = {filtroParaAnalisar.ItemFluxo}";
    }

    /// <summary>
    /// Same pattern for ContaTransacao. Here the emptiness test runs on the untrimmed suffix;
    /// IsNullOrWhiteSpace still treats the initial single space as empty.
    /// </summary>
    private void AdicionaFiltroPorUmaContaTransacao(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro, List<DataParameter> parametros)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorUmaContaTransacao)) return;
        var filtroParaAnalisar = (FiltroAnaliseVisaoFluxoPorUmaContaTransacao)filtro;
        var parametro = nameof(AnaliseVisaoFluxo.ContaTransacao);
        parametros.Add(new DataParameter(parametro, filtroParaAnalisar.ContaTransacao, DataType.VarChar));
        var parametroComSimboloDeValor = _tiposDeConexaoComBancoDeDados.IsHana() ? "?" : $"@{parametro}";
        var filtroConcatenado = "\"" + parametro + "\" = " + parametroComSimboloDeValor;
        queryComplemento += string.IsNullOrWhiteSpace(queryComplemento) 
            ? " WHERE " + filtroConcatenado
            : " AND " + filtroConcatenado;
    }

    /// <summary>
    /// Inlines FilialId. Lines without a branch carry 0 from ISNULL(BPLId,0), so a FilialId of 0
    /// selects them.
    /// </summary>
    private void AdicionaFiltroPorUmaFilial(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorUmaFilial)) return;
        var filtroParaAnalisar = (FiltroAnaliseVisaoFluxoPorUmaFilial)filtro;
        queryComplemento += string.IsNullOrEmpty(queryComplemento.Trim()) ?
              $" WHERE \"{nameof(AnaliseVisaoFluxo.FilialId)}\" = {filtroParaAnalisar.FilialId}"
        :     $" AND   \"{nameof(AnaliseVisaoFluxo.FilialId)}\" = {filtroParaAnalisar.FilialId}";
    }

    /// <summary>
    /// Keeps rows whose project is listed or is '#', the fallback for lines with no project.
    /// Example: codes {P1} give Projeto IN('P1','#'). The '#' is added to the filter's
    /// ProjetoCodigos collection, and an empty list adds nothing.
    /// </summary>
    private void AdicionaFiltroPorProjetos(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorProjetos)) return;
        var filtroParaAnalisar = (IFiltroAnaliseVisaoFluxoPorProjetos)filtro;
        if (!filtroParaAnalisar.ProjetoCodigos.Any()) return;
        
        filtroParaAnalisar.ProjetoCodigos.Add(ProjetoPadrao);
        var projetos = string.Join(",", filtroParaAnalisar.ProjetoCodigos.Select(x => $"'{x?.Replace("'", "''")}'"));

        queryComplemento += string.IsNullOrEmpty(queryComplemento.Trim()) ?
              $" WHERE \"{nameof(AnaliseVisaoFluxo.Projeto)}\" IN({projetos})"
        : $" AND   \"{nameof(AnaliseVisaoFluxo.Projeto)}\" IN({projetos})";
    }

    /// <summary>
    /// Adds -1 to the ids so the realized rows, which all carry BoletoSituacao -1, stay in.
    /// Example: {2, 3} gives BoletoSituacao IN(2,3,-1). A forecast row whose situation stays null
    /// through its ISNULL chain does not satisfy IN.
    /// </summary>
    private void AdicionaFiltroPorSituacaoBoleto(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorSituacaoBoleto)) return;
        var filtroParaAnalisar = (IFiltroAnaliseVisaoFluxoPorSituacaoBoleto)filtro;
        if (!filtroParaAnalisar.SituacaoBoletoIds.Any()) return;

        filtroParaAnalisar.SituacaoBoletoIds.Add(SituacaoBoletoPadrao);
        var boletoIds = string.Join(",", filtroParaAnalisar.SituacaoBoletoIds.Select(x => x));
            
        queryComplemento += string.IsNullOrEmpty(queryComplemento.Trim()) ?
            $" WHERE \"{nameof(AnaliseVisaoFluxo.BoletoSituacao)}\" IN({boletoIds})"
        : $" AND   \"{nameof(AnaliseVisaoFluxo.BoletoSituacao)}\" IN({boletoIds})";
    }

    /// <summary>
    /// No default is added: realized rows carry BoletoStatus 0 and forecast rows fall back to 0, so
    /// those rows pass only when 0 is among the ids. Example: {1} gives BoletoStatus IN(1).
    /// </summary>
    private void AdicionaFiltroPorStatusBoleto(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorStatusBoleto)) return;
        var filtroParaAnalisar = (IFiltroAnaliseVisaoFluxoPorStatusBoleto)filtro;
        if (!filtroParaAnalisar.StatusIds.Any()) return;

        var boletoIds = string.Join(",", filtroParaAnalisar.StatusIds.Select(x => x));
        queryComplemento += string.IsNullOrEmpty(queryComplemento.Trim()) ?
              $" WHERE \"{nameof(AnaliseVisaoFluxo.BoletoStatus)}\" IN({boletoIds})"
        : $" AND   \"{nameof(AnaliseVisaoFluxo.BoletoStatus)}\" IN({boletoIds})";
    }

    /// <summary>
    /// Adds 0, the fallback for lines without a cash-flow item, so {5} gives ItemFluxoCaixa
    /// IN(5,0). An empty list adds nothing.
    /// </summary>
    private void AdicionaFiltroPorItemsFluxosCaixa(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorItemsFluxo)) return;
        var filtroParaAnalisar = (IFiltroAnaliseVisaoFluxoPorItemsFluxo)filtro;
        if (!filtroParaAnalisar.ItemsFluxoIds.Any()) return;
        
        filtroParaAnalisar.ItemsFluxoIds.Add(ItemDeFluxoPadrao);
        var itensDeFluxo = string.Join(",", filtroParaAnalisar.ItemsFluxoIds.Select(x => x));
        queryComplemento += string.IsNullOrEmpty(queryComplemento.Trim()) 
            ? $" WHERE \"{nameof(AnaliseVisaoFluxo.ItemFluxoCaixa)}\" IN({itensDeFluxo})"
            : $" AND   \"{nameof(AnaliseVisaoFluxo.ItemFluxoCaixa)}\" IN({itensDeFluxo})";
    }

    /// <summary>
    /// Adds '#', the fallback category, and quotes each code with quotes doubled: {A1} gives
    /// CategoriaFinanceira IN('A1','#').
    /// </summary>
    private void AdicionaFiltroPorCategoriasFinanceiras(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoCategorias)) return;
        var filtroParaAnalisar = (IFiltroAnaliseVisaoFluxoCategorias)filtro;
        if (!filtroParaAnalisar.CategoriasId.Any()) return;
        filtroParaAnalisar.CategoriasId.Add(CategoriaFinanceiraPadrao);
        var categorias = string.Join(",", filtroParaAnalisar.CategoriasId.Select(x => $"'{x?.Replace("'", "''")}'"));
        queryComplemento += string.IsNullOrEmpty(queryComplemento.Trim()) 
            ? $" WHERE \"{nameof(AnaliseVisaoFluxo.CategoriaFinanceira)}\" IN({categorias})"
            : $" AND   \"{nameof(AnaliseVisaoFluxo.CategoriaFinanceira)}\" IN({categorias})";
    }

    /// <summary>
    /// Called only for the realized query. Keeps rows whose ContaTransacao is one of the quoted
    /// account codes, with quotes doubled as in the other list filters.
    /// </summary>
    private void AdicionaFiltroPorContasCaixas(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorContaCaixa)) return;
        var filtroContasCaixas = (IFiltroAnaliseVisaoFluxoPorContaCaixa)filtro;
        if (!filtroContasCaixas.ContasContabil.Any()) return;
        var contas = string.Join(",", filtroContasCaixas.ContasContabil.Select(x => $"'{x?.Replace("'", "''")}'"));
        queryComplemento += string.IsNullOrEmpty(queryComplemento.Trim()) ?
            $" WHERE \"{nameof(AnaliseVisaoFluxo.ContaTransacao)}\" IN({contas})"
        :   $" AND   \"{nameof(AnaliseVisaoFluxo.ContaTransacao)}\" IN({contas})";
    }

    /// <summary>
    /// Inlines TipoMovimento, the 1 or 2 each branch computes from the side of the line.
    /// </summary>
    private void AdicionaFiltroPorTipoEntradaSaida(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorTipoMovimento)) return;
        var filtroTipoMovimento = (IFiltroAnaliseVisaoFluxoPorTipoMovimento)filtro;
        queryComplemento += string.IsNullOrEmpty(queryComplemento.Trim()) 
            ? $" WHERE \"{nameof(AnaliseVisaoFluxo.TipoMovimento)}\" = {filtroTipoMovimento.TipoMovimento}"
            : $" AND   \"{nameof(AnaliseVisaoFluxo.TipoMovimento)}\" = {filtroTipoMovimento.TipoMovimento}";
    }

    /// <summary>
    /// Inlines TipoFluxo. Forecast rows carry 0 and realized rows 1, so 0 leaves the realized list
    /// empty and 1 leaves the forecast list empty.
    /// </summary>
    private void AdicionaFiltroPorTipoFluxo(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorTipoFluxo)) return;
        var filtroTipoFluxo = (IFiltroAnaliseVisaoFluxoPorTipoFluxo)filtro;
        queryComplemento += string.IsNullOrEmpty(queryComplemento.Trim()) 
            ? $" WHERE \"{nameof(AnaliseVisaoFluxo.TipoFluxo)}\" = {filtroTipoFluxo.TipoFluxo}"
            : $" AND   \"{nameof(AnaliseVisaoFluxo.TipoFluxo)}\" = {filtroTipoFluxo.TipoFluxo}";
    }

    /// <summary>
    /// Adds 0 for lines without a branch: {3} gives FilialId IN(3,0).
    /// </summary>
    private void AdicionaFiltroPorFiliais(ref string queryComplemento, IFiltroAnaliseVisaoFluxo filtro)
    {
        if (filtro.GetType() != typeof(FiltroAnaliseVisaoFluxoPorFiliais)) return;
        var filtroPorFilial = (IFiltroAnaliseVisaoFluxoPorFiliais)filtro;
        if (!filtroPorFilial.FilialIds.Any()) return;
        
        filtroPorFilial.FilialIds.Add(FilialPadrao);
        var filiais = string.Join(",", filtroPorFilial.FilialIds.Select(x => x));
        queryComplemento += string.IsNullOrEmpty(queryComplemento.Trim()) 
            ? $" WHERE \"{nameof(AnaliseVisaoFluxo.FilialId)}\" IN({filiais})"
            : $" AND   \"{nameof(AnaliseVisaoFluxo.FilialId)}\" IN({filiais})";
    }

    /// <summary>
    /// Runs the assembled SQL on the connection given by Executar and builds every row through a
    /// new RowReader. The suffix is appended straight after the wrapper, so it filters the outer
    /// SELECT * and refers to the alias names.
    /// </summary>
    private List<AnaliseVisaoFluxo> ObterDados(DataConnection db, string complementoQuery, DataParameter[] todosOsFiltros, string sqlQuery)
    {
        var leitor = new RowReader();
        if (!_tiposDeConexaoComBancoDeDados.IsHana())
        {
            // Dates are inlined as 'yyyy-MM-dd' strings; YMD makes SQL Server read them
            // year-month-day regardless of session language. On Hana this statement is not sent.
            db.Execute("SET DATEFORMAT YMD;");
        }
        
        // A fresh cache per query, because a column ordinal maps to a property only within one
        // result shape.
        leitor.ordinalByProperty = new Dictionary<int, System.Reflection.PropertyInfo>();
        // Parameters are passed only when there are any; otherwise the text runs without a
        // parameter array.
        IEnumerable<AnaliseVisaoFluxo> consulta = (!todosOsFiltros.Any()) ?
            db.Query<AnaliseVisaoFluxo>(leitor.ReadRow, sqlQuery + complementoQuery)
        : db.Query<AnaliseVisaoFluxo>(leitor.ReadRow, sqlQuery + complementoQuery, todosOsFiltros);

        // ToList enumerates here, inside the callback, so every row is read before Executar
        // returns.
        return consulta.ToList();
    }

    /// <summary>
    /// Forecast template: a SELECT * FROM (...) AS "Lancamento" wrapper over two branches. The
    /// first takes open customer and supplier journal lines; the second takes payment boletos
    /// awaiting payment. #PARAMS_QUERY_PREVISTO_CARTAO sits before the closing parenthesis for the
    /// optional card branch.
    /// </summary>
    private string ObterQueryPrevistoSql()
    {
        // Used twice below: joined as T4 in the first branch and as the driving table T0 of the
        // second.
        var strQueryBoletoPagamento = ObterQueryBoletoPagamento();
        // First branch: journal lines whose ShortName is a customer or supplier (CardType C or S),
        // dropping lines whose OINV, ODPI, ODPO or OPCH source is canceled. T4 matches on type,
        // entry and line; T5 matches add-on bills not in status 5 on type, entry and installment.
        // Boleto fields take T5, then T4, and status ends at 0. TipoMovimento: a credit line gives
        // 1 for a customer and 2 otherwise; a debit line gives 2 for a supplier and 1 otherwise.
        var strSql = @$"SELECT * FROM (
								SELECT
								   0  AS ""TipoFluxo"",
								   T0.""TransType"" AS ""TipoDocumento"",
								   T0.""CreatedBy"" AS ""DocumentoId"",
								   T0.""BaseRef"" AS ""NumeroDocumento"",
								   ISNULL(T5.""DueDate"",T0.""DueDate"") AS ""Data"",
								   T0.""TransId"" AS ""TransacaoId"",
								   T0.""Line_ID"" AS ""TransacaoLinha"",
								   T0.""Account"" AS ""ContaTransacao"",
								   T1.""ActId"" AS ""IdContaTransacaoNoSap"",
								   T1.""AcctName"" AS ""ContaTransacaoNome"",
								   (CASE WHEN T0.""Credit"">0 THEN CASE T2.""CardType"" WHEN 'C' THEN 1 ELSE 2 END ELSE CASE T2.""CardType"" WHEN 'S' THEN 2 ELSE 1 END END)  AS ""TipoMovimento"",
								   T0.""Credit"" AS ""Debito"",
								   T0.""Debit"" AS ""Credito"",
								   T0.""Account"" AS ""Conta"",
								   T1.""ActId"" AS ""IdContaNoSap"",
								   T1.""AcctName"" AS ""ContaNome"",
								   T0.""ContraAct"" AS ""ContaContraPartida"",
								   (SELECT MAX(""AcctName"") FROM
									( 
										SELECT
										""AcctCode"",
										""AcctName""
									    FROM OACT 
										UNION ALL
										SELECT 
										 ""CardCode"" AS ""AcctCode"",
										 ""CardName"" AS ""AcctName"" 
										FROM OCRD
									 ) PNC
										WHERE PNC.""AcctCode"" = T0.""ContraAct""
								    ) AS ""ContaContraPartidaNome"",
								   T2.""CardCode"" AS ""ParceiroCodigo"",
								   T2.""CardName"" AS ""ParceiroNome"",
								   T2.""CardFName"" AS ""ParceiroFantasia"",
								   (SELECT MIN(CASE WHEN ISNULL(""TaxId4"",'') <> ''  THEN ""TaxId4"" ELSE  ""TaxId0"" END)
										FROM CRD7 
										WHERE
										""CardCode"" = T2.""CardCode"" AND 
										""AddrType"" = 'S' AND 
										(ISNULL(""TaxId0"", '') <> '' OR ISNULL(""TaxId4"", '') <> '')
								   ) AS ""ParceiroCnpjCpf"",
								   T0.""LineMemo"" AS ""ObservacaoDiario"",
								   T0.""TransType"" AS ""TipoDocOrigem"",
								   T0.""CreatedBy"" AS ""DocOrigemId"",
								   T3.""Serial"" AS ""DocOrigemSerial"",
								   T0.""SourceLine"" AS ""DocOrigemParcela"",
								   T0.""TransId"" AS ""TransacaoIdOrigem"",
								   T0.""Line_ID"" AS ""TransacaoOrigemLinha"",
								   T3.""Comments"" AS ""ObservacaoOrigem"",
								   ISNULL(ISNULL(T5.""BoeStatusId"",T4.""BoeStatusId""), 0) AS ""BoletoStatus"",
								   ISNULL(T5.""BoeStatusName"",T4.""BoeStatusName"") AS ""BoletoStatusNome"",
								   ISNULL(T5.""SituationId"", T4.""SituationId"") AS ""BoletoSituacao"",
								   ISNULL(T5.""SituationName"",T4.""SituationName"") AS ""BoletoSituacaoNome"",
								   T5.""PayMethodCode"" AS ""FormaDePagamento"",
                                   ISNULL(T5.""ContratoId"", T4.""ContratoId"") AS ""ContratoId"" ,
								   ISNULL(T5.""ContratoNome"",T4.""ContratoNome"") AS ""ContratoNome"" ,
                                   ISNULL(T0.""BPLId"",0) AS ""FilialId"",
                                   ISNULL(T0.""BPLName"",'Sem Filial') AS ""FilialNome"",	

                                   ISNULL(ISNULL(TC.""Code"",TCP.""Code""),'#') As ""CategoriaFinanceira"",
                                   ISNULL(ISNULL(TC.""Name"",TCP.""Name""),'Sem Categoria Financeira') As ""CategoriaFinanceiraNome"",	

								   ISNULL(ISNULL(PJ.""PrjCode"",PJ2.""PrjCode""),'#') As ""Projeto"",
								   ISNULL(ISNULL(PJ.""PrjName"",PJ2.""PrjName""),'Sem Projeto') As ""ProjetoNome"",
								   ISNULL(ISNULL(FL.""CFWId"",FL2.""CFWId""),0) AS ""ItemFluxoCaixa"",
								   ISNULL(ISNULL(FL.""CFWName"",FL2.""CFWName""),'Sem Item de Fluxo de Caixa') AS ""ItemFluxoCaixaNome"",
								   T0.""ProfitCode"" AS ""CentroDeCusto"",
								   T0.""TaxDate"" As ""DataDocumento""
								  
								FROM 
								  JDT1 T0 INNER JOIN OACT T1 ON T0.""Account""=T1.""AcctCode""
								          INNER JOIN OCRD T2 ON T2.""CardCode"" = T0.""ShortName""  
								          LEFT JOIN ""@IB_CATEG_FIN"" TC ON TC.""Code"" = T2.""U_IB_Categ_Fin""
										  LEFT JOIN OPRJ PJ ON PJ.""PrjCode"" = T0.""Project""
										  LEFT JOIN OCFT CF ON CF.""JDTId"" = T0.""TransId"" AND CF.""JDTLineId""=T0.""Line_ID""  
										  LEFT JOIN OCFW FL ON FL.""CFWId"" = CF.""CFWId"" 

                                          LEFT JOIN ""OACT"" CP ON T0.""ContraAct""=CP.""AcctCode""
								          LEFT JOIN ""@IB_CATEG_FIN"" TCP ON TCP.""Code"" = CP.""U_IB_Categ_Fin""

								 LEFT JOIN
								  (SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"",""U_IB_ItemFluxo"", ""Project"", ""CANCELED"" FROM ""OINV"" 
									UNION ALL
									SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"",""U_IB_ItemFluxo"", ""Project"", ""CANCELED"" FROM ""ODPI"" 
									    UNION ALL 
									SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"", ""U_IB_ItemFluxo"", ""Project"", ""CANCELED"" FROM ""ODPO""
									    UNION ALL
									SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"",""U_IB_ItemFluxo"", ""Project"", ""CANCELED"" FROM ""OPCH"" ) T3 ON T0.""TransType""=T3.""ObjType"" AND T0.""CreatedBy""=T3.""DocEntry""
								     LEFT JOIN OCFW FL2 ON FL2.""CFWId"" = T3.""U_IB_ItemFluxo""
                                     LEFT JOIN OPRJ PJ2 ON PJ2.""PrjCode"" = T3.""Project""
                                LEFT JOIN
								 ({strQueryBoletoPagamento}) T4 ON T0.""TransType""=T4.""TransType"" AND T0.""CreatedBy""=T4.""CreatedBy"" AND T0.""Line_ID""=T4.""Line_ID""
								   LEFT JOIN
								   (SELECT ISNULL(T1.""BoeId"",T0.""ID"") AS ""BoeId"",
								           ISNULL(T1.""DocType"",T0.""DocType"") AS ""DocType"",
								                ISNULL(T1.""DocEntry"",T0.""DocEntry"") AS ""DocEntry"",
								                ISNULL(T1.""InstallmentId"",T0.""InstallmentID"") AS ""InstallmentID"",
								                T0.""Status"" AS ""BoeStatusId"",
								                 T3.""Description"" AS ""BoeStatusName"",
								                T0.""Situation"" AS ""SituationId"",
								                T2.""Description"" AS ""SituationName"",
								                T0.""DueDate"",
								                T0.""PayMethodCode"",
                                                TC.""ID"" AS ""ContratoId"",
                                                TC.""Description"" AS ""ContratoNome""

								             FROM ""{_bancoDeDadosAddon.BancoDeDados}""..""IV_IB_BillOfExchange"" T0
								        LEFT JOIN
								             ""{_bancoDeDadosAddon.BancoDeDados}""..""IV_IB_BillOfExchangeInstallment"" T1 ON T0.""ID""=T1.""BoeId""
								          LEFT JOIN
								             ""{_bancoDeDadosAddon.BancoDeDados}""..""IV_IB_BillOfExchangeSituation"" T2 ON T0.""Situation""=T2.""ID""
								          LEFT JOIN
								             ""{_bancoDeDadosAddon.BancoDeDados}""..""IV_IB_BoeStatus"" T3 ON T0.""Status""=T3.""ID""
                                          LEFT JOIN
								             ""{_bancoDeDadosAddon.BancoDeDados}""..""IV_IB_ContractBank"" TC ON TC.""ID""=T0.""ContractBank""

								         WHERE T0.""Status""!=5 -- Cancelado
								             ) T5 ON T0.""TransType""=T5.""DocType"" AND T0.""CreatedBy""=T5.""DocEntry"" AND T0.""SourceLine""=T5.""InstallmentID""              
								                 
								  WHERE T2.""CardType"" IN ('C', 'S') 
                                        #PARAMS_DATA_VENCTO 			
                                  AND T0.""TransType"" #PARAMS_TIPO_DOCUMENTO
								  AND ISNULL(T3.""CANCELED"", 'N') = 'N'
								 

								UNION ALL    
								--- Valores de Contas a Pagar com previsao de pagamento
								SELECT
								   0 AS ""FlowType"",
								   T4.""TransType"",
								   T4.""CreatedBy"",
								   T4.""BaseRef"",
								   T0.""DueDate"",
								   T4.""TransId"",
								   T4.""Line_ID"",
								   T4.""Account"" AS ""AccountTrans"",
									T5.""ActId"" AS ""SapAccountTransId"",
									T5.""AcctName"" AS ""AcctNameTrans"",
									(CASE WHEN T4.""Credit"">0 THEN 2 ELSE 1 END) ""TipoMovimento"",
									T0.""Applied"" AS ""Debit"",
									0 AS ""Credit"",
									T4.""Account"",
									T5.""ActId"" AS ""SapAccountId"",
									T5.""AcctName"" AS ""AccountName"",
									T4.""ContraAct"",
									(SELECT MAX(""AcctName"") FROM
									( 
										SELECT
										""AcctCode"",
										""AcctName""
									    FROM OACT 
										UNION ALL
										SELECT 
										 ""CardCode"" AS ""AcctCode"",
										 ""CardName"" AS ""AcctName"" 
										FROM OCRD
									 ) PNC
										WHERE PNC.""AcctCode"" = T4.""ContraAct""
								    ) AS ""ContaContraPartidaNome"",
									T0.""CardCode"",
									T3.""CardName"",
									T3.""CardFName"",
									(SELECT MIN(CASE WHEN ISNULL(""TaxId4"",'') <> ''  THEN ""TaxId4"" ELSE  ""TaxId0"" END)
										FROM CRD7 
										WHERE
										""CardCode"" = T0.""CardCode"" AND 
										""AddrType"" = 'S' AND 
										(ISNULL(""TaxId0"", '') <> '' OR ISNULL(""TaxId4"", '') <> '')
								    ) AS ""ParceiroCnpjCpf"",
									T4.""LineMemo"",
									T4.""TransType"" AS ""SrcObjTyp"",
									T4.""CreatedBy"" AS ""SrcObjAbs"",
									T6.""Serial"",
									T4.""SourceLine"" AS ""InstID"",
									T4.""TransId"" AS ""TransIdOrigin"",
									T4.""Line_ID"" ""TransIdOriginLine"",
									T6.""Comments"",
									T0.""BoeStatusId"",
									T0.""BoeStatusName"",
									T0.""SituationId"",
	                                T0.""SituationName"",     
									T0.""PayMethCod"" AS ""PayMethodCode"",
                                    T0.""ContratoId"",
                                    T0.""ContratoNome"",		
									ISNULL(T4.""BPLId"",0) AS ""BPLId"",
                                    ISNULL(T4.""BPLName"",'Sem Filial') AS ""BPLName"",
								    ISNULL(TC.""Code"",'#') As ""CategoriaFinanceira"",
									ISNULL(TC.""Name"",'Sem Categoria Financeira') As ""CategoriaFinanceiraNome"",
									ISNULL(ISNULL(PJ.""PrjCode"",PJ2.""PrjCode""),'#') As ""Projeto"",
									ISNULL(ISNULL(PJ.""PrjName"",PJ2.""PrjName""),'Sem Projeto') As ""ProjetoNome"",
									ISNULL(ISNULL(FL.""CFWId"",FL2.""CFWId""),0) AS ""ItemFluxoCaixa"",
									ISNULL(ISNULL(FL.""CFWName"",FL2.""CFWName""),'Sem Item de Fluxo de Caixa') AS ""ItemFluxoCaixaNome"",
                                 	T4.""ProfitCode"" AS ""CentroDeCusto"",
									T4.""TaxDate"" As ""DataDocumento""
								    FROM ({strQueryBoletoPagamento}) as T0
								         INNER JOIN
								         OCRD T3 ON T0.""CardCode""=T3.""CardCode""
                                         LEFT JOIN ""@IB_CATEG_FIN"" TC ON TC.""Code"" = T3.""U_IB_Categ_Fin""  
								         INNER JOIN
								         JDT1 T4 ON T0.""TransType""=T4.""TransType"" AND T0.""CreatedBy""=T4.""CreatedBy"" AND T0.""Line_ID""=T4.""Line_ID""
                                            LEFT JOIN OPRJ PJ ON PJ.""PrjCode"" = T4.""Project""
											LEFT JOIN OCFT CF ON CF.""JDTId"" = T4.""TransId"" AND CF.""JDTLineId""=T4.""Line_ID""  
											LEFT JOIN OCFW FL ON FL.""CFWId"" = CF.""CFWId"" 
								         INNER JOIN
								         OACT T5 ON T4.""Account""=T5.""AcctCode""
								          LEFT JOIN
								       (SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"",""U_IB_ItemFluxo"", ""Project"", ""CANCELED"" FROM ""OINV""  
										UNION ALL
										SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"",""U_IB_ItemFluxo"", ""Project"", ""CANCELED"" FROM ""ODPI""  
										    UNION ALL
										SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"", ""U_IB_ItemFluxo"", ""Project"", ""CANCELED"" FROM ""ODPO""
										    UNION ALL
										SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"",""U_IB_ItemFluxo"", ""Project"", ""CANCELED"" FROM ""OPCH"" ) T6 ON T4.""TransType""=T6.""ObjType"" AND T4.""CreatedBy""=T6.""DocEntry""
										  LEFT JOIN OCFW FL2 ON FL2.""CFWId"" = T6.""U_IB_ItemFluxo""
                                          LEFT JOIN OPRJ PJ2 ON PJ2.""PrjCode"" = T6.""Project""
								    WHERE T0.""BoeStatusId""='1'
                                      #PARAMS_DATA_VENCIMENTOTO2 				    
                                     AND T4.""BalDueCred"">0
									 AND ISNULL(T6.""CANCELED"", 'N') = 'N'

								    #PARAMS_QUERY_PREVISTO_CARTAO
								    
								  ) AS ""Lancamento""   ";

        // Second branch: each boleto row joined back to its journal line on TransType, CreatedBy
        // and Line_ID, kept when status is 1, BalDueCred > 0 and the source is not canceled.
        // Applied sits at Debito's position with 0 for Credito, and TipoMovimento is 2 for credit
        // lines. Its own aliases, such as FlowType, are ignored in favour of the first branch's
        // names.
        return strSql;
    }

    /// <summary>
    /// Returns the payment-boleto subquery, keyed by source document type, entry and line under the
    /// names TransType, CreatedBy and Line_ID. Both variants expose the same column names, because
    /// the forecast joins and the second branch read them by name.
    /// </summary>
    private string ObterQueryBoletoPagamento()
    {
        // SAP variant: OBOE boletos with BoeStatus 'G' and BoeType 'O' whose OVPM payment is not
        // canceled and has no TransId (null or 0). Status is fixed at 1, 'Gerado'. AppliedSys is
        // summed per document line: two VPM2 rows of 40 and 60 for one line give Applied 100.
        // Situation and contract come from the add-on tables through BoeKey.
        var strQueryBoletoPagamento = @$"SELECT
								        T2.""InvType"" AS ""TransType"",
								        T2.""DocEntry"" AS ""CreatedBy"",
								        T2.""DocLine""  AS ""Line_ID"",
								        CT.""Codigo"" AS ""ContratoId"",
								        CT.""Descricao"" AS ""ContratoNome"",	  
								        1 AS ""BoeStatusId"",
								        'Gerado' AS ""BoeStatusName"", 
								        BC.""BoletoSituacao"" AS ""SituationId"",
								        BS.""Descricao"" AS ""SituationName"",    
							            T0.""DueDate"",    
							            T0.""CardCode"",
										T0.""PayMethCod"",
								        Sum(T2.""AppliedSys"") AS ""Applied""
								        FROM
								        ""OBOE"" T0
										        INNER JOIN
										        OVPM T1 ON T0.""PmntNum""=T1.""DocEntry"" AND T1.""Canceled""='N' AND ISNULL(T1.""TransId"",0)=0
										        INNER JOIN
										        VPM2 T2 ON T1.""DocEntry""=T2.""DocNum""
										        LEFT JOIN ""IV_IB_Pagamento"" BC ON BC.""BoletoId"" = T0.""BoeKey""
								LEFT JOIN ""IV_IB_ContratoDePagamento"" CT ON CT.""Codigo"" = BC.""CodigoDoContrato""
										        LEFT JOIN ""IV_IB_BoletoSituacao"" BS ON BS.""Id"" = BC.""BoletoSituacao""
										        WHERE T0.""BoeStatus""='G'
										        AND T0.""BoeType""='O'
										        GROUP BY T2.""InvType"",
										        T2.""DocEntry"",
										        T2.""DocLine"",
										        CT.""Codigo"" ,
										        CT.""Descricao"",                                                
										        BC.""BoletoSituacao"",
										        BS.""Descricao"",
										        T0.""DueDate"",
										        T0.""CardCode"",
										T0.""PayMethCod""";
                var configuracaoBoleto = _parametroPagamento;
                // The flag replaces the whole text rather than part of it; the null check cannot
                // fail after the constructor.
                if(configuracaoBoleto is not null && configuracaoBoleto.NaoUtilizarFuncionalidadeBoletosSap)
                {
                    // Add-on variant: payments with StatusId 1 only, one row per document,
                    // installment and boleto attributes. Applied is the sum of TotalAPagar plus
                    // the sum of ValorDoDesconto, so an installment of 90 to pay with a discount
                    // of 10 gives 100. The status name is still 'Gerado'.
                    strQueryBoletoPagamento = @$"SELECT
						                                T2.""TipoDocumento"" AS ""TransType"",
						                                T2.""DocumentoId"" AS ""CreatedBy"",
						                                T2.""ParcelaId""  AS ""Line_ID"",
							                            CT.""Codigo"" AS ""ContratoId"",
							                            CT.""Descricao"" AS ""ContratoNome"",	  
						                                T0.""StatusId"" AS ""BoeStatusId"",
						                                'Gerado' AS ""BoeStatusName"", 
							                            T0.""BoletoSituacao"" AS ""SituationId"",
						                                BS.""Descricao"" AS ""SituationName"",   
						                                T0.""Vencimento"" As ""DueDate"",
						                                T0.""ParceiroCodigo"" as ""CardCode"",
                                                        T0.""FormaDePagamento"" as ""PayMethCod"",
						                                (SUM(T2.""TotalAPagar"") + SUM(T2.""ValorDoDesconto"")) AS ""Applied""
						                                FROM
						                                   ""IV_IB_Pagamento"" T0
						                                        INNER JOIN ""IV_IB_PagamentoParcela"" T2 ON T2.""PagamentoCodigo"" = T0.""Codigo""
								                        LEFT JOIN  ""IV_IB_ContratoDePagamento"" CT ON CT.""Codigo"" = T0.""CodigoDoContrato""
										                LEFT JOIN  ""IV_IB_BoletoSituacao"" BS ON BS.""Id"" = T0.""BoletoSituacao""
						                                WHERE T0.""StatusId""=1	
						                                GROUP BY T2.""TipoDocumento"",
										                            T2.""DocumentoId"",
										                            T2.""ParcelaId"",
						                                CT.""Codigo"" ,
						                                CT.""Descricao"",   
						                                T0.""StatusId"",
						                                T0.""BoletoSituacao"",
						                                BS.""Descricao"",
						                                T0.""Vencimento"",
						                                T0.""ParceiroCodigo"" ,
                                                        T0.""FormaDePagamento"" ";

                }

        return strQueryBoletoPagamento;
    }

    /// <summary>
    /// Realized template: a wrapper over two branches, both with TipoFluxo 1, Data taken from
    /// RefDate and fixed boleto values of status 0 and situation -1. The first branch reads
    /// uncanceled lines (T0) of TransType 24 or 46. Each is paired through JCsh with every
    /// Finanse='Y' line of the same transaction on a different account, which becomes
    /// ContaTransacao. T4 and T5 follow reconciliations started by 24 or 46 to the reconciled
    /// lines, which supply the origin document and amounts.
    /// </summary>
    private string ObterQueryRealizadoSql()
    {
        // Debit and credit come from the reconciliation when one exists, else from the line
        // itself. Example: T0 debit 0 and credit 100 with no reconciliation gives Debit 0 and
        // Credit 100, so TipoMovimento is 1. With the same line reconciled against a debit line
        // for 80, T5 holds Credit 80, giving Debit 0, Credit 80. The outer TipoMovimento is 2
        // whenever Debit is above 0.
        var strSql = @$"SELECT * FROM (				
								  --- Valor Realizado de documentos Referente
								  SELECT
								    1 AS ""TipoFluxo"",
								    ""TransType"" AS ""TipoDocumento"",
								    ""CreatedBy"" AS ""DocumentoId"",
								    ""BaseRef"" AS ""NumeroDocumento"",
								    ""RefDate"" AS ""Data"",
								    ""TransId"" AS ""TransacaoId"",
								    ""Line_ID"" AS ""TransacaoLinha"",
									""AccountTrans"" AS ""ContaTransacao"",
									""SapAccountTransId"" AS ""IdContaTransacaoNoSap"",
									""AcctNameTrans"" AS ""ContaTransacaoNome"",
									(CASE WHEN ""Debit"">0 THEN 2 ELSE 1 END)  AS ""TipoMovimento"",
									""Debit"" AS ""Debito"",
									""Credit"" AS ""Credito"",
									""Account"" AS ""Conta"",
									""SapAccountId"" AS ""IdContaNoSap"",
									""AccountName"" AS ""ContaNome"",
									""ContraAct"" AS ""ContaContraPartida"",
									(SELECT MAX(PNC.""AcctName"") FROM
									 ( 
										SELECT
										""AcctCode"",
										""AcctName""
									    FROM OACT 
										UNION ALL
										SELECT 
										 ""CardCode"" AS ""AcctCode"",
										 ""CardName"" AS ""AcctName"" 
										FROM OCRD
									 ) PNC
										WHERE PNC.""AcctCode"" = ""ContraAct""
								    ) AS ""ContaContraPartidaNome"",
									""CardCode"" AS ""ParceiroCodigo"",
									""CardName"" AS ""ParceiroNome"",
									""CardFName"" AS ""ParceiroFantasia"",
									(SELECT MIN(CASE WHEN ISNULL(""TaxId4"",'') <> ''  THEN ""TaxId4"" ELSE  ""TaxId0"" END)
										FROM CRD7 
										WHERE
										""CardCode"" = ""PnCodigo"" AND 
										""AddrType"" = 'S' AND 
										(ISNULL(""TaxId0"", '') <> '' OR ISNULL(""TaxId4"", '') <> '')
								    ) AS ""ParceiroCnpjCpf"",
									""LineMemo"" AS ""ObservacaoDiario"",
								    ""SrcObjTyp"" AS ""TipoDocOrigem"",
								    ""SrcObjAbs"" AS ""DocOrigemId"",
								    ""Serial"" AS ""DocOrigemSerial"",
								    ""InstID"" AS ""DocOrigemParcela"",
								    ""TransIdOrigin"" AS ""TransacaoIdOrigem"",
								    ""TransIdOriginLine"" AS ""TransacaoOrigemLinha"",
								    ""Comments"" AS ""ObservacaoOrigem"",
								     0  AS ""BoletoStatus"",
								     'Não Informado' AS ""BoletoStatusNome"",
								     -1  AS ""BoletoSituacao"",
								     'Sem Situação' AS ""BoletoSituacaoNome"",
								     '' AS ""FormaDePagamento"",
									 ""BPLId""  AS ""FilialId"",
                                     ""BPLName""  AS ""FilialNome"",
								     ""CategoriaFinanceira"",
                                     ""CategoriaFinanceiraNome"",
									 ""Projeto"",
									 ""ProjetoNome"",
								     ""ItemFluxoCaixa"",
                                     ""ItemFluxoCaixaNome"",
									 ""CentroDeCusto"",
									 ""DataDocumento""
								FROM
								(SELECT
								    T0.""TransType"",
								    T0.""TransId"",
								    T0.""Line_ID"",
								    ISNULL(T0.""BaseRef"", '') AS ""BaseRef"",
								    T0.""CreatedBy"",
									T0.""Account"" ,
									T1.""ActId"" AS ""SapAccountId"",
									T1.""AcctName"" AS ""AccountName"",
									T0.""Account"" AS ""ContraAct"",
									ISNULL((CASE WHEN ISNULL(T2.""CardCode"",'') <>'' THEN T2.""CardCode"" ELSE T6.""CardCode"" END), T0.""ContraAct"") AS ""CardCode"",
									ISNULL((CASE WHEN ISNULL(T2.""CardCode"",'') <>'' THEN T2.""CardName"" ELSE T6.""CardName"" END), CP.""AcctName"") AS ""CardName"",
									ISNULL((CASE WHEN ISNULL(T2.""CardCode"",'') <>'' THEN T2.""CardFName"" ELSE T6.""CardFName"" END), CP.""AcctName"") AS ""CardFName"",
									(CASE WHEN ISNULL(T2.""CardCode"",'') <>'' THEN T2.""CardCode"" ELSE T6.""CardCode"" END) AS ""PnCodigo"",
									JCsh.""Account""  AS ""AccountTrans"",
									T7.""ActId"" AS ""SapAccountTransId"",
									T7.""AcctName"" AS ""AcctNameTrans"",
									T0.""LineMemo"",
									T0.""RefDate"",
									(CASE
										 WHEN T0.""TransType"" in ('24','46') AND ISNULL(T5.""Debit"",0)=0 AND ISNULL(T5.""Credit"",0)=0 THEN
										  T0.""Debit""
									 WHEN ISNULL(T5.""Debit"",0)=0 AND ISNULL(T5.""Credit"",0)=0 THEN
										  T0.""Credit""
									 WHEN ISNULL(T0.""Debit"",0)>0 AND ISNULL(T5.""Credit"",0)>0 THEN
										  0
										 WHEN T5.""Debit"">0 THEN
										  T5.""Debit""
										 ELSE
										 T0.""Debit""
										 END)  AS ""Debit"",
									(CASE
										 WHEN T0.""TransType"" in ('24','46') AND ISNULL(T5.""Debit"",0)=0 AND ISNULL(T5.""Credit"",0)=0 THEN
										  T0.""Credit""
									 WHEN ISNULL(T5.""Debit"",0)=0 AND ISNULL(T5.""Credit"",0) = 0 THEN
										  T0.""Debit""
									 WHEN ISNULL(T0.""Credit"",0)>0 AND ISNULL(T5.""Debit"",0) > 0 THEN
										  0
										 WHEN T5.""Credit"">0 THEN
										  T5.""Credit""
									   ELSE
									T0.""Credit""
									  END)  AS ""Credit"",
									ISNULL(T0.""BPLId"",0) AS ""BPLId"",
                                    ISNULL(T0.""BPLName"",'Sem Filial') AS ""BPLName"",
                                    ISNULL(ISNULL(TC.""Code"",TCP.""Code""),'#') As ""CategoriaFinanceira"",
                                    ISNULL(ISNULL(TC.""Name"",TCP.""Name""),'Sem Categoria Financeira') As ""CategoriaFinanceiraNome"",	
									ISNULL(ISNULL(PJ.""PrjCode"",PJ2.""PrjCode""),'#') As ""Projeto"",
                                    ISNULL(ISNULL(PJ.""PrjName"",PJ2.""PrjName""),'Sem Projeto') As ""ProjetoNome"",
									ISNULL(ISNULL(FL.""CFWId"",FL2.""CFWId""),0) AS ""ItemFluxoCaixa"",
                                    ISNULL(ISNULL(FL.""CFWName"",FL2.""CFWName""),'Sem Item de Fluxo de Caixa') AS ""ItemFluxoCaixaNome"",
									T4.""ReconNum"",
									T5.""TransId"" AS ""TransIdOrigin"",
									T5.""TransRowId"" AS ""TransIdOriginLine"",
									T5.""SrcObjTyp"",
									T5.""SrcObjAbs"",
									T8.""Serial"",
									T5.""InstID"",
									T8.""Comments"",
									T0.""ProfitCode"" AS ""CentroDeCusto"",
								    NULL As ""DataDocumento""
								FROM JDT1 T0
								  INNER JOIN
								  OACT T1 ON T0.""Account""=T1.""AcctCode""
								  LEFT JOIN
								  OCRD T2 ON T0.""ShortName"" =T2.""CardCode""
                                    LEFT JOIN ""@IB_CATEG_FIN"" TC ON TC.""Code"" = T2.""U_IB_Categ_Fin""
                                    LEFT JOIN OPRJ PJ ON PJ.""PrjCode"" = T0.""Project""
									LEFT JOIN OCFT CF ON CF.""JDTId"" = T0.""TransId"" AND CF.""JDTLineId""=T0.""Line_ID""  
									LEFT JOIN OCFW FL ON FL.""CFWId"" = CF.""CFWId"" 

                                    LEFT JOIN ""OACT"" CP ON T0.""Account""=CP.""AcctCode""
								    LEFT JOIN ""@IB_CATEG_FIN"" TCP ON TCP.""Code"" = CP.""U_IB_Categ_Fin""
									LEFT JOIN ((SELECT  ""DocEntry"", ""Canceled"", ""DocType"", ""ObjType"" FROM ORCT)
												UNION ALL
												(SELECT ""DocEntry"", ""Canceled"", ""DocType"", ""ObjType"" FROM OVPM)) CPR
												ON CPR.""DocEntry"" = T0.""CreatedBy"" AND CPR.""ObjType"" = T0.""TransType"" 
									LEFT JOIN
								  (SELECT
								 T1.""TransId"",
								 T1.""TransRowId"",
								 T1.""ReconNum""
								FROM ""OITR"" T0
								inner join
								""ITR1"" T1 ON T0.""ReconNum""=T1.""ReconNum""
								WHERE T0.""Canceled""!='C'
								 AND T0.""InitObjTyp"" in ('24','46')
								 AND T0.""InitObjTyp"" =T1.""SrcObjTyp""
								 ) T4 ON T0.""TransId""=T4.""TransId"" AND T0.""Line_ID""=T4.""TransRowId""
								LEFT JOIN
								(SELECT
								 T1.""TransId"",
								 T1.""TransRowId"",
								 T1.""ReconNum"",
								 (CASE WHEN T2.""DebCred""='D' THEN ISNULL(T1.""ReconSum"",0) ELSE 0 END) AS ""Credit"",
								 (CASE WHEN T2.""DebCred""='C' THEN ISNULL(T1.""ReconSum"",0) ELSE 0 END) AS ""Debit"",
								 T1.""SrcObjTyp"",
								 T1.""SrcObjAbs"",
								 T1.""InstID""
								FROM ""OITR"" T0
								inner join
								""ITR1"" T1 ON T0.""ReconNum""=T1.""ReconNum""
								inner join
								""JDT1"" T2 ON T2.""TransId""=T1.""TransId"" AND T2.""Line_ID""=T1.""TransRowId""
								WHERE T0.""Canceled""!='C'
								 AND T0.""InitObjTyp"" in ('24','46')
								 AND T0.""InitObjTyp"" !=T1.""SrcObjTyp""
								 ) T5 ON T4.""ReconNum""=T5.""ReconNum""
								  INNER JOIN
								(SELECT
								   T1.""TransId"",
								   T1.""Line_ID"",
								   T1.""Account""
								 FROM JDT1 T1
								WHERE T1.""Account"" IN (SELECT ""AcctCode"" FROM ""OACT"" WHERE ""Finanse""='Y')
								  #PARAMS_DATA_LANCTO
								  AND T1.""TransType"" in ('24','46')
								 ) JCsh ON T0.""TransId""=JCsh.""TransId"" AND JCsh.""Account""!=T0.""Account""
								LEFT JOIN
								  OCRD T6 ON T0.""ContraAct"" =T6.""CardCode""
								  INNER JOIN
								  OACT T7 ON JCsh.""Account""=T7.""AcctCode""
								  LEFT JOIN
								  (SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"",""U_IB_ItemFluxo"", ""Project"" FROM ""OINV"" 
									    UNION ALL
								   SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"",""U_IB_ItemFluxo"", ""Project"" FROM ""ODPI"" 
									    UNION ALL
								   SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"", ""U_IB_ItemFluxo"", ""Project"" FROM ""ODPO"" 
									    UNION ALL
								   SELECT ""ObjType"",""DocEntry"",""Serial"",""Comments"",""U_IB_ItemFluxo"", ""Project"" FROM ""OPCH"" ) T8 ON T5.""SrcObjTyp""=T8.""ObjType"" AND T5.""SrcObjAbs""=T8.""DocEntry""
                                   LEFT JOIN OCFW FL2 ON FL2.""CFWId"" = T8.""U_IB_ItemFluxo""
                                   LEFT JOIN OPRJ PJ2 ON PJ2.""PrjCode"" = T8.""Project""
								WHERE T0.""TransType"" IN ('24','46') AND ISNULL(CPR.""Canceled"", 'N') = 'N'
								 
								) Cash
								UNION ALL
								 --- Valor Realizado demais Lancamentos de Caixa
								  SELECT
								    1 AS ""FlowType"",
								    T1.""TransType"" AS ""TransType"",
								    T1.""CreatedBy"",
								    T1.""BaseRef"",
								    T1.""RefDate"",
								    T1.""TransId"",
								    T1.""Line_ID"",
									T1.""Account"" AS ""AccountTrans"",
									T2.""ActId"" AS ""SapAccountTransId"",
									T2.""AcctName"" AS ""AcctNameTrans"",
									(CASE WHEN T1.""Credit"">0 THEN 2 ELSE 1 END) ""TipoMovimento"",
									T1.""Credit"" AS ""Debit"",
									T1.""Debit"" AS ""Credit"",
									T1.""Account"" AS ""Account"",
									T2.""ActId"" AS ""SapAccountId"",
									T2.""AcctName"" AS ""AccountName"",
									T1.""ContraAct"",
								   (SELECT MAX(""AcctName"") FROM
									( 
										SELECT
										""AcctCode"",
										""AcctName""
									    FROM OACT 
										UNION ALL
										SELECT 
										 ""CardCode"" AS ""AcctCode"",
										 ""CardName"" AS ""AcctName"" 
										FROM OCRD
									 ) PNC
										WHERE PNC.""AcctCode"" = T1.""ContraAct""
								    ) AS ""ContaContraPartidaNome"",
									T1.""ContraAct"" AS ""CardCode"",
									(SELECT MAX(PNC.""AcctName"") FROM
									 ( 
										SELECT
										""AcctCode"",
										""AcctName""
									    FROM OACT 
										UNION ALL
										SELECT 
										 ""CardCode"" AS ""AcctCode"",
										 ""CardName"" AS ""AcctName"" 
										FROM OCRD
									 ) PNC
										WHERE PNC.""AcctCode"" = T1.""ContraAct""
								    ) AS ""CardName"",
									'' AS ""CardFName"",
									(SELECT MIN(CASE WHEN ISNULL(""TaxId4"",'') <> ''  THEN ""TaxId4"" ELSE  ""TaxId0"" END)
										FROM CRD7 
										WHERE
										""CardCode"" = T1.""ContraAct""  AND 
										""AddrType"" = 'S' AND 
										(ISNULL(""TaxId0"", '') <> '' OR ISNULL(""TaxId4"", '') <> '')
								    ) AS ""ParceiroCnpjCpf"",
									'' AS ""LineMemo"",
									'' AS ""SrcObjTyp"",
								    0 AS ""SrcObjAbs"",
								    0 AS ""Serial"",
								    0 AS ""InstID"",
								    T1.""TransId"" AS ""TransIdOrigin"",
								    T1.""Line_ID"" AS ""TransIdOriginLine"",
								    '' AS ""Comments"",
								    0 AS ""BoeStatusId"",
								    'Não Informado' AS ""BoeStatusName"",
								    -1 AS ""SituationId"",
								    'Sem Situação' AS ""SituationName"",
								    '' AS ""PayMethodCode"",
									ISNULL(T1.""BPLId"",0) AS ""BPLId"",
                                    ISNULL(T1.""BPLName"",'Sem Filial') AS ""BPLName"",
								    ISNULL(ISNULL(TC.""Code"",TCP.""Code""),'#') As ""CategoriaFinanceira"",
                                    ISNULL(ISNULL(TC.""Name"",TCP.""Name""),'Sem Categoria Financeira') As ""CategoriaFinanceiraNome"",					   
								    ISNULL(PRJ.""PrjCode"",'#') As ""Projeto"",
                                    ISNULL(PRJ.""PrjName"",'Sem Projeto') As ""ProjetoNome"",
									ISNULL(ISNULL(FL.""CFWId"",FL2.""CFWId""),0) AS ""ItemFluxoCaixa"",
									ISNULL(ISNULL(FL.""CFWName"",FL2.""CFWName""),'Sem Item de Fluxo de Caixa') AS ""ItemFluxoCaixaNome"",
									T1.""ProfitCode"" AS ""CentroDeCusto"",
								    NULL As ""DataDocumento""
								FROM ""JDT1"" T1
								LEFT JOIN OPRJ PRJ ON PRJ.""PrjCode"" = T1.""Project""
								 INNER JOIN
								   ""OACT"" T2 ON T1.""Account""=T2.""AcctCode""                                    
								     LEFT JOIN ""@IB_CATEG_FIN"" TC ON TC.""Code"" = T2.""U_IB_Categ_Fin""
									 LEFT JOIN OCFT CF ON CF.""JDTId"" = T1.""TransId"" AND CF.""JDTLineId""=T1.""Line_ID""  
									 LEFT JOIN OCFW FL ON FL.""CFWId"" = CF.""CFWId"" 
									 LEFT JOIN OCFW FL2 ON FL2.""CFWId"" = T2.""U_IB_ItemFluxo""     
                                
                                     LEFT JOIN ""OACT"" CP ON T1.""ContraAct""=CP.""AcctCode""
								     LEFT JOIN ""@IB_CATEG_FIN"" TCP ON TCP.""Code"" = CP.""U_IB_Categ_Fin""
								     LEFT JOIN ((SELECT  ""DocEntry"", ""Canceled"", ""DocType"", ""ObjType"" FROM ORCT)
												UNION ALL
												(SELECT ""DocEntry"", ""Canceled"", ""DocType"", ""ObjType"" FROM OVPM)) CPR
												ON CPR.""DocEntry"" = T1.""CreatedBy"" AND CPR.""ObjType"" = T1.""TransType"" 
                              WHERE				  
							       T1.""Account"" IN (SELECT ""AcctCode"" FROM ""OACT"" WHERE ""Finanse""='Y')
								  AND T1.""TransType"" #PARAMS_TIPO_DOCUMENTO
								  AND T1.""TransType"" NOT IN ('24','46')
								  AND ISNULL(CPR.""Canceled"", 'N') = 'N'

                                  #PARAMS_DATA_LANCTO

								  ) AS ""Lancamento""   ";

        // Second branch: every other Finanse='Y' line, with TransType not 24 or 46, narrowed by
        // #PARAMS_TIPO_DOCUMENTO and the RefDate fragment, skipping canceled receipts and
        // payments. Sides are swapped, so T1.Credit feeds Debito and T1.Debit feeds Credito, with
        // TipoMovimento 2 for credit lines. ContraAct serves as partner code, and its name is the
        // largest match among account and partner names.
        return strSql;
    }

    /// <summary>
    /// Turns result rows into AnaliseVisaoFluxo objects by column name and resolves each ordinal's
    /// property once per query through ordinalByProperty.
    /// </summary>
    private sealed class RowReader
    {
        /// <summary>
        /// Must be assigned before the first ReadRow; ObterDados sets a new dictionary for each
        /// query. An entry may hold null for a column that has no matching property.
        /// </summary>
        public Dictionary<int, System.Reflection.PropertyInfo> ordinalByProperty;

        /// <summary>
        /// Returns the cached property for the ordinal. Otherwise it looks up a public property
        /// whose name equals the column name, with the case-sensitive match of GetProperty, caches
        /// it and returns it. A column without such a property is cached as null and skipped on
        /// every later row.
        /// </summary>
        internal System.Reflection.PropertyInfo GetPropertyByOrdinal(AnaliseVisaoFluxo parcela, int ordinalId, System.Data.IDataReader dataAdapter)
        {
            if (ordinalByProperty.TryGetValue(ordinalId, out var propriedadeEmCache))
                return propriedadeEmCache;

            var nomeDaColuna = dataAdapter.GetName(ordinalId);
            var propriedade = parcela.GetType().GetProperty(nomeDaColuna);
            ordinalByProperty.Add(ordinalId, propriedade);
            return propriedade;
        }

        /// <summary>
        /// Creates one AnaliseVisaoFluxo per row and visits every column in ordinal order. Each
        /// column that has a property is converted to the property's type by ConvertExtentions.To
        /// and then assigned. Properties with no matching column keep their default values.
        /// </summary>
        internal AnaliseVisaoFluxo ReadRow(System.Data.IDataReader arg)
        {
            var analise = new AnaliseVisaoFluxo();
            for (var ordinal = 0; ordinal < arg.FieldCount; ordinal++)
            {
                var propriedade = GetPropertyByOrdinal(analise, ordinal, arg);
                if (propriedade is not null)
                    propriedade.SetValue(analise, ConvertExtentions.To(arg.GetValue(ordinal), propriedade.PropertyType), null);
            }
            return analise;
        }
    }
}
