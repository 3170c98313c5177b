/*
 * Plain data holder for a branch record; Id is nullable, so an unset identifier stays null rather
 * than 0.
 */
namespace LicenseControlLib.Models
{
    public class FilialDoSap
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public string Cpf { get; set; }
        public string Cnpj { get; set; }
        public string Country { get; set; }
    }
}
