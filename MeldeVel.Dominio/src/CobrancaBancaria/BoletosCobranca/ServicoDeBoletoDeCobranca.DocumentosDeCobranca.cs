/*
 * Builds one DocumentoCobranca per BoletoDeCobranca for the remittance, printing, test, generation
 * and recalculation modes. It first stores the mode flags on the service and lazily loads the
 * configuration, then resolves the companies of the boletos and checks licensing when needed.
 * Partners, grouped installments, protest instructions, per-company assignors, source documents,
 * credentials and holidays are loaded once, so the per-boleto loop only looks them up. Each boleto
 * is mapped from contract, account and boleto fields, then adjusted by a long chain of helpers
 * whose order matters because later steps read or overwrite what earlier ones set. A failing
 * boleto is rethrown unless ChamadoPeloServico is set, in which case it is logged and left out of
 * the result.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.CredenciamentosExterno;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.BoletoApi;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Conciliacao.Arquivos;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Returns the documents in boleto order, but not always one per boleto: boletos that fail
        /// ValidaDadosFiscaisOuEnderecosParaEnviarEmail are skipped, and so are failing boletos
        /// when running under the service. The mode flags select which steps run: ehGeracao and
        /// ehRecalculo skip the partner, fine and protest-instruction loading, ehRecalculo stops
        /// each boleto after a few value fields, and ehRemessa enables fiscal validation and
        /// invoice data. clientesDoContrato is only passed on to PreencherIdDaRecorrencia.
        /// </summary>
        public List<DocumentoCobranca> ObterDocumentosDeCobranca(ContratoBancario contrato,
         IContaCorrenteCobranca contaCorrente,
         List<BoletoDeCobranca> boletosDeCobranca,
         EmpresaLocal empresaLocal = null,
         bool ehRemessa  = false, bool ehImpressao  = false, bool ehTeste  = false, bool ehGeracao  = false,
         bool ehRecalculo  = false,  List<ContratoBancarioIdentificacaoClienteNoBanco> clientesDoContrato = null)
        {

            // These flags go into instance properties, so each call overwrites the values left by
            // the previous one; the loop below reads EhRemessa and EhRecalculo from these
            // properties, while ehImpressao and ehTeste are used only as parameters.
            EhRemessa = ehRemessa;
            EhGeracao = ehGeracao;
            EhRecalculo = ehRecalculo;

            // Both values are cached on the instance and loaded only on the first call; the
            // parameters fall back to a new ParametroGeral when Obter returns null, so
            // AjustarDpiNoPdf can be read later without a null check, while the configuration gets
            // no such fallback.
            if (_configuracaoGeral == null) _configuracaoGeral = _servicoDeConfiguracoesGerais.Obter();
            if (_parametrosGerais == null) _parametrosGerais = _servicoDeParametrosGerais.Obter() ?? new ParametroGeral();

            var documentoDeCobrancas = new List<DocumentoCobranca>();
            // These two lists start empty and are filled only by
            // PreencherDocumentosComCampoUsuario; they are later reused for the remittance
            // documents and passed to Instrucoes for every boleto.
            var documentosDoSap = new List<DocumentoDoSap>();
            var lancamentosContabil = new List<LancamentoContabil>();

            // The companies are resolved once from the boletos and the optional empresaLocal;
            // inside the loop empresaLocal is then reassigned per boleto from this list.
            var empresas = this.ObterListaDeEmpresasLocalDosBoletos(boletosDeCobranca, empresaLocal);
            // Licensing is checked only for remittance or generation and only on interactive
            // calls, with each company reduced to its branch code and database.
            if ((ehRemessa| ehGeracao) && !ChamadoPeloServico)
            {
              
                _validadorDeLicenca.VerificarLicenciamento(
                    empresas.Select(o => new EmpresaLicenciamento() { CodigoDaFilial = o.CodigoDaFilial, BancoDeDados = o.BancoDeDados }).ToList());
            }

            // The empty defaults are what generation and recalculation work with, because both
            // skip the loading block below, and their loop paths never reach the partner lookup
            // that reads the dictionary.
            var parceiroDicionario = new Dictionary<int, List<Parceiro>>();
            var todasAsMultas = new List<BoletoDeCobrancaParcela>();
            var todasAsInstrucoes = new List<InstrucaoDeProtestoDoParceiro>();
            if ((!ehGeracao && !ehRecalculo))
            {
                // The dictionary is keyed by an int that the loop later builds either from the
                // boleto Codigo or from EmpresaId, depending on the configuration flags.
                parceiroDicionario = this.ObterDadosDosParceirosDosBoletos(boletosDeCobranca, empresas, ehTeste, contrato);
                // The grouped installments feed VerificaBoletosAgrupados and the Demonstrativo
                // template inside the loop.
                todasAsMultas = this.ObterParcelasDeBoletosAgrupados(boletosDeCobranca);
                if (contrato.ConsiderarMultaJurosDoDocumento)
                {
                    // Only when the contract takes fine and interest from the document are the
                    // source documents and accounting entries loaded here; otherwise both lists
                    // stay empty.
                    this.PreencherDocumentosComCampoUsuario(boletosDeCobranca, empresas, documentosDoSap, lancamentosContabil);
                }
                // All protest instructions of the contract are read once; ObterInstrucaoDeProtesto
                // picks the one for each boleto's partner inside the loop.
                todasAsInstrucoes = _todasAsInstrucaoDeProtestoDoParceiro.ObterTodasPor(contrato.Codigo);
            }
            // These three steps run in every mode; when no external credential is returned, the
            // assignor's IdCredenciamento is left untouched in the loop.
            PreencherIdentificacaoClienteNoBancoDoContrato(contrato, boletosDeCobranca);
            PreencherEmpresaDoContratoSeNecessario(contrato);
            var credenciamentoExterno = ObterCredenciamentoExternoSeNecessario(contrato);

            // Maps company Codigo to that company's assignor; Dictionary.Add throws if two
            // companies share a Codigo.
            var dicionarioCendenteEmpresa = new Dictionary<int, IEntidadeBancaria>();
            // The map is filled when the contract uses the branch's fiscal data in printing, test
            // or remittance, or whenever EhBancoDaycoval holds for the account's bank, because
            // both the assignor swap and AtribuiSacadorAvalistaDaycoval read it.
            if ((contrato.UsarDadoFiscalFilialNotaNoBoleto && (ehImpressao || ehTeste || EhRemessa)) ||
                _servicoDeContratoBancario.EhBancoDaycoval(contaCorrente.Banco))
            {
                empresas.ForEach(empresa =>
                {
                    var cedenteEmpresa = _servicoDeContaCorrente.ObterCedenteEmpresa(empresa);
                    dicionarioCendenteEmpresa.Add(empresa.Codigo, cedenteEmpresa);
                });
            }

            // Outside remittance this list stays empty and only feeds
            // PreencherModeloDaNotaDoBoleto; in remittance the documents already loaded at the
            // fine/interest step are reused, and a fresh query runs only when that list is empty.
            var documentos = new List<DocumentoDoSap>();
            if (ehRemessa)
            {
                documentos = documentosDoSap;
                if (!documentosDoSap.Any())
                {
                    documentos = this.ObterDocumentosDoSap(boletosDeCobranca, empresas);
                }
            }
            // Credentials and holidays are fetched once per call; the holiday table comes from the
            // company details returned by Obter(null) and drives the business-day protest dates.
            var credenciamentos = _todosOsCredenciamentoExterno.ObterTodos();
            var feriados = _todosOsDetalhesDoFeriado.ObterTodosPor(_detalhesDaEmpresa.Obter(null).CodigoDaTabelaDeFeriado);
            // Each boleto is processed inside its own try block so that, under the service, one
            // bad boleto does not stop the others.
            foreach (var boletoDeCobranca in boletosDeCobranca)
            {
                try
                {

                    // Overwrites the parameter with the company of this boleto; FirstOrDefault
                    // yields null when no company has this EmpresaId.
                    empresaLocal = empresas.FirstOrDefault(e => e.Codigo == boletoDeCobranca.EmpresaId);

                    var vencimentoInformado = this.ObterDataDocumentoBoleto(boletoDeCobranca, contrato, contaCorrente);
                    // The two layout classes are instantiated only to read their code identifiers;
                    // legado is true only when the contract's VersaoApi equals the API code and
                    // its LayoutDeRemessa equals the layout code.
                    var apiSicrediId =
                        new Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10.
                            RegistroBoletoOnlineSicrediApiV1().CodigoApi;
                    var boletoApiId =
                        new MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.BoletoApi.
                            BancoSicrediCobLayoutBoletoApi
                            ().CodigoDoLayout;
                    var legado = contrato.VersaoApi == apiSicrediId && contrato.LayoutDeRemessa == boletoApiId;
                    // Initial values come from three sources: contract settings, the account
                    // (convenio, assignor, wallet) and the boleto itself. DiasProtesto is
                    // ProtestarEmDias only for ProtestarENegativar and 0 otherwise,
                    // NumeroDaParcela is ParcelaId as text, and CodigoModeloDaNota falls back to
                    // ModeloDaNota.ToString() when the boleto has no code.
                    var documentoDeCobranca = new DocumentoCobranca
                    {
                        TipoEmissaoDistribuicaoTituloEnum = contrato.TipoEmissaoDistribuicaoTituloEnum,
                        BancoGeraNossoNumero = contrato.BancoGeraNossoNumero,
                        Aceito = contrato.Aceite,
                        SiglaMoeda = contrato.SimboloDaMoeda,
                        TipoDocumento = contrato.EspecieDeDocumento,
                        DataDocumento = vencimentoInformado,
                        DataVencimento = boletoDeCobranca.DataVencimento,
                        DataProcessamento = boletoDeCobranca.DataDocumento,
                        NumeroControle = boletoDeCobranca.NumeroDeControle,
                        CodigoConvenio = contaCorrente.CodigoConvenio,
                        LocalPagamento = contrato.LocalDoPagamento,
                        MoedaEstrangeira = boletoDeCobranca.MoedaEstrangeira,
                        ContaCorrenteCedente = contaCorrente.ContaCedente.Copy<IIdentificacaoDaContaCorrente>() as
                                               IIdentificacaoDaContaCorrente,
                        Cedente = contaCorrente.Cedente,
                        ValorAbatimento = boletoDeCobranca.ValorDeAbatimento,
                        CendenteDifBoleto = contrato.CedenteArquivoDiferenteBoleto,
                        ContaCedente = contrato.ContaCedenteRemessa,
                        AgenciaCedente = contrato.AgenciaCedenteRemessa,
                        DataGeracaoBoleto = boletoDeCobranca.DataGeracaoBoleto,
                        MensagemDeProtesto = contrato.MensagemDeProtesto,
                        MultaEmPercentual = contrato.MultaEmPercentual,
                        JurosEmPercentul = contrato.MultaEmPercentual,
                        GerarRegistroNotaFiscalNaRemessa = contrato.GerarRegistroNotaFiscalNaRemessa,
                        AplicarJurosAposDiaDoVencimento = contrato.AplicarJurosAposDiaDoVencimento,
                        AplicarMultaAposDiaDoVencimento = contrato.AplicarMultaAposDiaDoVencimento,
                        DescontoFinanceiro = boletoDeCobranca.DescontoFinanceiro,
                        QrCodePix = boletoDeCobranca.QrCodePix,
                        LinkUrlPix = boletoDeCobranca.LinkUrlPix,
                        TxIdPix = boletoDeCobranca.TxIdPix,
                        ProtestoNegativacao = contrato.TipoProtestoNegativacaoEnum,
                        DiaLimitePagamento = contrato.DiaLimitePagamento,
                        ChavePix = contrato.ChavePix,
                        ModalidadeDeBoleto = boletoDeCobranca.ModalidadeEnum,
                        TipoCobrancaEnum=boletoDeCobranca.TipoCobrancaEnum,
                        DiasProtesto =
                                contrato.TipoProtestoNegativacaoEnum ==
                                TipoProtestoNegativacaoEnum.ProtestarENegativar ? contrato.ProtestarEmDias : 0,
                        GerarQrCodePix = contrato.GerarQrCodePix,
                        TipoChavePix = contrato.TipoChavePix,
                        Carteira = contaCorrente.Carteira.Codigo,
                        ParcelamentoCartao = boletoDeCobranca.ParcelamentoCartao,
                        InformacaoCobranca = boletoDeCobranca.InformacaoCobranca,
                        ValorJurosPorAtraso = boletoDeCobranca.JurosPorAtraso,
                        BoletoIdentificadoPor = contrato.BoletoIdentificadoPorEnum,
                        NossoNumeroCorrespondente = boletoDeCobranca.NossoNumeroCorrespondente,
                        AjustarDpiNoPdf = _parametrosGerais.AjustarDpiNoPdf,
                        ModeloDaNota = PreencherModeloDaNotaDoBoleto(documentos, boletoDeCobranca),
                        CodigoModeloDaNota = boletoDeCobranca.CodigoModeloDaNota ?? boletoDeCobranca.ModeloDaNota.ToString(),
                        ChaveBoletoApi = boletoDeCobranca.ChaveBoletoApi,
                        TipoDataBaixa = contrato.TipoDataBaixaRetorno,
                        NumeroDaParcela = boletoDeCobranca.ParcelaId.ToString()
                    };

                    // The stored typeable line is carried over only for the legado combination of
                    // API version and layout.
                    if (legado)
                    {
                        documentoDeCobranca.LinhaDigitavel = boletoDeCobranca.LinhaDigitavel;
                    }
                    PreencherIdDaRecorrencia(documentoDeCobranca, boletoDeCobranca, clientesDoContrato);
                    // At this point the document's Cedente is the same reference taken from
                    // contaCorrente.Cedente in the initializer.
                    if (credenciamentoExterno != null) documentoDeCobranca.Cedente.IdCredenciamento = credenciamentoExterno.IdExterno;
                    
                    // For the EhBradesco bank while printing, the multi-wallet individualized
                    // electronic modality is replaced by the contract's modality, and the wallet
                    // comes from the contract licence of that modality; FirstOrDefault returns
                    // null when no licence matches it.
                    if (_servicoDeContratoBancario.EhBradesco(contrato.BancoNumero) & ehImpressao)
                    {
                        if (documentoDeCobranca.ModalidadeDeBoleto ==
                                ModalidadeDeBoletoEnum.BoletoEletronicoIndividualizadoVariasCarteira)
                        {
                            documentoDeCobranca.ModalidadeDeBoleto =
                                contrato.ModalidadeEnum;
                            var licencaBoleto = contrato.Licencas.FirstOrDefault(x => x.ModalidadeEnum == contrato.ModalidadeEnum);
                            documentoDeCobranca.Carteira = licencaBoleto.CarteiraCodigo;

                        }
                    }
                    // The return-linked account is only meaningful for the Vinculado modality, so
                    // other modalities leave it unset.
                    if (documentoDeCobranca.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.Vinculado)
                        documentoDeCobranca.ContaVinculadaRetorno = boletoDeCobranca.ContaVinculadaRetorno;

                    if (!ehGeracao)
                    {
                        // Every contract custom field becomes a name/value pair on the document,
                        // except during generation.
                        contrato.CampoCustomizados.ForEach(c =>
                        {
                            documentoDeCobranca.MeusCampos.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos()
                            {
                                Nome = c.Descricao,
                                Valor = c.Valor
                            });
                        });
                    }

                    // Except for EhSantander accounts, the carnê installment number is ParcelaId
                    // clamped to at least 1: ParcelaId 0 or -5 becomes 1, while 3 stays 3.
                    if (!_servicoDeContratoBancario.EhSantander(contaCorrente.Banco))
                    {
                        documentoDeCobranca.NumeroDaParcelaDoCarne = boletoDeCobranca.ParcelaId;
                        if (documentoDeCobranca.NumeroDaParcelaDoCarne < 1)
                        {
                            documentoDeCobranca.NumeroDaParcelaDoCarne = 1;
                        }
                    }

                    // Recalculation takes a short path: only currency conversion, discount,
                    // rebate, other charges and NossoNumero are refreshed, and the boleto is added
                    // without partner, instruction or protest processing. A positive discount gets
                    // the due date as its limit date.
                    if (EhRecalculo)
                    {
                        VerificaBoletoComMoedaEstrangeira(boletoDeCobranca, documentoDeCobranca, empresaLocal, contaCorrente);
                        documentoDeCobranca.ValorDesconto = boletoDeCobranca.Desconto;
                        if (documentoDeCobranca.ValorDesconto > 0)
                        {
                            documentoDeCobranca.DataLimiteDesconto = boletoDeCobranca.DataVencimento;
                        }
                        documentoDeCobranca.ValorAbatimento = boletoDeCobranca.ValorDeAbatimento;
                        documentoDeCobranca.ValorOutrosAcrescimos = boletoDeCobranca.OutrasTaxas;
                        documentoDeCobranca.NossoNumero = boletoDeCobranca.NossoNumero;
                        documentoDeCobrancas.Add(documentoDeCobranca);
                        continue;
                    }
                    // The assignor is replaced by the one of this boleto's company; outside
                    // remittance contaCorrente.Cedente is also overwritten, so the account object
                    // passed in keeps the assignor of the last boleto that reached this step.
                    if (contrato.UsarDadoFiscalFilialNotaNoBoleto && (ehImpressao || ehTeste || EhRemessa))
                    {
                        // FirstOrDefault on a dictionary returns a default KeyValuePair when no
                        // key matches, so Cedente becomes null instead of an exception being
                        // raised.
                        var cedenteEmpresa = dicionarioCendenteEmpresa.FirstOrDefault(x => x.Key == empresaLocal.Codigo).Value;
                        documentoDeCobranca.Cedente = cedenteEmpresa;
                        documentoDeCobranca.UsarDadoFiscalFilialNota = contrato.UsarDadoFiscalFilialNotaNoBoleto;
                        if (!ehRemessa)
                            contaCorrente.Cedente = cedenteEmpresa;
                    }

                    // Stays null during generation, and the later helpers that take parceiro
                    // receive that null.
                    Parceiro parceiro = null;

                    if (!ehGeracao)
                    {
                        // Since && binds tighter than || and the ternary is lowest, the key is the
                        // boleto Codigo when document address/fiscal data is on and either both
                        // the consolidator and PN-address flags are off, or the PN-address flag is
                        // on; otherwise it is EmpresaId. Example: Usar=true, Consolidador=false,
                        // DefinirPn=false gives Codigo; Usar=true, Consolidador=true,
                        // DefinirPn=false gives EmpresaId; Usar=false always gives EmpresaId.
                        var chaveBuscaParceiros =
                       _configuracaoGeral.UsarEnderecoEDadosFiscaisDoDocumento &&
                       !_configuracaoGeral.UsarConsolidadorDocumentoComoPagadorBoleto &&
                       !_configuracaoGeral.DefinirDadosPagadorDoBoletoNoEnderecoPn ||
                       _configuracaoGeral.UsarEnderecoEDadosFiscaisDoDocumento &&
                       _configuracaoGeral.DefinirDadosPagadorDoBoletoNoEnderecoPn ? boletoDeCobranca.Codigo : boletoDeCobranca.EmpresaId;

                        var parceiros = parceiroDicionario.FirstOrDefault(x => x.Key == chaveBuscaParceiros).Value;
                        // The partner is matched by ParceiroCodigo within the list for the key
                        // above, and the Copy2 result is what the steps below modify.
                        parceiro = parceiros.FirstOrDefault(p => p.Codigo == boletoDeCobranca.ParceiroCodigo).Copy2();
                        // With the consolidator acting as payer, a partner with no linked partner
                        // gets the partner from the same list whose code is
                        // BeneficiarioFinalCodigo, which can be null when none matches.
                        if (_configuracaoGeral.UsarConsolidadorDocumentoComoPagadorBoleto)
                        {
                            if(parceiro != null && parceiro.ParceiroVinculado == null)
                            {
                                var parceiroVinculado = parceiros.FirstOrDefault(x=>x.Codigo == boletoDeCobranca.BeneficiarioFinalCodigo);
                                parceiro.ParceiroVinculado = parceiroVinculado;
                            }
                        }
                        // A missing partner aborts this boleto; the outer catch rethrows it
                        // interactively or logs it under the service.
                        if (parceiro == null)
                            throw new Exception("Parceiro [" + boletoDeCobranca.ParceiroCodigo + "] não encontrado no SAP");
                        // Under the service fiscal data is validated here with the flag true;
                        // remittance validates again below with false.
                        if (ChamadoPeloServico) ValidarDadosFiscaisParceiro(parceiro.DadosFiscais, parceiro, true);
                        PreencherDadosInscricaoParceiroCasoNecessario(parceiro, boletoDeCobranca);
                        // A partner failing this check is skipped silently: no document is
                        // produced and no error is raised.
                        if (!ValidaDadosFiscaisOuEnderecosParaEnviarEmail(parceiro, boletoDeCobranca))
                        {
                            continue;
                        }
                        // The partner email is attached here only when the contract generates the
                        // client-email CSV; the bank-email case is handled after the emission type
                        // is settled.
                        if (contrato.GerarArquivoCsvEmailClienteRemessa) AtribuirEmailDoParceiroAoDocumento(documentoDeCobranca, parceiro);
                        PreencherDadosDoSacado(contrato, ehRemessa, parceiro, documentoDeCobranca, credenciamentos);

                        // The contract's emission/distribution type is kept only when it agrees
                        // with who emits the boleto: Banco keeps BancoEmiteEnviaEmail or
                        // BancoEmiteEnvia, and Empresa keeps EmpresaEmiteEnvia or
                        // EmpresaEmiteBancoEnvia. The assignments in each case set the same value
                        // back; the effect is the tipoDeEmissaoMantido flag.
                        var tipoDeEmissao = ObtemQuemEmiteBoleto(contrato, parceiro, empresaLocal);
                        var tipoDeEmissaoMantido = false;
                        switch (tipoDeEmissao)
                        {
                            case BoletoGeradoPorEnum.Banco:
                                {
                                    if (documentoDeCobranca.TipoEmissaoDistribuicaoTituloEnum ==
                                        TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnviaEmail)
                                    {
                                        documentoDeCobranca.TipoEmissaoDistribuicaoTituloEnum =
                                            TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnviaEmail;
                                        tipoDeEmissaoMantido = true;
                                        break;
                                    }
                                    if (documentoDeCobranca.TipoEmissaoDistribuicaoTituloEnum ==
                                        TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnvia)
                                    {
                                        documentoDeCobranca.TipoEmissaoDistribuicaoTituloEnum =
                                            TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnvia;
                                        tipoDeEmissaoMantido = true;
                                        break;
                                    }
                                    break;
                                }
                            case BoletoGeradoPorEnum.Empresa:
                                {
                                    if (documentoDeCobranca.TipoEmissaoDistribuicaoTituloEnum ==
                                        TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteEnvia)
                                    {
                                        documentoDeCobranca.TipoEmissaoDistribuicaoTituloEnum =
                                            TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteEnvia;
                                        tipoDeEmissaoMantido = true;
                                        break;
                                    }
                                    if (documentoDeCobranca.TipoEmissaoDistribuicaoTituloEnum ==
                                        TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteBancoEnvia)
                                    {
                                        documentoDeCobranca.TipoEmissaoDistribuicaoTituloEnum =
                                            TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteBancoEnvia;
                                        tipoDeEmissaoMantido = true;
                                        break;
                                    }
                                    break;
                                }
                        }

                        // Any other combination falls back to EmpresaEmiteEnvia; for example, a
                        // contract set to BancoEmiteEnvia whose emitter resolves to Empresa ends
                        // up as EmpresaEmiteEnvia.
                        if (!tipoDeEmissaoMantido)
                            documentoDeCobranca.TipoEmissaoDistribuicaoTituloEnum = TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteEnvia;
                        // BancoEnviaBoletoPorEmail is read only after the emission type above is
                        // settled, and an email set at the CSV step is not replaced.
                        if (documentoDeCobranca.BancoEnviaBoletoPorEmail && documentoDeCobranca.EmailCliente == null) AtribuirEmailDoParceiroAoDocumento(documentoDeCobranca, parceiro);
                        // These bank-specific adjustments run in this order on the same document,
                        // each reading what the earlier ones set.
                        VerificaBoletosAgrupados(boletoDeCobranca, todasAsMultas);
                        VerificaSeEhBancoDaycovalOuSicoOb(contrato, contaCorrente, documentoDeCobranca, ehRemessa);
                        VerificaSafraCorrespondeBradesco(contaCorrente, boletoDeCobranca, documentoDeCobranca);
                        VerificaDataDeJurosMoraParaBancoSicoob(contaCorrente, documentoDeCobranca);
                        RemoverUsoDoBancoParaBradescoBeldeLorBanrisul(contrato, contaCorrente, documentoDeCobranca, ehRemessa);
                        RemoverCodigoCipPadraoParaBradesco(contaCorrente, documentoDeCobranca, ehRemessa);
                        AtribuiSacadorAvalista(contrato, documentoDeCobranca, ehRemessa);
                        AtribuiSacadorAvalistaDaycoval(contrato, documentoDeCobranca, contaCorrente, empresaLocal, dicionarioCendenteEmpresa, ehRemessa);
                        AtribuirProtestoCustomizado(contaCorrente, contrato, documentoDeCobranca);
                        AtribuirCodigoParaBaixaDevolucao(contrato, documentoDeCobranca, contaCorrente);

                        // Remittance validates fiscal data and payment address and fills debit
                        // account and credit split. When DesconsiderarBoletosInconsistentesRemessa
                        // is off the exception propagates to the outer catch; when on, the boleto
                        // is flagged with the error message and its document is still added.
                        if (EhRemessa)
                        {
                            try
                            {
                                ValidarDadosFiscaisParceiro(parceiro.DadosFiscais, parceiro, false);
                                ValidarEnderecoDePagamentoDoParceiro(parceiro.EnderecoPadraoPagamento, parceiro);
                                ObterAgenciaEContaParaDebito(contrato, boletoDeCobranca, documentoDeCobranca, contaCorrente, parceiro);
                                PreencherRateioDeCreditoSeNecessario(contrato, documentoDeCobranca, boletoDeCobranca);
                            }
                            catch (Exception e)
                            {
                                if (_configuracaoGeral != null && !_configuracaoGeral.DesconsiderarBoletosInconsistentesRemessa)
                                    throw;
                                boletoDeCobranca.ErroAoEnviarRemessa = true;
                                boletoDeCobranca.MensagemErroRemessa = e.Message;
                            }
                        }
                    }

                    // Runs in every mode except recalculation, including generation.
                    AtribuirTipoDeOperacaoParaBancoDoNordeste(contaCorrente, documentoDeCobranca);

                    // The document number comes from the grouping helper, but the next two blocks
                    // replace it with NumeroDeControle for remittances identified by NossoNumero
                    // on EhCaixa accounts (layout equal to LayoutCaixaSigcb240 or containing
                    // LayoutCaixaCnab240 in upper case) or on EhBanrisul accounts.
                    documentoDeCobranca.NumeroDocumento =
                    ChecaBoletosAgrupadosUsuarioDoNumeroDeDocumento(contrato, boletoDeCobranca, empresaLocal);

                    if ((_servicoDeContratoBancario.EhCaixa(contaCorrente.Banco) && (contrato.LayoutDeRemessa.Equals(
                        LayoutCaixaSigcb240) || contrato.LayoutDeRemessa.ToUpper().Contains(LayoutCaixaCnab240))) & ehRemessa && contrato.BoletoIdentificadoPorEnum == BoletoIdentificadoPorEnum.NossoNumero)
                    {
                        documentoDeCobranca.NumeroDocumento = boletoDeCobranca.NumeroDeControle;
                    }
                    if (_servicoDeContratoBancario.EhBanrisul(contaCorrente.Banco) & ehRemessa && contrato.BoletoIdentificadoPorEnum == BoletoIdentificadoPorEnum.NossoNumero)
                    {
                        documentoDeCobranca.NumeroDocumento = boletoDeCobranca.NumeroDeControle;
                    }
                    DescontoAntecipadoAtivo(contrato, boletoDeCobranca, documentoDeCobranca, empresaLocal);
                    // When the bank emits the boleto, printing is allowed only for Confirmado
                    // boletos unless this is a test; otherwise the whole boleto fails with the
                    // message below.
                    if (documentoDeCobranca.BancoEmiteBoleto & ehImpressao && boletoDeCobranca.StatusEnum != StatusDeBoletoEnum.Confirmado && !ehTeste)
                    {
                        throw new Exception(string.Format("Boleto [{0}] do contrato Nº [{1}],a visualização/impressão/Envio por email, somente pode ser realizada pelo banco.", boletoDeCobranca.NossoNumero, boletoDeCobranca.ContratoId));
                    }
                    // Currency conversion runs after the NossoNumero and typeable-line checks and
                    // before the acquisition value is set.
                    VerificaNossoNumeroNaoEstaVazio(contaCorrente, boletoDeCobranca, documentoDeCobranca, contrato);
                    VerificaLinhaDigitavelNaoEstaVazia(boletoDeCobranca, documentoDeCobranca);
                    VerificaBoletoComMoedaEstrangeira(boletoDeCobranca, documentoDeCobranca, empresaLocal, contaCorrente);
                    AtribuirValorAquisicaoCasoNecessario(documentoDeCobranca, contaCorrente);

                    // Discount, rebate and other charges are reassigned from the boleto here,
                    // replacing any value a helper above may have set; a positive discount takes
                    // the due date as its limit.
                    documentoDeCobranca.ValorDesconto = boletoDeCobranca.Desconto;
                    if (documentoDeCobranca.ValorDesconto > 0)
                    {
                        documentoDeCobranca.DataLimiteDesconto = boletoDeCobranca.DataVencimento;
                    }
                    documentoDeCobranca.ValorAbatimento = boletoDeCobranca.ValorDeAbatimento;
                    documentoDeCobranca.ValorOutrosAcrescimos = boletoDeCobranca.OutrasTaxas;

                    // Instrucoes receives the source documents and accounting entries loaded
                    // before the loop, which are empty lists when they were not loaded.
                    Instrucoes(contrato, documentoDeCobranca, contaCorrente, boletoDeCobranca, documentosDoSap, lancamentosContabil);
                    AdicionarCampoDataInicialMulta(contrato, boletoDeCobranca, documentoDeCobranca);

                    // Instruction codes are copied only when the contract enables each of them;
                    // otherwise whatever earlier steps set remains.
                    if (contrato.InformarCodigoDeInstrucao1) documentoDeCobranca.CodigoInstrucao1 = contrato.CodigoDeInstrucao1;
                    if (contrato.InformarCodigoDeInstrucao2) documentoDeCobranca.CodigoInstrucao2 = contrato.CodigoDeInstrucao2;

                    // A partner-specific protest instruction overrides the contract's protest
                    // settings; NaoProtesta clears protest days, the business-day flag and the
                    // protest message.
                    if (!ehGeracao)
                    {
                        var instrucaoDeProtesto = ObterInstrucaoDeProtesto(contrato, boletoDeCobranca.ParceiroCodigo, todasAsInstrucoes);
                        if (instrucaoDeProtesto != null)
                        {
                            if (instrucaoDeProtesto.NaoProtesta)
                            {
                                documentoDeCobranca.ProtestoNegativacao = TipoProtestoNegativacaoEnum.NaoProtestar;
                                documentoDeCobranca.DiasProtesto = 0;
                                documentoDeCobranca.ProtestoDiasUteis = false;
                                documentoDeCobranca.NaoGerarMensagemProtesto = true;
                                documentoDeCobranca.MensagemDeProtesto = false;
                            }
                            else
                            {
                                documentoDeCobranca.DiasProtesto = instrucaoDeProtesto.Dias;
                                documentoDeCobranca.ProtestoDiasUteis = instrucaoDeProtesto.ProtestarEmDiaUtil;
                                documentoDeCobranca.NaoGerarMensagemProtesto = !instrucaoDeProtesto.MensagemDeProtesto;
                                documentoDeCobranca.MensagemDeProtesto = instrucaoDeProtesto.MensagemDeProtesto;

                                // The protest date starts as the due date plus the configured
                                // days.
                                documentoDeCobranca.DataProtesto = documentoDeCobranca.DataVencimento.AddDays(instrucaoDeProtesto.Dias);
                                // For business days, the non-business days inside the window are
                                // added on top and the result is moved to the next business day.
                                // Example: Dias=5 and ObterDiasUtil returning 3 gives
                                // diasNaoUteis=2, so the target is due+7, then shifted forward if
                                // it falls on a non-business day.
                                if (instrucaoDeProtesto.ProtestarEmDiaUtil)
                                {
                                    var diasUteis = _servicoVencimentoDiaUtil.ObterDiasUtil(documentoDeCobranca.DataVencimento,
                                        documentoDeCobranca.DataVencimento.AddDays(instrucaoDeProtesto.Dias), feriados);
                                    var diasNaoUteis = instrucaoDeProtesto.Dias - diasUteis;
                                    var diasParaSomar = documentoDeCobranca.DataVencimento.AddDays(instrucaoDeProtesto.Dias + diasNaoUteis);
                                    documentoDeCobranca.DataProtesto = _servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(diasParaSomar, feriados);
                                }
                            }

                        }
                    }

                    // The message flags are the inverse of the contract's fine and interest
                    // message settings.
                    documentoDeCobranca.NaoGerarMensagemMulta = !contrato.MensagemDeMulta;
                    documentoDeCobranca.NaoGerarMensagemJuros = !contrato.MensagemDeJuros;
                    // These steps run in this order on the same document: discount date, protest
                    // image, fine/interest image, rebate image, contractual fine/interest, then
                    // the boleto instructions.
                    AtualizaDataDeDescontoQuandoBancoEmitirOBoleto(contrato, boletoDeCobranca, documentoDeCobranca);
                    AtribuirImagemProtesto(documentoDeCobranca, contrato, boletoDeCobranca, ehImpressao, empresaLocal);
                    AtribuirImagemMultaJuros(contaCorrente, documentoDeCobranca, contrato);
                    AtribuirImagemAbatimento(documentoDeCobranca);
                    PreencherJurosMultaContratualCasoNecessario(boletoDeCobranca, contrato, documentoDeCobranca);
                    AtribuirIstrucaoParaBoleto(contaCorrente, contrato, documentoDeCobranca, ehImpressao, boletoDeCobranca, empresaLocal);

                    // The Demonstrativo starts from the contract template filled with the company,
                    // boleto and grouped installments; the discount message is appended near the
                    // end of the loop.
                    documentoDeCobranca.Demonstrativo = this.
                   ObterStringTemplateCampoContrato(contrato.Demonstrativo, empresaLocal, boletoDeCobranca, ehImpressao, todasAsMultas);

                    AtualizarJurosMultaBoletoVencidoSeNecessario(ehImpressao, documentoDeCobranca, contrato,
                        boletoDeCobranca);
                    // The late fine is overwritten only when the boleto's value is positive, so
                    // zero keeps whatever the earlier steps set.
                    if(boletoDeCobranca.MultaPorAtraso > 0) documentoDeCobranca.ValorMultaAtraso = boletoDeCobranca.MultaPorAtraso;
                    VerificaSeEhFibraCorrespondenteItauRemessaCnab400(contrato, contaCorrente, ehRemessa, documentoDeCobranca);
                    VerificaNumeroDeNota(contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                    BoletosComComentarios(contrato, boletoDeCobranca, documentoDeCobranca);
                    // Manual accounting entries and standalone boletos have no invoice behind
                    // them, so they skip the invoice data in remittance.
                    var tipoDeDocLcm = new List<TipoDeDocumentoDeBoletoEnum>
                    {
                        TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
                        TipoDeDocumentoDeBoletoEnum.BoletoAvulso
                    };
                    if (EhRemessa && !tipoDeDocLcm.Contains(boletoDeCobranca.TipoDeDocumentoEnum))
                    {
                        // The licence is matched by the boleto's ModalidadeId; its flag can only
                        // switch invoice-record generation on, never off.
                        var licencaBoleto = contrato.Licencas.FirstOrDefault(x => x.ModalidadeId == boletoDeCobranca.ModalidadeId);
                        if (licencaBoleto.GerarRegistroNotaFiscalNaRemessa)
                        {
                            documentoDeCobranca.GerarRegistroNotaFiscalNaRemessa =
                                           licencaBoleto.GerarRegistroNotaFiscalNaRemessa;
                        }
                        PreencherDadosDeNotaFiscaisSeNecessario(contrato, contaCorrente, empresaLocal, ehRemessa,
                        boletoDeCobranca, documentoDeCobranca, parceiro);
                        if (contrato.GerarRemessaMensagemCustomizadaItauNfse)
                        {
                            ObterDadosMensagemCustomizadaItauNfse(contaCorrente, boletoDeCobranca, empresaLocal,
                            documentoDeCobranca);
                        }
                        if (contrato.GerarMensagem7FrenteBoleto)
                        {
                            ObterDadosMensagem7FrenteBoletoItauNf(contaCorrente, contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                        }

                    }
                    // Bank-emission data is fetched only in remittance for contracts where the
                    // bank emits, and parceiro is passed as is.
                    if (EhRemessa && contrato.BancoEmiteBoleto)
                    {
                        ObterDasdosParaEmissaoDoBoletoPeloBancoItauSeNecessario(contaCorrente, contrato, documentoDeCobranca, parceiro);
                    }

                    // Custom tables, campaign images and the recipient tag are only for printing
                    // and test.
                    if (ehImpressao | ehTeste)
                    {
                        // File-origin contracts build the HTML table only when the layout uses a
                        // non-empty query and this is not a remittance; other contracts run their
                        // enabled queries instead.
                        if (contrato.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemArquivo)
                        {
                            if (contrato.ContratoLayout != null && contrato.ContratoLayout.UsaQuery && !EhRemessa && !String.IsNullOrEmpty(contrato.ContratoLayout.Query))
                            {
                                MontarTabelaHtmlParaLayoutDeBoleto(contrato, documentoDeCobranca, boletoDeCobranca, empresaLocal);
                            }
                        }
                        else
                        {
                            var listaDeDt = new Dictionary<string, object>();
                            // Each enabled query is converted from the old template syntax, filled
                            // with this boleto's fields for contract.EmpresaLocal and executed;
                            // non-null results are stored under the data-source name stripped of
                            // spaces, symbols and accents, and two names that normalize alike make
                            // Add throw.
                            contrato.Querys.Where(x => x.Habilitada).ToList().ForEach(q =>
                            {
                                var textoFormatado = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(q.Query);
                                var camposDoContrato = this.ObterCamposDoBoletoEValor(boletoDeCobranca, contrato.EmpresaLocal);
                                textoFormatado = _todasAsTemplateDeString.ObterTemplateDaString(camposDoContrato, textoFormatado);
                                var dt = _todasAsExecucaoDeQuery.ObterExecucaoDeQuery(textoFormatado);
                                if (dt != null)
                                {
                                    listaDeDt.Add(q.NomeDataSource.NoSpaces().RemovaSimbolos()
                                        .RemoverAcentos(), dt);
                                }

                            });
                            documentoDeCobranca.TabelasCustomizadas = listaDeDt;
                        }



                        if (contrato.DiretorioImagemCampanha != null && !EhRemessa) AtribuirImagemDeCampanha(contrato, documentoDeCobranca);

                        if (contrato.UsarTagDestinatarioReciboPagador && !EhRemessa)
                        {
                            AtualizaEnderecoDeDestinatarioNoPagadorDoBoleto(contrato, documentoDeCobranca, empresaLocal,boletoDeCobranca);
                        }
                    }
                    // The discount message is appended before the remittance normalization, so it
                    // also loses accents and symbols there.
                    documentoDeCobranca.Demonstrativo += ObterMensagemDesconto(documentoDeCobranca);
                    if (EhRemessa)
                        documentoDeCobranca.Demonstrativo = documentoDeCobranca.Demonstrativo.RemoverAcentos().RemovaSimbolos();

                    // Only boletos that pass every step reach this line; the skipped and failed
                    // ones leave no document behind.
                    documentoDeCobrancas.Add(documentoDeCobranca);
                }
                catch (Exception e)
                {
                    // Interactive callers get the original exception; under the service only the
                    // message is passed to LogDeErroServico when it is set, and the boleto is
                    // dropped.
                    if (!ChamadoPeloServico) throw;
                    LogDeErroServico?.Invoke(e.Message, null);
                }
            }

            // The list may hold fewer documents than the boletos passed in, because of the skips
            // and logged failures above.
            return documentoDeCobrancas;
        }
    }
}
