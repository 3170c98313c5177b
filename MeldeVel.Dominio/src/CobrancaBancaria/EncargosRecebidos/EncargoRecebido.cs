/*
 * Maps one row of the IV_IB_EncargoRecebido table for LinqToDB. Each Column attribute binds a
 * property to a database column whose name often differs from the property name, so LINQ queries
 * use the property and the generated SQL uses the column. Several codes are stored as plain int
 * columns. A matching NotColumn property casts that int to and from its enum, so only the integer
 * is read or written and the two views stay in step. Nullable types mark the columns that may hold
 * NULL.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos
{
    [Table("IV_IB_EncargoRecebido")]
    public class EncargoRecebido
    {
        /// <summary>
        /// IsIdentity tells LinqToDB to leave this column out of inserts, so the database assigns
        /// the key and any value set beforehand is not written.
        /// </summary>
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column("BPLId")]
        public int FilialId { get; set; }

        [Column("CNPJFilial")]
        public string CnpjDaFilial { get; set; }

        [Column("OrigemEncargo")]
        public int OrigemDoEncargo { get; set; }

        /// <summary>
        /// The cast does no range check: a stored code with no matching member yields an unnamed
        /// enum value instead of an exception.
        /// </summary>
        [NotColumn()]
        public OrigemDoEncargoEnum OrigemDoEncargoEnum { get => (OrigemDoEncargoEnum)OrigemDoEncargo; set => OrigemDoEncargo = (int)value; }

        [Column("TituloId")]
        public int BoletoId { get; set; }

        [Column("TipoTitulo")]
        public int TipoDeTitulo { get; set; }

        [NotColumn()]
        public TipoDeTituloDoEncargoEnum TipoDeTituloEnum { get => (TipoDeTituloDoEncargoEnum)TipoDeTitulo; set => TipoDeTitulo = (int)value; }

        [Column("NossoNumero")]
        public string NossoNumero { get; set; }

        [Column("TxId")]
        public string TxIdPix { get; set; }

        [Column("EndToEndId")]
        public string EndToEndId { get; set; }

        [Column("ContratoBancarioId")]
        public int ContratoId { get; set; }

        [Column("Banco")]
        public string Banco { get; set; }

        [Column("OrigemRetorno")]
        public int OrigemDoRetorno { get; set; }

        /// <summary>
        /// Setting this property writes the enum's integer into OrigemDoRetorno, which is the only
        /// one of the pair that LinqToDB persists.
        /// </summary>
        [NotColumn()]
        public OrigemDoRetornoEnum OrigemDoRetornoEnum { get => (OrigemDoRetornoEnum)OrigemDoRetorno; set => OrigemDoRetorno = (int)value; }

        [Column("ReferenciaRetorno")]
        public string ReferenciaDoRetorno { get; set; }

        [Column("TituloAgrupado")]
        public bool TituloAgrupado { get; set; }

        [Column("QtdDocumentos")]
        public int QuantidadeDeDocumentos { get; set; }

        /// <summary>
        /// Null here maps to a NULL column value, so code reading the payment, credit and
        /// calculation dates must handle a missing date.
        /// </summary>
        [Column("DataPagamento")]
        public DateTime? DataDoPagamento { get; set; }

        [Column("DataCredito")]
        public DateTime? DataDoCredito { get; set; }

        [Column("DataApuracao")]
        public DateTime? DataDeApuracao { get; set; }

        [Column("ValorOriginalTitulo")]
        public decimal ValorOriginalDoTitulo { get; set; }

        [Column("ValorPagoTitulo")]
        public decimal ValorPagoDoTitulo { get; set; }

        [Column("ValorMultaJurosTitulo")]
        public decimal ValorDeMultaEJurosDoTitulo { get; set; }

        /// <summary>
        /// Unlike ValorDeMultaEJurosDoTitulo, these two are nullable, so a missing value can be
        /// told apart from a stored zero.
        /// </summary>
        [Column("ValorMulta")]
        public decimal? ValorDaMulta { get; set; }

        [Column("ValorJuros")]
        public decimal? ValorDosJuros { get; set; }

        [Column("ValorDesconto")]
        public decimal ValorDoDesconto { get; set; }

        [Column("ValorAbatimento")]
        public decimal ValorDoAbatimento { get; set; }

        [Column("ObjType")]
        public string TipoDoObjeto { get; set; }

        [Column("DocEntry")]
        public int DocumentoId { get; set; }

        [Column("DocNum")]
        public int NumeroDoDocumento { get; set; }

        [Column("Serial")]
        public string SerialDaNota { get; set; }

        [Column("DocType")]
        public string TipoDoDocumento { get; set; }

        [Column("Modelo")]
        public int ModeloDaNota { get; set; }

        [Column("ChaveAcessoNFe")]
        public string ChaveDeAcesso { get; set; }

        [Column("InstlmntID")]
        public int Parcela { get; set; }

        [Column("CardCode")]
        public string ParceiroCodigo { get; set; }

        [Column("NomeParceiro")]
        public string ParceiroNome { get; set; }

        [Column("CNPJCPFParceiro")]
        public string CnpjCpfDoParceiro { get; set; }

        [Column("ValorParcelaNoTitulo")]
        public decimal ValorDaParcelaNoTitulo { get; set; }

        [Column("PercentualRateio")]
        public decimal PercentualDoRateio { get; set; }

        [Column("ValorMultaJurosRateado")]
        public decimal ValorDeMultaEJurosRateado { get; set; }

        [Column("ORCTDocEntry")]
        public int ContasAReceberId { get; set; }

        [Column("Status")]
        public int Status { get; set; }

        /// <summary>
        /// Same pattern as the other enum wrappers: reads and writes go through the Status integer.
        /// </summary>
        [NotColumn()]
        public StatusDeEncargoRecebidoEnum StatusEnum { get => (StatusDeEncargoRecebidoEnum)Status; set => Status = (int)value; }

        [Column("MotivoStatus")]
        public string MotivoDoStatus { get; set; }

        [Column("UsuarioAtualizacao")]
        public string UsuarioDaAtualizacao { get; set; }

        [Column("ChaveNFDebito")]
        public string ChaveDaNotaDeDebito { get; set; }

        /// <summary>
        /// Nullable, unlike DocumentoId, so a row can exist with no value in this column.
        /// </summary>
        [Column("DocEntryNFDebito")]
        public int? NotaDeDebitoId { get; set; }

        /// <summary>
        /// Non-nullable, so an entity that has never been saved carries DateTime.MinValue unless
        /// the caller sets this date.
        /// </summary>
        [Column("DataCriacao")]
        public DateTime DataDeCriacao { get; set; }

        [Column("DataAtualizacao")]
        public DateTime? DataDaAtualizacao { get; set; }
    }
}
