using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.AnalisesFinanceiras.Parametros
{
    /// <summary>
    /// The financial analysis settings; one row, stamped with the date it was created.
    /// </summary>
    [Table(Name = "IV_IB_ParametroAnaliseFinanceira")]
    public class ParametroAnaliseFinanceira
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public DateTime DataCriacao { get; set; }
    }
}
