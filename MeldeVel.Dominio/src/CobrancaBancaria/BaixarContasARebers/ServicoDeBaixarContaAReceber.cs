/*
 * Settles customer receivable installments by posting incoming payments to the SAP database. It
 * also recalculates each installment's discount, fine and interest, lists open installments ready
 * for settlement, and e-mails installment notices built from templates. Baixar validates the
 * request, loads the matching boletos, builds one ContaReceber per installment or per
 * partner-and-branch group, posts it, and then moves all posted boletos to a new status in one
 * pass. ObterParcelasParaBaixar turns invoices, down payments, negated credit notes and open
 * journal entries into BaixarContaAReceberParcela rows. EnviarEmail and EnvioDeEmailPorTemplate
 * fill subject, body and recipients by substituting installment and company fields into templates.
 */
using FluentValidation;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Municipios;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.Vendedores;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;

/// <summary>
/// Apart from the injected collaborators and the company details snapshot, this class keeps nothing
/// between calls. The working lists of a settlement, such as failed installments and boletos
/// waiting for a status change, are created per call and passed as arguments between the private
/// methods.
/// </summary>
public class ServicoDeBaixarContaAReceber : IServicoDeBaixarContaAReceber
{
    private readonly IServicoDeDocumentoImpressao _servicoDeDocumentoImpressao;
    private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
    private readonly IValidator<BaixarContaAReceber> _validatorBaixarContaAReceber;
    private readonly ITodosOsContasAReceberDoSap _todosOsContasAReceberDoSap;
    private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
    private readonly ITodosOsParceiros _todosOsParceiros;
    private readonly IValidator<EmpresaLocal> _validadorDeEmpresaLocal;
    private readonly ITodasConfiguracoesGerais _todasConfiguracoesGerais;
    private readonly ITodosSboVersion _todosSboVersion;
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
    private readonly ITodosOsBancos _todosOsBancos;
    private readonly ITodasAsContaDeteminacaoRazaoSap _todasAsContaDeteminacaoRazaoSap;
    private readonly ITodasAsContaContabilDoSap _todasAsContaContabilDoSap;
    private readonly ITodosOsDocumentosDoSap _todosOsDocumentosDoSap;
    private readonly ITodosOsParceiroContato _todosOsParceiroContato;
    private readonly ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly ITodosOsContratoBancario _todosOsContratoBancario;
    private readonly ITodasAsFormasDePagamento _todasAsFormasDePagamento;
    private readonly ITodasAsBoletoDeCobrancaSituacao _todasAsBoletoDeCobrancaSituacao;
    private readonly ITodasAsFiliais _todasAsFiliais;
    private readonly ITodosOsSboProjeto _todosOsSboProjeto;
    private readonly ITodosOsModeloDeDocumentoDoSap _todosOsModeloDeDocumentoDoSap;
    private readonly ITodosOsSboEstado _todosOsSboEstado;
    private readonly ITodoOsSboMunicipio _todoOsSboMunicipio;
    private readonly ITodosOsVendedoresSap _todosOsVendedoresSap;
    private readonly IFabricaEnvioDeEmail _fabricaEnvioDeEmail;
    private readonly ITodasAsTaxaDeCambio _todasAsTaxaDeCambio;
    private readonly ITodasAsMoedas _todasAsMoedas;
    private readonly IValidadorDeLicenca _validadorDeLicenca;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    /// <summary>
    /// Snapshot taken in the constructor. It supplies MoedaCorrente, used everywhere to tell
    /// foreign-currency installments from local ones, and CasasDecimaisDeValores, the rounding
    /// precision for most posted amounts.
    /// </summary>
    private readonly DetalheDaEmpresa _detalhesDaEmpresa;
    private readonly IServicoDeTemplateEmail _servicoDeTemplateEmail;
    private readonly ITodasAsExecucaoDeQuery _todasAsExecucaoDeQuery;

    public ServicoDeBaixarContaAReceber(IServicoDeDocumentoImpressao servicoDeDocumentoImpressao,
     IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca, IValidator<BaixarContaAReceber> validatorBaixarContaAReceber,
     ITodosOsContasAReceberDoSap todosOsContasAReceberDoSap, ITodasAsTemplateDeString todasAsTemplateDeString,
     ITodosOsParceiros todosOsParceiros, IValidator<EmpresaLocal> validadorDeEmpresaLocal, ITodasConfiguracoesGerais todasConfiguracoesGerais,
     ITodosSboVersion todosSboVersion, IServicoDeEmpresaLocal servicoDeEmpresaLocal, ITodosOsBancos todosOsBancos, ITodasAsContaDeteminacaoRazaoSap todasAsContaDeteminacaoRazaoSap,
     ITodasAsContaContabilDoSap todasAsContaContabilDoSap, ITodosOsParceiroContato todosOsParceiroContato,
     ITodosOsEnumeradores todosOsEnumeradores, ITodosOsContratoBancario todosOsContratoBancario, ITodasAsFormasDePagamento todasAsFormasDePagamento,
     ITodasAsBoletoDeCobrancaSituacao todasAsBoletoDeCobrancaSituacao, ITodasAsFiliais todasAsFiliais, ITodosOsSboProjeto todosOsSboProjeto,
     ITodosOsModeloDeDocumentoDoSap todosOsModeloDeDocumentoDoSap, ITodosOsSboEstado todosOsSboEstado, ITodoOsSboMunicipio todoOsSboMunicipio,
     ITodosOsVendedoresSap todosOsVendedoresSap,IFabricaEnvioDeEmail fabricaEnvioDeEmail, ITodosOsDocumentosDoSap todosOsDocumentosDoSap,
     ITodasAsTaxaDeCambio todasAsTaxaDeCambio, ITodasAsMoedas todasAsMoedas, IDetalhesDaEmpresa detalhesDaEmpresa, IValidadorDeLicenca validadorDeLicenca,
     IEmpresaDoSapConectada empresaDoSapConectada, IServicoDeTemplateEmail servicoDeTemplateEmail, ITodasAsExecucaoDeQuery todasAsExecucaoDeQuery)
    {
        _servicoDeDocumentoImpressao = servicoDeDocumentoImpressao;
        _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
        _validatorBaixarContaAReceber = validatorBaixarContaAReceber;
        _todosOsContasAReceberDoSap = todosOsContasAReceberDoSap;
        _todasAsTemplateDeString = todasAsTemplateDeString;
        _todosOsParceiros = todosOsParceiros;
        _validadorDeEmpresaLocal = validadorDeEmpresaLocal;
        _todasConfiguracoesGerais = todasConfiguracoesGerais;
        _todosSboVersion = todosSboVersion;
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        _todosOsBancos = todosOsBancos;
        _todasAsContaDeteminacaoRazaoSap = todasAsContaDeteminacaoRazaoSap;
        _todasAsContaContabilDoSap = todasAsContaContabilDoSap;
        _todosOsParceiroContato = todosOsParceiroContato;
        _todosOsEnumeradores = todosOsEnumeradores;
        _todosOsContratoBancario = todosOsContratoBancario;
        _todasAsFormasDePagamento = todasAsFormasDePagamento;
        _todasAsBoletoDeCobrancaSituacao = todasAsBoletoDeCobrancaSituacao;
        _todasAsFiliais = todasAsFiliais;
        _todosOsSboProjeto = todosOsSboProjeto;
        _todosOsModeloDeDocumentoDoSap = todosOsModeloDeDocumentoDoSap;
        _todosOsSboEstado = todosOsSboEstado;
        _todoOsSboMunicipio = todoOsSboMunicipio;
        _todosOsVendedoresSap = todosOsVendedoresSap;
        _fabricaEnvioDeEmail = fabricaEnvioDeEmail;
        _fabricaEnvioDeEmail = fabricaEnvioDeEmail;
        _todosOsDocumentosDoSap = todosOsDocumentosDoSap;
        _todasAsTaxaDeCambio = todasAsTaxaDeCambio;
        _todasAsMoedas = todasAsMoedas;
        _validadorDeLicenca = validadorDeLicenca;
        _empresaDoSapConectada = empresaDoSapConectada;
        // Obter is called only here, so every later method reads the same company details for the
        // life of this instance; a change of local currency or decimal places made afterwards is
        // not seen.
        _detalhesDaEmpresa = detalhesDaEmpresa.Obter();
        _servicoDeTemplateEmail = servicoDeTemplateEmail;
        _todasAsExecucaoDeQuery = todasAsExecucaoDeQuery;
    }

    /// <summary>
    /// Returns only the installments that failed, each as the result of Copy with the exception
    /// text in LogErro; an empty list means every posting went through. Validation runs first and
    /// throws instead of collecting, so an invalid request posts nothing at all.
    /// </summary>
    public List<BaixarContaAReceberParcela> Baixar(BaixarContaAReceber baixarContasAReceber, EmpresaLocal empresaLocal)
    {
        ValidarBaixarContaAReceber(baixarContasAReceber);
        var parcelasComErro = new List<BaixarContaAReceberParcela>();

        // Boletos are loaded once for the whole request by control number and later matched to
        // each posting unit by control number plus contract.
        var boletos = ObterBoletoDasParcela(baixarContasAReceber.Parcelas);

        var boletoParaAtualizarStatus = new List<BoletoDeCobranca>();
        var parametro = _todasConfiguracoesGerais.Obter();

        // Statuses that count as an open boleto. When the configuration forbids settling
        // installments with open boletos, GerarContasReceber rejects any unit linked to a boleto
        // in one of these.
        var statusBoletoParaValidar = new List<StatusDeBoletoEnum>()
        {
            StatusDeBoletoEnum.Remessa,
            StatusDeBoletoEnum.Gerado,
            StatusDeBoletoEnum.Confirmado,
            StatusDeBoletoEnum.Impresso
        };

        // Both branches end with a single status update for every posted boleto, run after all
        // postings were attempted, so a failed group does not stop the boletos of successful
        // groups from being updated.
        if (EhAgrupamentoPorParceiroOuPagamentoComCheque(baixarContasAReceber))
        {
            GerarContasReceberAgrupado(baixarContasAReceber, parcelasComErro, boletos, boletoParaAtualizarStatus, parametro, statusBoletoParaValidar);
            AtualizarStatusBoletosCasoNecessario(boletoParaAtualizarStatus, baixarContasAReceber.AlterarStatusBoletosParaLiquidado);
            return parcelasComErro;
        }
        GerarContasReceberPorParcela(baixarContasAReceber, parcelasComErro, boletos, boletoParaAtualizarStatus, parametro, statusBoletoParaValidar);
        AtualizarStatusBoletosCasoNecessario(boletoParaAtualizarStatus, baixarContasAReceber.AlterarStatusBoletosParaLiquidado);
        return parcelasComErro;
    }

    private bool EhAgrupamentoPorParceiroOuPagamentoComCheque(BaixarContaAReceber baixarContasAReceber)
       => EhAgrupamento(baixarContasAReceber) || EhPagamentoComCheque(baixarContasAReceber);

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, grouping applies when all installments belong to
    /// exactly one partner and at least one has a negative balance, or whenever
    /// AgruparPorFilialEParceirodeNegocio is set. Credit notes from PreencherNotasDevolucao carry
    /// negated balances, so one partner with an invoice of 100 and a credit note of -30 is settled
    /// as one group.
    /// </summary>
    private bool EhAgrupamento(BaixarContaAReceber baixarContasAReceber)
    => baixarContasAReceber.Parcelas.GroupBy(c => c.CodigoParceiro).ToList().Count == 1 && baixarContasAReceber.Parcelas.Exists(p => p.SaldoParcela < 0)
        || baixarContasAReceber.AgruparPorFilialEParceirodeNegocio;

    /// <summary>
    /// Cheque payments are grouped only when the cheque type comes with
    /// EhChequeAgrupadoMesmoParceiro; a mixed cheque-and-cash payment is grouped whatever its type.
    /// </summary>
    private bool EhPagamentoComCheque(BaixarContaAReceber baixarContasAReceber)
    => baixarContasAReceber.TipoDeBaixaContaAReceberEnum == TipoDeBaixarContaAReceberEnum.Cheque && baixarContasAReceber.EhChequeAgrupadoMesmoParceiro
        || baixarContasAReceber.EhPagamentoChequeDinheiro;

    /// <summary>
    /// Makes one posting per partner-and-branch pair: installments of partner C1 in branches 1 and
    /// 2 give two postings. If one group throws, every installment of that group is reported with
    /// the same message and the loop goes on with the next group.
    /// </summary>
    private void GerarContasReceberAgrupado(BaixarContaAReceber baixarContasAReceber, List<BaixarContaAReceberParcela> parcelasComErro, List<BoletoDeCobranca> boletos, List<BoletoDeCobranca> boletoParaAtualizarStatus, ConfiguracaoGeral parametro, List<StatusDeBoletoEnum> statusBoletoParaValidar)
    {
        foreach (var parcelasPorParceiro in baixarContasAReceber.Parcelas.GroupBy(c => new { c.CodigoParceiro, c.FilialId }))
        {
            var parcelasParaBaixa = parcelasPorParceiro.ToList();
            try
            {
                // A boleto belongs to the group when it matches any installment of the group.
                var boletosParcela = boletos.Where(boleto => parcelasParaBaixa.Exists(parcela => EhBoletoDaParcela(boleto, parcela))).ToList();
                GerarContasReceber(baixarContasAReceber, boletoParaAtualizarStatus, parametro, statusBoletoParaValidar,
                    parcelasParaBaixa, boletosParcela);
            }
            catch (Exception ex)
            {
                // LogErro is set on the object returned by Copy, never on the installment taken
                // from the request.
                parcelasComErro.AddRange(parcelasParaBaixa.Select(parcela =>
                {
                    var novoParcela = parcela.Copy();
                    novoParcela.LogErro = ex.Message;
                    return novoParcela;
                }));
            }
        }
    }

