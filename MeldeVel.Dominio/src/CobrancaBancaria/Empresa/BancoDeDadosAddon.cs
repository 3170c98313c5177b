/*
 * Holds a database name to satisfy the IBancoDeDadosAddon interface.
 */
using MeldeVel.Infra.Conciliacao;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    public class BancoDeDadosAddon : IBancoDeDadosAddon
    {
        public string BancoDeDados { get; set; }
    }
}
