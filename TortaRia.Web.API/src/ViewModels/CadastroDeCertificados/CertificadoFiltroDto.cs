/*
 * Pairs the branch options for the certificate filter with the chosen branch code. The options
 * list starts empty.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.CadastroDeCertificados
{
    public class CertificadoFiltroDto
    {
        public CertificadoFiltroDto()
        {
            ListaDeFiliais = new List<DadosParaCombo>();
        }

        public List<DadosParaCombo> ListaDeFiliais { get; set; }
        /// <summary>
        /// Defaults to 0 when nothing sets it.
        /// </summary>
        public int CodigoFilial { get; set; }
    }
}
