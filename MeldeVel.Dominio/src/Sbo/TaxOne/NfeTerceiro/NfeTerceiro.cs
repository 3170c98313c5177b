/*
 * Describes one NF-e as a plain object: identifiers, amount, key, status, protocol, three XML
 * texts and a PDF path. NfeSkil carries these same fields plus CaminhoDanfe, Autorizada and
 * CodigoErro.
 */
using System;

namespace MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro
{
    public class NfeTerceiro
    {
        public int DocumentoId { get; set; }

        public string DocumentoTipo { get; set; }

        public string Numero { get; set; }

        public decimal ValorNota { get; set; }

        public DateTime DataEmissao { get; set; }

        public string Chave { get; set; }

        public string StatusNota { get; set; }

        public string Protocolo { get; set; }

        public string XmlNfe { get; set; }

        public string XmlRecibo { get; set; }

        public string XmlCancelamento { get; set; }

        public string CaminhoPdf { get; set; }
    }
}
