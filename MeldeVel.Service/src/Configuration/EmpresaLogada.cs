/*
 * Plain data holder for the logged-in company's database, name and branch code.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Service.Configuration;

public class EmpresaLogada : IEmpresaLogada
{
    public string CompanyDb { get; set; }
    public string NomeDaEmpresa { get; set; }
    public bool TemFilial { get; }
    public int CodigoDaFilial { get; set; }
}