    /// <summary>
    /// Each installment is posted on its own, so a failure affects only that installment;
    /// GerarContasReceber receives a one-element list.
    /// </summary>
    private void GerarContasReceberPorParcela(BaixarContaAReceber baixarContasAReceber, List<BaixarContaAReceberParcela> parcelasComErro, List<BoletoDeCobranca> boletos, List<BoletoDeCobranca> boletoParaAtualizarStatus, ConfiguracaoGeral parametro, List<StatusDeBoletoEnum> statusBoletoParaValidar)
    {
        foreach (var parcela in baixarContasAReceber.Parcelas)
        {
            try
            {
                var boletosParcela = boletos.Where(c => EhBoletoDaParcela(c, parcela)).ToList();
                GerarContasReceber(baixarContasAReceber, boletoParaAtualizarStatus, parametro, statusBoletoParaValidar, new() { parcela }, boletosParcela);
            }
            catch (Exception ex)
            {
                var novoParcela = parcela.Copy();
                novoParcela.LogErro = ex.Message;
                parcelasComErro.Add(novoParcela);
            }
        }
    }

    /// <summary>
    /// Both control number and contract must agree, since the boleto load in Baixar filters by
    /// control numbers alone.
    /// </summary>
    private static bool EhBoletoDaParcela(BoletoDeCobranca boleto, BaixarContaAReceberParcela parcela) => boleto.NumeroDeControle == parcela.NumeroControle && boleto.ContratoId == parcela.ContratoId;

    /// <summary>
    /// Handles one posting unit, a single installment or a group, and throws on any rejection so
    /// the caller can record the failure. Order matters: license and open-boleto checks run before
    /// anything is built, the payment date is stamped on the boletos before Incluir, and boletos
    /// are queued for the status update only after Incluir returns, so boletos of a failed posting
    /// are never queued.
    /// </summary>
    private void GerarContasReceber(BaixarContaAReceber baixarContasAReceber, List<BoletoDeCobranca> boletoParaAtualizarStatus, ConfiguracaoGeral parametro, List<StatusDeBoletoEnum> statusBoletoParaValidar, List<BaixarContaAReceberParcela> parcelas, List<BoletoDeCobranca> boletosParcela)
    {
        // One license entry per distinct branch in the unit, all against the connected company
        // database; installments of branches 1, 1 and 2 give two entries.
        _validadorDeLicenca.VerificarLicenciamento(ObterEmpresasLocalParaValidaLicenca(parcelas));
        // Applies only when NaoPermitirBaixarParcelaBoletoAberto is on; a boleto in Remessa,
        // Gerado, Confirmado or Impresso then blocks the whole unit.
        if (parametro.NaoPermitirBaixarParcelaBoletoAberto && boletosParcela.Exists(b => statusBoletoParaValidar.Contains(b.StatusEnum)))
            throw new Exception("Não é permitido baixar parcela com boleto(s) em aberto");

        var sboContaAReceber = ObterContaReceber(parcelas, baixarContasAReceber);
        // The request's cheque contabil account is set when grouping applies but
        // AgruparPorFilialEParceirodeNegocio is off, that is, for grouping triggered by a single
        // partner with a negative balance or by the cheque options.
        if (EhAgrupamentoPorParceiroOuPagamentoComCheque(baixarContasAReceber) && !baixarContasAReceber.AgruparPorFilialEParceirodeNegocio)
            sboContaAReceber.ContaContabilCheque = baixarContasAReceber.ContaContabilCheque;

        AlterarStatusBoletoParaLiquidadoSeNescessario(baixarContasAReceber, boletosParcela, sboContaAReceber);
        _todosOsContasAReceberDoSap.Incluir(sboContaAReceber);

        // If any boleto of this unit is already queued, the whole batch is skipped rather than
        // added again, so a boleto shared by two units is updated once.
        var numerosControleBoleto = boletosParcela.Select(x => x.NumeroDeControle);
        if (!boletoParaAtualizarStatus.Exists(c => numerosControleBoleto.Contains(c.NumeroDeControle)))
            boletoParaAtualizarStatus.AddRange(boletosParcela);
    }

    /// <summary>
    /// Grouping by FilialId means repeated branches in a unit produce a single license entry per
    /// branch.
    /// </summary>
    private List<EmpresaLicenciamento> ObterEmpresasLocalParaValidaLicenca(List<BaixarContaAReceberParcela> parcelas)
    {
        return parcelas.GroupBy(p => p.FilialId).Select(p => new EmpresaLicenciamento()
        {
            CodigoDaFilial = p.Key,
            BancoDeDados = _empresaDoSapConectada.CompanyDb
        }).ToList();
    }

    /// <summary>
    /// Only sets DataDoPagamento to the posting's launch date; the status itself changes later in
    /// AtualizarStatusBoletosCasoNecessario.
    /// </summary>
    private static void AlterarStatusBoletoParaLiquidadoSeNescessario(BaixarContaAReceber baixarContasAReceber, List<BoletoDeCobranca> boletosParcelas, ContaReceber sboContaAReceber)
    {
        if (baixarContasAReceber.AlterarStatusBoletosParaLiquidado)
        {
            boletosParcelas.ForEach(b => b.DataDoPagamento = sboContaAReceber.DataLancamento);
        }
    }

    /// <summary>
    /// Called once per Baixar and returns at once when nothing was posted. The same text is
    /// recorded as history for every status change made here.
    /// </summary>
    private void AtualizarStatusBoletosCasoNecessario(List<BoletoDeCobranca> boletoParaAtualizarStatus, bool alterarStatusBoletosParaLiquidado)
    {
        if (!boletoParaAtualizarStatus.Any()) return;
        var mensagemHistorico = "Alteração de Status pela funcionalidade de Contas a Receber";

        AtualizarStatusDeBoletosGerados(boletoParaAtualizarStatus, alterarStatusBoletosParaLiquidado, mensagemHistorico);
        AtualizarStatusDeBoletosEmRemessaOuConfirmado(boletoParaAtualizarStatus, alterarStatusBoletosParaLiquidado, mensagemHistorico);
    }

    private void AtualizarStatusDeBoletosGerados(List<BoletoDeCobranca> boletoParaAtualizarStatus, bool alterarStatusBoletosParaLiquidado, string mensagemHistorico)
    {
        // Gerado boletos go to Liquidado or Baixado. Remessa, Confirmado and Aberto boletos go
        // to Liquidado or Retorno. A boleto with any other status stays as it is.
        var boletos = boletoParaAtualizarStatus.Where(c => c.StatusEnum == StatusDeBoletoEnum.Gerado).ToList();
        // Gerado boletos become Liquidado when the request asks for it, otherwise Baixado.
        var novoStatus = alterarStatusBoletosParaLiquidado ? StatusDeBoletoEnum.Liquidado : StatusDeBoletoEnum.Baixado;
        AtualizarStatusBoleto(novoStatus, mensagemHistorico, boletos);
    }

    private void AtualizarStatusDeBoletosEmRemessaOuConfirmado(List<BoletoDeCobranca> boletoParaAtualizarStatus, bool alterarStatusBoletosParaLiquidado, string mensagemHistorico)
    {
        // Aberto is updated here although it is not among the statuses that block settlement in
        // Baixar.
        var statusParaAtualizar = new List<StatusDeBoletoEnum>() { StatusDeBoletoEnum.Remessa, StatusDeBoletoEnum.Confirmado, StatusDeBoletoEnum.Aberto };
        var boletos = boletoParaAtualizarStatus.Where(c => statusParaAtualizar.Contains(c.StatusEnum)).ToList();
        var novoStatus = alterarStatusBoletosParaLiquidado ? StatusDeBoletoEnum.Liquidado : StatusDeBoletoEnum.Retorno;
        AtualizarStatusBoleto(novoStatus, mensagemHistorico, boletos);
    }

    private void AtualizarStatusBoleto(StatusDeBoletoEnum novoStatus, string mensagemHistorico, List<BoletoDeCobranca> boletosParaAtualizar)
    {
        // The true flag and the history text are passed through unchanged for every status change
        // made by this service.
        _servicoDeBoletoDeCobranca.AtualizarStatusBoleto(boletosParaAtualizar, novoStatus, true, mensagemHistorico);
    }

    /// <summary>
    /// Installments without a control number are left out of the filter, so they never get a boleto
    /// and the open-boleto check does not apply to them.
    /// </summary>
    private List<BoletoDeCobranca> ObterBoletoDasParcela(List<BaixarContaAReceberParcela> parcelas)
    {
        return _servicoDeBoletoDeCobranca.ObterPor(new FiltroBoletoCobranca() { NumerosDeControles = parcelas.Where(c => !string.IsNullOrEmpty(c.NumeroControle)).Select(c => c.NumeroControle).ToList() });
    }

    /// <summary>
    /// Amounts are summed over the whole unit. The partial-payment test compares totals, so within
    /// a group an installment paid short can be offset by another paid in excess.
    /// </summary>
    private ContaReceber ObterContaReceber(List<BaixarContaAReceberParcela> parcelas, BaixarContaAReceber baixarContasAReceber)
    {
        decimal valorImpostoRetido = parcelas.Sum(c => c.ValorImpostoRetido);

        var (totalDoPagamento, totalAPagar, saldoParcela) = ObterValoresParaContabilizacao(parcelas, baixarContasAReceber);

        // A partial payment is refused when tax is withheld: balance 100, amount to pay 80 and
        // withheld tax 5 throws, while the same partial payment with tax 0 goes through.
        if (EhPagamentoPacial(parcelas) && totalAPagar < saldoParcela && valorImpostoRetido > 0)
            throw new Exception("Não é possível pagar parcial para parcela com imposto retido no pagamento");

        var novoContaReceber = ObterNovoContaReceber(parcelas, baixarContasAReceber, totalDoPagamento);
        
        // Notes are filled before the payment means; both read the request's Taxa.
        PreencherParcelasContaReceber(parcelas, novoContaReceber, baixarContasAReceber.Taxa);
        PreencherMeioDePagamento(novoContaReceber, baixarContasAReceber, totalDoPagamento);

        return novoContaReceber;
    }

    /// <summary>
    /// Returns local-currency sums unless the request currency differs from the company currency
    /// and a positive rate is given, in which case foreign-currency fields are summed. A foreign
    /// currency with rate 0 keeps the local sums.
    /// </summary>
    private (decimal totalDoPagamento, decimal totalAPagar, decimal saldoParcela) ObterValoresParaContabilizacao(List<BaixarContaAReceberParcela> parcelas, BaixarContaAReceber baixarContasAReceber)
    {
        // This compares the request currency; PreencherParcelasContaReceber makes the same check
        // per installment instead.
        var pagamentoOutraMoeda = baixarContasAReceber.MoedaCodigo != _detalhesDaEmpresa.MoedaCorrente;

        var saldoParcela = parcelas.Sum(c => c.SaldoParcela);
        var totalDoPagamento = parcelas.Sum(c => c.TotalDoPagamento);
        var totalAPagar = parcelas.Sum(c => c.TotalAPagar);

        if (pagamentoOutraMoeda && baixarContasAReceber.Taxa > 0)
        {
            totalDoPagamento = parcelas.Sum(c => c.TotalDoPagamentoOutraMoeda);
            totalAPagar = parcelas.Sum(c => c.TotalDoPagamentoOutraMoeda);
            saldoParcela = baixarContasAReceber.Parcelas.Sum(p => p.SaldoDaParcelaFc);
        }

        return new(totalDoPagamento, totalAPagar, saldoParcela);
    }

    /// <summary>
    /// Partner, name and branch come from the first installment. In grouped mode every installment
    /// of a unit shares them, because GerarContasReceberAgrupado groups by both partner and branch.
    /// </summary>
    private ContaReceber ObterNovoContaReceber(List<BaixarContaAReceberParcela> parcelas, BaixarContaAReceber baixarContasAReceber, decimal totalDoPagamento)
    {
        var parcelaParceiro = parcelas.FirstOrDefault();

        // ValorPago and ValorTotal both get the unit total rounded to the company's value
        // decimals; PreencherMeioPagamentoDinheiro later rounds ValorPago again to 2 places for
        // cash.
        var novoContaReceber = new ContaReceber()
        {
            DataDocumento = baixarContasAReceber.DataDocumento,
            DataLancamento = baixarContasAReceber.DataLancamento,
            DataVencimento = baixarContasAReceber.DataVencimento,
            ParceiroCodigo = parcelaParceiro.CodigoParceiro,
            ParceiroNome = parcelaParceiro.NomeParceiro,
            Moeda = baixarContasAReceber.MoedaCodigo,
            TipoObjeto = ContaReceberTipoEnum.Cliente,
            ValorPago = decimal.Round(totalDoPagamento, _detalhesDaEmpresa.CasasDecimaisDeValores),
            ValorTotal = decimal.Round(totalDoPagamento, _detalhesDaEmpresa.CasasDecimaisDeValores),
            FilialCodigo = parcelaParceiro.FilialId,
            TaxaMoeda = baixarContasAReceber.Taxa,
            ItemDeFormulario = baixarContasAReceber.ItemDeFormulario
        };

        // The journal remark limit depends on the SAP version, 250 or 49 characters, and is
        // applied with MaxLength.
        var tamanhoMaximoObservacao = ObterTamanhoMaximoObservacao();
        novoContaReceber.ObservacaoDiario = (ObterObservacaoDiario(baixarContasAReceber, parcelaParceiro, parcelas)).MaxLength(tamanhoMaximoObservacao);

        return novoContaReceber;
    }

    /// <summary>
    /// Priority is a non-blank template, then a literal remark, then the installments' own remarks.
    /// Without grouping, the first installment's remark is used trimmed; with grouping, all remarks
    /// are joined with ", ", giving for example "NF 10, NF 11". A template is formatted from the
    /// first installment's fields only.
    /// </summary>
    private string ObterObservacaoDiario(BaixarContaAReceber baixarContasAReceber, BaixarContaAReceberParcela parcelaParceiro, List<BaixarContaAReceberParcela> parcelas)
    {
        if (!string.IsNullOrEmpty(baixarContasAReceber.TeplateObservacaoDiario?.Trim()))
            return ObterObservacaoDiario(parcelaParceiro, baixarContasAReceber.TeplateObservacaoDiario);
        else if (!string.IsNullOrEmpty(baixarContasAReceber.ObservacaoDiario))
            return baixarContasAReceber.ObservacaoDiario;
        else
            return !EhAgrupamentoPorParceiroOuPagamentoComCheque(baixarContasAReceber) ? parcelaParceiro.Observacao?.Trim() : string.Join(", ", parcelas.Select(c => c.Observacao)) ?? "";
    }
    
