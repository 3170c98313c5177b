/*
 * Builds a fully populated bank payment contract for repository tests. ObterContrato takes
 * optional arguments for identity, bank, branch and the options a test most often needs to vary.
 * Every other property gets a fixed sample value: agency, account, layout codes, directories, API
 * keys and URLs. DataCadastro and both token validity dates come from DateTime.Today, so contracts
 * built on different days differ in those fields. A block of private constants holds further fixed
 * option values next to the factory.
 */
using MeldeVel.Dominio.Pagamentos.Contratos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos;

public static class DadosDeContratoBancarioDePagamentoParaTeste
{
    /// <summary>
    /// A DateTime cannot be a const, so this date is static readonly; it is a fixed calendar date
    /// and does not move with the day the tests run.
    /// </summary>
    private static readonly DateTime DataDeInativacaoDoContrato = new DateTime(2026, 1, 15);
    /// <summary>
    /// Option flags as compile-time constants; each name reads as the option and every one is set
    /// to true, the opposite of the false defaults taken by the boolean parameters of
    /// ObterContrato.
    /// </summary>
    private const bool DevePermitirAlterarOcorrenciasNoRetorno = true;
    private const bool DeveAgruparBaixaPorTipoDePagamento = true;
    private const bool DeveGerarSequenciaDiariaDoArquivoPorConvenio = true;
    private const bool DeveUsarCnpjRaizNoDda = true;
    private const bool DeveRestringirProjeto = true;
    private const bool NaoDeveBloquearCodigoBarrasSegmentoGoverno = true;
    private const bool NaoDeveVincularDdaQuandoEncontrarMaisDeUmaParcela = true;
    private const bool DeveRestringirFilial = true;
    private const bool NaoDeveBloquearCodigoBarrasSemValor = true;
    private const bool DeveCreditarEmContaRealtime = true;
    private const bool NaoDeveBloquearBoletoVencido = true;
    private const bool DeveProcessarBaixaIndividualRetorno = true;
    /// <summary>
    /// Integer settings sit among the flags: a form item code of 10, an approval process type of 1,
    /// 3 days for DDA linking, a VAN API code of 5, and DDA API environment and certificate codes
    /// of 1 and 2.
    /// </summary>
    private const int CodigoDoItemDeFormularioPadrao = 10;
    private const bool DevePermitirSomenteUmLoteNaRemessa = true;
    private const int CodigoDoTipoProcessoAprovacaoPagamento = 1;
    private const bool DeveAtribuirProjetoAoDocumentoPagamento = true;
    private const bool NaoDeveGerarSegmentoB = true;
    private const bool DevePermitirPagamentoRetroativo = true;
    private const bool DeveValidarCnpjDaEmpresaVinculoAutomaticoDda = true;
    private const bool NaoDeveGerarSegmentoJ52 = true;
    private const bool NaoDeveImportarLotesDdaDeFiliaisNaoCadastradas = true;
    private const int QuantidadeDeDiasParaVinculoDda = 3;
    private const bool DeveVincularAutomaticamenteServicoDda = true;
    private const bool DeveEnviarComprovanteProcessamentoRetorno = true;
    private const bool DeveIntegrarComVanApi = true;
    private const int CodigoDaVanApi = 5;
    private const bool VanApiNaoDeveSalvarArquivoRemessaNoDiretorio = true;
    private const bool DevePermitirImportarArquivosComMesmoNome = true;
    private const bool ContratoEhPadraoDaFilial = true;
    private const bool DeveSugerirRiscoSacadoPadraoNaPrevisaoPagamento = true;
    private const bool DeveIdentificarParceiroPorCnpjRaizVinculoAutomaticoDda = true;
    private const bool DeveGerarSegmentoF = true;
    private const bool DdaEhOnlineViaApi = true;
    private const int CodigoDoTipoDeAmbienteApiDeDda = 1;
    private const int CodigoDoCertificadoApiDeDda = 2;
    private const bool DeveVincularAutomaticamenteParaTerceiro = true;
    private const bool DeveCarregarJurosMultaDescontoDoDdaVinculoManual = true;
    
