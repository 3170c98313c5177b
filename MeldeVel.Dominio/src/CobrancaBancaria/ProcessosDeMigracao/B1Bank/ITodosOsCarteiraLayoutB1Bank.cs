using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank
{
    /// <summary>
    /// The file layouts of the earlier add-on's wallets.
    /// </summary>
    public interface ITodosOsCarteiraLayoutB1Bank
    {
        List<CarteiraLayoutB1Bank> ObterPor(List<string> carteiraCodigos);
    }
}
