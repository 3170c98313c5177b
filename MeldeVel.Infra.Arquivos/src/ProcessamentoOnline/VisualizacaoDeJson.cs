/*
 * Helps show a generated API request body to the operator. Formatar turns a string, an object or
 * null into indented JSON text, or into a fixed empty-body message. CorpoUnicoOuLista collapses a
 * sequence of bodies into one value for display. The two Erro methods build a
 * SimulacaoDeApiException for APIs or processes that lack this view; they return the exception
 * instead of throwing it, so the caller throws it.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    /// <summary>
    /// Compartilhada entre os apps arquivo bancários para exibir ao operador o JSON
    /// gerado para uma API, antes/sem realizar a comunicação com o banco.
    /// </summary>
    public static class VisualizacaoDeJson
    {
        public const string MensagemCorpoVazio = "A API não envia corpo JSON nesta operação.";

        /// <summary>
        /// Formata o corpo montado de forma legível (indentada). Strings que não são JSON válido
        /// são preservadas; objetos são serializados.
        /// </summary>
        public static string Formatar(object corpo)
        {
            if (corpo == null)
                return MensagemCorpoVazio;

            // Strings are parsed rather than serialized, so a JSON string is reindented instead of
            // being wrapped in quotes.
            if (corpo is string texto)
                return FormatarTexto(texto);

            // Any other object, including a list from CorpoUnicoOuLista, is serialized with
            // Newtonsoft defaults.
            return JsonConvert.SerializeObject(corpo, Formatting.Indented);
        }

        /// <summary>
        /// Um único corpo é retornado diretamente; vários corpos resultam na lista e nenhum
        /// corpo resulta em <c>null</c>.
        /// </summary>
        public static object CorpoUnicoOuLista(this IEnumerable<object> corpos)
        {
            var lista = corpos.ToList();
            // One body returns the body itself, three return the List<object>, and none return
            // null, which Formatar shows as the empty-body message.
            if (lista.Count == 1)
                return lista[0];

            return lista.Any() ? lista : null;
        }

        public static SimulacaoDeApiException ErroDeApiSemVisualizacao(string codigoApi)
        {
            return new SimulacaoDeApiException($"Visualizar JSON ainda não disponível para esta API [{codigoApi}].");
        }

        public static SimulacaoDeApiException ErroDeProcessoSemVisualizacao(EnumTipoProcessoWebService processo, string codigoApi)
        {
            return new SimulacaoDeApiException($"Processo [{processo.GetDescription()}] não implementado para a API [{codigoApi}].");
        }

        private static string FormatarTexto(string texto)
        {
            if (string.IsNullOrWhiteSpace(texto))
                return MensagemCorpoVazio;

            try
            {
                // Only JsonReaderException is caught. Text such as "abc" comes back unchanged,
                // while valid JSON such as {"a":1} comes back indented over several lines.
                return JToken.Parse(texto).ToString(Formatting.Indented);
            }
            catch (JsonReaderException)
            {
                return texto;
            }
        }
    }
}
