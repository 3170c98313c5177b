/*
 * Maps only the DocEntry column of table OPCH onto Codigo for LinqToDB.
 */
using LinqToDB.Mapping;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca
{
    [Table("OPCH")]
    public class NotaFiscalDeEntradaParaTeste
    {
        [Column("DocEntry")]
        public int Codigo { get; set; }
    }
}
