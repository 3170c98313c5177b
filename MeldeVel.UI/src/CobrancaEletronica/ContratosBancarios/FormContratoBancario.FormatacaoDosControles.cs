/*
 * Sets up the bank-contract form's grids and selection lists, and wires handlers that show, hide
 * or toggle controls as the contract changes. FormatarControles is the entry point: it formats
 * every grid and list, then subscribes handlers and sets initial visibility from the current
 * _contratoBancario, so that object must already be loaded. The handlers share _contratoBancario,
 * _isBancoItau and the form's controls. The project and payment-method lists need a company
 * database on _contratoBancario.EmpresaLocal and stop when it is missing. Most handlers catch
 * exceptions and show them through ShowMessageError instead of letting them escape the UI event.
 */
using DevExpress.XtraGrid.Columns;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using Nampula.Framework;
using System;
using System.Linq.Expressions;
using System.Reflection;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Comum.ListaDeSelecao;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios
{
    public partial class FormContratoBancario : Form
    {
        /// <summary>
        /// Event handler that puts the form into update mode; any failure is shown as a message
        /// rather than thrown back into the control that raised the event.
        /// </summary>
        private void AlterarFormularioParaModoAtualizacao(object sender, EventArgs e)
        {
            try
            {
                AtualizaFormularioParaModoUpdate();

            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Formats all grids and selection lists first, then subscribes handlers, so the handlers
        /// are not fired while columns and lists are being built. The visibility calls below read
        /// _contratoBancario as it is at this moment.
        /// </summary>
        private void FormatarControles()
        {
            FormatarCombos();
            FormatarGridLicencas();
            FormatarGridEmpresas();
            FormatarListaDeSelecaoDeEmpresa();
            FormatarListaDeSelecaoFormaDePagamento();
            FormatarListaDeSelecaoProjeto();
            FormatarListaDeSelecaoParaContaContabil();
            FormatarListaDeSelecaoParaItem();
            FormatarGridAcoesDaRemessaEStatus();
            FormatarGridCampoCustomizado();

            // Only a new contract gets this placeholder template as its default remittance file
            // name; a contract opened in any other mode keeps the name already loaded into the
            // textbox.
            if (FormMode == Nampula.UI.BoFormMode.fm_ADD_MODE)
                txtRemittanceFileName.Text = "CB{Date:ddMMyy}{SeqFile:N0}{SeqRem:N0}.TST";

            cboLowReturnCode.EditValueChanged += CboLowReturnCode_EditValueChanged;
            chkGerarMensagem7FrenteBoleto.Click += ChkGerarMensagem7FrenteBoleto_Click;
            chkGenerateRemitanceWithMessagesByItauBoeNfse.Click += ChkGenerateRemitanceWithMessagesByItauBoeNfse_Click;
            cboTipoEmissaoDistribuicaoTitulo.SelectedValueChanged += CboTipoEmissaoDistribuicaoTitulo_SelectedValueChanged;
            // The custom-message flags are shown only when the bank emits the slip and the bank is
            // Itaú; either condition false hides all three controls.
            ExibirEsconderFlagsParaMensagemCustomizadaBoletoEmitidoPeloBanco(_contratoBancario.BancoEmiteBoleto && _isBancoItau);
            // The company grid's bank branch, account and ledger-account columns follow the stored
            // inter-branch credit split flag, and the handler below keeps them in step afterwards.
            ExibirEsconderContaBancariaEmpresa(_contratoBancario.UtilizarRateioCreditoEntreFilial);
            chkUtilizarRateioCreditoEntreFilial.CheckStateChanged += ChkUtilizarRateioCreditoEntreFilialOnCheckStateChanged;

            // The contract service decides whether the receivables and return-accounting options
            // apply; when it says no, both checkboxes are disabled together in one assignment.
            if (!_servicoDeContratoBancario.HabilitaParametrosContasAReceberEContabilizacaoRetorno(_contratoBancario))
                chkBaixarCrNaContaDoRetorno.Enabled = chkReturnNotAccounting.Enabled = false;
        }

        /// <summary>
        /// Copies the form's current values into _contratoBancario before reading BancoEmiteBoleto,
        /// so the flag reflects the new combo selection; without this step the visibility would
        /// follow the previous value.
        /// </summary>
        private void CboTipoEmissaoDistribuicaoTitulo_SelectedValueChanged(object sender, EventArgs e)
        {
            _formularioContratoBancario.PreencherPropriedades(_contratoBancario);
            var exibirParaBoletosGratisDoItau = _contratoBancario.BancoEmiteBoleto && _isBancoItau;
            ExibirEsconderFlagsParaMensagemCustomizadaBoletoEmitidoPeloBanco(exibirParaBoletosGratisDoItau);
        }

        private void ChkUtilizarRateioCreditoEntreFilialOnCheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Direct cast: a sender that is not a CheckBox throws InvalidCastException, which
                // the catch below reports.
                var chkSender = (CheckBox)sender;
                var exibirCampoAgenciaEContaBancaria = chkSender.Checked;
                ExibirEsconderContaBancariaEmpresa(exibirCampoAgenciaEContaBancaria);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Looks the three columns up by field name and gives them the same visibility, so they are
        /// always shown or hidden together.
        /// </summary>
        private void ExibirEsconderContaBancariaEmpresa(bool exibir)
        {
            var colunaAgencia = ViewContractCompany.Columns["AgenciaBanco"];
            var colunaConta = ViewContractCompany.Columns["ContaBanco"];
            var colunaContaContabilBanco = ViewContractCompany.Columns["ContaContabilBanco"];

            colunaAgencia.Visible = exibir;
            colunaConta.Visible = exibir;
            colunaContaContabilBanco.Visible = exibir;
        }

        /// <summary>
        /// Both checkboxes and the custom group box share one visibility.
        /// </summary>
        private void ExibirEsconderFlagsParaMensagemCustomizadaBoletoEmitidoPeloBanco(bool exibir)
        {
            chkGerarMensagem7FrenteBoleto.Visible = exibir;
            chkGenerateRemitanceWithMessagesByItauBoeNfse.Visible = exibir;
            grbCustom.Visible = exibir;
        }

        /// <summary>
        /// Together with the handler below, this keeps the two message options mutually exclusive:
        /// checking this one clears the other. Unchecking it leaves the other as it is.
        /// </summary>
        private void ChkGenerateRemitanceWithMessagesByItauBoeNfse_Click(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is CheckBox chk))
                    return;

                // For example, with the front-of-slip option checked, checking this box unchecks
                // that one.
                if (chk.Checked)
                    chkGerarMensagem7FrenteBoleto.Checked = false;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// The mirror of the handler above: checking this box clears the Itaú slip/NFS-e message
        /// option.
        /// </summary>
        private void ChkGerarMensagem7FrenteBoleto_Click(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is CheckBox chk))
                    return;

                if (chk.Checked)
                    chkGenerateRemitanceWithMessagesByItauBoeNfse.Checked = false;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void CboLowReturnCode_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                var selectBox = (ComboBox)sender;
                // Reads the value stored on the selected item and converts it to int. Only the
                // value 1 shows the day fields; any other value returns and leaves their
                // visibility unchanged.
                var value = selectBox.ValidValues.Item(selectBox.SelectedIndex).Value.To<int>();
                if (value != 1)
                    return;
                ExibirDiasParaBaixaOuDevolucao(true);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void ExibirDiasParaBaixaOuDevolucao(bool exibir)
        {
            // The editor and its label always take the same visibility.
            diasParaBaixaOuDevolucaoEd.Visible = diasParaBaixaOuDevolucaoStatic.Visible = exibir;
        }

        private void FormatarGridCampoCustomizado()
        {
            // The custom-field grid has two columns, Descricao titled "Nome" and Valor, each made
            // editable by the PermitirEdicao chained after it.
            gridViewBankData.DefinirColunasCom<ContratoBancarioCampoCustomizado>()
                            .IncluirCampo(p => p.Descricao, "Nome")
                            .PermitirEdicao()
                            .IncluirCampo(p => p.Valor, "Valor")
                            .PermitirEdicao();

            gridViewBankData.CellValueChanged += gridViewBankData_CellValueChanged;
            // Deleting a row through the context menu also moves the form to update mode, so the
            // removal can be saved.
            gridViewBankData.IncluirMenuDeExclusao((s, e) => { AtualizaFormularioParaModoUpdate(); });
        }

        private void gridViewBankData_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            try
            {
                // Any cell edit marks the form as changed before the row is inspected.
                AtualizaFormularioParaModoUpdate();

                // When the edited row is already a ContratoBancarioCampoCustomizado, the grid has
                // written the value into it and nothing more is needed.
                var linha = gridViewBankData.GetRow(e.RowHandle);
                if (linha is ContratoBancarioCampoCustomizado)
                    return;

                // Otherwise no object backs the row yet, so the typed value is read from the
                // view's active editor.
                var gridPapaiSender = (sender as DevExpress.XtraGrid.Views.Grid.GridView);
                var activeEditor = gridPapaiSender?.ActiveEditor;

                var contratoBancario = new ContratoBancarioCampoCustomizado();
                // Adds a new object to the List bound as data source; if the source is not that
                // List type, registros is null and the Add call throws, which the catch reports.
                var registros = (gridViewBankData.DataSource as System.Collections.Generic.List<ContratoBancarioCampoCustomizado>);
                registros.Add(contratoBancario);

                // Reflection maps the edited column to a property with the same name, e.g. column
                // "Valor" sets property Valor. When no property matches, the new object stays in
                // the list with default values.
                var propertyInfo = contratoBancario.GetType().GetProperty(e.Column.FieldName);
                if (propertyInfo == null)
                    return;

                propertyInfo.SetPropertyValue(contratoBancario, activeEditor?.EditValue);
                gridViewBankData.RefreshData();
                // After the refresh, focus moves to the last row, which is the object just
                // appended.
                gridViewBankData.FocusedRowHandle = registros.Count - 1;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void FormatarGridAcoesDaRemessaEStatus()
        {
            // In the commands grid, Codigo and Descricao have no PermitirEdicao after them, while
            // every flag column chained after one does; in the status grid only Sel has one.
            ViewActions.DefinirColunasCom<ContratoBancarioComandoDaRemessa>()
                        .IncluirCampo(a => a.Codigo, "Codigo")
                        .IncluirCampo(a => a.Descricao, "Descrição")
                        .IncluirCampo(a => a.AlteraCampo, "Altera Campo")
                        .PermitirEdicao()
                        .IncluirCampo(a => a.AlteraVencimento, "Altera Vencimento")
                        .PermitirEdicao()
                        .IncluirCampo(a => a.AlteraDesconto, "Altera Desconto Comissionado")
                        .PermitirEdicao()
                        .IncluirCampo(a => a.AteraAbatimento, "Altera Abatimento")
                        .PermitirEdicao()
                        .IncluirCampo(a => a.ProcessamentoAutomatico, "Processamento Automático")
                        .PermitirEdicao()
                        .IncluirCampo(a => a.InclusaoDeProtestoNegativacao, "Inclusão de Protesto ou Negativação")
                        .PermitirEdicao()
                        .IncluirCampo(a => a.InclusaoDeVendor, "Inclusão de Vendor")
                        .PermitirEdicao();

            ViewActions.CellValueChanged += ViewActions_CellValueChanged;

            ViewStatus.DefinirColunasCom<ContratoBancarioComandoDaRemessaStatus>()
                      .IncluirCampo(a => a.Sel, "Sel")
                      .PermitirEdicao()
                      .IncluirCampo(a => a.Codigo, "Codigo")
                      .IncluirCampo(a => a.Descricao, "Descrição");

            ViewStatus.CellValueChanged += ViewStatus_CellValueChanged;
        }

        /// <summary>
        /// Each call pairs an account-code textbox with the textbox for its name, nine pairs in
        /// all, through the two-parameter overload.
        /// </summary>
        private void FormatarListaDeSelecaoParaContaContabil()
        {
            FormatarListaDeSelecaoParaContaContabil(txtAccountingAccount, txtAccountingAccountName);
            FormatarListaDeSelecaoParaContaContabil(txtAccountExpenses, txtAccountExpensesName);
            FormatarListaDeSelecaoParaContaContabil(txtLowOnRegistryAccount, txtLowOnRegistryAccountName);
            FormatarListaDeSelecaoParaContaContabil(txtAccountDown, txtAccountDownName);
            FormatarListaDeSelecaoParaContaContabil(txtAccountDiscount, txtAccountDiscountName);
            FormatarListaDeSelecaoParaContaContabil(txtAccountTax, txtAccountTaxName);
            FormatarListaDeSelecaoParaContaContabil(txtAccountIOF, txtAccountIOFName);
            FormatarListaDeSelecaoParaContaContabil(txtAccountFineInterest, txtAccountFineInterestName);
            FormatarListaDeSelecaoParaContaContabil(txtAccountStandardDiscount, txtAccountStandardDiscountName);
        }

        private void FormatarListaDeSelecaoProjeto()
        {
            // Two parameters over the same project list: one keyed by project code and one by
            // project name, so the list can be opened from either textbox.
            var projetoPorCodigoDoProjeto = new ListaDeSelecaoParametroSboProjeto(nameof(SboProjeto.PrjCode));
            var projetoPorNomeDoProjeto = new ListaDeSelecaoParametroSboProjeto(nameof(SboProjeto.PrjName));

            // Both textboxes share the before and after callbacks, so the same rules apply
            // whichever field opens the list.
            txtPrjCode.CriarListaDeSelecaoPara(this, _todasListaDeSelecaoSboProjeto, projetoPorCodigoDoProjeto,
                                               AntesDeSelecionarUmaProjeto, AposSelecionarUmProjeto);

            txtPrjName.CriarListaDeSelecaoPara(this, _todasListaDeSelecaoSboProjeto, projetoPorNomeDoProjeto,
                                               AntesDeSelecionarUmaProjeto, AposSelecionarUmProjeto);
        }

        private void AposSelecionarUmProjeto(object arg1, ListaDeSelecaoEventArg<SboProjeto> projetoArgs)
        {
            try
            {
                // A null selection means nothing was chosen, and the contract and fields are left
                // untouched.
                if (projetoArgs.ObjetoSelecionado == null)
                    return;

                // Code and name are written to the contract and to both textboxes, so the pair
                // stays consistent whichever field was used.
                _contratoBancario.Projeto = projetoArgs.ObjetoSelecionado.PrjCode;
                _contratoBancario.ProjetoNome = projetoArgs.ObjetoSelecionado.PrjName;

                txtPrjCode.EditValue = projetoArgs.ObjetoSelecionado.PrjCode;
                txtPrjName.EditValue = projetoArgs.ObjetoSelecionado.PrjName;
            }
            catch (Exception e)
            {
                ShowMessageError(e);
            }
        }

        private void AntesDeSelecionarUmaProjeto(object arg1, ListaDeSelecaoEventArg<SboProjeto> projetoArgs)
        {
            try
            {
                // Without a company database the list is told to stop, and the thrown message is
                // caught just below and shown to the user.
                if (_contratoBancario.EmpresaLocal?.BancoDeDados == null)
                {
                    projetoArgs.PararExecucao = true;
                    throw new Exception("Por favor informe uma empresa.");
                }

                // The project list is read from the selected company's database.
                projetoArgs.BancoDeDados = _contratoBancario.EmpresaLocal.BancoDeDados;
            }
            catch (Exception e)
            {
                ShowMessageError(e);
            }
        }

        private void FormatarListaDeSelecaoFormaDePagamento()
        {
            // Here the list is keyed by the property names "Codigo" and "Descricao" written as
            // strings, not with nameof.
            var formaPorCodigo = new ListaDeSelecaoParametroFormaDePagamento("Codigo");
            var formaPorDescricao = new ListaDeSelecaoParametroFormaDePagamento("Descricao");

            txtPaymentMethod.CriarListaDeSelecaoPara(this, _todasListaDeSelecaoFormaDePagamento, formaPorCodigo,
                                                     AntesDeSelecionarUmaFormaDePagamento, AposSelecionarUmaFormaDePagamento);

            txtPayMethodName.CriarListaDeSelecaoPara(this, _todasListaDeSelecaoFormaDePagamento, formaPorDescricao,
                                                     AntesDeSelecionarUmaFormaDePagamento, AposSelecionarUmaFormaDePagamento);
        }

        private void AposSelecionarUmaFormaDePagamento(object arg1, ListaDeSelecaoEventArg<FormaDePagamento> formaArgs)
        {
            try
            {
                if (formaArgs.ObjetoSelecionado == null)
                    return;

                _contratoBancario.FormaDePagamento = formaArgs.ObjetoSelecionado.Codigo;
                _contratoBancario.FormaDePagamentoNome = formaArgs.ObjetoSelecionado.Descricao;

                txtPaymentMethod.EditValue = formaArgs.ObjetoSelecionado.Codigo;
                txtPayMethodName.EditValue = formaArgs.ObjetoSelecionado.Descricao;
            }
            catch (Exception e)
            {
                ShowMessageError(e);
            }
        }

        /// <summary>
        /// Unlike the project callback, this one has no catch, so the missing-company exception
        /// propagates to the code that invoked it after PararExecucao has been set.
        /// </summary>
        private void AntesDeSelecionarUmaFormaDePagamento(object arg1, ListaDeSelecaoEventArg<FormaDePagamento> formaDePagamentoArgs)
        {
            if (_contratoBancario.EmpresaLocal?.BancoDeDados == null)
            {
                formaDePagamentoArgs.PararExecucao = true;
                throw new Exception("Por favor informe uma empresa.");
            }

            // A template FormaDePagamento is built only so its derived code properties supply the
            // filter values below, instead of repeating the codes for these enum values by hand.
            var forma = new FormaDePagamento()
            {
                // SAP types a payment method only as incoming or outgoing: the advances of other
                // receivables are received through incoming methods as well.
                MeioDePagamento = MeiosDaFormaDePagamento.Boleto,
                TipoDePagamento = TiposDaFormaDePagamento.Recebimento,
                AtivoEnum = SimNaoEnum.Sim
            };

            // The payment-method list is read from the selected company's database.
            formaDePagamentoArgs.BancoDeDados = _contratoBancario.EmpresaLocal.BancoDeDados;

            // There are three equality conditions: the slip medium, the incoming payment type and
            // the active flag.
            var condicao = new System.Collections.Generic.List<CondicaoListaDeSelecao>()
        {
            new CondicaoListaDeSelecao()
            {
                // Each condition compares a property named through nameof with the value taken
                // from the template, so renaming a property also updates the filter.
                Operacao = CondicaoOperacaoEnum.Igual,
                Propriedade = nameof(FormaDePagamento.CodigoDoMeioDeDePagamento),
                ValorDaPropriedade = forma.CodigoDoMeioDeDePagamento
            },
            new CondicaoListaDeSelecao()
            {
                Operacao = CondicaoOperacaoEnum.Igual,
                Propriedade = nameof(FormaDePagamento.CodigoDoTipoDePagamento),
                ValorDaPropriedade = forma.CodigoDoTipoDePagamento
            },
            new CondicaoListaDeSelecao() {
                Operacao = CondicaoOperacaoEnum.Igual,
                Propriedade = nameof(FormaDePagamento.Ativo),
                ValorDaPropriedade = forma.Ativo
            }
        };
            // The list is filtered by these conditions, limiting it to the template's medium,
            // payment type and active flag.
            formaDePagamentoArgs.CondicaoLista = condicao;
        }
    }
}
