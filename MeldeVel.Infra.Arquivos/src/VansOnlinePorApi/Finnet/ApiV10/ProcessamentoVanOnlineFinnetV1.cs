using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10.Retornos;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10
{
    public class ProcessamentoVanOnlineFinnetV1 : BaseIntegracaoVanOnline
    {
        public ProcessamentoVanOnlineFinnetV1()
        {
            ComunicadorWebService = new IntegracaoVanOnlineFinnetComunicadorV1();
            IntegracaoVanOnlineApi = new IntegracaoVanOnlineFinnetApiV1();
        }


        protected override object TestarComunicacaoComunicacao()
        {

            return "Erro: Teste de comunicação não implementado para essa VAN!";
        }


        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");

            //Não tem credenciamento dessa forma.
        }

        protected internal override object ProcessarNoWebService()
        {
            switch (this.ProcessoWebService)
            {
                case EnumTipoProcessoWebService.IntegrarComVanOnline:
                    PreencherDadosParaComunicacao();
                    EnviarArquivos();
                    return ArquivosVan;
                case EnumTipoProcessoWebService.ConsultarVanOnline:
                    PreencherDadosParaComunicacao();
                    BaixarArquivosDisponiveis();
                    return ArquivosVan;
                case EnumTipoProcessoWebService.RedisponibilizarDownloadVanOnline:
                    throw new Exception($"Processo [{this.ProcessoWebService.GetDescription()}] para esse processo entra em contato com a central de atendimento da Finnet");
                default:
                    throw new Exception($"Processo [{this.ProcessoWebService.GetDescription()}] não implementado para o banco [{IntegracaoVanOnlineApi.BancoCodigo}]!");
            }
        }


        /// <summary>
        /// Verifica quais arquivos estão disponíveis na Finnet através do WebServiceListarArquivos e faz o Download através do WebService do arquivo disponível.
        /// </summary>
        private void BaixarArquivosDisponiveis()
        {
            var urlMetodo = "urn:fml.webservice-edi.finnet.com.br#ListarArquivos";

            var dado = new DadoListarArquivosFinnetV1
            {
                Body = new CorpoListarArquivosRequest
                {
                    WebserviceListarArquivosRequest = new WebserviceListarArquivosRequest
                    {
                        Usuario = this.ComunicadorWebService.ChaveAutenticacao1,
                        Senha = this.ComunicadorWebService.ChaveAutenticacao2,
                        CaixaPostal = this.ComunicadorWebService.ChaveAutenticacao3,
                        Encode = new Encode()
                    }
                }
            };

            string corpo = ObterCorpoXml(dado).ToString();
            var resposta = (IRestResponse)this.ComunicadorWebService.ExecutarRequisicao(Method.POST, corpo, urlMetodo);
            var retorno = ConvertRespostaEmRetorno(resposta);

            var arquivosDisponiveis = ObterArquivosDisponiveis(retorno);

            FazerDownloadsDosArquivosNecessarios(arquivosDisponiveis);
        }
        /// <summary>
        /// Realiza download dos arquivos necessários.
        /// </summary>
        /// <param name="arquivosDisponiveis"></param>
        private void FazerDownloadsDosArquivosNecessarios(List<string> arquivosDisponiveis)
        {
            // The response is split on '\n', so even an empty response gives a list with one empty
            // string. Any() is then true and processing goes on to the prefix filter. In that
            // filter an empty name matches none of the prefixes.
            if (!arquivosDisponiveis.Any())
                return;

            // Only the first entry of ArquivosVan is used, as the template for every download. It
            // is copied because the list is cleared right after, and each download then adds its
            // own copy of this template. If the list is empty the method returns without
            // downloading anything.
            var arquivoVan = this.ArquivosVan.FirstOrDefault().Copy2();            

            if (arquivoVan == null)
                return;

            var arquivosParabaixar = FiltrarArquivosDisponiveisParaDownloads(arquivoVan, arquivosDisponiveis);

            // The list is cleared after the template is taken and before any download. On success
            // it holds only the files downloaded in this run. If a download throws, the files
            // added before it stay in the list and the input entries are already gone.
            ArquivosVan.Clear();

            foreach (var arquivoParabaixa in arquivosParabaixar)
            {
                // The communication data is filled in again before each file, from the same
                // IntegracaoVanOnline values. Every request in the loop therefore uses the same
                // credentials and base URI.
                PreencherDadosParaComunicacao();
                RealizarDownloadDoArquivo(arquivoParabaixa, arquivoVan);
            }
        }
        /// <summary>
        /// Identifica quais arquivos devem ser baixados. A integração faz download de todos os arquivos do processo setado em memória.
        /// </summary>
        /// <param name="arquivoVan"></param>
        /// <param name="arquivosDisponiveis"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private List<string> FiltrarArquivosDisponiveisParaDownloads(ArquivoVan arquivoVan, List<string> arquivosDisponiveis)
        {
            // When the return file is looked up by its configured name, the template service
            // decides the whole selection. None of the bank, branch or account prefixes below are
            // used, and neither is the date window.
            if (arquivoVan.BuscarArquivoRetornoPorNomeConfigurado)
                return this.ServicoDeNomeArquivoVan.FiltrarArquivosPorTemplate(arquivosDisponiveis, x => x, arquivoVan, this.IntegracaoVanOnline);

            // Only the part before the first '-' is kept, which drops the check digit. For
            // example, "0237-2" gives "0237". A null value becomes "", so a missing bank, branch
            // or account produces prefixes with an empty segment, such as "COB__123".
            var bancoSemDigito = arquivoVan.Banco?.Split('-')[0] ?? "";
            var agenciaSemDigito = (arquivoVan.Agencia?.Split('-')[0]).RemovaSimbolos() ?? "";
            var contaSemDigito = arquivoVan.ContaBancaria?.Split('-')[0] ?? "";

            // The "with digit" forms keep the check digit but remove the symbols. For example,
            // branch "1234-5" gives "12345", assuming RemovaSimbolos strips the '-'.
            var agenciaComDigito = arquivoVan.Agencia?.RemovaSimbolos() ?? "";
            var contaComDigito = arquivoVan.ContaBancaria?.RemovaSimbolos() ?? "";

            var arquivos = new List<string>();

            // Any ProcessoVan not listed here leaves arquivos empty. That case always ends in the
            // "Nenhum arquivo" exception below.
            switch (arquivoVan.ProcessoVan)
            {
                case ProcessoVanEnum.RetornoCobranca:
                    arquivos = FiltrarPorPrefixos(arquivosDisponiveis,
                        ObterPrefixosDeRetornoCobranca(
                            bancoSemDigito, agenciaSemDigito, contaSemDigito,
                            agenciaComDigito, contaComDigito),
                        ObterPrefixosIniciaisDeRetornoCobranca(
                            bancoSemDigito, agenciaSemDigito, contaSemDigito,
                            agenciaComDigito, contaComDigito)
                    );
                    break;

                case ProcessoVanEnum.RetornoPagamento:
                    arquivos = FiltrarPorPrefixos(arquivosDisponiveis,
                        ObterPrefixosDeRetornoPagamento(
                            bancoSemDigito, agenciaSemDigito, contaSemDigito,
                            agenciaComDigito, contaComDigito),
                        ObterPrefixosIniciaisDeRetornoPagamento(
                            bancoSemDigito, contaSemDigito, contaComDigito)
                    );
                    break;

                case ProcessoVanEnum.RetornoDda:
                    arquivos = FiltrarPorPrefixos(arquivosDisponiveis,
                        ObterPrefixosDeRetornoDda(
                            bancoSemDigito, agenciaSemDigito, contaSemDigito,
                            agenciaComDigito, contaComDigito),
                        ObterPrefixosIniciaisDeRetornoDda(
                            bancoSemDigito, contaSemDigito, contaComDigito)
                    );
                    break;

                case ProcessoVanEnum.RetornoExtrato:
                    // When accounts are configured, statements are matched per configured account
                    // and the single account on the template is ignored. Without configured
                    // accounts, every EXT file of the bank matches.
                    if (this.IntegracaoVanOnline.Contas.Any())
                    {
                        arquivos = ObterArquivosViaContasConfiguradas(arquivosDisponiveis, bancoSemDigito);
                    }
                    else
                    {
                        arquivos = FiltrarPorPrefixos(arquivosDisponiveis,
                            ObterPrefixosDeRetornoExtrato(
                                bancoSemDigito, agenciaSemDigito, contaSemDigito,
                                agenciaComDigito, contaComDigito),
                            ObterPrefixosIniciaisDeRetornoExtrato(
                                bancoSemDigito, agenciaSemDigito, contaSemDigito,
                                agenciaComDigito, contaComDigito)
                        );
                    }

                    break;

            }

            var arquivosParabaixar = new List<string>();


            if (arquivos.Any())
            {
                arquivos.ForEach(arquivo =>
                {
                    // The date is parsed from the file name. A file is kept only if its date falls
                    // within DataInicial..DataFinal, inclusive on both ends. A null date fails
                    // both comparisons, so that file is dropped.
                    var dataArquivousuario = ServicoDeNomeArquivoVan.ObterDataDoArquivo(arquivo, this.IntegracaoVanOnline.DataInicial, this.IntegracaoVanOnline.DataFinal);

                    if (dataArquivousuario >= this.IntegracaoVanOnline.DataInicial && dataArquivousuario <= this.IntegracaoVanOnline.DataFinal)
                    {
                        arquivosParabaixar.Add(arquivo);
                    }
                });
            }

            // An empty selection throws instead of returning an empty list. This aborts the whole
            // query even when the service did list files for other accounts.
            return arquivosParabaixar.Any() ? arquivosParabaixar : throw new Exception("Nenhum arquivo disponivel para o Banco");
        }
        /// <summary>
        ///  Obtendo Conta bancaria atraves do Prefixo do arquivo no caso Extrato retornado na VAN
        /// </summary>
        /// <param name="nomeArquivo"></param>
        /// <returns></returns>
        private string? ObterContaBancaria(string nomeArquivo)
        {
            // Every configured account is expanded into four forms: with the check digit, with the
            // check digit and no leading zeros, without the check digit, and without the check
            // digit and leading zeros. The longest form found in the file name wins, so a short
            // form such as "123" cannot win over "0001234". For example, account "0001234-5" gives
            // "12345", "12345", "0001234" and "1234". The configured string is returned as
            // written, or null when nothing matches.
            string? contaBancaria = this.IntegracaoVanOnline.Contas?
                .SelectMany(conta => new[]
                {
                    conta.NumeroDaConta?.RemovaSimbolos(), //Sem Traço 
                    conta.NumeroDaConta?.RemovaSimbolos()?.TrimStart('0')  , //Sem traço e zeros a esquerda       			
                    conta.NumeroDaConta?.Split('-')[0]?.RemovaSimbolos(),//Sem digito
                    conta.NumeroDaConta?.Split('-')[0]?.RemovaSimbolos()?.TrimStart('0'),//Sem digito e sem zeros a esquerda 
                }
                .Where(numero => !string.IsNullOrWhiteSpace(numero))
                .Select(numero => new
                {
                    ContaConfigurada = conta.NumeroDaConta,
                    Numero = numero
                }))
                .OrderByDescending(x => x.Numero.Length)
                .FirstOrDefault(x => nomeArquivo.Contains(x.Numero))?
                .ContaConfigurada;

            return contaBancaria;
        }
        /// <summary>
        /// Filtra uma lista de prefixos de uma forma mais dinamica no lugar de preper if x contain ou len x starswith.
        /// </summary>
        /// <param name="arquivosDisponiveis"></param>
        /// <param name="prefixosContidos"></param>
        /// <param name="prefixosIniciais"></param>
        /// <returns></returns>
        private static List<string> FiltrarPorPrefixos(List<string> arquivosDisponiveis, List<string> prefixosContidos, List<string> prefixosIniciais)
        {
            // A file is kept if it contains any of the "contained" prefixes anywhere in its name,
            // or starts with any of the "initial" prefixes. Contains makes the match loose: a
            // short account can also match a file of a longer account that includes it.
            return arquivosDisponiveis?
                .Where(x => prefixosContidos.Any(prefixo => x.Contains(prefixo)) ||
                    prefixosIniciais.Any(prefixo => x.StartsWith(prefixo)))
                .ToList();
        }



        /// <summary>
        /// Obtem prefixo para filtrar o Arquivo correto para download.
        /// </summary>
        /// <param name="bancoSemDigito"></param>
        /// <param name="agenciaSemDigito"></param>
        /// <param name="contaSemDigito"></param>
        /// <param name="agenciaComDigito"></param>
        /// <param name="contaComDigito"></param>
        /// <returns></returns>
        private static List<string> ObterPrefixosDeRetornoCobranca(string bancoSemDigito, string agenciaSemDigito,
            string contaSemDigito, string agenciaComDigito, string contaComDigito)
        {



            //São arquivos envolvendo a cobrança.
            var prefixos = new List<string>();
            // Each prefix is built in three variants: bank, branch and account all without leading
            // zeros; bank as configured with the other two trimmed; and all three as configured.
            // This covers the different ways the service pads these fields in file names.
            // Duplicate entries in the list do no harm, because the filter only uses Any.
            prefixos.Add("COB_" + bancoSemDigito.TrimStart('0') + "_" + agenciaComDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));
            prefixos.Add("COB_" + bancoSemDigito + "_" + agenciaComDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));
            prefixos.Add("COB_" + bancoSemDigito + "_" + agenciaComDigito + "_" + contaComDigito);

            prefixos.Add("RCO_" + bancoSemDigito.TrimStart('0') + "_" + agenciaComDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));
            prefixos.Add("RCO_" + bancoSemDigito + "_" + agenciaComDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));
            prefixos.Add("RCO_" + bancoSemDigito + "_" + agenciaComDigito + "_" + contaComDigito);

            prefixos.Add("COB_" + bancoSemDigito.TrimStart('0') + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito.TrimStart('0'));
            prefixos.Add("COB_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito.TrimStart('0'));
            prefixos.Add("COB_" + bancoSemDigito + "_" + agenciaSemDigito + "_" + contaSemDigito);

            prefixos.Add("COB_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito.TrimStart('0'));
            prefixos.Add("COB_" + bancoSemDigito + "_" + agenciaSemDigito + "_" + contaSemDigito);

            prefixos.Add("RCO_" + bancoSemDigito.TrimStart('0') + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito.TrimStart('0'));
            prefixos.Add("RCO_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito.TrimStart('0'));
            prefixos.Add("RCO_" + bancoSemDigito + "_" + agenciaSemDigito + "_" + contaSemDigito);

            //Mais um legado que foi encontrado para esse padrão em BANESTES 021_MATRIZ_SSP_CNAB. Ainda não temos acesso ao FTP do BANESTES para validar.
            prefixos.Add("RCO_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));
            prefixos.Add("RCO_" + bancoSemDigito + "_" + agenciaSemDigito + "_" + contaSemDigito);


            //adicionado para caso o arquivo chegue com o modelo abaixo. O modelo abaixo era o modelo usado como legado para o processo
            //de cobrança com o BANESTES. Validar se ouver algum problema, nesse caso podemos criar um outro prefixo inicial específico para
            //o BANESTES.
            prefixos.Add("RCO_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));

            return prefixos;
        }

        /// <summary>
        /// Obtem os prefixos iniciais para filtrar o Arquivo correto para download.
        /// </summary>
        /// <param name="bancoSemDigito"></param>
        /// <param name="agenciaSemDigito"></param>
        /// <param name="contaSemDigito"></param>
        /// <param name="agenciaComDigito"></param>
        /// <param name="contaComDigito"></param>
        /// <returns></returns>
        private static List<string> ObterPrefixosIniciaisDeRetornoCobranca(string bancoSemDigito, string agenciaSemDigito,
            string contaSemDigito, string agenciaComDigito, string contaComDigito)
        {
            var prefixos = new List<string>();
            // The "initial" forms join the parts with no separator and are matched only at the
            // start of the name, for example "COB" + "237" + "12345" gives "COB23712345". Only
            // bank and account are used; the branch is not included.
            prefixos.Add("COB" + bancoSemDigito + contaSemDigito.TrimStart('0'));

            prefixos.Add("COB" + bancoSemDigito + contaComDigito.TrimStart('0'));


            prefixos.Add("RCO" + bancoSemDigito + contaSemDigito.TrimStart('0'));

            prefixos.Add("RCO" + bancoSemDigito + contaComDigito.TrimStart('0'));

            return prefixos;
        }


        /// <summary>
        /// Obtem prefixo para filtrar o Arquivo correto para download.
        /// </summary>
        /// <param name="bancoSemDigito"></param>
        /// <param name="agenciaSemDigito"></param>
        /// <param name="contaSemDigito"></param>
        /// <param name="agenciaComDigito"></param>
        /// <param name="contaComDigito"></param>
        /// <returns></returns>
        private static List<string> ObterPrefixosDeRetornoPagamento(string bancoSemDigito, string agenciaSemDigito,
            string contaSemDigito, string agenciaComDigito, string contaComDigito)
        {

            //ESSES SÃO OS PREFIXOS PRINCIPAIS DE PAGAMENTOS, CASO ALGUM ARQUIVO NÃO SEJA PEGO NESSE FILTRO SUGIRO INFORMAR PARA O DEV RESPONSÁVEL
            //ANALISAR COM URGÊNCIA                   
            var prefixos = new List<string>();

            prefixos.Add("PAG_" + bancoSemDigito.TrimStart('0') + "_" + agenciaComDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));
            prefixos.Add("PAG_" + bancoSemDigito + "_" + agenciaComDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));
            prefixos.Add("PAG_" + bancoSemDigito + "_" + agenciaComDigito + "_" + contaComDigito);

            prefixos.Add("RPG_" + bancoSemDigito.TrimStart('0') + "_" + agenciaComDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));
            prefixos.Add("RPG_" + bancoSemDigito + "_" + agenciaComDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));
            prefixos.Add("RPG_" + bancoSemDigito + "_" + agenciaComDigito + "_" + contaComDigito);

            prefixos.Add("PAG_" + bancoSemDigito.TrimStart('0') + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito.TrimStart('0'));
            prefixos.Add("PAG_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito.TrimStart('0'));
            prefixos.Add("PAG_" + bancoSemDigito + "_" + agenciaSemDigito + "_" + contaSemDigito);

            prefixos.Add("RPG_" + bancoSemDigito.TrimStart('0') + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito.TrimStart('0'));
            prefixos.Add("RPG_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito.TrimStart('0'));
            prefixos.Add("RPG_" + bancoSemDigito + "_" + agenciaSemDigito + "_" + contaSemDigito);

            prefixos.Add("RPG_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));

            //aqui para baixo tudo legado, porém ainda podem ser usados.
            prefixos.Add("RSC_" + bancoSemDigito.TrimStart('0') + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito.TrimStart('0'));
            prefixos.Add("RSC_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito.TrimStart('0'));
            prefixos.Add("RSC_" + bancoSemDigito + "_" + agenciaSemDigito + "_" + contaSemDigito);
            prefixos.Add("RSC_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));
            return prefixos;
        }


        /// <summary>
        /// Obtem os prefixos iniciais para fazer o filtro, caso o inicio do arquivo a ser baixado seja igual a algum desses...
        /// </summary>
        /// <param name="bancoSemDigito"></param>
        /// <param name="contaSemDigito"></param>
        /// <param name="contaComDigito"></param>
        /// <returns></returns>
        private static List<string> ObterPrefixosIniciaisDeRetornoPagamento(string bancoSemDigito,
            string contaSemDigito, string contaComDigito)
        {
            var prefixos = new List<string>();
            // Payment returns also accept names starting with PGF, PTR and FOL, and these have
            // only the initial (no separator) form. No contained form with underscores exists for
            // them.
            prefixos.Add("PAG" + bancoSemDigito + contaSemDigito.TrimStart('0'));
            prefixos.Add("PAG" + bancoSemDigito + contaComDigito.TrimStart('0'));

            prefixos.Add("RPG" + bancoSemDigito + contaSemDigito.TrimStart('0'));
            prefixos.Add("RPG" + bancoSemDigito + contaComDigito.TrimStart('0'));

            prefixos.Add("RSC" + bancoSemDigito + contaSemDigito.TrimStart('0'));
            prefixos.Add("RSC" + bancoSemDigito + contaComDigito.TrimStart('0'));

            prefixos.Add("PGF" + bancoSemDigito + contaSemDigito.TrimStart('0'));
            prefixos.Add("PGF" + bancoSemDigito + contaComDigito.TrimStart('0'));
            prefixos.Add("PTR" + bancoSemDigito + contaSemDigito.TrimStart('0'));
            prefixos.Add("PTR" + bancoSemDigito + contaComDigito.TrimStart('0'));

            prefixos.Add("FOL" + bancoSemDigito + contaSemDigito.TrimStart('0'));
            prefixos.Add("FOL" + bancoSemDigito + contaComDigito.TrimStart('0'));
            return prefixos;
        }


        /// <summary>
        /// Obtem prefixo para filtrar o Arquivo correto para download.
        /// </summary>
        /// <param name="bancoSemDigito"></param>
        /// <param name="agenciaSemDigito"></param>
        /// <param name="contaSemDigito"></param>
        /// <param name="agenciaComDigito"></param>
        /// <param name="contaComDigito"></param>
        /// <returns></returns>
        private static List<string> ObterPrefixosDeRetornoDda(string bancoSemDigito, string agenciaSemDigito,
            string contaSemDigito, string agenciaComDigito, string contaComDigito)
        {
            var prefixos = new List<string>();
            prefixos.Add("DDA_" + bancoSemDigito.TrimStart('0') + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito.TrimStart('0'));
            prefixos.Add("DDA_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito.TrimStart('0'));
            prefixos.Add("DDA_" + bancoSemDigito + "_" + agenciaSemDigito + "_" + contaSemDigito);


            //modelo novo para o DDA
            prefixos.Add("DDA_" + bancoSemDigito.TrimStart('0') + "_" + agenciaSemDigito + "_" + contaSemDigito);
            prefixos.Add("DDA_" + bancoSemDigito + "_" + agenciaComDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));
            prefixos.Add("DDA_" + bancoSemDigito.TrimStart('0') + "_" + agenciaComDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));

            //modelo novo para o DDA
            prefixos.Add("DDA_" + bancoSemDigito.TrimStart('0') + "_" + agenciaComDigito + "_" + contaComDigito);
            prefixos.Add("DDA_" + bancoSemDigito + "_" + agenciaComDigito + "_" + contaComDigito);

            //modelo novo para o DDA
            prefixos.Add("DDA_" + bancoSemDigito.TrimStart('0') + "_" + agenciaComDigito.TrimStart('0') + "_" + contaComDigito);

            prefixos.Add("DDA_" + bancoSemDigito + "_" + agenciaComDigito + "_" + contaComDigito);



            //modelo novo para o DDA

            prefixos.Add("DDA_" + bancoSemDigito.TrimStart('0') + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaSemDigito);
            prefixos.Add("DDA_" + bancoSemDigito + "_" + agenciaSemDigito + "_" + contaSemDigito);

            //adicionado para caso o arquivo chegue com o modelo abaixo. O modelo abaixo era o modelo usado como legado para o processo
            //de cobrança com o BANESTES. Validar se ouver algum problema, nesse caso podemos criar um outro prefixo inicial específico para
            //o BANESTES.
            prefixos.Add("DDA_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));

            //modelo novo para o DDA
            prefixos.Add("DDA_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));

            //modelo novo para o DDA
            prefixos.Add("DDA_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));

            //modelo novo para o DDA
            prefixos.Add("DDA_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));

            //modelo novo para o DDA
            prefixos.Add("DDA_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" + contaComDigito.TrimStart('0'));



            return prefixos;
        }

        /// <summary>
        /// Obtem os prefixos iniciais para filtrar o Arquivo correto para download.
        /// </summary>
        /// <param name="bancoSemDigito"></param>
        /// <param name="contaSemDigito"></param>
        /// <param name="contaComDigito"></param>
        /// <returns></returns>
        private static List<string> ObterPrefixosIniciaisDeRetornoDda(string bancoSemDigito,
            string contaSemDigito, string contaComDigito)
        {
            var prefixos = new List<string>();
            prefixos.Add("DDA" + bancoSemDigito + contaSemDigito.TrimStart('0'));
            prefixos.Add("DDA" + bancoSemDigito + contaComDigito.TrimStart('0'));
            return prefixos;
        }




        /// <summary>
        /// Obtem prefixo para filtrar o Arquivo correto para download.
        /// </summary>
        /// <param name="bancoSemDigito"></param>
        /// <param name="agenciaSemDigito"></param>
        /// <param name="contaSemDigito"></param>
        /// <param name="agenciaComDigito"></param>
        /// <param name="contaComDigito"></param>
        /// <returns></returns>
        private static List<string> ObterPrefixosDeRetornoExtrato(string bancoSemDigito, string agenciaSemDigito,
            string contaSemDigito, string agenciaComDigito, string contaComDigito)
        {

            var prefixos = new List<string>();

            //Obtem tudo dessa banco...
            prefixos.Add("EXT_" + bancoSemDigito.TrimStart('0') + "_");
            prefixos.Add("EXT_" + bancoSemDigito + "_");

            return prefixos;
        }


        private static List<string> ObterPrefixosIniciaisDeRetornoExtrato(string bancoSemDigito, string agenciaSemDigito,
            string contaSemDigito, string agenciaComDigito, string contaComDigito)
        {
            // The bank is used here without trimming its leading zeros, unlike the contained
            // prefix above it.
            var prefixos = new List<string>() { "EXT" + bancoSemDigito };

            return prefixos;
        }


        private List<string> ObterArquivosViaContasConfiguradas(List<string> arquivosDisponiveis, string bancoSemDigito)
        {
            // A '-' is removed and nothing is split off, so despite the names, AgenciaSemDigito
            // and ContaSemDigito still carry the check digit. For example, "1234-5" gives "12345".
            // Distinct merges accounts that repeat the same pair.
            var contasDeTrabalho = this.IntegracaoVanOnline.Contas?
                .Select(conta => (AgenciaSemDigito: conta.NumeroDaAgencia?.Replace("-", "").Trim(),
                ContaSemDigito: conta.NumeroDaConta?.Replace("-", "").Trim()))
                .Distinct()
                .ToList();

            var prefixos = new List<string>();

            foreach (var item in contasDeTrabalho)
            {
                AdicionarPrefixosExtrato(prefixos, bancoSemDigito, item);
            }

            prefixos = prefixos.Distinct().ToList();

            // The '*' in the prefixes below stands for any run of characters, and the rest is
            // matched literally anywhere in the name. No date filter is applied inside this
            // method; the date window is applied afterwards by the caller.
            return arquivosDisponiveis?.Where(arquivo => prefixos.Any(prefixo => Regex.IsMatch(arquivo, Regex.Escape(prefixo).Replace("\\*", ".*"))))?.ToList() ?? new List<string>();
        }

        private static void AdicionarPrefixosExtrato(ICollection<string> prefixos, string bancoSemDigito, (string AgenciaSemDigito, string ContaSemDigito) item)
        {
            // The last character is treated as the check digit and cut off: "12345" gives "1234".
            // An account without a number adds no prefixes, and a missing branch leaves the
            // branch parts empty.
            if (string.IsNullOrEmpty(item.ContaSemDigito))
                return;
            var indexEnd = item.ContaSemDigito.Length - 1;
            var indexEndAgencia = Math.Max((item.AgenciaSemDigito?.Length ?? 0) - 1, 0);

            var contaSemDigitoSemDV = item.ContaSemDigito?.Substring(0, indexEnd);
            var agenciaSemDigitoSemDV = item.AgenciaSemDigito?.Substring(0, indexEndAgencia);

            var contaSemDigitoTrim = item.ContaSemDigito?.TrimStart('0');
            var contaSemDigitoSemDVTrim = contaSemDigitoSemDV?.TrimStart('0');
            var agenciaSemDigitoTrim = item.AgenciaSemDigito?.TrimStart('0');
            var agenciaSemDigitoSemDVTrim = agenciaSemDigitoSemDV?.TrimStart('0');

            //Banco SEM DIGITO prefixos da agencia e conta sem dígito verificador
            prefixos.Add($"EXT_{bancoSemDigito}*{contaSemDigitoTrim}");
            prefixos.Add($"EXT*{bancoSemDigito}*{item.ContaSemDigito}");
            prefixos.Add($"EXT*{bancoSemDigito}*{contaSemDigitoSemDVTrim}");
            prefixos.Add($"EXT*{bancoSemDigito}_{contaSemDigitoSemDV}");
            prefixos.Add($"EXT{bancoSemDigito}{contaSemDigitoTrim}");
            prefixos.Add($"EXT{bancoSemDigito}{item.ContaSemDigito}");
            prefixos.Add($"EXT{bancoSemDigito}{contaSemDigitoSemDVTrim}");
            prefixos.Add($"EXT{bancoSemDigito}{contaSemDigitoSemDV}");

            //Banco Sem Digito prefixos da agencia e conta com dígito verificador
            prefixos.Add($"EXT_{bancoSemDigito}*{agenciaSemDigitoTrim}*{item.ContaSemDigito}");
            prefixos.Add($"EXT_{bancoSemDigito}*{agenciaSemDigitoTrim}*{contaSemDigitoTrim}");
            prefixos.Add($"EXT_{bancoSemDigito}*{item.AgenciaSemDigito}*{contaSemDigitoTrim}");
            prefixos.Add($"EXT_{bancoSemDigito}*{item.AgenciaSemDigito}*{item.ContaSemDigito}");

            prefixos.Add($"EXT_{bancoSemDigito}*{agenciaSemDigitoSemDVTrim}*{contaSemDigitoTrim}");
            prefixos.Add($"EXT_{bancoSemDigito}*{agenciaSemDigitoSemDVTrim}*{contaSemDigitoSemDVTrim}");
            prefixos.Add($"EXT{bancoSemDigito}{agenciaSemDigitoTrim}{item.ContaSemDigito}");
            prefixos.Add($"EXT{bancoSemDigito}{agenciaSemDigitoTrim}{contaSemDigitoTrim}");
            prefixos.Add($"EXT{bancoSemDigito}{item.AgenciaSemDigito}{contaSemDigitoTrim}");
            prefixos.Add($"EXT{bancoSemDigito}{item.AgenciaSemDigito}{item.ContaSemDigito}");

            prefixos.Add($"EXT{bancoSemDigito}{agenciaSemDigitoSemDVTrim}{contaSemDigitoTrim}");
            prefixos.Add($"EXT{bancoSemDigito}{agenciaSemDigitoSemDVTrim}{contaSemDigitoSemDVTrim}");
        }

        /// <summary>
        /// Método que realiza o download de arquivos da Finnet através do WebService da API.
        /// </summary>
        /// <param name="arquivoParabaixa"></param>
        /// <param name="arquivoVan"></param>
        /// <exception cref="Exception"></exception>
        private void RealizarDownloadDoArquivo(string arquivoParabaixa, ArquivoVan arquivoVan)
        {
            var urlMetodo = "urn:fml.webservice-edi.finnet.com.br#ReceberArquivos";

            var dado = new DadoReceberArquivosFinnetV1
            {
                Body = new CorpoReceberArquivosRequest
                {
                    WebserviceReceberArquivosRequest = new WebserviceReceberArquivosRequest
                    {
                        Usuario = this.ComunicadorWebService.ChaveAutenticacao1,
                        Senha = this.ComunicadorWebService.ChaveAutenticacao2,
                        CaixaPostal = this.ComunicadorWebService.ChaveAutenticacao3,
                        Filename = arquivoParabaixa,
                        Encode = new Encode()
                    }
                }
            };

            string corpo = ObterCorpoXml(dado).ToString();
            var resposta = (IRestResponse)this.ComunicadorWebService.ExecutarRequisicao(Method.POST, corpo, urlMetodo);
            var retorno = ConvertRespostaEmRetorno(resposta);

            // Each downloaded file gets its own copy of the template, so several downloads in one
            // run never share an ArquivoVan.
            var novoArquivoVan = arquivoVan.Copy2();

            // This uses resposta.RawBytes, the whole SOAP response, for the size and first line.
            // It does not use the decoded file.
            PreencherDadosArquivoApi(novoArquivoVan, resposta);

            ConveterArquivoRetornoEmArquivo(retorno, novoArquivoVan, arquivoParabaixa);
        }

        /// <summary>
        /// converte o Arquivo recebido via Webservice para um arquivo que possa ser usado.
        /// </summary>
        /// <param name="retorno"></param>
        /// <param name="novoArquivoVan"></param>
        /// <param name="arquivoParabaixa"></param>
        /// <exception cref="Exception"></exception>
        private void ConveterArquivoRetornoEmArquivo(object retorno, ArquivoVan novoArquivoVan, string arquivoParabaixa)
        {
            switch (retorno)
            {
                case RetornoSucessoFinnetV1 sucesso:
                    {
                        // The service can report an error inside a 2xx response, so any "ERROR" in
                        // a text that is not valid Base64 is treated as a failure. A null Retorno
                        // would throw at ToUpper before the ?? fallback is reached.
                        if (sucesso.Retorno.ToUpper().Contains("ERROR") && !EhBase64Valido(sucesso.Retorno))
                            throw new Exception(sucesso.Retorno ?? "");

                        var arquivoBase64 = sucesso.Retorno;

                        // DataInicial is the default date. When a name is present, the date comes
                        // from the name instead, and it becomes "" if the date cannot be parsed.
                        var dataArquivo = this.IntegracaoVanOnline.DataInicial.ToString("dd/MM/yyyy");

                        if (!string.IsNullOrEmpty(arquivoParabaixa))
                            dataArquivo = this.ServicoDeNomeArquivoVan.ObterDataDoArquivo(arquivoParabaixa, this.IntegracaoVanOnline.DataInicial, this.IntegracaoVanOnline.DataFinal)?.ToString("dd/MM/yyyy") ?? string.Empty;

                        novoArquivoVan.DataArquivo = dataArquivo;

                        var desk = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        // When no FilePath is set, the file is saved on the user's Desktop. The
                        // returned name is joined to this folder, and then checked so that it
                        // cannot resolve outside it.
                        var pastaDestino = string.IsNullOrEmpty(novoArquivoVan.FilePath) ? desk : novoArquivoVan.FilePath;
                        var path = Path.Combine(pastaDestino, arquivoParabaixa);
                        ValidarCaminhoDentroDaPasta(pastaDestino, path, arquivoParabaixa);

                        novoArquivoVan.FilePath = path;
                        novoArquivoVan.FileName = arquivoParabaixa;


                        // The returned content is Base64. A malformed value makes FromBase64String
                        // throw before anything is written.
                        byte[] bytes = Convert.FromBase64String(arquivoBase64);
                        File.WriteAllBytes(novoArquivoVan.FilePath, bytes);

                        // The account is filled in from the file name for statements, and for any
                        // file whose name starts with EXT, whatever the process. It may become
                        // null when no configured account appears in the name.
                        if (novoArquivoVan.ProcessoVan ==
                            ProcessoVanEnum.RetornoExtrato ||
                            arquivoParabaixa.StartsWith("EXT"))
                        {
                            novoArquivoVan.ContaBancaria =
                                ObterContaBancaria(arquivoParabaixa);
                        }

                        // The file is confirmed only after it has been written to disk. A failed
                        // confirmation is recorded on the entry and does not throw, so the file is
                        // still added to the list.
                        ConfirmaArquivoBaixado(arquivoParabaixa, novoArquivoVan);

                        ArquivosVan.Add(novoArquivoVan);

                        break;
                    }
                // Any other result type falls through, and the file is then neither saved nor
                // added to the list.
                case RetornoDeErroFinnetV1 erro:
                    throw new Exception($"{erro.Status} - [{erro.Mensagem}]");
            }
        }

        private static bool EhBase64Valido(string texto)
        {
            try
            {
                Convert.FromBase64String(texto);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Garante que o caminho do arquivo baixado fique dentro da pasta de destino.
        /// </summary>
        /// <param name="pasta"></param>
        /// <param name="caminho"></param>
        /// <param name="nomeArquivo"></param>
        /// <exception cref="Exception"></exception>
        private static void ValidarCaminhoDentroDaPasta(string pasta, string caminho, string nomeArquivo)
        {
            // The folder is resolved to a full path and ends with a separator. This way a sibling
            // folder such as "C:\\dados2" does not pass as lying inside "C:\\dados".
            var pastaCompleta = Path.GetFullPath(string.IsNullOrEmpty(pasta) ? "." : pasta);
            if (!pastaCompleta.EndsWith(Path.DirectorySeparatorChar.ToString()))
                pastaCompleta += Path.DirectorySeparatorChar;

            var caminhoCompleto = Path.GetFullPath(caminho);

            // A case-sensitive ordinal comparison is used here. A name with ".." or a rooted path
            // that leaves the folder makes the method throw before any write.
            if (!caminhoCompleto.StartsWith(pastaCompleta, StringComparison.Ordinal))
                throw new Exception($"Nome de arquivo inválido: [{nomeArquivo}]");
        }

        /// <summary>
        /// Realiza a confirmação do arquivo baixado. Para esse processo não tem tratamento de nenhum tipo ja que até pode ser que o erro da requisição não interfira na solução.
        /// Se um arquivo ficaesse, na próxima vez que for tentar baixar vai dar erro de arquivo em memoria.
        /// são 3 requisições com arquivos na memoria.
        /// </summary>
        /// <param name="arquivoParabaixa"></param>
        /// <param name="novoArquivoVan"></param>
        private void ConfirmaArquivoBaixado(string arquivoParabaixa, ArquivoVan novoArquivoVan)
        {
            var urlMetodo = "urn:fml.webservice-edi.finnet.com.br#ConfirmarArquivos";

            var dado = new DadoConfirmarArquivosFinnetV1
            {
                Body = new CorpoConfirmarArquivosRequest
                {
                    WebserviceConfirmarArquivosRequest = new WebserviceConfirmarArquivosRequest
                    {
                        Usuario = this.ComunicadorWebService.ChaveAutenticacao1,
                        Senha = this.ComunicadorWebService.ChaveAutenticacao2,
                        CaixaPostal = this.ComunicadorWebService.ChaveAutenticacao3,
                        Filename = arquivoParabaixa,
                        Encode = new Encode()
                    }
                }
            };

            string corpo = ObterCorpoXml(dado).ToString();
            var resposta = (IRestResponse)this.ComunicadorWebService.ExecutarRequisicao(Method.POST, corpo, urlMetodo);
            var retorno = ConvertRespostaEmRetorno(resposta);

            switch (retorno)
            {
                case RetornoSucessoFinnetV1 sucesso:
                    {
                        // The result is recorded on the file and never thrown. The file has
                        // already been saved, so a failed confirmation must not discard it.
                        novoArquivoVan.ErroNoProcesso = sucesso.Retorno.ToUpper().Contains("ERROR");
                        novoArquivoVan.MensagemErro = sucesso.Retorno;
                    }
                    break;
                case RetornoDeErroFinnetV1 erro:
                    {
                        novoArquivoVan.ErroNoProcesso = true;
                        novoArquivoVan.MensagemErro = $"{erro.Status} - [{erro.Mensagem}]";
                    }


                    break;
            }
        }

        /// <summary>
        /// Caso ocorra erro no retorno do webservice ListarArquivos é emitido uma exceção.
        /// </summary>
        /// <param name="retorno"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private List<string> ObterArquivosDisponiveis(object retorno)
        {
            var lista = new List<string>();
            switch (retorno)
            {
                case RetornoSucessoFinnetV1 sucesso:
                    {
                        if (sucesso.Retorno.ToUpper().Contains("ERROR"))
                            throw new Exception(sucesso.Retorno ?? "");

                        // The listing is one file name per line. The strings are kept as returned,
                        // so a trailing "\r" would remain part of the name.
                        var arquivosDisponiveis = sucesso.Retorno.Split('\n').ToList();

                        lista.AddRange(arquivosDisponiveis);
                        break;
                    }
                case RetornoDeErroFinnetV1 erro:
                    throw new Exception($"{erro.Status} - [{erro.Mensagem}]");

            }

            return lista;
        }



        /// <summary>
        /// Itera sobre a lista de arquivos van para envio.
        /// </summary>
        private void EnviarArquivos()
        {
            foreach (var arquivoVan in ArquivosVan)
            {
                EnviarArquivoVanApi(arquivoVan);
            }
        }

        /// <summary>
        /// Envia um arquivo van. e preenche os retornos necessários da resposta do webservice
        /// </summary>
        /// <param name="arquivoVan"></param>
        private void EnviarArquivoVanApi(ArquivoVan arquivoVan)
        {
            var urlMetodo = "urn:fml.webservice-edi.finnet.com.br#EnviarArquivos";

            var dado = new DadoEnvioArquivoFinnetV1
            {
                Body = new CorpoEnviarArquivos
                {
                    WebserviceEnviarArquivosRequest = new WebserviceEnviarArquivosRequest
                    {
                        Usuario = this.ComunicadorWebService.ChaveAutenticacao1,
                        Senha = this.ComunicadorWebService.ChaveAutenticacao2,
                        CaixaPostal = this.ComunicadorWebService.ChaveAutenticacao3,
                        Hash = ObterHashMd5Arquivo(arquivoVan),
                        Filename = arquivoVan.FileName,
                        Conteudo = ObterBase64Arquivo(arquivoVan),
                        Encode = new Encode()
                    }
                }
            };

            string corpo = ObterCorpoXml(dado).ToString();
            var resposta = (IRestResponse)this.ComunicadorWebService.ExecutarRequisicao(Method.POST, corpo, urlMetodo);
            // This runs before the response is checked. With envioArquivo true, the size and first
            // line come from the local file that was sent, and never from the response.
            PreencherDadosArquivoApi(arquivoVan, resposta, true);

            var retorno = ConvertRespostaEmRetorno(resposta);

            PreencherRespostaApi(arquivoVan, retorno);
        }

        /// <summary>
        /// Caso retorne algum erro da Finnet é preenchido o arquivo van.
        /// </summary>
        /// <param name="arquivoVan"></param>
        /// <param name="retorno"></param>
        private static void PreencherRespostaApi(ArquivoVan arquivoVan, object retorno)
        {
            switch (retorno)
            {
                case RetornoSucessoFinnetV1 sucesso:
                    {
                        arquivoVan.ErroNoProcesso = sucesso.Retorno.ToUpper().Contains("ERROR");
                        arquivoVan.MensagemErro = sucesso.Retorno;
                    }
                    break;
                case RetornoDeErroFinnetV1 erro:
                    {
                        arquivoVan.ErroNoProcesso = true;
                        arquivoVan.MensagemErro = $"{erro.Status} - [{erro.Mensagem}]";
                    }


                    break;
            }
        }


        /// <summary>
        /// Obtém a resposta do retorno do webservice
        /// </summary>
        /// <param name="resposta"></param>
        /// <returns></returns>
        private object ConvertRespostaEmRetorno(IRestResponse resposta)
        {
            switch (resposta.StatusCode)
            {
                // Only 201 and 200 are parsed. The text of the first "return" element, at any
                // depth, is the result. If that element is missing, InnerText throws on null. The
                // XmlResolver is set to null so that no external entities or DTDs are fetched.
                case System.Net.HttpStatusCode.Created:
                case System.Net.HttpStatusCode.OK:
                    {
                        var json = resposta.Content;

                        var xml = new XmlDocument();
                        xml.XmlResolver = null;
                        xml.LoadXml(json);

                        var nodeRespone = xml.SelectSingleNode("//return");
                        var retorno = nodeRespone.InnerText;

                        return new RetornoSucessoFinnetV1
                        {
                            Retorno = retorno
                        };
                    }

                default:
                    // Any other status, including redirects, becomes an error result with the
                    // numeric code, such as "500", and the status description.
                    return new RetornoDeErroFinnetV1
                    {
                        Status = resposta.StatusCode.To<int>().ToString(),
                        Mensagem = resposta.StatusDescription
                    };
            }
        }

        /// <summary>
        /// Método que preenche os dados do arquivo api van OBS será usado para o histórico posteriormente se não usar revisar
        /// </summary>
        /// <param name="arquivoVan"></param>
        /// <param name="resposta"></param>
        private void PreencherDadosArquivoApi(ArquivoVan arquivoVan, IRestResponse resposta, bool envioArquivo = false)
        {
            var totalBytesParaMb = resposta.RawBytes?.Length;
            // The response bytes are used only when there are any and this is not an upload.
            // Otherwise the local FilePath is read, so a file that does not exist makes this
            // throw.
            var arquivoBytes = totalBytesParaMb > 0 && !envioArquivo
                ? resposta.RawBytes : File.ReadAllBytes(arquivoVan.FilePath);


            var arquivoVanDadoApi = new ArquivoVanDadoApi()
            {
                Tamanho = OnterTamanhoArquivo(arquivoBytes),
                ConteudoRetorno = resposta.Content,
                ConteudoEnvio = ObterPrimeiraLinhaDoArquivo(arquivoBytes),
                DataProcesamento = DateTime.Now
            };

            arquivoVan.DadosArquivoApi.Add(arquivoVanDadoApi);
        }


        private string ObterPrimeiraLinhaDoArquivo(byte[] bytesArquivo)
        {
            // Converte o array de bytes para uma string
            string content = System.Text.Encoding.UTF8.GetString(bytesArquivo);

            // Cria um StringReader para ler a string linha por linha
            using StringReader stringReader = new(content);

            // Lê a primeira linha
            string primeiraLinha = stringReader.ReadLine();


            return primeiraLinha;
        }


        private static int OnterTamanhoArquivo(byte[] bytesArquivo)
        {
            int tamanhoBytes = bytesArquivo.Length;

            // The size is given in whole kilobytes, rounded down. For example, 1500 bytes gives 1,
            // and anything under 1024 bytes gives 0.
            if (tamanhoBytes <= 0) return default;

            double tamanhoKilobytes = tamanhoBytes / 1024.0;

            return (int)tamanhoKilobytes;
        }

        /// <summary>
        /// Converte o objeto no corpo de xml. Essa interface Exige que o cliente envie o arquivo com o prefixo soap.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objetoParaConveter"></param>
        /// <returns></returns>
        private StringWriter ObterCorpoXml<T>(T objetoParaConveter)
        {
            // Criar um objeto XmlSerializerNamespaces com o namespace desejado
            var namespaces = new XmlSerializerNamespaces();
            // These prefixes make the serializer write the envelope as "soap:", which this service
            // requires.
            namespaces.Add("soap", "http://schemas.xmlsoap.org/soap/envelope/");
            namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            namespaces.Add("xsd", "http://www.w3.org/2001/XMLSchema");

            // Configurar as opções de serialização do XML
            var serializer = new XmlSerializer(typeof(T));
            var settings = new XmlWriterSettings
            {
                Indent = true,
                Encoding = Encoding.UTF8,
                OmitXmlDeclaration = false                
            };

            // Serializar o objeto para XML usando o Utf8StringWriter
            var stringWriter = new Utf8StringWriter();

            using (XmlWriter writer = XmlWriter.Create(stringWriter, settings))
            {
                // The writer must be disposed before the content is read, or the XML may be left
                // incomplete. The Utf8StringWriter makes the declaration say utf-8 and not utf-16.
                serializer.Serialize(writer, objetoParaConveter, namespaces);
            }



            return stringWriter;
        }


        /// <summary>
        /// Converte o arquivo para base64.
        /// </summary>
        /// <param name="arquivoVan"></param>
        /// <returns></returns>
        private string ObterBase64Arquivo(ArquivoVan arquivoVan)
        {
            return ConvertFileToBase64(arquivoVan.FilePath);
        }

        /// <summary>
        /// Converte um arquivo para um base64
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private string ConvertFileToBase64(string filePath)
        {
            byte[] fileBytes = File.ReadAllBytes(filePath);
            return Convert.ToBase64String(fileBytes);
        }


        /// <summary>
        /// Converte o arquivo em um hash md5.
        /// </summary>
        /// <param name="arquivoVan"></param>
        /// <returns></returns>
        private string ObterHashMd5Arquivo(ArquivoVan arquivoVan)
        {
            return ComputeMD5(arquivoVan.FilePath);
        }

        /// <summary>
        /// Computa um arquivo para md5
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private string ComputeMD5(string filePath)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(filePath))
                {
                    byte[] hash = md5.ComputeHash(stream);
                    // The hash is sent as lowercase hex with no separators: 32 characters for the
                    // 16 MD5 bytes.
                    return BitConverter.ToString(hash).Replace("-", "").ToLower();
                }
            }
        }

        /// <summary>
        /// Preenche os dados para comunicação da API.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = this.IntegracaoVanOnline.Token;
            ComunicadorWebService.WsBaseUri = this.IntegracaoVanOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = this.IntegracaoVanOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = this.IntegracaoVanOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = this.IntegracaoVanOnline.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = this.IntegracaoVanOnline.TipoDeAmbiente;
            // This is a direct cast, so a certificate of any other type throws
            // InvalidCastException. A null value passes through as null.
            ComunicadorWebService.Certificado = (X509Certificate2)this.IntegracaoVanOnline.Certificado;
        }
    }
}
