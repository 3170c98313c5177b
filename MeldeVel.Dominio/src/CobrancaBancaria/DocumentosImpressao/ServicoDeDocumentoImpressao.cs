/*
 * Loads print documents (DocumentoImpressao) for a company from a repository and enriches them
 * before boleto, DANFE and e-mail processing use them. Each public query first turns a
 * FiltroDocumentoImpressao into a list of filter objects in ObterFiltros and passes that array to
 * the repository. The results are then adjusted: balances are reduced by retained tax, the
 * partner's CPF/CNPJ registration is derived, display labels are optionally filled from lookup
 * tables, and NFS-e serials are fetched per branch. ObterDocumentosParaProcesso builds its own
 * filter for a service process, restricts branches, narrows models and authorization state, and
 * maps the result into DocumentoOuParcela records. The filter objects are injected once and held
 * in fields, and every ObterFiltros call overwrites their properties, so a built list reflects the
 * settings of the call that built it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Municipios;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;

/// <summary>
/// Serviço Para buscar pelo Model DocumentoImpressao
/// </summary>
public class ServicoDeDocumentoImpressao : IServicoDeDocumentoImpressao
{
	/// <summary>
	/// Threshold for the balance and tax checks and for the StatusId test; values at or below it
	/// mean there is nothing to adjust or no filter to add.
	/// </summary>
	private const int NumeroZero = 0;
    /// <summary>
    /// Repository that runs the actual queries; every public query method gets its rows from one of
    /// its ObterPor, ObterPorLcm or ObterPorLcmEmAberto calls.
    /// </summary>
    private readonly ITodosOsDocumentoImpressao _todosOsDocumentoImpressao;
    /// <summary>
    /// Each filter field from here on holds one injected instance. ObterFiltros sets its properties
    /// and adds it to the list only when the matching criterion is present, so the same object is
    /// reused across calls.
    /// </summary>
    private readonly IFiltraDocumentoImpressaoPorTipo _filtraDocumentoImpressaoPorTipo;
    private readonly IFiltraDocumentoImpressaoPorLimitarLinha _filtraDocumentoImpressaoPorLimitarLinha;
    private readonly IServicoDeDanfeXml _servicoDeDanfeXml;
    private readonly IFiltraDocumentoImpressaoPorParceiro _filtraDocumentoImpressaoPorParceiro;
    private readonly IFiltraDocumentoImpressaoPorProjeto _filtraDocumentoImpressaoPorProjeto;
    private readonly IFiltraDocumentoImpressaoPorSerial _filtraDocumentoImpressaoPorSerial;
    private readonly IFiltraDocumentoImpressaoPorServico _filtraDocumentoImpressaoPorServico;
    private readonly IFiltraDocumentoImpressaoPorStatus _filtraDocumentoImpressaoPorStatus;
    private readonly IFiltraDocumentoImpressaoPorBoletoGerado _filtraDocumentoImpressaoPorBoletoGerado;
    private readonly IFiltraDocumentoImpressaoPorComValor _filtraDocumentoImpressaoPorComValor;
    private readonly IFiltraDocumentoImpressaoPorDataDoDocumento _filtraDocumentoImpressaoPorDataDoDocumento;
    private readonly IFiltraDocumentoImpressaoPorDocumentoIds _filtraDocumentoImpressaoPorDocumentoId;
    private readonly IFiltraDocumentoImpressaoPorExibirParcela _filtraDocumentoImpressaoPorExibirParcela;
    private readonly IFiltraDocumentoImpressaoPorFilial _filtraDocumentoImpressaoPorFilial;
    private readonly IFiltraDocumentoImpressaoPorFormaDePagamento _filtraDocumentoImpressaoPorFormaDePagamento;
    private readonly IFiltraDocumentoImpressaoPorModelo _filtraDocumentoImpressaoPorModelo;
    private readonly IFiltraDocumentoImpressaoPorDataDeVencimento _filtraDocumentoImpressaoPorDataDeVencimento;
    private readonly IFiltraDocumentoImpressaoPorStatusBoleto _filtraDocumentaoImpressaoPorStatusBoleto;
    /// <summary>
    /// Resolves EmpresaLocal records by branch codes, by database or by company codes. It is used
    /// to pick the company for each branch in NFS-e lookups and to set EmpresaId in mapped records.
    /// </summary>
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
    private readonly IFiltraDocumentoImpressaoPorNumeroRota _filtraDocumentoImpressaoPorNumeroRota;
    private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
    private readonly IFiltraDocumentoImpressaoPorTipoDeFormaPagamento _filtraDocumentoImpressaoPorTipoDeFormaPagamento;
    private readonly IFiltraDocumentoImpressaoPorUfEnderecoCobranca _filtraDocumentoImpressaoPorUfEnderecoCobranca;
    private readonly IFiltraDocumentoImpressaoPorMunicipioEnderecoCobranca _filtraDocumentoImpressaoPorMunicipioEnderecoCobranca;
    private readonly IFiltraDocumentoImpressaoPorNumerosSerial _filtraDocumentoImpressaoPorNumerosSerial;
    private readonly IFiltraDocumentoImpressaoPorCodigoVendedor _filtraDocumentoImpressaoPorCodigoVendendor;
    private readonly IFiltraDocumentoImpressaoPorModeloCodigos _filtraDocumentoImpressaoPorModeloCodigos;
    /// <summary>
    /// Queried for contract labels in PreencherCombos and for contract-linked companies when
    /// widening the branch filter.
    /// </summary>
    private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
    private readonly IServicoDeFilial _servicoDeFilial;
    /// <summary>
    /// These lookup repositories return whole tables for one database and are read only inside
    /// PreencherCombos.
    /// </summary>
    private readonly ITodosOsSboProjeto _todosOsSboProjeto;
    private readonly ITodosOsModeloDeDocumentoDoSap _todosOsModeloDeDocumentoDoSap;
    private readonly ITodosOsSboEstado _todosOsSboEstado;
    private readonly ITodosOsTipoDeTransporteSap _todosOsTipoDeTransporteSap;
    private readonly ITodoOsSboMunicipio _todoOsSboMunicipio;
    private readonly IFiltraDocumentoImpressaoPorGrupoParceiro _filtraDocumentoImpressaoPorGrupoParceiro;
    private readonly IFiltraDocumentoImpressaoPorOrigemRenegociacao _filtraDocumentoImpressaoPorOrigemRenegociacao;
    private readonly IFiltraDocumentoImpressaoPorDataDoLancamento _filtraDocumentoImpressaoPorDataDoLancamento;
    private readonly IServicoDeConfiguracoesGerais _servicoDeConfiguracoesGerais;
    private readonly IFiltraDocumentoImpressaoPorParceiroCodigos _filtraDocumentoImpressaoPorParceiroCodigos;
    private readonly IFiltraDocumentoImpressaoPorNumeroNfeNfse _filtraDocumentoImpressaoPorNumeroNfeNfse;
    private readonly IFiltraDocumentoImpressaoComSaldoDaParcela _filtraDocumentoImpressaoComSaldoDaParcela;
    /// <summary>
    /// Written into DocumentoOuParcela.ParcelaId by ObterDocumentosOuParcela in place of the real
    /// parcel id whenever exibirParcelas is false.
    /// </summary>
    public int BoletoAgrupadoParcelaId => -1;

    /// <summary>
    /// Constructor para a Classe ServicoDeDocumentoImpressao
    /// </summary>
    public ServicoDeDocumentoImpressao(ITodosOsDocumentoImpressao todosOsDocumentoImpressao, IFiltraDocumentoImpressaoPorBoletoGerado filtraDocumentoImpressaoPorBoletoGerado, IFiltraDocumentoImpressaoPorComValor filtraDocumentoImpressaoPorComValor, IFiltraDocumentoImpressaoPorDataDoDocumento filtraDocumentoImpressaoPorDataDoDocumento, IFiltraDocumentoImpressaoPorDocumentoIds filtraDocumentoImpressaoPorDocumentoId, IFiltraDocumentoImpressaoPorExibirParcela filtraDocumentoImpressaoPorExibirParcela, IFiltraDocumentoImpressaoPorFilial filtraDocumentoImpressaoPorFilial, IFiltraDocumentoImpressaoPorFormaDePagamento filtraDocumentoImpressaoPorFormaDePagamento, IFiltraDocumentoImpressaoPorModelo filtraDocumentoImpressaoPorModelo, IFiltraDocumentoImpressaoPorParceiro filtraDocumentoImpressaoPorParceiro, IFiltraDocumentoImpressaoPorProjeto filtraDocumentoImpressaoPorProjeto, IFiltraDocumentoImpressaoPorSerial filtraDocumentoImpressaoPorSerial, IFiltraDocumentoImpressaoPorServico filtraDocumentoImpressaoPorServico, IFiltraDocumentoImpressaoPorStatus filtraDocumentoImpressaoPorStatus, IFiltraDocumentoImpressaoPorTipo filtraDocumentoImpressaoPorTipo, IFiltraDocumentoImpressaoPorLimitarLinha filtraDocumentoImpressaoPorLimitarLinha, IServicoDeDanfeXml servicoDeDanfeXml, IFiltraDocumentoImpressaoPorDataDeVencimento filtraDocumentoImpressaoPorDataDeVencimento, IServicoDeEmpresaLocal servicoDeEmpresaLocal, IFiltraDocumentoImpressaoPorNumeroRota filtraDocumentoImpressaoPorNumeroRota, IDetalhesDaEmpresa detalhesDaEmpresa, IFiltraDocumentoImpressaoPorTipoDeFormaPagamento filtraDocumentoImpressaoPorTipoDeFormaPagamento, IFiltraDocumentoImpressaoPorUfEnderecoCobranca filtraDocumentoImpressaoPorUfEnderecoCobranca, IFiltraDocumentoImpressaoPorMunicipioEnderecoCobranca filtraDocumentoImpressaoPorMunicipioEnderecoCobranca, IFiltraDocumentoImpressaoPorNumerosSerial filtraDocumentoImpressaoPorNumerosSerial, IFiltraDocumentoImpressaoPorCodigoVendedor filtraDocumentoImpressaoPorCodigoVendendor, IFiltraDocumentoImpressaoPorModeloCodigos filtraDocumentoImpressaoPorModeloCodigos, IFiltraDocumentoImpressaoPorStatusBoleto filtraDocumentoImpressaoPorStatusBoleto, IServicoDeContratoBancario servicoDeContratoBancario, IServicoDeFilial servicoDeFilial, ITodosOsSboProjeto todosOsSboProjeto, ITodosOsModeloDeDocumentoDoSap todosOsModeloDeDocumentoDoSap, ITodoOsSboMunicipio todoOsSboMunicipio, ITodosOsSboEstado todosOsSboEstado, ITodosOsTipoDeTransporteSap todosOsTipoDeTransporteSap, IFiltraDocumentoImpressaoPorGrupoParceiro filtraDocumentoImpressaoPorGrupoParceiro, IFiltraDocumentoImpressaoPorOrigemRenegociacao filtraDocumentoImpressaoPorOrigemRenegociacao, IFiltraDocumentoImpressaoPorDataDoLancamento filtraDocumentoImpressaoPorDataDoLancamento, IServicoDeConfiguracoesGerais servicoDeConfiguracoesGerais, IFiltraDocumentoImpressaoPorParceiroCodigos filtraDocumentoImpressaoPorParceiroCodigos, IFiltraDocumentoImpressaoPorNumeroNfeNfse filtraDocumentoImpressaoPorNumeroNfeNfse, IFiltraDocumentoImpressaoComSaldoDaParcela filtraDocumentoImpressaoComSaldoDaParcela)
    {
        _todosOsDocumentoImpressao = todosOsDocumentoImpressao;
		_filtraDocumentoImpressaoPorTipo = filtraDocumentoImpressaoPorTipo;
		_filtraDocumentoImpressaoPorLimitarLinha = filtraDocumentoImpressaoPorLimitarLinha;
		_servicoDeDanfeXml = servicoDeDanfeXml;
        _filtraDocumentoImpressaoPorParceiro = filtraDocumentoImpressaoPorParceiro;
        _filtraDocumentoImpressaoPorProjeto = filtraDocumentoImpressaoPorProjeto;
        _filtraDocumentoImpressaoPorSerial = filtraDocumentoImpressaoPorSerial;
        _filtraDocumentoImpressaoPorServico = filtraDocumentoImpressaoPorServico;
        _filtraDocumentoImpressaoPorStatus = filtraDocumentoImpressaoPorStatus;
        _filtraDocumentoImpressaoPorBoletoGerado = filtraDocumentoImpressaoPorBoletoGerado;
        _filtraDocumentoImpressaoPorComValor = filtraDocumentoImpressaoPorComValor;
        _filtraDocumentoImpressaoPorDataDoDocumento = filtraDocumentoImpressaoPorDataDoDocumento;
        _filtraDocumentoImpressaoPorDocumentoId = filtraDocumentoImpressaoPorDocumentoId;
        _filtraDocumentoImpressaoPorExibirParcela = filtraDocumentoImpressaoPorExibirParcela;
        _filtraDocumentoImpressaoPorFilial = filtraDocumentoImpressaoPorFilial;
        _filtraDocumentoImpressaoPorFormaDePagamento = filtraDocumentoImpressaoPorFormaDePagamento;
        _filtraDocumentoImpressaoPorModelo = filtraDocumentoImpressaoPorModelo;
		_filtraDocumentoImpressaoPorDataDeVencimento = filtraDocumentoImpressaoPorDataDeVencimento;
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
		_filtraDocumentoImpressaoPorNumeroRota = filtraDocumentoImpressaoPorNumeroRota;
        _detalhesDaEmpresa = detalhesDaEmpresa;
        _filtraDocumentoImpressaoPorTipoDeFormaPagamento = filtraDocumentoImpressaoPorTipoDeFormaPagamento;
        _filtraDocumentoImpressaoPorUfEnderecoCobranca = filtraDocumentoImpressaoPorUfEnderecoCobranca;
        _filtraDocumentoImpressaoPorMunicipioEnderecoCobranca = filtraDocumentoImpressaoPorMunicipioEnderecoCobranca;
        _filtraDocumentoImpressaoPorNumerosSerial = filtraDocumentoImpressaoPorNumerosSerial;
        _filtraDocumentoImpressaoPorCodigoVendendor = filtraDocumentoImpressaoPorCodigoVendendor;
        _filtraDocumentoImpressaoPorModeloCodigos = filtraDocumentoImpressaoPorModeloCodigos;
        _servicoDeContratoBancario = servicoDeContratoBancario;
        _servicoDeFilial = servicoDeFilial;
        _todosOsSboProjeto = todosOsSboProjeto;
        _todosOsModeloDeDocumentoDoSap = todosOsModeloDeDocumentoDoSap;
        _todosOsSboEstado = todosOsSboEstado;
        _todosOsTipoDeTransporteSap = todosOsTipoDeTransporteSap;
        _todoOsSboMunicipio = todoOsSboMunicipio;
        _filtraDocumentoImpressaoPorGrupoParceiro = filtraDocumentoImpressaoPorGrupoParceiro;
        _filtraDocumentoImpressaoPorOrigemRenegociacao = filtraDocumentoImpressaoPorOrigemRenegociacao;
        _filtraDocumentoImpressaoPorDataDoLancamento = filtraDocumentoImpressaoPorDataDoLancamento;
        _servicoDeConfiguracoesGerais = servicoDeConfiguracoesGerais;
        _filtraDocumentoImpressaoPorParceiroCodigos = filtraDocumentoImpressaoPorParceiroCodigos;
        _filtraDocumentoImpressaoPorNumeroNfeNfse= filtraDocumentoImpressaoPorNumeroNfeNfse;
        _filtraDocumentoImpressaoComSaldoDaParcela = filtraDocumentoImpressaoComSaldoDaParcela;
        _filtraDocumentaoImpressaoPorStatusBoleto = filtraDocumentoImpressaoPorStatusBoleto;
    }

    /// <summary>
    /// Função que Busca os Dados do Documento de Impressão
    /// </summary>        
    /// <param name="empresaLocal">Dados da Empresa de Lançamento</param>
    /// <param name="documentoId">Código do Documento</param>
    /// <param name="documentoTipo">Tipo da Origem do Documento<see cref="DocumentoTipoEnum"/></param>
    /// <param name="parcelaId">Número da Parcela</param>
    /// <returns></returns>
    public DocumentoImpressao ObterPor(IEmpresaLocal empresaLocal, int documentoId, int documentoTipo, int parcelaId = 0)
    {
        // A null company is rejected before any query runs; the message reports the branch as
        // missing from the company registry.
        if (empresaLocal == null)
            throw new Exception("Filial não configurada no Cadastro de Empresas!");

        // The repository receives the parcel id unchanged, including the default 0.
        DocumentoImpressao documentoImpressao = _todosOsDocumentoImpressao.ObterPor(empresaLocal, documentoId, documentoTipo, parcelaId);
        // No matching row yields null rather than an exception, so callers must check the result.
        if (documentoImpressao == null)
	        return null;
        // Wrapped in a one-item list so the same in-place tax adjustment as the list query applies
        // to this document.
        PreencherImpostoRetidoESaldo(new List<DocumentoImpressao>{ documentoImpressao });
        
        // The registration number is the cleaned CNPJ when that field has any non-blank text,
        // otherwise the cleaned CPF. It ends up null when the chosen source field is null.
        documentoImpressao.InscricaoParceiro = string.IsNullOrEmpty(documentoImpressao.ParceiroCnpj?.Trim()) ? documentoImpressao.ParceiroCpf?.LimparCpf() : documentoImpressao.ParceiroCnpj?.LimparCnpj();
        
        // Only a concrete EmpresaLocal with UsaTaxNfse goes on to the NFS-e serial lookup. Any
        // other IEmpresaLocal implementation, or a company without that flag, gets the document as
        // loaded.
        if(empresaLocal is not EmpresaLocal empresaLocalTax || !empresaLocalTax.UsaTaxNfse) return documentoImpressao;
        PreencherCombos(empresaLocal, new List<DocumentoImpressao>{documentoImpressao});
        
        // The DANFE/XML service returns a list for the single document.
        var documentosImpressao = _servicoDeDanfeXml.ObterComSerialNfse(empresaLocalTax, new List<DocumentoImpressao>{documentoImpressao});
        // FirstOrDefault yields null if the service returned an empty list, so this path can also
        // return null.
        var doc = documentosImpressao.FirstOrDefault();
        return doc;
    }

    private void PreencherImpostoRetidoESaldo(List<DocumentoImpressao> documentoImpressao)
    {
        // Only documents with retained tax above zero are touched. The parcel balance is adjusted
        // before the document balance, and the second step may read the tax value that the first
        // step reduced.
        foreach (var documentoComImposto in documentoImpressao.Where(d => d.ImpostoRetidoNoPagamento > NumeroZero))
        {
            PreencherSaldoParcela(documentoComImposto);
            PreencherSaldoDocumento(documentoComImposto);
        }
    }

    /// <summary>
    /// Spreads the retained tax over the unpaid part of the parcel. The share already paid removes
    /// the same share of the tax, and the new balance is total minus paid minus remaining tax.
    /// Example: total 1000, balance 400 and tax 50 give 600 paid and 60 percent. That means 30 of
    /// tax paid, 20 of tax remaining, and a balance of 1000 - 600 - 20 = 380. Both
    /// ImpostoRetidoNoPagamento and SaldoDaParcela are overwritten.
    /// </summary>
    private void PreencherSaldoParcela(DocumentoImpressao documentoComImposto)
    {
        // A parcel with no positive balance is left unchanged, tax included.
        if (documentoComImposto.SaldoDaParcela <= NumeroZero) return;
        var valorPago = documentoComImposto.TotalDaParcela - documentoComImposto.SaldoDaParcela;
        var percentualPago = (valorPago / documentoComImposto.TotalDaParcela) * 100;
        var percentualImpostoPago = documentoComImposto.ImpostoRetidoNoPagamento * percentualPago / 100;
        // From here on ImpostoRetidoNoPagamento holds only the tax on the unpaid part, and
        // PreencherSaldoDocumento sees this reduced value.
        documentoComImposto.ImpostoRetidoNoPagamento -= percentualImpostoPago;
        documentoComImposto.SaldoDaParcela = documentoComImposto.TotalDaParcela - valorPago - documentoComImposto.ImpostoRetidoNoPagamento;
    }

    /// <summary>
    /// Subtracts a retained-tax amount from the document balance, in the same
    /// total-minus-paid-minus-tax shape as the parcel step. Example: total 1000, balance 400 and
    /// total tax 100 give valorPago 600, percentualPago 40 and totalImpostoPago 40. The new balance
    /// is 1000 - 600 - 40 = 360.
    /// </summary>
    private void PreencherSaldoDocumento(DocumentoImpressao documentoComImposto)
    {
        // Documents with no positive balance keep their balance as loaded.
        if (documentoComImposto.SaldoDocumento <= NumeroZero) return;
		var valorPago = documentoComImposto.TotalDocumento - documentoComImposto.SaldoDocumento;
        var percentualPago = documentoComImposto.SaldoDocumento / documentoComImposto.TotalDocumento * 100;
        var totalImpostoPago = documentoComImposto.TotalImpostoRetidoNoPagamento * percentualPago / 100;
        // When the proportional share of TotalImpostoRetidoNoPagamento is zero, for example
        // because that total is zero, the parcel's remaining tax is used instead. That value was
        // already reduced by PreencherSaldoParcela.
        var totalImposto = totalImpostoPago != NumeroZero ? totalImpostoPago : documentoComImposto.ImpostoRetidoNoPagamento;
        documentoComImposto.SaldoDocumento = documentoComImposto.TotalDocumento - valorPago - totalImposto;
    }
    
    /// <summary>
    /// Função que busca os Documentos de Impressão por parâmetros
    /// </summary>
    /// <param name="empresaLocal">Dados da Empresa de Lançamento</param>
    /// <param name="filtroDocumentoImpressao">Parâmetros de Filtro <see cref="FiltroDocumentoImpressao"/> </param>
    /// <returns></returns>
    public List<DocumentoImpressao> ObterPor(IEmpresaLocal empresaLocal, FiltroDocumentoImpressao filtroDocumentoImpressao)
    {
        // The lines below read properties of the request, so this overload needs a non-null filter
        // even though ObterFiltros itself accepts null.
        var filtros = ObterFiltros(filtroDocumentoImpressao);
        // The filter objects go to the repository as an array, in the order ObterFiltros appended
        // them.
        var documentosImpressao = _todosOsDocumentoImpressao.ObterPor(empresaLocal, filtros.ToArray());
		// Balances are adjusted in place before any rows are dropped below.
		PreencherImpostoRetidoESaldo(documentosImpressao);
        
        // Same CNPJ-first, CPF-otherwise registration rule as the single-document ObterPor.
        documentosImpressao.ForEach(d => d.InscricaoParceiro = string.IsNullOrEmpty(d.ParceiroCnpj?.Trim()) ? d.ParceiroCpf?.LimparCpf() : d.ParceiroCnpj?.LimparCnpj());

        // Parcels flagged NaoGeraBoleto are removed after the tax step and before labels are
        // filled, so no lookups run for them.
        if (filtroDocumentoImpressao.NaoExibirParcelaNaoGeradaBoleto)
        {
            documentosImpressao = documentosImpressao.Where(x => !x.NaoGeraBoleto).ToList();
        }
		// Labels are filled only when the request sets PreencherCombos; otherwise the lookup
		// tables are not loaded at all.
		PreencherCombos(empresaLocal, documentosImpressao, filtroDocumentoImpressao.PreencherCombos);
        
        // Callers that skip the serial lookup get the documents in repository order; the path
        // below regroups them by branch.
        if (filtroDocumentoImpressao.NaoBuscarSerialNfeNfse)
            return documentosImpressao;

        // Grouping by FilialCodigo lets each branch be matched with its own company settings. LINQ
        // GroupBy keeps groups in the order of each key's first appearance, so the result is
        // ordered by branch rather than by the repository.
        var gruposFilial = documentosImpressao.GroupBy(x => x.FilialCodigo).ToList();
        // All companies needed are fetched in one call, limited to the caller's database.
        var empresasLocal =  _servicoDeEmpresaLocal.ObterPor(new Empresa.Filtro.FiltroEmpresaLocal{CodigosDeFilial = gruposFilial.Select(x => x.Key).ToList(), BancoDeDados = empresaLocal.BancoDeDados});
        var documentos = new List<DocumentoImpressao>();
        // Each branch group goes to the DANFE/XML service separately with its own company, and the
        // returned documents are collected in group order.
        foreach (var grupoFilial in gruposFilial)
        {
            // A branch with no company record falls back to the caller's company, which then has
            // to be an EmpresaLocal for the cast to succeed.
            var empresaLocalPorFilial = empresasLocal?.FirstOrDefault(x => x.CodigoDaFilial == grupoFilial.Key) ?? (EmpresaLocal) empresaLocal;
            var documento = _servicoDeDanfeXml.ObterComSerialNfse(empresaLocalPorFilial, grupoFilial.ToList());
            documentos.AddRange(documento);
        }
        return documentos;
    }

    /// <summary>
    /// Sets display labels on each document in the form "code - name", or only the name for the
    /// municipality. A document with no match gets an empty string. The method returns at once
    /// unless preencherCombos is true and there is at least one document, because every run loads
    /// the full branch, project, state, municipality, model and transport-type tables of the
    /// database.
    /// </summary>
    private void PreencherCombos(IEmpresaLocal empresaLocal, List<DocumentoImpressao> documentosImpressao, bool preencherCombos = false)
	{
        if(!preencherCombos || !documentosImpressao.Any()) return;
        
        // Every lookup uses the database of the company passed in, not a per-document branch.
        var filiais = _servicoDeFilial.ObterTodas(empresaLocal.BancoDeDados);
        var contratos = new List<ContratoBancario>();
        var projetos = _todosOsSboProjeto.ObterTodosPor(empresaLocal.BancoDeDados);

        var estados = _todosOsSboEstado.ObterTodosPor(empresaLocal.BancoDeDados);
        var municipios = _todoOsSboMunicipio.ObterTodosPor(empresaLocal.BancoDeDados);
        var modelos = _todosOsModeloDeDocumentoDoSap.ObterTodosPor(empresaLocal.BancoDeDados);
        var tiposDeTransporte = _todosOsTipoDeTransporteSap.ObterTodosPor(empresaLocal.BancoDeDados);

		// Contract ids are deduplicated and ids of zero or below are dropped. Contracts are
		// queried only when at least one id remains; otherwise the empty list leaves every
		// contract label empty.
		var contratosIds = documentosImpressao.Where(c => c.ContratoId > 0).GroupBy(f => f.ContratoId).Select(x => x.Key).ToList();
		if(contratosIds.Any()) 
		{
			contratos = _servicoDeContratoBancario.ObterPor(contratosIds, false, false);
		}
        
		documentosImpressao.ForEach(d =>
		{
			var filial = filiais.FirstOrDefault(f => f.Codigo == d.FilialCodigo);
			var contrato = contratos.FirstOrDefault(f => f.Codigo == d.ContratoId);
			var projeto = projetos.FirstOrDefault(p => p.PrjCode == d.Projeto);
            
            var modelo = modelos.FirstOrDefault(p => p.ModeloId == d.ModeloId);
            var estado = estados.FirstOrDefault(p => p.Codigo == d.CodEstadoEnderecoCobranca);
            // Municipality codes are compared as text: the lookup code is converted to a string
            // and the document's code is trimmed, so padded values still match. A null document
            // code never matches.
            var municipio = municipios.FirstOrDefault(p => p.Codigo.ToString() == d.CodMunicipioEnderecoCobranca?.Trim());
            var tipoTransporte = tiposDeTransporte.FirstOrDefault(p => p.Codigo == d.TipoDeTransporte);

			d.Filial = filial != null ? string.Format("{0} - {1}", filial.Codigo, filial.NomeDaEmpresa) : string.Empty;
			d.Contrato = contrato != null ? string.Format("{0} - {1}", contrato.Codigo, contrato.Descricao) : string.Empty;
			d.ProjetoNome = projeto != null ? projeto.PrjCode + " - " + projeto.PrjName : string.Empty;

            d.Modelo = modelo != null ? modelo.Codigo + " - " + modelo.Nome : string.Empty;
            d.EstadoEnderecoCobranca = estado != null ? estado.Codigo + " - " + estado.Nome : string.Empty;
            d.MunicipioEnderecoCobranca = municipio?.Nome ?? string.Empty;
            d.TipoDeTransporteNome = tipoTransporte != null ? string.Format("{0} - {1}", tipoTransporte.Codigo, tipoTransporte.Nome) : string.Empty;
			
		});
	}

    /// <summary>
    /// Função que busca os Documentos de Impressão por parâmetros
    /// </summary>
    /// <param name="empresaLocal">Dados da Empresa de Lançamento</param>
    /// <param name="filtroDocumentoImpressao">Parâmetros de Filtro <see cref="FiltroDocumentoImpressao"/> </param>
    /// <returns></returns>
    public List<DocumentoImpressao> ObterPorLcm(IEmpresaLocal empresaLocal, FiltroDocumentoImpressao filtroDocumentoImpressao)
    {
        // Uses the same filter building as ObterPor but the repository's Lcm query, and always
        // fills labels. No tax adjustment, registration number or NFS-e serial lookup happens on
        // this path.
        var filtros = ObterFiltros(filtroDocumentoImpressao);
        var documentosImpressao = _todosOsDocumentoImpressao.ObterPorLcm(empresaLocal, filtros.ToArray());
        
        PreencherCombos(empresaLocal, documentosImpressao, true);
        return documentosImpressao;
    }

    /// <summary>
    /// Função que busca os DocumentoOuParcela pelas informações do Documento de Impressão
    /// </summary>
    /// <param name="empresaLocal">Dados da Empresa de Lançamento</param>
    /// <param name="documentosImpressao">Informações de Pesquisa do Documento de Impressão</param>
    /// <param name="exibirParcelas">Informações de Pesquisa Da Parcela de Impressão</param>
    /// <returns></returns>
    public List<DocumentoOuParcela> ObterDocumentosOuParcela(EmpresaLocal empresaLocal, List<DocumentoImpressao> documentosImpressao, bool exibirParcelas = false)
    {
        // All companies of the database are loaded once, so each document can be matched to its
        // branch's company without a query per row.
        var empresaLocais = _servicoDeEmpresaLocal.ObterPor(empresaLocal.BancoDeDados);
        // Each document becomes one DocumentoOuParcela in the same order; no rows are merged or
        // dropped. ParcelaId is the real parcel id only when exibirParcelas is true, otherwise
        // BoletoAgrupadoParcelaId. EmpresaId falls back to the caller's company code when no
        // company matches the document's branch.
        var documentosOuParcelas = documentosImpressao.Select(d => 
            new DocumentoOuParcela
			{
				TipoDeDocumentoEnum = (TipoDeDocumentoDeBoletoEnum)d.DocumentoTipo,
				DocumentoId = d.DocumentoId,
				ParcelaId = exibirParcelas ? d.ParcelaId : BoletoAgrupadoParcelaId,
				ModeloDaNota = d.ModeloCodigo,
				EmpresaId = empresaLocais.FirstOrDefault(c => c.CodigoDaFilial == d.FilialCodigo)?.Codigo ?? empresaLocal.Codigo,
				SerieStr = d.Serie,
				BancoDeDados = empresaLocal.BancoDeDados,
				SerialDaNota = d.NumeroSerial.ToString(),
				VencimentoDaParcela = d.DataVencimento,
				ParceiroCodigo = d.ParceiroCodigo,
				ParceiroNome = d.ParceiroNome,
				ParceiroFantasia = d.ParceiroFantasia,
				EstadoUf = d.EstadoUf,
				FormaDePagamento = d.FormaDePagamento,
                Projeto = d.Projeto,
                
                TentativaDeGeracaoDeBoleto = d.NrTentativaGerarBoleto,
				BoletoSalvoPeloServico = d.BoletoSalvo,
				DanfeImpressoPeloServico = d.NfeImpresso,
				StatusBoletoEnum = d.StatusBoletoServicoEnum,
                StatusDanfeEnum = d.StatusDanfeEnum,
                StatusXmlEnum = d.StatusXmlEnum,
                FilialId = d.FilialCodigo,
                ValorTotal = d.TotalDocumento,
                ValorTotalFc = d.ValorTotalFc,
                DataDocumento = d.DataDoDocumento,
                DataLancamento = d.DataLancamento,
                CondicaoDePagamentoCodigo = d.CondicaoDePagamentoCodigo,
                Observacao = d.Observacao,
                TipoDeItemServicoId = d.TipoDeItemServicoId,
                MoedaCodigo = d.MoedaCodigo,
                NumeroNfse = d.NumeroNfse,
                SequenciaId = d.SequenciaId,
                UfCobranca = d.EstadoUf ?? string.Empty,
                CodigoMunicipioCobranca = d.CodMunicipioEnderecoCobranca ?? string.Empty,
                BeneficiarioFinalCodigo = d.BeneficiarioFinalCodigo,
                BeneficiarioFinalNome = d.BeneficiarioFinalNome,
                InscricaoParceiro = string.IsNullOrEmpty(d.ParceiroCnpj?.Trim()) ? d.ParceiroCpf?.LimparCpf() : d.ParceiroCnpj?.LimparCnpj(),
                BloqueioDePagamento = d.BloqueioDePagamento,
                ObservacaoAbertura = d.ObservacaoAbertura,
                ObservacaoEncerramento = d.ObservacaoEncerramento,
                PdfModelo2122Gerado = d.PdfModelo2122Gerado,
                TotalImpostoRetidoNoPagamento = d.TotalImpostoRetidoNoPagamento,
                InformacaoCobranca = d.InformacaoCobranca,
                TaxaMoeda = d.TaxaMoeda,
                NumeroDaFatura = d.NumeroDaFatura,
                ContaControle = d.ContaControle,
                ModeloId = d.ModeloId,
                FormaDePagamentoDaParcela= d.FormaDePagamentoDaParcela,
                SaldoDaParcelaFc = d.SaldoDaParcelaFc,
                SaldoDocumentoFc = d.SaldoDocumentoFc
			}).ToList();
        // UfCobranca and CodigoMunicipioCobranca are never null in the output, since null sources
        // become empty strings. InscricaoParceiro follows the same CNPJ-then-CPF rule as the
        // queries.
        return documentosOuParcelas;
    }

    /// <summary>
    /// Função que busca os DocumentoOuParcela pelas informações do Documento de Impressão
    /// </summary>
    /// <param name="empresaLocal">Dados da Empresa de Lançamento</param>
    /// <param name="processoDoServicoEnum">Processo do Serviço</param>
    /// <param name="chamadoPeloServico">Identificador de Serviço</param>
    /// <returns></returns>
    public List<DocumentoOuParcela> ObterDocumentosParaProcesso(EmpresaLocal empresaLocal, ProcessoDoServicoEnum processoDoServicoEnum, bool chamadoPeloServico = true, int limiteRegistro = 0)
    {
        // Document types 13 and 203 are both searched, except for EnviarEmail and ImprimirDanfe,
        // which search only type 13.
        var tipos = new List<int> { 13 };
        if (processoDoServicoEnum is not (ProcessoDoServicoEnum.EnviarEmail or ProcessoDoServicoEnum.ImprimirDanfe))
        {
            tipos.Add(203);
        }
        
        // A missing general configuration is replaced by a default ConfiguracaoGeral, so the flags
        // read below take that object's default values.
        var configuracoes = _servicoDeConfiguracoesGerais.Obter() ?? new ConfiguracaoGeral();
        
        // Parcels are listed separately only when the configuration uses the parcel's payment form
        // and the process is boleto generation; every other case works per document.
        var exibirParcelas = configuracoes.ConsiderarFormaPagamentoDaParcela && processoDoServicoEnum == ProcessoDoServicoEnum.GeracaoDeBoleto;
        // A limiteRegistro of 0 adds no row limit, because ObterFiltros limits rows only when
        // NumeroDeLinhas is above zero.
        var filtro = new FiltroDocumentoImpressao { EmpresaLocal = empresaLocal, 
            ChamadoPeloServico = chamadoPeloServico, Processo = processoDoServicoEnum, 
            NumeroDeLinhas = limiteRegistro, Tipos = tipos, ExibirParcelas = exibirParcelas };
        
        // Must run before the query, because it may set CodigosFilial, which ObterFiltros turns
        // into a branch filter.
        PreecherFiltroFilaisSeNecessario(empresaLocal, filtro, configuracoes);
        
        // The search starts DiaBuscaDocumento days before today: 5 gives five days back, and 0
        // gives today. No DataDocumentoFinal is set here.
        filtro.DataDocumentoInicial = Math.Abs(empresaLocal.DiaBuscaDocumento) > 0 ? DateTime.Today.AddDays(-empresaLocal.DiaBuscaDocumento) : DateTime.Today;
        
        // For e-mail sending the search is limited to the model codes in ModelosNfse, ModeloNf22,
        // ModeloNf21 and ModelosNfe from the DANFE/XML service.
        if (processoDoServicoEnum == ProcessoDoServicoEnum.EnviarEmail)
        {
            var modelos = new List<string>();
            modelos.AddRange(_servicoDeDanfeXml.ModelosNfse);
            modelos.AddRange(_servicoDeDanfeXml.ModeloNf22);
            modelos.AddRange(_servicoDeDanfeXml.ModeloNf21);
            modelos.AddRange(_servicoDeDanfeXml.ModelosNfe);
            filtro.ModeloNotas = modelos;
        }
        
        // The list overload adds the tax adjustment, registration numbers and, unless the filter
        // sets NaoBuscarSerialNfeNfse, the NFS-e serials.
        var documentosImpressao = ObterPor(empresaLocal, filtro);
        
        // Documents are mapped as loaded unless three conditions all hold: the process is boleto
        // generation, the company has GerarBoletoAposAutorizacaoNf set, and it uses at least one
        // of UsaTaxNfe, UsaTaxNfse or UsarNfeTerceiro.
        if (!empresaLocal.GerarBoletoAposAutorizacaoNf || !(empresaLocal.UsaTaxNfe || empresaLocal.UsaTaxNfse || empresaLocal.UsarNfeTerceiro) ||
            processoDoServicoEnum != ProcessoDoServicoEnum.GeracaoDeBoleto)
            return ObterDocumentosOuParcela(empresaLocal, documentosImpressao, filtro.ExibirParcelas);

        var modelos2122 = new List<string>{};
        modelos2122.AddRange(_servicoDeDanfeXml.ModeloNf21);
        modelos2122.AddRange(_servicoDeDanfeXml.ModeloNf22);
        // Documents whose model is in ModeloNf21 or ModeloNf22 bypass the authorization check.
        // They are kept only when PdfModelo2122Gerado is true; those without it are dropped from
        // this run.
        var documentosPdfGerado = documentosImpressao.Where(x => modelos2122.Contains(x.ModeloCodigo) && x.PdfModelo2122Gerado).ToList();
        var documentosNaoPdfNfe = documentosImpressao.Where(x => !modelos2122.Contains(x.ModeloCodigo)).ToList();
        // All other models go through ObterPorAutorizacao, and the returned list replaces the
        // loaded one. The kept ModeloNf21/ModeloNf22 documents are appended afterwards, so they
        // come last.
        documentosImpressao = _servicoDeDanfeXml.ObterPorAutorizacao(empresaLocal, documentosNaoPdfNfe);
        documentosImpressao.AddRange(documentosPdfGerado);
        
        return ObterDocumentosOuParcela(empresaLocal, documentosImpressao, filtro.ExibirParcelas);
    }

    /// <summary>
    /// Decides which branches the service query covers. When the company details show multiple
    /// branches turned off, no branch filter is added. Otherwise the filter is limited to the
    /// caller's branch. When grouped boletos across branches are enabled, it is widened to the
    /// branches of every company listed on the bank contracts returned for the caller's company.
    /// </summary>
    private void PreecherFiltroFilaisSeNecessario(EmpresaLocal empresaLocal, FiltroDocumentoImpressao filtro, ConfiguracaoGeral parametrosGeraisCobranca)
    {
        var detalheDaEmpresa = _detalhesDaEmpresa.Obter(null);
        // A null company detail does not return here, so it is handled like multiple branches
        // enabled and the branch filter is set.
        if(detalheDaEmpresa != null && !detalheDaEmpresa.MultiplasFiliaisAtivada)
            return;

        filtro.CodigosFilial = new List<int>{empresaLocal.CodigoDaFilial};
        
        // Without GerarBoletoAgrupadoDeMultiplasFiliais the filter stays at the caller's branch
        // only.
        if (!parametrosGeraisCobranca.GerarBoletoAgrupadoDeMultiplasFiliais)
            return;

        var contratos = _servicoDeContratoBancario.ObterPor(new ContratrosBancario.Filtros.FiltroContratoBancario { EmpresasIds = new List<int> { empresaLocal.Codigo }, ComEmpresas = true });
        var empresasId = contratos.SelectMany(c => c.Empresas.Select(x => x.EmpresaCodigo)).ToList();

        // With no linked companies, the filter also stays at the caller's branch only.
        if (!empresasId.Any())
            return;

        // The caller's own company is added so its branch stays in the list; codes that appear on
        // several contracts are passed as they are.
        empresasId.Add(empresaLocal.Codigo);
        var empresasLocais = _servicoDeEmpresaLocal.ObterPor(empresasId);
        // The resulting branch list replaces the single-branch filter set above.
        var filiais = empresasLocais.Select(x => x.CodigoDaFilial).ToList();
        filtro.CodigosFilial = filiais;
    }

    /// <summary>
    /// Converts the request into the filter objects the repository applies. Each criterion that is
    /// set configures its injected filter and appends it; unset criteria add nothing, so an empty
    /// request yields an empty list. Example: Tipos {13}, NumeroDeLinhas 50 and everything else
    /// unset give the type filter followed by the row-limit filter.
    /// </summary>
    private List<IFiltraDocumentoImpressao> ObterFiltros(FiltroDocumentoImpressao filtro)
    {
        var filtros = new List<IFiltraDocumentoImpressao>();
        // A null request returns the empty list, so the repository receives no filter objects.
        if(filtro == null) return filtros;
        
        // NaoDefinida leaves the boleto state open. Sim sets BoletosGerado to true; any other
        // value sets it to false.
        if (filtro.BoletoCriado != Comum.SimNaoEnum.NaoDefinida)
        {
            _filtraDocumentoImpressaoPorBoletoGerado.BoletosGerado = filtro.BoletoCriado == Comum.SimNaoEnum.Sim;
			_filtraDocumentoImpressaoPorBoletoGerado.EhLancamento = filtro.EhLancamentoLcm;
			filtros.Add(_filtraDocumentoImpressaoPorBoletoGerado);
        }

        // Either bound alone is enough to add the filter; the missing bound is passed as null. The
        // document and due-date ranges below follow the same rule.
        if (filtro.DataLancamentoInicial.HasValue || filtro.DataLancamentoFinal.HasValue)
		{
			_filtraDocumentoImpressaoPorDataDoLancamento.DataDeInicio = filtro.DataLancamentoInicial;
			_filtraDocumentoImpressaoPorDataDoLancamento.DataDeTermino = filtro.DataLancamentoFinal;
			filtros.Add(_filtraDocumentoImpressaoPorDataDoLancamento);
		}
        
        if (filtro.DataDocumentoInicial.HasValue || filtro.DataDocumentoFinal.HasValue)
        {
            _filtraDocumentoImpressaoPorDataDoDocumento.DataDeInicio = filtro.DataDocumentoInicial;
            _filtraDocumentoImpressaoPorDataDoDocumento.DataDeTermino = filtro.DataDocumentoFinal;
            filtros.Add(_filtraDocumentoImpressaoPorDataDoDocumento);
        }

        if (filtro.DataVencimentoInicial.HasValue || filtro.DataVencimentoFinal.HasValue)
        {
            _filtraDocumentoImpressaoPorDataDeVencimento.DataDeInicio = filtro.DataVencimentoInicial;
            _filtraDocumentoImpressaoPorDataDeVencimento.DataDeTermino = filtro.DataVencimentoFinal;
            filtros.Add(_filtraDocumentoImpressaoPorDataDeVencimento);
        }


        if (filtro.DocumentoIds.Any())
        {
            _filtraDocumentoImpressaoPorDocumentoId.DocumentoIds = filtro.DocumentoIds;
            filtros.Add(_filtraDocumentoImpressaoPorDocumentoId);
        }
        
        // Only a true value adds the parcel filter; false adds nothing rather than a filter set to
        // false.
        if (filtro.ExibirParcelas)
        {
            _filtraDocumentoImpressaoPorExibirParcela.ExibirParcela = filtro.ExibirParcelas;
            filtros.Add(_filtraDocumentoImpressaoPorExibirParcela);
        }
        
        // CodigosFilial is filled by PreecherFiltroFilaisSeNecessario on the service path, or by
        // the caller.
        if(filtro.CodigosFilial.Any())
        {
            _filtraDocumentoImpressaoPorFilial.FilialIds = filtro.CodigosFilial;
            filtros.Add(_filtraDocumentoImpressaoPorFilial);
        }

        // A payment form of only whitespace counts as empty. The value itself is passed untrimmed,
        // unlike Projeto below, which is trimmed.
        if (!string.IsNullOrEmpty(filtro.FormaDePagamento?.Trim()))
        {
            _filtraDocumentoImpressaoPorFormaDePagamento.FormaDePagamento = filtro.FormaDePagamento;
            filtros.Add(_filtraDocumentoImpressaoPorFormaDePagamento);
        }
        
        // The numeric value of the model enum is used as ModeloId.
        if (filtro.ModeloEnum != ParametrosCobranca.ParametroModeloEnum.Vazio)
        {
            _filtraDocumentoImpressaoPorModelo.ModeloId = (int)filtro.ModeloEnum;
            filtros.Add(_filtraDocumentoImpressaoPorModelo);
        }
        
        if (!string.IsNullOrEmpty(filtro.ParceiroCodigo))
        {
            _filtraDocumentoImpressaoPorParceiro.ParceiroCodigo = filtro.ParceiroCodigo;
            filtros.Add(_filtraDocumentoImpressaoPorParceiro);
        }

        if (!string.IsNullOrEmpty(filtro.Projeto?.Trim()))
        {
            _filtraDocumentoImpressaoPorProjeto.Projeto = filtro.Projeto?.Trim();
            filtros.Add(_filtraDocumentoImpressaoPorProjeto);
        }

        // Only positive serials add a filter, and the serial is passed as text.
        if (filtro.NumeroSerial > 0)
        {
            _filtraDocumentoImpressaoPorSerial.NumeroSerial = filtro.NumeroSerial.ToString();
            filtros.Add(_filtraDocumentoImpressaoPorSerial);
        }
        
        // The service filter receives the company, the process, and the first DocumentoIds entry,
        // or 0 when that list is empty.
        if (filtro.ChamadoPeloServico)
        {
            _filtraDocumentoImpressaoPorServico.EmpresaLocal = filtro.EmpresaLocal;
            _filtraDocumentoImpressaoPorServico.DocumentoId = filtro.DocumentoIds.FirstOrDefault();
            _filtraDocumentoImpressaoPorServico.ProcessoDoServico = filtro.Processo;
            filtros.Add(_filtraDocumentoImpressaoPorServico);
        }

        // On the service path, Tipos holds 13 and possibly 203, set by
        // ObterDocumentosParaProcesso.
        if (filtro.Tipos.Count > 0)
        {
            _filtraDocumentoImpressaoPorTipo.Tipos = filtro.Tipos;
            filtros.Add(_filtraDocumentoImpressaoPorTipo);
        }

        // Launch queries always require a value and the Aberto or Delegada status. The status
        // filter object is shared with the DocStatus block below, which is skipped for launch
        // queries, so the two settings never meet in one list.
        if (filtro.EhLancamentoLcm)
        {
            filtros.Add(_filtraDocumentoImpressaoPorComValor);
        	_filtraDocumentoImpressaoPorStatus.Status = [StatusDoDocumentoEnum.Aberto.GetStatusDoDocumentoEnum(), StatusDoDocumentoEnum.Delegada.GetStatusDoDocumentoEnum()];
            filtros.Add(_filtraDocumentoImpressaoPorStatus);
        }
				
		if (!string.IsNullOrEmpty(filtro.NumeroDaRota?.Trim()))
		{
			_filtraDocumentoImpressaoPorNumeroRota.NumeroDaRota = filtro.NumeroDaRota;
			filtros.Add(_filtraDocumentoImpressaoPorNumeroRota);
		}

		// Zero or below means no row limit.
		if (filtro.NumeroDeLinhas > 0)
		{
			_filtraDocumentoImpressaoPorLimitarLinha.NumeroDeLinha = filtro.NumeroDeLinhas;
			filtros.Add(_filtraDocumentoImpressaoPorLimitarLinha);
		}

		if (filtro.TiposDaFormaDePagamento.Any())
		{
			_filtraDocumentoImpressaoPorTipoDeFormaPagamento.TiposDaFormaDePagameto = filtro.TiposDaFormaDePagamento;
			filtros.Add(_filtraDocumentoImpressaoPorTipoDeFormaPagamento);
		}

		// State and municipality codes are trimmed before use, and blank values add nothing.
		if (!string.IsNullOrEmpty(filtro.CodEstadoEnderecoCobranca?.Trim()))
		{
			_filtraDocumentoImpressaoPorUfEnderecoCobranca.CodigoDoEstado = filtro.CodEstadoEnderecoCobranca?.Trim();
			filtros.Add(_filtraDocumentoImpressaoPorUfEnderecoCobranca);
		}

		if (!string.IsNullOrEmpty(filtro.CodMunicipioEnderecoCobranca?.Trim()))
		{
			_filtraDocumentoImpressaoPorMunicipioEnderecoCobranca.CodigoMunicipio = filtro.CodMunicipioEnderecoCobranca?.Trim();
			filtros.Add(_filtraDocumentoImpressaoPorMunicipioEnderecoCobranca);
		}

        // A null or empty serial list adds nothing.
        if (filtro.NumerosSerial != null && filtro.NumerosSerial.Any())
        {
            _filtraDocumentoImpressaoPorNumerosSerial.NumerosSerial = filtro.NumerosSerial;
            filtros.Add(_filtraDocumentoImpressaoPorNumerosSerial);
        }

		
        if (filtro.CodigoVendendor > 0)
        {
            _filtraDocumentoImpressaoPorCodigoVendendor.CodigoVendedor = filtro.CodigoVendendor;
            filtros.Add(_filtraDocumentoImpressaoPorCodigoVendendor);
        }
        // ObterDocumentosParaProcesso fills ModeloNotas for e-mail sending, and this block turns
        // it into a model-code filter.
        if (filtro.ModeloNotas.Any())
        {
            _filtraDocumentoImpressaoPorModeloCodigos.ModeloCodigos = filtro.ModeloNotas;
            filtros.Add(_filtraDocumentoImpressaoPorModeloCodigos);
        }

        // A StatusId of 0 means no boleto status filter.
        if (filtro.StatusId != NumeroZero)
        {
            _filtraDocumentaoImpressaoPorStatusBoleto.StatusBoeSap = filtro.StatusId;
            filtros.Add(_filtraDocumentaoImpressaoPorStatusBoleto);
        }

        if (!string.IsNullOrEmpty(filtro.GrupoDoParceiro))
        {
            _filtraDocumentoImpressaoPorGrupoParceiro.GrupoDoParceiro = filtro.GrupoDoParceiro;
            filtros.Add(_filtraDocumentoImpressaoPorGrupoParceiro);
        }
        
        // Only a true flag adds a filter; false does not ask for documents without a renegotiation
        // origin.
        if (filtro.OrigemRenegociacao)
        {
            _filtraDocumentoImpressaoPorOrigemRenegociacao.OrigemRenegociacao = filtro.OrigemRenegociacao;
            filtros.Add(_filtraDocumentoImpressaoPorOrigemRenegociacao);
        }

        if (filtro.ParceirosCodigos.Any())
        {
            _filtraDocumentoImpressaoPorParceiroCodigos.ParceirosCodigos = filtro.ParceirosCodigos;
            filtros.Add(_filtraDocumentoImpressaoPorParceiroCodigos);
        }
		
		if (!string.IsNullOrEmpty(filtro.NumeroNfeNfse))
		{
			_filtraDocumentoImpressaoPorNumeroNfeNfse.NumeroNfeNfse = filtro.NumeroNfeNfse;
			filtros.Add(_filtraDocumentoImpressaoPorNumeroNfeNfse);
		}

        // Explicit document statuses apply only outside launch queries, where the status filter is
        // not already set to Aberto and Delegada.
        if (filtro.DocStatus.Count() > NumeroZero && !filtro.EhLancamentoLcm)
        {
            _filtraDocumentoImpressaoPorStatus.Status = filtro.DocStatus;
            filtros.Add(_filtraDocumentoImpressaoPorStatus);
        }

        // NaoDefinido ends the list without a balance filter; any other value adds that filter
        // last.
        if (filtro.ComSaldoDaParcela == BaixarContasARebers.ComSaldoDaParcelaEnum.NaoDefinido) 
            return filtros;
        
        _filtraDocumentoImpressaoComSaldoDaParcela.ComSaldoDaParcela = filtro.ComSaldoDaParcela;
        filtros.Add(_filtraDocumentoImpressaoComSaldoDaParcela);

        return filtros;
    }

    /// <summary>
    /// Função que busca os Documentos de Impressão por parâmetros
    /// </summary>
    /// <param name="empresaLocal">Dados da Empresa de Lançamento</param>
    /// <param name="filtroDocumentoImpressao">Parâmetros de Filtro <see cref="FiltroDocumentoImpressao"/> </param>
    /// <returns></returns>
    public List<DocumentoImpressao> ObterPorLcmEmAberto(IEmpresaLocal empresaLocal, FiltroDocumentoImpressao filtroDocumentoImpressao)
    {
        // Same filter building as the other queries, but run against the repository's open-launch
        // query.
        var filtros = ObterFiltros(filtroDocumentoImpressao);
        var documentosImpressao = _todosOsDocumentoImpressao.ObterPorLcmEmAberto(empresaLocal, filtros.ToArray());
		
        PreencherCombos(empresaLocal, documentosImpressao);
		
        // Registration numbers are filled after the query with the same CNPJ-then-CPF rule as
        // ObterPor. No tax adjustment is applied on this path.
        documentosImpressao.ForEach(d => d.InscricaoParceiro = string.IsNullOrEmpty(d.ParceiroCnpj?.Trim()) ? d.ParceiroCpf?.LimparCpf() : d.ParceiroCnpj?.LimparCnpj());
        return documentosImpressao;
    }
}
