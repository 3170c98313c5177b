/*
 * Plain settable properties for one statement entry; the class is partial, so other declarations
 * may add members.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBradesco
{
    public partial class LancamentoExtratoBradesco
    {
        public string CodigoLancamento { get; set; }
        public string Descricao { get; set; }

        public int Situacao { get; set; }

        public string CodigoCategoria { get; set; }
    }
}
