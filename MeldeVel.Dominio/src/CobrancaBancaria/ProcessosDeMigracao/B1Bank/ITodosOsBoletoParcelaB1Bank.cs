using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank
{
    /// <summary>
    /// The instalments of the earlier add-on's slips.
    /// </summary>
    public interface ITodosOsBoletoParcelaB1Bank
    {
        List<BoletoParcelaB1Bank> ObterTodosPor(List<int> boletoIds);
    }
}
