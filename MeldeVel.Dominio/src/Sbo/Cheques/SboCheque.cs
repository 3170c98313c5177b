/*
 * Maps rows of the RCT1 table, one cheque line per row, through LinqToDB column attributes. It
 * implements IComCampoDeUsuario so that user-defined field values can travel with the cheque in a
 * name-to-value dictionary that the mapping does not load.
 */
#region

using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using LinqToDB.Mapping;

#endregion

namespace MeldeVel.Dominio.Sbo.Cheques
{
    [Table(Name = "RCT1")]
    public class SboCheque: IComCampoDeUsuario
    {
        public SboCheque()
        {
            // Starts the user-field dictionary empty so that new instances never hold null here
            // until a caller replaces it.
            this.CamposDeUsuario = new Dictionary<string, object>();
        }
        /// <summary>
        /// Codigo comes from CheckAbs, not DocNum, so it is separate from the parent document key
        /// held in DocumentoId.
        /// </summary>
        [Column("CheckAbs")]
        public int Codigo { get; set; }

        /// <summary>
        /// DocumentoId maps DocNum, the key of the parent payment document.
        /// </summary>
        [Column("DocNum")]
        public int DocumentoId { get; set; }

        [Column("ObjType")]
        public int TipoDocumento { get; set; }

        [Column("LineID")]
        public int LinhaId { get; set; }

        [Column("DueDate")]
        public DateTime DataVencimento { get; set; }

        [Column("CheckNum")]
        public int NumeroCheque { get; set; }

        [Column("CountryCod")]
        public string PaisBanco { get; set; }

        [Column("BankCode")]
        public string NumeroBanco { get; set; }

        [Column("Branch")]
        public string Agencia { get; set; }

        [Column("AcctNum")]
        public string Conta { get; set; }

        [Column("CheckAct")]
        public string ContaContabil { get; set; }

        [Column("CheckSum")]
        public decimal ValorCheque { get; set; }

        /// <summary>
        /// Has no column attribute and belongs to the interface contract, so its contents are
        /// filled by callers rather than read from RCT1.
        /// </summary>
        public Dictionary<string, object> CamposDeUsuario { get; set; }
    }
}
