/*
 * Registers a payment forecast (a Boleto) for the payment service, and holds the service's
 * constructor. The constructor stores every collaborator in a field. It also reads the payment
 * parameters, the general parameters and the company details once, and keeps them as snapshots
 * that the rest of the partial class shares. Incluir runs these steps in order: it checks the
 * license, fills in the third-party beneficiary, resolves the bank contract, fills in the taxpayer
 * CNPJ and runs the validators. It then derives the SAP payable, builds the payment and checks for
 * a duplicate. Finally it includes the payment through the SAP path or the local path, and records
 * the occurrences. PreencherDadosBeneficiarioPagamento is public and runs as part of Incluir.
 */
using System;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Dominio.Sbo.PropriedadeDados;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Extensoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Takes every repository, filter, validator and service by injection and assigns each to a
        /// field without a null check. Three of the parameters are read during construction (the
        /// parameters, the general parameters and the company details), so building an instance
        /// already reaches those sources, and their results are fixed for the life of the instance.
        /// </summary>
        public ServicoDePagamento(
            ITodosOsBoletos todosOsBoletos,
            ITodasAsContasAPagar todasContasAPagar,
            IValidator<Boleto> validatorDePagamento,
            ITodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto todasAsFormasDePgot,
            ITodosOsContratos todosOsContratos,
            IControleDeTransacao controleDeTransacao,
            ITodasAsTransacoesDeStatusDeBaixa todasAsTransacoesDeStatusDeBaixa,
            ITodasOcorrenciasDoPagamento todasOcorrenciasDoPagamento,
            IValidator<MeioDePagamentoBoleto> validatorDeMeiodePagamento,
            IUsuarioConectado usuarioConectado,
            IValidator<MeioDePagamentoTransferencia> validadorDeTransferencia,
            ITodasAsConfiguracaoesDeBancos todasAsConfiguracaoesDeBancos,
            ITodasAsFormasDePagamentoDoContratoDePagamento todasAsFormasDePagamentoDoContratoDePagamento,
            ITodosOsTiposDeMeioDePgto todosOsTiposDeMeioDePgto,
            ITodosOsParceiros todosOsParceiros,
            ITodasAsContasBancariasDoParceiro todasAsContasBancariasDoParceiro,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento filtroFormaDePagamentoBancoComMeioDePagamentoPorMeio,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia filtroFormaDePagamentoBancoComMeioDePagamentoPorTipo,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmento,
            ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento,
            ITodasAsFinalidadesDeTedOuDoc todasAsFinalidadesDeTedOuDoc,
            IDataDoServidor dataDoServidor,
            IServicoDeTransferenciaEntreConta servicoDeTransferenciaEntreConta,
            IServicoDeParcela servicoDeParcela,
            ITodasAsTaxaDeCambio todasAsTaxaDeCambio,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            ITodosOsDetalhesDoFeriado todosOsDetalhesDoFeriado,
            ITodosOsParametros todosOsParametros,
            ITodosOsParceiroContato todosOsParceiroContato,
            ITodasAsFiliais todasAsFiliais,
            IEmpresaLogada empresaLogada,
            IServicoDeTransferenciaParaCliente servicoDeTransferenciaParaCliente,
            IFiltroPorChave filtroPorChave,
            ITodasAsParcelas todasAsParcelas,
            ITodosOsPagamento todosOsPagamento,
            IValidator<MeioDePagamentoPixQrCode> validadorMeioPagamentoPixQrCode,
            IServicoDoContrato servicoDoContrato,
            ITodosOsBancos todosOsBancos,
            IServicoDeParceiro servicoDeParceiro,
            IServicoDeSboCentroDeCusto servicoDeSboCentroDeCusto,
            ITodosOsContaPagarDoSap todosOsContaPagarDoSap,
            ITodosOsContasAReceberDoSap todosOsContasAReceberDoSap,
            IValidator<PagamentoManual> validatorPagamentoManual,
            ITodosOsAdiantamentoFornecedor todosOsAdiantamentoFornecedor,
            ITodasAsParcelasDosDocumentosDoSap todasAsParcelasDosDocumentosDoSap,
            IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial,
            ITodosSboVersion todosSboVersion,
            ITodasAsTemplateDeString todasAsTemplateDeString,
            IFiltroBoletoPorFilial filtroBoletoPorFilial,
            IFiltroBoletoPorVencimento filtroBoletoPorVencimento,
            IFiltroBoletoPorFornecedor filtroBoletoPorFornecedor,
            IFiltroBoletoPorContrato filtroBoletoPorContrato,
            IFiltroBoletoPorTipoPagamento filtroBoletoPorTipoPagamento,
            IFiltroBoletoPorFormaDePagamentoBanco filtroBoletoPorFormaDePagamentoBanco,
            IFiltroBoletoPorCodigoDeBarras filtroBoletoPorCodigoDeBarras,
            IFiltroBoletoPorProjeto filtroBoletoPorProjeto,
            IFiltroBoletoPorSituacao filtroBoletoPorSituacao,
            IFiltroBoletoPorStatus filtroBoletoPorStatus,
            IFiltroBoletoPorIds filtroBoletoPorIds,
            IFiltroBoletoPorMeiosDePagamento filtroBoletoPorMeiosDePagamento,
            IFiltroBoletoPorGeradoPeloAddOn filtroBoletoPorGeradoPeloAddOn,
            IFiltroBoletoPorProtocoloPagamentoOnline filtroBoletoPorProtocoloPagamentoOnline,
            IFiltroBoletoPorGrupoParceiro filtroBoletoPorGrupoParceiro,
            ITodasAsPropriedadeDadoUsuario todasAsPropriedadeDadoUsuario,
            ITodosOsDonosDoDocumentoDoSap todosOsDonosDoDocumentoDoSap,
            ITodosOsParametrosGerais todosOsParametrosGerais,
            ITodosOsUsuariosSbo todosOsUsuariosSbo,
            ITodaValidacaoGeracaoPrevisaoPagamento todaValidacaoGeracaoPrevisaoPagamento ,
            ITodosOsPagamentoParcela todosOsPagamentoParcela,
            IFiltroPagamentoPorFilial filtroPagamentoPorFilial,
            IFiltroPagamentoPorVencimento filtroPagamentoPorVencimento,
            IFiltroPagamentoPorParceiro filtroPagamentoPorParceiro,
            IFiltroPagamentoPorContrato filtroPagamentoPorContrato,
            IFiltroPagamentoPorTipoPagamento filtroPagamentoPorTipoPagamento,
            IFiltroPagamentoPorFormaDePagamentoBanco filtroPagamentoPorFormaDePagamentoBanco,
            IFiltroPagamentoPorCodigoDeBarras filtroPagamentoPorCodigoDeBarras,
            IFiltroPagamentoPorProjeto filtroPagamentoPorProjeto,
            IFiltroPagamentoPorSituacao filtroPagamentoPorSituacao,
            IFiltroPagamentoPorStatus filtroPagamentoPorStatus,
            IFiltroPagamentoPorIds filtroPagamentoPorIds,
            IFiltroPagamentoPorMeiosDePagamento filtroPagamentoPorMeiosDePagamento,
            IFiltroPagamentoPorGeradoPeloAddOn filtroPagamentoPorGeradoPeloAddOn,
            IFiltroPagamentoPorProtocoloPagamentoOnline filtroPagamentoPorProtocoloPagamentoOnline,
            IFiltroPagamentoPorGrupoParceiro filtroPagamentoPorGrupoParceiro,
            ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa,
            IServicoVencimentoDiaUtil servicoVencimentoDiaUtil,
            ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap,
            ITodosOsLancamentoPagamento todosOsLancamentoPagamento,
            ITodosTipoSegmentoDeBoleto todosTipoSegmentoDeBoleto,
            ITodosOsTiposDeBoleto todosOsTiposDeBoleto,
            IServicoDeFilial servicoDeFilial,
            ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
            ITodosTipoDeTransferencia todosTipoDeTransferencia,
            IValidadorDeLicenca validadorDeLicenca,
            IEmpresaDoSapConectada empresaDoSapConectada,
            IInformacoesAmbiente informacoesAmbiente,
            IServicoDeAutorizacaoDePeriodoContabil servicoDeAutorizacaoDePeriodoContabil
           )
        {
            _todosOsBoletos = todosOsBoletos;
            _todasContasAPagar = todasContasAPagar;
            _validatorDePagamento = validatorDePagamento;
            // The parameter todasAsFormasDePgot is the link repository between payment forms and
            // payment-means types, and it is stored under the field name that says so.
            _todosOsVinculosDeFormaDePgtoETipoDeMeioDePgto = todasAsFormasDePgot;
            _todosContratos = todosOsContratos;
            _controleDeTransacao = controleDeTransacao;
            _todasAsTransacoesDeStatusDeBaixa = todasAsTransacoesDeStatusDeBaixa;
            _todasOcorrenciasDoPagamento = todasOcorrenciasDoPagamento;
            _validatorDeMeiodePagamento = validatorDeMeiodePagamento;
            _usuarioConectado = usuarioConectado;
            _validadorDeTransferencia = validadorDeTransferencia;
            _todasAsConfiguracaoesDeBancos = todasAsConfiguracaoesDeBancos;
            _todasAsFormasDePagamentoDoContratoDePagamento = todasAsFormasDePagamentoDoContratoDePagamento;
            _todosOsTiposDeMeioDePgto = todosOsTiposDeMeioDePgto;
            _todosOsParceiros = todosOsParceiros;
            _todasAsContasBancariasDoParceiro = todasAsContasBancariasDoParceiro;
            _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeio = filtroFormaDePagamentoBancoComMeioDePagamentoPorMeio;
            _filtroFormaDePagamentoBancoComMeioDePagamentoPorTipo = filtroFormaDePagamentoBancoComMeioDePagamentoPorTipo;
            _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmento = filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmento;
            _todosOsTiposDeFormasDePagamentoBanco = todosOsTiposDeFormasDePagamentoBanco;
            _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento = todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento;
            _todasAsFinalidadesDeTedOuDoc = todasAsFinalidadesDeTedOuDoc;
            _dataDoServidor = dataDoServidor;
            _servicoDeTransferenciaEntreConta = servicoDeTransferenciaEntreConta;
            _servicoDeParcela = servicoDeParcela;
            _todasAsTaxaDeCambio = todasAsTaxaDeCambio;
            // Must stay above the company-details read further down, because that read goes
            // through this field and would fail on a null field if the order were swapped.
            _detalhesDaEmpresa = detalhesDaEmpresa;
            _todosOsDetalhesDoFeriado = todosOsDetalhesDoFeriado;
            _todosOsParceiroContato = todosOsParceiroContato;
            _todasAsFiliais = todasAsFiliais;
            _empresaLogada = empresaLogada;
            _servicoDeTransferenciaParaCliente = servicoDeTransferenciaParaCliente;
            _filtroPorChave = filtroPorChave;
            _todasAsParcelas = todasAsParcelas;
            _todosOsPagamento = todosOsPagamento;
            _validadorMeioPagamentoPixQrCode = validadorMeioPagamentoPixQrCode;
            _servicoDoContrato = servicoDoContrato;
            _todosOsBancos = todosOsBancos;
            _servicoDeParceiro = servicoDeParceiro;
            _servicoDeSboCentroDeCusto = servicoDeSboCentroDeCusto;
            _todosOsContaPagarDoSap = todosOsContaPagarDoSap;
            _todosOsContasAReceberDoSap = todosOsContasAReceberDoSap;
            _validatorPagamentoManual = validatorPagamentoManual;
            _todosOsAdiantamentoFornecedor = todosOsAdiantamentoFornecedor;
            _todasAsParcelasDosDocumentosDoSap = todasAsParcelasDosDocumentosDoSap;
            _filtraContratoBancarioDePagamentoPorFilial = filtraContratoBancarioDePagamentoPorFilial;
            _todosSboVersion = todosSboVersion; 
            _todasAsTemplateDeString = todasAsTemplateDeString; 
            _filtroBoletoPorFilial = filtroBoletoPorFilial;
            _filtroBoletoPorVencimento = filtroBoletoPorVencimento;
            _filtroBoletoPorFornecedor = filtroBoletoPorFornecedor;
            _filtroBoletoPorContrato = filtroBoletoPorContrato;
            _filtroBoletoPorTipoPagamento = filtroBoletoPorTipoPagamento;
            _filtroBoletoPorFormaDePagamentoBanco = filtroBoletoPorFormaDePagamentoBanco;
            _filtroBoletoPorCodigoDeBarras = filtroBoletoPorCodigoDeBarras;
            _filtroBoletoPorProjeto = filtroBoletoPorProjeto;
            _filtroBoletoPorSituacao = filtroBoletoPorSituacao;
            _filtroBoletoPorStatus = filtroBoletoPorStatus;
            _filtroBoletoPorIds = filtroBoletoPorIds;
            _filtroBoletoPorMeiosDePagamento = filtroBoletoPorMeiosDePagamento;
            _filtroBoletoPorGeradoPeloAddOn = filtroBoletoPorGeradoPeloAddOn;
            _filtroBoletoPorProtocoloPagamentoOnline = filtroBoletoPorProtocoloPagamentoOnline;
            _filtroBoletoPorGrupoParceiro = filtroBoletoPorGrupoParceiro;
            _todasAsPropriedadeDadoUsuario = todasAsPropriedadeDadoUsuario;
            _todosOsDonosDoDocumentoDoSap = todosOsDonosDoDocumentoDoSap;
            _todosOsUsuariosSbo = todosOsUsuariosSbo;
            _todaValidacaoGeracaoPrevisaoPagamento = todaValidacaoGeracaoPrevisaoPagamento;
            _todosOsPagamentoParcela = todosOsPagamentoParcela;
            _filtroPagamentoPorFilial = filtroPagamentoPorFilial;
            _filtroPagamentoPorVencimento = filtroPagamentoPorVencimento;
            _filtroPagamentoPorParceiro = filtroPagamentoPorParceiro;
            _filtroPagamentoPorContrato = filtroPagamentoPorContrato;
            _filtroPagamentoPorTipoPagamento = filtroPagamentoPorTipoPagamento;
            _filtroPagamentoPorFormaDePagamentoBanco = filtroPagamentoPorFormaDePagamentoBanco;
            _filtroPagamentoPorCodigoDeBarras = filtroPagamentoPorCodigoDeBarras;
            _filtroPagamentoPorProjeto = filtroPagamentoPorProjeto;
            _filtroPagamentoPorSituacao = filtroPagamentoPorSituacao;
            _filtroPagamentoPorStatus = filtroPagamentoPorStatus;
            _filtroPagamentoPorIds = filtroPagamentoPorIds;
            _filtroPagamentoPorMeiosDePagamento = filtroPagamentoPorMeiosDePagamento;
            _filtroPagamentoPorGeradoPeloAddOn = filtroPagamentoPorGeradoPeloAddOn;
            _filtroPagamentoPorProtocoloPagamentoOnline = filtroPagamentoPorProtocoloPagamentoOnline;
            _filtroPagamentoPorGrupoParceiro = filtroPagamentoPorGrupoParceiro;
            _todasAsContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
            _servicoVencimentoDiaUtil = servicoVencimentoDiaUtil;
            // The payment-parameters repository is kept as a field and is also read immediately
            // below, so callers can choose between the snapshot and a fresh read.
            _todosOsParametros = todosOsParametros;
            // Snapshot of the payment parameters taken once at construction; parameters changed
            // later are not seen by this instance.
            _parametrosPagamento = todosOsParametros.Obter();
            // The general-parameters repository is only used here and is not kept, so the general
            // parameters can be read only once, through this snapshot.
            _parametroGeral = todosOsParametrosGerais.Obter();
            // Company details read with a null argument and cached; Incluir uses the
            // MultiplasFiliaisAtivada flag from this cached value to pick the taxpayer branch.
            _detalheDaEmpresa = _detalhesDaEmpresa.Obter(null);
            _todosOsLancamentosContabil = todosOsLancamentoContabilDoSap;
            _todosOsLancamentoPagamento = todosOsLancamentoPagamento;
            _todosTipoSegmentoDeBoleto = todosTipoSegmentoDeBoleto;
            _todosOsTiposDeBoleto = todosOsTiposDeBoleto;
            _servicoDeFilial = servicoDeFilial;
            _todosOsSboItensDeFormulario = todosOsSboItensDeFormulario;
            _todosTipoDeTransferencia = todosTipoDeTransferencia;
            _validadorDeLicenca = validadorDeLicenca;
            _empresaDoSapConectada = empresaDoSapConectada;
            _informacoesAmbiente = informacoesAmbiente;
            _servicoDeAutorizacaoDePeriodoContabil = servicoDeAutorizacaoDePeriodoContabil;
        }

        /// <summary>
        /// Copies the authorized CNPJ/CPF, its type and the contact's first name from the
        /// beneficiary contact into the forecast. It looks up that contact by
        /// BeneficiarioDePagamento among the partner's contacts. When no partner is passed, a
        /// minimal partner is built from the forecast's CardCode and CardName. Throws when the
        /// contact is missing, or when the contact is marked as beneficiary but has no authorized
        /// document.
        /// </summary>
        public void PreencherDadosBeneficiarioPagamento(Boleto previsao, Parceiro parceiro = null)
        {
            // Does nothing when there is no beneficiary code (zero or negative), or when
            // InscricaoTerceiro is already filled, so a forecast that already has beneficiary data
            // keeps it on a second call.
            if (previsao.BeneficiarioDePagamento <= 0 || !string.IsNullOrEmpty(previsao.InscricaoTerceiro)) return;

            if (parceiro == null)
            {
                // The partner built here always has exactly one element in Contatos (the lookup by
                // beneficiary code), so the reload below never runs for it.
                parceiro = new Parceiro
                {
                    Codigo = previsao.CardCode,
                    RazaoSocial = previsao.CardName,
                    Contatos = [_todosOsParceiroContato.ObterPor(previsao.BeneficiarioDePagamento, null)]
                };
            }

            // Only runs for a partner supplied by the caller with an empty contact list; in that
            // case it loads all contacts for the partner's code.
            if (!parceiro.Contatos.Any())
            {
                parceiro.Contatos = _todosOsParceiroContato.ObterPor([parceiro.Codigo]);
            }

            // Matches the contact code against the beneficiary code, so a partner whose contacts
            // don't include that code ends in the exception below.
            var contato = parceiro.Contatos.FirstOrDefault(x => x.Codigo == previsao.BeneficiarioDePagamento);

            if (contato == null)
            {
                throw new Exception(
                    $"Erro: Beneficiário / Contato de código [{previsao.BeneficiarioDePagamento}] nào encontrado para o parceiro" +
                    $" [{previsao.CardCode} - {previsao.CardName}] da previsão de pagamento número [{previsao.BoeKey}] ");
            }

            // A contact not flagged as payment beneficiary gets third-party type -1, and
            // InscricaoTerceiro stays empty. Because the field is still empty, a later call will
            // redo the lookup.
            if (contato.BeneficiarioPagamento == false)
            {
                previsao.TipoInscricaoTerceiro = -1;
                return;
            }

            // Symbols are removed and the value trimmed before the emptiness check, so a document
            // made only of punctuation, such as "./-", counts as missing and throws.
            if (string.IsNullOrEmpty(contato.CnpjCpfAutorizado?.RemovaSimbolos()?.Trim()))
            {
                throw new Exception(
                    $"Erro: Beneficiário / Contato [{contato.Codigo} - {contato.NomeDoContato}] do parceiro [{previsao.CardCode} - {previsao.CardName}]" +
                    $" da previsão de pagamento número [{previsao.BoeKey}] sem CNPJ/CPF autorizado!");
            }

            previsao.BeneficiarioDePagamento = previsao.BeneficiarioDePagamento;
            // The inscription type is derived from the authorized document as stored, and it must
            // be set before the next line, which formats the document according to that type.
            previsao.TipoInscricaoTerceiro = (int)contato.CnpjCpfAutorizado.ObterTipoInscricao();
            previsao.InscricaoTerceiro = previsao.TipoInscricaoTerceiro.FormatarInscricaoCnpjCpf(contato.CnpjCpfAutorizado);
            // The third-party name comes from PrimeiroNome, while the error message above uses
            // NomeDoContato.
            previsao.NomeDoTerceiro = contato.PrimeiroNome;
        }

        /// <summary>
        /// Includes a payment forecast and returns the key produced by the inclusion. The forecast
        /// is filled in, validated and checked for duplicates before anything is written. Either
        /// the SAP branch returns its own result, or the payment is included locally and
        /// occurrences are recorded.
        /// </summary>
        public int Incluir(Boleto previsaoPagamento)
        {
            // The license is checked first, against the companies of the forecast's installments,
            // so an unlicensed company fails before the forecast is changed.
            _validadorDeLicenca.VerificarLicenciamento(ObterEmpresasParaValidarLicenca(previsaoPagamento.Parcelas));

            // Called without a partner, so the beneficiary contact is looked up directly by its
            // code.
            PreencherDadosBeneficiarioPagamento(previsaoPagamento);
            // Runs before the 500-character cut further down, so the length check applies to the
            // observation after this cleanup.
            RemoverQuebraDeLinhaObservacao(previsaoPagamento);

            // The contract attached to the forecast wins; the lookup by CodigoDoContrato is used
            // only when none is attached, and the method throws if both give nothing.
            ContratoBancarioDePagamento contrato = previsaoPagamento.Contrato
                                                   ?? _todosContratos.ObterPor(previsaoPagamento.CodigoDoContrato);

            if (contrato is null) throw new Exception("Contrato bancário de pagamento não informado!");

            // Runs before the validators, so the PIX data they check is the updated one.
            AtualizaDadosDoPixDoMeioDePagamento(previsaoPagamento);

            // All branches are loaded even when the tax branch below does not run.
            var filiais = _todasAsFiliais.ObterTodas();

            // The taxpayer CNPJ is filled in only for tax payments that arrive without one; a CNPJ
            // supplied by the caller is kept.
            if (previsaoPagamento.TipoDePagamentoBancoEnum == TipoDePagamentoBanco.TipoDePagamentoBancoEnum.Tributo && string.IsNullOrEmpty(previsaoPagamento.CnpjContribuinte))
            {
                var parcela = previsaoPagamento.Parcelas.FirstOrDefault();

                // With multiple branches disabled, the first branch is used. Otherwise the branch
                // with the first installment's branch code is used. With no installments, parcela
                // is null and no branch matches, so null is passed on.
                var filial = !_detalheDaEmpresa.MultiplasFiliaisAtivada ? filiais.FirstOrDefault() : filiais.FirstOrDefault(f => f.Codigo == parcela?.CodigoDaFilial);

                previsaoPagamento.CnpjContribuinte = ObterCnpjDoContribuinte(filial);

                // The CNPJ is copied into the payment means: the boleto means gets it with symbols
                // removed, the tax-without-barcode means gets it unchanged, and any other means is
                // left untouched.
                switch (previsaoPagamento.MeioDePagamento)
                {
                    case MeioDePagamentoBoleto meioDePagamentoBoleto:
                        meioDePagamentoBoleto.CnpjContribuinte = previsaoPagamento.CnpjContribuinte.RemovaSimbolos();
                        break;
                     case MeioDePagamentoTributoSemCodigoDeBarra meioDePagamentoTributoSemCodigoDeBarra:
                         meioDePagamentoTributoSemCodigoDeBarra.CnpjContribuinte = previsaoPagamento.CnpjContribuinte;
                         break;
                }
            }

            // Three validations run in sequence: the forecast, its payment means, then the custom
            // forecast-generation check when it applies. A failure stops inclusion before the
            // status and user are set.
            ValidateAndThrow(previsaoPagamento);
            previsaoPagamento.MeioDePagamento.ValidateAndThrow();
            ExecutarValidacaoCustomizadaGeracaoPrevisaoPagamentoSeNecessario(previsaoPagamento);
            // Uses the resolved contract to decide whether the forecast must wait for approval,
            // before the status is set below.
            AtualizarSituacaoBoletoParaAguardandoAprovacaoCasoNecessario(contrato, previsaoPagamento);

            // The SAP payable supplies the branch code and the payment method assigned to the
            // forecast a few lines down.
            var contaAPagarBoletoSap = ObtemContasAPagarAPartirDoPagamento(previsaoPagamento, contrato);

            // The partner group comes from the first installment and falls back to 0 when there
            // are no installments or the installment list is null.
            previsaoPagamento.GrupoParceiro = previsaoPagamento.Parcelas?.FirstOrDefault()?.GrupoParceiro ?? 0;
            previsaoPagamento.BoeStatusEnum = BoletoStatus.Gerado;
            previsaoPagamento.ListaDeOcorrenciasDoPagamento = previsaoPagamento.ListaDeOcorrenciasDoPagamento;
            // Observations longer than 500 characters are cut; for example, 620 characters keep
            // the first 500. A null observation stays null, because the null-conditional length
            // makes the comparison false.
            previsaoPagamento.Observacao = previsaoPagamento.Observacao?.Length > 500 ? previsaoPagamento.Observacao.Substring(0, 500) : previsaoPagamento.Observacao;
            previsaoPagamento.Contrato = contrato;
            previsaoPagamento.Usuario = ObterUsuarioDoProcesso();
            // Branch and payment method are overwritten with the SAP payable's values, whatever
            // the caller set.
            previsaoPagamento.CodigoDaFilial = contaAPagarBoletoSap.CodigoDaFilial;
            previsaoPagamento.PayMethCod = contaAPagarBoletoSap.FormaDePagamentoDoBoleto;

            // Built only after all the fields above are set, because the payment is derived from
            // the forecast's current state.
            var pagamento = ObterPagamento(previsaoPagamento);

            // The duplicate check runs before either inclusion path, so an existing payment stops
            // the process before any write.
            ChecarSePagamentoJaExiste(pagamento);

            // When the SAP branch handles the inclusion, its result is returned at once, and the
            // local inclusion and occurrence recording below are skipped.
            if (IncluirPagamentoDoSap(previsaoPagamento, contaAPagarBoletoSap, contrato, pagamento, out var retorno))
                return retorno;

            // Local inclusion of the built payment, with false as the second argument; its return
            // value is the method's result.
            retorno = IncluirPagamento(pagamento, false);

            // A forecast that already has a positive key keeps it; only a forecast without a key
            // takes the value returned by the inclusion.
            if (previsaoPagamento.BoeKey <= 0)
                previsaoPagamento.BoeKey = retorno;

            // Occurrences are recorded for this single forecast after its key has been settled.
            IncluirOcorreciaNoPagamento([
                previsaoPagamento
            ]);

            return retorno;
        }
    }
}
