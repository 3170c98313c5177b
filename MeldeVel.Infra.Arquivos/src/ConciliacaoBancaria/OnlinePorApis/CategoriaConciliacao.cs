/*
 * A single reconciliation category. The Santander API fills Codigo with Situacao's string form.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis
{
    public class CategoriaConciliacao
    {
        public string Codigo { get; set; }

        public string Descricao { get; set; }

        public int Situacao { get; set; }
    }
}