    /// <summary>
    /// Adds one ContaReceberNota per installment. ValorPago and ValorTotal get the same capped
    /// amount from ObterTotalPagamento at the request rate, while ValorMotantePagamento uses the
    /// installment's own rate ValorTaxa.
    /// </summary>
    private void PreencherParcelasContaReceber(List<BaixarContaAReceberParcela> parcelas, ContaReceber novoContaReceber, decimal taxa)
    {
        foreach (var parcela in parcelas)
        {
            // Per-installment currency check, since a unit is posted in the request currency while
            // an installment may carry another.
            var pagamentoOutraMoeda = parcela.MoedaCodigo != _detalhesDaEmpresa.MoedaCorrente;
            var notaSap = new ContaReceberNota()
            {
                DocumentoId = parcela.DocumentoId,
                TipoDocumento = parcela.TipoDocumento,
                ParcelaId = parcela.ParcelaId,
                ValorPago = ObterTotalPagamento(parcela, taxa),
                ValorTotal = ObterTotalPagamento(parcela, taxa)
            };
            
            PreencherValorMotantePagamentoSeNecessario(parcela, notaSap, pagamentoOutraMoeda);
            PreencherValorDescontoSeNecessario(taxa, parcela, notaSap, pagamentoOutraMoeda);
            PreencherDescontoOutraMoedaSeNecessario(taxa, parcela, notaSap, pagamentoOutraMoeda);
            PreencherCamposDeUsuarios(parcela, notaSap);

            novoContaReceber.Notas.Add(notaSap);
        }
    }

    /// <summary>
    /// Only for foreign-currency installments with a positive own rate; ValorMotantePagamento then
    /// holds the capped total computed with parcela.ValorTaxa rather than the request rate.
    /// </summary>
    private void PreencherValorMotantePagamentoSeNecessario(BaixarContaAReceberParcela parcela, ContaReceberNota nota, bool parcelaEmOutraMoeda)
    {
        if (!parcelaEmOutraMoeda || parcela.ValorTaxa <= 0)
            return;

        nota.ValorMotantePagamento = ObterTotalPagamento(parcela, parcela.ValorTaxa);
    }

    /// <summary>
    /// Discount, fine, interest and withheld tax are written as user fields only when positive,
    /// with fine and interest each writing percent and value together. The two totals are always
    /// written, converted with To&lt;double&gt;.
    /// </summary>
    private static void PreencherCamposDeUsuarios(BaixarContaAReceberParcela parcela, ContaReceberNota nota)
    {
        if (parcela.ValorDesconto > 0)
            nota.CamposDeUsuario.Add("U_ValorDoDesconto", parcela.ValorDesconto.To<double>());

        if (parcela.ValorMulta > 0)
        {
            nota.CamposDeUsuario.Add("U_PorcentMulta", parcela.PercentualMulta.To<double>());
            nota.CamposDeUsuario.Add("U_ValorMulta", parcela.ValorMulta.To<double>());
        }

        if (parcela.TotalJuros > 0)
        {
            nota.CamposDeUsuario.Add("U_PrcJurosMora", parcela.PercentualJuroAoMes.To<double>());
            nota.CamposDeUsuario.Add("U_ValorDoJurosMora", parcela.TotalJuros.To<double>());
        }

        if (parcela.ValorImpostoRetido > 0)
            nota.CamposDeUsuario.Add("U_ImpostoRetidoPag", parcela.ValorImpostoRetido.To<double>());
        
        nota.CamposDeUsuario.Add("U_TotalAPagar", parcela.TotalAPagar.To<double>());
        nota.CamposDeUsuario.Add("U_TotalDoPagamento", parcela.TotalDoPagamento.To<double>());
    }

    /// <summary>
    /// The foreign-currency discount is filled only for foreign installments when the request has a
    /// positive rate, and it follows the sign of TotalDoPagamentoOutraMoeda.
    /// </summary>
    private static void PreencherDescontoOutraMoedaSeNecessario(decimal taxa, BaixarContaAReceberParcela parcela, ContaReceberNota nota, bool parcelaEmOutraMoeda)
    {
        if (!parcelaEmOutraMoeda || taxa <= 0)
            return;

        nota.ValorDescontoFc = ObterValorDescontoOutraMoeda(parcela);
    }

    /// <summary>
    /// The local discount is skipped for foreign installments whose own rate exceeds 1, for notes
    /// whose TipoDeDocumentoEnum is a journal entry, for zero payments, and whenever the request
    /// Taxa is not 0. A request Taxa of 0 leads here, while a positive one leads to ValorDescontoFc
    /// on foreign installments.
    /// </summary>
    private static void PreencherValorDescontoSeNecessario(decimal taxa, BaixarContaAReceberParcela parcela, ContaReceberNota nota, bool parcelaEmOutraMoeda)
    {
        if (parcela.ValorTaxa > 1 & parcelaEmOutraMoeda)
            return;

        if (nota.TipoDeDocumentoEnum == ObjetoDeDocumentoEnum.oJournalEntry || nota.ValorPago == 0 || taxa != 0)
            return;
        
        nota.ValorDesconto = ObterValorDesconto(parcela);
    }

    /// <summary>
    /// Follows the payment sign: a payment of -50, as on a credit note, with discount 2 gives -2.
    /// </summary>
    private static decimal ObterValorDesconto(BaixarContaAReceberParcela parcela)
    {
        return parcela.TotalDoPagamento < 0 ? parcela.ValorDesconto * -1 : parcela.ValorDesconto;
    }

    private static decimal ObterValorDescontoOutraMoeda(BaixarContaAReceberParcela parcela)
    {
        return parcela.TotalDoPagamentoOutraMoeda < 0 ? parcela.TotalDescontoOutraMoeda * -1 : parcela.TotalDescontoOutraMoeda;
    }

    /// <summary>
    /// Caps the amount at what is owed, where owed is balance plus withheld tax and the payment is
    /// grossed up by the tax. Balance 100, tax 10 and payment 90 give owed 110 and a result of 90 +
    /// 10 = 100; a payment of 120 exceeds 110 and gives 110. For journal entries the discount is
    /// also added when not capped: payment 90, tax 0, discount 5 and balance 100 give 95.
    /// </summary>
    private decimal ObterTotalPagamento(BaixarContaAReceberParcela parcela, decimal novaTaxa)
    {
        var pagamentoOutraMoeda = parcela.MoedaCodigo != _detalhesDaEmpresa.MoedaCorrente;
        var totalDoPagamento = parcela.TotalDoPagamento;
        var totalAPagar = parcela.SaldoParcela + parcela.ValorImpostoRetido;
        var impostoRetido = parcela.ValorImpostoRetido;

        // In foreign mode the tax is converted at the given rate and rounded, so tax 10 at rate 5
        // gives 2.00, which is added to SaldoDaParcelaFc to form the cap.
        if (pagamentoOutraMoeda && novaTaxa > 0)
        {
            totalDoPagamento = decimal.Round(parcela.TotalDoPagamentoOutraMoeda, _detalhesDaEmpresa.CasasDecimaisDeValores);
            var decimalImpostoRetidoOutraMoeda = decimal.Round(parcela.ValorImpostoRetido / novaTaxa, _detalhesDaEmpresa.CasasDecimaisDeValores);
            totalAPagar = parcela.SaldoDaParcelaFc + decimalImpostoRetidoOutraMoeda;
            impostoRetido = decimalImpostoRetidoOutraMoeda;
        }

        if (parcela.TipoDocumento == (int)ObjetoDeDocumentoEnum.oJournalEntry)
            return totalDoPagamento <= totalAPagar ? totalDoPagamento + impostoRetido + parcela.ValorDesconto : totalAPagar;

        return totalDoPagamento <= totalAPagar ? totalDoPagamento + impostoRetido : totalAPagar;
    }

    /// <summary>
    /// True when the sum to pay is below the sum of balances, such as 80 to pay against a balance
    /// of 100.
    /// </summary>
    private bool EhPagamentoPacial(List<BaixarContaAReceberParcela> parcelas)
    {
        return parcelas.Sum(c => c.TotalAPagar) < parcelas.Sum(c => c.SaldoParcela);
    }
    
    /// <summary>
    /// A mixed cheque-and-cash payment takes precedence over TipoDeBaixaContaAReceberEnum; for any
    /// type other than transfer, cheque or cash, no payment means is set.
    /// </summary>
    private void PreencherMeioDePagamento(ContaReceber novoContaReceber, BaixarContaAReceber baixarContasAReceber, decimal totalDoPagamento)
    {
        if (baixarContasAReceber.EhPagamentoChequeDinheiro)
        {
            PreencherMeioPagamentoChequeDinheiro(novoContaReceber, baixarContasAReceber);
            return;
        }

        switch (baixarContasAReceber.TipoDeBaixaContaAReceberEnum)
        {
            case TipoDeBaixarContaAReceberEnum.Transferencia:
                PreencherMeioPagamentoTransferencia(novoContaReceber, baixarContasAReceber, totalDoPagamento);
                break;
            case TipoDeBaixarContaAReceberEnum.Cheque:
                PreencherMeioPagamentoCheque(novoContaReceber, baixarContasAReceber);
                break;
            case TipoDeBaixarContaAReceberEnum.Dinheiro:
                PreencherMeioPagamentoDinheiro(novoContaReceber, baixarContasAReceber, totalDoPagamento);
                break;
        }
    }

    /// <summary>
    /// Cash replaces ValorPago with the total rounded to 2 decimals, whatever
    /// CasasDecimaisDeValores says.
    /// </summary>
    private static void PreencherMeioPagamentoDinheiro(ContaReceber novoContaReceber, BaixarContaAReceber baixarContasAReceber, decimal totalDoPagamento)
    {
        novoContaReceber.ContaContabil = baixarContasAReceber.ContaContabilDinheiro;
        novoContaReceber.ValorPago = decimal.Round(totalDoPagamento, 2);
    }

    /// <summary>
    /// The transfer carries the total rounded to the company's decimals, with account, date and
    /// reference taken from the request.
    /// </summary>
    private void PreencherMeioPagamentoTransferencia(ContaReceber novoContaReceber, BaixarContaAReceber baixarContasAReceber, decimal totalDoPagamento)
    {
        novoContaReceber.Transferencia = new ContaAReceberTransferencia
        {
            ContaContabil = baixarContasAReceber.ContaContabilTransf,
            DataTransferencia = baixarContasAReceber.DataTransferencia,
            Referencia = baixarContasAReceber.ReferenciaTransf,
            ValorTotal = decimal.Round(totalDoPagamento, _detalhesDaEmpresa.CasasDecimaisDeValores)
        };
    }
    
    /// <summary>
    /// Cheques with zero or negative value are dropped. The barcode goes into the
    /// U_CodigoBarraCheque user field only when present; otherwise an empty set of user fields is
    /// used.
    /// </summary>
    private static void PreencherMeioPagamentoCheque(ContaReceber novoContaReceber, BaixarContaAReceber baixarContasAReceber)
    {
        novoContaReceber.Cheques = baixarContasAReceber.Cheques.Where(c => c.Valor > 0).Select(c => new ContaAReceberCheque
        {
            Agencia = c.Agencia,
            ChequeManual = c.ChequeManual,
            CodigoDoBanco = c.Banco,
            ContaContabil = c.ContaContabil,
            ContaCorrente = c.ContaCorrente,
            DataVencimento = c.DataVencimento,
            NumeroCheque = c.NumeroDoCheque,
            Observacao = c.Observacao,
            PaisDoBanco = c.Pais,
            Valor = c.Valor,
            CodigoEndosso = c.CodigoEndosso,
            CamposDeUsuario = string.IsNullOrEmpty(c.CodigoDeBarraCheque)
            ? new()
            : new() { { "U_CodigoBarraCheque", c.CodigoDeBarraCheque } }
        }).ToList();
    }
    
    /// <summary>
    /// Same cheque mapping as PreencherMeioPagamentoCheque, plus the cash part: the cash contabil
    /// account and ValorTotalDinheiro from the request, which is not rounded here.
    /// </summary>
    private static void PreencherMeioPagamentoChequeDinheiro(ContaReceber novoContaReceber, BaixarContaAReceber baixarContasAReceber)
    {
        novoContaReceber.Cheques = baixarContasAReceber.Cheques.Where(c => c.Valor > 0).Select(c => new ContaAReceberCheque
        {
            Agencia = c.Agencia,
            ChequeManual = c.ChequeManual,
            CodigoDoBanco = c.Banco,
            ContaContabil = c.ContaContabil,
            ContaCorrente = c.ContaCorrente,
            DataVencimento = c.DataVencimento,
            NumeroCheque = c.NumeroDoCheque,
            Observacao = c.Observacao,
            PaisDoBanco = c.Pais,
            Valor = c.Valor,
            CodigoEndosso = c.CodigoEndosso,
            CamposDeUsuario = string.IsNullOrEmpty(c.CodigoDeBarraCheque)
            ? new()
            : new() { { "U_CodigoBarraCheque", c.CodigoDeBarraCheque } }
        }).ToList();

        novoContaReceber.ContaContabil = baixarContasAReceber.ContaContabilDinheiro;
        novoContaReceber.ValorPagoDinheiro = baixarContasAReceber.ValorTotalDinheiro;
    }
    
