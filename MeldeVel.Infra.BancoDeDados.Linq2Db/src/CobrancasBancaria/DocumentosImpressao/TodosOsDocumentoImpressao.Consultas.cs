/*
 * Builds linq2db queries, without running them, that list printable documents: one query per SAP
 * object type, merged across types, and one over open journal-entry lines, each carrying the
 * add-on's slip counters for the company. ObterQueryDoTipo and ObterQueryDocumentosPorLcmEmAberto
 * both read ObterQueryBoletosDosDocumentos and match slips to a row by type, id and instalment.
 * The optional filter expression is applied to the combined result, after the union or
 * concatenation. For the journal-entry path, EscopoFiltrosDocumento keeps its connection in
 * _conexaoDoEscopo for the span of one ObterPorFiltro call, and WithDataConnectionReadOnly fails
 * outside that span.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao;

/// <summary>
/// The query builders of the printable documents: the SAP documents of each type (header table,
/// its instalments "...6" and its billing address "...12"), with the partner, its own fiscal row,
/// the document model, the payment method and the counters of the add-on's slips of the document;
/// and the open journal-entry lines.
/// </summary>
public partial class TodosOsDocumentoImpressao
{
    /// <summary>
    /// The connection of the journal-entry scope, while ObterPorLcm runs ObterPorFiltro in it.
    /// </summary>
    private DataConnection? _conexaoDoEscopo;

    /// <summary>
    /// Every fiscal row of every partner, unfiltered; both callers narrow it to rows without an
    /// address code before joining.
    /// </summary>
    private IQueryable<DadosFiscaisDoParceiro> ObterQueryDadosFicaisParceiro(DataConnection db) =>
        ObterTabela<DadosFiscaisDoParceiro>(db);

    /// <summary>
    /// One row per document; several types are joined with Union, so a type given twice lists its
    /// documents once.
    /// </summary>
    private IQueryable<DocumentoImpressao> ObterQueryDocumentos(IEmpresaLocal empresaLocal, DataConnection db,
        IEnumerable<int> tipos, Expression<Func<DocumentoImpressao, bool>>? expressao)
    {
        // Each type gives its own query, and Aggregate folds them pairwise, so types A and B
        // become qA.Union(qB). ObterTiposInformados runs first, so Aggregate never sees an empty
        // sequence, on which it would throw.
        var query = ObterTiposInformados(tipos)
            .Select(tipo => ObterQueryDoTipo(empresaLocal, db, tipo, false, false))
            .Aggregate((anterior, proxima) => anterior.Union(proxima));

        // The filter is applied once to the merged query, so it works on the DocumentoImpressao
        // columns after every type has been projected.
        return expressao == null ? query : query.Where(expressao);
    }

    /// <summary>
    /// One row per instalment; several types are concatenated, so a type given twice lists its
    /// instalments twice.
    /// </summary>
    private IQueryable<DocumentoImpressao> ObterQueryDocumentosComParcela(IEmpresaLocal empresaLocal, DataConnection db,
        IEnumerable<int> tipos, Expression<Func<DocumentoImpressao, bool>>? expressao, bool origemRenegociacao)
    {
        // origemRenegociacao reaches only the slip query, where it decides whether
        // alternative-renegotiation slips count toward each instalment.
        var query = ObterTiposInformados(tipos)
            .Select(tipo => ObterQueryDoTipo(empresaLocal, db, tipo, true, origemRenegociacao))
            .Aggregate((anterior, proxima) => anterior.Concat(proxima));

        return expressao == null ? query : query.Where(expressao);
    }

    private static List<int> ObterTiposInformados(IEnumerable<int> tipos)
    {
        // A null sequence becomes a null list here, so null and empty input both fail with
        // ArgumentNullException.
        var lista = tipos?.ToList();
        if (lista == null || !lista.Any())
            throw new ArgumentNullException(nameof(tipos), "Tipos de Documentos não informados.");
        return lista;
    }

    /// <summary>
    /// The slips of the add-on for the company, one row per slip and document instalment (the slip
    /// itself, or its instalment rows for grouped slips). Cancelled slips are left out; the slips
    /// of an alternative renegotiation count only where the documents come from a renegotiation.
    /// </summary>
    private IQueryable<BoletoDoDocumento> ObterQueryBoletosDosDocumentos(IEmpresaLocal empresaLocal, DataConnection db, bool origemRenegociacao)
    {
        // The enum is turned into an int outside the query, so the comparison with boleto.Status
        // uses a plain number.
        var cancelado = (int)MeldeVel.Infra.Arquivos.CobrancaBancaria.StatusDeBoletoEnum.Cancelado;
        // The company is matched by its database name rather than by id, so every EmpresaLocal row
        // sharing the database of empresaLocal contributes its slips.
        var boletos =
            from boleto in ObterTabela<BoletoDeCobranca>(db, _bancoDeDadosAddon.BancoDeDados)
            join empresa in ObterTabela<EmpresaLocal>(db, _bancoDeDadosAddon.BancoDeDados) on boleto.EmpresaId equals empresa.Codigo
            where empresa.BancoDeDados == empresaLocal.BancoDeDados && boleto.Status != cancelado
                  && (origemRenegociacao || !boleto.BoletoRenegociacaoAlternativa)
            select boleto;

        // Slip-level rows take their document type, document and instalment from the slip itself.
        var doBoleto = boletos.Select(b => new BoletoDoDocumento
        {
            TipoDocumento = b.TipoDeDocumento, DocumentoId = b.DocumentoId, Parcela = b.ParcelaId, NrImpressao = b.NrImpressao,
            NrBoletoEnviado = b.NrBoletoEnviado, NrEmailEnviado = b.NrEmailEnviado, DataGeracaoBoleto = b.DataGeracaoBoleto, DataDeEnvio = b.DataDeEnvio
        });
        // A slip with instalment rows adds one row per instalment, each carrying the slip's
        // counters and dates, so a grouped slip counts toward every instalment it covers.
        var dasParcelas =
            from b in boletos
            join p in ObterTabela<BoletoDeCobrancaParcela>(db, _bancoDeDadosAddon.BancoDeDados) on b.Codigo equals p.BoletoId
            select new BoletoDoDocumento
            {
                TipoDocumento = p.TipoDocumento, DocumentoId = p.DocumentoId, Parcela = p.Parcela, NrImpressao = b.NrImpressao,
                NrBoletoEnviado = b.NrBoletoEnviado, NrEmailEnviado = b.NrEmailEnviado, DataGeracaoBoleto = b.DataGeracaoBoleto, DataDeEnvio = b.DataDeEnvio
            };

        // Union drops rows that are equal in every column, so a slip listed both by itself and
        // through an identical instalment row is counted once.
        return doBoleto.Union(dasParcelas);
    }

    private IQueryable<DocumentoImpressao> ObterQueryDoTipo(IEmpresaLocal empresaLocal, DataConnection db, int tipo, bool comParcela, bool origemRenegociacao)
    {
        // The header table name comes from the object type, and the instalment and address tables
        // are derived from it by dropping its first character and adding a suffix, so a header
        // named OABC gives ABC6 and ABC12.
        var tabela = TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(tipo);
        var tabelaDeParcelas = tabela.Substring(1) + "6";
        var tabelaDeEnderecos = tabela.Substring(1) + "12";

        // Documents whose Cancelado is "Y" are left out of every listing built from this type.
        var documentos = ObterTabela<DocumentoDoSap>(db).TableName(tabela).Where(d => d.Cancelado != "Y");
        // Ids returned here switch DocumentoTipo to TipoDeNotaDeEntregaFutura below, while
        // TipoDoObjetoDoSap keeps the real type.
        var idsDeEntregaFutura = ObterQueryDeIdsDeNotaDeEntregaFutura(db, tabela);
        // Built again for each type, so each type's query carries its own copy of the slip
        // subquery.
        var boletos = ObterQueryBoletosDosDocumentos(empresaLocal, db, origemRenegociacao);
        // Only fiscal rows without an address code are joined, so a partner with several address
        // rows does not repeat its documents.
        var dadosFiscais = ObterQueryDadosFicaisParceiro(db).Where(f => f.CodigoDoEndereco == null || f.CodigoDoEndereco == string.Empty);

        // The tables are taken before the query: linq2db does not call ObterTabela inside its expression.
        var parcelas = ObterTabela<ParcelaDoDocumentoDoSap>(db).TableName(tabelaDeParcelas);
        var parceiros = ObterTabela<Parceiro>(db);
        var modelos = ObterTabela<ModeloDoDocumentoSap>(db);
        var formas = ObterTabela<FormaDePagamento>(db);
        var enderecos = ObterTabela<DocumentoDoSapEnderecoPagamento>(db).TableName(tabelaDeEnderecos);

        // Every join is a left join through DefaultIfEmpty, so a document missing a partner,
        // model, payment method or address still appears with those columns null. When comParcela
        // is false the instalment predicate is always false, p is null, and each document yields
        // one row with parcelaId 0. When it is true, a document with three instalments yields
        // three rows, and one with no instalments is dropped by the where clause. The slip
        // counters are correlated subqueries on type, document and, only per instalment,
        // parcelaId.
        var query =
            from d in documentos
            from p in parcelas.Where(p => comParcela && p.DocEntry == d.DocumentoId).DefaultIfEmpty()
            from parceiro in parceiros.Where(x => x.Codigo == d.ParceiroCodigo).DefaultIfEmpty()
            from fiscal in dadosFiscais.Where(f => f.CodigoDoParceiro == d.ParceiroCodigo).DefaultIfEmpty()
            from modelo in modelos.Where(m => m.ModeloId == d.ModeloId).DefaultIfEmpty()
            from forma in formas.Where(f => f.Codigo == d.FormaDePagamento).DefaultIfEmpty()
            from endereco in enderecos.Where(e => e.DocumentoId == d.DocumentoId).DefaultIfEmpty()
            where !comParcela || p != null
            let parcelaId = comParcela ? p.InstlmntID : 0
            let doDocumento = boletos.Where(b => b.TipoDocumento == tipo && b.DocumentoId == d.DocumentoId && (!comParcela || b.Parcela == parcelaId))
            let quantidadeDeBoletos = doDocumento.Count()
            select new DocumentoImpressao
            {
                // In per-instalment mode the due date, totals, balance and withholding come from
                // p, and in per-document mode from the header: with InsTotal 100 and PaidToDate 30
                // the instalment balance is 70. DataGeracaoBoleto is the latest slip date,
                // DateTime.MinValue when the instalment has no slip, and null per document.
                // QuantidadeGerarBoleto is 1 only when no slip matched, and GerarBoleto and
                // NaoGeraBoleto are both false per document.
                DocumentoId = d.DocumentoId,
                DocumentoTipo = idsDeEntregaFutura.Contains(d.DocumentoId) ? TipoDeNotaDeEntregaFutura : tipo,
                TipoDoObjetoDoSap = tipo,
                ParcelaId = parcelaId,
                SequenciaId = d.SequenciaId,
                Numero = d.NumeroDocumento,
                NumeroSerial = d.NumeroSerial,
                NumeroRefCliente = d.NumeroRefCliente,
                Serie = d.Serie,
                NumeroNfse = d.NumeroNfeNfse,
                NumeroDaFatura = d.NumeroDaFatura,
                NumeroDaRota = d.NumeroDaRota,
                Status = d.Status,
                Parcelas = d.NrParcelas,
                DataDoDocumento = d.DataDoDocumento,
                DataLancamento = d.DataDoLancamento,
                DataVencimento = comParcela ? p.DueDate : d.DataDeVencimento,
                DataGeracaoBoleto = comParcela ? doDocumento.Max(b => (DateTime?)b.DataGeracaoBoleto) ?? DateTime.MinValue : null,
                DataDeEnvio = doDocumento.Max(b => (DateTime?)b.DataDeEnvio),
                ParceiroCodigo = d.ParceiroCodigo,
                ParceiroNome = d.ParceiroNome,
                ParceiroFantasia = parceiro.NomeFantasia,
                ParceiroEstado = parceiro.EstadoUf,
                EstadoUf = parceiro.EstadoUf,
                GrupoDoParceiro = parceiro.Grupo,
                ParceiroCnpj = fiscal.Cnpj,
                ParceiroCpf = fiscal.Cpf,
                FilialCodigo = d.FilialId,
                ModeloId = d.ModeloId,
                ModeloCodigo = modelo.Codigo,
                Projeto = d.Projeto,
                FormaDePagamento = d.FormaDePagamento,
                FormaDePagamentoDaParcela = comParcela ? p.FormaDePagamento : null,
                CodigoDoMeioDePagamento = forma.CodigoDoMeioDeDePagamento,
                CondicaoDePagamentoCodigo = d.CondicaoDePagamentoCodigo,
                CodigoVendedor = d.CodigoVendendor,
                Observacao = d.Observacao,
                ObservacaoAbertura = d.ObservacaoAbertura,
                ObservacaoEncerramento = d.ObservacaoEncerramento,
                InformacaoCobranca = comParcela ? p.InformacaoCobranca : null,
                MoedaCodigo = d.MoedaCodigo,
                TaxaMoeda = d.TaxaMoeda,
                TotalDaParcela = comParcela ? p.InsTotal : d.ValorTotal,
                TotalDaParcelaFc = comParcela ? p.InsTotalFC : 0,
                TotalDocumento = d.ValorTotal,
                ValorTotalFc = d.ValorTotalFc,
                SaldoDaParcela = comParcela ? p.InsTotal - p.PaidToDate : d.ValorTotal - d.PagoAteData,
                SaldoDaParcelaFc = comParcela ? p.InsTotalFC - p.PaidFC : d.ValorTotalFc,
                SaldoDocumento = d.ValorTotal - d.PagoAteData,
                SaldoDocumentoFc = d.ValorTotalFc,
                ImpostoRetidoNoPagamento = comParcela ? p.WTSum : 0,
                TotalImpostoRetidoNoPagamento = comParcela ? p.WTSum : 0,
                ContaControle = d.ContaControle,
                TipoDeItemServicoId = d.TipoDeItemServicoId,
                TipoDeTransporte = d.TipoDeTransporte,
                CodEstadoEnderecoCobranca = endereco.Estado,
                CodMunicipioEnderecoCobranca = endereco.CodMunicipio,
                BloqueioDePagamento = d.BloqueioDePagamento == "Y",
                PdfModelo2122Gerado = d.PdfModelo2122Gerado,
                StatusBoleto = d.StatusBoleto,
                StatusBoletoServico = d.StatusBoletoServico,
                StatusDanfe = d.StatusDanfe,
                StatusXml = d.StatusXml,
                BoletoSalvo = d.BoletoSalvo == 1,
                BoletoImpresso = doDocumento.Sum(b => b.NrImpressao) > 0,
                BoletoGeradoPeloServico = d.BoletoGeradoPeloServico == 1,
                NfeImpresso = d.NrImpressaoNfeNfse > 0,
                NaoGeraBoleto = comParcela && p.GerarBoleto == '0',
                GeracaoAutomaticaBoleto = d.GeracaoAutomaticaBoleto == 1,
                GerarBoleto = comParcela && p.GerarBoleto != '0',
                NrTentativaGerarBoleto = d.NrTentativaGerarBoleto,
                NrImpressaoNfeNfse = d.NrImpressaoNfeNfse,
                QuantidadeDeBoleto = quantidadeDeBoletos,
                QuantidadeDeBoletoImpresso = doDocumento.Sum(b => b.NrImpressao),
                QuantidadeBoletoEnviado = doDocumento.Sum(b => b.NrBoletoEnviado),
                QuantidadeEmailEnviado = doDocumento.Sum(b => b.NrEmailEnviado),
                QuantidadeGerarBoleto = quantidadeDeBoletos < 1 ? 1 : 0
            };

        // Nothing runs here; the query executes only when the merged result is enumerated.
        return query;
    }

    /// <summary>
    /// Journal-entry lines of partners with a balance still open (debit less credit, negative for a
    /// credit balance), with the counters of their slips.
    /// </summary>
    private IQueryable<DocumentoImpressao> ObterQueryDocumentosPorLcmEmAberto(IEmpresaLocal empresaLocal, DataConnection db,
        Expression<Func<DocumentoImpressao, bool>>? expressaoDeFiltros)
    {
        // false leaves alternative-renegotiation slips out of the journal-entry counters.
        var boletos = ObterQueryBoletosDosDocumentos(empresaLocal, db, false);
        var dadosFiscais = ObterQueryDadosFicaisParceiro(db).Where(f => f.CodigoDoEndereco == null || f.CodigoDoEndereco == string.Empty);

        // Inner joins keep only lines whose partner code exists in the partner table, while the
        // fiscal row stays optional. Lines whose open debit and credit balances cancel out are
        // skipped: SaldoDebito 120 and SaldoCredito 20 give saldo 100, and the line is kept. Slips
        // are matched by the entry's object type, its TransacaoId, and the line's LinhaId in the
        // slip's instalment column.
        var query =
            from lancamento in ObterTabela<LancamentoContabil>(db)
            join linha in ObterTabela<LancamentoContabilLinha>(db) on lancamento.TransacaoId equals linha.TransacaoId
            join parceiro in ObterTabela<Parceiro>(db) on linha.ParceiroCodigo equals parceiro.Codigo
            from fiscal in dadosFiscais.Where(f => f.CodigoDoParceiro == parceiro.Codigo).DefaultIfEmpty()
            let saldo = linha.SaldoDebito - linha.SaldoCredito
            where saldo != 0
            let doLancamento = boletos.Where(b => b.TipoDocumento == lancamento.TipoObjeto && b.DocumentoId == lancamento.TransacaoId && b.Parcela == linha.LinhaId)
            let quantidadeDeBoletos = doLancamento.Count()
            select new DocumentoImpressao
            {
                // Each line is shaped as a one-instalment document: the transaction id fills
                // DocumentoId, Numero and NumeroSerial, SequenciaId is -1, and saldo fills the
                // document total, the instalment total and the instalment balance alike.
                // GerarBoleto is true, and QuantidadeGerarBoleto is 1, only while no slip matched
                // the line.
                DocumentoId = lancamento.TransacaoId,
                DocumentoTipo = lancamento.TipoDocumento,
                TipoDoObjetoDoSap = lancamento.TipoObjeto,
                TipoLancamento = lancamento.TipoDocumento,
                ParcelaId = linha.LinhaId,
                SequenciaId = -1,
                Numero = lancamento.TransacaoId,
                NumeroSerial = lancamento.TransacaoId,
                NumeroRefCliente = lancamento.Referencia,
                NumeroDaFatura = lancamento.NumeroDaFatura,
                Status = lancamento.Status,
                Parcelas = 1,
                DataDoDocumento = lancamento.DataReferencia,
                DataLancamento = lancamento.DataLancamento,
                DataVencimento = linha.DataVencimento,
                DataGeracaoBoleto = doLancamento.Max(b => (DateTime?)b.DataGeracaoBoleto) ?? DateTime.MinValue,
                DataDeEnvio = doLancamento.Max(b => (DateTime?)b.DataDeEnvio),
                ParceiroCodigo = parceiro.Codigo,
                ParceiroNome = parceiro.RazaoSocial,
                ParceiroFantasia = parceiro.NomeFantasia,
                ParceiroEstado = parceiro.EstadoUf,
                EstadoUf = parceiro.EstadoUf,
                GrupoDoParceiro = parceiro.Grupo,
                ParceiroCnpj = fiscal.Cnpj,
                ParceiroCpf = fiscal.Cpf,
                FilialCodigo = linha.FilialId,
                Projeto = lancamento.Projeto,
                Observacao = linha.Historico,
                InformacaoCobranca = linha.InformacaoCobranca,
                Ref1Lancamento = linha.Referencia1,
                ContaControle = linha.ContaContabil,
                MoedaCodigo = lancamento.MoedaCodigo,
                TaxaMoeda = lancamento.TaxaMoeda,
                TotalDocumento = saldo,
                TotalDaParcela = saldo,
                SaldoDaParcela = saldo,
                TotalDaParcelaFc = linha.ValorDebitoEstrangeiro - linha.ValorCreditoEstrangeiro,
                ValorTotalFc = linha.ValorDebitoEstrangeiro - linha.ValorCreditoEstrangeiro,
                SaldoDaParcelaFc = linha.SaldoEstrangeiro,
                GerarBoleto = quantidadeDeBoletos < 1,
                QuantidadeGerarBoleto = quantidadeDeBoletos < 1 ? 1 : 0,
                QuantidadeDeBoleto = quantidadeDeBoletos,
                QuantidadeDeBoletoImpresso = doLancamento.Sum(b => b.NrImpressao),
                QuantidadeBoletoEnviado = doLancamento.Sum(b => b.NrBoletoEnviado),
                QuantidadeEmailEnviado = doLancamento.Sum(b => b.NrEmailEnviado),
                BoletoImpresso = doLancamento.Sum(b => b.NrImpressao) > 0
            };

        // The same filter expressions used for SAP documents apply here to the projected
        // journal-entry rows.
        return expressaoDeFiltros == null ? query : query.Where(expressaoDeFiltros);
    }

    /// <summary>
    /// Runs a read on the connection of the journal-entry scope (ObterPorLcm).
    /// </summary>
    private T WithDataConnectionReadOnly<T>(Func<DataConnection, T> consulta) =>
        consulta(_conexaoDoEscopo ?? throw new InvalidOperationException("A consulta por lançamento roda dentro de ObterPorLcm."));

    /// <summary>
    /// The filters and company of one journal-entry lookup, run on the lookup's connection.
    /// </summary>
    private sealed class EscopoFiltrosDocumento
    {
        /// <summary>
        /// Defaults to no filter, so ObterDocumentosFiltrados passes an empty array to
        /// ObterPorFiltro unless the caller sets it.
        /// </summary>
        public IFiltraDocumentoImpressao[] filtros = Array.Empty<IFiltraDocumentoImpressao>();
        /// <summary>
        /// Repositorio and empresaLocal must be set before ObterDocumentosFiltrados runs; their
        /// null! initial values only silence the nullable checks.
        /// </summary>
        public TodosOsDocumentoImpressao Repositorio = null!;
        public IEmpresaLocal empresaLocal = null!;

        public List<DocumentoImpressao> ObterDocumentosFiltrados(DataConnection db)
        {
            // The connection is stored on the repository instance, so WithDataConnectionReadOnly
            // uses db for as long as ObterPorFiltro runs.
            Repositorio._conexaoDoEscopo = db;
            try
            {
                return Repositorio.ObterPorFiltro(empresaLocal, filtros);
            }
            finally
            {
                // Cleared in finally, even when ObterPorFiltro throws, so a later call outside
                // this scope fails in WithDataConnectionReadOnly instead of reusing db.
                Repositorio._conexaoDoEscopo = null;
            }
        }
    }

    /// <summary>
    /// One slip of a document instalment, as the counters read it.
    /// </summary>
    private sealed class BoletoDoDocumento
    {
        /// <summary>
        /// The SAP object type, matched against the type of the document or journal entry.
        /// </summary>
        public int TipoDocumento { get; set; }
        public int DocumentoId { get; set; }
        /// <summary>
        /// The instalment id for documents; for journal entries it is compared with the line's
        /// LinhaId.
        /// </summary>
        public int Parcela { get; set; }
        /// <summary>
        /// Times printed, summed per row into QuantidadeDeBoletoImpresso; any print sets
        /// BoletoImpresso.
        /// </summary>
        public int NrImpressao { get; set; }
        public int NrBoletoEnviado { get; set; }
        public int NrEmailEnviado { get; set; }
        /// <summary>
        /// This is not nullable, so the queries cast it to DateTime? before Max to get null when no
        /// slip matches.
        /// </summary>
        public DateTime DataGeracaoBoleto { get; set; }
        public DateTime DataDeEnvio { get; set; }
    }
}
