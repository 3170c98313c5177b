/*
 * Holds the signed-in company's CompanyDb, name and branch code. TemFilial has no setter and no
 * initializer, so it is always false.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace TortaRia.Web.API.Inicializacao
{
    public class EmpresaLogada : IEmpresaLogada
    {
        public string CompanyDb { get; set; }
        public string NomeDaEmpresa { get; set; }
        public bool TemFilial { get; }
        public int CodigoDaFilial { get; set; }
    }
}