    /// <summary>
    /// Recomputes dependent values after the user edits one column, named by the property. An
    /// unknown name leaves the installment unchanged. The installment is changed in place and the
    /// same instance is returned. Editing a percentage recomputes the values in both currencies,
    /// while editing a value recomputes its percentage.
    /// </summary>
    public BaixarContaAReceberParcela ObtemNovaParcelaPeloCampo(BaixarContaAReceberParcela parcela, string nomaDaColuna)
    {
        switch (nomaDaColuna)
        {
            case nameof(parcela.PercentualDesconto):
                CalcularValorDescontos(parcela);
                CalcularValorDescontosOutraMoeda(parcela);
                break;
            case nameof(parcela.ValorDesconto):
                CalcularPercentualDescontos(parcela);
                break;
            case nameof(parcela.TotalDescontoOutraMoeda):
                CalcularPercentualDescontosOutraMoeda(parcela);
                break;
            // Editing the amount to pay clears all extras in local currency; the foreign case
            // clears foreign extras only for foreign installments.
            case nameof(parcela.TotalAPagar):
                ZerarValoresAdicionais(parcela);
                break;
            case nameof(parcela.TotalAPagarOutraMoeda):
                ZerarValoresAdicionaisOutraMoeda(parcela);
                break;
            case nameof(parcela.PercentualMulta):
                CalcularValoreMulta(parcela);
                CalcularValoreMultaOutraMoeda(parcela);
                break;
            case nameof(parcela.ValorMulta):
                CalcularPercetualMulta(parcela);
                break;
            case nameof(parcela.TotalMultaOutraMoeda):
                CalcularPercetualMultaOutraMoeda(parcela);
                break;
            case nameof(parcela.TotalJurosOutraMoeda):
                CalcularPercetualJurosOutraMoeda(parcela);
                break;
            // Both interest columns share CalcularJurosParcela, which branches on the column name.
            case nameof(parcela.PercentualJuroAoMes):
            case nameof(parcela.TotalJuros):
                CalcularJurosParcela(parcela, nomaDaColuna);
                break;
        }

        return parcela;
    }

    /// <summary>
    /// A local-currency installment gets zero foreign interest. Without delay or foreign balance,
    /// both interest fields are cleared.
    /// </summary>
    private void CalcularPercetualJurosOutraMoeda(BaixarContaAReceberParcela parcela)
    {
        // Recalculates the monthly interest rate from the interest amount in the foreign
        // currency.
        if (parcela.MoedaCodigo == _detalhesDaEmpresa.MoedaCorrente)
        {
            parcela.TotalJurosOutraMoeda = 0;
            return;
        }

        if (parcela.DiasAtraso <= 0 || parcela.SaldoDaParcelaFc <= 0)
        {
            parcela.TotalJurosOutraMoeda = 0;
            parcela.PercentualJuroAoMes = 0;
            return;
        }

        // Example: 3 of interest over 10 days on 100 gives 3 / 10 / 100 = 0.003 per day. A zero
        // TotalAPagarOutraMoeda makes this decimal division throw DivideByZeroException.
        var totalValorDiario = decimal.Round(parcela.TotalJurosOutraMoeda / parcela.DiasAtraso / parcela.TotalAPagarOutraMoeda, 8);
        // The daily figure is rounded to 8 places, then turned into a monthly rate using a 30-day
        // month.
        parcela.PercentualJuroAoMes = totalValorDiario * 100 * 30;
    }

    /// <summary>
    /// Only for foreign installments. The percentages are shared with the local side, so they are
    /// cleared too, while local amounts such as ValorDesconto keep their values.
    /// </summary>
    private void ZerarValoresAdicionaisOutraMoeda(BaixarContaAReceberParcela parcela)
    {
        if (parcela.MoedaCodigo == _detalhesDaEmpresa.MoedaCorrente)
            return;

        parcela.PercentualMulta = 0;
        parcela.PercentualJuroAoMes = 0;
        parcela.PercentualDesconto = 0;
        parcela.TotalDescontoOutraMoeda = 0;
        parcela.TotalMultaOutraMoeda = 0;
        parcela.TotalJurosOutraMoeda = 0;
    }

    /// <summary>
    /// Clears every percentage and local amount so the edited TotalAPagar stands alone; foreign
    /// amounts keep their values.
    /// </summary>
    private static void ZerarValoresAdicionais(BaixarContaAReceberParcela parcela)
    {
        parcela.PercentualMulta = 0;
        parcela.PercentualJuroAoMes = 0;
        parcela.PercentualDesconto = 0;
        parcela.ValorDesconto = 0;
        parcela.ValorDoJurosAoDia = 0;
        parcela.ValorMulta = 0;
        parcela.TotalJuros = 0;
    }

    /// <summary>
    /// Derives the percentage from the value, then rounds the value back from it to 2 places: a
    /// discount of 5 on 200 gives 2.5% and 5.00. A zero TotalAPagarOutraMoeda makes the division
    /// throw.
    /// </summary>
    private void CalcularPercentualDescontosOutraMoeda(BaixarContaAReceberParcela parcela)
    {
        parcela.PercentualDesconto = (parcela.TotalDescontoOutraMoeda * 100) / parcela.TotalAPagarOutraMoeda;
        parcela.TotalDescontoOutraMoeda = Math.Round((parcela.TotalAPagarOutraMoeda * parcela.PercentualDesconto) / 100, 2);
    }

    /// <summary>
    /// Same two steps on local amounts: 7 off 300 gives 2.333...% and yields 7.00 again after
    /// rounding.
    /// </summary>
    private static void CalcularPercentualDescontos(BaixarContaAReceberParcela parcela)
    {
        parcela.PercentualDesconto = (parcela.ValorDesconto * 100 / parcela.TotalAPagar);
        parcela.ValorDesconto = Math.Round((parcela.TotalAPagar * parcela.PercentualDesconto) / 100, 2);
    }

    /// <summary>
    /// Zeroes the foreign discount for local installments. A non-positive percentage clears both
    /// fields. Otherwise the absolute value is taken, so a negative amount still gives a positive
    /// discount, for example 2% of -150 gives 3.00.
    /// </summary>
    private void CalcularValorDescontosOutraMoeda(BaixarContaAReceberParcela parcela)
    {
        if (parcela.MoedaCodigo == _detalhesDaEmpresa.MoedaCorrente)
        {
            parcela.TotalDescontoOutraMoeda = 0;
            return;
        }

        if (parcela.PercentualDesconto <= 0)
        {
            parcela.TotalDescontoOutraMoeda = 0;
            parcela.PercentualDesconto = 0;
        }
        else
            parcela.TotalDescontoOutraMoeda = Math.Abs(Math.Round((parcela.TotalAPagarOutraMoeda * parcela.PercentualDesconto) / 100, 2));
    }

    /// <summary>
    /// Local counterpart of CalcularValorDescontosOutraMoeda, with the same absolute-value rule: 2%
    /// of -150 gives 3.00.
    /// </summary>
    private void CalcularValorDescontos(BaixarContaAReceberParcela parcela)
    {
        if (parcela.PercentualDesconto <= 0)
        {
            parcela.ValorDesconto = 0;
            parcela.PercentualDesconto = 0;
        }
        else
            parcela.ValorDesconto = Math.Abs(Math.Round((parcela.TotalAPagar * parcela.PercentualDesconto) / 100, 2));
    }

    /// <summary>
    /// For foreign installments that are overdue and still have a foreign balance, derives the fine
    /// percentage from the foreign fine and rounds the fine again: a fine of 4 on 200 gives 2% and
    /// 4.00.
    /// </summary>
    private void CalcularPercetualMultaOutraMoeda(BaixarContaAReceberParcela parcela)
    {
        if (parcela.MoedaCodigo == _detalhesDaEmpresa.MoedaCorrente)
        {
            parcela.TotalMultaOutraMoeda = 0;
            return;
        }

        if (parcela.DiasAtraso <= 0 || parcela.SaldoDaParcelaFc <= 0)
        {
            parcela.ValorMulta = 0;
            parcela.PercentualMulta = 0;
            return;
        }
        parcela.PercentualMulta = (parcela.TotalMultaOutraMoeda * 100) / parcela.TotalAPagarOutraMoeda;
        parcela.TotalMultaOutraMoeda = Math.Round((parcela.PercentualMulta * parcela.TotalAPagarOutraMoeda) / 100, 2);
    }

    /// <summary>
    /// Overdue installments with a positive balance get the percentage from the fine and the fine
    /// re-rounded: 4 on 200 gives 2% and 4.00; otherwise both are cleared.
    /// </summary>
    private void CalcularPercetualMulta(BaixarContaAReceberParcela parcela)
    {
        if (parcela.DiasAtraso <= 0 || parcela.SaldoParcela <= 0)
        {
            parcela.ValorMulta = 0;
            parcela.PercentualMulta = 0;
            return;
        }

        parcela.PercentualMulta = (parcela.ValorMulta * 100) / parcela.TotalAPagar;
        parcela.ValorMulta = Math.Round((parcela.PercentualMulta * parcela.TotalAPagar) / 100, 2);
    }

    /// <summary>
    /// Checks run in order: local currency, then no delay or no foreign balance, then a
    /// non-positive percentage, each leaving zeros. Otherwise the fine is percent times amount over
    /// 100, so 2% of 350 gives 7.00.
    /// </summary>
    private void CalcularValoreMultaOutraMoeda(BaixarContaAReceberParcela parcela)
    {
        if (parcela.MoedaCodigo == _detalhesDaEmpresa.MoedaCorrente)
        {
            parcela.TotalMultaOutraMoeda = 0;
            parcela.PercentualMulta = 0;
            return;
        }


        if (parcela.DiasAtraso <= 0 || parcela.SaldoDaParcelaFc <= 0)
        {
            parcela.TotalMultaOutraMoeda = 0;
            parcela.PercentualMulta = 0;
            return;
        }

        if (parcela.PercentualMulta <= 0)
        {
            parcela.TotalMultaOutraMoeda = 0;
            return;
        }

        parcela.TotalMultaOutraMoeda = Math.Round((parcela.PercentualMulta * parcela.TotalAPagarOutraMoeda) / 100, 2);
    }

    /// <summary>
    /// Same checks as the foreign variant on local fields: 2% of 350 gives a fine of 7.00.
    /// </summary>
    private void CalcularValoreMulta(BaixarContaAReceberParcela parcela)
    {
        if (parcela.DiasAtraso <= 0 || parcela.SaldoParcela <= 0)
        {
            parcela.ValorMulta = 0;
            parcela.PercentualMulta = 0;
            return;
        }

        if (parcela.PercentualMulta <= 0)
        {
            parcela.ValorMulta = 0;
            return;
        }

        parcela.ValorMulta = Math.Round((parcela.PercentualMulta * parcela.TotalAPagar) / 100, 2);
    }

    /// <summary>
    /// Shared by both interest columns; an installment that is not overdue or has no balance gets
    /// both cleared. Editing TotalJuros derives the monthly rate over a 30-day month, and a zero
    /// TotalJuros keeps the current rate. Editing the rate derives the amount rounded to 8 places:
    /// 9% on 100 over 10 days is 9 / 100 / 30 = 0.003 per day, giving 3.
    /// </summary>
    private void CalcularJurosParcela(BaixarContaAReceberParcela parcela, string nomaDaColuna)
    {
        if (parcela.DiasAtraso <= 0 || parcela.SaldoParcela <= 0)
        {
            parcela.PercentualJuroAoMes = 0;
            parcela.TotalJuros = 0;
            return;
        }

        switch (nomaDaColuna)
        {
            case nameof(parcela.TotalJuros):
                if (parcela.TotalJuros == 0) return;

                // The daily rate per unit of amount is rounded to 8 places before scaling: 3 / 10
                // / 100 = 0.003, then 0.003 × 100 × 30 = 9.
                var totalValorDiario = decimal.Round(parcela.TotalJuros / parcela.DiasAtraso / parcela.TotalAPagar, 8);
                parcela.PercentualJuroAoMes = totalValorDiario * 100 * 30;
                break;
            case nameof(parcela.PercentualJuroAoMes):
                if (parcela.PercentualJuroAoMes <= 0)
                {
                    parcela.TotalJuros = 0;
                    return;
                }

                var valorDiario = parcela.PercentualJuroAoMes / 100 / 30;
                parcela.TotalJuros = Math.Round(valorDiario * parcela.TotalAPagar * parcela.DiasAtraso, 8);
                break;
        }
    }
    
    /// <summary>
    /// Assembles open installments for settlement: invoices and down payments together with negated
    /// credit notes, then open journal entries, then their boletos and local companies. A missing
    /// EmpresaLocal throws before any query runs.
    /// </summary>
    public List<BaixarContaAReceberParcela> ObterParcelasParaBaixar(FiltroParcelaParaBaixa filtroParcelaParaBaixa)
    {
        if (filtroParcelaParaBaixa.EmpresaLocal == null) throw new Exception("Empresa local não informada!");

        // Notes are loaded first; PreencherLancamentos appends to the same list.
        var documentos = ObterNotasFicais(filtroParcelaParaBaixa);

        PreencherLancamentos(filtroParcelaParaBaixa, documentos);

        // Boletos are looked up from the documents or installments returned here, and local
        // companies from the company's database name, to resolve EmpresaId.
        var documentosEParcelas = _servicoDeDocumentoImpressao.ObterDocumentosOuParcela(filtroParcelaParaBaixa.EmpresaLocal, documentos);
        var boletos = _servicoDeBoletoDeCobranca.ObterBoletosDosDocumentosOuParcelas(documentosEParcelas);
        var empresaLocais = _servicoDeEmpresaLocal.ObterPor(filtroParcelaParaBaixa.EmpresaLocal.BancoDeDados);

        var parcelas = ObterParcelasDe(documentos, boletos, empresaLocais);
        PreencherCombos(parcelas, filtroParcelaParaBaixa.PreencherCombos);

        return parcelas;
    }

