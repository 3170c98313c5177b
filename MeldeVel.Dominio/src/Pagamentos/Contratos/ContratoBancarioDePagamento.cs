/*
 * Maps one bank payment contract to a row of IV_IB_ContratoDePagamento through LinqToDB
 * attributes. Members marked [Column] are read and written under their own property names. Members
 * marked [NotColumn] are skipped by the mapping: the child lists, the display strings, the layout
 * object and the typed enum views. Each enum view has no storage of its own and casts the int
 * column it wraps in both directions, so writing either one changes the other. The contract holds
 * settings for file-based remittance and return, for DDA, and for two separate online API
 * connections (payment and DDA).
 */
using System;
using System.Collections.Generic;
using LinqToDB.Mapping;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Infra.Arquivos.Pagamento;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Dominio.TiposDeEndereco;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    /// <summary>
    /// No column here gives an explicit name, so each property name must match its column in this
    /// table.
    /// </summary>
    [Table("IV_IB_ContratoDePagamento")]
    public class ContratoBancarioDePagamento
    {
        /// <summary>
        /// The three child lists start empty so that callers can add to them without a null check.
        /// They are not columns, so the code that loads a contract has to fill them.
        /// </summary>
        public ContratoBancarioDePagamento()
        {
            FormasDePagamento = new List<FormaDePagamentoDoContratoDePagamento>();
            Filiais = new List<FilialDoContratoDePagamento>();
            ParametrosApi = new List<ContratoBancarioDePagamentoParametroApi>();
        }

        /// <summary>
        /// LinqToDB leaves identity columns out of inserts, so any value set here before saving is
        /// not written. The database generates the key.
        /// </summary>
        [Column(IsIdentity = true, IsPrimaryKey = true)]
        public int Codigo { get; set; }

        [Column]
        public string Descricao { get; set; }

        [Column]
        public DateTime DataCadastro { get; set; }

        [Column]
        public int CodigoDaFilial { get; set; }

        [Column]
        public string CodigoDoBanco { get; set; }

        [Column]
        public string PaisDoBanco { get; set; }

        [Column]
        public string ContaBancariaId { get; set; }

        [Column]
        public string Agencia { get; set; }

        [Column]
        public string AgenciaDigito { get; set; }

        [Column]
        public string ContaCorrente { get; set; }

        [Column]
        public string ContaDigito { get; set; }

        [Column]
        public string ContaOperacao { get; set; }

        [Column]
        public string NumeroDoConvenio { get; set; }

        [Column]
        public string CodigoDoLayoutDaRemessa { get; set; }

        /// <summary>
        /// This is stored as a plain int. Nothing in this class advances it, so whatever produces a
        /// remittance file must update and save it.
        /// </summary>
        [Column]
        public int SequencialDaProximaRemessa { get; set; }

        [Column]
        public string DiretorioPadraoDeRemessa { get; set; }

        [Column]
        public string TemplateDoNomeDoArquivoDeRemessa { get; set; }

        [Column]
        public string CodigoDoLayoutDeRetorno { get; set; }

        [Column]
        public string DiretorioPadraoDoDeRetorno { get; set; }

        [Column]
        public bool PermitirAlterarOcorrenciasNoRetorno { get; set; }

        [Column]
        public string PrefixoNrDocumento { get; set; }

        [Column]
        public bool AgrupaBaixaTipoPag { get; set; }

        [Column]
        public string CodigoDoLayoutDeDda { get; set; }

        /// <summary>
        /// Each entry points back to its contract through CodigoDoContrato. The entries are not
        /// persisted with this row.
        /// </summary>
        [NotColumn]
        public List<FormaDePagamentoDoContratoDePagamento> FormasDePagamento { get; set; }

        [NotColumn]
        public List<FilialDoContratoDePagamento> Filiais { get; set; }

        [Column]
        public bool SequenciaDiariaDoArquivoPorConvenio { get; set; }

        [Column]
        public int CodigoMovimentoRemessa { get; set; }

        /// <summary>
        /// The getter casts without a range check, so a stored value with no matching member comes
        /// back as that raw number. For example, 0 becomes the enum's zero value even when no
        /// member is named for it.
        /// </summary>
        [NotColumn]
        public CodigoMovimentoRemessaEnum CodigoMovimentoRemessaEnum
        {
            get => (CodigoMovimentoRemessaEnum) CodigoMovimentoRemessa;
            set => CodigoMovimentoRemessa = (int) value;
        }

        [Column]
        public int CodigoDoTipoDeEndereco { get; set; }

        /// <summary>
        /// This is a typed view of CodigoDoTipoDeEndereco. Assigning it stores (int)value in that
        /// column.
        /// </summary>
        [NotColumn]
        public TipoDeEnderecoEnum TipoDeEnderecoEnum
        {
            get => (TipoDeEnderecoEnum) CodigoDoTipoDeEndereco;
            set => CodigoDoTipoDeEndereco = (int) value;
        }

        [Column]
        public bool ContratoPadrao { get; set; }

        [Column]
        public bool UsarCnpjRaizNoDda { get; set; }

        [Column]
        public bool RestringirProjeto { get; set; }

        [Column]
        public string Projeto { get; set; }

        [Column]
        public string FiltroParaArquivoDeRetorno { get; set; }

        [Column]
        public bool ProcessaRetornoPeloServico { get; set; }

        [Column]
        public string ParametroTransmissao { get; set; }

        [Column]
        public bool NaoBloquearCodigoBarrasSegmentoGoverno { get; set; }

        [Column]
        public bool NaoVincularDdaQuandoEncontrarMaisDeUmaParcela { get; set; }

        [Column]
        public bool RestringirFilial { get; set; }

        [Column]
        public bool NaoBloquearCodigoBarrasSemValor { get; set; }

        [Column]
        public bool CreditoEmContaRealtime { get; set; }

        [Column]
        public bool NaoBloquearBoletoVencido { get; set; }

        /// <summary>
        /// This is not stored. It stays null unless the loading or listing code builds it.
        /// </summary>
        [NotColumn]
        public string DescricaoComContaEBanco { get; set; }

        [Column]
        public string CodigoDoCompromisso { get; set; }

        [Column]
        public bool ProcessarBaixaIndividualRetorno { get; set; }

        [Column]
        public int ItemDeFormularioPadrao { get; set; }

        [Column]
        public bool PermitirSomenteUmLoteNaRemessa { get; set; }

        [Column]
        public int TipoProcessoAprovacaoPagamento { get; set; }

        /// <summary>
        /// This is a typed view of TipoProcessoAprovacaoPagamento. Both members share that one
        /// column.
        /// </summary>
        [NotColumn]
        public TiposDeAprovacoesEnum TiposDeAprovacoesEnum
        {
            get => (TiposDeAprovacoesEnum) TipoProcessoAprovacaoPagamento;
            set => TipoProcessoAprovacaoPagamento = (int) value;
        }

        [Column]
        public bool AtribuirProjetoDocumentoPagamento { get; set; }

        [Column]
        public bool NaoGerarSegmentoB { get; set; }

        [Column]
        public bool PermitirPagamentoRetroativo { get; set; }

        [Column]
        public bool ValidarCnpjDaEmpresaVinculoAutomaticoDda { get; set; }

        [Column]
        public bool NaoGerarSegmentoJ52 { get; set; }

        [Column]
        public bool NaoImportarLotesDdaDeFiliaisNaoCadastradas { get; set; }

        /// <summary>
        /// Only the layout code string (CodigoDoLayoutDaRemessa) is persisted. This object must be
        /// resolved and assigned separately after loading.
        /// </summary>
        [NotColumn]
        public ILayoutDePagamento LayoutDaRemessa { get; set; }

        [Column]
        public string DiretorioPadraoDeDda { get; set; }

        [Column]
        public string FiltroParaArquivoDeDda { get; set; }

        [Column]
        public bool UtilizarServicoAutomatizacaoDda { get; set; }

        [Column]
        public int NumeroDiasParaVinculoDda { get; set; }

        [Column]
        public bool VinculoAutomaticoServicoDda { get; set; }

        [Column]
        public string CodigoCei { get; set; }

        [Column]
        public string TipoCompromisso { get; set; }

        [Column]
        public bool Inativo { get; set; }

        /// <summary>
        /// This is nullable, while DataCadastro is not. Nothing in the class ties it to Inativo, so
        /// the two flags can disagree unless the caller sets both.
        /// </summary>
        [Column]
        public DateTime? DataInativacao { get; set; }

        [Column]
        public bool PagamentoOnlineApi { get; set; }

        [Column]
        public int TipoAmbienteApi { get; set; }

        [Column]
        public string VersaoApi { get; set; }

        [Column]
        public string ChaveAutenticacao1Api { get; set; }

        [Column]
        public string ChaveAutenticacao2Api { get; set; }

        [Column]
        public string ChaveAutenticacao3Api { get; set; }

        [Column]
        public string UrlTokenApi { get; set; }

        [Column]
        public string UrlProcessoApi { get; set; }

        [Column]
        public string TokenApi { get; set; }

        /// <summary>
        /// This DateTime is not nullable. A contract created with new and never given a token holds
        /// DateTime.MinValue here.
        /// </summary>
        [Column]
        public DateTime ValidadeTokenApi { get; set; }

        [Column]
        public int CertificadoApi { get; set; }

        [Column]
        public string ChavePix { get; set; }

        [Column]
        public bool EnviarComprovanteProcessamentoRetorno { get; set; }

        [Column]
        public bool AnexarComprovanteContaAPagar { get; set; }

        [Column]
        public bool AnexarComprovanteDocumentos { get; set; }

        [Column]
        public bool IntegracaoVanApi { get; set; }

        [Column]
        public int VanApiCodigo { get; set; }

        [Column]
        public bool BuscarArquivoRetornoPagamentoPorNomeConfigurado { get; set; }

        [Column]
        public string TemplateNomeArquivoRetornoPagamentoVan { get; set; }

        [Column]
        public bool BuscarArquivoRetornoDdaPorNomeConfigurado { get; set; }

        [Column]
        public string TemplateNomeArquivoRetornoDdaVan { get; set; }

        [Column]
        public bool VanApiNaoSalvarArquivoRemessaDiretorio { get; set; }

        [Column]
        public bool PermitirImportarArquivosComMesmoNome { get; set; }

        [Column]
        public int TipoValidacaoInscricaoTitularNoBanco { get; set; }

        /// <summary>
        /// This is a typed view of TipoValidacaoInscricaoTitularNoBanco. The enum and property
        /// names are spelled as declared and must stay that way.
        /// </summary>
        [NotColumn]
        public EnumTipoValidacaoInscricsoTitularNoBanco TipoValidacaoInscricsoTitularNoBancoEnum
        {
            get => (EnumTipoValidacaoInscricsoTitularNoBanco) TipoValidacaoInscricaoTitularNoBanco;
            set => TipoValidacaoInscricaoTitularNoBanco = (int) value;
        }

        [Column] public bool ContratoPadraoDaFilial { get; set; }

        [Column] public string TemplateObservacaoDiario { get; set; }

        [Column] public string TemplateTransferenciaEntreContasObservacaoDiario { get; set; }
        [Column] public string TemplateTransferenciaParaClienteObservacaoDiario { get; set; }
        [Column] public bool SugerirRiscoSacadoPadraoNaPrevisaoPagamento { get; set; }

        [Column] public string RefreshTokenApi { get; set; }

        [Column] public int SequencialPagamentoOnline { get; set; }

        /// <summary>
        /// These rows live in IV_IB_ContratoBancarioDePagamentoParametroApi and are linked by
        /// ContratoCodigo. They are loaded and saved apart from this row.
        /// </summary>
        [NotColumn] public List<ContratoBancarioDePagamentoParametroApi> ParametrosApi { get; set; }
        [Column] public bool NaoExibirPdfComprovanteAoEmitir { get; set; }

        [Column] public bool IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda { get; set; }

        [Column] public bool GerarSegmentoF { get; set; }

        [Column] public bool HabilitarWebHook { get; set; }

        [Column] public string ApiWebHookVersao { get; set; }

        [Column] public string ContaRiscoSacadoCodigo { get; set; }

        /// <summary>
        /// The description is not stored, unlike the code at ContaRiscoSacadoCodigo, so it must be
        /// filled in after loading. The partner description further down is a column.
        /// </summary>
        [NotColumn] public string ContaRiscoSacadoDescricao { get; set; }
        
        #region properties do ddaApi
        
        /// <summary>
        /// These DDA API fields parallel the payment API fields with a Dda prefix, and each side
        /// keeps its own credentials, token and expiry. Changing one side leaves the other
        /// untouched.
        /// </summary>
        [Column] public bool DdaOnlineApi { get; set; }

        [Column] public int DdaTipoAmbienteApi { get; set; }
        [Column] public string DdaVersaoApi { get; set; }
        [Column] public string DdaChaveAutenticacao1Api { get; set; }
        [Column] public string DdaChaveAutenticacao2Api { get; set; }
        [Column] public string DdaChaveAutenticacao3Api { get; set; }

        [Column] public string DdaUrlTokenApi { get; set; }

        [Column] public string DdaUrlProcessoApi { get; set; }

        [Column] public string DdaTokenApi { get; set; }

        /// <summary>
        /// This is not nullable, like ValidadeTokenApi. A new instance holds DateTime.MinValue.
        /// </summary>
        [Column] public DateTime DdaValidadeTokenApi { get; set; }

        [Column] public int DdaCertificadoApi { get; set; }
        /// <summary>
        /// This is kept as a string, not a number, so any comparison or increment must parse it
        /// first.
        /// </summary>
        [Column] public string DdaNrUltimoRegistroApi { get; set; }

        [Column] public string DdaRefreshTokenApi { get; set; }
        #endregion

        /// <summary>
        /// The internal setters let only code in this assembly assign these combo values. Neither
        /// value is stored.
        /// </summary>
        [NotColumn] public string BancoCombo { get; internal set; }
        [NotColumn] public object FilialCombo { get; internal set; }
        [Column] public bool VinculoAutomaticoParaTerceiro { get; set; }
        [Column] public bool CarregarJurosMultaDescontoDoDdaVinculoManual { get; set; }
        [Column] public bool ProcessamentoRemessaAutomatico { get; set; }
        [Column] public int DiasVencimentoPrevisoesPagamento { get; set; }
        [Column] public int DiasParaBuscaAutomaticaDeDda { get; set; }
        /// <summary>
        /// Unlike ContaRiscoSacadoDescricao, the partner description is a column and is saved with
        /// the row.
        /// </summary>
        [Column] public string ParceiroRiscoSacadoCodigo { get; set; }
        [Column] public string ParceiroRiscoSacadoDescricao { get; set; }
    }

}
