/*
 * Shapes for the bank's PIX JSON responses: an error form whose fields vary between responses, and
 * a success form with status, location, copy-and-paste code and received payments. ObterErros
 * turns whichever error fields are filled into text lines.
 */
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PixV20.Retornos
{
    public class RetornoErroPixBradescoV20
    {
        public RetornoErroPixBradescoV20()
        {
            // Both lists start empty, so the violation and message branches of ObterErros are
            // skipped unless a response fills them.
            Violacoes = new List<ViolacaoPixBradescoV20>();
            Mensagens = new List<MensagemPixBradescoV20>();
        }

        public string Title { get; set; }
        public string Detail { get; set; }
        public string Codigo { get; set; }
        public string Mensagem { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
        public string Error_description { get; set; }
        public string MoreInformation { get; set; }
        public List<ViolacaoPixBradescoV20> Violacoes { get; set; }
        public List<MensagemPixBradescoV20> Mensagens { get; set; }

        /// <summary>
        /// Violations come first, one line each prefixed with the HTTP code. Next come messages,
        /// prefixed with their own code. Otherwise a single line is built from the first non-null
        /// of Mensagem, Message, Error_description or MoreInformation, falling back to "Title -
        /// Detail". Its prefix is Codigo, then Code, then the HTTP code. For example, a 400 with
        /// only Title "Erro" and Detail "x" gives "400 - Erro - x".
        /// </summary>
        public List<string> ObterErros(string codigoHttp)
        {
            if (Violacoes.Any())
                return Violacoes.Select(v => codigoHttp + " - Campo: " + v.Propriedade + ", Valor: " + v.Valor + ", Mensagem: " + v.Razao).ToList();

            if (Mensagens.Any())
                return Mensagens.Select(m => m.Codigo + " - " + m.Mensagem).ToList();

            var mensagem = Mensagem ?? Message ?? Error_description ?? MoreInformation ?? Title + " - " + Detail;
            return new List<string> { (Codigo ?? Code ?? codigoHttp) + " - " + mensagem };
        }
    }

    public class ViolacaoPixBradescoV20
    {
        public string Razao { get; set; }
        public string Propriedade { get; set; }
        public string Valor { get; set; }
    }

    public class MensagemPixBradescoV20
    {
        public string Codigo { get; set; }
        public string Mensagem { get; set; }
    }

    public class RetornoSucessoPixBradescoV20
    {
        public string Status { get; set; }
        public string Location { get; set; }
        public string PixCopiaECola { get; set; }
        public List<PixRecebidoBradescoV20> Pix { get; set; }
    }

    public class PixRecebidoBradescoV20
    {
        public decimal Valor { get; set; }
        public string Horario { get; set; }
        /// <summary>
        /// Parsed on every read: Horario is read with the invariant culture as a date with offset
        /// and converted to local time.
        /// </summary>
        public System.DateTime DataPagamento => System.DateTimeOffset.Parse(Horario, System.Globalization.CultureInfo.InvariantCulture).LocalDateTime;
    }
}