    /// <summary>
    /// Returns an empty list when the filter asks for neither invoices nor down payments; then no
    /// credit notes are loaded either, since PreencherNotasDevolucao runs only from here.
    /// </summary>
    private List<DocumentoImpressao> ObterNotasFicais(FiltroParcelaParaBaixa filtroParcelaParaBaixa)
    {
        var tiposDocumentoNotas = new List<int>()
        {
            Convert.ToInt32(ObjetoDeDocumentoEnum.oInvoices),
            Convert.ToInt32(ObjetoDeDocumentoEnum.oDownPayments)
        };

        var tiposConsultaDeDocumentos = filtroParcelaParaBaixa.Tipos.Where(t => tiposDocumentoNotas.Contains(t)).ToList();

        if (!tiposConsultaDeDocumentos.Any())
            return new();

        // Selects only installments with a positive balance on open or delegated documents; the
        // other criteria are copied from the caller's filter.
        var filtro = new FiltroDocumentoImpressao
        {
            EmpresaLocal = filtroParcelaParaBaixa.EmpresaLocal,
            Parametros = new ParametroCobranca(),
            ParceiroCodigo = filtroParcelaParaBaixa.ParceiroCodigo,
            ExibirParcelas = true,
            ModeloNotas = filtroParcelaParaBaixa.ModeloNotas,
            FormaDePagamento = filtroParcelaParaBaixa.FormaDePagamento,
            Projeto = filtroParcelaParaBaixa.Projeto,
            Tipos = tiposConsultaDeDocumentos,
            ModeloEnum = filtroParcelaParaBaixa.ModeloEnum,
            DataDocumentoInicial = filtroParcelaParaBaixa.DataDocumentoInicial,
            DataDocumentoFinal = filtroParcelaParaBaixa.DataDocumentoFinal,
            DataVencimentoInicial = filtroParcelaParaBaixa.DataVencimentoInicial,
            DataVencimentoFinal = filtroParcelaParaBaixa.DataVencimentoFinal,
            CodigosFilial = filtroParcelaParaBaixa.CodigosFilial,
            NumerosSerial = filtroParcelaParaBaixa.NumerosSerial,
            DocumentoIds = filtroParcelaParaBaixa.DocumentoIds,
            CodEstadoEnderecoCobranca = filtroParcelaParaBaixa.CodEstadoEnderecoCobranca,
            CodMunicipioEnderecoCobranca = filtroParcelaParaBaixa.CodMunicipioEnderecoCobranca,
            CodigoVendendor = filtroParcelaParaBaixa.CodigoVendedor,
            NumeroNfeNfse = filtroParcelaParaBaixa.NumeroNfeNfse,
            NaoExibirParcelaNaoGeradaBoleto = false,
            StatusId = filtroParcelaParaBaixa.StatusBoletoId,
            CodBoletoCriado = filtroParcelaParaBaixa.CodBoletoCriado,
            PreencherCombos = filtroParcelaParaBaixa.PreencherCombos,
            ComSaldoDaParcela = ComSaldoDaParcelaEnum.MaiorQueZero,
            DocStatus = new()
            {
                StatusDoDocumentoEnum.Aberto.GetStatusDoDocumentoEnum(),
                StatusDoDocumentoEnum.Delegada.GetStatusDoDocumentoEnum()
            }
        };
        var documentos = _servicoDeDocumentoImpressao.ObterPor(filtroParcelaParaBaixa.EmpresaLocal, filtro).ToList();

        // Must run after the query above, because it reuses and changes the same filter object.
        PreencherNotasDevolucao(filtroParcelaParaBaixa, filtro, documentos);

        return documentos;
    }

    /// <summary>
    /// Switches the filter to credit notes with any non-zero balance and negates balance,
    /// installment total and document total, so they offset invoices of the same partner: a credit
    /// note balance of 30 becomes -30.
    /// </summary>
    private void PreencherNotasDevolucao(FiltroParcelaParaBaixa filtroParcelaParaBaixa, FiltroDocumentoImpressao filtro, List<DocumentoImpressao> documentos)
    {
        filtro.Tipos = new List<int>()
        {
            Convert.ToInt32(ObjetoDeDocumentoEnum.oCreditNotes)
        };
        filtro.ComSaldoDaParcela = ComSaldoDaParcelaEnum.DiferenteDeZero;

        var devolucoes = _servicoDeDocumentoImpressao.ObterPor(filtroParcelaParaBaixa.EmpresaLocal, filtro).ToList();
        devolucoes.ForEach(c =>
        {
            c.SaldoDaParcela *= -1;
            c.TotalDaParcela *= -1;
            c.TotalDocumento *= -1;
        });
        documentos.AddRange(devolucoes);
    }

    /// <summary>
    /// Runs only when journal entries are requested. It uses a separate filter flagged
    /// EhLancamentoLcm and a dedicated open-entry query, without the balance and document-status
    /// criteria of the invoice filter.
    /// </summary>
    private void PreencherLancamentos(FiltroParcelaParaBaixa filtroParcelaParaBaixa, List<DocumentoImpressao> documentos)
    {
        if (!filtroParcelaParaBaixa.Tipos.Contains((int)ObjetoDeDocumentoEnum.oJournalEntry))
            return;

        var filtroLcm = new FiltroDocumentoImpressao
        {
            EmpresaLocal = filtroParcelaParaBaixa.EmpresaLocal,
            Parametros = new ParametroCobranca(),
            ParceiroCodigo = filtroParcelaParaBaixa.ParceiroCodigo,
            ExibirParcelas = true,
            ModeloNotas = filtroParcelaParaBaixa.ModeloNotas,
            FormaDePagamento = filtroParcelaParaBaixa.FormaDePagamento,
            Projeto = filtroParcelaParaBaixa.Projeto,
            ModeloEnum = filtroParcelaParaBaixa.ModeloEnum,
            DataDocumentoInicial = filtroParcelaParaBaixa.DataDocumentoInicial,
            DataDocumentoFinal = filtroParcelaParaBaixa.DataDocumentoFinal,
            DataVencimentoInicial = filtroParcelaParaBaixa.DataVencimentoInicial,
            DataVencimentoFinal = filtroParcelaParaBaixa.DataVencimentoFinal,
            CodigosFilial = filtroParcelaParaBaixa.CodigosFilial,
            NumerosSerial = filtroParcelaParaBaixa.NumerosSerial,
            DocumentoIds = filtroParcelaParaBaixa.DocumentoIds,
            CodEstadoEnderecoCobranca = filtroParcelaParaBaixa.CodEstadoEnderecoCobranca,
            CodMunicipioEnderecoCobranca = filtroParcelaParaBaixa.CodMunicipioEnderecoCobranca,
            CodigoVendendor = filtroParcelaParaBaixa.CodigoVendedor,
            NumeroNfeNfse = filtroParcelaParaBaixa.NumeroNfeNfse,
            NaoExibirParcelaNaoGeradaBoleto = false,
            StatusId = filtroParcelaParaBaixa.StatusBoletoId,
            EhLancamentoLcm = true,
            CodBoletoCriado = filtroParcelaParaBaixa.CodBoletoCriado
        };
        var docs = _servicoDeDocumentoImpressao.ObterPorLcmEmAberto(filtroParcelaParaBaixa.EmpresaLocal, filtroLcm);
        documentos.AddRange(docs);
    }

    /// <summary>
    /// Builds one installment per document row. Boletos are indexed in two ways and, under
    /// duplicate keys, the first boleto wins. A null boleto or company list is treated as empty.
    /// </summary>
    private List<BaixarContaAReceberParcela> ObterParcelasDe(List<DocumentoImpressao> documentos, List<BoletoDeCobranca> boletos, List<EmpresaLocal> empresaLocais)
    {
        var parcelas = new List<BaixarContaAReceberParcela>();

        // Companies are indexed by branch code, keeping the first per branch; a branch with none
        // gives EmpresaId 0.
        var empresasLocalPorEmpresaCodigo = empresaLocais?.GroupBy(e => e.CodigoDaFilial).ToDictionary(g => g.Key, g => g.First()) ?? new Dictionary<int, EmpresaLocal>();
        var boletosPorDocumentoParcela = (boletos ?? new List<BoletoDeCobranca>()).GroupBy(b => new { b.DocumentoId, b.TipoDoObjetoDoSap, b.ParcelaId }).ToDictionary(g => g.Key, g => g.First());

        // Fallback index built from each boleto's own installment list, keyed by document and
        // object type only, for boletos that cover a document without matching its installment id.
        var boletosPorDocumento = (boletos ?? new List<BoletoDeCobranca>()).SelectMany(b => (b.Parcelas ?? new List<BoletoDeCobrancaParcela>()).Select(p => new { Key = new { p.DocumentoId, p.TipoDoObjetoDoSap }, Boleto = b }))
        .GroupBy(x => x.Key)
        .ToDictionary(g => g.Key, g => g.First().Boleto);

        foreach (var documento in documentos)
        {
            // The exact installment match is tried first; the document-level index is used only
            // when it fails.
            boletosPorDocumentoParcela.TryGetValue(new { documento.DocumentoId, documento.TipoDoObjetoDoSap, documento.ParcelaId }, out var boletoParcela);
            if (boletoParcela == null)
            {
                boletosPorDocumento.TryGetValue(new { documento.DocumentoId, documento.TipoDoObjetoDoSap }, out boletoParcela);
            }

            // A document without a currency code is treated as local currency, and the code is
            // written back onto the document.
            documento.MoedaCodigo = string.IsNullOrEmpty(documento.MoedaCodigo) ? _detalhesDaEmpresa.MoedaCorrente : documento.MoedaCodigo;
            var pagamentoOutraMoeda = documento.MoedaCodigo != _detalhesDaEmpresa.MoedaCorrente;
            empresasLocalPorEmpresaCodigo.TryGetValue(documento.FilialCodigo, out var empresaLocal);
            // TotalAPagar and SaldoParcela both start from the installment balance. ValorTaxa is
            // the document rate, unless the document is foreign with no rate and a positive
            // foreign installment total; then it is document total over that total, such as 500 /
            // 100 = 5.
            var novaParcela = new BaixarContaAReceberParcela()
            {
                CodigoParceiro = documento.ParceiroCodigo,
                NomeParceiro = documento.ParceiroNome,
                FilialId = documento.FilialCodigo,
                EmpresaId = empresaLocal?.Codigo ?? 0,
                DataDocumento = documento.DataDoDocumento,
                Observacao = documento.Observacao,
                DataVencimento = documento.DataVencimento,
                ParcelaId = documento.ParcelaId,
                DocumentoId = documento.DocumentoId,
                SerieDoDocumento = documento.NumeroSerial,
                TipoDocumento = documento.DocumentoTipo,
                ValorParcela = documento.TotalDaParcela,
                TotalAPagar = documento.SaldoDaParcela,
                TotalAPagarOutraMoeda = documento.SaldoDaParcelaFc,
                CodigoVendedor = documento.CodigoVendedor,
                MunicipoCodigo = documento.CodMunicipioEnderecoCobranca,
                EstadoCodigo = documento.CodEstadoEnderecoCobranca,
                SaldoParcela = documento.SaldoDaParcela,
                ValorImpostoRetido = documento.ImpostoRetidoNoPagamento,
                ValorTotalParcela = documento.TotalDaParcela,
                Projeto = documento.Projeto,
                ModeloId = documento.ModeloId,
                FormaDePagamento = documento.FormaDePagamento,
                NumeroNfse = documento.NumeroNfse,
                Ref1Lancamento = documento.Ref1Lancamento,
                ParceiroFantasia = documento.ParceiroFantasia,
                InformacaoCobranca = documento.InformacaoCobranca,
                StatusBoletoId = documento.StatusBoleto,
                ParceiroCpfCnpj = string.IsNullOrEmpty(documento.ParceiroCnpj) ? documento.ParceiroCpf : documento.ParceiroCnpj,
                FormaDePagamentoDaParcela = documento.FormaDePagamentoDaParcela,
                MoedaCodigo = documento.MoedaCodigo,
                ValorTaxa = pagamentoOutraMoeda && documento.TaxaMoeda <= 0 && documento.TotalDaParcelaFc > 0
                    ? (documento.TotalDocumento / documento.TotalDaParcelaFc)
                    : documento.TaxaMoeda,
                SaldoDaParcelaFc = documento.SaldoDaParcelaFc,
                SaldoDocumentoFc = documento.SaldoDaParcelaFc
            };

            // Boleto data overrides the StatusBoletoId taken from the document.
            if (boletoParcela != null)
            {
                novaParcela.ContratoId = boletoParcela.ContratoId;
                novaParcela.NossoNumero = boletoParcela.NossoNumero;
                novaParcela.NumeroControle = boletoParcela.NumeroDeControle;
                novaParcela.LinhaDigitavel = boletoParcela.LinhaDigitavel;
                novaParcela.StatusBoletoId = boletoParcela.Status;
                novaParcela.SituacaoBoletoId = boletoParcela.Situacao;
            }

            parcelas.Add(novaParcela);
        }

        return parcelas;
    }

    /// <summary>
    /// Applies the request's default percentages to every installment, then recomputes through
    /// ObtemNovaParcelaPeloCampo for the edited column. DataDaBaixa is the launch date, or today
    /// when that is DateTime.MinValue, and it is set before DiasAtraso is read. Installments not
    /// overdue get the discount percentage; overdue ones get interest and fine percentages. A null
    /// request or installment list returns without change.
    /// </summary>
    public void CalcularEncagos(BaixarContaAReceber baixarContasAReceber, string nomeDaColuna)
    {
        if (baixarContasAReceber?.Parcelas == null) return;
        var data = baixarContasAReceber.DataLancamento != DateTime.MinValue ? baixarContasAReceber.DataLancamento : DateTime.Today;

        foreach (var item in baixarContasAReceber.Parcelas)
        {
            item.DataDaBaixa = data;
            if (item.DiasAtraso <= 0) item.PercentualDesconto = baixarContasAReceber.PercentualDesconto;

            if (item.DiasAtraso > 0)
            {
                item.PercentualJuroAoMes = baixarContasAReceber.PercentualJuros;
                item.PercentualMulta = baixarContasAReceber.PercentualMulta;
            }
            ObtemNovaParcelaPeloCampo(item, nomeDaColuna);
        }
    }

