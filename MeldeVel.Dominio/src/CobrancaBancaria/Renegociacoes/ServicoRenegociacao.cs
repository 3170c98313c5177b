/*
 * Manages renegotiations of bank collections: reading them with their proposals, installments and
 * proposal shares, saving and removing them, turning open documents into installments to
 * renegotiate, printing and emailing PDF reports, and moving them through approval, refusal and
 * cancellation. Reads go through the repositories, and PreencherCombos and the two ObterXPor
 * methods add "code - name" labels on request. Salvar checks the licence, sets the control
 * account, validates, then inserts or updates inside a transaction. Approval and refusal first
 * resolve the user's line in the approval rule in force, then reload the open renegotiations
 * before any write. The filter objects, company and branch lists and settings are held in fields
 * and shared by every call on an instance.
 */
using FluentValidation;
using InventApp.Client;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Ocorrencias;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.CondicoesDePagamento;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.NotasFiscal;
using MeldeVel.Dominio.Sbo.ReconciliacoesInterna;
using MeldeVel.Dominio.Sbo.Vendedores;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RelatorioRenegociacoes;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    public partial class ServicoRenegociacao : IServicoRenegociacao
    {
        /// <summary>
        /// Every write in this class runs in a scope created by Crie and is committed by Complete
        /// as its last step, so an exception before Complete leaves that scope uncompleted.
        /// </summary>
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodasAsRenegociacao _todasAsRenegociacao;
        private readonly ITodasAsRenegociacaoParcela _todasAsParcelaRenegociada;
        private readonly ITodasAsRenegociacaoProposta _todasAsRenegociacaoProposta;
        /// <summary>
        /// These filter instances are shared: ObterFiltros writes each call's values into them and
        /// returns the same objects, so a returned list reflects the values of the latest call.
        /// </summary>
        private readonly IFiltraRenegociacaoPorParceiroId _filtraRenegociacaoPorParceiroId;
        private readonly IFiltraRenegociacaoPorData _filtraRenegociacaoPorData;
        private readonly IFiltraRenegociacaoPorStatus _filtraRenegociacaoPorStatus;
        private readonly ITodosOsParametroCobrancaBoleto _todosOsParametroCobrancaBoleto;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITodosOsParametroCobrancaObjeto _todosOsParametroCobrancaObjeto;
        private readonly ITodosOsParametroCobranca _todosOsParametroCobranca;
        private readonly IInformacoesAmbiente _informacoesAmbiente;
        private readonly IServicoDeDocumentoImpressao _servicoDeDocumentoImpressao;
        private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
        private readonly IValidator<Renegociacao> _validatorDeRenegociacao;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly IServicoDeAdministracaoAprovacaoCobranca _servicoDeAdministracaoAprovacaoCobranca;
        private readonly IServicoDeRenegociacaoParametro _servicoDeRenegociacaoParametro;
        private readonly ITodasAsAssinaturasAprovacaoCobranca _todasAsAssinaturasAprovacaoCobranca;
        private readonly ITodosOsContasAReceberDoSap _todosOsContasAReceberDoSap;
        private readonly ITodasAsNotasFiscalXmlDoSap _todasAsNotasFiscalXmlDoSap;
        private readonly ITodosOsBoletosDeCobranca _todosOsBoletosDeCobranca;
        private readonly ITodasAsRenegociacaoHistorico _todasAsRenegociacaoHistorico;
        private readonly IFiltraRenegociacaoPorIds _filtraRenegociacaoPorIds;
        private readonly IFiltraBoletoCobrancaPorIdDocumento _filtraBoletoCobrancaPorIdDocumento;
        private readonly ITodasAsReconciliacaoInternaSap _todasAsReconciliacaoInternaSap;
        private readonly IFiltraRenegociacaoPorEmpresaId _filtraRenegociacaoPorEmpresaId;
        private readonly IFiltraRenegociacaoPorFilialId _filtraRenegociacaoPorFilialId;
        private readonly ITodosOsDocumentosDoSap _todosOsDocumentosDoSap;
        private readonly ITodosSboVersion _todosSboVersion;
        private readonly IImpressaoDeRelatorioRenegociacao _impressaoDeRelatorioRenegociacao;
        private readonly ITodosOsParceiros _todosOsParceiros;
        private readonly IServicoDeEnvioDeEmail _servicoDeEnvioDeEmail;
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;

        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
        private readonly IServicoLogCadastro _servicoLogCadastro;
        private readonly ITodasAsFormasDePagamento _todasAsFormasDePagamento;
        private readonly ITodosOsContratoBancario _todosOsContratoBancario;
        private readonly ITodosOsVendedoresSap _todosOsVendedoresSap;
        private readonly ITodosOsLancamentoContabilLinhaDoSap _todosOsLancamentoContabilLinhaDoSap;
        /// <summary>
        /// Read once when the service is built; ObterRelatorio takes its PDF DPI flag from here,
        /// using false when it is null.
        /// </summary>
        private readonly ParametroGeral _parametroGerais;
        private readonly ITodasAsContaContabilDoSap _todasContasContabilSap;
        private readonly ITodasConfiguracoesGerais _todasConfiguracoesGerais;
        private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentoContabilDoSap;
        private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
        private readonly ITodasAsRenegociacaoParcelaRateio _todasAsRenegociacaoParcelaRateio;
        private readonly IValidadorDeLicenca _validadorDeLicenca;
        private readonly ConfiguracaoGeral _configuracaoGeral;
        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
        /// <summary>
        /// Message with one placeholder for the process name; ObterAprovacaoDoUsuario fills it with
        /// "renegociação" when no approval rule is in force.
        /// </summary>
        private const string MenagemModeloDeAprovao = "Nenhum modelo de aprovação configurado para {0} no período vigente!";
        /// <summary>
        /// Lower bound for overdue days, the branch filter check, the signature count reset on
        /// refusal and the check for a receivable code on cancellation.
        /// </summary>
        private const int ValorZero = 0;
        /// <summary>
        /// Loaded once in the constructor and used to resolve companies by code for licences,
        /// labels, sellers, reports and cancellations; companies added later are not seen by this
        /// instance.
        /// </summary>
        private readonly List<EmpresaLocal> _empresasLocals;
        private readonly List<Sbo.CondicoesDePagamento.SboCondicaoDePagamento> _condicoesDePagamentos;
        /// <summary>
        /// Branches of the logged company's database only, loaded once; labels and the branch
        /// filter rely on this list.
        /// </summary>
        private readonly List<Filial> _listaDeFilial;

        /// <summary>
        /// Copied into every document filter built by ObterFiltroDocumento, so set it before
        /// calling ObterParcelaParaRenegociarPor.
        /// </summary>
        public bool ChamadoPeloServico { get; set; }

        /// <summary>
        /// Besides storing the dependencies, it queries the repositories right away for all local
        /// companies, payment conditions, the logged company's branches, the general parameters and
        /// the general configuration, so building the service costs several reads.
        /// </summary>
        public ServicoRenegociacao(
            IControleDeTransacao controleDeTransacao,
            ITodasAsRenegociacao todasAsRenegociacao,
            ITodasAsRenegociacaoParcela todasAsParcelaRenegociada,
            ITodasAsRenegociacaoProposta todasAsRenegociacaoProposta,
            IFiltraRenegociacaoPorParceiroId filtraRenegociacaoPorParceiroId,
            IFiltraRenegociacaoPorData filtraRenegociacaoPorData,
            IFiltraRenegociacaoPorStatus filtraRenegociacaoPorStatus,
            ITodosOsParametroCobrancaBoleto todosOsParametroCobrancaBoleto,
            IUsuarioConectado usuarioConectado,
            ITodosOsParametroCobrancaObjeto todosOsParametroCobrancaObjeto,
            ITodosOsParametroCobranca todosOsParametroCobranca,
            IInformacoesAmbiente informacoesAmbiente,
            IServicoDeDocumentoImpressao servicoDeDocumentoImpressao,
            IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
            IValidator<Renegociacao> validatorDeRenegociacao,
            IDataDoServidor dataDoServidor,
            IServicoDeAdministracaoAprovacaoCobranca servicoDeAdministracaoAprovacaoCobranca,
            IServicoDeRenegociacaoParametro servicoDeRenegociacaoParametro,
            ITodasAsAssinaturasAprovacaoCobranca todasAsAssinaturasAprovacaoCobranca,
            ITodosOsContasAReceberDoSap todosOsContasAReceberDoSap,
            IServicoDeEmpresaLocal servicoDeEmpresaLocal,
            ITodasAsNotasFiscalXmlDoSap todasAsNotasFiscalXmlDoSap,
            ITodasAsSboCondicaoDePagamento todasAsSboCondicaoDePagamento,
            ITodosOsBoletosDeCobranca todosOsBoletosDeCobranca,
            ITodasAsRenegociacaoHistorico todasAsRenegociacaoHistorico,
            IFiltraRenegociacaoPorIds filtraRenegociacaoPorIds,
            IFiltraBoletoCobrancaPorIdDocumento filtraBoletoCobrancaPorIdDocumento,
            ITodasAsReconciliacaoInternaSap todasAsReconciliacaoInternaSap,
            IEmpresaLocalLogada empresaLocalLogada,
            ITodasAsFiliais todasAsFiliais,
            IFiltraRenegociacaoPorEmpresaId filtraRenegociacaoPorEmpresaId,
            IFiltraRenegociacaoPorFilialId filtraRenegociacaoPorFilialId,
            ITodosOsDocumentosDoSap todosOsDocumentosDoSap,
            ITodosSboVersion todosSboVersion,
            IImpressaoDeRelatorioRenegociacao impressaoDeRelatorioRenegociacao,
            ITodosOsParceiros todosOsParceiros,
            IServicoDeEnvioDeEmail servicoDeEnvioDeEmail,
            ITodasAsTemplateDeString todasAsTemplateDeString,
            ITodosOsEnumeradores todosOsEnumeradores,
            IBancoDeDadosAddon bancoDeDadosAddon,
            IServicoLogCadastro servicoLogCadastro,
            ITodasAsFormasDePagamento todasAsFormasDePagamento,
            ITodosOsContratoBancario todosOsContratoBancario,
            ITodosOsVendedoresSap todosOsVendedoresSap,
            ITodosOsLancamentoContabilLinhaDoSap todosOsLancamentoContabilLinhaDoSap,
            ITodasAsContaContabilDoSap todasAsContaContabilDoSap,
            IServicoDeParametrosGerais servicoDeParametrosGerais,
            ITodasConfiguracoesGerais todasConfiguracoesGerais,
            ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap,
            IServicoDeContratoBancario servicoDeContratoBancario,
            ITodasAsRenegociacaoParcelaRateio todasAsRenegociacaoParcelaRateio,
            IValidadorDeLicenca validadorDeLicenca, 
            IDetalhesDaEmpresa detalhesDaEmpresa)
        {
            _filtraBoletoCobrancaPorIdDocumento = filtraBoletoCobrancaPorIdDocumento;
            _todasAsReconciliacaoInternaSap = todasAsReconciliacaoInternaSap;
            _filtraRenegociacaoPorEmpresaId = filtraRenegociacaoPorEmpresaId;
            _filtraRenegociacaoPorFilialId = filtraRenegociacaoPorFilialId;
            _todosOsDocumentosDoSap = todosOsDocumentosDoSap;
            _todosSboVersion = todosSboVersion;
            _impressaoDeRelatorioRenegociacao = impressaoDeRelatorioRenegociacao;
            _todosOsParceiros = todosOsParceiros;
            _servicoDeEnvioDeEmail = servicoDeEnvioDeEmail;
            _todasAsTemplateDeString = todasAsTemplateDeString;
            _todosOsEnumeradores = todosOsEnumeradores;
            _filtraRenegociacaoPorIds = filtraRenegociacaoPorIds;
            _servicoDeAdministracaoAprovacaoCobranca = servicoDeAdministracaoAprovacaoCobranca;
            _servicoDeRenegociacaoParametro = servicoDeRenegociacaoParametro;
            _todasAsAssinaturasAprovacaoCobranca = todasAsAssinaturasAprovacaoCobranca;
            _todosOsContasAReceberDoSap = todosOsContasAReceberDoSap;
            _todasAsNotasFiscalXmlDoSap = todasAsNotasFiscalXmlDoSap;
            _todosOsBoletosDeCobranca = todosOsBoletosDeCobranca;
            _todasAsRenegociacaoHistorico = todasAsRenegociacaoHistorico;
            _controleDeTransacao = controleDeTransacao;
            _todasAsRenegociacao = todasAsRenegociacao;
            _todasAsParcelaRenegociada = todasAsParcelaRenegociada;
            _todasAsRenegociacaoProposta = todasAsRenegociacaoProposta;
            _filtraRenegociacaoPorParceiroId = filtraRenegociacaoPorParceiroId;
            _filtraRenegociacaoPorData = filtraRenegociacaoPorData;
            _filtraRenegociacaoPorStatus = filtraRenegociacaoPorStatus;
            _todosOsParametroCobrancaBoleto = todosOsParametroCobrancaBoleto;
            _usuarioConectado = usuarioConectado;
            _todosOsParametroCobrancaObjeto = todosOsParametroCobrancaObjeto;
            _todosOsParametroCobranca = todosOsParametroCobranca;
            _informacoesAmbiente = informacoesAmbiente;
            _servicoDeDocumentoImpressao = servicoDeDocumentoImpressao;
            _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
            _validatorDeRenegociacao = validatorDeRenegociacao;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _empresasLocals = servicoDeEmpresaLocal.ObterTodas();
            _condicoesDePagamentos = todasAsSboCondicaoDePagamento.ObterTodas();
            _listaDeFilial = todasAsFiliais.ObterTodas(empresaLocalLogada.BancoDeDados);
            _bancoDeDadosAddon = bancoDeDadosAddon;
            _servicoLogCadastro = servicoLogCadastro;
            _todasAsFormasDePagamento = todasAsFormasDePagamento;
            _todosOsContratoBancario = todosOsContratoBancario;
            _todosOsVendedoresSap = todosOsVendedoresSap;
            _todosOsLancamentoContabilLinhaDoSap = todosOsLancamentoContabilLinhaDoSap;
            _servicoLogCadastro = servicoLogCadastro;
            _todasContasContabilSap = todasAsContaContabilDoSap;
            _parametroGerais = servicoDeParametrosGerais.Obter();
            _todasContasContabilSap = todasAsContaContabilDoSap;
            _todasConfiguracoesGerais = todasConfiguracoesGerais;
            _todosOsLancamentoContabilDoSap = todosOsLancamentoContabilDoSap;
            _servicoDeContratoBancario = servicoDeContratoBancario;
            _todasAsRenegociacaoParcelaRateio = todasAsRenegociacaoParcelaRateio;
            _validadorDeLicenca = validadorDeLicenca;
            _configuracaoGeral = todasConfiguracoesGerais.Obter();
            _detalhesDaEmpresa = detalhesDaEmpresa;
        }

        /// <summary>
        /// Returns null when the id is not found. The header labels, proposals (with their shares)
        /// and installments are loaded in separate calls, all following the same preencherCombos
        /// flag.
        /// </summary>
        public Renegociacao ObterRenegociacaoPor(int renegociacaoId, bool preencherCombos = false)
        {
            Renegociacao renegociacao = _todasAsRenegociacao.ObterPor(renegociacaoId);
            if (renegociacao == null) return null;
            PreencherCombos(new List<Renegociacao> { renegociacao }, preencherCombos);
            renegociacao.Propostas = ObterPropostasPor(renegociacaoId, preencherCombos);
            renegociacao.ParcelaRenegociadas = ObterParcelaRenegociadaPor(renegociacaoId, preencherCombos);
            
            // Each installment takes the header's control account, replacing whatever the
            // installment repository returned, so the screen shows the account chosen by
            // PreencherContaControle when the renegotiation was saved.
            foreach (var renegociacaoParcela in renegociacao.ParcelaRenegociadas)
            {
                renegociacaoParcela.ContaControle = renegociacao.ContaControle;
                renegociacaoParcela.ContaControleNome = renegociacao.ContaControleNome;
            }
            
            return renegociacao;
        }

        /// <summary>
        /// Returns headers only; unlike the id overload it loads no proposals or installments.
        /// </summary>
        public List<Renegociacao> ObterRenegociacaoPor(FiltroRenegociacao filtroRenegociacao)
        {
            List<IFiltroRenegociacao> filtros = ObterFiltros(filtroRenegociacao);
            List<Renegociacao> renegociacaos = _todasAsRenegociacao.ObterPor(filtros.ToArray());
            PreencherCombos(renegociacaos, filtroRenegociacao.PreencherCombos);
            return renegociacaos;
        }

        /// <summary>
        /// Does nothing for an empty list or when labels are not wanted. Companies are fetched in
        /// one call for all the ids, and lookups that fail leave an empty label rather than
        /// throwing.
        /// </summary>
        public void PreencherCombos(List<Renegociacao> renegociacoes, bool preencherCombos)
        {
            if (!renegociacoes.Any() || !preencherCombos)
                return;

            List<EmpresaLocal> empresasLocais = _servicoDeEmpresaLocal.ObterPor(renegociacoes.Select(c => c.EmpresaId).ToList());
            var listaStatusRenegociacao = _todosOsEnumeradores.ObterTodos<StatusRenegociacaoEnum>();
            // Only receipt forms paid by boleto are loaded, so a renegotiation whose form is of
            // any other kind gets an empty payment label.
            List<FormaDePagamento> formasDePagamento = _todasAsFormasDePagamento.ObterPorTipo(TiposDaFormaDePagamento.Recebimento, MeiosDaFormaDePagamento.Boleto);

            renegociacoes.ForEach(renegociacao =>
            {
                EmpresaLocal empresa = empresasLocais.FirstOrDefault(c => c.Codigo == renegociacao.EmpresaId);
                Filial filial = _listaDeFilial.FirstOrDefault(f => f.Codigo == renegociacao.FilialId);
                // The status enumeration's ID is converted to int before comparing, because
                // StatusId is stored as a number.
                var baseStatus = listaStatusRenegociacao.FirstOrDefault(s => s.ID.To<int>() == renegociacao.StatusId);
                FormaDePagamento formaDePagamento = formasDePagamento.FirstOrDefault(c => c.Codigo == renegociacao.FormaDePagamento);


                renegociacao.EmpresaCombo = empresa != null ? string.Format("{0} - {1}", empresa.Codigo, empresa.NomeDaEmpresa) : string.Empty;
                renegociacao.FilialCombo = filial != null ? string.Format("{0} - {1}", filial.Codigo, filial.NomeDaEmpresa) : string.Empty;
                renegociacao.StatusCombo = baseStatus?.Description ?? string.Empty;
                renegociacao.FormaDePagamentoCombo = formaDePagamento != null ? $"{formaDePagamento.Codigo} - {formaDePagamento.Descricao}" : string.Empty;
               // The partner label is "code - name" and is left empty whenever the name is empty,
               // even if a code is present.
               renegociacao.ParceiroCombo = !string.IsNullOrEmpty(renegociacao.NomeParceiro) ? renegociacao.CodigoParceiro + " - " + renegociacao.NomeParceiro : string.Empty;
            });

        }

        /// <summary>
        /// With a null filter the list is empty, so the repository gets no criteria. Each criterion
        /// is added only when it carries a value: a non-empty partner, a non-zero status, non-empty
        /// id or company lists.
        /// </summary>
        private List<IFiltroRenegociacao> ObterFiltros(FiltroRenegociacao filtroRenegociacao)
        {
            List<IFiltroRenegociacao> filtros = new List<IFiltroRenegociacao>();

            if (filtroRenegociacao == null)
                return filtros;
            
            // Both bounds are truncated with FirstHour, so a final date keeps only its first hour;
            // a date filter is added when either bound is present, and an absent bound is reset
            // to its default on the shared filter.
            if (filtroRenegociacao.DataFinal.HasValue)
                _filtraRenegociacaoPorData.DataDeTermino = filtroRenegociacao.DataFinal.Value.FirstHour();
            else
                _filtraRenegociacaoPorData.DataDeTermino = default;
            if (filtroRenegociacao.DataInicio.HasValue)
                _filtraRenegociacaoPorData.DataDeInicio = filtroRenegociacao.DataInicio.Value.FirstHour();
            else
                _filtraRenegociacaoPorData.DataDeInicio = default;
            if (filtroRenegociacao.DataFinal.HasValue || filtroRenegociacao.DataInicio.HasValue)
                filtros.Add(_filtraRenegociacaoPorData);

            if (!string.IsNullOrEmpty(filtroRenegociacao.ParceiroId))
            {
                _filtraRenegociacaoPorParceiroId.ParceiroId = filtroRenegociacao.ParceiroId;
                filtros.Add(_filtraRenegociacaoPorParceiroId);
            }

            // A status of zero means "any status" and adds no filter.
            if (filtroRenegociacao.StatusId != 00)
            {
                _filtraRenegociacaoPorStatus.StatusId = filtroRenegociacao.StatusId;
                filtros.Add(_filtraRenegociacaoPorStatus);
            }

            // An empty id list adds no filter.
            if (filtroRenegociacao.RenegociacaoIds.Any())
            {
                _filtraRenegociacaoPorIds.RenegociacaoIds = filtroRenegociacao.RenegociacaoIds;
                filtros.Add(_filtraRenegociacaoPorIds);
            }

            if (filtroRenegociacao.EmpresaIds.Any())
            {
                _filtraRenegociacaoPorEmpresaId.EmpresaIds = filtroRenegociacao.EmpresaIds;
                filtros.Add(_filtraRenegociacaoPorEmpresaId);
            }

            // The branch filter is used only when the logged database has more than one branch and
            // a positive branch is asked; with a single branch, filtering would not narrow
            // anything.
            if (_listaDeFilial.Count > 1 && filtroRenegociacao.FilialId > 00)
            {
                _filtraRenegociacaoPorFilialId.FilialId = filtroRenegociacao.FilialId;
                filtros.Add(_filtraRenegociacaoPorFilialId);
            }

            // A serial of zero ends here; otherwise renegotiations are also narrowed to those that
            // hold an installment of that document serial.
            if (filtroRenegociacao.SerialDocumento == 00)
                return filtros;
            
            // The renegotiation ids are taken from the installments of the serial, one per
            // renegotiation through GroupBy; they replace any RenegociacaoIds written into the
            // shared ids filter above.
            _filtraRenegociacaoPorIds.RenegociacaoIds =
                _todasAsParcelaRenegociada.Obter(filtroRenegociacao.SerialDocumento)
                    .GroupBy(c => c.RenegociacaoId).Select(c => c.Key).ToList();

            filtros.Add(_filtraRenegociacaoPorIds);

            return filtros;
        }

        /// <summary>
        /// Order matters: the licence is checked for the installments' companies first, then the
        /// control account is filled so the validator sees it, and ValidateAndThrow stops the save
        /// with an exception on any rule broken.
        /// </summary>
        public void Salvar(Renegociacao renegociacao)
        {
            _validadorDeLicenca.VerificarLicenciamento(ObterEmpresaParaValidaLicenca(renegociacao));
            PreencherContaControle(renegociacao);
            _validatorDeRenegociacao.ValidateAndThrow(renegociacao);
            // A code of zero marks a renegotiation not yet stored; any other code is updated in
            // place, with its children replaced.
            if (renegociacao.Codigo == 00)
                AdicionarRenegociacao(renegociacao);
            else
                AtualizarRenegociacao(renegociacao);
        }

        /// <summary>
        /// Maps each distinct company of the installments to its database and branch for the
        /// licence check; installment companies missing from the constructor-loaded list are
        /// dropped, and no installments give an empty list.
        /// </summary>
        private List<EmpresaLicenciamento> ObterEmpresaParaValidaLicenca(Renegociacao renegociacao)
        {
            var empresaIds = renegociacao.ParcelaRenegociadas
                .Select(p => p.EmpresaId).Distinct().ToList();
            return _empresasLocals.Where(e => empresaIds.Contains(e.Codigo))
                .Select(empresaLocal => new EmpresaLicenciamento {BancoDeDados = empresaLocal.BancoDeDados, CodigoDaFilial = empresaLocal.CodigoDaFilial})
                .ToList();
        }

        /// <summary>
        /// The proposals with their shares of the original instalments; the labels are filled only
        /// when preencherCombos is set.
        /// </summary>
        public List<RenegociacaoProposta> ObterPropostasPor(int renegociacaoId, bool preencherCombos)
        {
            // All shares of the renegotiation come in one query and are split per proposal by
            // PropostaId; a proposal with no shares gets an empty list, not null.
            var propostas = _todasAsRenegociacaoProposta.ObterPor(renegociacaoId);
            var rateios = _todasAsRenegociacaoParcelaRateio.ObterPor(new List<int> { renegociacaoId });
            propostas.ForEach(proposta => proposta.ParcelasRateio = rateios.Where(r => r.PropostaId == proposta.Codigo).ToList());

            if (!preencherCombos || !propostas.Any())
                return propostas;

            // Receipt forms of any payment means are loaded here, unlike PreencherCombos, which
            // keeps only boleto forms.
            var formasDePagamento = _todasAsFormasDePagamento.ObterPorTipo(TiposDaFormaDePagamento.Recebimento);
            propostas.ForEach(proposta =>
            {
                var formaDePagamento = formasDePagamento.FirstOrDefault(f => f.Codigo == proposta.CodigoFormaDePgto);
                // GerarBoleto is stored as an int; only a value equal to the int form of true
                // reads "Sim", any other reads "Não".
                proposta.GerarBoletoCombo = (proposta.GerarBoleto == true.To<int>() ? SimNaoEnum.Sim : SimNaoEnum.Nao).GetDescription();
                proposta.FormaDePgtoCombo = formaDePagamento != null ? $"{formaDePagamento.Codigo} - {formaDePagamento.Descricao}" : string.Empty;
            });
            return propostas;
        }

        /// <summary>
        /// The renegotiated instalments; with preencherCombos each gets "code - name" labels, left
        /// empty when the code is not found.
        /// </summary>
        public List<RenegociacaoParcela> ObterParcelaRenegociadaPor(int renegociacaoId, bool preencherCombos)
        {
            // Returns the raw installments when labels are not asked or the list is empty, saving
            // the lookups below.
            var parcelas = _todasAsParcelaRenegociada.ObterPor(renegociacaoId);
            if (!preencherCombos || !parcelas.Any())
                return parcelas;

            var formasDePagamento = _todasAsFormasDePagamento.ObterPorTipo(TiposDaFormaDePagamento.Recebimento);
            var tiposDeDocumento = _todosOsEnumeradores.ObterTodos<TipoDeDocumentoDeBoletoEnum>();
            var contratos = _todosOsContratoBancario.ObterTodos();
            // Sellers are fetched once per distinct company of the installments instead of once
            // per installment; the dictionary holds a key for each installment's company, so the
            // lookup below finds its key.
            var vendedoresPorEmpresa = parcelas.Select(p => p.EmpresaId).Distinct()
                .ToDictionary(empresaId => empresaId, empresaId => _todosOsVendedoresSap.ObterTodos(_empresasLocals.FirstOrDefault(e => e.Codigo == empresaId)));

            parcelas.ForEach(parcela =>
            {
                var empresa = _empresasLocals.FirstOrDefault(e => e.Codigo == parcela.EmpresaId);
                var filial = _listaDeFilial.FirstOrDefault(f => f.Codigo == parcela.FilialId);
                var formaDePagamento = formasDePagamento.FirstOrDefault(f => f.Codigo == parcela.FormaDePagamento);
                var tipoDeDocumento = tiposDeDocumento.FirstOrDefault(t => t.ID.To<int>() == parcela.TipoDocumento);
                var contrato = contratos.FirstOrDefault(c => c.Codigo == parcela.ContratoId);
                var vendedor = vendedoresPorEmpresa[parcela.EmpresaId].FirstOrDefault(v => v.Codigo == parcela.CodigoVendedor);

                parcela.EmpresaCombo = empresa != null ? $"{empresa.Codigo} - {empresa.NomeDaEmpresa}" : string.Empty;
                parcela.FilialCombo = filial != null ? $"{filial.Codigo} - {filial.NomeDaEmpresa}" : string.Empty;
                parcela.FormaDePagamentoCombo = formaDePagamento != null ? $"{formaDePagamento.Codigo} - {formaDePagamento.Descricao}" : string.Empty;
                // The document-type label uses the installment's own numeric type with the
                // enumeration description, so a type 13 found as "Nota" reads "13 - Nota".
                parcela.TipoDocumentoCombo = tipoDeDocumento != null ? $"{parcela.TipoDocumento} - {tipoDeDocumento.Description}" : string.Empty;
                parcela.ContratoCombo = contrato != null ? $"{contrato.Codigo} - {contrato.Descricao}" : string.Empty;
                parcela.VendedorCombo = vendedor != null ? $"{vendedor.Codigo} - {vendedor.Nome}" : string.Empty;
            });
            return parcelas;
        }

        /// <summary>
        /// The history lines of the renegotiation; with preencherCombos each gets its origin's label.
        /// </summary>
        public List<RenegociacaoHistorico> ObterRenegociacaoHistoricos(int renegociacaoId, bool preencherCombos)
        {
            // Labels come from the description of each line's origin enumeration.
            var historicos = _todasAsRenegociacaoHistorico.ObterPor(renegociacaoId);
            if (preencherCombos)
                historicos.ForEach(historico => historico.OrigemCombo = historico.OrigemOcorrenciaEnum.GetDescription());
            return historicos;
        }

        /// <summary>
        /// Removes just the given installments through the repository, outside any transaction of
        /// this class.
        /// </summary>
        public void RemoverParcelasPor(List<RenegociacaoParcela> parcelas)
        {
            _todasAsParcelaRenegociada.RemoverPor(parcelas);
        }

        /// <summary>
        /// One PDF a partner of a company, through the company's renegotiation layout (the standard
        /// one when it has none), holding each of his renegotiations as stored now with their
        /// installments and proposals; renegotiations not found are left out.
        /// </summary>
        public List<RenegociacaoRelatorio> GerarESalvaRelatorio(List<Renegociacao> renegociacoes)
        {
            // Each renegotiation is read again by code, without labels, so the report shows what
            // is stored and not what the caller holds; codes no longer found are dropped.
            var renegociacoesAtuais = renegociacoes.Select(r => ObterRenegociacaoPor(r.Codigo)).Where(r => r != null).ToList();
            // One report per company and partner pair: renegotiations 12 and 15 of the same
            // partner and company become one file named Renegociacao_12_15.pdf in the temp folder.
            return renegociacoesAtuais.GroupBy(r => new { r.EmpresaId, r.CodigoParceiro }).Select(grupo =>
            {
                var empresaLocal = _empresasLocals.FirstOrDefault(e => e.Codigo == grupo.Key.EmpresaId);
                var parametro = _servicoDeRenegociacaoParametro.ObterPor(grupo.Key.EmpresaId);
                // The partner is looked up in the company's database; when the company is not in
                // the loaded list the database passed is null.
                var parceiro = _todosOsParceiros.ObterPor(grupo.Key.CodigoParceiro, empresaLocal?.BancoDeDados);
                var relatorios = grupo.Select(renegociacao => ObterRelatorio(renegociacao, empresaLocal, parceiro, parametro)).ToList();
                var nomeDoArquivo = Path.Combine(Path.GetTempPath(), $"Renegociacao_{string.Join("_", grupo.Select(r => r.Codigo))}.pdf");
                return new RenegociacaoRelatorio
                {
                    CaminhoRelatorio = _impressaoDeRelatorioRenegociacao.SalvaPdfRelatorioEObterDiretorio(relatorios, nomeDoArquivo, parametro?.LayoutRelatorio?.RelatorioMemoria),
                    Renegociacoes = grupo.ToList(),
                    Parceiro = parceiro,
                    RenegociacaoParametro = parametro,
                    EmpresaLocal = empresaLocal
                };
            }).ToList();
        }

        /// <summary>
        /// The report starts as a property copy of the renegotiation, then receives the company
        /// name and email, the partner's tax id and the DPI flag; each is null or false when its
        /// source is missing.
        /// </summary>
        private RelatorioRenegociacao ObterRelatorio(Renegociacao renegociacao, EmpresaLocal empresaLocal, Parceiro parceiro, RenegociacaoParametro parametro)
        {
            var relatorio = new RelatorioRenegociacao().CopyPropertiesFrom(renegociacao);
            relatorio.NomeDaEmpresa = empresaLocal?.NomeDaEmpresa;
            relatorio.EmailEmpresa = empresaLocal?.Email;
            relatorio.CnpjCpfParceiro = parceiro?.CpfCnpj;
            relatorio.AjustarDpiNoPdf = _parametroGerais?.AjustarDpiNoPdf ?? false;
            // The logo is set only when the company's renegotiation settings hold one, sized by
            // the width and height kept in those settings.
            if (parametro?.LogoEmpresa != null)
                relatorio.LogoEmpresa = new Imagem { Arquivo = parametro.LogoEmpresa.Nome, Conteudo = parametro.LogoEmpresa.Conteudo, Altura = parametro.LogoAltura, Largura = parametro.LogoLargura };
            relatorio.ParcelaRenegociadas = renegociacao.ParcelaRenegociadas.Select(p => new RelatorioRenegociacaoParcela().CopyPropertiesFrom(p)).ToList();
            relatorio.Propostas = renegociacao.Propostas.Select(p => new RelatorioRenegociacaoProposta().CopyPropertiesFrom(p)).ToList();
            return relatorio;
        }

        /// <summary>
        /// Sends each partner his renegotiation reports; returns the partners left without any
        /// recipient.
        /// </summary>
        public List<IParceiroEmail> EnviarEmailRelatorio(List<Renegociacao> renegociacoes)
        {
            // When every renegotiation was dropped no email call is made and an empty list of
            // partners is returned.
            var relatorios = GerarESalvaRelatorio(renegociacoes);
            return relatorios.Any() ? _servicoDeEnvioDeEmail.EnviarEmailRenegociacao(relatorios) : new List<IParceiroEmail>();
        }

        /// <summary>
        /// The control account of the renegotiation: the one of the original documents when the
        /// company's settings ask for it, or when it has none (the validator then requires a single
        /// account); otherwise the renegotiation account of the settings.
        /// </summary>
        private void PreencherContaControle(Renegociacao renegociacao)
        {
            // Settings are looked up by the renegotiation's company; with no installments the
            // first one is null and both account fields end up null.
            var parametro = _servicoDeRenegociacaoParametro.ObterPor(renegociacao.EmpresaId);
            if (parametro == null || parametro.UsarContaControleDocumentoOrigem)
            {
                var parcela = renegociacao.ParcelaRenegociadas.FirstOrDefault();
                renegociacao.ContaControle = parcela?.ContaControle;
                renegociacao.ContaControleNome = parcela?.ContaControleNome;
                return;
            }

            renegociacao.ContaControle = parametro.ContaControleRenegociacao;
            renegociacao.ContaControleNome = parametro.ContaControleRenegociacaoNome;
        }

        /// <summary>
        /// Stores a new renegotiation, open, with its instalments, proposals and their shares in
        /// one transaction.
        /// </summary>
        private void AdicionarRenegociacao(Renegociacao renegociacao)
        {
            // The insert, its installments, proposals and shares share one transaction, so a
            // failure in any of them stops Complete from being reached.
            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                // Only an undefined status becomes Aberta; a status the caller already set is
                // kept.
                if (renegociacao.Status == StatusRenegociacaoEnum.NaoDefinido)
                    renegociacao.Status = StatusRenegociacaoEnum.Aberta;

                // The new code is written back before the children are added, since each
                // installment and proposal takes it as its parent id.
                renegociacao.Codigo = _todasAsRenegociacao.Adicionar(renegociacao);
                AdicionarParcelasEPropostas(renegociacao);
                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// Updates the renegotiation and replaces its instalments, proposals and shares with the
        /// ones it holds now.
        /// </summary>
        private void AtualizarRenegociacao(Renegociacao renegociacao)
        {
            // Shares, proposals and installments are deleted in that order, children first, then
            // inserted again from the object; proposals therefore receive new codes and shares the
            // new proposal codes.
            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                _todasAsRenegociacao.Atualizar(renegociacao);
                _todasAsRenegociacaoParcelaRateio.RemoverPor(new List<int> { renegociacao.Codigo });
                _todasAsRenegociacaoProposta.RemoverPor(renegociacao.Codigo);
                _todasAsParcelaRenegociada.RemoverPor(renegociacao.Codigo);
                AdicionarParcelasEPropostas(renegociacao);
                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// Installments go in one call, while proposals are inserted one at a time because each new
        /// code must be written into its shares before they are stored.
        /// </summary>
        private void AdicionarParcelasEPropostas(Renegociacao renegociacao)
        {
            renegociacao.ParcelaRenegociadas.ForEach(parcela => parcela.RenegociacaoId = renegociacao.Codigo);
            _todasAsParcelaRenegociada.Adicionar(renegociacao.ParcelaRenegociadas);

            foreach (var proposta in renegociacao.Propostas)
            {
                proposta.RenegociacaoId = renegociacao.Codigo;
                proposta.Codigo = _todasAsRenegociacaoProposta.Adiconar(proposta);
                proposta.ParcelasRateio.ForEach(rateio => rateio.PropostaId = proposta.Codigo);
                // Proposals without shares skip the share insert.
                if (proposta.ParcelasRateio.Any())
                    _todasAsRenegociacaoParcelaRateio.Adicionar(proposta.ParcelasRateio);
            }
        }

        /// <summary>
        /// The partner's installments with an open balance, journal entries through their own
        /// query, each as an installment of a renegotiation of the company. With no document
        /// kinds given, every kind a renegotiation takes is searched.
        /// </summary>
        public List<RenegociacaoParcela> ObterParcelaParaRenegociarPor(EmpresaLocal empresaLocal, FiltroRenegociacaoParcela filtro)
        {
            // Journal entries are read apart from the other document types, through the
            // open-entries query.
            var tipoLancamento = (int)ObjetoDeDocumentoEnum.LancamentoContabil;
            // With no types given, every key of ObterTiposDocumento is searched.
            var tipos = filtro.TiposDocumento?.Any() == true ? filtro.TiposDocumento : ObterTiposDocumento().Select(t => t.Key).ToList();
            var documentos = new List<DocumentoImpressao>();

            // All the other types are read in a single query; if only journal entries were asked
            // this query is skipped.
            var tiposDeDocumento = tipos.Where(t => t != tipoLancamento).ToList();
            if (tiposDeDocumento.Any())
                documentos.AddRange(_servicoDeDocumentoImpressao.ObterPor(empresaLocal, ObterFiltroDocumento(empresaLocal, filtro, tiposDeDocumento)));
            if (tipos.Contains(tipoLancamento))
                documentos.AddRange(_servicoDeDocumentoImpressao.ObterPorLcmEmAberto(empresaLocal, ObterFiltroDocumento(empresaLocal, filtro, new List<int> { tipoLancamento })));

            // Each open document becomes an unsaved installment of the company passed in. Both
            // ValorParcela and ValorTotal start at the open balance, while ValorTotalParcela keeps
            // the installment's full amount.
            return documentos.Select(documento => new RenegociacaoParcela
            {
                FilialId = documento.FilialCodigo,
                CodigoParceiro = documento.ParceiroCodigo,
                NomeParceiro = documento.ParceiroNome,
                TipoDocumento = documento.DocumentoTipo,
                DocumentoId = documento.DocumentoId,
                SerialDaNf = documento.NumeroSerial,
                ParcelaId = documento.ParcelaId,
                ValorParcela = documento.SaldoDaParcela,
                ValorTotal = documento.SaldoDaParcela,
                ValorTotalParcela = documento.TotalDaParcela,
                ValorImpostoRetido = documento.ImpostoRetidoNoPagamento,
                DataDocumento = documento.DataDoDocumento,
                DataVencimento = documento.DataVencimento,
                QuantidadeDiasAtraso = Math.Max(ValorZero, (int)(DateTime.Today - documento.DataVencimento.Date).TotalDays),
                FormaDePagamento = string.IsNullOrEmpty(documento.FormaDePagamentoDaParcela) ? documento.FormaDePagamento : documento.FormaDePagamentoDaParcela,
                EmpresaId = empresaLocal.Codigo,
                ContratoId = documento.ContratoId,
                CodigoVendedor = documento.CodigoVendedor,
                MoedaCodigo = documento.MoedaCodigo,
                ContaControle = documento.ContaControle,
                BeneficiarioFinalNome = documento.BeneficiarioFinalNome
            }).ToList();
        }

        /// <summary>
        /// Only installments with a balance above zero are asked for, listed per installment,
        /// between the filter's due dates and for its partner.
        /// </summary>
        private FiltroDocumentoImpressao ObterFiltroDocumento(EmpresaLocal empresaLocal, FiltroRenegociacaoParcela filtro, List<int> tipos)
        {
            var filtroDocumento = new FiltroDocumentoImpressao
            {
                EmpresaLocal = empresaLocal,
                ParceiroCodigo = filtro.CodigoCliente,
                DataVencimentoInicial = filtro.DataVencientoDe,
                DataVencimentoFinal = filtro.DataVencimentoAte,
                Tipos = tipos,
                ExibirParcelas = true,
                ComSaldoDaParcela = ComSaldoDaParcelaEnum.MaiorQueZero,
                PreencherCombos = filtro.PrenecherCombos,
                ChamadoPeloServico = ChamadoPeloServico
            };
            // A positive branch restricts the query to that branch; zero or less leaves the branch
            // open.
            if (filtro.FilialId > ValorZero)
                filtroDocumento.CodigosFilial = new List<int> { filtro.FilialId };
            return filtroDocumento;
        }

        /// <summary>
        /// The proposals just worked out keep the due date, payment form and slip flag that the
        /// caller sent for the same installment number.
        /// </summary>
        public void AtualizarDadosPropostaCasoNecessario(List<RenegociacaoProposta> propostasEnviadas, Renegociacao renegociacao)
        {
            // Does nothing when the caller sent no proposals.
            if (propostasEnviadas == null || !propostasEnviadas.Any())
                return;

            // Proposals are matched by ParcelaId, and with repeated numbers the first one sent
            // wins; unmatched proposals keep what was worked out.
            renegociacao.Propostas.ForEach(proposta =>
            {
                var propostaEnviada = propostasEnviadas.FirstOrDefault(p => p.ParcelaId == proposta.ParcelaId);
                if (propostaEnviada == null)
                    return;

                // A due date left at DateTime.MinValue and an empty payment code count as "not
                // sent" and keep the worked-out values, while GerarBoleto is always taken from the
                // sent proposal.
                if (propostaEnviada.DataVencimento != DateTime.MinValue)
                    proposta.DataVencimento = propostaEnviada.DataVencimento;
                if (!string.IsNullOrEmpty(propostaEnviada.CodigoFormaDePgto))
                    proposta.CodigoFormaDePgto = propostaEnviada.CodigoFormaDePgto;
                proposta.GerarBoleto = propostaEnviada.GerarBoleto;
            });
        }

        /// <summary>
        /// The connected user signs the open renegotiations within the limit of his line of the
        /// company's approval rule in force; those that reach the rule's number of signatures are
        /// approved, the others stay in progress.
        /// </summary>
        public void AprovarRenegociacao(EmpresaLocal empresaLocal, List<Renegociacao> renegociacoes, string motivo)
        {
            // Throws when no rule is in force or the user has no line in it, and when none of the
            // selection is open or in progress.
            var (admAprovacao, admAprovacaoLinha) = ObterAprovacaoDoUsuario(empresaLocal);
            var renegociacoesAbertas = ObterRenegociacoesAbertas(renegociacoes);

            // One renegotiation above the user's limit blocks the whole batch: with a limit of
            // 10000 and a renegotiation of 12000, the exception lists its code and nothing is
            // signed.
            var renegociacoesForaDoLimite = renegociacoesAbertas.Where(r => r.ValorTotalRenegociado > admAprovacaoLinha.ValorLimite).ToList();
            if (renegociacoesForaDoLimite.Any())
                throw new Exception($"Erro: As renegociações [{string.Join(",", renegociacoesForaDoLimite.Select(r => r.Codigo))}] estão acima do valor limite do usuário [{admAprovacaoLinha.Usuario}]!");

            var codigos = renegociacoesAbertas.Select(r => r.Codigo.ToString()).ToList();
            // Signatures are keyed by the renegotiation code as a string, so the codes are
            // converted before looking up what this user already signed.
            var jaAssinadas = _todasAsAssinaturasAprovacaoCobranca.ObterPor(codigos, admAprovacaoLinha.Usuario).Select(a => a.DocumentoId).ToList();
            var paraAssinar = renegociacoesAbertas.Where(r => !jaAssinadas.Contains(r.Codigo.ToString())).ToList();
            // If the user already signed every selected renegotiation, the call fails instead of
            // doing nothing.
            if (!paraAssinar.Any())
                throw new Exception($"Erro: As renegociações selecionadas já foram assinadas pelo usuário [{admAprovacaoLinha.Usuario}]!");
            // The codes returned by ObterRenegociacaoAssinaturas become Aprovada and the others
            // signed now become EmAndamento.
            var aprovadas = ObterRenegociacaoAssinaturas(paraAssinar, admAprovacao, admAprovacaoLinha).Select(r => r.Codigo).ToList();

            // One timestamp is shared by all signatures of this call.
            var agora = DateTime.Now;
            var assinaturas = paraAssinar.Select(r => new AssinaturasAprovacaoCobranca { Usuario = admAprovacaoLinha.Usuario, DataAssinatura = agora, DocumentoId = r.Codigo.ToString() }).ToList();
            paraAssinar.ForEach(r => r.Status = aprovadas.Contains(r.Codigo) ? StatusRenegociacaoEnum.Aprovada : StatusRenegociacaoEnum.EmAndamento);

            // Status, signatures and history are written together in one transaction.
            using (var transacao = _controleDeTransacao.Crie())
            {
                _todasAsRenegociacao.Atualizar(paraAssinar);
                _todasAsAssinaturasAprovacaoCobranca.Adicionar(assinaturas);
                _todasAsRenegociacaoHistorico.Incluir(ObterHistoricos(paraAssinar, RenegociacaoOrigemOcorrenciaEnum.Aprovacao, motivo));
                transacao.Complete();
            }
        }

        /// <summary>
        /// An approver of the company's rule in force refuses the open renegotiations; their
        /// signatures count starts again.
        /// </summary>
        public void ReprovarRenegociacao(EmpresaLocal empresaLocal, List<Renegociacao> renegociacoes, string motivo)
        {
            // The result is discarded; the call only makes the method throw when no rule is in
            // force or the user is not an approver in it.
            ObterAprovacaoDoUsuario(empresaLocal);
            var renegociacoesAbertas = ObterRenegociacoesAbertas(renegociacoes);
            renegociacoesAbertas.ForEach(r =>
            {
                // Refused renegotiations have their signature count reset to zero.
                r.Status = StatusRenegociacaoEnum.Recusada;
                r.QuantidadeAssinaturas = ValorZero;
            });

            using (var transacao = _controleDeTransacao.Crie())
            {
                _todasAsRenegociacao.Atualizar(renegociacoesAbertas);
                _todasAsRenegociacaoHistorico.Incluir(ObterHistoricos(renegociacoesAbertas, RenegociacaoOrigemOcorrenciaEnum.Reprovacao, motivo));
                transacao.Complete();
            }
        }

        /// <summary>
        /// Refuses the renegotiations as read now; the receivable an approved one produced in the
        /// ERP is cancelled there first.
        /// </summary>
        public void CancelarRenegociacao(List<Renegociacao> renegociacoes, string motivo)
        {
            // Each renegotiation is read again by code and any status is accepted; codes not found
            // are skipped.
            var renegociacoesAtuais = renegociacoes.Select(r => _todasAsRenegociacao.ObterPor(r.Codigo)).Where(r => r != null).ToList();

            // A positive receivable code means one was created in the ERP; it is cancelled there
            // when found, company by company, before and outside the local transaction below.
            renegociacoesAtuais.Where(r => r.CodigoContaAReceber > ValorZero).ToList().ForEach(r =>
            {
                var empresaLocal = _empresasLocals.FirstOrDefault(e => e.Codigo == r.EmpresaId);
                var contaAReceber = _todosOsContasAReceberDoSap.ObterPor(r.CodigoContaAReceber, empresaLocal);
                if (contaAReceber != null)
                    _todosOsContasAReceberDoSap.Cancelar(contaAReceber, empresaLocal);
            });

            // Cancelled renegotiations take the Recusada status, the same one used for refusal,
            // and the history origin tells the two apart.
            renegociacoesAtuais.ForEach(r => r.Status = StatusRenegociacaoEnum.Recusada);

            using (var transacao = _controleDeTransacao.Crie())
            {
                _todasAsRenegociacao.Atualizar(renegociacoesAtuais);
                _todasAsRenegociacaoHistorico.Incluir(ObterHistoricos(renegociacoesAtuais, RenegociacaoOrigemOcorrenciaEnum.Cancelamento, motivo));
                transacao.Complete();
            }
        }

        /// <summary>
        /// Removes the renegotiation with its shares, proposals, installments and history.
        /// </summary>
        public void RemoverPor(Renegociacao renegociacao)
        {
            // Children are removed first (shares, proposals, installments, history) and the header
            // last, all in one transaction.
            using (var transacao = _controleDeTransacao.Crie())
            {
                _todasAsRenegociacaoParcelaRateio.RemoverPor(new List<int> { renegociacao.Codigo });
                _todasAsRenegociacaoProposta.RemoverPor(renegociacao.Codigo);
                _todasAsParcelaRenegociada.RemoverPor(renegociacao.Codigo);
                _todasAsRenegociacaoHistorico.RemoverPor(renegociacao.Codigo);
                _todasAsRenegociacao.RemoverPor(renegociacao);
                transacao.Complete();
            }
        }

        /// <summary>
        /// The rule is the one in force for the company; the user's line is matched by the
        /// connected user name, and a missing rule, a null line list or no matching line each raise
        /// an exception.
        /// </summary>
        private (AdministracaoAprovacaoCobranca, AdministracaoAprovacaoCobrancaLinha) ObterAprovacaoDoUsuario(EmpresaLocal empresaLocal)
        {
            var admAprovacao = _servicoDeAdministracaoAprovacaoCobranca.ObterAdmAprovacaoDataVigenciaAtual(empresaLocal)
                               ?? throw new Exception(string.Format(MenagemModeloDeAprovao, "renegociação"));
            var admAprovacaoLinha = admAprovacao.Linhas?.FirstOrDefault(l => l.Usuario == _usuarioConectado.UserName)
                                    ?? throw new Exception($"Erro: Usuário [{_usuarioConectado.UserName}] não tem permissão para aprovar ou reprovar renegociações!");
            return (admAprovacao, admAprovacaoLinha);
        }

        /// <summary>
        /// The renegotiations as stored now, of those only the ones still open or in progress.
        /// </summary>
        private List<Renegociacao> ObterRenegociacoesAbertas(List<Renegociacao> renegociacoes)
        {
            // Two queries, one per status, joined with open ones first; codes in neither status
            // are dropped without notice, and an empty result throws.
            var codigos = renegociacoes.Select(r => r.Codigo).ToList();
            var abertas = _todasAsRenegociacao.ObterPor(codigos, StatusRenegociacaoEnum.Aberta);
            abertas.AddRange(_todasAsRenegociacao.ObterPor(codigos, StatusRenegociacaoEnum.EmAndamento));
            if (!abertas.Any())
                throw new Exception("Erro: Nenhuma renegociação selecionada está aberta ou em andamento!");
            return abertas;
        }

        /// <summary>
        /// One line per renegotiation with the origin, code and new status, and " Motivo: ..." only
        /// when a reason is given, for example "... da renegociação [7] - Status [...] Motivo:
        /// prazo". Each line records the connected user and the current time.
        /// </summary>
        private List<RenegociacaoHistorico> ObterHistoricos(List<Renegociacao> renegociacoes, RenegociacaoOrigemOcorrenciaEnum origem, string motivo) =>
            renegociacoes.Select(r => new RenegociacaoHistorico
            {
                RenegociacaoId = r.Codigo,
                OrigemOcorrenciaEnum = origem,
                Ocorrencia = $"{origem.GetDescription()} da renegociação [{r.Codigo}] - Status [{r.Status.GetDescription()}]{(string.IsNullOrEmpty(motivo) ? string.Empty : $" Motivo: {motivo}")}",
                UsuarioProcesso = _usuarioConectado.UserName,
                DataProcesso = DateTime.Now
            }).ToList();
    }
}
