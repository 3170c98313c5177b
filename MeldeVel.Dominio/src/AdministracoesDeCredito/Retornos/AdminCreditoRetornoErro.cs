/*
 * Maps one error row of IV_IB_AdministracaoDeCreditoRetornoErro, linked to an occurrence through
 * OcorrenciaId.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos
{
    [Table(Name = "IV_IB_AdministracaoDeCreditoRetornoErro")]
    public class AdminCreditoRetornoErro
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public int OcorrenciaId { get; set; }
        [Column] public string ErroCodigo { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public int StatusTitulo { get; set; }

        /// <summary>
        /// Unmapped view over StatusTitulo. Setting either property changes the same stored
        /// integer.
        /// </summary>
        [NotColumn]
        public AdminCreditoStatusEnum StatusTituloEnum
        {
            get { return (AdminCreditoStatusEnum)StatusTitulo; }
            set { StatusTitulo = (int)value; }
        }
    }
}