    /// <summary>
    /// Fields for the journal-remark template; for journal entries SerieDoDocumento carries
    /// DocumentoId instead of the series.
    /// </summary>
    public Dictionary<string, object> ObterCamposParaObservacaoNoDiario(BaixarContaAReceberParcela parcela)
    {
        var serie = parcela.TipoDocumento == ObjetoDeDocumentoEnum.oJournalEntry.To<int>() ? parcela.DocumentoId : parcela.SerieDoDocumento;
        return new Dictionary<string, object>
        {
            { nameof(parcela.CodigoParceiro), parcela.CodigoParceiro },
            { nameof(parcela.NomeParceiro), parcela.NomeParceiro },
            { nameof(parcela.ParcelaId), parcela.ParcelaId },
            { nameof(parcela.FilialId), parcela.FilialId },
            { nameof(parcela.Projeto), parcela.Projeto },
            { nameof(parcela.SerieDoDocumento), serie },
            { nameof(parcela.DataVencimento), parcela.DataVencimento },
            { nameof(parcela.DataDocumento), parcela.DataDocumento }
        };
    }

    /// <summary>
    /// Formats the template with the installment fields and limits the result to the
    /// version-dependent length; a null template is formatted as an empty string.
    /// </summary>
    public string ObterObservacaoDiario(BaixarContaAReceberParcela parcela, string template)
    {
        var campos = ObterCamposParaObservacaoNoDiario(parcela);
        var templateFormatado = _todasAsTemplateDeString.ObterTemplateDaString(campos, template?.Trim() ?? string.Empty);

        int tamanhoMaximoObservacao = ObterTamanhoMaximoObservacao();
        return templateFormatado?.Trim()?.MaxLength(tamanhoMaximoObservacao);
    }

    private int ObterTamanhoMaximoObservacao()
    {
        // SAP 10 or later allows 250 characters, earlier versions 49.
        return _todosSboVersion.EhSap10OuSuperior() ? 250 : 49;
    }

    /// <summary>
    /// Runs ValidateAndThrow with a rule set chosen by payment type, throwing on the first failed
    /// validation.
    /// </summary>
    public void ValidarBaixarContaAReceber(BaixarContaAReceber baixarContaAReceber)
    {
        _validatorBaixarContaAReceber.ValidateAndThrow(baixarContaAReceber, ObterRegraDeValidacao(baixarContaAReceber));
    }

    /// <summary>
    /// A mixed cheque-and-cash payment takes precedence over the payment type; any other type
    /// yields an empty rule-set name.
    /// </summary>
    private string ObterRegraDeValidacao(BaixarContaAReceber baixarContaAReceber)
    {
        if (baixarContaAReceber.EhPagamentoChequeDinheiro)
            return "CONTAS_A_RECEBER_CHEQUE_DINHEIRO";

        switch (baixarContaAReceber.TipoDeBaixaContaAReceberEnum)
        {
            case TipoDeBaixarContaAReceberEnum.Transferencia:
                return "CONTAS_A_RECEBER_TRANSF";
            case TipoDeBaixarContaAReceberEnum.Cheque:
                return "CONTAS_A_RECEBER_CHEQUE";
            case TipoDeBaixarContaAReceberEnum.Dinheiro:
                return "CONTAS_A_RECEBER_DINHEIRO";
        }
        return string.Empty;
    }

    /// <summary>
    /// Fixed sample installment for template previews; only EmpresaId and FilialId come from the
    /// given company, and the digit line is 44 zeros.
    /// </summary>
    public BaixarContaAReceberParcela ObterParcelaParaTeste(EmpresaLocal empresaLocal)
    {
        return new BaixarContaAReceberParcela()
        {
            CodigoParceiro = "C1",
            CodigoVendedor = 1,
            ContratoId = 1,
            TipoDocumento = ObjetoDeDocumentoEnum.oInvoices.To<int>(),
            DataDocumento = DateTime.Today,
            DataVencimento = DateTime.Today.AddDays(30),
            DocumentoId = 1,
            EmpresaId = empresaLocal.Codigo,
            EstadoCodigo = "GO",
            FilialId = empresaLocal.CodigoDaFilial,
            FormaDePagamento = "C-Itau",
            LinhaDigitavel = "".PadLeft(44, '0'),
            NomeParceiro = "Nome do Parceiro",
            NossoNumero = "00000000-0",
            ParcelaId = 1,
            Projeto = "Projeto",
            SerieDoDocumento = 12213123,
            ValorTotalParcela = 100.00m,
            TotalAPagar = 100.00m,
            NumeroControle = "00000000",
            SaldoParcela = 100.00m,
            ValorMulta = 0.00m,
            ValorParcela = 100.00m,
            ValorImpostoRetido = 0.00m,
            ValorDesconto = 0.00m,
            ValorTaxa = 0.00m,
            TotalJuros = 0.00m,
            InscricaoParceiro = "00.000.000/0000-00",
            NumeroNfse = "123456789",
            QueryNfse = "Query NFse",
            FormaDePagamentoDaParcela = "C-Parcela-Itau"
        };
    }

    /// <summary>
    /// Builds the name-to-value map used for template substitution. A missing InscricaoParceiro or
    /// QueryNfse is loaded and stored on the installment, so this call changes it. Installment
    /// properties come first, then SerieDoDocumento (DocumentoId for journal entries), then company
    /// properties for names still absent, such as NomeDaEmpresa.
    /// </summary>
    public Dictionary<string, object> ObterCamposDaParcelaEValor(BaixarContaAReceberParcela parcela, EmpresaLocal empresaLocal)
    {
        if (string.IsNullOrEmpty(parcela.InscricaoParceiro))
        {
            parcela.InscricaoParceiro = _todosOsParceiros.ObterPor(parcela.CodigoParceiro)?.CpfCnpj ?? string.Empty;
        }

        // Journal entries never load the NFS-e query field.
        if (string.IsNullOrEmpty(parcela.QueryNfse) && parcela.TipoDocumento != ObjetoDeDocumentoEnum.oJournalEntry.To<int>())
            parcela.QueryNfse = ObterQueryNfseDocumetoSap(empresaLocal, parcela);

        var campos = ObterCampos(parcela);

        var camposDicionario = new Dictionary<string, object>();
        PropertyInfo property;
        // SerieDoDocumento is excluded here so the Add below never meets a duplicate key.
        foreach (var campo in campos.Where(c => c.Key != nameof(parcela.SerieDoDocumento)))
        {
            property = parcela.GetType().GetProperty(campo.Key);
            if (property != null && !camposDicionario.ContainsKey(property.Name))
                camposDicionario.Add(campo.Key, property.GetValue(parcela));
        }

        var docSerie = parcela.TipoDocumento == ObjetoDeDocumentoEnum.oJournalEntry.To<int>() ? parcela.DocumentoId : parcela.SerieDoDocumento;
        camposDicionario.Add(nameof(parcela.SerieDoDocumento), docSerie);
        PropertyInfo propertyEmpresa;
        // Company values never overwrite an installment value of the same name.
        foreach (var campo in campos)
        {
            propertyEmpresa = empresaLocal?.GetType().GetProperty(campo.Key);
            if (propertyEmpresa != null && !camposDicionario.ContainsKey(propertyEmpresa.Name))
                camposDicionario.Add(campo.Key, propertyEmpresa.GetValue(empresaLocal));
        }
        return camposDicionario;
    }

    /// <summary>
    /// Reads the U_TX_QueryPrint user field of the SAP document identified by id and type.
    /// </summary>
    public string ObterQueryNfseDocumetoSap(EmpresaLocal empresaDoDocumento, BaixarContaAReceberParcela documentoOuParcela)
    {
        var nomeDoCampoDeUsuario = "U_TX_QueryPrint";
        var documento = _todosOsDocumentosDoSap.ObterComCampoDeUsuario(empresaDoDocumento, new IdDoDocumento
        {
            DocumentoId = documentoOuParcela.DocumentoId,
            TipoDoDocumento = documentoOuParcela.TipoDocumento,
        }, nomeDoCampoDeUsuario
        );
        // Takes the first user field returned; a document without a query gives null, as for the
        // slip's query.
        return documento.CamposDeUsuario.FirstOrDefault().Value?.ToString();
    }

    /// <summary>
    /// Whitelist of installment property names usable in templates, keeping those that exist on the
    /// type, plus NomeDaEmpresa, which only the company can supply. A null installment is replaced
    /// by an empty one, since only its type is inspected.
    /// </summary>
    public List<KeyValuePair<string, string>> ObterCampos(BaixarContaAReceberParcela parcela)
    {
        parcela ??= new BaixarContaAReceberParcela();

        var camposAdicionar = new List<string> { nameof(parcela.CodigoParceiro), nameof(parcela.CodigoVendedor), nameof(parcela.ContratoId),
            nameof(parcela.DataDocumento), nameof(parcela.DataVencimento), nameof(parcela.EmpresaId), nameof(parcela.EstadoCodigo),
            nameof(parcela.FilialId), nameof(parcela.FormaDePagamento), nameof(parcela.LinhaDigitavel), nameof(parcela.NomeParceiro), nameof(parcela.NossoNumero),
            nameof(parcela.ParcelaId), nameof(parcela.Projeto), nameof(parcela.SerieDoDocumento), nameof(parcela.ValorTotalParcela),
            nameof(parcela.TotalDoPagamento),nameof(parcela.TotalAPagar), nameof(parcela.NumeroControle), nameof(parcela.SaldoParcela), nameof(parcela.ValorMulta),
            nameof(parcela.ValorParcela), nameof(parcela.ValorImpostoRetido), nameof(parcela.ValorDesconto), nameof(parcela.ValorTaxa),
            nameof(parcela.TotalJuros), nameof(parcela.InscricaoParceiro), nameof(parcela.NumeroNfse), nameof(parcela.FormaDePagamentoDaParcela),
            nameof(parcela.QueryNfse), nameof(parcela.MoedaCodigo), nameof(parcela.SaldoDaParcelaFc), nameof(parcela.SaldoDocumentoFc),
            nameof(parcela.DocumentoId), nameof(parcela.TipoDocumento)
        };

        var properties = parcela.GetType().GetProperties();

        var campos = properties.Where(p => camposAdicionar.Contains(p.Name)).ToDictionary(c => c.Name, c => c.Name).ToList();
        var nomeDaEmpresaKey = new KeyValuePair<string, string>("NomeDaEmpresa", "NomeDaEmpresa");
        campos.Add(nomeDaEmpresaKey);
        return campos;
    }

    public string ObterAssunto(BaixarContaAReceberParcela parcela, EmpresaLocal empresaLocal, bool ehTeste)
    {
        return ObterAssunto(parcela, empresaLocal);
    }
    /// <summary>
    /// Subject priority is the template subject, then the company subject, then "Sem Assunto",
    /// after placeholder substitution.
    /// </summary>
    private string ObterAssunto(BaixarContaAReceberParcela parcela, EmpresaLocal empresaLocal, TemplateEmail templateEmail = null)
    {
        var campos = ObterCamposDaParcelaEValor(parcela, empresaLocal);
        var assuntoCustomizado = ObterAssuntoCustomizado(empresaLocal, templateEmail);
        return _todasAsTemplateDeString.ObterTemplateDaString(campos, assuntoCustomizado ?? "Sem Assunto");
    }

    private string ObterAssuntoCustomizado(EmpresaLocal empresaLocal, TemplateEmail templateEmail)
    {
        return !string.IsNullOrEmpty(templateEmail?.EmailAssuntoCustomizado)
                ? templateEmail.EmailAssuntoCustomizado
                : !string.IsNullOrEmpty(empresaLocal?.EmailAssuntoCustomizado)
                ? empresaLocal.EmailAssuntoCustomizado
                : null;
    }

    /// <summary>
    /// Sends one e-mail per installment, grouped by EmpresaId, and accepts only ContaAReceber
    /// templates; a null template also throws. A company missing from the template links, or with
    /// sending disabled, throws out of the method and ends the remaining groups. Errors while
    /// sending a single installment are caught and reported through Copy with LogErro.
    /// </summary>
    public List<BaixarContaAReceberParcela> EnviarEmail(List<BaixarContaAReceberParcela> parcelas,
        TemplateEmail templateEmail, EmpresaLocal empresaLocal, Action<int, string> progressoArgs = null)
    {
        if (templateEmail?.TipoEnum != TemplateEmailTipoEnum.ContaAReceber)
            throw new Exception($"Nenhum template para o tipo Contas a Receber configurado");

        // Only companies linked to the template are available to the groups.
        var empresas = _servicoDeEmpresaLocal.ObterPor(templateEmail.TemplateEmailVinculoEmpresas.Select(c => c.EmpresaId).ToList());
        var parcelasComErro = new List<BaixarContaAReceberParcela>();
        var parceirosGroup = parcelas.GroupBy(c => c.CodigoParceiro);
        // Partners are loaded once for all installments, from the given company's database.
        var parceiros = _todosOsParceiros.ObterTodosPor(parceirosGroup.Select(c => c.Key).ToList(), empresaLocal.BancoDeDados);

        var progresso = 0;
        progressoArgs?.Invoke(progresso, "Preparando para enviar e-mail");

        foreach (var grupoEmpresaParcelas in parcelas.GroupBy(c => c.EmpresaId))
        {
            var empresa = empresas.FirstOrDefault(e => e.Codigo == grupoEmpresaParcelas.Key);
            if (empresa == null) throw new Exception($"Empresa [{grupoEmpresaParcelas.Key}] não vinculada ao template [{templateEmail.Codigo} - {templateEmail.Descricao}]");

            var envioDeEmail = _fabricaEnvioDeEmail.ObterEnvioDeEmail(empresa.EmailTipoEnvioEnum);
            // Built once per company and reused for each installment, with only Mensagem changing
            // per send. Building it also copies the template's custom texts onto the company
            // object and validates its e-mail settings.
            var parametros = ObterParametroEmail(templateEmail, empresa);

            if (!empresa.EnviarEmail)
            {
                var log = $"Envio de email desabilitado para a empresa [{empresa.NomeDaEmpresa}]";
                throw new Exception(log);
            }

            foreach (var parcela in grupoEmpresaParcelas.ToList())
            {
                try
                {
                    // A partner not found gives null, which PreencherEmailDoParceiro rejects only
                    // when partner e-mail sending is on.
                    var parceiro = parceiros.FirstOrDefault(c => c.Codigo == parcela.CodigoParceiro);
                    parametros.Mensagem = ObterMensagemEmail(parcela, parceiro, empresa, templateEmail);
                    progressoArgs?.Invoke(progresso, $"Enviando Email para o parceiro [{parcela.CodigoParceiro} - { parcela.NomeParceiro}]");
                    envioDeEmail.EnviarEmail(parametros);
                    // This passes the company of the group when persisting a refreshed OAuth2
                    // token.
                    AtualizarEmpresaSeNecessario(empresa, parametros.ParamOAuth2);
                }
                catch (Exception ex)
                {
                    var novoParcela = parcela.Copy();
                    novoParcela.LogErro = ex.Message;
                    parcelasComErro.Add(novoParcela);
                }
                finally
                {
                    progresso++;
                }
            }
        }

        return parcelasComErro;
    }