    /// <summary>
    /// Each call returns a new contract, and omitted arguments keep the defaults shown. For
    /// example, ObterContrato(codigo: 5, inativo: true) gives Codigo 5, Inativo true, bank "001",
    /// country "BRA", branch 1 and CertificadoApi 0. All other boolean parameters stay false. Each
    /// boolean parameter is copied unchanged into the property of the same name.
    /// </summary>
    public static ContratoBancarioDePagamento ObterContrato(
        int codigo = 0,
        string descricao = "Contrato Teste",
        string codigoDoBanco = "001",
        string paisDoBanco = "BRA",
        int codigoDaFilial = 1,
        bool inativo = false,
        bool contratoPadrao = false,
        bool pagamentoOnlineApi = false,
        bool habilitarWebHook = false,
        bool processamentoRemessaAutomatico = false,
        bool processaRetornoPeloServico = false,
        bool utilizarServicoAutomatizacaoDda = false,
        int certificadoApi = 0,
        bool naoExibirPdfComprovanteAoEmitir = false,
        bool anexarComprovanteContaAPagar = false,
        bool anexarComprovanteDocumentos = false)
    {
        // DateTime.Today has a zero time part, so the three date fields hold midnight of the day
        // the call runs. Two contracts built on the same day therefore agree on them.
        return new ContratoBancarioDePagamento
        {
            Codigo = codigo,
            Descricao = descricao,
            DataCadastro = DateTime.Today,
            CodigoDaFilial = codigoDaFilial,
        
            CodigoDoBanco = codigoDoBanco,
            PaisDoBanco = paisDoBanco,
            ContaBancariaId = "1",
                
            Agencia = "6789",
            AgenciaDigito = "0",
            ContaCorrente = "12345",
            ContaDigito = "0",
            ContaOperacao = "1",
        
            NumeroDoConvenio = "123456",
        
            CodigoDoLayoutDaRemessa = "240",
            SequencialDaProximaRemessa = 1,
            DiretorioPadraoDeRemessa = @"C:\Remessa",
            TemplateDoNomeDoArquivoDeRemessa = "remessa",
        
            CodigoDoLayoutDeRetorno = "240",
            DiretorioPadraoDoDeRetorno = @"C:\Retorno",
            PrefixoNrDocumento = "P",
        
            CodigoDoLayoutDeDda = "240",
            CodigoMovimentoRemessa = 0,
            CodigoDoTipoDeEndereco = 0,
            ContratoPadrao = contratoPadrao,
            Projeto = "Projeto Teste",
            FiltroParaArquivoDeRetorno = "*.txt",
            ProcessaRetornoPeloServico = processaRetornoPeloServico,
            ParametroTransmissao = "1",
            CodigoDoCompromisso = "1",
            TipoCompromisso = "1",
            DiretorioPadraoDeDda = @"C:\Dda",
            FiltroParaArquivoDeDda = "*.txt",
            UtilizarServicoAutomatizacaoDda = utilizarServicoAutomatizacaoDda,
            
            CodigoCei = "1",
            Inativo = inativo,
            PagamentoOnlineApi = pagamentoOnlineApi,
            
            TipoAmbienteApi = 0,
            VersaoApi = "1.0",
            ChaveAutenticacao1Api = "chave1",
            ChaveAutenticacao2Api = "chave2",
            ChaveAutenticacao3Api = "chave3",
            UrlTokenApi = "http://token",
            UrlProcessoApi = "http://processo",
            TokenApi = "token",
            RefreshTokenApi = "refresh",
            ValidadeTokenApi = DateTime.Today,
            CertificadoApi = certificadoApi,
            ChavePix = "chave-pix",
            TipoValidacaoInscricaoTitularNoBanco = 0,

            TemplateObservacaoDiario = "template",
            TemplateTransferenciaEntreContasObservacaoDiario = "template",
            TemplateTransferenciaParaClienteObservacaoDiario = "template",
            ApiWebHookVersao = "1.0",
            HabilitarWebHook = habilitarWebHook,
            
            ContaRiscoSacadoCodigo = "1",
            
            DdaVersaoApi = "1.0",
            DdaChaveAutenticacao1Api = "chave1",
            DdaChaveAutenticacao2Api = "chave2",
            DdaChaveAutenticacao3Api = "chave3",
            DdaUrlTokenApi = "http://token",
            DdaUrlProcessoApi = "http://processo",
            DdaTokenApi = "token",
            DdaValidadeTokenApi = DateTime.Today,
            DdaNrUltimoRegistroApi = "1",
            DdaRefreshTokenApi = "refresh",
            
            ProcessamentoRemessaAutomatico = processamentoRemessaAutomatico,

            DiasVencimentoPrevisoesPagamento = 5,
            
            DiasParaBuscaAutomaticaDeDda = 5,
            
            ParceiroRiscoSacadoCodigo = "1",
            ParceiroRiscoSacadoDescricao = "Parceiro Teste",
            NaoExibirPdfComprovanteAoEmitir = naoExibirPdfComprovanteAoEmitir,
            AnexarComprovanteContaAPagar = anexarComprovanteContaAPagar,
            AnexarComprovanteDocumentos = anexarComprovanteDocumentos,
        };
    }
}
