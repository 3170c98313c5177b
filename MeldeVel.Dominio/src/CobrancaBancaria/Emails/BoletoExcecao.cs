/*
 * Holds one bank slip that failed, for e-mail reporting: its identifiers, partner, due date,
 * amount and error text. Document type and slip status are stored as integers and turned into
 * display names when read.
 */
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;

using MeldeVel.Infra.Arquivos.CobrancaBancaria;
namespace MeldeVel.Dominio.CobrancaBancaria.Emails
{
    public class BoletoExcecao
    {
        public string NumeroDeControle { get; set; }
        public string NossoNumero { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        public DateTime Vencimento { get; set; }
        public decimal ValorDocumento { get; set; }
        public int DocumentoId { get; set; }

        public int TipoDeDocumento { get; set; }

        /// <summary>
        /// Casts the stored integer to ObjetoDeDocumentoEnum and asks the extension for its name.
        /// The cast succeeds even for a value with no matching member.
        /// </summary>
        public string TipoDeDocumentoNome => TipoDeObjetosDoSapExtencao.ObterNome((ObjetoDeDocumentoEnum)TipoDeDocumento);

        public string MensagemErro { get; set; }

        public int StatusDoBoleto { get; set; }

        public string StatusDoBoletoNome => ((StatusDeBoletoEnum)StatusDoBoleto).GetDescription();
    }
}
