/*
 * Maps one bank contract row of IV_IB_ContractBank through LinqToDB and carries, beside it, the
 * child lists, layouts and display names. The constructor leaves every list empty, so a freshly
 * built contract can be enumerated at once. The computed members derive the licence origin, the
 * receivables mode and a report stream from the stored data on every read. The enum views
 * translate the integer columns in both directions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LinqToDB.Mapping;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    /// <summary>
    /// A billing contract with a bank: account, layouts, slip rules (interest, fine, discount,
    /// protest), the accounts that the return posts to and the bank API settings. The lists and the
    /// names shown beside codes are not stored in this table; they are loaded and saved apart.
    /// </summary>
    [Table(Name = "IV_IB_ContractBank")]
    public class ContratoBancario
    {
        /// <summary>
        /// The lists start empty, so code that reads them never finds null when they are not
        /// loaded.
        /// </summary>
        public ContratoBancario()
        {
            // The constructor creates only these lists; their public setters can still replace any
            // of them with null afterwards.
            Empresas = new List<ContratoBancarioEmpresa>();
            Licencas = new List<ContratoBancarioLicenca>();
            AcoesDaRemessa = new List<ContratoBancarioAcoesDaRemessa>();
            BandeirasCartao = new List<ContratoBancarioBandeiraCartao>();
            CampoCustomizados = new List<ContratoBancarioCampoCustomizado>();
            IdentificacoesClienteNoBanco = new List<ContratoBancarioIdentificacaoClienteNoBanco>();
            LayoutsBoleto = new List<ContratoBancarioLayoutBoleto>();
            ParametrosApi = new List<ContratoBancarioParametrosApi>();
            Querys = new List<ContratoBancarioQuery>();
        }

        /// <summary>
        /// Identity key assigned by the database on insert; a newly built contract object holds 0.
        /// </summary>
        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("Date")] public DateTime Data { get; set; }
        [Column("Description")] public string Descricao { get; set; }
        /// <summary>
        /// Tipo is stored as a plain integer and has no enum view in this class.
        /// </summary>
        [Column("ContractType")] public int Tipo { get; set; }
        [Column("MinimumDaysForDueDate")] public int DiasMinimoParaVencimento { get; set; }
        /// <summary>
        /// Column names and property names differ throughout this block, so the attribute, not the
        /// property, fixes which column is read.
        /// </summary>
        [Column("TransferorCode")] public string Convenio { get; set; }
        [Column("DirectoryPathOfRemittance")] public string DiretorioParaRemessa { get; set; }
        [Column("DirectoryPathOfReturn")] public string DiretorioParaRetorno { get; set; }
        [Column("LayoutRemittance")] public string LayoutDeRemessa { get; set; }
        [Column("LayoutReturn")] public string LayoutDeRetorno { get; set; }
        [Column("LayoutBOE")] public string LayoutDoBoleto { get; set; }
        [Column("IdentifyBOEBy")] public int BoletoIdentificadoPor { get; set; }
        [Column("Demonstrative")] public string Demonstrativo { get; set; }
        [Column("InstructionForBillOfExchangeMemo")] public string InstrucoesParaBoleto { get; set; }
        [Column("UseDueDateIfUserFieldIsNull")] public bool UsarDataVencimentoDaParcelaSeCampoDeUsuarioForNulo { get; set; }
        [Column("CheckValueOfBoeDiffOfReturn")] public bool ValidarDiferencaValorRetornoBoleto { get; set; }
        /// <summary>
        /// The remittance sequence and file name are stored with the contract; nothing in this
        /// class advances the sequence.
        /// </summary>
        [Column("SequenceRemittance")] public int SequenciaDeRemessa { get; set; }
        [Column("RemittanceFileName")] public string NomeDoArquivoDeRemessa { get; set; }
        /// <summary>
        /// EmpresaId is the contract's own company column; the Empresas list is a separate
        /// NotColumn member and is not derived from it.
        /// </summary>
        [Column("CompanyID")] public int EmpresaId { get; set; }
        [Column("PayMethCode")] public string FormaDePagamento { get; set; }
        /// <summary>
        /// BancoId is the stored key; BancoNome, BancoNumero and BancoDescricao beside it are
        /// NotColumn and stay null on a new object.
        /// </summary>
        [Column("BankKey")] public int BancoId { get; set; }
        [Column("Branch")] public string Agencia { get; set; }
        [Column("Account")] public string Conta { get; set; }
        /// <summary>
        /// NossoNumeroInicial, NossoNumeroFinal and ProximoNossoNumero are strings, so they keep
        /// any leading zeros as stored, and this class neither compares nor increments them.
        /// </summary>
        [Column("BankGenerateOurNumber")] public bool BancoGeraNossoNumero { get; set; }
        [Column("BeginOurNumber")] public string NossoNumeroInicial { get; set; }
        [Column("EndOurNumber")] public string NossoNumeroFinal { get; set; }
        [Column("NextOurNumber")] public string ProximoNossoNumero { get; set; }
        /// <summary>
        /// Each accounting account is stored as a code string, and its display name is a separate
        /// NotColumn property such as ContaContabilNome.
        /// </summary>
        [Column("AccountAccounting")] public string ContaContabil { get; set; }
        [Column("AccountExpenses")] public string ContaContabilDespesa { get; set; }
        [Column("LowOnRegistryAccount")] public string ContaContabilBaixaCartorio { get; set; }
        [Column("AccountDown")] public string ContaContabilBaixa { get; set; }
        [Column("AccountDiscount")] public string ContaContabilDesconto { get; set; }
        [Column("AccountTax")] public string ContaContabilJuros { get; set; }
        [Column("AccountIOF")] public string ContaContabilIof { get; set; }
        [Column("GenerateBoeForeignCurrency")] public bool PermtirGerarBoletoEmMoedaExtrangeira { get; set; }
        [Column("BankEmitBillOfExchange")] public bool BancoEmiteBoleto { get; set; }
        [Column("OtherInfo1")] public string OutrasInformacoes1 { get; set; }
        [Column("OtherInfo2")] public string OutrasInformacoes2 { get; set; }
        [Column("Accepted")] public string Aceite { get; set; }
        [Column("CurrencySimbol")] public string SimboloDaMoeda { get; set; }
        [Column("DocumentType")] public string EspecieDeDocumento { get; set; }
        /// <summary>
        /// MultaEmPercentual, Multa and Juros are stored as given; this class computes no fine or
        /// interest from them.
        /// </summary>
        [Column("FineInPercent")] public bool MultaEmPercentual { get; set; }
        [Column("PercentageInBillOfExchange")] public bool ExibirPercentualDeJurosEMultaNoBoleto { get; set; }
        [Column("Fine")] public decimal Multa { get; set; }
        [Column("Interest")] public decimal Juros { get; set; }
        /// <summary>
        /// ProtestarEmDias is an integer, and ProtestarEmDiasUteis is a separate flag stored beside
        /// it.
        /// </summary>
        [Column("Protest")] public int ProtestarEmDias { get; set; }
        [Column("MessageFine")] public bool MensagemDeMulta { get; set; }
        [Column("MessageInterest")] public bool MensagemDeJuros { get; set; }
        [Column("MessageProtest")] public bool MensagemDeProtesto { get; set; }
        /// <summary>
        /// ModalidadeId backs ModalidadeEnum, which in turn decides EhOutrosRecebiveis.
        /// </summary>
        [Column("ModeId")] public int ModalidadeId { get; set; }
        [Column("ReturnNotAccounting")] public bool NaoContabilizarRetorno { get; set; }
        [Column("PostReturnAccount")] public bool ContabilizarPelaContaBancariaDoRetorno { get; set; }
        [Column("PrjCode")] public string Projeto { get; set; }
        /// <summary>
        /// CodigoDeBaixaERetorno and ComportamentoDaParcelaFechada are integers read through their
        /// enum views further down.
        /// </summary>
        [Column("LowReturnCode")] public int CodigoDeBaixaERetorno { get; set; }
        [Column("JournalMemo")] public string ObservacaoDoDiario { get; set; }
        [Column("AllowInputDebitFromBank")] public bool PermitirInformarDebitoDaContaDoBanco { get; set; }
        [Column("InstallmentClosedBehaviorId")] public int ComportamentoDaParcelaFechada { get; set; }
        [Column("DiscountBoeEnabled")] public bool DescontoAtivadoParaBoleto { get; set; }
        /// <summary>
        /// The integer ids in this block back ModalidadeDeDescontoEnum, OrigemDeJurosEMultasEnum
        /// and ModoOrigemVencimentoEnum; the string fields beside them are stored as plain text.
        /// </summary>
        [Column("DiscountBoeModeId")] public int ModalidadeDescontoId { get; set; }
        [Column("DiscountBoePerc")] public decimal DescontoBoletoPercentual { get; set; }
        [Column("DiscountBoeField")] public string DescontoBoletoCampoUsuario { get; set; }
        [Column("InterestBoeEnabled")] public bool JurosBoletoAtivado { get; set; }
        [Column("InterestBoeModeId")] public int OrigemDeJurosEMultasId { get; set; }
        [Column("InterestFineBoeField")] public string CampoJurosMultaBoleto { get; set; }
        [Column("DefaultInterestBoeField")] public string CampoJurosMoraBoleto { get; set; }
        [Column("DueDateInterestBoeModeId")] public int ModoOrigemVencimento { get; set; }
        [Column("InstallmentInterestBoeField")] public string NomeCampoJurosParcela { get; set; }
        [Column("CheckIfPartnerHasCredit")] public bool VerificaSeClienteTemCredito { get; set; }
        [Column("CheckIfNumberNote")] public bool ImprimirNumeroNotaCorpoBoleto { get; set; }
        [Column("CheckIfCodeInterest")] public bool UsarTaxaJurosMensal { get; set; }
        [Column("CheckIfCodeFine")] public bool CodigoDaMulta { get; set; }
        [Column("CopyObservationOption")] public bool CopiarObservacaoDaNotaParaBoleto { get; set; }
        [Column("UseBankCode")] public string CodigoUsoDoBanco { get; set; }
        [Column("CipCode")] public string CodigoCip { get; set; }
        [Column("DrawerGuarantor")] public string SacadorAvalista { get; set; }
        /// <summary>
        /// SacadorAvalistaTipoCnpjCpf backs SacadorAvalistaTipoCnpjCpfEnum at the end of the class.
        /// </summary>
        [Column("DrawerGuarantorCnpjCpfTypeId")] public int SacadorAvalistaTipoCnpjCpf { get; set; }
        [Column("DrawerGuarantorCnpjCpf")] public string SacadorAvalistaCnpjCpf { get; set; }
        [Column("PlacePayment")] public string LocalDoPagamento { get; set; }
        [Column("ProtestInBusinessDays")] public bool ProtestarEmDiasUteis { get; set; }
        [Column("EnableAdvancementDiscount")] public bool HabilitarDescontoAvancado { get; set; }
        /// <summary>
        /// Each of the three advanced discount tiers takes four columns: days, percent, a combo
        /// value read as TipoDeDescontoAvancadoEnum, and a user-field name. Tier n uses the columns
        /// ending in n.
        /// </summary>
        [Column("AdvDiscountDaysExp1")] public int DescontoAvancado1DiasVencimento { get; set; }
        [Column("AdvDiscountDaysExp2")] public int DescontoAvancado2DiasVencimento { get; set; }
        [Column("AdvDiscountDaysExp3")] public int DescontoAvancado3DiasVencimento { get; set; }
        [Column("AdvDiscountPrcnt1")] public decimal DescontoAvancado1Percentual { get; set; }
        [Column("AdvDiscountPrcnt2")] public decimal DescontoAvancado2Percentual { get; set; }
        [Column("AdvDiscountPrcnt3")] public decimal DescontoAvancado3Percentual { get; set; }
        [Column("AdvancementDiscount1")] public int ComboDescontoAvancado1 { get; set; }
        [Column("AdvancementDiscount2")] public int ComboDescontoAvancado2 { get; set; }
        [Column("AdvancementDiscount3")] public int ComboDescontoAvancado3 { get; set; }
        [Column("AdvInstamentUserField1")] public string DescontoAvancado1CampoDeUsuario { get; set; }
        [Column("AdvInstamentUserField2")] public string DescontoAvancado2CampoDeUsuario { get; set; }
        [Column("AdvInstamentUserField3")] public string DescontoAvancado3CampoDeUsuario { get; set; }
        /// <summary>
        /// AgenciaCedenteRemessa and ContaCedenteRemessa are stored separately from Agencia and
        /// Conta, with CedenteArquivoDiferenteBoleto as the flag beside them.
        /// </summary>
        [Column("RemittanceAccountEnabled")] public bool CedenteArquivoDiferenteBoleto { get; set; }
        [Column("RemittanceBranch")] public string AgenciaCedenteRemessa { get; set; }
        [Column("RemittanceAccount")] public string ContaCedenteRemessa { get; set; }
        /// <summary>
        /// The five OcrCode columns are mapped one by one, not as a list.
        /// </summary>
        [Column("OcrCode")] public string CentroDeLucro { get; set; }
        [Column("OcrCode2")] public string CentroDeLucro2 { get; set; }
        [Column("OcrCode3")] public string CentroDeLucro3 { get; set; }
        [Column("OcrCode4")] public string CentroDeLucro4 { get; set; }
        [Column("OcrCode5")] public string CentroDeLucro5 { get; set; }
        [Column("EnableCenterCost")] public bool HabilitaCentroDeCusto { get; set; }
        [Column("AllowCenterCostChangeOnReturn")] public bool PermiteAlterarCentroDeCustoDocumentoRetorno { get; set; }
        [Column("EnableCenterCostForJournalEntries")] public bool HabilitaCentroDeCustoNoLocamentoContabil { get; set; }
        [Column("UpdateJournalEntryRevenues")] public bool AtualizaLancamentoContabilDoTipoReceira { get; set; }
        [Column("UpdateJournalEntryExpenses")] public bool AtualizaLancamentoContabilDoTipoDespesa { get; set; }
        [Column("UpdateJournalEntryOther")] public bool AtualizaLancamentoContabilDoTipoOutros { get; set; }
        [Column("NotDownloadBoeWithoutPayment")] public bool NaoProcessarOcorrenciaDeBaixaSemPagamento { get; set; }
        [Column("DownPaymentWithCheckIsAlwaysPaid")] public bool ConsiderarComoPagoDocumentoBaixaPagoComCheque { get; set; }
        [Column("NotAccountExpense")] public bool NaoContabilizarTarifaBancaria { get; set; }
        [Column("NotAddJournalEntryWithoutValue")] public bool NaoProcessarLancamentoContabilSemValor { get; set; }
        /// <summary>
        /// ArquivoImagemCustomizadaBanco is an integer id stored here; a new image path chosen on
        /// screen travels in NomeDoArquivoParaNovaImagemCustomizada instead.
        /// </summary>
        [Column("CustomImageForBanksId")] public int ArquivoImagemCustomizadaBanco { get; set; }
        [Column("UseCustomImageForBanks")] public bool UsarImagemBancoCustomizada { get; set; }
        [Column("InformarCodigoDeInstrucao1")] public bool InformarCodigoDeInstrucao1 { get; set; }
        [Column("CodigoDeInstrucao1")] public string CodigoDeInstrucao1 { get; set; }
        [Column("InformarCodigoDeInstrucao2")] public bool InformarCodigoDeInstrucao2 { get; set; }
        [Column("CodigoDeInstrucao2")] public string CodigoDeInstrucao2 { get; set; }
        /// <summary>
        /// BancoCorrespondente is read through BancoCorrespondenteEnum.
        /// </summary>
        [Column("CorrespondingBank")] public int BancoCorrespondente { get; set; }
        [Column("PathForImageLogo")] public string DiretorioLogomarcaEmpresa { get; set; }
        [Column("CampaignImagePath")] public string DiretorioImagemCampanha { get; set; }
        /// <summary>
        /// The width and height are plain integers, and no bounds are checked here.
        /// </summary>
        [Column("CampaignImageDimensionWidth")] public int ImagemCampanhaLargura { get; set; }
        [Column("CampaignImageDimensionHegth")] public int ImagemCampanhaAltura { get; set; }
        [Column("GenerateRemitanceWithMessagesByItauBoeNfse")] public bool GerarRemessaMensagemCustomizadaItauNfse { get; set; }
        [Column("UseGenerateAutomaticRemittance")] public bool GerarRemessaAutomatica { get; set; }
        [Column("UseProcessAutomaticReturn")] public bool ProcessarRetornoAutomatico { get; set; }
        [Column("PrintBoeOnlyAfterConfirmed")] public bool ImprimirBoletoSomenteAposConfirmado { get; set; }
        [Column("FilterToIdentifyReturnFiles")] public string FiltroIdentificarArquivoRetorno { get; set; }
        [Column("GroupedBoeOnAutomaticGeneration")] public bool AgruparBoletoGeracaoAutomaticaParceiroEVencimento { get; set; }
        [Column("ChangeBoeBeneficiary")] public bool AlterarBeneficiarioBoleto { get; set; }
        [Column("IdentificationBoeBeneficiary")] public string IdentificacaoBeneficiarioBoleto { get; set; }
        [Column("UseTagAddressRecipient")] public bool UsarTagDestinatarioReciboPagador { get; set; }
        [Column("TagAddressRecipient")] public string TagParaEnderecoDestinatario { get; set; }
        [Column("AddBankRateToTheAmountOfCredit")] public bool SomarTarifaBancariaValorDoCredito { get; set; }
        /// <summary>
        /// From here, many properties have a bare Column attribute, so LinqToDB maps each one to a
        /// column spelled like the property. Renaming such a property changes the column it reads,
        /// while the named ones survive a rename.
        /// </summary>
        [Column] public int DiasParaBaixaOuDevolucao { get; set; }
        [Column] public bool CreditarCustaComCartorio { get; set; }
        [Column] public bool ValidarCadastroNaRemessaDebitoCc { get; set; }
        [Column] public string DiretorioParaRetornoDeDebitoCc { get; set; }
        [Column] public string FiltroParaArquivoDeDebitoCc { get; set; }
        [Column] public bool NaoContabilizarDescontoNoRetorno { get; set; }
        [Column] public bool GerarMensagem7FrenteBoleto { get; set; }
        [Column] public int TipoIdentificadorDebito { get; set; }
        [Column] public bool BancoEnviaBoletoPorEmail { get; set; }
        [Column] public int AplicarMultaAposDiaDoVencimento { get; set; }
        /// <summary>
        /// This property keeps an explicit name because its column is spelled differently from the
        /// property.
        /// </summary>
        [Column("ItemCodeAdvancementForClient")] public string CodigoItemAdiantamentoParaCliente { get; set; }
        [Column] public int AplicarJurosAposDiaDoVencimento { get; set; }
        [Column] public bool PermitirDefinirDataCreditoNoRetorno { get; set; }
        /// <summary>
        /// The column name is spelled differently from the property, so the attribute must stay if
        /// the property is renamed.
        /// </summary>
        [Column("DescontoPorDiaDeAnteripacao")] public bool DescontoPorDiaDeAntecipacao { get; set; }
        [Column] public int TipoDataBaixaRetorno { get; set; }
        [Column] public int DiaLimitePagamento { get; set; }
        [Column] public bool ImprimirModeloFaturaComBoleto { get; set; }
        [Column] public string QueryRelatorioModeloFatura { get; set; }
        [Column] public string NomeDoPdfRelatorioModeloFatura { get; set; }
        /// <summary>
        /// Stored as raw bytes. RelatorioModeloFaturaStream builds a new stream over this array on
        /// every read, so each caller gets its own stream starting at position 0.
        /// </summary>
        [Column] public byte[] RelatorioModeloFatura { get; set; }
        [Column] public bool GerarArquivoCsvEmailClienteRemessa { get; set; }
        [Column] public string DiretorioParaArquivoCsvEmailClienteRemessa { get; set; }
        [Column] public int ItemDeFormularioPadrao { get; set; }
        [Column] public bool RegistrarBoletoOnlineApi { get; set; }
        [Column] public string VersaoApi { get; set; }
        /// <summary>
        /// The API credentials, token and token validity are plain columns of this row, read and
        /// written with the rest of the contract. ValidadeTokenApi is a non-nullable DateTime, so
        /// an object that was never given one holds DateTime.MinValue.
        /// </summary>
        [Column] public string ChaveAutenticacao1Api { get; set; }
        [Column] public string ChaveAutenticacao2Api { get; set; }
        [Column] public string ChaveAutenticacao3Api { get; set; }
        [Column] public string UrlTokenApi { get; set; }
        [Column] public string UrlRegistroBoletoApi { get; set; }
        [Column] public string TokenApi { get; set; }
        [Column] public DateTime ValidadeTokenApi { get; set; }
        [Column] public int TipoAmbienteApi { get; set; }
        [Column] public bool GerarRegistroNotaFiscalNaRemessa { get; set; }
        [Column] public bool NaoGerarBoletoParceiroTemCreditoFilial { get; set; }
        [Column] public int CertificadoApi { get; set; }
        /// <summary>
        /// Inativo is a flag column and DataInativacao a text column; nothing in this class sets
        /// one from the other.
        /// </summary>
        [Column] public bool Inativo { get; set; }
        [Column] public string DataInativacao { get; set; }
        [Column] public bool AtualizarLinhaDigitavelNoRetorno { get; set; }
        [Column] public int ConfigTelefoneNoParceiro { get; set; }
        [Column] public bool GravarQueryNfseNoBoleto { get; set; }
        [Column] public bool ExecutarValidacaoRemessa { get; set; }
        [Column] public bool UsarDadoFiscalFilialNotaNoBoleto { get; set; }
        [Column] public bool ImprimirNumeroNfseNoNrDocumento { get; set; }
        [Column] public bool AtualizarBoletoVencidoJuroMulta { get; set; }
        [Column] public bool BuscarIdentificacaoClienteNoBancoNoDocumento { get; set; }
        [Column] public bool GerarQrCodePix { get; set; }
        [Column] public bool BaixarCrNaContaDoRetorno { get; set; }
        /// <summary>
        /// OrigemNrDocumento and TipoProtestoNegativacao are integers read through their enum views
        /// near the end of the class.
        /// </summary>
        [Column] public int OrigemNrDocumento { get; set; }
        [Column] public int TipoProtestoNegativacao { get; set; }
        /// <summary>
        /// ChavePix and TipoChavePix are stored apart, and TipoChavePix has no enum view in this
        /// class.
        /// </summary>
        [Column] public string ChavePix { get; set; }
        [Column] public bool ConsiderarMultaJurosDoDocumento { get; set; }
        [Column] public bool NaoValidarArquivoImportadoOutroContrato { get; set; }
        [Column] public bool NaoContabilizarAbatimentoNoRetorno { get; set; }
        [Column] public bool IntegracaoVanApi { get; set; }
        [Column] public int VanApiCodigo { get; set; }
        [Column] public bool VanApiNaoSalvarArquivoRemessaDiretorio { get; set; }
        [Column] public string OutrasInformacoes3 { get; set; }
        [Column] public int TipoChavePix { get; set; }
        [Column] public bool HabilitarWebHook { get; set; }
        [Column] public string VersaoWebHook { get; set; }
        [Column] public string ContaContabilMultaJuros { get; set; }
        [Column] public string ContaContabilDescontoPadrao { get; set; }
        [Column] public bool NaoConsiderarConfiguracaoMoedas { get; set; }
        [Column] public bool UtilizarRateioCreditoEntreFilial { get; set; }
        /// <summary>
        /// TipoEmissaoDistribuicaoTitulo and TipoContabilizacaoDespesaCartorio back the last enum
        /// views of the class.
        /// </summary>
        [Column] public int TipoEmissaoDistribuicaoTitulo { get; set; }
        [Column] public int TipoContabilizacaoDespesaCartorio { get; set; }
        [Column] public bool BuscarArquivoRetornoPorNomeConfigurado { get; set; }
        [Column] public string TemplateNomeArquivoRetornoVan { get; set; }

        /// <summary>
        /// None of these display values is filled by the class; they stay null on a new object.
        /// </summary>
        [NotColumn] public string BancoNome { get; set; }
        [NotColumn] public string BancoNumero { get; set; }
        [NotColumn] public string BancoDescricao { get; set; }
        [NotColumn] public string EmpresaNome { get; set; }
        [NotColumn] public string EmpresaDescricao { get; set; }
        /// <summary>
        /// EmpresaLocal holds a whole company object beside the stored EmpresaId, and nothing here
        /// keeps the two in step.
        /// </summary>
        [NotColumn] public EmpresaLocal EmpresaLocal { get; set; }
        [NotColumn] public string FormaDePagamentoNome { get; set; }
        [NotColumn] public string ModalidadeDescricao { get; set; }
        [NotColumn] public string ProjetoNome { get; set; }
        [NotColumn] public string ItemAdiantamentoParaClienteDescricao { get; set; }
        [NotColumn] public string ContaContabilNome { get; set; }
        [NotColumn] public string ContaContabilBaixaNome { get; set; }
        [NotColumn] public string ContaContabilBaixaCartorioNome { get; set; }
        [NotColumn] public string ContaContabilDescontoNome { get; set; }
        [NotColumn] public string ContaContabilDescontoPadraoNome { get; set; }
        [NotColumn] public string ContaContabilDespesaNome { get; set; }
        [NotColumn] public string ContaContabilIofNome { get; set; }
        [NotColumn] public string ContaContabilJurosNome { get; set; }
        [NotColumn] public string ContaContabilMultaJurosNome { get; set; }

        /// <summary>
        /// Path of a new custom bank image chosen on screen, stored as a file on save.
        /// </summary>
        [NotColumn] public string NomeDoArquivoParaNovaImagemCustomizada { get; set; }

        /// <summary>
        /// Set for a contract that comes from an import, which may leave the payment method blank.
        /// </summary>
        [NotColumn] public bool ViaImportacao { get; set; }

        /// <summary>
        /// Chosen for a credential test; it is not stored.
        /// </summary>
        [NotColumn] public TipoCredenciamentoApiEnum TipoCredenciamentoApi { get; set; }

        /// <summary>
        /// Licencas decides OrigemDaLicencaEnum on every read. A null or empty list gives
        /// SemLicenca; a list of two where one has OrigemBanco set gives OrigemBanco; a list where
        /// none has it gives OrigemArquivo.
        /// </summary>
        [NotColumn] public List<ContratoBancarioEmpresa> Empresas { get; set; }
        [NotColumn] public List<ContratoBancarioLicenca> Licencas { get; set; }
        [NotColumn] public List<ContratoBancarioAcoesDaRemessa> AcoesDaRemessa { get; set; }
        [NotColumn] public List<ContratoBancarioBandeiraCartao> BandeirasCartao { get; set; }
        [NotColumn] public List<ContratoBancarioCampoCustomizado> CampoCustomizados { get; set; }
        [NotColumn] public List<ContratoBancarioIdentificacaoClienteNoBanco> IdentificacoesClienteNoBanco { get; set; }
        [NotColumn] public List<ContratoBancarioLayoutBoleto> LayoutsBoleto { get; set; }
        [NotColumn] public List<ContratoBancarioParametrosApi> ParametrosApi { get; set; }
        [NotColumn] public List<ContratoBancarioQuery> Querys { get; set; }
        /// <summary>
        /// ContratoLayout and ParametroCustodiaDeCheque are single objects, not lists, and the
        /// constructor leaves them null.
        /// </summary>
        [NotColumn] public ContratoBancarioLayout ContratoLayout { get; set; }
        [NotColumn] public ContratoBancarioParametroCustodiaDeCheque ParametroCustodiaDeCheque { get; set; }

        /// <summary>
        /// The invoice model report (RelatorioModeloFatura) as a stream; empty when there is none.
        /// </summary>
        [NotColumn] public Stream RelatorioModeloFaturaStream => new MemoryStream(RelatorioModeloFatura ?? new byte[0]);

        /// <summary>
        /// True only when ModalidadeId casts to ModalidadeDeBoletoEnum.OutrosRecebiveis; it is
        /// recomputed on every read.
        /// </summary>
        [NotColumn] public bool EhOutrosRecebiveis => ModalidadeEnum == ModalidadeDeBoletoEnum.OutrosRecebiveis;

        /// <summary>
        /// With no licence the contract has none; a licence of the bank makes it of the bank;
        /// otherwise its licences come from files.
        /// </summary>
        [NotColumn]
        public OrigemDaLicencaDoContratoEnum OrigemDaLicencaEnum =>
            Licencas == null || !Licencas.Any() ? OrigemDaLicencaDoContratoEnum.SemLicenca
            : Licencas.Any(l => l.OrigemBanco) ? OrigemDaLicencaDoContratoEnum.OrigemBanco
            : OrigemDaLicencaDoContratoEnum.OrigemArquivo;

        // Typed views over the stored integers (and the CPF/CNPJ type letter); setting one writes
        // the stored value.
        [NotColumn] public ModalidadeDeBoletoEnum ModalidadeEnum { get => (ModalidadeDeBoletoEnum)ModalidadeId; set => ModalidadeId = (int)value; }
        /// <summary>
        /// The casts have no range check: a stored integer with no member comes back as that bare
        /// number, and setting a view stores whatever value is given.
        /// </summary>
        [NotColumn] public BoletoIdentificadoPorEnum BoletoIdentificadoPorEnum { get => (BoletoIdentificadoPorEnum)BoletoIdentificadoPor; set => BoletoIdentificadoPor = (int)value; }
        [NotColumn] public CodigoDeBaixaNoRetornoEnum CodigoDeBaixaERetornoEnum { get => (CodigoDeBaixaNoRetornoEnum)CodigoDeBaixaERetorno; set => CodigoDeBaixaERetorno = (int)value; }
        [NotColumn] public ComportamentoDaParcelaFechadaEnum ComportamentoDaParcelaFechadaEnum { get => (ComportamentoDaParcelaFechadaEnum)ComportamentoDaParcelaFechada; set => ComportamentoDaParcelaFechada = (int)value; }
        [NotColumn] public ModalidadeDeDescontoEnum ModalidadeDeDescontoEnum { get => (ModalidadeDeDescontoEnum)ModalidadeDescontoId; set => ModalidadeDescontoId = (int)value; }
        [NotColumn] public OrigemDeJurosEMultasEnum OrigemDeJurosEMultasEnum { get => (OrigemDeJurosEMultasEnum)OrigemDeJurosEMultasId; set => OrigemDeJurosEMultasId = (int)value; }
        [NotColumn] public OrigemDeVencimentoDoBoletoEnum ModoOrigemVencimentoEnum { get => (OrigemDeVencimentoDoBoletoEnum)ModoOrigemVencimento; set => ModoOrigemVencimento = (int)value; }
        /// <summary>
        /// The three tier views read ComboDescontoAvancado1 to 3 under one enum type,
        /// TipoDeDescontoAvancadoEnum.
        /// </summary>
        [NotColumn] public TipoDeDescontoAvancadoEnum DescontoAvancado1Enum { get => (TipoDeDescontoAvancadoEnum)ComboDescontoAvancado1; set => ComboDescontoAvancado1 = (int)value; }
        [NotColumn] public TipoDeDescontoAvancadoEnum DescontoAvancado2Enum { get => (TipoDeDescontoAvancadoEnum)ComboDescontoAvancado2; set => ComboDescontoAvancado2 = (int)value; }
        [NotColumn] public TipoDeDescontoAvancadoEnum DescontoAvancado3Enum { get => (TipoDeDescontoAvancadoEnum)ComboDescontoAvancado3; set => ComboDescontoAvancado3 = (int)value; }
        [NotColumn] public CorrespondenteBancarioEnum BancoCorrespondenteEnum { get => (CorrespondenteBancarioEnum)BancoCorrespondente; set => BancoCorrespondente = (int)value; }
        [NotColumn] public ConfiguracaoDeTelefoneNoParceiroEnum ConfigTelefoneNoParceiroEnum { get => (ConfiguracaoDeTelefoneNoParceiroEnum)ConfigTelefoneNoParceiro; set => ConfigTelefoneNoParceiro = (int)value; }
        [NotColumn] public TipoDataBaixaRetornoEnum TipoDataBaixaRetornoEnum { get => (TipoDataBaixaRetornoEnum)TipoDataBaixaRetorno; set => TipoDataBaixaRetorno = (int)value; }
        /// <summary>
        /// TipoAmbienteApiEnum uses the same enum type as the environment of a slip history entry,
        /// EnumTipoAmbienteProcessoApi.
        /// </summary>
        [NotColumn] public EnumTipoAmbienteProcessoApi TipoAmbienteApiEnum { get => (EnumTipoAmbienteProcessoApi)TipoAmbienteApi; set => TipoAmbienteApi = (int)value; }
        [NotColumn] public OrigemNrDocumentoEnum OrigemNrDocumentoEnum { get => (OrigemNrDocumentoEnum)OrigemNrDocumento; set => OrigemNrDocumento = (int)value; }
        [NotColumn] public TipoProtestoNegativacaoEnum TipoProtestoNegativacaoEnum { get => (TipoProtestoNegativacaoEnum)TipoProtestoNegativacao; set => TipoProtestoNegativacao = (int)value; }
        [NotColumn] public TipoEmissaoDistribuicaoTituloGenericoEnum TipoEmissaoDistribuicaoTituloEnum { get => (TipoEmissaoDistribuicaoTituloGenericoEnum)TipoEmissaoDistribuicaoTitulo; set => TipoEmissaoDistribuicaoTitulo = (int)value; }
        [NotColumn] public TipoContabilizacaoDespesaCartorioEnum TipoContabilizacaoDespesaCartorioEnum { get => (TipoContabilizacaoDespesaCartorioEnum)TipoContabilizacaoDespesaCartorio; set => TipoContabilizacaoDespesaCartorio = (int)value; }

        /// <summary>
        /// Stored as the integer SacadorAvalistaTipoCnpjCpf and cast to TipoDeCpfCnpjEnum in both
        /// directions, with no range check.
        /// </summary>
        [NotColumn]
        public TipoDeCpfCnpjEnum SacadorAvalistaTipoCnpjCpfEnum
        {
            get => (TipoDeCpfCnpjEnum)SacadorAvalistaTipoCnpjCpf;
            set => SacadorAvalistaTipoCnpjCpf = (int)value;
        }
    }
}
