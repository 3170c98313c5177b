/*
 * Carries two things: a list of certificate entities, and the fields of one certificate upload
 * with its file name, contents as text, password with its confirmation, branch code and file id.
 * Only the list is created here; every string starts null and both ints start at 0.
 */
using MeldeVel.Dominio.ParametroGerais.Certificados;

namespace TortaRia.Web.API.ViewModels.CadastroDeCertificados
{
    public class CertificadoDto
    {
        public CertificadoDto()
        {
            Certificados = new List<Certificado>();
        }
        public List<Certificado> Certificados { get; set; }

        public string NomeDoArquivo { get; set; }
        public string ConteudoArquivo { get; set; }
        public string SenhaCertificado { get; set; }
        public string ConfirmacaoSenhaCertificado { get; set; }
        public int FilialCodigo { get; set; }
        public int ArquivoId { get; set; }
        public string NomeDoArquivoExportado { get; set; }
    }
}
