/*
 * Handles the command buttons and combo-box events of the bank statement configuration form, all
 * acting on the configuration held in _configuracaoDeExtratoCorrente. Most commands first copy
 * screen values into that object through PreencherPropriedades and PreencherPropriedadesApi, then
 * call a service, then redraw the screen from the object. After an edit, AtualizarModoParaUpdate
 * switches the save button to update mode and flags the object as edited. Bank and layout
 * selections write straight into the current configuration and refresh the grid, and are ignored
 * while _carregandoBancos is set; handler exceptions are shown to the user instead of propagating.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.UI.LogsCadastro;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.Framework;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoBancaria.Configuracoes
{
    public partial class ExtratoConfiguracaoForm : Nampula.UI.Form
    {
        private void carregarCategoriaDoLayoutButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Declining the confirmation returns before anything is read or changed.
                if (!this.ConfirmQuertion("Deseja carregar as categorias do banco, as categorias que já foram configuradas não serão substituidas.\nDeseja Continuar?")) return;

                // Screen values are copied into the object before the service adds categories,
                // because the screen is then redrawn from that object and unsaved edits would
                // otherwise be lost.
                PreencherPropriedades(_configuracaoDeExtratoCorrente);
                PreencherPropriedadesApi();
                _servicoDeExtratoConfiguracao.PreencherCategoriasComAsCategoriasDoLayout(_configuracaoDeExtratoCorrente);

                PreencherTela(_configuracaoDeExtratoCorrente);
                PreencherTelaCategorias(ObterCategoriaCorrente());
                AtualizarModoParaUpdate();
            }
            catch (Exception ex) { ShowMessageError(ex, false); }
        }

        private void AtualizarModoParaUpdate()
        {
            // While _extratoConfiguracaoOnFocus is true this returns early, leaving both the form
            // mode and FoiEditado as they were.
            if (_extratoConfiguracaoOnFocus) return;

            UpdateFormMode(salvarButton, BoFormMode.fm_UPDATE_MODE);
            _configuracaoDeExtratoCorrente.FoiEditado = true;
        }

        private void selecionarDiretorioEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog opens at the path currently typed in the field; cancelling keeps that
                // text unchanged.
                var selecionarPastaCobranca = new FolderBrowserDialog
                {
                    SelectedPath = diretorioRetornoEdit.Text
                };

                if (selecionarPastaCobranca.ShowDialog(this) != DialogResult.OK) return;
                diretorioRetornoEdit.Text = selecionarPastaCobranca.SelectedPath;
            }
            catch (Exception ex) { ShowMessageError(ex, false); }
        }

        public void FocarNoBancoSelecionado(ExtratoConfiguracao configuracaoSelecionado)
        {
            try
            {
                // Only a List<ExtratoConfiguracao> data source is handled; any other source makes
                // this a no-op. Entries are matched by Id, so a different instance with the same
                // Id is found.
                var lista = gridDeConfiguracao.DataSource as List<ExtratoConfiguracao>;
                if (lista is null) return;

                var configuracao = lista.FirstOrDefault(c => c.Id == configuracaoSelecionado.Id);
                // The list index is turned into a view row handle before focusing, since the
                // view's row order can differ from the list's.
                var indice = viewDeConfiguracao.GetRowHandle(lista.IndexOf(configuracao));

                viewDeConfiguracao.ClearSelection();
                viewDeConfiguracao.FocusedRowHandle = indice;
                viewDeConfiguracao.SelectRow(viewDeConfiguracao.FocusedRowHandle);
            }
            catch (Exception ex) { ShowMessageError(ex, false); }
        }

        private void cmdLog_Click(object sender, EventArgs e)
        {
            try
            {
                if (_configuracaoDeExtratoCorrente is null) return;
                VisualizarLog(_configuracaoDeExtratoCorrente);
            }
            catch (Exception ex) { ShowMessageError(ex, false); }
        }

        private void VisualizarLog(ExtratoConfiguracao configuracaoExtrato)
        {
            // Selects log entries for this company database, the class name "ExtratoConfiguracao"
            // and this configuration's Id; Origem gives the log window a readable label ending in
            // "code - name".
            var filtros = new FiltroLogCadastro
            {
                Ambiente = _empresaLogada.CompanyDb,
                Classe = "ExtratoConfiguracao",
                Objeto = configuracaoExtrato.Id.ToString(),
                Origem = $"Configurações do Extrato Bancário: {configuracaoExtrato.BancoCodigo} - {configuracaoExtrato.BancoNome}"
            };

            var form = new FormLogCadastroList(_servicoLogCadastro, filtros);
            form.ShowDialog(this);
        }

        private void cmdContas_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherPropriedades(_configuracaoDeExtratoCorrente);
                PreencherPropriedadesApi();
                // The accounts form gets the selected API code, or 0 when nothing is selected or
                // its value is null.
                var form = new FormExtratoConfiguracaoContasVan(_configuracaoDeExtratoCorrente, _apiSelecionada, _servicoCertificado, _empresaLogada, _todasAsFiliais, _listaDeSelecaoFilial, _listaDeSelecaContaBancariaDaEmpresa, _servicoVanOnlineApi, _todasAsContasBancariasDaEmpresa, cbVanApiCodigo.Selected?.Value?.To<int>() ?? 0);
                // Only an OK result marks the configuration as edited; FoiEditado is set here even
                // when AtualizarModoParaUpdate returns early.
                if (form.ShowDialog(this) != DialogResult.OK) return;
                _configuracaoDeExtratoCorrente.FoiEditado = true;
                AtualizarModoParaUpdate();
            }
            catch (Exception ex) { ShowMessageError(ex, false); }
        }

        private void cmdTesteComunicacaoAPI_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherPropriedades(_configuracaoDeExtratoCorrente);
                PreencherPropriedadesApi();

                // The service reports failure through the returned text: any result containing
                // "Erro:" is shown as an error, anything else as success.
                var resultado = _servicoDeExtratoBancario.TestarComunicacaoOnlineApi(_configuracaoDeExtratoCorrente);
                if (resultado.Contains("Erro:")) ShowMessageError(new Exception(resultado), false);
                else { ShowSucessfullMessage(resultado); }
            }
            catch (Exception ex) { ShowMessageError(ex, false); }
        }

        private void cmdCredenciar_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherPropriedades(_configuracaoDeExtratoCorrente);
                PreencherPropriedadesApi();

                var urlCredenciamento = _servicoDeExtratoBancario.CredenciarOnlineApi(_configuracaoDeExtratoCorrente);
                if (urlCredenciamento.Contains("Erro:")) ShowMessageError(new Exception(urlCredenciamento), false);
                else ShowSucessfullMessage(urlCredenciamento);

                // The browser step and the save below run whether or not the result contained
                // "Erro:".
                AbrirUrlNoNavagadorCasoNecessario(urlCredenciamento);
                // The configuration is saved at once as a one-item list, then the configuration
                // form is redrawn from the same object.
                _servicoDeExtratoConfiguracao.Salvar(new List<ExtratoConfiguracao> { _configuracaoDeExtratoCorrente });
                _formularioDeConfiguracao.PreencherTela(_configuracaoDeExtratoCorrente);
            }
            catch (Exception ex) { ShowMessageError(ex, false); }
        }

        private void AbrirUrlNoNavagadorCasoNecessario(string urlCredenciamento)
        {
            var urls = urlCredenciamento.Split(',').Where(url => ehUmaUrlValida(url)).ToList();
            if (!urls.Any()) return;

            ShowSucessfullMessage("Você será redirecionado para da permissão ao Banplus no seu Banco!");

            foreach (var url in urls)
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
        }

        private bool ehUmaUrlValida(string url)
        {
            if (url.StartsWith("http") == false) return false;
            return Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        private void cbBancos_EditValueChanged(object sender, EventArgs e)
        {
            // Changes raised while the bank list is being loaded are ignored.
            if (_carregandoBancos) return;

            var bancoSelecionado = ObterBancoSelecionado();
            // Clearing the bank empties the layout choices but leaves the configuration's bank
            // fields as they were.
            if (bancoSelecionado is null)
            {
                LimparLayouts();
                return;
            }

            _configuracaoDeExtratoCorrente.BancoNome = bancoSelecionado.Nome;
            _configuracaoDeExtratoCorrente.BancoCodigo = bancoSelecionado.Codigo;
            // Code "001" and name "X" give "001 - X"; the grid is refreshed so the row shows the
            // new bank before the layout choices for it are loaded.
            _configuracaoDeExtratoCorrente.BancoDescricao = $"{bancoSelecionado.Codigo} - {bancoSelecionado.Nome}";
            gridDeConfiguracao.RefreshDataSource();

            DefineEscolhasParaLayouts(bancoSelecionado.Codigo);
        }

        private void LimparLayouts()
        {
            cbLayout.Properties.Items.Clear();
            // Index -1 leaves no layout selected.
            cbLayout.SelectedIndex = -1;
        }

        private Banco ObterBancoSelecionado()
        {
            var editValue = cbBancos.EditValue;
            if (editValue is null) return null;

            // The edit value is an item wrapper read by reflection through its "Item" property; a
            // value without that property, or not holding a Banco, yields null.
            var property = editValue.GetType().GetProperty("Item");
            return property?.GetValue(editValue) as Banco;
        }

        private void cbLayouts_EditValueChanged(object sender, EventArgs e)
        {
            if (_carregandoBancos) return;

            var layoutSelecionado = cbLayout.EditValue?.ToString();
            if (string.IsNullOrEmpty(layoutSelecionado)) return;

            // Only the trimmed text before the first hyphen is stored: "ABC - Descrição" gives
            // "ABC".
            _configuracaoDeExtratoCorrente.Layout = layoutSelecionado.Split('-')[0].Trim();
            gridDeConfiguracao.RefreshDataSource();
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal; the base class is
            // disposed in every case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
