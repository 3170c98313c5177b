/*
 * Carries search text, a project filter, project installments and a branch code for querying
 * contracts. The strings start null and the branch code starts at 0.
 */
using MeldeVel.Dominio.Pagamentos.Parametros;

namespace TortaRia.Web.API.ViewModels.ContratoPagamento
{
    public class ContratoFiltroDto
    {
        public string ValorPesquisar { get; set; }
        public string FiltroProjeto { get; set; }
        public string ParcelasProjeto { get; set; }
        public int CodigoDaFilial { get; set; }

        public ContratoFiltroDto()
        {
        }
    }
}
