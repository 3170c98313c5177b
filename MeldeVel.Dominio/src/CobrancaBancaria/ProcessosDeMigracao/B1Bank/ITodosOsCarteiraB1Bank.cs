using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank
{
    /// <summary>
    /// The wallets of the earlier add-on.
    /// </summary>
    public interface ITodosOsCarteiraB1Bank
    {
        List<CarteiraB1Bank> ObterTodos();
    }
}
