/*
 * Holds a VAN code plus bank, agency, account, integration type and file-name templates for
 * remittance and return, all strings except the integer code.
 */
namespace TortaRia.Web.API.ViewModels.IntegracaoVanOnline
{
    public class VanOnlineApiDto
    {
        public int CodigoDaVan { get; set; }
        public string BancoNumero { get; set; }
        public string Agencia { get; set; }
        public string Conta { get; set; }
        public string TipoIntegracao { get; set; }
        public string NomeSugestaoArquivoVan { get; set; }
        public string TemplateNomeArquivoRemessa { get; set; }
        public string TemplateNomeArquivoRetorno  { get; set; }


    }
}
