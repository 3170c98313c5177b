/*
 * Sets up the cheque grid and account pickers of the payment-method form and keeps each cheque
 * row's amount in step with the total still owed. FormatarGrid binds BaixarContaAReceberCheque
 * properties to grid columns and attaches pick lists for bank, partner account and endorsement.
 * The "before" handlers set the database and filter conditions, and the "after" handlers copy the
 * chosen item onto the focused cheque. When a row's amount is still zero, the handlers and the
 * cell-change event fill it from ObterValorCheque, which subtracts the cheques already entered,
 * and any cash, from the payment total. CarregarDadosAuxiliares must run first because these
 * handlers use the services and company it resolves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.CobrancaEletronica.BaixarDeContasAReceber
{
    public partial class FormMeioDePagamento : Nampula.UI.Form
    {
        /// <summary>
        /// Wires a code box and a name box to one chart-of-accounts pick list, so the user can
        /// search by either field and always ends with both boxes filled from the same account.
        /// </summary>
        private void FormatarListaDeSelecaoParaContaContabil(EditTextButton txtContaCodigo, EditTextButton txtContaNome)
        {
            // One resolved source serves both lists, and the two parameters differ only in the
            // field searched ("Codigo" or "Nome").
            var resolve = InjecaoDependenciaInfraUi.Resolve<ITodasListaDeSelecao<ContaContabilDoSap>>(this);
            var parametroCodigo = new ListaDeSelecaoParametroSboContaContabil("Codigo");
            var parametroNome = new ListaDeSelecaoParametroSboContaContabil("Nome");

            ListaDeSelecaoExtencoes.CriarListaDeSelecaoPara(txtContaCodigo, this, resolve, parametroCodigo, AntesDeSelecionarContaContabil, (o, s) =>
            {
                try
                {
                    // Closing the list without choosing leaves both boxes as they were.
                    if (s.ObjetoSelecionado == null) return;

                    txtContaCodigo.EditValue = s.ObjetoSelecionado.Codigo;
                    txtContaNome.EditValue = s.ObjetoSelecionado.Nome;
                }
                catch (Exception e)
                {
                    ShowMessageError(e);
                }
            });

            // Mirrors the code-box list above, so picking by name also writes the code, keeping
            // the pair consistent.
            ListaDeSelecaoExtencoes.CriarListaDeSelecaoPara(txtContaNome, this, resolve, parametroNome, AntesDeSelecionarContaContabil, (o, s) =>
            {
                try
                {
                    if (s.ObjetoSelecionado == null) return;

                    txtContaCodigo.EditValue = s.ObjetoSelecionado.Codigo;
                    txtContaNome.EditValue = s.ObjetoSelecionado.Nome;
                }
                catch (Exception e)
                {
                    ShowMessageError(e);
                }
            });
        }

        /// <summary>
        /// Runs before either account list opens: it points the search at the logged-in company's
        /// database and limits results with two equality conditions.
        /// </summary>
        private void AntesDeSelecionarContaContabil(object arg1, ListaDeSelecaoEventArg<ContaContabilDoSap> contaArgs)
        {
            try
            {
                if (_empresaLocalLogada.BancoDeDados == null)
                {
                    // Stopping execution before throwing keeps the list from opening, and the
                    // catch below shows the message to the user.
                    contaArgs.PararExecucao = true;
                    throw new Exception("Banco de dados não encontrado");
                }

                contaArgs.BancoDeDados = _empresaLocalLogada.BancoDeDados;

                // The filter values are read back from ContaControle and ContaTitulo of an
                // instance built with EhContaControle false and EhContaTitulo true, so the
                // conditions match whatever those properties yield for that combination.
                var valores = new ContaContabilDoSap
                {
                    EhContaControle = false,
                    EhContaTitulo = true,
                };
                contaArgs.CondicaoLista = new List<CondicaoListaDeSelecao>
                {
                    new()
                    {
                        Operacao = CondicaoOperacaoEnum.Igual,
                        Propriedade = "ContaControle",
                        ValorDaPropriedade = valores.ContaControle
                    },
                    new()
                    {
                        Operacao = CondicaoOperacaoEnum.Igual,
                        Propriedade = "ContaTitulo",
                        ValorDaPropriedade = valores.ContaTitulo
                    }
                };
            }
            catch (Exception e)
            {
                ShowMessageError(e);
            }
        }

        /// <summary>
        /// Builds the cheque columns from BaixarContaAReceberCheque properties, then attaches pick
        /// lists, the change handler and the delete menu; the pick-list setup looks columns up by
        /// field name, so it must follow the column definition.
        /// </summary>
        private void FormatarGrid()
        {
            viewCheque.DefinirColunasCom<BaixarContaAReceberCheque>()
                .IncluirCampo(c => c.CodigoDeBarraCheque, "Código de Barras do Cheque").PermitirEdicao()
                .IncluirCampo(c => c.DataVencimento, "Vencimento").PermitirEdicao().ComoData()
                .IncluirCampo(c => c.Banco, "Banco").PermitirEdicao().IncluirCampo(c => c.BancoNome, "Banco Nome").PermitirEdicao()
                .IncluirCampo(c => c.ContaCorrente, "Nº da Conta").PermitirEdicao()
                .IncluirCampo(c => c.Agencia, "Agência").PermitirEdicao()
                .IncluirCampo(c => c.NumeroDoCheque, "Número do cheque").PermitirEdicao().ComoNumerico()
                .IncluirCampo(c => c.Valor, "Valor").ComoDecimal(2).PermitirEdicao()
                .IncluirCampo(c => c.Pais, "País").PermitirEdicao()
                .IncluirCampo(c => c.CodigoEndosso, "Endosso").PermitirEdicao()
                ;

            // Pais is first declared editable in the chain, and this call turns it off afterwards,
            // so the country can only come from the chosen bank.
            var listaColunasQueNaoPodemSerEditadas = new List<string> { nameof(BaixarContaAReceberCheque.Pais) };
            viewCheque.SetEditable(listaColunasQueNaoPodemSerEditadas, false);

            PrepararListaDeSelecaoDeBancos();
            PrepararListaDeSelecaoDeConta();

            PrepararListaDeSelecaoDeEndosso();

            viewCheque.CellValueChanged += ViewCheque_CellValueChanged;

            viewCheque.IncluirMenuDeExclusao();

        }
        /// <summary>
        /// Replaces free text in the endorsement column with a fixed two-item combo that stores "N"
        /// or "Y" and shows "Não" or "Sim".
        /// </summary>
        private void PrepararListaDeSelecaoDeEndosso()
        {
            GridColumn endossoColumn = viewCheque.Columns["CodigoEndosso"];

            // Cria o combobox com valores fixos
            var combo = new RepositoryItemImageComboBox();
            combo.Items.Add(new ImageComboBoxItem("Não", "N"));
            combo.Items.Add(new ImageComboBoxItem("Sim", "Y"));

            // A cheque with no endorsement code shows as "Não", the same text as an explicit "N".
            combo.NullText = "Não"; // Texto exibido quando vazio
            combo.TextEditStyle = TextEditStyles.HideTextEditor; // Impede digitação

            // Registering the item with the grid control lets the column use it as its editor.
            gridCheque.RepositoryItems.Add(combo);

            // Associa o repository item à coluna
            endossoColumn.ColumnEdit = combo;
            endossoColumn.Width = 60;
            endossoColumn.MaxWidth = 60;      // trava o tamanho máximo

        }

        /// <summary>
        /// Reacts to any cell edit on the focused cheque: it records the cash amount, fills a zero
        /// amount with the remaining balance, recalculates totals when the amount itself changed,
        /// and fills bank data from a scanned barcode.
        /// </summary>
        private void ViewCheque_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                var baixarContaAReceberCheque = viewCheque.GetFocusedRow() as BaixarContaAReceberCheque;
                if (baixarContaAReceberCheque == null)
                {
                    // With no focused row, a new cheque is created and added to the payment's list
                    // so the edit has a target.
                    baixarContaAReceberCheque = new BaixarContaAReceberCheque();
                    BaixarContaAReceber.Cheques.Add(baixarContaAReceberCheque);
                }

                decimal totalDoDinheiro = 0;
                // The cash amount is copied only when the box holds a decimal; otherwise
                // ValorTotalDinheiro keeps its previous value, which ObterValorCheque then uses.
                if (txtValorDinheiro?.EditValue is decimal valorDinheiro)
                {
                    totalDoDinheiro = valorDinheiro; 
                    BaixarContaAReceber.ValorTotalDinheiro = totalDoDinheiro;
                }

                // Skipping the Valor column keeps a zero the user typed from being overwritten;
                // editing any other field of a zero-amount row proposes the remaining balance.
                if (e.Column.FieldName != nameof(BaixarContaAReceberCheque.Valor) && baixarContaAReceberCheque.Valor == 0)
                {
                    baixarContaAReceberCheque.Valor = ObterValorCheque();
                    
                }

                if (e.Column.FieldName == nameof(BaixarContaAReceberCheque.Valor))
                {
                    SomarTotalizador();
                }

                if (e.Column.FieldName == nameof(BaixarContaAReceberCheque.CodigoDeBarraCheque))
                {
                    // The raw cell value is passed on, so the service receives the barcode text
                    // exactly as entered, or null.
                    _servicoDeBaixarContaAReceber.PrencherDadosChequeComCodigoDeBarra(baixarContaAReceberCheque, e.Value?.ToString());
                }

                AtualizarDadosGrid();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Attaches the partner bank-account list to both the account and agency columns, sharing
        /// one source and the same before and after handlers, so picking from either column fills
        /// both.
        /// </summary>
        private void PrepararListaDeSelecaoDeConta()
        {
            var resolve = InjecaoDependenciaInfraUi.Resolve<ITodasListaDeSelecao<ContaBancariaDoParceiro>>(this);
            var paramConta = new ListaDeSelecaoParametroContaBancariaDoParceiro(nameof(ContaBancariaDoParceiro.NumeroDaConta));
            var gridColumnConta = viewCheque.Columns["ContaCorrente"];

            ListaDeSelecaoExtencoes.CriarListaDeSelecaoPara(gridColumnConta, viewCheque, this,
                resolve, paramConta,
                AntesDeSelecionarUmaContaBancaria, AposSelecionarUmaContaBancaria);

            var paramAgencia = new ListaDeSelecaoParametroContaBancariaDoParceiro(nameof(ContaBancariaDoParceiro.NumeroDaAgencia));
            var gridColumnAgencia = viewCheque.Columns["Agencia"];

            ListaDeSelecaoExtencoes.CriarListaDeSelecaoPara(gridColumnAgencia, viewCheque, this,
                resolve, paramAgencia,
                AntesDeSelecionarUmaContaBancaria, AposSelecionarUmaContaBancaria);
        }

        /// <summary>
        /// Validates the focused cheque before the list opens: a database, a focused row and a bank
        /// code are required, and the search is limited to accounts of that bank and the payment's
        /// partner.
        /// </summary>
        private void AntesDeSelecionarUmaContaBancaria(object arg1, ListaDeSelecaoEventArg<ContaBancariaDoParceiro> contaArg)
        {
            try
            {
                if (_empresaLocalLogada.BancoDeDados == null)
                {
                    contaArg.PararExecucao = true;
                    throw new Exception("Empresa não informada!");
                }

                var chequeDaGrid = viewCheque.GetFocusedRow() as BaixarContaAReceberCheque;
                if (chequeDaGrid == null)
                {
                    contaArg.PararExecucao = true;
                    throw new Exception("Banco não informado!");
                }

                if (string.IsNullOrEmpty(chequeDaGrid.Banco))
                {
                    contaArg.PararExecucao = true;
                    throw new Exception("Banco não informado!");
                }

                contaArg.BancoDeDados = _empresaLocalLogada.BancoDeDados;

                // The partner comes from the first installment, so all installments settled here
                // are treated as belonging to that partner.
                var contaValores = new ContaBancariaDoParceiro
                {
                    CodigoDoBanco = chequeDaGrid.Banco,
                    CodigoDoParceiro = BaixarContaAReceber.Parcelas.FirstOrDefault().CodigoParceiro,
                };
                contaArg.CondicaoLista = new List<CondicaoListaDeSelecao>
                {
                    new()
                    {
                        Operacao = CondicaoOperacaoEnum.Igual,
                        Propriedade = nameof(ContaBancariaDoParceiro.CodigoDoBanco),
                        ValorDaPropriedade = contaValores.CodigoDoBanco
                    },
                    new()
                    {
                        Operacao = CondicaoOperacaoEnum.Igual,
                        Propriedade = nameof(ContaBancariaDoParceiro.CodigoDoParceiro),
                        ValorDaPropriedade = contaValores.CodigoDoParceiro
                    }
                };
            }
            catch (Exception e)
            {
                ShowMessageError(e);
            }
        }

        /// <summary>
        /// Copies the chosen account number and agency onto the focused cheque, creating one if no
        /// row is focused, and proposes the remaining balance when the amount is still zero.
        /// </summary>
        private void AposSelecionarUmaContaBancaria(object arg1, ListaDeSelecaoEventArg<ContaBancariaDoParceiro> contaArg)
        {
            try
            {
                if (contaArg.ObjetoSelecionado == null) return;

                var baixarContaAReceberCheque = viewCheque.GetFocusedRow() as BaixarContaAReceberCheque;
                if (baixarContaAReceberCheque == null)
                {
                    baixarContaAReceberCheque = new BaixarContaAReceberCheque();
                    BaixarContaAReceber.Cheques.Add(baixarContaAReceberCheque);
                }

                baixarContaAReceberCheque.ContaCorrente = contaArg.ObjetoSelecionado.NumeroDaConta;
                baixarContaAReceberCheque.Agencia = contaArg.ObjetoSelecionado.NumeroDaAgencia;

                if (baixarContaAReceberCheque.Valor == 0)
                {
                    baixarContaAReceberCheque.Valor = ObterValorCheque();
                }


                AtualizarDadosGrid();
            }
            catch (Exception e)
            {
                ShowMessageError(e);
            }
        }

        /// <summary>
        /// Attaches the bank list to both the code and name columns; no "before" handler is given,
        /// so the bank search is not filtered by the partner.
        /// </summary>
        private void PrepararListaDeSelecaoDeBancos()
        {
            var gridColumn = viewCheque.Columns["Banco"];

            var resolve = InjecaoDependenciaInfraUi.Resolve<ITodasListaDeSelecao<Banco>>(this);
            var param = new ListaDeSelecaoParametroBanco(nameof(Banco.Codigo));
            ListaDeSelecaoExtencoes
                .CriarListaDeSelecaoPara(gridColumn, viewCheque, this,
                    resolve,
                    param, null, AposSelecionarUmBanco);

            var gridColumnNome = viewCheque.Columns["BancoNome"];
            var paramNome = new ListaDeSelecaoParametroBanco(nameof(Banco.Nome));
            ListaDeSelecaoExtencoes.CriarListaDeSelecaoPara(gridColumnNome, viewCheque, this,
                resolve, paramNome, null,
                AposSelecionarUmBanco);
        }

        /// <summary>
        /// Writes the chosen bank's code, name and country onto the cheque; this is the only path
        /// shown that sets Pais, since that column is read-only.
        /// </summary>
        private void AposSelecionarUmBanco(object arg1, ListaDeSelecaoEventArg<Banco> bancoEventArg)
        {
            try
            {
                if (bancoEventArg.ObjetoSelecionado == null) return;
                var chequeSelecionadoNaGrid = viewCheque.GetFocusedRow() as BaixarContaAReceberCheque;

                var cheque = chequeSelecionadoNaGrid;
                if (cheque == null)
                {
                    cheque = new BaixarContaAReceberCheque();
                    BaixarContaAReceber.Cheques.Add(cheque);
                }

                cheque.Banco = bancoEventArg.ObjetoSelecionado.Codigo;
                cheque.BancoNome = bancoEventArg.ObjetoSelecionado.Nome;
                cheque.Pais = bancoEventArg.ObjetoSelecionado.Pais;

                if (cheque.Valor == 0)
                {
                    cheque.Valor = ObterValorCheque();
                }

                AtualizarDadosGrid();
            }
            catch (Exception e)
            {
                ShowMessageError(e);
            }
        }

        /// <summary>
        /// Pushes model changes to the screen: the data source is reread, the view redrawn, and
        /// columns resized to fit the new contents.
        /// </summary>
        private void AtualizarDadosGrid()
        {
            gridCheque.RefreshDataSource();
            viewCheque.RefreshData();
            viewCheque.BestFitColumns();
        }

        /// <summary>
        /// Returns the amount a new or zero-valued cheque should carry. Because that cheque still
        /// holds 0, the sum covers only the other cheques. Example, cash and cheque: total 1000,
        /// cash 300, other cheques 400, giving 1000 − (400 + 300) = 300. Cheque only: total 1000,
        /// cheques 600, giving 400.
        /// </summary>
        private decimal ObterValorCheque()
        {
            var listaDeCheques = gridCheque.DataSource as BindingList<BaixarContaAReceberCheque>;
            var valorDosCheques = listaDeCheques?.Sum(c => c.Valor) ?? 0;

            // Also has side effects: marks the settlement as paid by cheque and replaces
            // BaixarContaAReceber.Cheques with a new list copied from the grid's rows.
            BaixarContaAReceber.TipoDeBaixaContaAReceberEnum = TipoDeBaixarContaAReceberEnum.Cheque;

            if (listaDeCheques != null)
                BaixarContaAReceber.Cheques = listaDeCheques.ToList();

            if (BaixarContaAReceber.EhPagamentoChequeDinheiro)
            {
                // With no bound list the sum is 0, so this branch is reached only when the payment
                // total is also 0.
                if (listaDeCheques == null && valorDosCheques == BaixarContaAReceber.ValorTotalDoPagamento)
                    return BaixarContaAReceber.ValorTotalDoPagamento - BaixarContaAReceber.ValorTotalDinheiro;

                // Cheques already cover the full total, so the new cheque gets nothing.
                if (listaDeCheques != null && valorDosCheques == BaixarContaAReceber.ValorTotalDoPagamento)
                    return 0;

                return BaixarContaAReceber.ValorTotalDoPagamento - (valorDosCheques + BaixarContaAReceber.ValorTotalDinheiro);
            }

            // Same no-list case as above for a cheque-only payment, where the sum and the total
            // are both 0.
            if (listaDeCheques == null && valorDosCheques == BaixarContaAReceber.ValorTotalDoPagamento)
                return BaixarContaAReceber.ValorTotalDoPagamento;

            if (listaDeCheques != null && valorDosCheques == BaixarContaAReceber.ValorTotalDoPagamento)
                return 0;

            return BaixarContaAReceber.ValorTotalDoPagamento - valorDosCheques;
        }

        /// <summary>
        /// Must run before the grid handlers, which use the settlement service and the logged-in
        /// company; the service is resolved before the currency list is loaded from it.
        /// </summary>
        private void CarregarDadosAuxiliares()
        {
            BaixarContaAReceber.TipoDeBaixaContaAReceberEnum = TipoDeBaixarContaAReceberEnum.Cheque;
            _servicoDeBaixarContaAReceber = InjecaoDependenciaInfraUi.Resolve<IServicoDeBaixarContaAReceber>(this);
            _empresaLocalLogada = InjecaoDependenciaInfraUi.Resolve<IEmpresaLocalLogada>(this);
            // Stores the currency of the company details returned by _detalhesDaEmpresa.
            _administrationCurrency = _detalhesDaEmpresa.Obter().MoedaCorrente;
            _todasAsMoedas = _servicoDeBaixarContaAReceber.ObterTodasAsMoedas();
        }

        /// <summary>
        /// Cancels the dialog and resets the settlement's Taxa to 0, so a rate entered here does
        /// not carry over to the caller.
        /// </summary>
        private void cmdCancelar_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                BaixarContaAReceber.Taxa = 0;
                Close();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }
    }
}
