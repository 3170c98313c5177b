/*
 * Links an external id and item to a partner's code and name for one company, under a numeric
 * code.
 */
namespace MeldeVel.Dominio.CredenciamentosExterno
{
    public class CredenciamentoExterno
    {
        public int Codigo { get; set; }
        public string IdExterno { get; set; }
        public string CodigoParceiro { get; set; }
        public string NomeParceiro { get; set; }
        public string ItemExterno { get; set; }
        public int EmpresaId { get; set; }
    }
}
