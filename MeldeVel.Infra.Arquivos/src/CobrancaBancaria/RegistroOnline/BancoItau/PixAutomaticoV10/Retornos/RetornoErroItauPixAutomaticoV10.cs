/*
 * Maps the several shapes of error body the Pix automático API can return and reduces them to one
 * code and one message. Each property name matches a JSON key. CodigoDoErro and MensagemDoErro
 * test candidate fields in a fixed order and return the first non-empty one. ObterMensagemDeErro
 * reads the nested Error objects found under error and data.
 */
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixAutomaticoV10.Retornos
{
    public class RetornoErroItauPixAutomaticoV10
    {
        public string code { get; set; }

        public string message { get; set; }

        public Error error { get; set; }

        public Error data { get; set; }

        public string detail { get; set; }

        public string status { get; set; }

        public string codigo { get; set; }

        public string mensagem { get; set; }

        public string JsonRetorno { get; set; }

        /// <summary>
        /// The order is codigo, status, the first item of messages, data.status, code,
        /// error.status, then empty. For {"status":"400","code":"X1"} the result is "400", because
        /// status is tested before code.
        /// </summary>
        public string CodigoDoErro
        {
            get
            {
                if (!string.IsNullOrEmpty(codigo))
                    return codigo;

                if (!string.IsNullOrEmpty(status))
                    return status;

                if (messages.Any())
                    return messages.FirstOrDefault()?.codigo ?? string.Empty;

                if (!string.IsNullOrEmpty(data?.status))
                    return data?.status ?? string.Empty;

                return string.IsNullOrEmpty(code) ? error?.status ?? string.Empty : code;
            }
        }

        /// <summary>
        /// The order is mensagem, detail, the first item of messages, the nested error, the nested
        /// data, then message or error.detail. The last step returns null when message is empty and
        /// error or its detail is missing.
        /// </summary>
        public string MensagemDoErro
        {
            get
            {
                if (!string.IsNullOrEmpty(mensagem))
                    return mensagem;

                if (!string.IsNullOrEmpty(detail))
                    return detail;

                if (messages.Any())
                    return messages.FirstOrDefault()?.mensagem ?? string.Empty;

                string mensagemDoErro = ObterMensagemDeErro(error);
                if (!string.IsNullOrEmpty(mensagemDoErro))
                    return mensagemDoErro;

                mensagemDoErro = ObterMensagemDeErro(data);
                if (!string.IsNullOrEmpty(mensagemDoErro))
                    return mensagemDoErro;


                return string.IsNullOrEmpty(message) ? error?.detail : message;
            }
        }

        /// <summary>
        /// Prefers the first violation's razao, then message, then title; a null Error gives an
        /// empty string.
        /// </summary>
        private static string ObterMensagemDeErro(Error erro)
        {
            var mensagemErro = erro?.violacoes?.FirstOrDefault()?.razao ?? erro?.message ?? erro?.title ?? string.Empty;
            if (!string.IsNullOrEmpty(mensagemErro))
                return mensagemErro;

            mensagemErro = erro?.violacoes?.FirstOrDefault()?.razao ?? string.Empty;
            return !string.IsNullOrEmpty(mensagemErro) ? mensagemErro : string.Empty;
        }

        /// <summary>
        /// Starts as an empty list, so the Any checks above work when the body has no messages key.
        /// </summary>
        public List<Message> messages { get; set; } = new List<Message>();
    }

    public class Error
    {
        public string title { get; set; }

        public string detail { get; set; }

        public string status { get; set; }

        public List<Violacoes> violacoes { get; set; }

        public string message { get; set; }
    }

    public class Violacoes
    {
        public string propriedade { get; set; }

        public string razao { get; set; }
    }

    public class Message
    {
        public string codigo { get; set; }

        public string mensagem { get; set; }
    }
}
