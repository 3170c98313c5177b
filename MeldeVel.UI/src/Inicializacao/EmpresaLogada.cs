using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.UI.Inicializacao;

/// <summary>
/// The company the add-on is signed into, as MeldeVelStartup registers it. TemFilial has no setter,
/// so it is always false.
/// </summary>
public class EmpresaLogada : IEmpresaLogada
{
    public string CompanyDb { get; set; }
    public string NomeDaEmpresa { get; set; }
    public bool TemFilial { get; }
    public int CodigoDaFilial { get; set; }
}