    private void ValidarConfiguracaoDeEmailDaEmpresa(EmpresaLocal empresaLocal, bool ehTeste = false)
    {
        _validadorDeEmpresaLocal.ValidateAndThrow(empresaLocal, ehTeste ? "Validar Teste de Email" : "Validar envio de Email");
    }

    /// <summary>
    /// Writes the template message and subject onto the company instance, so later reads of its
    /// custom texts see the template's. Validation runs after the parameters are built and throws
    /// on an invalid setup.
    /// </summary>
    private ParametroEmail ObterParametroEmail(TemplateEmail templateEmail, EmpresaLocal empresaLocal)
    {
        if (!string.IsNullOrEmpty(templateEmail?.EmailMensagemCustomizada))
            empresaLocal.EmailMensagemCustomizada = templateEmail?.EmailMensagemCustomizada;
        
        if (!string.IsNullOrEmpty(templateEmail?.EmailAssuntoCustomizado))
            empresaLocal.EmailAssuntoCustomizado = templateEmail?.EmailAssuntoCustomizado;

        var parametroEmail = new ParametroEmail()
        { Usuario = empresaLocal.EmailUsuario, Porta = empresaLocal.EmailPorta, Senha = empresaLocal.EmailSenha, Smtp = empresaLocal.EmailSmtp, UsaTsl = empresaLocal.EmailHabilitaTls, ParamOAuth2 = new ParametroEmailOAuth2() { Comunicacao1 = empresaLocal.EmailAuth2Comunicacao1, Comunicacao2 = empresaLocal.EmailAuth2Comunicacao2, Comunicacao3 = empresaLocal.EmailAuth2Comunicacao3, JsonCredenciais = empresaLocal.EmailAuth2Json, EmailLogin = empresaLocal.Email, RefreshToken = empresaLocal.EmailAuth2JsonTxt ?? string.Empty, TokenAcesso = empresaLocal.EmailAuth2AcessToken ?? string.Empty, ValidadeTokenAcesso = empresaLocal.EmailAuth2ValidadeAcessToken ?? DateTime.MinValue } };
        ValidarConfiguracaoDeEmailDaEmpresa(empresaLocal);
        return parametroEmail;
    }

    /// <summary>
    /// Subject and body are rendered per installment; the sender is the company e-mail and name,
    /// and HTML is on.
    /// </summary>
    private MensagemEmail ObterMensagemEmail(BaixarContaAReceberParcela parcela, Parceiro parceiro, EmpresaLocal empresaLocal, TemplateEmail templateEmail)
    {
        var mensagem = new MensagemEmail
        {
            Assunto = ObterAssunto(parcela, empresaLocal, templateEmail),
            CorpoDaMensagem = ObterMensagem(parcela, empresaLocal, templateEmail),
            De = ObterRemetenteEmail(empresaLocal),
            EmHtml = true
        };
        PreencherEmailPara(parceiro, parcela, mensagem, empresaLocal, templateEmail);
        PreencherEmailCopia(empresaLocal, mensagem);
        return mensagem;
    }

    /// <summary>
    /// Recipients are added in order: partner, custom query, contacts, and the company CC when the
    /// partner has no e-mail.
    /// </summary>
    private void PreencherEmailPara(Parceiro parceiro, BaixarContaAReceberParcela parcela, MensagemEmail mensagemEmail, EmpresaLocal empresaLocal, TemplateEmail templateEmail)
    {
        PreencherEmailDoParceiro(parceiro, parcela, mensagemEmail, empresaLocal);
        PreencherEmailPorQueryCustomizada(parcela, mensagemEmail, empresaLocal, templateEmail);
        PreencherEmailDosContatos(parcela, mensagemEmail, empresaLocal);
        PreencherEmailCopiaClienteSemEmail(parceiro, parcela, mensagemEmail, empresaLocal);
    }

    /// <summary>
    /// Acts only when EnviarEmailParceiro is on; then a partner without e-mail throws and fails
    /// that installment. The partner field may hold several addresses separated by comma or
    /// semicolon, and each valid one is added with the partner name.
    /// </summary>
    private void PreencherEmailDoParceiro(Parceiro parceiro, BaixarContaAReceberParcela parcela, MensagemEmail mensagemEmail, EmpresaLocal empresaLocal)
    {
        if (!empresaLocal.EnviarEmailParceiro) return;

        if (string.IsNullOrEmpty(parceiro?.Email))
            throw new Exception($"Parceiro [{parcela.CodigoParceiro} - {parcela.NomeParceiro}] não tem um email configurado!");

        var emailsParceiro = ObterEmails(parceiro.Email);
        foreach (var email in emailsParceiro)
            if (EhUmEmailValido(email?.RemoverAcentos()?.ToLower()))
                mensagemEmail.Para.Add(ObterEnderecoDeEmail(email, parcela.NomeParceiro));
    }

    /// <summary>
    /// Runs when the company has the custom query enabled and filled in, or when a saved template
    /// has its own query.
    /// </summary>
    private void PreencherEmailPorQueryCustomizada(BaixarContaAReceberParcela parcela, MensagemEmail mensagemEmail, EmpresaLocal empresaLocal, TemplateEmail templateEmail)
    {
        var enviarParaQuery = UtilizarTemplateEmail(templateEmail) && !string.IsNullOrEmpty(templateEmail.EmailQueryCustomizada);

        if (!(empresaLocal.EmailCustomizarQuery && !string.IsNullOrEmpty(empresaLocal.EmailQueryCustomizada)) && !enviarParaQuery) return;

        PreencherEmailsPorQueryCustomizada(empresaLocal, mensagemEmail, parcela, templateEmail);
    }

    /// <summary>
    /// Loads contacts per installment from the company's database and validates their addresses the
    /// same way as the partner's.
    /// </summary>
    private void PreencherEmailDosContatos(BaixarContaAReceberParcela parcela, MensagemEmail mensagemEmail, EmpresaLocal empresaLocal)
    {
        if (!empresaLocal.EnviarEmailContato) return;

        var contatosParceiro = _todosOsParceiroContato.ObterTodosPor(new() { parcela.CodigoParceiro }, false, empresaLocal.BancoDeDados);

        foreach (var contato in contatosParceiro)
        {
            var emailsContato = ObterEmails(contato.Email);
            if(emailsContato == null )
                continue;

            foreach (var email in emailsContato)
                if (EhUmEmailValido(email?.RemoverAcentos()?.ToLower()))
                    mensagemEmail.Para.Add(ObterEnderecoDeEmail(email, parcela.NomeParceiro));
        }
    }

    /// <summary>
    /// Acts only when the option is on and the partner has no e-mail; the company CC addresses then
    /// go into Copia with the partner name.
    /// </summary>
    private void PreencherEmailCopiaClienteSemEmail(Parceiro parceiro, BaixarContaAReceberParcela parcela, MensagemEmail mensagemEmail, EmpresaLocal empresaLocal)
    {
        if (!empresaLocal.EnviaEmailCopiaClienteSemEmail || !string.IsNullOrEmpty(parceiro?.Email)) return;

        var emailsCopiaEmpresa = ObterEmails(empresaLocal.EmailCc);
        foreach (var email in emailsCopiaEmpresa)
            if (EhUmEmailValido(email?.RemoverAcentos()?.ToLower())) 
                mensagemEmail.Copia.Add(ObterEnderecoDeEmail(email, parcela.NomeParceiro));
    }

    private EnderecoEmail ObterRemetenteEmail(EmpresaLocal empresaLocal)
    {
        var remetente = ObterEnderecoDeEmail(empresaLocal.Email, empresaLocal.NomeDaEmpresa);
        return remetente;
    }

    /// <summary>
    /// Body priority is the template message, then the company message, then "Por favor, não
    /// responda este e-mail."
    /// </summary>
    private string ObterMensagem(BaixarContaAReceberParcela parcela, EmpresaLocal empresaLocal, TemplateEmail templateEmail)
    {
        var campos = ObterCamposDaParcelaEValor(parcela, empresaLocal);
        var mensagemCustomizada = ObterMensagemCustomizada(empresaLocal, templateEmail);
        return _todasAsTemplateDeString.ObterTemplateDaString(campos, mensagemCustomizada ?? "Por favor, não responda este e-mail.");
    }

    private string ObterMensagemCustomizada(EmpresaLocal empresaLocal, TemplateEmail templateEmail)
    {
        return !string.IsNullOrEmpty(templateEmail?.EmailMensagemCustomizada) 
            ? templateEmail.EmailMensagemCustomizada 
            : !string.IsNullOrEmpty(empresaLocal?.EmailMensagemCustomizada) 
            ? empresaLocal.EmailMensagemCustomizada 
            : null;
    }

    /// <summary>
    /// EmailCc addresses go to the blind copy unless NaoEnviaCopiaOculta is set; they are added
    /// without validation.
    /// </summary>
    private void PreencherEmailCopia(EmpresaLocal empresaLocal, MensagemEmail mensagem)
    {
        if (string.IsNullOrEmpty(empresaLocal.EmailCc) || empresaLocal.NaoEnviaCopiaOculta) return;

        var emailsCopia = ObterEmails(empresaLocal.EmailCc);
        emailsCopia?.ForEach(email => { mensagem.CopiaOculta.Add(ObterEnderecoDeEmail(email.ToString(), string.Empty)); });
    }

    /// <summary>
    /// Comma and semicolon both separate addresses; a null input returns null.
    /// </summary>
    private List<string> ObterEmails(string email)
    {
        return email?.Replace(",", "#")?.Replace(";", "#").Split('#')?.ToList();
    }

    private bool EhUmEmailValido(string email)
    {
        bool valido = !string.IsNullOrEmpty(email);

        if (!valido) return false;

        email = email.Replace(" ", "");

        var parceirosemail = email.Replace(",", ";");
        parceirosemail = parceirosemail.Replace("/", ";");
        parceirosemail = parceirosemail.Replace("\\", ";");

        var to = parceirosemail.Split(';');

        foreach (var partesEmail in to)
        {
            // The pattern expects a local part, an @, and either a dotted domain or a bracketed
            // IPv4 address.
            const string rx = "^(?(\")(\".+?(?<!\\\\)\"@)|(([0-9a-z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-z-])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-z][-\\w]*[0-9a-z]*\\.)+[a-z0-9][\\-a-z0-9]{0,22}[a-z0-9]))$";
            valido = Regex.IsMatch(partesEmail.Trim(), rx);
        }

        if (valido && !string.IsNullOrEmpty(email)) return true;

        return valido;
    }

    private EnderecoEmail ObterEnderecoDeEmail(string email, string nome)
    {
        return new EnderecoEmail
        {
            Email = email,
            Nome = nome
        };
    }

    /// <summary>
    /// Fills blank cheque fields from a barcode whose trimmed length is at least 34 and that
    /// contains '&lt;'. Zero-based positions are bank 1-3, agency 4-7, cheque number 13-18 and
    /// account 25-31. Fields already filled, or a positive cheque number, are kept. Bank name and
    /// country come from the SAP bank with that code, or stay empty.
    /// </summary>
    public void PrencherDadosChequeComCodigoDeBarra(BaixarContaAReceberCheque cheque, string codigoDeBarraCheque)
    {
        if (string.IsNullOrEmpty(codigoDeBarraCheque)) return;

        if (codigoDeBarraCheque.Trim().Length < 34 || !codigoDeBarraCheque.Contains("<")) return;

        var banco = codigoDeBarraCheque.Substring(1, 3);
        var agencia = codigoDeBarraCheque.Substring(4, 4);
        var numeroDoCheque = codigoDeBarraCheque.Substring(13, 6);
        var conta = codigoDeBarraCheque.Substring(25, 7);

        if (string.IsNullOrEmpty(cheque.Banco))
        {
            cheque.Banco = banco;
            var bancoSap = _todosOsBancos.ObterPor(banco);
            cheque.BancoNome = bancoSap?.Nome ?? string.Empty;
            cheque.Pais = bancoSap?.Pais ?? string.Empty;
        }

        if (string.IsNullOrEmpty(cheque.Agencia))
            cheque.Agencia = agencia;

        if (string.IsNullOrEmpty(cheque.ContaCorrente))
            cheque.ContaCorrente = conta;

        if (cheque.NumeroDoCheque <= 0)
            cheque.NumeroDoCheque = numeroDoCheque.To<int>();
    }

    /// <summary>
    /// Cheque receipt account of the latest account-determination period; null when there is no
    /// period or no account.
    /// </summary>
    public ContaContabilDoSap ObterContaContabilChequePadrao()
    {
        var codigoContaPadrao = _todasAsContaDeteminacaoRazaoSap.ObterUltimoPeriodo()?.ContaRebimentoCheque;
        return string.IsNullOrEmpty(codigoContaPadrao) ? null : _todasAsContaContabilDoSap.ObterPor(codigoContaPadrao);
    }

    public List<Moeda> ObterTodasAsMoedas()
    {
        return _todasAsMoedas.ObterTodas();
    }

    /// <summary>
    /// A default (null) currency returns null.
    /// </summary>
    public Moeda ObterPorMoeda(string codigoDaMoeda)
    {
        var moedaSap = _todasAsMoedas.ObterPor(codigoDaMoeda);

        if (moedaSap == default) return null;

        return moedaSap;
    }

