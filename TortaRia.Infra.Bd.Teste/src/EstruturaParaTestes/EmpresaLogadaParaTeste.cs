/*
 * Settable company data for tests; TemFilial has no setter or initializer, so it is always false.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public class EmpresaLogadaParaTeste : IEmpresaLogada
{
    public string CompanyDb { get; set; }
    public string NomeDaEmpresa { get; set; }
    public bool TemFilial { get; }
    public int CodigoDaFilial { get; set; }
}
