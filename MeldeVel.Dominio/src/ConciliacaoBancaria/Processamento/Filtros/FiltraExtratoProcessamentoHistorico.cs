/*
 * Filter that carries only the ExtratoId of one statement batch.
 */
namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros
{
    public class FiltraExtratoProcessamentoHistorico
    {
        public int ExtratoId { get; set; }
    }
}