    /// <summary>
    /// Takes the first rate whose currency matches the code among those returned for the date.
    /// </summary>
    public TaxaDeCambio ObterTaxaDeCambio(string codigoDaMoeda, DateTime dataLancamento)
    {
        var taxasDeCambio = _todasAsTaxaDeCambio.ObterPorMoedaEData(codigoDaMoeda, dataLancamento);
        var taxasDeCambioPorMoeda = taxasDeCambio.FirstOrDefault(x => x.Moeda == codigoDaMoeda) ?? new();

        if (string.IsNullOrEmpty(taxasDeCambioPorMoeda.Taxa.ToString()))
            return null;

        return taxasDeCambioPorMoeda;
    }

    /// <summary>
    /// Fills display texts. Lookup lists are loaded once, then each installment is matched, and no
    /// match gives an empty string. Credit notes are added to the document types so credit-note
    /// rows get a type text, and a "Não Informado" situation is added.
    /// </summary>
    public void PreencherCombos(List<BaixarContaAReceberParcela> parcelas, bool preencher)
    {
        if (!parcelas.Any() || !preencher) return;
        
        var tiposDeDocumentoDeBoleto = _todosOsEnumeradores.ObterTodos<TipoDeDocumentoDeBoletoEnum>();
        var tiposDeDocumento = tiposDeDocumentoDeBoleto.Select(t => new KeyValuePair<int, string>((int)t.ID, t.Description)).ToList();
        tiposDeDocumento.Add(new KeyValuePair<int, string>(Convert.ToInt32(ObjetoDeDocumentoEnum.oCreditNotes), ObjetoDeDocumentoEnum.oCreditNotes.ObterNome()));

        var todosOsContratos = _todosOsContratoBancario.ObterTodos();

        var formasDePagamento = _todasAsFormasDePagamento.ObterPorTipo(TiposDaFormaDePagamento.Recebimento);
        var statusDeBoleto = _todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>();

        var situacoesBoleto = _todasAsBoletoDeCobrancaSituacao.ObterTodos();
        situacoesBoleto.Add(new BoletoDeCobrancaSituacao() { Id = StatusDeBoletoEnum.NaoInformado.To<int>(), Descricao = "Não Informado" });

        var listaDeFiliais = _todasAsFiliais.ObterTodas();
        var projetosDaEmpresa = _todosOsSboProjeto.ObterTodosPor();
        var modelosDeDocumento = _todosOsModeloDeDocumentoDoSap.ObterTodosPor();

        var listaEstadosSbo = _todosOsSboEstado.ObterTodosPor();
        var listaMunicipiosSbo = _todoOsSboMunicipio.ObterTodosPor();

        var vendedoresLista = _todosOsVendedoresSap.ObterTodos();
        
        parcelas.ForEach(parcela =>
        {
            var tipoDocumento = tiposDeDocumento.FirstOrDefault(t => t.Key == parcela.TipoDocumento);
            var contrato = todosOsContratos.FirstOrDefault(c => c.Codigo == parcela.ContratoId);
            var formaDePagamento = formasDePagamento.FirstOrDefault(c => c.Codigo == parcela.FormaDePagamento);
            var statusBoleto = statusDeBoleto.FirstOrDefault(c => c.ID.To<int>() == parcela.StatusBoletoId);
            var situacaoBoleto = situacoesBoleto.FirstOrDefault(c => c.Id == parcela.SituacaoBoletoId);
            var filial = listaDeFiliais.FirstOrDefault(c => c.Codigo == parcela.FilialId);
            var projeto = projetosDaEmpresa.FirstOrDefault(c => c.PrjCode == parcela.Projeto);
            var modeloDocumento = modelosDeDocumento.FirstOrDefault(m => m.ModeloId == parcela.ModeloId);
            var estado = listaEstadosSbo.FirstOrDefault(s => s.Codigo == parcela.EstadoCodigo);
            // Municipality codes are compared as text.
            var municipio = listaMunicipiosSbo.FirstOrDefault(c => c.Codigo.ToString() == parcela.MunicipoCodigo);
            var vendedor = vendedoresLista.FirstOrDefault(v => v.Codigo == parcela.CodigoVendedor);
            var formaDePagamentoParcela = formasDePagamento.FirstOrDefault(c => c.Codigo == parcela.FormaDePagamentoDaParcela);
            
            parcela.TipoDocumentoCombo = tipoDocumento.Value ?? string.Empty;
            parcela.ContratoCombo = contrato != null ? $"{contrato.Codigo} - {contrato.Descricao}" : string.Empty;
            parcela.FormaDePagamentoCombo = formaDePagamento != null ? formaDePagamento.Codigo + " - " + formaDePagamento.Descricao : string.Empty;
            parcela.StatusBoletoCombo = statusBoleto?.Description ?? string.Empty;
            parcela.SituacaoBoletoCombo = situacaoBoleto?.Descricao ?? string.Empty;
            parcela.FilialCombo = filial != null ? $"{filial.Codigo} - {filial.NomeDaEmpresa}" : string.Empty;
            parcela.ProjetoCombo = projeto != null ? projeto.PrjCode + " " + projeto.PrjName : string.Empty;
            parcela.ModeloCombo = modeloDocumento?.Descricao ?? string.Empty;
            parcela.UfCobrancaCombo = estado?.Nome ?? string.Empty;
            parcela.MunicipioCobrancaCombo = municipio?.Nome ?? string.Empty;
            parcela.VendedorCombo = vendedor?.Nome ?? string.Empty;
            parcela.FormaDePagamentoParcelaCombo = formaDePagamentoParcela != null ? formaDePagamentoParcela.Codigo + " - " + formaDePagamentoParcela.Descricao : string.Empty;
        });
    }

    /// <summary>
    /// Persists tokens only when a non-blank refresh token differs from the stored one; the access
    /// token and its expiry are saved with it.
    /// </summary>
    private void AtualizarEmpresaSeNecessario(EmpresaLocal empresaLocal, ParametroEmailOAuth2 parametroEmailOAuth2)
    {
        if (string.IsNullOrWhiteSpace(parametroEmailOAuth2.RefreshToken) || parametroEmailOAuth2.RefreshToken == empresaLocal.EmailAuth2JsonTxt) return;

        empresaLocal.EmailAuth2JsonTxt = parametroEmailOAuth2.RefreshToken;
        empresaLocal.EmailAuth2AcessToken = parametroEmailOAuth2.TokenAcesso;
        empresaLocal.EmailAuth2ValidadeAcessToken = parametroEmailOAuth2.ValidadeTokenAcesso;
        _servicoDeEmpresaLocal.AtualizarTokenApiEmail(empresaLocal);
    }
    /// <summary>
    /// Scheduled send: reloads the template, selects invoices and down payments due exactly
    /// NumeroDiasParaEnvio days ago, and e-mails them. With 3 days, a run on the 10th selects
    /// installments due on the 7th. Nothing is thrown out of this method: general errors and
    /// per-installment failures go to the optional log callback.
    /// </summary>
    public void EnvioDeEmailPorTemplate(TemplateEmail templateEmail, EmpresaLocal empresaLocal, Action<string, object> logDeErroServico = null)
    {
        try
        {
            var dataInicialBase = DateTime.Today;
            templateEmail = _servicoDeTemplateEmail.ObterPor(templateEmail.Codigo);
            // The due window is one calendar day, from FirstHour to LastHour of the target date.
            var dataDocumento = dataInicialBase.AddDays(templateEmail.NumeroDiasParaEnvio * -1).FirstHour();
            var dataFinal = dataInicialBase.AddDays(templateEmail.NumeroDiasParaEnvio * -1).LastHour();
            var filtrosEnvioEmail = new FiltroParcelaParaBaixa
            {
                EmpresaLocal = empresaLocal,
                DataVencimentoInicial = dataDocumento,
                DataVencimentoFinal = dataFinal,
                Tipos = new()
                {
                    Convert.ToInt32(ObjetoDeDocumentoEnum.oInvoices),
                    Convert.ToInt32(ObjetoDeDocumentoEnum.oDownPayments)
                }
            };

            var parcelas = ObterParcelasParaBaixar(filtrosEnvioEmail);
            if (!parcelas.Any())
            {
                logDeErroServico?.Invoke($"Nenhuma conta a receber encontrada com vencimento [{dataDocumento}] para o envio, empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]", null);
                return;
            }

            var parcelasComErroEnvio = EnviarEmail(parcelas, templateEmail, empresaLocal, null);
            parcelasComErroEnvio.ForEach(parcela =>
            {
                logDeErroServico?.Invoke($"Erro: {parcela.LogErro}", null);
            });
        }
        catch (Exception ex)
        {
            logDeErroServico?.Invoke($"Erro: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// Gathers recipients from a custom SQL query, keyed by partner code. The template query is
    /// used when the template's Codigo is positive, else the company query. Without a template, an
    /// empty result comes back when the company flag is off and no query is set; with a template,
    /// when it has no query. Placeholders are converted from the older syntax, filled with
    /// installment and company fields, then run.
    /// </summary>
    private Dictionary<string, List<string>> ObterListaDeEmailsDaQuery(EmpresaLocal empresaLocal, BaixarContaAReceberParcela parcela = null, TemplateEmail templateEmail = null)
    {
        var dicionarioEmails = new Dictionary<string, List<string>>();
        var queryEmpresaCustomizada = !UtilizarTemplateEmail(templateEmail) ? empresaLocal.EmailQueryCustomizada : templateEmail?.EmailQueryCustomizada;

        var deveConsultarQuery = !empresaLocal.EmailCustomizarQuery && string.IsNullOrEmpty(queryEmpresaCustomizada) && !UtilizarTemplateEmail(templateEmail);
        var consultarQueryVindaPorTemplate = string.IsNullOrEmpty(queryEmpresaCustomizada) && UtilizarTemplateEmail(templateEmail);

        if (deveConsultarQuery || consultarQueryVindaPorTemplate)
            return dicionarioEmails;

        var listaCampos = ObterCamposDaParcelaEValor(parcela, empresaLocal);
        var queryConvertida = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(queryEmpresaCustomizada);
        var queryFormatada = _todasAsTemplateDeString.ObterTemplateDaString(listaCampos, queryConvertida);
        var execucaoDeQueryTabela = _todasAsExecucaoDeQuery.ObterExecucaoDeQuery(queryFormatada);

        // A null result table gives no recipients.
        if (execucaoDeQueryTabela is null)
            return dicionarioEmails;

        foreach (DataRow linhaDaTabela in execucaoDeQueryTabela.Rows)
        {
            if (linhaDaTabela.ItemArray[0] is null)
                continue;

            // Only the first column is read, and spaces separate addresses here as well as
            // semicolons and commas.
            var emailsQuery = linhaDaTabela.ItemArray[0]?.ToString().Replace(";", "#").Replace(",", "#").Replace(" ", "#");

            if (string.IsNullOrEmpty(emailsQuery?.Trim()))
                continue;

            var emails = emailsQuery.Split('#').ToList();

            emails.ForEach(email =>
            {
                var codigoDoParceiro = parcela?.CodigoParceiro ?? string.Empty;
                //valida se o email tem o formato correto
                if (EUmEmailValido(email?.RemoverAcentos()?.ToLower()))
                {
                    //veirifica se já existe o email na lista
                    if (dicionarioEmails.SelectMany(x => x.Value).Contains(email?.RemoverAcentos()?.ToLower())) return;
                    if (dicionarioEmails.ContainsKey(codigoDoParceiro))
                    {
                        dicionarioEmails[codigoDoParceiro].Add(email);
                    }
                    else
                    {
                        dicionarioEmails.Add(codigoDoParceiro, new List<string> { email });
                    }
                }
            });
        }

        return dicionarioEmails;
    }

    /// <summary>
    /// A template counts as in use only when its Codigo is positive; null or 0 falls back to
    /// company settings.
    /// </summary>
    private bool UtilizarTemplateEmail(TemplateEmail templateEmail)
    {
        var codigoTemplate = templateEmail?.Codigo ?? 0;
        return codigoTemplate > 0;
    }

    /// <summary>
    /// Validar se o email inserido
    /// na query esta inserido corretamente
    /// </summary>
    private bool EUmEmailValido(string email)
    {
        bool valido = !string.IsNullOrEmpty(email);

        if (!valido) return false;

        //remover os caracteres especiais do inicio
        email = Regex.Replace(email, @"^[^a-zA-Z0-9]+", "");

        email = email.Replace(" ", "");

        var emailCorrigido = email.Replace(",", ";");
        emailCorrigido = emailCorrigido.Replace("/", ";");
        emailCorrigido = emailCorrigido.Replace("\\", ";");

        var to = emailCorrigido.Split(';');
        foreach (var parteEmail in to)
        {
            // Differs from the pattern in EhUmEmailValido by accepting underscore at the start of
            // the local part and just before the @.
            const string rx = "^(?(\")(\".+?(?<!\\\\)\"@)|(([0-9a-z_]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-z_-])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-z][-\\w]*[0-9a-z]*\\.)+[a-z0-9][\\-a-z0-9]{0,22}[a-z0-9]))$";
            valido = Regex.IsMatch(parteEmail.Trim(), rx);
        }

        if (valido && !string.IsNullOrEmpty(email)) return true;

        return valido;
    }

    /// <summary>
    /// Flattens all query addresses, checks each again, and adds the valid ones to Para without a
    /// display name.
    /// </summary>
    private void PreencherEmailsPorQueryCustomizada(EmpresaLocal empresaLocal, MensagemEmail mensagem, BaixarContaAReceberParcela parcela = null, TemplateEmail templateEmail = null)
    {
        var emailsDicionario = ObterListaDeEmailsDaQuery(empresaLocal, parcela, templateEmail);
        var emails = emailsDicionario.SelectMany(x => x.Value).ToList();

        emails.ForEach(email =>
        {
            if (EUmEmailValido(email?.RemoverAcentos()?.ToLower())) mensagem.Para.Add(ObterEnderecoDeEmail(email, string.Empty));
        });
    }
}
