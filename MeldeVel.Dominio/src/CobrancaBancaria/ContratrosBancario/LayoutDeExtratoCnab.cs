/*
 * Enumerator wrapper over LayoutDeExtratoCnabEnum with an empty body.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class LayoutDeExtratoCnab : BaseParaEnumerador<LayoutDeExtratoCnabEnum>
    {
    }
}
