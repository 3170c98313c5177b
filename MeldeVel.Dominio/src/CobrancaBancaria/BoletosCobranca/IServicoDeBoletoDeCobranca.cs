using System;
using System.Collections.Generic;
using System.IO;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Enums;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// Serviço responsável por gerar um boleto de cobrnaça a partir de um documento
    /// </summary>
    public interface IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Parâmetro utilizado para identificar se um documento está sendo chamado pelo Serviço do BoletoDeCobrança.
        /// Este parâmetro é utilizado para que cliente possa ser enviado automaticamente
        /// </summary>
        bool ChamadoPeloServico { get; set; }

        /// <summary>
        /// Obter ou definir se o chamado será o serviço de envio de email
        /// </summary>
        bool ChamadoPeloServicoDeEnvioDeEmail { get; set; }

        /// <summary>
        /// Obter ou definir a ação de log de erro do serviço
        /// </summary>
        Action<string, object> LogDeErroServico { get; set; }

        /// <summary>
        /// Obter ou definir se há exceção por forma de pagamento
        /// </summary>
        bool ExcessaoPorFormaDePagamento { get; set; }

        /// <summary>
        /// Diretório ou nome do arquivo exportado
        /// </summary>
        string DiretorioOuNomeDoArquivoParaExportacao { get; set; }

        /// <summary>
        /// Parãmetros de cobranca
        /// </summary>
        ParametroCobranca Parametros { get; set; }

        /// <summary>
        /// Atualiza um boleto
        /// </summary>
        /// <param name="boletoDeCobranca"></param>
        void Atualizar(List<BoletoDeCobranca> boletoDeCobranca);

        /// <summary>
        /// Valida a data de vencimento conforme as regras do Parametro
        /// </summary>
        /// <param name="dataVencimento"></param>
        /// <param name="contratoBancario"></param>
        void ValidaDataDeVencimento(DateTime dataVencimento, ContratoBancario contratoBancario);

        /// <summary>
        /// Obtém os boletosDeCobrança passados por parâmetro
        /// </summary>
        /// <param name="boletoIds">lista de boletoIds</param>
        /// <returns>Retorna a lista de boletos</returns>
        List<BoletoDeCobranca> ObterPor(List<int> boletoIds);

        /// <summary>
        /// Obtém o boletoDeCobrança passado por parâmetro
        /// </summary>
        /// <param name="boletoId">BoletoId</param>
        /// <returns>Retorna o boleto</returns>
        BoletoDeCobranca ObterPor(int boletoId);

        /// <summary>
        /// Obter a lista de DocumentoCobranca correto conforme tipo dos boletos de cobranca passado por parametros
        /// </summary>
        /// <param name="contrato"></param>
        /// <param name="contaCorrente"></param>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="ehRemessa"></param>
        /// <param name="ehImpressao"></param>
        /// <param name="ehTeste"></param>
        /// <param name="ehGeracao"></param>
        /// <param name="ehRecalculo"></param>
        /// <param name="clientesDoContrato"></param>
        /// <returns></returns>
        List<DocumentoCobranca> ObterDocumentosDeCobranca(ContratoBancario contrato, IContaCorrenteCobranca contaCorrente, List<BoletoDeCobranca> boletosDeCobranca, EmpresaLocal empresaLocal = null, bool ehRemessa = false, bool ehImpressao = false, bool ehTeste = false, bool ehGeracao = false, bool ehRecalculo = false, List<ContratoBancarioIdentificacaoClienteNoBanco> clientesDoContrato = null);

        /// <summary>
        /// Obtém a lista de boletos agrupados pelo boletoPaiId para exibição em tela
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <returns></returns>
        List<BoletoDeCobranca> ObterBoletosAgrupadosComParcelas(List<BoletoDeCobranca> boletosDeCobranca);

        /// <summary>
        /// Obtém a lista de boletoDeCobranca pelos parâmetros informados
        /// </summary>
        /// <param name="filtroBoletoCobranca"></param>
        /// <returns></returns>
        List<BoletoDeCobranca> ObterPor(FiltroBoletoCobranca filtroBoletoCobranca);

        /// <summary>
        /// Gera o boleto
        /// Valida se o nosso número é único no banco
        /// Se for único valida na SAP se já existe
        /// senão Persiste o último nosso número gerado na SAP
        /// Cria o Boleto
        /// Update a última geração do boleto na SAP
        /// Persiste o controle dos processos
        /// O Retorno é em tupla os boletos com os documentoParcela e os documentosDeExcessao
        /// </summary>
        /// <param name="documentos"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="descontoDoBoleto"></param>
        /// <param name="multaDoBoleto"></param>
        /// <param name="jurosDoBoleto"></param>
        /// <param name="dataDeVencimento"></param>
        /// <param name="contratoId"></param>
        /// <param name="geradoPeloServico"></param>
        /// <param name="barraProgresso"></param>
        /// <returns></returns>
        Tuple<List<BoletoDeCobranca>, List<DocumentoExcessao>> GerarBoleto(List<DocumentoOuParcela> documentos, EmpresaLocal empresaLocal, decimal descontoDoBoleto = default, decimal multaDoBoleto = default, decimal jurosDoBoleto = default, DateTime dataDeVencimento = default, int contratoId = default, bool geradoPeloServico = false, Action<int, string> barraProgresso = null);

        /// <summary>
        /// Gera o boleto com agrupamento
        /// Valida se o nosso número é único no banco
        /// Se for único valida na SAP se já existe
        /// senão Persiste o último nosso número gerado na SAP
        /// Cria o Boleto
        /// Update a última geração do boleto na SAP
        /// Persiste o controle dos processos
        /// O Retorno é em tupla os boletos com os documentoParcela e os documentosDeExcessao
        /// </summary>
        /// <param name="documentos"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="descontoDoBoleto"></param>
        /// <param name="multaDoBoleto"></param>
        /// <param name="jurosDoBoleto"></param>
        /// <param name="dataDeVencimento"></param>
        /// <param name="agrupado"></param>
        /// <param name="agrupadoPorData"></param>
        /// <param name="contratoId"></param>
        /// <param name="geradoPeloServico"></param>
        /// <param name="barraProgresso"></param>
        /// <param name="preencherCombo"></param>
        /// <returns></returns>
        Tuple<List<BoletoDeCobranca>, List<DocumentoExcessao>> GerarBoletoAgrupado(List<DocumentoOuParcela> documentos, EmpresaLocal empresaLocal, decimal descontoDoBoleto = default, decimal multaDoBoleto = default, decimal jurosDoBoleto = default, DateTime dataDeVencimento = default, bool agrupado = false, bool agrupadoPorData = false, int contratoId = default, bool geradoPeloServico = false, Action<int, int, string> barraProgresso = null, bool preencherCombo = false);

        /// <summary>
        /// Persiste os Boletos gerados
        /// </summary>
        /// <param name="boletos"></param>
        /// <param name="barraProgresso"></param>
        /// <returns></returns>
        List<BoletoDeCobranca> SalvarBoletoAgrupado(List<BoletoDeCobranca> boletos, Action<int, string> barraProgresso = null);

        /// <summary>
        /// Obtém o Boleto para visualizar o layout em uma tela
        /// Recupera a primeira empresa local contratada
        /// Recupera o primeiro boleto contratado
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <returns></returns>
        BoletoDeCobranca ObterBoletoParaTeste(IEmpresaLocal empresaLocal);

        /// <summary>
        /// Obtém os campos em chave e valor que vai ser subistuído no template do banco
        /// Chave = Campo no JSON, Valor = Valor que foi carregado do EmpresaLocal ou do Boleto
        /// </summary>
        /// <param name="boletoTeste"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="somenteBoleto"></param>
        /// <returns></returns>
        Dictionary<string, object> ObterCamposDoBoletoEValor(BoletoDeCobranca boletoTeste = null, EmpresaLocal empresaLocal = null, bool somenteBoleto = false);

        /// <summary>
        /// Obtém a lista de Campos que estão preenchidos no JSON, utilizados para subistituir pelo valor posteriormente
        /// </summary>
        /// <param name="boletoTeste"></param>
        /// <param name="somenteBoleto"></param>
        /// <returns></returns>
        List<KeyValuePair<string, string>> ObterCamposDoBoleto(BoletoDeCobranca boletoTeste = null, bool somenteBoleto = false);

        /// <summary>
        /// Obtém o Documento ou Parcela para visualizar o layout em uma tela
        /// Obtém as parcelas conforme a caixa de seleção, Todos, Apenas com Boletos, Apenas sem Boletos
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <returns></returns>
        DocumentoOuParcela ObterDocumentoOuParcelaParaTeste(IEmpresaLocal empresaLocal);

        /// <summary>
        /// Obtém os campos em chave e valor que vai ser subistuído no template do banco
        /// Chave = Campo no JSON, Valor = Valor que foi carregado do EmpresaLocal ou do Boleto
        /// </summary>
        /// <param name="documentoOuParcela"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="somenteDocumentoOuParcela"></param>
        /// <returns></returns>
        Dictionary<string, object> ObterCamposDoDocumentoOuParcelaEValor(DocumentoOuParcela documentoOuParcela, EmpresaLocal empresaLocal, bool somenteDocumentoOuParcela = false);

        /// <summary>
        /// Obtém a lista de Campos que estão preenchidos no JSON, utilizados para subistituir pelo valor posteriormente
        /// </summary>
        /// <param name="documentoOuParcela"></param>
        /// <param name="somenteDocumentoOuParcela"></param>
        /// <returns></returns>
        List<KeyValuePair<string, string>> ObterCampos(DocumentoOuParcela documentoOuParcela = null, bool somenteDocumentoOuParcela = false);

        /// <summary>
        /// Visualizar Layout do Boleto
        /// Monta o Modelo de um Boleto de Cobrança e gera o HTML ou PDF
        /// </summary>
        /// <param name="contratoBancario"></param>
        /// <returns></returns>
        Dictionary<BoletoDeCobranca, MemoryStream> VisualizarLayoutBoleto(ContratoBancario contratoBancario);

        /// <summary>
        /// Verifica se esta habilitado o Desconto Manual
        /// </summary>
        /// <param name="documentosOuParcela"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="contratoId"></param>
        /// <returns></returns>
        bool DescontoManualHabilitado(List<DocumentoOuParcela> documentosOuParcela, EmpresaLocal empresaLocal, int contratoId);

        /// <summary>
        /// Verifica se esta habilitado o Juros Manual
        /// </summary>
        /// <param name="documentosOuParcela"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="contratoId"></param>
        /// <returns></returns>
        bool JurosManualHabilitado(List<DocumentoOuParcela> documentosOuParcela, EmpresaLocal empresaLocal, int contratoId);

        /// <summary>
        /// Verifica se esta habilitado o Vencimento Manual
        /// </summary>
        /// <param name="documentosOuParcela"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="contratoId"></param>
        /// <returns></returns>
        bool VencimentoManualHabilitado(List<DocumentoOuParcela> documentosOuParcela, EmpresaLocal empresaLocal, int contratoId);

        /// <summary>
        /// Obtém a contaCorrente conforme as modalidades 
        /// Registrado ou Escritural
        /// </summary>
        /// <param name="contratoBancario"></param>
        /// <param name="modalidadeId"></param>
        /// <param name="ehRemessa"></param>
        /// <param name="acaoDaRemessa"></param>
        /// <param name="ehGeracao"></param>
        /// <returns></returns>
        IContaCorrenteCobranca ObterContaCorrente(ContratoBancario contratoBancario, int modalidadeId, bool ehRemessa = false, string acaoDaRemessa = null, bool ehGeracao = false);

        /// <summary>
        /// Obtém o nome do arquivo para consolidar o arquivo de impressão de um boleto
        /// Utilizar esse método quando for utilizar a função ObterBoletosParaImpressao da camada Dominio do BoletoDeCobrança
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <param name="boletoDeCobranca"></param>
        /// <param name="contratoBancario"></param>
        /// <param name="ehTeste"></param>
        /// <returns></returns>
        string ObterNomeDoArquivoDePdfDoBoleto(EmpresaLocal empresaLocal, BoletoDeCobranca boletoDeCobranca, ContratoBancario contratoBancario, bool ehTeste = false);

        /// <summary>
        /// Gerar Histórico do Boleto
        /// Gerar no historico conforme a string passada por parâmetro
        /// </summary>
        /// <param name="boletos"></param>
        /// <param name="envioEmail"></param>
        /// <param name="mensagem"></param>
        /// <param name="templateEmail"></param>
        void GerarHistoricoBoleto(List<BoletoDeCobranca> boletos, bool envioEmail = false, string mensagem = "", TemplateEmail templateEmail = null);

        /// <summary>
        /// Obtém a lista de boletos agrupado pelo BoletoPaiId que vai ser utilizados para impressão, exportação, e preenchimento do layout
        /// Obtém os boleos da lista de ID's
        /// Obtém as parcelas e agrupa pelo boletoPaiId
        /// Monta o modelo de Boleto
        /// Renderiza o modelo em HTML
        /// Converte o HTML em combinação das margens 10,10,10,10 para o modelo PDF
        /// Chama a impressão do arquivo PDF
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="relatoriosModeloDeFatura"></param>
        /// <param name="ehTeste"></param>
        /// <param name="ehCarne"></param>
        /// <returns></returns>
        Dictionary<BoletoDeCobranca, MemoryStream> ObterBoletosParaImpressao(List<BoletoDeCobranca> boletosDeCobranca, List<RelatorioModeloFatura> relatoriosModeloDeFatura, bool ehTeste = false, bool ehCarne = false);

        /// <summary>
        /// Obtém as DocumentosOuParcelas passada por parâmetro, 
        /// Relatório de Modelo de Fatura para merge de imagens
        /// e o parâmetro para identificar se exibe em tela a parcela
        /// </summary>
        /// <param name="documentoOuParcelas"></param>
        /// <param name="relatoriosModeloDeFatura"></param>
        /// <param name="exibirParcela"></param>
        /// <param name="ehCarne"></param>
        /// <returns></returns>
        Dictionary<BoletoDeCobranca, MemoryStream> ObterBoletosParaImpressao(List<DocumentoOuParcela> documentoOuParcelas, List<RelatorioModeloFatura> relatoriosModeloDeFatura, bool exibirParcela, bool ehCarne = false);

        /// <summary>
        /// Imprimir Boleto de Cobrança
        /// Utilizado obterBoletosParaImpressao da camada Dominio
        /// Utilizado SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca da camada arquivos
        /// Utilizado o o Método de impressão da camada de Infra do Parceiro para atualizar a impressão no banco sem a dependência
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="parametroCobranca"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="progressoArgs"></param>
        /// <param name="ehCarne"></param>
        void ImprimirBoletos(List<BoletoDeCobranca> boletosDeCobranca, ParametroCobranca parametroCobranca = null, EmpresaLocal empresaLocal = null, Action<int, string> progressoArgs = null, bool ehCarne = false);

        /// <summary>
        /// Imprimir Boleto de Cobrança pelo DocumentoOuParcela
        /// Utilizado obterBoletosParaImpressao da camada Dominio
        /// Utilizado SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca da camada arquivos
        /// Utilizado o o Método de impressão da camada de Infra do Parceiro para atualizar a impressão no banco sem a dependência
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <param name="documentoOuParcelas"></param>
        /// <param name="parametroCobranca"></param>
        /// <param name="progressoArgs"></param>
        /// <param name="ehCarne"></param>
        void ImprimirBoletos(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentoOuParcelas, ParametroCobranca parametroCobranca = null, Action<int, string> progressoArgs = null, bool ehCarne = false);

        /// <summary>
        /// Método para separar a exportação por lote passado no parâmetro
        /// Valida o contrato se ele é Registro Online
        /// A exportação por lote do X9 senão utiliza o serviço do FTP enviando o arquivo por lote por contrato bancário se o contrato é registro online
        /// Se realizar qualquer erro chama o método de removeArquivo na camada de arquivos
        /// </summary>
        /// <param name="documentoOuParcelas"></param>
        /// <param name="danfeComBoleto"></param>
        /// <param name="nrCopiaBoleto"></param>
        /// <param name="nrCopiaDanfe"></param>
        /// <returns></returns>
        string ExportarBoletosLote(List<DocumentoOuParcela> documentoOuParcelas, bool danfeComBoleto = false, int nrCopiaBoleto = 1, int nrCopiaDanfe = 1);

        /// <summary>
        /// EXPORTAR - HTML PDF
        /// Imprimir Boleto de Cobrança pelo DocumentoOuParcela
        /// Utilizado obterBoletosParaImpressao da camada Dominio
        /// Utilizado SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca da camada arquivos
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <param name="documentoOuParcelas"></param>
        /// <param name="parametro"></param>
        void ImprimirBoletosLote(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentoOuParcelas, ParametroCobranca parametro);

        /// <summary>
        /// EXPORTA PDF
        /// Exporta os boletos de cobrança PDF conforme itens selecionados na tela
        /// Chama o método ObterBoletosParaImpressao da camada Dominio
        /// Chama o método SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca da camada arquivos passando por parâmetro o CaminhoDeExportacaoSelecionado
        ///                 e escreve localmente o arquivo formato pdf
        /// </summary>
        /// <param name="boletoDeCobrancas"></param>
        void ExportarBoletos(List<BoletoDeCobranca> boletoDeCobrancas);

        /// <summary>
        /// Exportar Boleto de Cobrança pelo DocumentoOuParcela
        /// Utilizado obterBoletosParaImpressao da camada Dominio, Utilizado SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca da camada arquivos
        /// </summary>
        /// <param name="documentoOuParcelas"></param>
        /// <param name="exibirParcela"></param>
        void ExportarBoletos(List<DocumentoOuParcela> documentoOuParcelas, bool exibirParcela = false);

        /// <summary>
        /// Enviar Pdf do Boleto por email
        /// Filtrar por apenas nosso número
        /// Filtrar por apenas na situação de pendente de ser impresso
        /// Filtrar por apenas com parcela<=dtEnvio<=parcela + dias bloq.cobrança(parmetro)
        /// Atualizar o parâmetro do serviço utilizado de envio de email = true para ser este parâmetro utilizado na camada do Parceiro
        /// Parceiro implementa uma interface para não gerar dependência no Job do proprio serviço
        /// Parâmetros são utilizados: TemplateEmail padrão, senha do pdf, usuário e senha do email, job do serviço
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <param name="documentoOuParcelas"></param>
        /// <param name="parametroCobranca"></param>
        /// <param name="eventoEmails"></param>
        /// <param name="exibirParcela"></param>
        /// <param name="progressoArgs"></param>
        /// <param name="templateEmail"></param>
        /// <returns></returns>
        List<BoletoExcecao> EnviarBoletoPorEmail(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentoOuParcelas, ParametroCobranca parametroCobranca = null, Action<object, EnviarEmailArgs> eventoEmails = null, bool exibirParcela = false, Action<int, string> progressoArgs = null, TemplateEmail templateEmail = null);

        /// <summary>
        /// Enviar Pdf do Boleto por WhatsApp
        /// Filtrar por apenas nosso número
        /// Filtrar por apenas na situação de pendente de ser impresso
        /// Filtrar por apenas com parcela<=dtEnvio<=parcela + dias bloq.cobrança(parmetro)
        /// Atualizar o parâmetro do serviço utilizado de envio de email = true para ser este parâmetro utilizado na camada do Parceiro
        /// Parceiro implementa uma interface para não gerar dependência no Job do proprio serviço
        /// Parâmetros são utilizados: TemplateEmail padrão, senha do pdf, usuário e senha do email, job do serviço
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <param name="documentoOuParcelas"></param>
        /// <param name="parametroCobranca"></param>
        /// <param name="eventoWhatsApp"></param>
        /// <param name="exibirParcela"></param>
        /// <param name="progressoArgs"></param>
        /// <param name="templateEmail"></param>
        /// <returns></returns>
        List<BoletoExcecao> EnviarBoletoPorWhatsApp(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentoOuParcelas, ParametroCobranca parametroCobranca = null, Action<object, EnviarWhatsAppArgs> eventoWhatsApp = null, bool exibirParcela = false, Action<int, string> progressoArgs = null, TemplateEmail templateEmail = null);

        /// <summary>
        /// Método de Enviar Pdf do Boleto por email pela lista de Boletos De Cobrança passados por parâmetro
        /// Utilizado o método ObterBoletosAgrupadosComParcelas para agrupar pelo BoletoPaiId os boletos
        /// Imprime o boleto em pdf novamente, para persistir a senha do pdf no retornoComCampos (JSON)
        /// 
        /// Atualizar o parâmetro do serviço utilizado de envio de email = true para ser este parâmetro utilizado na camada do Parceiro
        /// Parceiro implementa uma interface para não gerar dependência no Job do proprio serviço
        /// Parâmetros são utilizados: TemplateEmail padrão, senha do pdf, usuário e senha do email, job do serviço
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="parametroCobranca"></param>
        /// <param name="eventoEmails"></param>
        /// <param name="progressoArgs"></param>
        /// <param name="templateEmail"></param>
        /// <param name="chamadoPeloServico"></param>
        /// <returns></returns>
        List<BoletoExcecao> EnviarBoletoPorEmail(List<BoletoDeCobranca> boletosDeCobranca, EmpresaLocal empresaLocal = null, ParametroCobranca parametroCobranca = null, Action<object, EnviarEmailArgs> eventoEmails = null, bool chamadoPeloServico = false, Action<int, string> progressoArgs = null, TemplateEmail templateEmail = null);

        /// <summary>
        /// Método de Enviar Pdf do Boleto por WhatsApp pela lista de Boletos De Cobrança passados por parâmetro
        /// Utilizado o método ObterBoletosAgrupadosComParcelas para agrupar pelo BoletoPaiId os boletos
        /// Imprime o boleto em pdf novamente, para persistir a senha do pdf no retornoComCampos (JSON)
        /// 
        /// Atualizar o parâmetro do serviço utilizado de envio de email = true para ser este parâmetro utilizado na camada do Parceiro
        /// Parceiro implementa uma interface para não gerar dependência no Job do proprio serviço
        /// Parâmetros são utilizados: TemplateEmail padrão, senha do pdf, usuário e senha do email, job do serviço
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="parametroCobranca"></param>
        /// <param name="eventoWhatsApp"></param>
        /// <param name="progressoArgs"></param>
        /// <param name="templateEmail"></param>
        /// <param name="chamadoPeloServico"></param>
        /// <returns></returns>
        List<BoletoExcecao> EnviarBoletoPorWhatsApp(List<BoletoDeCobranca> boletosDeCobranca, EmpresaLocal empresaLocal = null, ParametroCobranca parametroCobranca = null, Action<object, EnviarWhatsAppArgs> eventoWhatsApp = null, bool chamadoPeloServico = false, Action<int, string> progressoArgs = null, TemplateEmail templateEmail = null);

        /// <summary>
        /// Enviar o primeiro boleto de teste por Email conforme o parametro de Cobrança
        /// </summary>
        /// <param name="empresaLocal"></param>
        void EnviarBoletoTestePorEmail(EmpresaLocal empresaLocal);

        /// <summary>
        /// Enviar o primeiro boleto de teste por WhatsApp conforme o parametro de Cobrança
        /// </summary>
        /// <param name="empresaLocal"></param>
        void EnviarBoletoTestePorWhatsApp(EmpresaLocal empresaLocal);

        /// <summary>
        /// O parâmetro do ServiçoDeBoleto do Sisitema irá utilizar esse processo para obter a lista de boletosDeCobrança
        /// Sendo dividido em exportação por lote, envio de email, envio de whatsapp e cobrança online
        /// Deve ser feito a correção da parcela para o parceiro em qualquer uma das opções na camada de Dominio
        /// Obter, se há registro online, calcular as parcelas de acordo com as datas dos processos, 
        /// Persistir as parcelas na tabela de parcelas do boleto
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <param name="limiteRegistro"></param>
        /// <param name="processoDoServicoEnum"></param>
        /// <returns></returns>
        List<BoletoDeCobranca> ObterBoletosParaProcesso(EmpresaLocal empresaLocal, ProcessoDoServicoEnum processoDoServicoEnum, int limiteRegistro = 0);

        /// <summary>
        /// Utilizado por enquanto na camada de infra da loja
        /// Adicionado o intervalo na interface, se null validar apenas pelo status do boleto e templateId for igual
        /// </summary>
        /// <param name="templateEmail"></param>
        /// <param name="empresaLocal"></param>
        /// <returns></returns>
        List<BoletoDeCobranca> ObterBoletosParaEnvioEmailTemplate(TemplateEmail templateEmail, EmpresaLocal empresaLocal = null);

        /// <summary>
        /// Cancela o boleto de cobrança
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="motivoCancelamento"></param>
        void CancelarBoletos(List<BoletoDeCobranca> boletosDeCobranca, string motivoCancelamento);

        /// <summary>
        /// Método para Atualizar o contrato carregado na tela de títulos impressos ou título com erro
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="contratoId"></param>
        void AtualizarContratoBancarioBoleto(List<BoletoDeCobranca> boletosDeCobranca, int contratoId);

        /// <summary>
        /// Método para Atualizar o tipo da modalidade (Registrado/Escritural) carregado na tela de títulos impressos ou título com erro
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="modalidade"></param>
        void AtualizarModalidadeBoleto(List<BoletoDeCobranca> boletosDeCobranca, ModalidadeDeBoletoEnum modalidade);

        /// <summary>
        /// Método para Atualizar o status do boleto
        /// Verifica se a situação do boleto permite a alteração do status conforme a configuração
        /// Atualiza o status do Boleto
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="statusDeBoleto"></param>
        /// <param name="gerarHistorico"></param>
        /// <param name="mensagemHistorico"></param>
        void AtualizarStatusBoleto(List<BoletoDeCobranca> boletosDeCobranca, StatusDeBoletoEnum statusDeBoleto, bool gerarHistorico = true, string mensagemHistorico = "Atualização manual do Status da Cobrança");

        /// <summary>
        /// Método para Atualizar a situação do boleto
        /// Verifica se a situação do boleto permite a alteração da situação conforme a configuração
        /// Atualiza a situação do Boleto
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="situacao"></param>
        /// <param name="situacaoManual"></param>
        /// <param name="observacoes"></param>
        void AtualizarSituacaoBoleto(List<BoletoDeCobranca> boletosDeCobranca, BoletoDeCobrancaSituacao situacao, bool situacaoManual, string observacoes = null);

        /// <summary>
        /// Método para Recalcular a linha digitável do boleto
        /// Verifica o tipo de boleto enviado pela camada API
        /// Calcula a nova linha digitável de acordo com o tipo do boleto
        /// Atualiza a nova linha digitaval no boleto
        /// Caso tenha sido modificada a linha digitável é setada como status de impresso false
        /// </summary>
        /// <param name="boletosDeCobrancas"></param>
        /// <param name="barraDeProgresso"></param>
        /// <param name="atualizarNoBanco"></param>
        /// <param name="ehRemessa"></param>
        /// <param name="contaCorrente"></param>
        /// <param name="contrato"></param>
        /// <param name="ehRetorno"></param>
        /// <param name="documentosCobrancas"></param>
        void RecalcularLinhaDigitavelBoleto(List<BoletoDeCobranca> boletosDeCobrancas, Action<int, string> barraDeProgresso = null, bool atualizarNoBanco = true, bool ehRemessa = false, IContaCorrenteCobranca contaCorrente = null, ContratoBancario contrato = null, bool ehRetorno = false, List<DocumentoCobranca> documentosCobrancas = null);

        /// <summary>
        /// Método para Atualizar o vencimento
        /// Verifica o contrato bancário, se é registro online chama o método para alterar o vencimento online
        /// Se alterar o vencimento, registra no boleto o novo vencimento e atualiza a situação se for registro online
        /// </summary>
        /// <param name="boletosDeCobrancas"></param>
        /// <param name="mensagem"></param>
        void AtualizarVencimentoBoleto(List<BoletoDeCobranca> boletosDeCobrancas, string mensagem = "");

        /// <summary>
        /// Método para gerar o boleto pelo serviço
        /// Seta o parâmetro ChamadoPeloServico = true para o envio de email conforme o parâmetro do serviço
        /// 
        /// Método para gerar o boleto
        /// Se retornar excessão é gerado o relatóriode de excessão conforme a configuração do serviço
        /// Método de imprimir o boleto caso necessário
        /// Método de exportar boleto em pdf caso necessário
        /// Método de exportar em lote caso necessário
        /// Método de enviar email caso necessário
        /// Método de enviar WhatsApp caso necessário
        /// Método de registrar o boleto online caso necessário
        /// Método de exportar o boleto em XML caso necessário
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <param name="documentoOuParcelas"></param>
        /// <param name="chamadoPeloServico"></param>
        /// <param name="logDeErroServico"></param>
        void GerarBoletoPeloServico(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentoOuParcelas, bool chamadoPeloServico = true, Action<string, object> logDeErroServico = null);

        /// <summary>
        /// Método para obter os boletos de cobrança conforme o documento e a parcela_id passados por parâmetro
        /// </summary>
        /// <param name="documentoOuParcelas"></param>
        /// <param name="exibirParcela"></param>
        /// <returns></returns>
        List<BoletoDeCobranca> ObterBoletosDosDocumentosOuParcelas(List<DocumentoOuParcela> documentoOuParcelas, bool exibirParcela = false);

        /// <summary>
        /// Método de registro da cobrança online
        /// Obter a identificação do cliente no banco conforme o contrato do boleto
        /// Validar se o boleto já foi registrado online e já existe no Banco 
        /// Se já existe, atualiza na SAP a identificação do cliente e atualiza no Banco o boleto 
        /// como registrado online e seta o status do boleto como Em Aberto
        /// Se não existe, o boleto é enviado via API para registro online
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="barraProgresso"></param>
        /// <param name="identificacaoDosClientes"></param>
        /// <returns></returns>
        List<BoletoExcecao> RegistrarCobrancaOnline(List<BoletoDeCobranca> boletosDeCobranca, Action<int, int, string> barraProgresso = null, List<ContratoBancarioIdentificacaoClienteNoBanco> identificacaoDosClientes = null);

        /// <summary>
        /// Método de registro da cobrança online via documento ou parcela utilizado em tela documento ou parcelas
        /// </summary>
        /// <param name="documentoOuParcelas"></param>
        /// <param name="barraProgresso"></param>
        /// <returns></returns>
        List<BoletoExcecao> RegistrarCobrancaOnline(List<DocumentoOuParcela> documentoOuParcelas, Action<int, int, string> barraProgresso = null);

        /// <summary>
        /// Método de consulta da cobrança online
        /// 
        /// Se a cobrança for do bradesco, é feita a consulta por título 
        /// Validar se o boleto já foi registrado online e já existe no Banco 
        /// 
        /// Se já existe, 
        /// valida se o cliente já existe como identificação no CNPJ atraves do filtro do CNPJ
        /// compara o cnpj do boleto com o CNPJ do cliente
        /// se for diferente o cnpj que está no documento(boleto) tem prioridade em sobrescrever o cnpj da identificação
        /// 
        /// Atualiza o Dados de identificação do cliente na SAP 
        /// Inclui os Dados de identificação do cliente na SAP senão atualiza
        /// 
        /// </summary>
        /// <param name="servicoRetorno"></param>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="barraProgresso"></param>
        /// <returns></returns>
        List<BoletoExcecao> ConsultarCobrancaOnline(IServicoDeRetornoDeCobranca servicoRetorno, List<BoletoDeCobranca> boletosDeCobranca, Action<int, int, string> barraProgresso = null);

        /// <summary>
        ///Método para consultar a cobrança online com retornos simulados
        ///Feito para Testes
        /// </summary>
        /// <param name="servicoRetorno"></param>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="retornosSimulados"></param>
        /// <param name="barraProgresso"></param>
        /// <returns></returns>
        List<BoletoExcecao> ConsultarCobrancaOnlineComRetornoSimulado(IServicoDeRetornoDeCobranca servicoRetorno, List<BoletoDeCobranca> boletosDeCobranca, List<string> retornosSimulados, Action<int, int, string> barraProgresso = null);

        /// <summary>
        /// Visualiza o json realizado no registro do boleto de cobrança 
        /// joga em uma janela o json para visualizar todos os campos 
        /// o json é indentado quando é recuperado do banco
        /// </summary>
        /// <param name="boleto"></param>
        /// <returns></returns>
        string VisualizarJson(BoletoDeCobranca boleto);

        /// <summary>
        /// Método de consulta da cobrança online via documento ou parcela
        /// 
        /// Se a cobrança for do bradesco, é feita a consulta por título 
        /// Validar se o boleto já foi registrado online e já existe no Banco 
        /// 
        /// Se já existe, 
        /// valida se o cliente já existe como identificação no CNPJ atraves do filtro do CNPJ
        /// compara o cnpj do boleto com o CNPJ do cliente
        /// se for diferente o cnpj que está no documento(boleto) tem prioridade em sobrescrever o cnpj da identificação
        /// 
        /// Atualiza o Dados de identificação do cliente na SAP 
        /// Inclui os Dados de identificação do cliente na SAP senão atualiza
        /// 
        /// </summary>
        /// <param name="servicoRetorno"></param>
        /// <param name="documentoOuParcelas"></param>
        /// <param name="barraProgresso"></param>
        /// <returns></returns>
        List<BoletoExcecao> ConsultarCobrancaOnline(IServicoDeRetornoDeCobranca servicoRetorno, List<DocumentoOuParcela> documentoOuParcelas, Action<int, int, string> barraProgresso = null);

        /// <summary>
        /// Método para o serviço executar a consulta da cobrança online
        /// 
        /// Se a cobrança for do bradesco, é feita a consulta por título 
        /// Obtém de todos os i-itens que possui opção de registro online
        /// Obtém se o registro da cobrança se já houve solicitação de registro online
        /// Obtém TODOS os boletos de cobrança não cancelados conforme os documentoID e as parcelas
        /// Update na coluna de retorno quando realizado o retorno do retornoServicecobrança na Parceiro, no método RegistrarCobrancasOnlineNoServico camada arquivos/RetornosDeCobrança
        /// 
        /// Validar se o boleto já foi registrado online e já existe no Banco 
        /// 
        /// Se já existe, 
        /// valida se o cliente já existe como identificação no CNPJ atraves do filtro do CNPJ
        /// compara o cnpj do boleto com o CNPJ do cliente
        /// se for diferente o cnpj que está no documento(boleto) tem prioridade em sobrescrever o cnpj da identificação
        /// 
        /// Atualiza o Dados de identificação do cliente na SAP 
        /// Inclui os Dados de identificação do cliente na SAP senão atualiza
        /// 
        /// </summary>
        /// <param name="contratoBancario"></param>
        /// <param name="servicoDeRetornoDeCobranca"></param>
        /// <param name="logDeErroServico"></param>
        void RegistrarCobrancaOnlineApiPeloServico(ContratoBancario contratoBancario, IServicoDeRetornoDeCobranca servicoDeRetornoDeCobranca, Action<string, object> logDeErroServico = null);

        /// <summary>
        /// Método para o serviço executar a consulta via webhook
        /// 
        /// Se a cobrança for do bradesco, é feita a consulta por título 
        /// Obtém de todos os i-itens com opção de registro online
        /// Obtém se o registro da cobrança se já houve solicitação de registro online
        /// Obtém TODOS os boletos de cobrança não cancelados conforme os documentoID e as parcelas
        /// Update na coluna de retorno quando realizar o retorno do retornoServicecobrança na Parceiro, no método RegistrarCobrancasOnlineNoServico camada arquivos/RetornosDeCobrança
        /// 
        /// Validar se o boleto já foi registrado online e já existe no Banco 
        /// 
        /// Se já existe, 
        /// valida se o cliente já existe como identificação no CNPJ atraves do filtro do CNPJ
        /// compara o cnpj do boleto com o CNPJ do cliente
        /// se for diferente o cnpj que está no documento(boleto) tem prioridade em sobrescrever o cnpj da identificação
        /// 
        /// Atualiza o Dados de identificação do cliente na SAP 
        /// Inclui os Dados de identificação do cliente na SAP senão atualiza
        /// 
        /// </summary>
        /// <param name="contratoBancario"></param>
        /// <param name="servicoDeRetornoDeCobranca"></param>
        /// <param name="logDeErroServico"></param>
        void ConsultarWebHook(ContratoBancario contratoBancario, IServicoDeRetornoDeCobranca servicoDeRetornoDeCobranca, Action<string, object> logDeErroServico = null);

        /// <summary>
        /// Método para o serviço executar a consulta da cobrança online
        /// 
        /// Se a cobrança for do bradesco, é feita a consulta por título 
        /// Obtém de todos os i-itens com opção de registro online
        /// Obtém se o registro da cobrança se já houve solicitação de registro online
        /// Obtém TODOS os boletos de cobrança não cancelados no regime de caixa(data de alteração e inserção status gerado do BriviLia) e conforme os documentoID e as parcelas
        /// Update na coluna de retorno quando realizado o retorno do retornoServicecobrança na Parceiro, no método RegistrarCobrancasOnlineNoServico camada arquivos/RetornosDeCobrança
        /// 
        /// Validar se o boleto já foi registrado online e já existe no Banco 
        /// 
        /// Se já existe, 
        /// valida se o cliente já existe como identificação no CNPJ atraves do filtro do CNPJ
        /// compara o cnpj do boleto com o CNPJ do cliente
        /// se for diferente o cnpj que está no documento(boleto) tem prioridade em sobrescrever o cnpj da identificação
        /// 
        /// Atualiza o Dados de identificação do cliente na SAP 
        /// Inclui os Dados de identificação do cliente na SAP senão atualiza
        /// 
        /// </summary>
        /// <param name="servicoRetorno"></param>
        /// <param name="contratoBancario"></param>
        /// <param name="datainicial"></param>
        /// <param name="dataFinal"></param>
        /// <param name="barraProgresso"></param>
        void ConsultarCobrancaOnlineEmLote(IServicoDeRetornoDeCobranca servicoRetorno, ContratoBancario contratoBancario, DateTime datainicial, DateTime dataFinal, Action<int, int, string> barraProgresso = null);

        /// <summary>
        /// Método para o Webservice Cancelar o boleto pela API
        /// </summary>
        /// <param name="boletoId"></param>
        /// <param name="mensagem"></param>
        /// <returns></returns>
        bool CancelaBoletoPelaApi(int boletoId, ref string mensagem);

        /// <summary>
        /// Método para o Webservice Alterar o vencimento o boleto pela API_
        /// </summary>
        /// <param name="boletoId"></param>
        /// <param name="dataVencimento"></param>
        /// <param name="mensagem"></param>
        /// <returns></returns>
        bool AtualizarVencimentoBoletoPelaApi(int boletoId, DateTime dataVencimento, ref string mensagem);

        /// <summary>
        /// Método para registrar na api  a alteração de cobrança online
        /// Busca o requestCrypt gravado no banco dado boleto
        /// Valida se o retorno de grava crypt e descriptografia serão necessários para alterar
        /// 
        /// Se OK Grava o retorno no boleto e grava o histórico de cada boleto processado
        /// Se OK Atualiza o Status do boleto atualizado
        /// </summary>
        /// <param name="servicoRetorno"></param>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="tipoAlteracao"></param>
        /// <param name="barraProgresso"></param>
        /// <returns></returns>
        List<BoletoExcecao> AlteracaoCobrancaOnline(IServicoDeRetornoDeCobranca servicoRetorno, List<BoletoDeCobranca> boletosDeCobranca, EnumTipoAlteracaoCobrancaOnline tipoAlteracao, Action<int, int, string> barraProgresso = null);

        /// <summary>
        /// Método para registrar na api  a alteração de cobrança online
        /// Busca o requestCrypt gravado no banco dado boleto
        /// Valida se o retorno de grava crypt e descriptografia serão necessários para alterar
        /// 
        /// Se OK Grava o retorno no boleto e grava o histórico de cada boleto processado
        /// Se OK Atualiza o Status do boleto atualizado
        /// </summary>
        /// <param name="servicoRetorno"></param>
        /// <param name="documentoOuParcelas"></param>
        /// <param name="tipoAlteracao"></param>
        /// <param name="barraProgresso"></param>
        /// <returns></returns>
        List<BoletoExcecao> AlteracaoCobrancaOnline(IServicoDeRetornoDeCobranca servicoRetorno, List<DocumentoOuParcela> documentoOuParcelas, EnumTipoAlteracaoCobrancaOnline tipoAlteracao, Action<int, int, string> barraProgresso = null);

        /// <summary>
        /// Método para exportar o XML do documento pelo documento/parcela passado por parâmetro
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <param name="boletoDeCobrancas"></param>
        /// <param name="caminhoParaExportar"></param>
        /// <param name="caminhosDosXmls"></param>
        /// <returns></returns>
        List<BoletoExcecao> ExportarXml(EmpresaLocal empresaLocal, List<BoletoDeCobranca> boletoDeCobrancas, string caminhoParaExportar, List<string> caminhosDosXmls = null);

        /// <summary>
        /// Método para alterar alguns campos do boleto pela Api acionado pelo INceUC
        /// Diferenciar as renogociações e fazer a alteração conforme determinado do grupo, campos referentes aos clientes não poderão ser alterados
        /// Quantidade dias de cobrança não é validado ainda
        /// 
        /// Chama método de Validar se boleto existe pelo cpf e alterar
        /// </summary>
        /// <param name="boletoDeCobranca"></param>
        /// <param name="mensagem"></param>
        /// <returns></returns>
        bool AtualizarBoletoPelaApi(BoletoDeCobranca boletoDeCobranca, ref string mensagem);

        /// <summary>
        /// Método para obter todos os boletos com agrupados, Utilizado na tela BoletoCobrança
        /// </summary>
        /// <param name="filtro"></param>
        /// <returns></returns>
        List<BoletoDeCobranca> ObterPorComAgrupado(FiltroBoletoCobranca filtro);

        /// <summary>
        /// Cancela o título SAP passado por parâmetro
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="motivoCancelamento"></param>
        void CancelarTitulos(List<BoletoDeCobranca> boletosDeCobranca, string motivoCancelamento);
    }
}
