/*
 * Holds the standalone billing filter criteria: a title date range, a status id and company ids.
 */
namespace TortaRia.Web.API.ViewModels.CobrancaAvulsa
{
    public class CobrancaAvulsaFiltroDto
    {
        public CobrancaAvulsaFiltroDto()
        {
            // Starts empty, so an unfilled filter has no company ids instead of null.
            EmpresaIds = new List<int>();
        }

        public DateTime DataTituloInicio { get; set; }
        public DateTime DataTituloInicioFinal { get; set; }
        public int StatusId { get; set; }
        public List<int> EmpresaIds { get; set; }
    }
}
