/*
 * Wires the contract pickers of four tabs to one shared selection list and keeps each tab's chosen
 * contract in its own field, through a setter lambda passed down. For each tab,
 * PrepararListaDeSelecaoDeContrato binds the code and name editors: both limit the list through
 * AntesDeSelecionarUmContrato and store the pick through SelecionarContrato. Preparing must run
 * before SetContratoPadrao, because preparing resets each field to an empty contract; run the
 * other way round, the fields would be empty while the editors still showed the default. The file
 * also opens the contracts screen, fills the payment-form combo, rejects negative amounts in the
 * instalment grid and undoes DDA links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The contract pickers of the forecast, DDA, transfer and customer-transfer tabs (code and
    /// name fields), each keeping its own choice; the company's default contract starts on each.
    /// </summary>
    public partial class AdministracaoPagamentoForm
    {
        /// <summary>
        /// One call per tab. The lambda passed is the only path by which that tab's picker writes
        /// its field.
        /// </summary>
        private void PrepararListaDeSelecaoDeContrato()
        {
            PrepararListaDeSelecaoDeContrato(codigoDoContratoPrevisaoEdit, nomeDoContratoPrevisaoEdit, c => _contratoSelecionadoPrevisao = c);
            PrepararListaDeSelecaoDeContrato(codigoDoContratoDdaEdit, nomeDoContratoDdaEdit, c => _contratoSelecionadoDda = c);
            PrepararListaDeSelecaoDeContrato(codigoDoContratoTransfEdit, nomeDoContratoTransfEdit, c => _contratoSelecionadoTransferencia = c);
            PrepararListaDeSelecaoDeContrato(codigoDoContratoTransfClienteEdit, nomeDoContratoTransfClienteEdit, c => _contratoSelecionadoTransferenciaCliente = c);
        }

        private void PrepararListaDeSelecaoDeContrato(EditTextButton codigoEdit, EditTextButton nomeEdit, Action<ContratoBancarioDePagamento> guardarContrato)
        {
            // One handler serves both editors, so picking by code or by name fills both and stores
            // the same contract. A null pick leaves the field and the editors as they were.
            Action<object, ListaDeSelecaoEventArg<ContratoBancarioDePagamento>> aposSelecionar = (origem, contratoEventArg) =>
            {
                if (contratoEventArg.ObjetoSelecionado == null) return;
                SelecionarContrato(codigoEdit, nomeEdit, guardarContrato, contratoEventArg.ObjetoSelecionado);
            };
            // Both editors use the same list and the same pre-selection conditions. They differ
            // only in the argument given to the parameter object.
            codigoEdit.CriarListaDeSelecaoPara(this, _listaDeSelecaoParaContratoDePagamento, new ListaDeSelecaoParametroContratoDePagamento("Codigo"), AntesDeSelecionarUmContrato, aposSelecionar);
            nomeEdit.CriarListaDeSelecaoPara(this, _listaDeSelecaoParaContratoDePagamento, new ListaDeSelecaoParametroContratoDePagamento("Descricao"), AntesDeSelecionarUmContrato, aposSelecionar);
            // The tab starts with an empty contract object rather than null, so readers of the
            // field get an object until a choice is made.
            guardarContrato(new ContratoBancarioDePagamento());
        }

        /// <summary>
        /// The field is stored first, then the code and the contract's DescricaoComContaEBanco are
        /// shown in the two editors.
        /// </summary>
        private static void SelecionarContrato(EditTextButton codigoEdit, EditTextButton nomeEdit, Action<ContratoBancarioDePagamento> guardarContrato, ContratoBancarioDePagamento contrato)
        {
            guardarContrato(contrato);
            codigoEdit.EditValue = contrato.Codigo;
            nomeEdit.EditValue = contrato.DescricaoComContaEBanco;
        }

        /// <summary>
        /// Opens the payment contracts screen on a tab's chosen contract, as the DDA history's
        /// contract link does; with none chosen the screen opens with no contract focused.
        /// </summary>
        private void AbrirContrato(ContratoBancarioDePagamento contrato)
        {
            try
            {
                // The contracts screen is built from this form's own services and repositories,
                // handed over as they are.
                var contratosBancariosForm = new ContratosBancariosForm(_permissao, _servicoDoContrato, _todosOsBancos, _todasAsFiliais, _todasAsFormasDePagamento, _todasAsFormasDePagamentoDoContratoDePagamento, _todosOsCodigosDeMovimentoDeRemessa, _todosOsTipoDeEndereco, _empresaLogada, _todosOsSboItensDeFormulario, _servicoApiDePagamentoOnline, _servicoPagamentoOnline, _todasAsFilialDoContratoDePagamento, _servicoDePagamento, _servicoCertificado, _servicoDeTransferenciaParaCliente, _servicoDeTransferenciaEntreConta, _servicoApiDeDdaOnline, _servicoDeDda, _todosOsParametros, _todosOsEnumeradores, _servicoLogCadastro, _listaDeSelecaoFilial, _listaDeSelecaoSboContaContabil, _todosOsContratoBancarioDePagamentoParametroApi, _servicoWebHook, _servicoVanOnlineApi, _todasListaSelecaoContasBancariasEmpresa, _todasListaDeSelecaoParceiro, _filtroParceiroPorLimitarLinha);
                // Focus is set before Show, so the screen opens already positioned on that
                // contract.
                contratosBancariosForm.FocarNoContrato(contrato);
                // The screen opens non-modally, so this method returns at once while it stays
                // open.
                contratosBancariosForm.Show();
                contratosBancariosForm.BringToFront();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// Active contracts only, and only those of the user's branches when the user sees only
        /// the titles of his branches.
        /// </summary>
        private void AntesDeSelecionarUmContrato(object origem, ListaDeSelecaoEventArg<ContratoBancarioDePagamento> contratoEventArg)
        {
            // Inativo is compared as an int. false is converted by To<int>, and only contracts
            // whose Inativo equals that value are listed.
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                new CondicaoListaDeSelecao
                {
                    Operacao = CondicaoOperacaoEnum.Igual,
                    Propriedade = nameof(ContratoBancarioDePagamento.Inativo),
                    ValorDaPropriedade = false.To<int>()
                }
            };

            // Unlike the customer-transfer search, this branch condition does not also require
            // multiple branches to be active.
            if (_exibirSomenteTituloFilialUsuario)
            {
                // The shared branch filter object is refreshed with the user's branch codes each
                // time the list opens, then passed as a condition.
                _filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = _filiaisUsuario.Select(x => x.FilialCodigo).ToList();
                condicoes.Add(new CondicaoListaDeSelecao { Filtros = new List<object> { _filtraContratoBancarioDePagamentoPorFilial } });
            }

            // The argument's condition list is replaced, not added to, on every opening.
            contratoEventArg.CondicaoLista = condicoes;
        }

        /// <summary>
        /// Does nothing when there is no default contract. Otherwise all four tabs receive the same
        /// contract object.
        /// </summary>
        private void SetContratoPadrao()
        {
            var contratoPadrao = _todosOsContratos.ObterPadrao();
            if (contratoPadrao == null) return;

            SelecionarContrato(codigoDoContratoPrevisaoEdit, nomeDoContratoPrevisaoEdit, c => _contratoSelecionadoPrevisao = c, contratoPadrao);
            SelecionarContrato(codigoDoContratoDdaEdit, nomeDoContratoDdaEdit, c => _contratoSelecionadoDda = c, contratoPadrao);
            SelecionarContrato(codigoDoContratoTransfEdit, nomeDoContratoTransfEdit, c => _contratoSelecionadoTransferencia = c, contratoPadrao);
            SelecionarContrato(codigoDoContratoTransfClienteEdit, nomeDoContratoTransfClienteEdit, c => _contratoSelecionadoTransferenciaCliente = c, contratoPadrao);
        }

        /// <summary>
        /// The bank payment forms that the document tab's filter offers.
        /// </summary>
        private void PreencherComboFormaPagamento()
        {
            // Each item's value is its code and its text reads as "code - description".
            cbFormPagamento.PreencherComboCom(_formasDePagamentoTipoPagamento, f => f.Codigo, f => $"{f.Codigo} - {f.Descricao}");
        }

        /// <summary>
        /// An amount typed in the instalment grid (payment, discount, fine, interest) cannot be
        /// negative.
        /// </summary>
        private void GridViewDeParcelas_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // Only decimal values are checked. null, other types and zero all pass; a value such
            // as -0.01 is rejected.
            if (e.Value is decimal valor && valor < decimal.Zero)
            {
                // Marking the value invalid keeps the editor from accepting it and shows ErrorText
                // to the user.
                e.Valid = false;
                e.ErrorText = "O valor não pode ser negativo!";
            }
        }

        /// <summary>
        /// Undoes the links of the selected DDAs, not the focused one. It needs the same permission
        /// as the manual link and asks a Yes/No question first.
        /// </summary>
        private void ButtonDesfazerVinculoDda_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoDdaVincM, TipoDePermissaoEnum.Completa, true);

                // The list starts empty and ObterDdasParaVincular appends the selected rows to it.
                var listaDeDda = new List<Dda>();
                ObterDdasParaVincular(listaDeDda);
                if (!listaDeDda.Any())
                    throw new Exception("Não foram selecionados nenhum DDA para desfazer o vínculo!");

                if (MessageBox("Deseja desfazer o vínculo dos DDAs selecionados?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

                // The text the service returns is shown as the success message. The grid is
                // refreshed after that message, unlike the manual link, which refreshes first.
                ShowSucessfullMessage(_servicoDeDda.DesfazerVinculo(listaDeDda));
                AplicarFiltroParaBuscaDeDda();
            }
            catch (Exception exception)
            {
                // This call passes no second argument, unlike the other handlers, which pass
                // false.
                ShowMessageError(exception);
            }
        }
    }
}
