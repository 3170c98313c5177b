/*
 * Supplies ContaReceberTipoEnum to BaseParaEnumerador and adds no members of its own.
 */
#region

using MeldeVel.Dominio.Comum.Enumeradores;

#endregion

namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
    public class ContaReceberTipo:BaseParaEnumerador<ContaReceberTipoEnum>
    {
       

    }
}
