/*
 * Maps one installment of a document, keyed by document entry, object type and installment id,
 * with its totals, paid amounts, due date and user-defined U_ columns for billing slip and payment
 * settings. Status is stored as the raw column string and read or written as an enum through
 * conversion helpers, while extra user fields live in a dictionary that is never mapped to a
 * column.
 */
using System;
using System.Collections.Generic;

using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public class ParcelaDoDocumentoDoSap : IComCampoDeUsuario
    {
        /// <summary>
        /// The dictionary starts empty so callers can add to CamposDeUsuario without checking for
        /// null first.
        /// </summary>
        public ParcelaDoDocumentoDoSap()
        {
            CamposDeUsuario = new Dictionary<string, object>();
        }

        [Column("DocEntry", IsPrimaryKey = true)]
        public int DocEntry { get; set; }

        [Column("ObjType", IsPrimaryKey = true)]
        public int ObjType { get; set; }

        [Column("InstlmntID", IsPrimaryKey = true)]
        public int InstlmntID { get; set; }

        [Column("Status")]
        public string Status { get; set; }

        [NotColumn]
        public StatusDoDocumentoEnum DocStatusEnum
        {
            get => TipoDeObjetosDoSapExtencao.GetStatusDoDocumentoEnum(Status);
            set => Status = TipoDeObjetosDoSapExtencao.GetStatusDoDocumentoEnum(value);
        }

        [Column("InsTotal")]
        public decimal InsTotal { get; set; }

        [Column("Paid")]
        public decimal Paid { get; set; }

        [Column("DueDate")]
        public DateTime DueDate { get; set; }

        [NotColumn]
        public Dictionary<string, object> CamposDeUsuario { get; set; }

        [Column("InsTotalFC")]
        public decimal InsTotalFC { get; set; }

        [Column("PaidFC")]
        public decimal PaidFC { get; set; }

        [Column("PaidToDate")]
        public decimal PaidToDate { get; set; }

        [Column("WTSum")]
        public decimal WTSum { get; set; }

        [Column("InstPrcnt")]
        public decimal InstPrcnt { get; set; }

        [Column("U_IB_GerarBoleto")]
        public char GerarBoleto { get; set; }

        [Column("U_IB_FormaPgto")]
        public string FormaDePagamento { get; set; }

        /// <summary>
        /// Any value other than the character '0' counts as true, including the default '\0' of a
        /// char that was never set.
        /// </summary>
        [NotColumn]
        public bool EhGerarBoleto => GerarBoleto != '0';

        [Column("U_ParcelamentoCartao")]
        public int ParcelamentoCartao { get; set; }

        [Column("U_InformacaoCobranca")]
        public string InformacaoCobranca { get; set; }
    }
}
