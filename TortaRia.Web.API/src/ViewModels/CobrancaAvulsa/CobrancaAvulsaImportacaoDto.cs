/*
 * Carries one file for import: its name and its contents encoded as Base64 text.
 */
namespace TortaRia.Web.API.ViewModels.CobrancaAvulsa
{
    public class CobrancaAvulsaImportacaoDto
    {
        public string NomeArquivo { get; set; }
        public string ConteudoBase64 { get; set; }

        public CobrancaAvulsaImportacaoDto()
        {
        }
    }
}
