/*
 * Declares a company contract made of a code, a database name and a branch code.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    public interface IEmpresa
    {
        int Codigo { get; set; }
        string BancoDeDados { get; set; }
        int CodigoDaFilial { get; set; }
    }
}
