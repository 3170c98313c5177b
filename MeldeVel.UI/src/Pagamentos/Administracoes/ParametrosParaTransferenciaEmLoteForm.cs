/*
 * Collects the settings of a batch of transfers. The base ParametrosEmLoteForm supplies the
 * contract, date, form item and project controls. The constructor fills and adds five extra
 * controls: the DOC/TED purpose, the default transfer kind, grouping by partner, allowing risco
 * sacado and the advance rate. PreencherParametro then copies everything into a
 * ParametroDaTransferenciaEmLote, which the caller reads afterwards. The extra fields are added
 * before AdicionarBotoes, the order all these batch forms keep.
 */
using System;
using System.Collections.Generic;
using FluentValidation;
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
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.WebHook;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The contract, transfer date (or each instalment's due date), form item, project, DOC/TED
    /// purpose, default transfer kind and advance terms of a batch of transfers.
    /// </summary>
    public class ParametrosParaTransferenciaEmLoteForm : ParametrosEmLoteForm
    {
        /// <summary>
        /// Holds the DOC/TED purposes keyed by bank code and purpose code together;
        /// PreencherParametro reads back the selected FinalidadeDocOuTed object, not that key.
        /// </summary>
        private readonly Nampula.UI.ComboBoxSimple _finalidade = new Nampula.UI.ComboBoxSimple();
        /// <summary>
        /// Holds the TipoTransferenciaPadraoEnum members keyed by their integer ID, which
        /// PreencherParametro stores as TipoDeTransferencia.
        /// </summary>
        private readonly Nampula.UI.ComboBoxSimple _tipoDeTransferencia = new Nampula.UI.ComboBoxSimple();
        private readonly Nampula.UI.CheckBox _agruparPorParceiro = new Nampula.UI.CheckBox { Text = "Agrupar por parceiro" };
        private readonly Nampula.UI.CheckBox _permitirRiscoSacado = new Nampula.UI.CheckBox { Text = "Permitir risco sacado" };
        /// <summary>
        /// Free text for the advance rate, converted to decimal only when the parameter is built.
        /// </summary>
        private readonly Nampula.UI.EditText _taxaAntecipacao = new Nampula.UI.EditText();

        /// <summary>
        /// Null until PreencherParametro first runs; each later call replaces it with a new object.
        /// </summary>
        public ParametroDaTransferenciaEmLote ParametroDaTransferenciaEmLote { get; private set; }

        /// <summary>
        /// The suggested date arrives as a plain DateTime, so DateTime.MinValue is treated as no
        /// suggestion and becomes null for the base form. Any other value is cut to its day, so a
        /// suggestion at 09:00 reaches the base as midnight of that day.
        /// </summary>
        public ParametrosParaTransferenciaEmLoteForm(
            List<Parcela> parcelas,
            DateTime dataDePagamentoSugerida,
            string projeto,
            int filial,
            ITodasAsFinalidadesDeTedOuDoc todasAsFinalidadesDeTedOuDoc,
            ITodasAsConfiguracaoesDeBancos todasAsConfiguracaoesDeBancos,
            ITodosOsEnumeradores todosOsEnumeradores,
            IServicoDoContrato servicoDoContrato,
            ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
            ITodosOsParametros todosOsParametros,
            IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial,
            IFiltraContratoBancarioDePagamentoPorStatus filtraContratoBancarioDePagamentoPorStatus,
            ITodosOsParametrosGerais todosOsParametrosGerais,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            IUsuarioConectado usuarioConectado,
            ITodasFilialUsuario todasFilialUsuario,
            ITodasListaDeSelecao<ContratoBancarioDePagamento> listaDeSelecaoParaContratoDePagamento,
            IPermissao permissao,
            ITodosOsBancos todosOsBancos,
            ITodasAsFiliais todasAsFiliais,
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
            IServicoDeTransferenciaEntreConta servicoDeTransferenciaEntreConta,
            IServicoApiDeDdaOnline servicoApiDeDdaOnline,
            IServicoDeDda servicoDeDda,
            IServicoLogCadastro servicoLogCadastro,
            ITodasListaDeSelecao<Filial> listaDeSelecaoFilial,
            ITodasListaDeSelecao<ContaContabilDoSap> listaDeSelecaoSboContaContabil,
            ITodosOsContratoBancarioDePagamentoParametroApi todosOsContratoBancarioDePagamentoParametroApi,
            IServicoWebHook servicoWebHook,
            IServicoVanOnlineApi servicoVanOnlineApi,
            ITodasListaDeSelecao<ContaBancariaDaEmpresa> todasListaSelecaoContasBancariasEmpresa,
            ITodasListaDeSelecao<Parceiro> todasListaDeSelecaoParceiro,
            IFiltroParceiroPorLimitarLinha filtroParceiroPorLimitarLinha)
            : base("Transferências em Lote", servicoDoContrato, todosOsSboItensDeFormulario, filial, projeto,
                dataDePagamentoSugerida == DateTime.MinValue ? (DateTime?)null : dataDePagamentoSugerida.Date)
        {
            // Each purpose's key joins bank code and purpose code with a pipe, so the same purpose
            // code under two banks still gives two distinct keys. For example, bank 1 with purpose
            // 5 gives the key "1|5" and the text "1 - 5 - " followed by its description.
            _finalidade.PreencherComboCom(todasAsFinalidadesDeTedOuDoc.ObterTodos(), f => $"{f.CodigoDoBanco}|{f.Codigo}", f => $"{f.CodigoDoBanco} - {f.Codigo} - {f.Descricao}");
            // Enumerator items are listed with the integer of their ID as key and their
            // Description as text; that key is what _tipoDeTransferencia.ObterCodigo<int>()
            // returns later.
            _tipoDeTransferencia.PreencherComboCom(todosOsEnumeradores.ObterTodos<TipoTransferenciaPadraoEnum>(), t => (int)t.ID, t => t.Description);
            AdicionarCampo("Finalidade DOC/TED", _finalidade);
            AdicionarCampo("Tipo de Transferência", _tipoDeTransferencia);
            // The check boxes carry their own captions, so they are added with an empty label.
            AdicionarCampo("", _agruparPorParceiro);
            AdicionarCampo("", _permitirRiscoSacado);
            AdicionarCampo("Taxa de Antecipação", _taxaAntecipacao);
            // Buttons come after all five extra fields, matching the order of the other batch
            // forms.
            AdicionarBotoes();
        }

        /// <summary>
        /// Builds the parameter from the base controls and the five extra ones. Unlike the tax
        /// form, it validates nothing itself, so an empty purpose or transfer-kind combo is copied
        /// as whatever the combo helpers return for it.
        /// </summary>
        protected override void PreencherParametro()
        {
            // DataDaTransferencia keeps only the day of the picker value, and the base
            // SugerirVencimentoCheck box becomes PagarNaDataVencimentoDaPacela. The advance rate
            // is parsed from the text box with the To<decimal> extension at this moment, not while
            // typing.
            ParametroDaTransferenciaEmLote = new ParametroDaTransferenciaEmLote
            {
                Contrato = ContratoSelecionado,
                DataDaTransferencia = DataDoPagamentoEdit.DateTime.Date,
                PagarNaDataVencimentoDaPacela = SugerirVencimentoCheck.Checked,
                ItemDeFormulario = ItemDeFormularioCombo.ObterCodigo<int>(),
                PagarNoContratoPadraoDaFilial = PagarNoContratoPadraoDaFilialCheck.Checked,
                Projeto = ProjetoEdit.Text,
                RestringirProjeto = RestringirProjetoCheck.Checked,
                FinalidadeDocOuTed = _finalidade.ObterSelecionado<FinalidadeDocOuTed>(),
                TipoDeTransferencia = _tipoDeTransferencia.ObterCodigo<int>(),
                AgrupaPorParceiro = _agruparPorParceiro.Checked,
                PermitirRiscoSacado = _permitirRiscoSacado.Checked,
                TaxaAntecipacao = _taxaAntecipacao.Text.To<decimal>()
            };
        }
    }
}
