/*
 * Maps OSLP rows, with Ativo as a bool view over the Active column.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Vendedores
{
    [Table("OSLP")]
    public class VendedorSap
    {
        [Column("SlpCode", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column("SlpName")]
        public string Nome { get; set; }

        [Column("Active")]
        public string CodigoAtivo { get; set; }

        /// <summary>
        /// The getter is true only for exactly "Y". The setter always writes "Y" or "N", so any
        /// other stored code reads as false.
        /// </summary>
        public bool Ativo { get => CodigoAtivo == "Y"; set => CodigoAtivo = value ? "Y" : "N"; }


    }
}
