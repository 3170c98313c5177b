/*
 * Plain data holder for a user record with text fields and the TemLicenca flag; SuperUsuario is
 * kept as a string, not a bool.
 */
namespace LicenseControlLib.Models
{
    public class UsuarioDoSap
    {
        public string CodigoDoUsuario { get; set; }
        public string NomeDoUsuario { get; set; }
        public string Departamento { get; set; }
        public string SuperUsuario { get; set; }
        public bool TemLicenca { get; set; }
    }
}
