using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito
{
    /// <summary>
    /// A file layout an agreement uses, with where its remessas are written, how they are named
    /// and their sequence numbers.
    /// </summary>
    [Table(Name = "IV_IB_ConvenioAdministracaoDeCreditoLayout")]
    public class ConvenioAdminCreditoLayout
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public int ConvenioCodigo { get; set; }
        [Column] public bool Ativo { get; set; }
        [Column] public string Layout { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public int TipoMovimento { get; set; }
        [Column] public int TipoPeriodo { get; set; }
        [NotColumn]
        public PeriodicidadeRemessaEnum TipoPeriodoEnum
        {
            get { return (PeriodicidadeRemessaEnum)TipoPeriodo; }
            set { TipoPeriodo = (int)value; }
        }
        [Column] public bool GerarRegistroComplementar { get; set; }
        [Column] public int SequenciaRemessa { get; set; }
        [Column] public int SequenciaArquivo { get; set; }
        [Column] public string NomeDoArquivoDeRemessa { get; set; }
        [Column] public string DiretorioParaRemessa { get; set; }
        /// <summary>
        /// The name the next remessa will get, shown on the screen.
        /// </summary>
        [NotColumn] public string NomeDoProximoArquivoDeRemessa { get; set; }
    }
}
