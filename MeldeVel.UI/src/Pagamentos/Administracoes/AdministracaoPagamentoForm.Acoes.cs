/*
 * Runs the payment administration's actions that go beyond the grids: the payment report written
 * as a PDF, the manual link of a DDA to supplier instalments, and the generation and cancellation
 * of customer transfers. Each handler reads its tab's editors, the form's shared filter objects or
 * the selected rows. It calls the matching service and then re-runs that tab's search, so the grid
 * shows the new state before any message appears. Anything thrown inside a handler ends in its
 * catch, and where a wait cursor is set, finally restores it. Both customer-transfer handlers
 * report the rows the service sent back as failed through ExibirTransferenciasParaClienteComErro.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Pagamento.Relatorios;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The payment report of the documents tab's filter, the DDA's manual link and the customer
    /// transfers' generation and cancellation, each through the services 010 calls for them.
    /// </summary>
    public partial class AdministracaoPagamentoForm
    {
        /// <summary>
        /// The report of the payments due in the tab's dates, of its partner and branch, saved as a
        /// PDF into the folder the user picks.
        /// </summary>
        private void cmdRelatorio_Click(object sender, EventArgs e)
        {
            // The filter, the folder dialog and the file write share one try, so a failure in any
            // of them is shown to the user rather than escaping the click.
            try
            {
                // When the combo holds the all-branches code, FilialCodigo goes as 0; any other
                // branch code is passed unchanged.
                var filial = filialCombo.ObterCodigo<int>();
                var filtro = new FiltroRelatorioPagamento
                {
                    ParceiroCodigo = codigoParceiroDeNegocioEdit.Text,
                    FilialCodigo = filial == _codigoParaTodasAsFiliais ? 0 : filial,
                    DataPagamentoInicio = dataVencimentoInicialEdit.DateTime.ObterNullIfDateMin(),
                    DataPagamentoTermino = dataVencimentoAteEdit.DateTime.ObterNullIfDateMin()
                };
                // The dialog opens only after the filter is built. Cancelling returns with nothing
                // written, and finally still resets the cursor.
                var pasta = new FolderBrowserDialog { Description = "Salvar PDF Relatório" };
                if (pasta.ShowDialog(this) != DialogResult.OK) return;

                // The wait cursor starts only once a folder is chosen, so it never shows while the
                // dialog is open.
                Cursor.Current = Cursors.WaitCursor;
                // The name carries the local time down to the second. Reports saved in different
                // seconds never share a name, but two saved within the same second give the same
                // path.
                var arquivo = Path.Combine(pasta.SelectedPath, $"Relatorio_De_Pagamento_{DateTime.Now:ddMMyyyy_HHmmss}.pdf");
                // The service's result is turned into an array and written in one call, which
                // replaces any file already at that path.
                File.WriteAllBytes(arquivo, _servicoRelatorioPagamento.ObterRelatorioPdf(filtro).ToArray());
                ShowSucessfullMessage($"Relatório salvo em {arquivo}");
            }
            catch (Exception ex)
            {
                // Every failure, including a cancelled folder pick that went wrong, ends here as
                // an error message. No partial success is shown.
                ShowMessageError(ex, false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Links the focused DDA, on its own contract and paid on its due date, to the open
        /// instalments of its supplier that the user picks.
        /// </summary>
        private void buttonVinculoManualDDA_Click(object sender, EventArgs e)
        {
            try
            {
                // The permission check runs before any row is read or any service is called.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoDdaVincM, TipoDePermissaoEnum.Completa, true);
                // Only the focused row is linked, not the checked rows. With no focused Dda, the
                // exception goes straight to the catch below.
                if (!(viewDDA.GetFocusedRow() is Dda dda))
                    throw new Exception("Nenhum registro selecionado para vincular");

                // The supplier is looked up by the DDA's assignor registration with its formatting
                // removed. When none matches, fornecedor is null and the instalment filter gets a
                // null partner code.
                var fornecedor = _todosOsParceiros.ObterPorCnpj(dda.CedenteNumeroInscricao.RemoverFormatacao(), TipoDeParceiro.Fornecedor);
                var parcelas = _servicoDeParcela.ObterPor(new FiltroDaParcela { ParceiroCodigo = fornecedor?.Codigo });
                // The user's pick in this grid replaces whatever instalment list the DDA held
                // before.
                dda.ListaDeParcelas = this.SelecionarLinhas("Parcelas do Vínculo Manual", parcelas, colunas => colunas
                    .IncluirCampo(p => p.CodigoFornecedor, "Fornecedor")
                    .IncluirCampo(p => p.NomeFornecedor, "Nome")
                    .IncluirCampo(p => p.NumeroInterno, "Documento")
                    .IncluirCampo(p => p.NumeroDaParcela, "Parcela")
                    .IncluirCampo(p => p.DataVencimento, "Vencimento").ComoData()
                    .IncluirCampo(p => p.TotalDoPagamento, "Total").ComoDecimal());
                // The contract and payment date are filled from the DDA's own fields before
                // validation, so both the validation and the link see them.
                dda.ContratoVinculo = dda.CodigoDoContrato;
                dda.DataPagamento = dda.VencimentoTitulo;

                // Validation comes first. Whatever it raises stops the handler before
                // VinculaPagamentoNoDda is ever called.
                _servicoDeDda.ValidacaoDasParcelasSelecionadas(dda);
                // The link takes a list even for one DDA. The rows it returns are the failed ones,
                // each carrying its ErroVinculo text.
                var comErro = _servicoDeDda.VinculaPagamentoNoDda(new List<Dda> { dda });
                // The DDA search is re-run before the failure check, so the grid is refreshed even
                // when the link reports an error.
                AplicarFiltroParaBuscaDeDda();
                // Only the first failed row's ErroVinculo reaches the user.
                if (comErro.Any())
                    throw new Exception(comErro.First().ErroVinculo);
                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// The customers' instalments with a positive balance in the tab's dates and customer, of
        /// the user's branches where only those are shown; the transfers of those the user picks are
        /// generated with the batch transfers' parameters, and those left out are listed with the reason.
        /// </summary>
        private void btNovaTransferencia_Click(object sender, EventArgs e)
        {
            try
            {
                // The permission is checked before the shared filter objects are touched.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTransCliente, TipoDePermissaoEnum.Completa, true);
                // The four date filters are form fields reused on every click, so their dates are
                // overwritten here each time rather than carried over from an earlier search.
                _filtroParcelasClientePorDataLancamento.DataDeInicio = dataLancamentoTransfClienteDeEdit.DateTime.ObterNullIfDateMin();
                _filtroParcelasClientePorDataLancamento.DataDeTermino = dataLancamentoTransfClienteAteEdit.DateTime.ObterNullIfDateMin();
                _filtroParcelasClientePorDataVencimento.DataDeInicio = dataVencimentoTrasnfClienteDeEdit.DateTime.ObterNullIfDateMin();
                _filtroParcelasClientePorDataVencimento.DataDeTermino = dataVencimentoTrasnfClienteAteEdit.DateTime.ObterNullIfDateMin();
                // Launch date, due date and positive balance always apply. Customer, branch and
                // payment-block filters join only when their conditions below hold.
                var filtros = new List<IFiltroParcelaCliente> { _filtroParcelasClientePorDataLancamento, _filtroParcelasClientePorDataVencimento, _filtroParcelasClientePorSaldoPositivo };
                if (!string.IsNullOrWhiteSpace(codigoParceiroDeNegocioTransfClienteEdit.Text))
                {
                    // With the code box blank, this filter keeps any older code but is not added,
                    // so that code has no effect.
                    _filtroParcelasClientePorCodigoCliente.CodigoParceiro = codigoParceiroDeNegocioTransfClienteEdit.Text;
                    filtros.Add(_filtroParcelasClientePorCodigoCliente);
                }
                // Both flags are required. A user limited to his branches in a company without
                // multiple branches gets no branch filter.
                if (_exibirSomenteTituloFilialUsuario && _detalheDaEmpresa.MultiplasFiliaisAtivada)
                {
                    _filtroParcelasClientePorFilial.CodigosDaFilial = _filiaisUsuario.Select(f => f.FilialCodigo).ToList();
                    filtros.Add(_filtroParcelasClientePorFilial);
                }
                // The null-conditional with == true treats a missing payment parameter as false,
                // so the blocked-payment filter is left out.
                if (_parametroPagamento?.NaoListaDocumentoComBloqueioPagmento == true)
                {
                    _filtroParcelasClientePorBloqueioDePagamento.FiltrasBloqueioDePagamento = false;
                    filtros.Add(_filtroParcelasClientePorBloqueioDePagamento);
                }

                var parcelas = _servicoDeParcelasCliente.ObterParcelasComSaldoPositivoParaCliente(filtros.ToArray());
                // This runs on the same rows the picker will list, before the picker opens.
                _servicoDeParcelasCliente.PreencherCombos(parcelas, true);
                var selecionadas = this.SelecionarLinhas("Parcelas de Clientes", parcelas, colunas => colunas
                    .IncluirCampo(p => p.CodigoCliente, "Cliente")
                    .IncluirCampo(p => p.NomeCliente, "Nome")
                    .IncluirCampo(p => p.NumeroDocumento, "Documento")
                    .IncluirCampo(p => p.DescricaoTipoDeDocumento, "Tipo")
                    .IncluirCampo(p => p.FilialCombo, "Filial")
                    .IncluirCampo(p => p.DataVencimento, "Vencimento").ComoData()
                    .IncluirCampo(p => p.TotalAPagar, "Saldo").ComoDecimal());
                // An empty pick stops here, before the parameter dialog opens.
                if (!selecionadas.Any())
                    throw new Exception("Nenhuma parcela selecionada para a transferência!");

                // The batch-transfer dialog is reused with an empty instalment list,
                // DateTime.MinValue, an empty string and 0. Only ParametroDaTransferenciaEmLote is
                // read back from it.
                var parametroDialog = NovoParametrosParaTransferenciaEmLote(new List<Parcela>(), DateTime.MinValue, string.Empty, 0);
                // Cancelling returns before any transfer is built; finally still resets the
                // cursor.
                if (parametroDialog.ShowDialog(this) != DialogResult.OK) return;

                var parametro = parametroDialog.ParametroDaTransferenciaEmLote;
                // A missing contract becomes code 0 and a new contract object, so Contrato is
                // never null; a missing DOC/TED purpose gives a null code. Item1 of the result
                // holds the transfers to generate and Item2 those left out.
                var transferencias = _servicoDeTransferenciaParaCliente.ObterTransferenciaParaClienteDe(selecionadas, new ParametrosTransferenciaParaCliente
                {
                    ContratoCodigo = parametro.Contrato?.Codigo ?? 0,
                    Contrato = parametro.Contrato ?? new ContratoBancarioDePagamento(),
                    FinalidadeDocOuTed = parametro.FinalidadeDocOuTed,
                    CodigoFinalidadeDocOuTed = parametro.FinalidadeDocOuTed?.Codigo,
                    ItemDeFormulario = parametro.ItemDeFormulario,
                    DataDaTransferencia = parametro.DataDaTransferencia,
                    PagarNoContratoPadraoDaFilial = parametro.PagarNoContratoPadraoDaFilial,
                    PagarNaDataDeVencimentoDaParcela = parametro.PagarNaDataVencimentoDaPacela
                });
                // The wait cursor is set only after the dialog closes with OK.
                Cursor.Current = Cursors.WaitCursor;
                // Only Item1 is generated. Item2 is never sent to generation and goes only to the
                // message below.
                _servicoDeTransferenciaParaCliente.GerarTransferenciaParaClientes(transferencias.Item1);
                // The transfer grid is refreshed before the message, so it already shows the new
                // transfers when the user reads the rejected ones.
                AplicarFiltroParaBuscaDeTransferenciaParaCliente();
                ExibirTransferenciasParaClienteComErro("não geradas", transferencias.Item2);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Cancels the selected customer transfers; those that fail are listed with the reason.
        /// </summary>
        private void btCancelar_Click(object sender, EventArgs e)
        {
            try
            {
                // This handler checks the general payment administration permission, not the
                // transfer-creation one.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamento, TipoDePermissaoEnum.Completa, true);
                // This throws when nothing is selected, so the user is not asked to confirm an
                // empty cancel.
                var transferencias = ObterTrasnferenciaParaClienteSelecionadas();
                // Declining returns before the cursor changes or any service is called.
                if (!ConfirmQuertion("Deseja cancelar as Transferencias para clientes selecionadas?"))
                    return;

                Cursor.Current = Cursors.WaitCursor;
                // The service returns the transfers it could not cancel. The rest are treated as
                // cancelled.
                var comErro = _servicoDeTransferenciaParaCliente.Cancelar(transferencias);
                AplicarFiltroParaBuscaDeTransferenciaParaCliente();
                ExibirTransferenciasParaClienteComErro("não canceladas", comErro);
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one reports errors on the status bar, not in a
                // message box.
                SetTextOnStatusBar(ex.Message, Nampula.UI.BoMessageTime.bmt_Medium, Nampula.UI.BoStatusBarMessageType.smt_Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the plain success message when comErro is empty. Otherwise it shows one warning
        /// with a line per transfer as code - name: observation, headed by the action word, e.g.
        /// "Transferências não canceladas:". comErro must not be null, since Any would throw on it.
        /// </summary>
        private void ExibirTransferenciasParaClienteComErro(string acao, List<TransferenciaParaCliente> comErro)
        {
            if (!comErro.Any())
            {
                ShowSucessfullMessage("Operação realizada com sucesso.");
                return;
            }

            MessageBox($"Transferências {acao}:\n\n" + string.Join("\n", comErro.Select(t => $"{t.CodigoCliente} - {t.NomeCliente}: {t.Observacao}")),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
