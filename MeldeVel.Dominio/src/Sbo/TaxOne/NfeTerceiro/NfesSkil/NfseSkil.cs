/*
 * Plain NFS-e record whose fields all reappear in NfseTerceiro. HoraEmissao is a string kept apart
 * from DataEmissao, so the time of issue is never read from the DateTime.
 */
using System;

namespace MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesSkil
{
    public class NfseSkil
    {
        public int DocumentoId { get; set; }

        public string DocumentoTipo { get; set; }

        public string Numero { get; set; }

        public decimal ValorNota { get; set; }

        public DateTime DataEmissao { get; set; }

        public string Chave { get; set; }

        public string StatusNota { get; set; }

        public string Protocolo { get; set; }

        public string NumeroRps { get; set; }

        public string HoraEmissao { get; set; }
    }
}
