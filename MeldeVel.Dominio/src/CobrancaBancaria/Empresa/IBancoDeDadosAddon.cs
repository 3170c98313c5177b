/*
 * Declares a contract that exposes one settable database name.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    public interface IBancoDeDadosAddon
    {
        string BancoDeDados { get; set; }
    }
}
