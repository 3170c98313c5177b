/*
 * Moves a bank contract between this form's controls and the shared `_contratoBancario` object,
 * saves it through `_servicoDeContratoBancario`, and edits the contract's company rows. Saving
 * starts in `cmdOK_Click`, which checks the VAN file-name settings and then calls
 * `SalvarContrato`. That copies the form into the object, saves it, and, for a newly added
 * contract, reloads it and refills every control through `PreencherControlesDaTela`. Send actions
 * are built up in the `_acoesDaRemessa` dictionary, keyed by command code, and flattened into the
 * contract only at save time. The company buttons change only the in-memory `Empresas` list,
 * switch the form to update mode and rebind the company grid.
 */
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.UI.Sbo;
using MeldeVel.UI.Pagamentos.Extensoes;
using System.Globalization;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios
{
    public partial class FormContratoBancario : Nampula.UI.Form
    {
        #region Telas

        /// <summary>
        /// Fills the three advanced-discount combos from the same enumerator list, each with the
        /// enum ID as value and its description as text. Each combo is cleared before it is filled,
        /// so calling this again does not duplicate entries. The contract's stored value for each
        /// combo is passed with `psk_Index`, so it is read as a position in the list rather than as
        /// a value key.
        /// </summary>
        private void PreencherCombosDescontoAvancado()
        {
            var descontoAvancados = _todosOsEnumeradores.ObterTodos<TipoDeDescontoAvancadoEnum>();

            advancementDiscountCombo1.ValidValues.Clear();

            descontoAvancados.ForEach(d =>
            {
                advancementDiscountCombo1.ValidValues.Add(d.ID.To<int>(), d.Description);
            });

            advancementDiscountCombo1.Select(_contratoBancario.ComboDescontoAvancado1, BoSearchKey.psk_Index);

            advancementDiscountCombo2.ValidValues.Clear();

            descontoAvancados.ForEach(d =>
            {
                advancementDiscountCombo2.ValidValues.Add(d.ID.To<int>(), d.Description);
            });

            advancementDiscountCombo2.Select(_contratoBancario.ComboDescontoAvancado2, BoSearchKey.psk_Index);

            advancementDiscountCombo3.ValidValues.Clear();

            descontoAvancados.ForEach(d =>
            {
                advancementDiscountCombo3.ValidValues.Add(d.ID.To<int>(), d.Description);
            });

            advancementDiscountCombo3.Select(_contratoBancario.ComboDescontoAvancado3, BoSearchKey.psk_Index);
        }

        /// <summary>
        /// Gives the code box and the name box each a pick list over the same account source and
        /// the same pre-check. Whichever box the user picks from, both boxes are filled from the
        /// chosen account, so code and name stay paired. A null selection, such as a closed picker,
        /// leaves both boxes as they were. Exceptions are shown in a message box and not rethrown,
        /// because this runs inside the picker's callback.
        /// </summary>
        private void FormatarListaDeSelecaoParaContaContabil(EditTextButton txtContaCodigo, EditTextButton txtContaNome)
        {
            var listaDeSelecaoParametroSboContaContabilCodigo = new ListaDeSelecaoParametroSboContaContabil(nameof(ContaContabilDoSap.Codigo));

            var listaDeSelecaoParametroSboContaContabilNome = new ListaDeSelecaoParametroSboContaContabil(nameof(ContaContabilDoSap.Nome));

            txtContaCodigo.CriarListaDeSelecaoPara<ContaContabilDoSap>(this, _todasListaDeSelecaoSboContaContabil,
                 listaDeSelecaoParametroSboContaContabilCodigo, AntesDeSelecionarContaContabil, (o, s) =>
                 {
                     try
                     {
                         if (s.ObjetoSelecionado is null)
                             return;

                         txtContaCodigo.EditValue = s.ObjetoSelecionado.Codigo;
                         txtContaNome.EditValue = s.ObjetoSelecionado.Nome;
                     }
                     catch (Exception exception)
                     {
                         ShowMessageError(exception, false);
                     }
                 });

            txtContaNome.CriarListaDeSelecaoPara<ContaContabilDoSap>(this, _todasListaDeSelecaoSboContaContabil,
                 listaDeSelecaoParametroSboContaContabilNome, AntesDeSelecionarContaContabil, (o, s) =>
                 {
                     try
                     {
                         if (s.ObjetoSelecionado is null)
                             return;

                         txtContaCodigo.EditValue = s.ObjetoSelecionado.Codigo;
                         txtContaNome.EditValue = s.ObjetoSelecionado.Nome;
                     }
                     catch (Exception exception)
                     {
                         ShowMessageError(exception, false);
                     }
                 });

        }

        /// <summary>
        /// Runs before an account pick list opens and points it at the database of the contract's
        /// local company. When no company or database is set, it sets `PararExecucao` first so the
        /// list does not open. The exception thrown next is caught just below and only turns the
        /// error into a message for the user.
        /// </summary>
        private void AntesDeSelecionarContaContabil(object arg1, ListaDeSelecaoEventArg<ContaContabilDoSap> contaArgs)
        {
            try
            {
                if(_contratoBancario.EmpresaLocal?.BancoDeDados is null)
                {
                    contaArgs.PararExecucao = true;
                    throw new Exception("Por favor informe uma empresa.");
                }

                contaArgs.BancoDeDados = _contratoBancario.EmpresaLocal.BancoDeDados;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// Item pick lists follow the same pattern as the account ones: a code box and a name box
        /// share one source, one pre-check and one selection handler, so either box fills both.
        /// </summary>
        private void FormatarListaDeSelecaoParaItem()
        {
            var listaDeSelecaoParametroSboItemCodigo= new ListaDeSelecaoParametroSboItem(nameof(SboItem.Codigo));

            var listaDeSelecaoParametroSboItemNome  = new ListaDeSelecaoParametroSboItem(nameof(SboItem.Nome));

            txtAdvanceItemCode.CriarListaDeSelecaoPara<SboItem>(this, _todasListaDeSelecaoSboItem,
                 listaDeSelecaoParametroSboItemCodigo, AntesDeSelecionarSboItem, AposSelecionarSboItem);

            edittxtAdvanceItemDesc.CriarListaDeSelecaoPara<SboItem>(this, _todasListaDeSelecaoSboItem,
                 listaDeSelecaoParametroSboItemNome, AntesDeSelecionarSboItem, AposSelecionarSboItem);
        }
        /// <summary>
        /// A null selection, such as a cancelled pick, is ignored. Otherwise the item code and name
        /// are written together into their two boxes.
        /// </summary>
        private void AposSelecionarSboItem(object arg1, ListaDeSelecaoEventArg<SboItem> sboItemArg)
        {
            try
            {
                if (sboItemArg.ObjetoSelecionado is null)
                    return;

                txtAdvanceItemCode.EditValue = sboItemArg.ObjetoSelecionado.Codigo;
                edittxtAdvanceItemDesc.EditValue = sboItemArg.ObjetoSelecionado.Nome;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// Same guard as for accounts: with no local company database, the item list is stopped and
        /// the user sees a message. Otherwise the list queries that company's database.
        /// </summary>
        private void AntesDeSelecionarSboItem(object arg1, ListaDeSelecaoEventArg<SboItem> sboItemArg)
        {
            try
            {
                if (_contratoBancario.EmpresaLocal?.BancoDeDados is null)
                {
                    sboItemArg.PararExecucao = true;
                    throw new Exception("Por favor informe uma empresa.");
                }


                sboItemArg.BancoDeDados = _contratoBancario.EmpresaLocal.BancoDeDados;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// Copies the controls into the contract, then rebuilds `AcoesDaRemessa` from the
        /// dictionary. Every action gets its `OcorrenciaCodigo` set to its dictionary key, and all
        /// lists are joined in the dictionary's enumeration order. The contract's previous action
        /// list is replaced as a whole, not merged.
        /// </summary>
        private void PreencherClasse()
        {
            _formularioContratoBancario.PreencherPropriedades(_contratoBancario);

            // Runs before the flattening so that the checked statuses of the focused command row
            // are part of the list being saved.
            AtualizarDicionarioComAsAcoesDaRemssaDoContrato();

            var listasDeParametros = new List<ContratoBancarioAcoesDaRemessa>();

            foreach (var item in _acoesDaRemessa)
            {

                item.Value.ForEach(p => p.OcorrenciaCodigo = item.Key);

                listasDeParametros.AddRange(item.Value);
            }

            _contratoBancario.AcoesDaRemessa = listasDeParametros;

            // Any state other than the CNPJ radio being checked is stored as CPF.
            _contratoBancario.SacadorAvalistaTipoCnpjCpfEnum = rdbdrawerGuarantorCnpj.Checked ? TipoDeCpfCnpjEnum.Cnpj : TipoDeCpfCnpjEnum.Cpf;
        }

        /// <summary>
        /// Stores the checked statuses of the focused command row as send actions in
        /// `_acoesDaRemessa`. With no focused command nothing changes. Every action copies the
        /// command's description and its Altera, processing and inclusion flags. Statuses without
        /// `Sel` are left out, so unchecking a status drops its action.
        /// </summary>
        private void AtualizarDicionarioComAsAcoesDaRemssaDoContrato()
        {
            var comandoSelecionado = ViewActions.GetRow(ViewActions.FocusedRowHandle) as ContratoBancarioComandoDaRemessa;

            if(comandoSelecionado is not null)
            {
                if(_acoesDaRemessa.ContainsKey(comandoSelecionado.Codigo))
                {
                    // The old list is kept aside before the entry is replaced, so the ids of
                    // already stored actions can still be looked up.
                    var acoesDaRemessaTemp = _acoesDaRemessa[comandoSelecionado.Codigo];

                    _acoesDaRemessa[comandoSelecionado.Codigo] = new List<ContratoBancarioAcoesDaRemessa>();

                    foreach (var comando in comandoSelecionado.Status.Where(x => x.Sel))
                    {
                        // An existing action keeps its `Codigo` when the same occurrence and
                        // status are checked again, and an action with no match gets 0. Example:
                        // old actions for statuses A (`Codigo` 15) and B (16), now A and C
                        // checked: A keeps 15, C gets 0, and B is gone. If duplicates match, the
                        // first one wins.
                        var acoesTemp = acoesDaRemessaTemp.FirstOrDefault(x => x.OcorrenciaCodigo == comandoSelecionado.Codigo && x.Status == comando.Codigo);

                        _acoesDaRemessa[comandoSelecionado.Codigo].Add(new ContratoBancarioAcoesDaRemessa()
                        {
                            Codigo = acoesTemp?.Codigo ?? 0,
                            ContratoCodigo = _contratoBancario.Codigo,
                            Status = comando.Codigo,
                            OcorrenciaCodigo = comandoSelecionado.Codigo,
                            OcorrrenciaNome = comandoSelecionado.Descricao,
                            AlteraVencimento = comandoSelecionado.AlteraVencimento,
                            AlteraCampo = comandoSelecionado.AlteraCampo,
                            AlteraDesconto = comandoSelecionado.AlteraDesconto,
                            AlteraAbatimento = comandoSelecionado.AteraAbatimento,
                            ProcessamentoAutomatico = comandoSelecionado.ProcessamentoAutomatico,
                            InclusaoDeProtestoNegativacao = comandoSelecionado.InclusaoDeProtestoNegativacao,
                            InclusaoDeVendor = comandoSelecionado.InclusaoDeVendor
                        });
                    }
                }
                else
                {
                    // The first time a command is stored, its actions are created without setting
                    // `Codigo`, so it keeps its default.
                    _acoesDaRemessa.Add(comandoSelecionado.Codigo, new List<ContratoBancarioAcoesDaRemessa>());

                    foreach (var comando in comandoSelecionado.Status.Where(x => x.Sel))
                    {
                        _acoesDaRemessa[comandoSelecionado.Codigo].Add(new ContratoBancarioAcoesDaRemessa()
                        {
                            ContratoCodigo = _contratoBancario.Codigo,
                            Status = comando.Codigo,
                            OcorrenciaCodigo = comandoSelecionado.Codigo,
                            OcorrrenciaNome = comandoSelecionado.Descricao,
                            AlteraVencimento = comandoSelecionado.AlteraVencimento,
                            AlteraCampo = comandoSelecionado.AlteraCampo,
                            AlteraDesconto = comandoSelecionado.AlteraDesconto,
                            AlteraAbatimento = comandoSelecionado.AteraAbatimento,
                            ProcessamentoAutomatico = comandoSelecionado.ProcessamentoAutomatico,
                            InclusaoDeProtestoNegativacao = comandoSelecionado.InclusaoDeProtestoNegativacao,
                            InclusaoDeVendor = comandoSelecionado.InclusaoDeVendor
                        });
                    }
                }
            }

        }

        /// <summary>
        /// Fills every control from `_contratoBancario`, then sets the grids and the visibility and
        /// enabled state that depend on the contract's flags. The order matters in places: the
        /// percent check at 259 reads `chkValueInPercent` after `PreencherTela` has set it.
        /// </summary>
        private void PreencherControlesDaTela()
        {
            _formularioContratoBancario.PreencherTela(_contratoBancario);

            // Both radios are set on their own, so a type that is neither CNPJ nor CPF leaves both
            // unchecked.
            rdbdrawerGuarantorCnpj.Checked = _contratoBancario.SacadorAvalistaTipoCnpjCpfEnum == TipoDeCpfCnpjEnum.Cnpj;
            rdbdrawerGuarantorCpf.Checked = _contratoBancario.SacadorAvalistaTipoCnpjCpfEnum == TipoDeCpfCnpjEnum.Cpf;

            PreencherGridContratoEmpresas();
            PreencherGridDeLicencas();
            PreencherGridCampoCustomizado();
            MostrarEsconderBotaoModeloFatura(_contratoBancario.ImprimirModeloFaturaComBoleto);
            MostrarEsconderGerarArquivoCsvEmailClienteRemessa(_contratoBancario.GerarArquivoCsvEmailClienteRemessa);

            AplicarRestricoesDeContabilizacaoDoVendor();

            ValidaCheckBoxShowPercentageInBillOfExchange(chkValueInPercent.Checked);

            SetVisibleIdentificationBoeBeneficiary(_contratoBancario.AlterarBeneficiarioBoleto);

            ExibirDiasParaBaixaOuDevolucao(_contratoBancario.CodigoDeBaixaERetornoEnum == CodigoDeBaixaNoRetornoEnum.BaixarDevolver);

            EnableCustomerIdBank(_contratoBancario.LayoutDeRemessa);

            ExibirEsconderGrupoDeParametroApi(_contratoBancario.RegistrarBoletoOnlineApi);
            CarregarApiSelecionada(_contratoBancario.VersaoApi);

            PreencherProximoNomeDeArquivo();
            MostrarEsconderDiasParaProtestoNegativacao(_contratoBancario.TipoProtestoNegativacaoEnum);

            // The edit-layout button is only shown here for file-origin licences. Nothing in this
            // method hides it for other origins.
            if (_contratoBancario.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemArquivo)
                MostraBotaoEditarlayout(true);

            // For other-receivables contracts, the unrelated fields are locked after all the other
            // toggles above have run.
            if (_contratoBancario.EhOutrosRecebiveis)
                BloquearCamposSemRelacaoComOutrosRecebiveis();
        }

        private void PreencherGridCampoCustomizado()
        {
            // Binds the grid straight to the contract's custom-field list, then sizes its columns
            // to fit the content.
            dataGridBankData.DataSource = _contratoBancario.CampoCustomizados;
            gridViewBankData.BestFitColumns();
        }

        /// <summary>
        /// The service fills the bank fields of the contract passed in, which need not be
        /// `_contratoBancario`. The id goes into `txtBank` in invariant culture. The name box shows
        /// number and name joined by " - ", for example `BancoNumero` "001" and `BancoNome` "Nome"
        /// give "001 - Nome".
        /// </summary>
        private void PreencherBanco(ContratoBancario contratoBancario)
        {
            _servicoDeContratoBancario.PreencherBanco(contratoBancario);

            txtBank.Text = contratoBancario.BancoId.ToString(CultureInfo.InvariantCulture);
            txtBankName.Text = contratoBancario.BancoNumero + " - " + contratoBancario.BancoNome;
        }

        /// <summary>
        /// Copies the form into the contract, saves it, then reloads it if it was new. The success
        /// message appears only if none of these steps threw. Any exception goes up to
        /// `cmdOK_Click`, which shows it.
        /// </summary>
        private void SalvarContrato()
        {
            PreencherClasse();

            _servicoDeContratoBancario.Salvar(_contratoBancario);
            RecarregarContratoIncluido();

            ShowSucessfullMessage("Operação realizada com sucesso.");
        }

        /// <summary>
        /// Only a contract that was just added is reloaded. This refreshes it from the service by
        /// its Codigo, which is expected to be set by the save, with its lines, and then refills
        /// every control.
        /// </summary>
        private void RecarregarContratoIncluido()
        {
            if (FormMode is not Nampula.UI.BoFormMode.fm_ADD_MODE)
                return;

            AtualizarFormModeParaOk();

            _contratoBancario = _servicoDeContratoBancario.ObterPor(_contratoBancario.Codigo, comLinhas: true);

            PreencherControlesDaTela();
        }
        /// <summary>
        /// Returns false only when the user declines to go ahead with a mismatched VAN file name,
        /// and otherwise returns true or throws. With VAN integration and exact-name search both
        /// on, the template in `lblSugestaoNomeRemessa` must not be blank and is checked by the VAN
        /// service. That case, or VAN integration off, returns true at once. Only VAN on with exact
        /// search off compares the template with the remittance file name.
        /// </summary>
        private bool ValidarNomeArquivoVanComNomeArquivoRemessaSeNecessario()
        {
            if (chkIntegracaoVanApi.Checked && checkBoxBuscarPeloNomeExato.Checked && string.IsNullOrWhiteSpace(lblSugestaoNomeRemessa.Text))
                throw new Exception("Informe o template do nome do arquivo de retorno para utilizar a busca pelo nome exato configurado.");

            if(chkIntegracaoVanApi.Checked && checkBoxBuscarPeloNomeExato.Checked)
                _servicoVanOnlineApi.ValidarTemplateDoNomeDoArquivoVan(lblSugestaoNomeRemessa.Text);

            if (!chkIntegracaoVanApi.Checked || checkBoxBuscarPeloNomeExato.Checked)
                return true;

            var msgDeValidacao = _servicoVanOnlineApi.ValidarNomeArquivoRemessaComNomeArquivoVan(lblSugestaoNomeRemessa.Text, txtRemittanceFileName.Text);

            // A non-empty message from the service becomes a Yes/No question. Answering No cancels
            // the save.
            if (!string.IsNullOrEmpty(msgDeValidacao))
                return MessageBox(msgDeValidacao, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes;

            return true;
        }

        /// <summary>
        /// In add or update mode, OK validates and saves and then moves the form to OK mode. In any
        /// other mode it closes the dialog with an OK result. So a second click after a successful
        /// save closes the form. A false result from the validation leaves without saving and
        /// without a message.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                switch (FormMode)
                {
                    case Nampula.UI.BoFormMode.fm_ADD_MODE:
                    case Nampula.UI.BoFormMode.fm_UPDATE_MODE:

                        if (!ValidarNomeArquivoVanComNomeArquivoRemessaSeNecessario())
                            break;

                        SalvarContrato();
                        UpdateFormMode(cmdOK, Nampula.UI.BoFormMode.fm_OK_MODE);

                        break;

                    default:

                        DialogResult = System.Windows.Forms.DialogResult.OK;
                        Close();
                        break;
                }
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// Closes the dialog with a Cancel result and saves nothing.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// The three company buttons only wrap their actions, so any exception, including a
        /// missing-company check, is shown as a message box.
        /// </summary>
        private void cmdAddConfiguration_Click(object sender, EventArgs e)
        {
            try
            {
                AdicionarContratoBancarioEmpresa();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        private void cmdUpdateConfiguration_Click(object sender, EventArgs e)
        {
            try
            {
                AlterarContratoBancarioEmpresa();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        private void cmdRemoveConfiguration_Click(object sender, EventArgs e)
        {
            try
            {
                RemoverContratoBancarioEmpresa();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// Requires a local company, then pushes the current form values into the contract before
        /// opening the company dialog, so the dialog sees what is on screen. The new row carries
        /// the contract's current `Codigo`. Only an OK result from the dialog adds the row,
        /// switches the form to update mode and rebinds the grid.
        /// </summary>
        private void AdicionarContratoBancarioEmpresa()
        {
            ValidarEmpresa();
            _formularioContratoBancario.PreencherPropriedades(_contratoBancario);

            var contratoBancarioEmpresa = new ContratoBancarioEmpresa { ContratoCodigo = _contratoBancario.Codigo };

            var formContratoBancarioEmpresa = new FormContratoBancarioEmpresa(_contratoBancario, _contratoBancario.EmpresaLocal, contratoBancarioEmpresa, Nampula.UI.BoFormMode.fm_ADD_MODE);

            if (formContratoBancarioEmpresa.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                return;

            _contratoBancario.Empresas.Add(formContratoBancarioEmpresa.ContratoBancarioEmpresa);

            AtualizaFormularioParaModoUpdate();
            PreencherGridContratoEmpresas();
        }

        private void ValidarEmpresa()
        {
            if (_contratoBancario.EmpresaLocal is null)
                throw new Exception("Selecione uma empresa.");
        }

        /// <summary>
        /// With no focused company row this silently does nothing. The edited row is written back
        /// at index `FocusedRowHandle` of `Empresas`, so it relies on the grid's row handles
        /// matching the list's order.
        /// </summary>
        private void AlterarContratoBancarioEmpresa()
        {
            ValidarEmpresa();

            var contratoBancarioEmpresa = ViewContractCompany.GetRow(ViewContractCompany.FocusedRowHandle) as ContratoBancarioEmpresa;

            if (contratoBancarioEmpresa is null)
                return;

            _formularioContratoBancario.PreencherPropriedades(_contratoBancario);

            var formContratoBancarioEmpresa = new FormContratoBancarioEmpresa(_contratoBancario, _contratoBancario.EmpresaLocal, contratoBancarioEmpresa, Nampula.UI.BoFormMode.fm_UPDATE_MODE);

            if (formContratoBancarioEmpresa.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                return;

            _contratoBancario.Empresas[ViewContractCompany.FocusedRowHandle] = formContratoBancarioEmpresa.ContratoBancarioEmpresa;

            AtualizaFormularioParaModoUpdate();
            PreencherGridContratoEmpresas();

            ShowSucessfullMessage("Operação realizada com sucesso.");
        }

        /// <summary>
        /// Collects the rows selected in the grid and throws when none can be read. After the user
        /// confirms, every company whose `EmpresaCodigo` matches a selected row is removed,
        /// including unselected rows with the same code. `Empresas` becomes a new list rather than
        /// being changed in place.
        /// </summary>
        private void RemoverContratoBancarioEmpresa()
        {
            var selectedRows = ViewContractCompany.GetSelectedRows();

            var contratos = new List<ContratoBancarioEmpresa>();

            foreach (var index in selectedRows)
            {
                var contratoBancarioEmpresa = ViewContractCompany.GetRow(index) as ContratoBancarioEmpresa;

                if (contratoBancarioEmpresa is not null)
                    contratos.Add(contratoBancarioEmpresa);
            }

            if (!contratos.Any())
                throw new Exception("Não há linhas selecionadas");

            if (MessageBox("Deseja remover permanentimente as linhas selecionadas?", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                var empresasIds = contratos.Select(x => x.EmpresaCodigo).ToList();

                _contratoBancario.Empresas = _contratoBancario.Empresas.Where(c => !empresasIds.Contains(c.EmpresaCodigo)).ToList();

                AtualizaFormularioParaModoUpdate();
                PreencherGridContratoEmpresas();
            }
        }

        /// <summary>
        /// `DataSource` is set to null first so the grid reads the list again even when the same
        /// list instance, changed by Add or by index assignment, is assigned back.
        /// </summary>
        private void PreencherGridContratoEmpresas()
        {
            grdContractCompany.DataSource = null;
            grdContractCompany.DataSource = _contratoBancario.Empresas;
            ViewContractCompany.BestFitColumns();
        }

        #endregion
    }
}
