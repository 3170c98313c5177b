/*
 * Collects a transfer between two of the company's payment contracts in a small dialog and saves
 * it. The constructor fills both contract combos from the same list of active contracts, presets
 * and possibly locks the origin, and defaults the date. It then stacks five label-and-field rows
 * with AdicionarCampo, which moves the shared _topo offset down. The buttons and the window height
 * are placed from that final offset, so every field must be added before them. cmdOk_Click reads
 * the controls, copies the values onto the transfer passed in, saves it through the service and
 * closes with OK; any failure is shown as a message and the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio.WebHook;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Sbo.Projetos;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// A new transfer between the company's own accounts: the origin contract (the one selected on
    /// the screen, locked when there is one), the destination contract, the amount, the transfer
    /// date and a note; OK saves it through the transfer service.
    /// </summary>
    public class TransferenciaEntreContasForm : Nampula.UI.Form
    {
        /// <summary>
        /// The caller's own instance: cmdOk_Click writes the entered values onto it, so the caller
        /// sees them after the dialog returns.
        /// </summary>
        private readonly TransferenciaEntreConta _transferencia;
        private readonly IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta;
        private readonly Nampula.UI.ComboBoxSimple _contratoOrigemCombo = new Nampula.UI.ComboBoxSimple();
        private readonly Nampula.UI.ComboBoxSimple _contratoDestinoCombo = new Nampula.UI.ComboBoxSimple();
        private readonly Nampula.UI.EditText _valorEdit = new Nampula.UI.EditText();
        private readonly Nampula.UI.EditDateTime _dataDaTransferenciaEdit = new Nampula.UI.EditDateTime();
        private readonly Nampula.UI.EditText _observacaoEdit = new Nampula.UI.EditText();
        /// <summary>
        /// Vertical position of the next row. It starts at 12 and AdicionarCampo adds 26 per row,
        /// so after the five rows it is 12 + 5 × 26 = 142; the buttons then go at 150 and the
        /// client height becomes 186.
        /// </summary>
        private int _topo = 12;

        public TransferenciaEntreContasForm(
            TransferenciaEntreConta transferencia,
            ContratoBancarioDePagamento contratoBancario,
            ITodasAsFinalidadesDeTedOuDoc todasAsFinalidadesDeTedOuDoc,
            IServicoDoContrato servicoDoContrato,
            IServicoDeTransferenciaEntreConta servicoDeTransferenciaEntreConta,
            ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento,
            ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            ITodasAsFiliais todasAsFiliais,
            ITodasAsConfiguracaoesDeBancos todasAsConfiguracaoesDeBancos,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
            ITodosOsParametrosGerais todosOsParametrosGerais,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial,
            IServicoDeParametro servicoDeParametro,
            ITodasFilialUsuario todasFilialUsuario,
            IUsuarioConectado usuarioConectado,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia,
            ITodosOsEnumeradores todosOsEnumeradores,
            ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
            ITodosOsParametros todosOsParametros,
            ITodasListaDeSelecao<ContratoBancarioDePagamento> listaDeSelecaoParaContratoDePagamento,
            IPermissao permissao,
            ITodosOsBancos todosOsBancos,
            ITodasAsFormasDePagamento todasAsFormasDePagamento,
            ITodasAsFormasDePagamentoDoContratoDePagamento todasAsFormasDePagamentoDoContratoDePagamento,
            ITodosOsCodigosDeMovimentoDeRemessa todosOsCodigosDeMovimentoDeRemessa,
            ITodosOsTipoDeEndereco todosOsTipoDeEndereco,
            IEmpresaLogada empresaLogada,
            IServicoApiDePagamentoOnline servicoApiDePagamentoOnline,
            IServicoPagamentoOnline servicoPagamentoOnline,
            ITodasAsFilialDoContratoDePagamento todasAsFilialDoContratoDePagamento,
            IServicoDePagamento servicoDePagamento,
            IServicoCertificado servicoCertificado,
            IServicoDeTransferenciaParaCliente servicoDeTransferenciaParaCliente,
            IServicoApiDeDdaOnline servicoApiDeDdaOnline,
            IServicoDeDda servicoDeDda,
            IServicoLogCadastro servicoLogCadastro,
            ITodasListaDeSelecao<Filial> listaDeSelecaoFilial,
            ITodasListaDeSelecao<ContaContabilDoSap> listaDeSelecaoSboContaContabil,
            ITodosOsContratoBancarioDePagamentoParametroApi todosOsContratoBancarioDePagamentoParametroApi,
            IServicoWebHook servicoWebHook,
            IServicoVanOnlineApi servicoVanOnlineApi,
            ITodasListaDeSelecao<SboProjeto> listaDeSelecaoSboProjeto,
            ITodasListaDeSelecao<ContaBancariaDaEmpresa> todasListaSelecaoContasBancariasEmpresa,
            ITodasListaDeSelecao<Parceiro> todasListaDeSelecaoParceiro,
            IFiltroParceiroPorLimitarLinha filtroParceiroPorLimitarLinha)
        {
            _transferencia = transferencia;
            _servicoDeTransferenciaEntreConta = servicoDeTransferenciaEntreConta;
            Text = "Transferência entre Contas";

            // Inactive contracts are left out, and both combos get this same list, keyed by Codigo
            // and shown as the code followed by the description with account and bank.
            var contratos = servicoDoContrato.ObterTodos().Where(c => !c.Inativo).ToList();
            _contratoOrigemCombo.PreencherComboCom(contratos, c => c.Codigo, c => $"{c.Codigo} - {c.DescricaoComContaEBanco}");
            _contratoDestinoCombo.PreencherComboCom(contratos, c => c.Codigo, c => $"{c.Codigo} - {c.DescricaoComContaEBanco}");
            _contratoOrigemCombo.AtribuirElementoPorCodigo(contratoBancario?.Codigo);
            // A lifted comparison on a null code is false, so the origin stays editable when no
            // contract is given or its code is not positive; with code 7 it is preset and locked.
            _contratoOrigemCombo.Enabled = !(contratoBancario?.Codigo > 0);
            // DateTime.MinValue marks a transfer with no launch date yet, so a new one starts at
            // today and an existing one shows its own date.
            _dataDaTransferenciaEdit.DateTime = transferencia.DataLancamento == DateTime.MinValue ? DateTime.Today : transferencia.DataLancamento;

            AdicionarCampo("Contrato de Origem", _contratoOrigemCombo);
            AdicionarCampo("Contrato de Destino", _contratoDestinoCombo);
            AdicionarCampo("Valor", _valorEdit);
            AdicionarCampo("Data da Transferência", _dataDaTransferenciaEdit);
            AdicionarCampo("Observação", _observacaoEdit);

            // OK has no DialogResult of its own, so pressing it closes nothing until cmdOk_Click
            // succeeds.
            var ok = new Nampula.UI.Button { Text = "OK" };
            ok.SetBounds(8, _topo + 8, 86, 24);
            ok.Click += cmdOk_Click;
            // Cancel closes with DialogResult.Cancel without touching the transfer, and setting
            // CancelButton makes the Esc key do the same.
            var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            cancelar.SetBounds(100, _topo + 8, 86, 24);
            Controls.Add(ok);
            Controls.Add(cancelar);
            CancelButton = cancelar;
            // Width 480 leaves room for fields ending at 150 + 310 = 460; the height adds the
            // button row to the final _topo.
            ClientSize = new System.Drawing.Size(480, _topo + 44);
        }

        /// <summary>
        /// Lays out one row at the current _topo, with the label 3 pixels lower so it lines up with
        /// the 20-pixel field and the field starting at x = 150. It then moves _topo down 26 for
        /// the next row, so a call made after the buttons are placed would put the field under
        /// them.
        /// </summary>
        private void AdicionarCampo(string titulo, Control campo)
        {
            var rotulo = new Nampula.UI.StaticText { Text = titulo };
            rotulo.SetBounds(8, _topo + 3, 140, 18);
            campo.SetBounds(150, _topo, 310, 20);
            Controls.Add(rotulo);
            Controls.Add(campo);
            _topo += 26;
        }

        /// <summary>
        /// Validation works by throwing: a missing contract or an unparsable amount raises an
        /// exception carrying the message for the user, the catch shows it, and nothing is saved or
        /// closed.
        /// </summary>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                var origem = _contratoOrigemCombo.ObterSelecionado<ContratoBancarioDePagamento>();
                var destino = _contratoDestinoCombo.ObterSelecionado<ContratoBancarioDePagamento>();
                if (origem == null || destino == null)
                    throw new Exception("Selecione os contratos de origem e de destino!");
                // TryParse reads the text under the current culture, so with a Brazilian culture
                // "1.234,56" gives 1234.56. Empty or non-numeric text stops here, while any number
                // it accepts, zero or negative included, goes on.
                if (!decimal.TryParse(_valorEdit.Text, out var valor))
                    throw new Exception("Informe o valor da transferência!");

                // The transfer is changed before Salvar runs, so if saving fails the object
                // already holds the entered values while the form stays open for another try.
                _transferencia.ContratoOrigem = origem.Codigo;
                _transferencia.ContratoDestino = destino.Codigo;
                _transferencia.ValorDaTransferencia = valor;
                // The one chosen date becomes both the transfer date and the payment date.
                _transferencia.DataTransferencia = _dataDaTransferenciaEdit.DateTime;
                _transferencia.DataDoPagamento = _dataDaTransferenciaEdit.DateTime;
                _transferencia.Observacao = _observacaoEdit.Text;
                _servicoDeTransferenciaEntreConta.Salvar(_transferencia);
                // Set only after Salvar returns, so the caller gets OK only for a saved transfer.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
    }
}
