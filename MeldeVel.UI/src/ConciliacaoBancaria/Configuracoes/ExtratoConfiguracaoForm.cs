/*
 * Sets up a form for editing bank statement configurations and handles its ledger-account pickers.
 * PrepararTela fills the layout, bank and VAN API combos, defines the columns of the configuration
 * grid, and binds each ExtratoConfiguracao property to one edit control. RestaurarFoco re-selects
 * rows in the configuration and category grids by handle. Two button handlers open
 * HistoricoContasContabeisForm, one for the focused category and one for the focused account, and
 * turn any exception into an error message. When that dialog returns OK, the shared
 * _configuracaoDeExtratoCorrente is flagged as edited and the form moves to update mode.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.ConciliacaoBancaria;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoBancaria.Configuracoes
{
    public partial class ExtratoConfiguracaoForm : Nampula.UI.Form
    {
        private void RestaurarFoco(int rowHandle, int categoriaRowHandle)
        {
            // Both handles are cleared first, so the later assignments are real changes even when
            // a handle equals the one that was focused before.
            viewDeConfiguracao.FocusedRowHandle = -1;
            viewDeCategorias.FocusedRowHandle = -1;

            // Only handles of zero or above are restored; negative handles
            // such as group or new-item rows leave the grid unfocused.
            if (rowHandle >= 0)
                viewDeConfiguracao.FocusedRowHandle = rowHandle;

            if (categoriaRowHandle >= 0)
                viewDeCategorias.FocusedRowHandle = categoriaRowHandle;
        }

        private void PrepararTela()
        {
            DefineEscolhasParaLayouts(null);
            DefineEscolhasParaBancos();
            PreencherComboIntegracaoVanApi();

            List<Banco> bancos = _servicoDeExtratoBancario.ObterBancosComLayouties();

            viewDeConfiguracao
                .DefinirColunasCom<ExtratoConfiguracao>()
                    .IncluirCampo(c => c.Id, "Código", false).ComoNumerico()
                    .IncluirCampo(c => c.BancoDescricao, "Banco", false)
                    .IncluirCampo(c => c.Layout, "Layout", false);

            // The handler is attached on every call, so this method must run only once per form,
            // or FocusedRowChanged would fire the handler more than once.
            viewDeConfiguracao.FocusedRowChanged += ViewDeConfiguracao_FocusedRowChanged;
            viewDeConfiguracao.CreateMenuExport();

            FormataGridCategorias();
            FormataGridContasDaCategoria();

            // The returned binder maps each property to its control. Layout is the one entry with
            // explicit conversions: the control receives p.Layout, and the class reads back the
            // value of the item selected in cbLayout.
            _formularioDeConfiguracao = this
                .DefinirControlesPara<ExtratoConfiguracao>()
                    .Para(c => c.BancoCodigo, cbBancos)
                    .Para(c => c.ProcessarPeloServico, chkProcessarPeloServico)
                    .Para(c => c.ConciliacaoAutomatica, chkConciliacaoAutomatica)
                    .Para(c => c.ConcatenarHistoricoComNrDocumentoNoRetorno, chkConcatenarHistoricoComNrDocumentoNoRetorno)
                    .Para(c => c.DiretorioRetorno, diretorioRetornoEdit)
                    .Para(c => c.FiltroParaArquivo, filtroParaArquivoEdit)
                    .Para(c => c.DefinirComoPadrao, chkDefinirComoPadrao)
                    .Para(c => c.ConsiderarFilialDaContaBancaria, chk_ConsiderarFilialDaContaBancaria)
                    .Para(c => c.PermitirAlteracaoNoProcessamento, chkPermitirAlteracaoNoProcessamento)
                    .Para(c => c.PermitirAlterarOperacaoNoProcessamento, chkPermitirAlterarOperacaoNoProcessamento)
                    .Para(c => c.AlterProjetoEDimensoesProcessamento, chkAlterProjetoEDimensoesProcessamento)
                    .Para(c => c.ConcatenarDescricaoHistoricoComplamentoExtrato, chkConcatenarDescricaoHistoricoComplamentoExtrato)
                    .Para(c => c.UsarAgenciaParaIdentificacaoDaContaBancaria, chkUsarAgenciaParaIdentificacaoDaContaBancaria)
                    .Para(c => c.ConcatenarCodigoHistoricoCategoriaLancamento, chkConcatenarCodigoHistoricoCategoriaLancamento)
                    .Para(c => c.Layout, cbLayout)
                        .ValorParaControle(p => p.Layout)
                        .ValorParaClasse(p => cbLayout.Selected.Value)
                    .Para(c => c.ExtratoOnlineApi, chkExtratoOnlineApi)
                    .Para(c => c.ChaveAutenticacao1Api, edChaveAutenticacao1Api)
                    .Para(c => c.ChaveAutenticacao2Api, edChaveAutenticacao2Api)
                    .Para(c => c.ChaveAutenticacao3Api, edChaveAutenticacao3Api)
                    .Para(c => c.UrlTokenApi, edUrlTokenApi)
                    .Para(c => c.UrlProcessoApi, edUrlProcessoApi)
                    .Para(c => c.TokenApi, edTokenApi)
                    .Para(c => c.ValidadeTokenApi, edValidadeTokenApi)
                    .Para(c => c.IntegracaoVanApi, chkIntegracaoVanApi)
                    .Para(c => c.VanApiCodigo, cbVanApiCodigo)
                    .Para(c => c.BuscarArquivoRetornoPorNomeConfigurado, chkBuscarArquivoRetornoPorNomeConfigurado)
                    .Para(c => c.TemplateNomeArquivoRetornoVan, lblTemplateNomeArquivoRetornoVan)
                    .Para(c => c.PermitirImportarArquivosComMesmoNome, chkPermitirImportarArquivosComMesmoNome)
                    .Para(c => c.ConcatenarCodigoLancamentoHistorico, chkConcatenarCodigoLancamentoAoHistorico)
                    .Para(c => c.PreencheRef1NumDocumento, chkPreencheRef1NumDocumento)
                    .Para(c => c.NaoImportarLoteDeExtratoDeFilialNaoCadastrada, chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada)
                    .Para(c => c.HabilitarAutenticacaoApiPorContaBacaria, chkHabilitarAutenticacaoApiPorContaBacaria)
                    .Para(c => c.ConsideraCodigoOperacaoAoIdentificarConta, chkConsideraCodigoOperacao);
        }

        private void PreencherComboIntegracaoVanApi()
        {
            var resultado = _servicoVanOnlineApi.ObterTodas();

            // Both the value list and the editor items are cleared, so refilling the combo does
            // not duplicate entries.
            cbVanApiCodigo.ValidValues.Clear();
            cbVanApiCodigo.Properties.Items.Clear();

            // Id 0 is the placeholder entry that is used when no VAN is chosen.
            cbVanApiCodigo.ValidValues.Add(0, "Não Informada");

            resultado.ForEach(b =>
            {
                cbVanApiCodigo.ValidValues.Add(b.Id, b.DescricaoApi);
            });

            // When there is no current configuration, the null-conditional yields null, which
            // becomes 0 and selects the placeholder entry.
            cbVanApiCodigo.Select(_configuracaoDeExtratoCorrente?.VanApiCodigo ?? 0);
        }

        /// <summary>
        /// Used by the button in the category grid; passing true makes the dialog work on the
        /// focused category.
        /// </summary>
        private void SetaLaranjaParaContaHistorico(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                ExibirContasHistoricoSetaLaranja(true);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        /// <summary>
        /// Used by the button in the account grid; passing false makes the dialog work on the
        /// focused account row.
        /// </summary>
        private void SetaLaranjaParaContaHistoricoContas(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                ExibirContasHistoricoSetaLaranja(false);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        private void ExibirContasHistoricoSetaLaranja(bool origemCategoria)
        {
            // Each cast yields null when its grid has no focused row or the row is of another
            // type.
            var filtroConfiguracaoCategoria = viewDeCategorias.GetFocusedRow() as ExtratoConfiguracaoCategoria;
            var filtroConfiguracaoCategoriaConta = viewDeContas.GetFocusedRow() as ExtratoConfiguracaoCategoriaConta;

            // Only in account mode with no focused account is a blank
            // ExtratoConfiguracaoCategoriaConta appended to the current category's Contas. The
            // grid is then refreshed so the new row is shown before the dialog fills it.
            if (filtroConfiguracaoCategoriaConta == null && origemCategoria == false)
            {
                filtroConfiguracaoCategoriaConta = new ExtratoConfiguracaoCategoriaConta();
                _configuracaoCategoriaDeExtratoCorrente.Contas.Add(filtroConfiguracaoCategoriaConta);
                viewDeContas.RefreshData();
                viewDeContas.RefreshEditor(true);
            }

            // The dialog receives the focused category, the ledger-account selection list, the
            // account row (which may be new) and the mode flag.
            var formularioContasHistorico = new HistoricoContasContabeisForm(filtroConfiguracaoCategoria, _listaDeSelecaoSboContaContabil, filtroConfiguracaoCategoriaConta, origemCategoria);

            if (formularioContasHistorico.ShowDialog(this) == DialogResult.OK)
            {
                // In category mode, the focused category becomes the current one.
                if (origemCategoria)
                    _configuracaoCategoriaDeExtratoCorrente = filtroConfiguracaoCategoria;

                // This happens in both modes: the configuration is marked as edited and the form
                // enters update mode.
                _configuracaoDeExtratoCorrente.FoiEditado = true;
                AtualizarModoParaUpdate();
            }
        }
    }
}
