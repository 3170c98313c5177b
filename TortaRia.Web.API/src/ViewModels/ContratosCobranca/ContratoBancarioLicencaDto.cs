/*
 * Flat data for one licensed bank contract option: bank code, modalidade, carteira, remessa layout
 * and ContratoId. It has no constructor, so strings start null, numbers zero and flags false.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.ContratosCobranca
{
    public class ContratoBancarioLicencaDto
    {
        public string BancoCodigo { get; set; }
        public int ModalidadeId { get; set; }
        public bool OrigemBanco { get; set; }
        public string CarteiraCodigo { get; set; }
        public string LayoutRemessa { get; set; }
        public string CarteiraNome { get; set; } 
        public bool GerarRegistroNotaFiscalNaRemessa { get; set; }
        public string ModalidadeDescricao { get; set; }
        public int ContratoId { get; set; }
    }
}
