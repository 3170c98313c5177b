/*
 * Carries one document's state within a processing batch as plain values with no table mapping.
 * Document type and status are stored as ints, and enum properties are layered over them, so both
 * views always show the same stored value.
 */
using System;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;

namespace MeldeVel.Dominio.Sbo.TaxOne
{
    public class InvoiceProcesso
    {
        public long NumeroLote { get; set; }

        public int EmpresaId { get; set; }

        public int TipoDocumento { get; set; }

        /// <summary>
        /// Reads and writes through TipoDocumento, so only one value is stored. The cast does not
        /// check membership: TipoDocumento = 99 reads back as (TipoDeDocumentoDeBoletoEnum)99 with
        /// no name.
        /// </summary>
        public TipoDeDocumentoDeBoletoEnum TipoDeDocumentoEnum { get => (TipoDeDocumentoDeBoletoEnum)this.TipoDocumento; set => TipoDocumento = (int)value; }

        public int DocumentoId { get; set; }

        public DateTime DataCriacao { get; set; }

        public string ChaveNfe { get; set; }

        public int Status { get; set; }

        /// <summary>
        /// Uses the same pattern over Status, with the enum that TaxOneDocumentoStatus wraps. Any
        /// int, including one with no member, round-trips unchanged.
        /// </summary>
        public TaxOneDocumentoStatusEnum StatusEnum { get => (TaxOneDocumentoStatusEnum)this.Status; set => Status = (int)value; }

        public bool Manual { get; set; }

        public bool Cancelada { get; set; }

        public bool ChargeBack { get; set; }

        public bool Inutilizada { get; set; }

        public string EnderecoEntrega { get; set; }

        public string NumeroProtocolo { get; set; }

        public string ModeloId { get; set; }

        public int VersaoLayoutId { get; set; }

        public string VersaoLayout { get; set; }

        public int TipoEmissao { get; set; }

        public int EntidadeLocalRetirada { get; set; }

        public int DestinoOperacao { get; set; }

        public string EmailCopia { get; set; }

        public bool GeraTagDecolucaoIpi { get; set; }

        public bool NaoDestacarDescontoRodape { get; set; }

        public DateTime DataEmissao { get; set; }

        /// <summary>
        /// Unlike DataEmissao, this is nullable, so an unset authorization date reads as null
        /// instead of DateTime.MinValue.
        /// </summary>
        public DateTime? DataDeAutorizacao { get; set; }

        public string NumeroSerial { get; set; }

        public decimal ValorTotal { get; set; }

        public string SerieNotaFiscal { get; set; }
    }
}
