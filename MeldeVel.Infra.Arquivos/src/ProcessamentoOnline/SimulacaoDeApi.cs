/*
 * Stands in for the bank API. Each call records the request body in RequisicoesEnviadas and, in
 * pre-send mode, stops with EnvioSimuladoException. Otherwise it answers with the next reply: from
 * the queue given to the constructor, or, if none was given, from the JSON folder, and failing
 * that with "{}". Responder wraps the reply in a 200 RestSharp response, while ResponderConteudo
 * returns the raw text. An instance keeps its queue and its request list for its whole lifetime,
 * so replies are consumed in call order across all its calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    /// <summary>
    /// Simula as chamadas das APIs, registrando as requisições que seriam realizadas
    /// e devolvendo respostas simuladas
    /// </summary>
    public class SimulacaoDeApi
    {
        /// <summary>
        /// Token retornado pelas comunicações quando o ambiente está em simulação.
        /// </summary>
        public const string TokenSimulado = "Bearer SIMULACAO";
        /// <summary>
        /// Mensagem exibida ao testar a comunicação da API em simulação, sem nenhuma
        /// chamada aos bancos.
        /// </summary>
        public const string MensagemTesteDeComunicacao = "Simulação de API: o teste de comunicação não é realizado no ambiente de simulação, nenhuma chamada é feita ao banco.";

        /// <summary>
        /// Resposta vazia, enviada caso a simulação não tenha mais o que retornar (nenhum
        /// retorno na pasta), para que o fluxo da API possa prosseguir.
        /// </summary>
        private const string RespostaPadrao = "{}";

        /// <summary>
        /// Consumed from the front, one item per call, and never refilled.
        /// </summary>
        private readonly Queue<string> _respostasDeRetorno;
        /// <summary>
        /// Remembers whether any replies were given, so running out of them raises an error instead
        /// of silently switching to the folder or to "{}".
        /// </summary>
        private readonly bool _possuiRespostasInformadas;

        /// <summary>
        /// Pasta da qual as respostas são lidas. Null enquanto a simulação estiver apenas em memória.
        /// </summary>
        private readonly string _pastaDeRetornos;

        /// <summary>
        /// Quando verdadeiro, a requisição é interrompida após a geração e antes da comunicação
        /// com o banco (simulação antes de enviar). A requisição fica registrada em
        /// <see cref="RequisicoesEnviadas"/>.
        /// </summary>
        private readonly bool _interromperNoEnvio;

        /// <param name="respostasDeRetorno">
        /// Respostas JSON retornadas pela simulação, na ordem em que cada chamada serão realizadas.
        /// A primeira resposta é usada na primeira chamada, a segunda na segunda, e assim por diante.
        /// Se as respostas acabarem antes do fim da comunicação, um erro será lançado.
        /// </param>
        public SimulacaoDeApi(IEnumerable<string> respostasDeRetorno = null) : this(respostasDeRetorno, null, false)
        {
        }

        /// <summary>
        /// Blank and whitespace-only entries are dropped before queuing. For example, three given
        /// strings with two of them blank leave one queued reply, and the second call then throws.
        /// </summary>
        private SimulacaoDeApi(IEnumerable<string> respostasDeRetorno, string pastaDeRetornos, bool interromperNoEnvio)
        {
            var respostas = (respostasDeRetorno ?? Enumerable.Empty<string>()).Where(resposta => !string.IsNullOrWhiteSpace(resposta)).ToList();
            _respostasDeRetorno = new Queue<string>(respostas);
            _possuiRespostasInformadas = respostas.Any();
            _pastaDeRetornos = pastaDeRetornos;
            _interromperNoEnvio = interromperNoEnvio;
            RequisicoesEnviadas = new List<string>();
        }

        /// <summary>
        /// Cria a simulação lendo, a cada chamada, o JSON mais antigo (pelo nome do arquivo)
        /// da pasta informada.
        /// </summary>
        public static SimulacaoDeApi DaPasta(string pastaDeRetornos)
        {
            // With no queued replies, every call takes the oldest file from the folder and falls
            // back to "{}" once the folder is empty.
            return new SimulacaoDeApi(null, pastaDeRetornos, false);
        }

        /// <summary>
        /// Cria a simulação pré-envio: o corpo gerado é registrado como requisição e a chamada
        /// é interrompida antes do envio, com uma <see cref="EnvioSimuladoException"/>.
        /// </summary>
        public static SimulacaoDeApi ParaEnvio()
        {
            // With no replies and no folder, only the interruption matters: every Responder or
            // ResponderConteudo call records the body and then throws.
            return new SimulacaoDeApi(null, null, true);
        }

        /// <summary>
        /// Corpo (body) de cada requisição registrada na simulação, na ordem das chamadas.
        /// Sem corpo, são registrados os parâmetros de formulário.
        /// </summary>
        public List<string> RequisicoesEnviadas { get; }

        /// <summary>
        /// Garante que retornos simulados só sejam usados com o tipo de ambiente Simulação,
        /// para que uma configuração de simulação deixada por engano não altere o envio real.
        /// </summary>
        public static void ValidarRetornosSemSimulacao(IEnumerable<string> retornosSimulados)
        {
            // Null or empty input passes. Any item throws, even a blank string, unlike the
            // constructor, which drops blank entries.
            if (!(retornosSimulados != null && retornosSimulados.Any()))
                return;

            throw new SimulacaoDeApiException(
                "Retornos simulados só podem ser usados com o tipo de ambiente da API em [Simulação]. " +
                "Nenhuma consulta foi enviada ao banco.");
        }

        public static SimulacaoDeApiException ErroDeObtencaoDeToken()
        {
            return new SimulacaoDeApiException("Simulação: a obtenção de token não é realizada no ambiente de simulação.");
        }

        /// <summary>
        /// Retorna a última requisição registrada e limpa a lista de requisições.
        /// </summary>
        public string RetirarUltimaRequisicaoEnviada()
        {
            // LastOrDefault returns null when nothing has been recorded. Clear drops every earlier
            // body, not only the one returned.
            string requisicao = RequisicoesEnviadas.LastOrDefault();
            RequisicoesEnviadas.Clear();
            return requisicao;
        }

        public IRestResponse Responder(IRestRequest requisicao)
        {
            // The order is record, then possibly interrupt, then take a reply. In pre-send mode
            // the body is therefore already in RequisicoesEnviadas when EnvioSimuladoException
            // propagates, and no reply is consumed.
            var corpo = ObterCorpo(requisicao);
            RegistrarRequisicao(corpo);
            InterromperSeForEnvio();
            return CriarResposta(ObterProximaResposta());
        }

        /// <summary>
        /// Simula a resposta de um corpo já montado fora do RestRequest, lido como se fosse
        /// o corpo de uma requisição.
        /// </summary>
        public string ResponderConteudo(string corpoDaRequisicao)
        {
            // Same sequence as Responder, without building a request or wrapping the reply in a
            // RestSharp response.
            RegistrarRequisicao(corpoDaRequisicao);
            InterromperSeForEnvio();
            return ObterProximaResposta();
        }

        private void RegistrarRequisicao(string corpoDaRequisicao)
        {
            // A null body is stored as an empty string, so positions in the list still match the
            // order of the calls.
            RequisicoesEnviadas.Add(corpoDaRequisicao ?? string.Empty);
        }

        private void InterromperSeForEnvio()
        {
            if (!_interromperNoEnvio)
                return;

            throw new EnvioSimuladoException();
        }

        private string ObterProximaResposta()
        {
            // Replies given to the constructor always take priority over the folder.
            if (_respostasDeRetorno.Any())
                return _respostasDeRetorno.Dequeue();

            // The queue was filled and is now empty. For example, with two replies given, the
            // third call ends here and throws.
            if (_possuiRespostasInformadas)
                throw new SimulacaoDeApiException("Simulação: os retornos informados acabaram antes do fim da comunicação. Informe um retorno para cada chamada (ex.: uma página do extrato por retorno).");

            // Reached only when no replies were given. The folder answers first, then "{}"; a null
            // folder makes RetirarProximoRetorno return null, so the answer is "{}".
            return PastaDeSimulacaoDeApi.RetirarProximoRetorno(_pastaDeRetornos) ?? RespostaPadrao;
        }

        private static string ObterCorpo(IRestRequest requisicao)
        {
            // Takes the value of the first RequestBody parameter through ToString. A null request
            // or a missing body gives null and falls through to the form parameters.
            var corpoDoParametro = requisicao?.Parameters.FirstOrDefault(parametro => parametro.Type == ParameterType.RequestBody)?.Value?.ToString();

            return !string.IsNullOrEmpty(corpoDoParametro)
                ? corpoDoParametro
                : ObterParametrosDeFormulario(requisicao);
        }

        private static string ObterParametrosDeFormulario(IRestRequest requisicao)
        {
            // Joins GetOrPost parameters as name=value pairs with "&" and no URL encoding. For
            // example, a=1 and b=2 give "a=1&b=2"; no parameters or a null request give an empty
            // string.
            var parametros = requisicao?.Parameters
                .Where(parametro => parametro.Type == ParameterType.GetOrPost)
                .Select(parametro => $"{parametro.Name}={parametro.Value}")
                .ToList() ?? new List<string>();

            return string.Join("&", parametros);
        }

        private static IRestResponse CriarResposta(string conteudo)
        {
            // The response is always 200 and Completed with a JSON content type, whatever the
            // content. The content is never null here because ObterProximaResposta always returns
            // text, so GetBytes cannot fail on null.
            var resposta = new RestResponse
            {
                StatusCode = HttpStatusCode.OK,
                StatusDescription = HttpStatusCode.OK.ToString(),
                ResponseStatus = ResponseStatus.Completed,
                ContentType = "application/json",
                Content = conteudo,
                RawBytes = Encoding.UTF8.GetBytes(conteudo)
            };
            return resposta;
        }
    }
}
