/*
 * Plain data pairing a branch code with a database name.
 */
namespace MeldeVel.Dominio.Licenciamentos
{
    public class EmpresaLicenciamento
    {
        public int CodigoDaFilial { get; set; }
        public string BancoDeDados { get; set; }
    }
}
