/*
 * Settable holder that lets tests supply a local company's code, database and branch.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public class EmpresaLocalLogadaParaTeste : IEmpresaLocalLogada
{
    public int Codigo { get; set; }
    public string? BancoDeDados { get; set; }
    public int CodigoDaFilial { get; set; }
}
