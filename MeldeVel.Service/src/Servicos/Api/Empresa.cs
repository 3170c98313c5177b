/*
 * A plain settable record of a company's name, database, branch code and user.
 */
namespace MeldeVel.Service.Servicos.Api;

#pragma warning disable CS8618 // Non-nullable field must contain a value when exiting constructor. Consider declaring as nullable.

public class Empresa
{
    public int Id { get; set; }
    public string NomeDaEmpresa { get; set; }
    public string BancoDeDados { get; set; }
    public int CodigoDaFilial { get; set; }
    public string Usuario { get; set; }
}
