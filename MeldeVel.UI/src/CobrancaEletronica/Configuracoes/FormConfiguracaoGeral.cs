/*
 * Edits the single record of general billing settings. The constructor fills the three combos with
 * their enumerator values, binds each setting to its control, loads the record and shows it in OK
 * mode. Any edit moves the form to update mode, and OK then copies the controls back into the same
 * loaded record and saves it. The form's mode is the only state that tells OK whether to save or
 * just close, so the load, the switch to OK mode and the change hook must run in that order.
 */
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.CobrancaEletronica.Configuracoes;

/// <summary>
/// The billing's general settings (menu TortaRia > Cobrança > Configurações > Parâmetros Gerais),
/// read and saved through ITodasConfiguracoesGerais, as TortaRia.Web.API's ParametrosGeraisCobranca.
/// </summary>
public partial class FormConfiguracaoGeral : Nampula.UI.Form
{
    private readonly ITodasConfiguracoesGerais _todasConfiguracoesGerais;
    private readonly IFormulario<ConfiguracaoGeral> _formulario;
    /// <summary>
    /// Read once at opening. Every save writes the controls into this same instance and hands it
    /// back to Atualizar.
    /// </summary>
    private ConfiguracaoGeral _configuracao;

    public FormConfiguracaoGeral(ITodasConfiguracoesGerais todasConfiguracoesGerais, ITodosOsEnumeradores todosOsEnumeradores)
    {
        InitializeComponent();
        _todasConfiguracoesGerais = todasConfiguracoesGerais;
        // Each combo gets its values, keyed by the enumerator's ID as an int, before the bindings
        // and PreencherTela run, so a stored value already has an entry to select.
        todosOsEnumeradores.ObterTodos<OrigemDoProjetoEnum>().ForEach(x => cboProjetoOrigem.ValidValues.Add((int)x.ID, x.Description));
        todosOsEnumeradores.ObterTodos<DataDoAgrupamentoEnum>().ForEach(x => cboDataAgrupamento.ValidValues.Add((int)x.ID, x.Description));
        todosOsEnumeradores.ObterTodos<TipoDeDataDocumentoEnum>().ForEach(x => cboTipoDeDataDocumento.ValidValues.Add((int)x.ID, x.Description));
        _formulario = this.DefinirControlesPara<ConfiguracaoGeral>()
            .Para(c => c.UsarTaxLogon, chkUsarTaxLogon)
            .Para(c => c.PermiteAgruparBoleto, chkPermiteAgruparBoleto)
            .Para(c => c.PermiteUsarMotivoNaConfiguracaoDeRetorno, chkPermiteUsarMotivoNaConfiguracaoDeRetorno)
            .Para(c => c.HabilitaAuditoriaFinanceira, chkHabilitaAuditoriaFinanceira)
            .Para(c => c.PermiteSelecionarContratoNaGeracaoDeBoleto, chkPermiteSelecionarContratoNaGeracaoDeBoleto)
            .Para(c => c.PermiteConfigurarParceiroComBoletoGeradoPor, chkPermiteConfigurarParceiroComBoletoGeradoPor)
            .Para(c => c.PermiteSelecionarModalidadeDaCarteiraNoRetorno, chkPermiteSelecionarModalidadeDaCarteiraNoRetorno)
            .Para(c => c.HabilitaBloqueioDevolucaoDeNota, chkHabilitaBloqueioDevolucaoDeNota)
            .Para(c => c.AtualizaMeioDePagamentoPorUsuario, chkAtualizaMeioDePagamentoPorUsuario)
            .Para(c => c.ListarDocumentoSomenteDaBaseLogada, chkListarDocumentoSomenteDaBaseLogada)
            .Para(c => c.GerarBoletoAgrupadoDeMultiplasFiliais, chkGerarBoletoAgrupadoDeMultiplasFiliais)
            .Para(c => c.GerarPdfAoGerarBoleto, chkGerarPdfAoGerarBoleto)
            .Para(c => c.UsarProcessadorAlternativoImpressaoBoleto, chkUsarProcessadorAlternativoImpressaoBoleto)
            .Para(c => c.ExportarBoletosAgrupadosPorDocumento, chkExportarBoletosAgrupadosPorDocumento)
            .Para(c => c.ConsiderarFormaPagamentoDaParcela, chkConsiderarFormaPagamentoDaParcela)
            .Para(c => c.UsarEnderecoEDadosFiscaisDoDocumento, chkUsarEnderecoEDadosFiscaisDoDocumento)
            .Para(c => c.ListarTituloEContratosSomenteDaBaseLogada, chkListarTituloEContratosSomenteDaBaseLogada)
            .Para(c => c.HabilitarCustomizacaoParceiroImprimirBoleto, chkHabilitarCustomizacaoParceiroImprimirBoleto)
            .Para(c => c.GravarValorDoDescontoCondicionalNoBoleto, chkGravarValorDoDescontoCondicionalNoBoleto)
            .Para(c => c.DesconsiderarBoletosInconsistentesRemessa, chkDesconsiderarBoletosInconsistentesRemessa)
            .Para(c => c.UtilizarTemplatesEmailCustomizado, chkUtilizarTemplatesEmailCustomizado)
            .Para(c => c.SelecionarDiretorioNaExportacaoBoleto, chkSelecionarDiretorioNaExportacaoBoleto)
            .Para(c => c.ImprimirLoteBoletosAgrupado, chkImprimirLoteBoletosAgrupado)
            .Para(c => c.PermitirAlterarBoletoParaAguardandoCancelamento, chkPermitirAlterarBoletoParaAguardandoCancelamento)
            .Para(c => c.PermitirEditarDescontoJurosMulta, chkPermitirEditarDescontoJurosMulta)
            .Para(c => c.NaoPermitirBaixarParcelaBoletoAberto, chkNaoPermitirBaixarParcelaBoletoAberto)
            .Para(c => c.UsarConsolidadorDocumentoComoPagadorBoleto, chkUsarConsolidadorDocumentoComoPagadorBoleto)
            .Para(c => c.NaoExigirDataNaRemessaAlteracaoVencimento, chkNaoExigirDataNaRemessaAlteracaoVencimento)
            .Para(c => c.AtualizarValorJurosDataLancamento, chkAtualizarValorJurosDataLancamento)
            .Para(c => c.GerarBoletoAgrupadoNumeroDaFatura, chkGerarBoletoAgrupadoNumeroDaFatura)
            .Para(c => c.DefinirDadosPagadorDoBoletoNoEnderecoPn, chkDefinirDadosPagadorDoBoletoNoEnderecoPn)
            .Para(c => c.ProcessoAlternativoContabilizacaoRenegociacao, chkProcessoAlternativoContabilizacaoRenegociacao)
            .Para(c => c.HabilitaJurosGlobalNaRenegociacao, chkHabilitaJurosGlobalNaRenegociacao)
            .Para(c => c.ProjetoOrigem, cboProjetoOrigem)
            .Para(c => c.DataAgrupamento, cboDataAgrupamento)
            .Para(c => c.TipoDeDataDocumento, cboTipoDeDataDocumento)
            .Para(c => c.JurosPercentual, txtJurosPercentual)
            .Para(c => c.DescontoPercentual, txtDescontoPercentual)
            .Para(c => c.MultaPercentual, txtMultaPercentual)
            .Para(c => c.ObservacaoDoDiario, txtObservacaoDoDiario);
        // PreencherTela fills the controls through the bindings declared above, so those bindings
        // must exist before the record is shown.
        _configuracao = _todasConfiguracoesGerais.Obter();
        _formulario.PreencherTela(_configuracao);
        // The form starts in OK mode, so until something changes, OK only closes.
        UpdateFormMode(cmdOk, BoFormMode.fm_OK_MODE);
        // The hook is added after the screen is filled and set to OK mode, so that filling does
        // not mark the form as changed. It only moves OK to update and leaves any other mode as it
        // is.
        _formulario.AdicionarControleDeAlteracao((sender, e) =>
        {
            if (FormMode == BoFormMode.fm_OK_MODE) UpdateFormMode(cmdOk, BoFormMode.fm_UPDATE_MODE);
        });
    }

    private void cmdOk_Click(object sender, EventArgs e)
    {
        try
        {
            // Nothing has been edited since opening or since the last save, so the form closes
            // without writing.
            if (FormMode == BoFormMode.fm_OK_MODE)
            {
                Close();
                return;
            }
            // The controls are copied into the loaded record before Atualizar. If either step
            // throws, the error is shown, the form stays in update mode and another click tries
            // again.
            _formulario.PreencherPropriedades(_configuracao);
            _todasConfiguracoesGerais.Atualizar(_configuracao);
            // The form returns to OK mode after a save and stays open, so a second click closes
            // it.
            UpdateFormMode(cmdOk, BoFormMode.fm_OK_MODE);
            ShowSucessfullMessage("Parâmetros salvos com sucesso!");
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void cmdCancelar_Click(object sender, EventArgs e) => Close();
}
