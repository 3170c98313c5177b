using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank
{
    /// <summary>
    /// The lines of the earlier add-on's file layouts.
    /// </summary>
    public interface ITodosOsCarteiraLayoutLinhaB1Bank
    {
        List<CarteiraLayoutLinhaB1Bank> ObterPor(List<string> layoutCodigos);
    }
}
