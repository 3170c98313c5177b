/*
 * Manages the parts of the bank payment contract screen that follow checkbox changes. It shows or
 * hides the API parameter, webhook version and risk-sacado account and partner controls, and fills
 * the API version and environment combos from the enumerators and the online payment API service.
 * Before it opens the branch, API parameter and DDA parameter dialogs, it copies the screen into
 * _contratoBancarioDePagamento, so those dialogs see unsaved edits. The journal-note template
 * dialog gets the contract's stored templates instead. It also sets up the two partner selection
 * lists and the filter they apply before opening.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using Nampula.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace MeldeVel.UI.Pagamentos
{
    public partial class ContratosBancariosForm : Nampula.UI.Form
    {
        /// <summary>
        /// Always refills the environment combo. Only when the contract has a bank code does it
        /// rebuild the version combo, select the stored version and environment, load that API and
        /// fill the webhook combo. With no bank code the environment combo is left filled but
        /// nothing is selected in it.
        /// </summary>
        private void PreencherComboVersaoApiSeNecessario()
        {
            var listaTipoDeAmbienteApiEnumerador = _todosOsEnumeradores.ObterTiposDeAmbienteApi();

            // Both ValidValues and Properties.Items are cleared because this runs on every API
            // checkbox toggle, and without clearing the entries would be added again.
            cbTipoAmbienteApi.ValidValues.Clear();
            cbTipoAmbienteApi.Properties.Items.Clear();


            foreach (var item in listaTipoDeAmbienteApiEnumerador)
            {
                cbTipoAmbienteApi.ValidValues.Add(item.ID.To<int>(), item.Description);
            }

            // A contract with no bank code has no APIs to list, so the version and webhook combos
            // keep their previous contents.
            if (string.IsNullOrEmpty(_contratoBancarioDePagamento.CodigoDoBanco))
                return;

            cbVersaoApi.ValidValues.Clear();
            cbVersaoApi.Properties.Items.Clear();

            // The "0" entry lets a contract with no stored version still select an item, and it is
            // the same value the fallback below uses.
            cbVersaoApi.ValidValues.Add("0", "Nao informada");
            var listaPagamentoApi = _servicoApiDePagamentoOnline.ObterTodosPor(_contratoBancarioDePagamento.CodigoDoBanco);
            if (listaPagamentoApi.Any())
            {
                foreach (var pagamentoOnlineApi in listaPagamentoApi)
                    cbVersaoApi.ValidValues.Add(pagamentoOnlineApi.CodigoApi, pagamentoOnlineApi.DescricaoApi);
            }

            // The stored version is trimmed before selecting, so " V2 " selects "V2", while null,
            // "" or "   " select "0".
            var versao = !string.IsNullOrEmpty(_contratoBancarioDePagamento.VersaoApi?.Trim()) ? _contratoBancarioDePagamento.VersaoApi?.Trim() : "0";

            cbVersaoApi.Select(versao);

            cbTipoAmbienteApi.Select(_contratoBancarioDePagamento.TipoAmbienteApi);

            // Runs after both selects, using the same trimmed version that was selected.
            CarregarApiSelecionada(versao);

            PreencherComboVersaoWebHookSeNecessario();

        }

        private void ExibirEsconderGrupoDeParametroApi(bool exibir)
        {
            // A single chained assignment sets the group, both labels and both combos to the same
            // visibility.
            this.gbParamApi.Visible = this.lbTipoAmbienteApi.Visible = this.cbTipoAmbienteApi.Visible = this.cbVersaoApi.Visible = this.lbVersaoApi.Visible = exibir;
        }

        /// <summary>
        /// Runs on every toggle, checked or not, so the combos and the certificate combo are
        /// refilled either way.
        /// </summary>
        private void chkPagamentoOnlineApi_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                var checkEdit = sender as Nampula.UI.CheckBox;
                // A sender that is not a Nampula.UI.CheckBox is ignored.
                if (checkEdit == null)
                    return;

                ExibirEsconderGrupoDeParametroApi(checkEdit.Checked);
                PreencherComboVersaoApiSeNecessario();
                PreencherComboCertificadoDaEmpresa();
                // The webhook version combo shows only when the webhook checkbox is checked and
                // visible and the API checkbox is also checked.
                ExibirEsconderComboVersaoWebHook(chkHabilitarWebHook.Checked && chkHabilitarWebHook.Visible && checkEdit.Checked);
            }
            catch (Exception exc)
            {
                ShowMessageError(exc, false);
            }


        }

        /// <summary>
        /// Copies the screen into _contratoBancarioDePagamento: first the general fields through
        /// _formularioContrato, then the API, VAN API and DDA API properties. Callers run it before
        /// passing the contract to a dialog.
        /// </summary>
        private void PreencherClasse()
        {
            _formularioContrato.PreencherPropriedades(_contratoBancarioDePagamento);
            PreencherPropriedadesApi();
            PreencherPropriedadesVanApi();
            PreencherPropriedadesDdaApi();
        }

        private void cmdDefinirFiliais_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherClasse();
                // Branches are loaded by contract code only when the in-memory list is empty, so
                // changes made in an earlier opening of the dialog are kept.
                _contratoBancarioDePagamento.Filiais = _contratoBancarioDePagamento.Filiais.Any() ? _contratoBancarioDePagamento.Filiais : _todasAsFilialDoContratoDePagamento.ObterPor(_contratoBancarioDePagamento.Codigo);
                FormFiliaisDoContratoDePagamento form = new FormFiliaisDoContratoDePagamento(_listaDeSelecaoFilial, _listaDeSelecaoSboContaContabil, _contratoBancarioDePagamento, _parametroSelecionado);
                // The dialog gets the contract object itself, and its result is not checked.
                form.ShowDialog(this);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
        private void journalEntryHistButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Builds one installment and one transfer of each kind with fixed literal values.
                // Each service turns its object into the fields and values that the template
                // dialog receives.
                Parcela parcela = new Parcela()
                {
                    CodigoFornecedor = "F1",
                    NomeFornecedor = "Nome do Fornecedor",
                    NumeroNota = 123444,
                    NumeroManual = 1234,
                    TipoDeDocumento = TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada,
                    CodigoDaFilial = 1,
                    NumeroDasNotas = "111-1, 2222-1",
                    Projeto = "Projeto 1"
                };
                var parcelaTodosCampos = _servicoDePagamento.ObterCamposDaParcelaEValor(parcela);
                
                TransferenciaParaCliente transferenciaParaCliente = new TransferenciaParaCliente()
                {
                    Id = 1,
                    CodigoCliente= "1",
                    NomeCliente = "Nome do Cliente",
                    Observacao = "Observação",
                    FavorecidoConta = "12345-6",
                    DataDoPagamento = DateTime.Now
                };
                var transfParaClienteTodosCampos = _servicoDeTransferenciaParaCliente.ObterCamposDaTransferenciaParaClienteEValor(transferenciaParaCliente);

                TransferenciaEntreConta transferenciaEntreConta = new TransferenciaEntreConta()
                {
                    Id = 1,
                    Status = 1,
                    Observacao = "Observação",
                    ProjetoDestino = "Projeto",
                    DataDoPagamento = DateTime.Now
                };

                var transfEntreContasTodosCampos = _servicoDeTransferenciaEntreConta.ObterCamposDaTransferenciaEntreContaEValor(transferenciaEntreConta);

                // Unlike the parameter dialogs, PreencherClasse is not called here, so the dialog
                // starts from the templates already held by the contract.
                FormObservacaoDiario form = new FormObservacaoDiario(parcelaTodosCampos, transfEntreContasTodosCampos,  transfParaClienteTodosCampos, _contratoBancarioDePagamento.TemplateObservacaoDiario, _contratoBancarioDePagamento.TemplateTransferenciaEntreContasObservacaoDiario, _contratoBancarioDePagamento.TemplateTransferenciaParaClienteObservacaoDiario, "Observação Diário");
                // Any result other than OK leaves all three templates unchanged.
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;

                // All three templates are written back together from the dialog.
                _contratoBancarioDePagamento.TemplateObservacaoDiario = form.Template;
                _contratoBancarioDePagamento.TemplateTransferenciaEntreContasObservacaoDiario = form.TemplateTransfEntreContas;
                _contratoBancarioDePagamento.TemplateTransferenciaParaClienteObservacaoDiario = form.TemplateTransfParaCliente;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdParametroApi_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherClasse();
                // This overload receives the payment API service and the parameter repository. The
                // DDA handler below uses another overload that takes a parameter list.
                ContratosBancariosParametrosApiForm contratosBancariosParametrosApiForm = new ContratosBancariosParametrosApiForm(_contratoBancarioDePagamento, _servicoApiDePagamentoOnline, _todosOsContratoBancarioDePagamentoParametroApi);
                contratosBancariosParametrosApiForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdParametroDdaApi_Click(object sender, EventArgs e)
        {
            try
            {
                // As for the payment API, the contract is refreshed from the screen first, so the
                // DDA API chosen and not yet saved is the one whose parameters are shown.
                PreencherClasse();
                // The DDA API is looked up by the contract's DdaVersaoApi, which PreencherClasse
                // has just set. If the lookup fails, the exception ends in the catch and is shown
                // as an error.
                var ddaOnlineApi = _servicoApiDeDdaOnline.ObterPor(_contratoBancarioDePagamento.DdaVersaoApi);
                new ContratosBancariosParametrosApiForm(_contratoBancarioDePagamento, ddaOnlineApi.ParametrosApi, _todosOsContratoBancarioDePagamentoParametroApi).ShowDialog(this);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void chkHabilitarWebHook_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var chkHabilitarWebHook = sender as Nampula.UI.CheckBox;
                if (chkHabilitarWebHook == null)
                    return;

                // Unlike the API checkbox handler, this one uses the webhook checkbox state alone
                // to decide visibility.
                ExibirEsconderComboVersaoWebHook(chkHabilitarWebHook.Checked);

                // Refills the combo whether the box was checked or cleared.
                PreencherComboVersaoWebHookSeNecessario();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void ExibirEsconderComboVersaoWebHook(bool visivel)
        {
            cbVersaoWebHook.Visible = lbVersaoWebHook.Visible = visivel;
        }


        /// <summary>
        /// One checkbox drives both the accounting-account fields and the partner fields for risk
        /// sacado.
        /// </summary>
        private void chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento = sender as Nampula.UI.CheckBox;
                if (chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento == null)
                    return;

                MostrarEsconderContaContabilRiscoSacado(chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento.Checked);
                MostrarEsconderParceiroRiscoSacado(chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento.Checked);

            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void MostrarEsconderContaContabilRiscoSacado(bool exibir)
        {
            // Sets the code and description edits of the risk-sacado account to the same
            // visibility.
            contaRiscoSacadoCodigoEdit.Visible = contaRiscoSacadoDescricaoEdit.Visible = exibir;
        }

        private void MostrarEsconderParceiroRiscoSacado(bool exibir)
        {
            // Sets the partner code and name edits to the same visibility.
            parceiroDescricaoRiscoSacado.Visible = parceiroRiscoSacadoDescricaoEdit.Visible = exibir;
        }

        /// <summary>
        /// Attaches two selection lists to the same partner source with the same callbacks: one
        /// searches by the Codigo column, the other by RazaoSocial. Choosing in either list fills
        /// both fields.
        /// </summary>
        private void CriarListaDeSelecaoParaParceiroDeNegocio()
        {
            var parceiroRiscoSacadoEditColunaCodigoConfig = new ListaDeSelecaoParametroParceiro("Codigo");
            var parceiroRiscoSacadoEditColunaNomeConfig = new ListaDeSelecaoParametroParceiro("RazaoSocial");

            parceiroDescricaoRiscoSacado.CriarListaDeSelecaoPara<Parceiro>(this, _todasListaDeSelecaoParceiro, parceiroRiscoSacadoEditColunaCodigoConfig, AntesDeSelecionarParceiro, AposSelecionarParceiro);
            parceiroRiscoSacadoDescricaoEdit.CriarListaDeSelecaoPara<Parceiro>(this, _todasListaDeSelecaoParceiro, parceiroRiscoSacadoEditColunaNomeConfig, AntesDeSelecionarParceiro, AposSelecionarParceiro);

        }

        private void AposSelecionarParceiro(object arg1, ListaDeSelecaoEventArg<Parceiro> parceiroArg)
        {
            try
            {
                // A selection closed without choosing a partner leaves both fields as they were.
                if (parceiroArg.ObjetoSelecionado == null)
                    return;

                // The code field gets Codigo and the name field gets RazaoSocial, whichever list
                // was used.
                this.parceiroDescricaoRiscoSacado.Text = parceiroArg.ObjetoSelecionado.Codigo;
                this.parceiroRiscoSacadoDescricaoEdit.Text = parceiroArg.ObjetoSelecionado.RazaoSocial;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Runs before each list opens. It points the query at the logged company's database and
        /// replaces the conditions with the type filter and the row-limit filter.
        /// </summary>
        private void AntesDeSelecionarParceiro(object arg1, ListaDeSelecaoEventArg<Parceiro> parceiroArg)
        {
            try
            {
                parceiroArg.BancoDeDados = _empresaLogada.CompanyDb;
                // This Parceiro is only built to read the type code that corresponds to
                // TipoDeParceiro.Fornecedor.
                Parceiro parceiro = new Parceiro
                {
                    TipoDeParceiro = TipoDeParceiro.Fornecedor
                };
                // The limit is set on the shared filter object every time, so the list returns at
                // most 2000 rows.
                _filtroParceiroPorLimitarLinha.LimiteRegistro = 2000;
                parceiroArg.CondicaoLista = new List<CondicaoListaDeSelecao>()
                {
                    new CondicaoListaDeSelecao()
                    {
                        // DiferenteDe keeps only partners whose type code differs from the one
                        // read above.
                        Operacao = CondicaoOperacaoEnum.DiferenteDe,
                        Propriedade="CodigoDoTipoDeParceiro",
                        ValorDaPropriedade = parceiro.CodigoDoTipoDeParceiro
                    },
                    new CondicaoListaDeSelecao()
                    {
                        Filtros = new List<object>()
                        {
                            _filtroParceiroPorLimitarLinha
                        }
                    }
                };
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Releases the components container when disposing explicitly, then always calls the base
        /// Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


    }
}
