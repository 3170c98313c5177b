/*
 * Plain NFS-e record that adds the NFS-e number, link, model, return code, company CNPJ, and PDF
 * and DARF paths to the fields NfseSkil carries.
 */
using System;

namespace MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro
{
    public class NfseTerceiro
    {
        public int DocumentoId { get; set; }

        public string DocumentoTipo { get; set; }

        public string Numero { get; set; }

        /// <summary>
        /// NumeroRps and NumeroNfse are separate strings, matching NfseObtaVan's U_SerialRPS and
        /// U_SerialNFSe columns.
        /// </summary>
        public string NumeroRps { get; set; }

        public decimal ValorNota { get; set; }

        public DateTime DataEmissao { get; set; }

        public string Chave { get; set; }

        public string StatusNota { get; set; }

        public string Protocolo { get; set; }

        public string LinkNfse { get; set; }

        public int Modelo { get; set; }

        public string CodRetorno { get; set; }

        public string EmpresaCnpj { get; set; }

        public string NumeroNfse { get; set; }

        public string CaminhoPdf { get; set; }

        public string CaminhoDarf { get; set; }

        public string HoraEmissao { get; set; }
    }
}
