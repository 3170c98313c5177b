/*
 * Binds the generic enumerator base to FormularioOrigemEnum, adding no members of its own.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.UI.Parceiros
{
    public class FormularioOrigem : Dominio.Comum.Enumeradores.BaseParaEnumerador<FormularioOrigemEnum>
    {
        /// <summary>
        /// Has no body of its own, so only the base class's parameterless constructor runs.
        /// </summary>
        public FormularioOrigem()
        {
            
        }
    }
}
