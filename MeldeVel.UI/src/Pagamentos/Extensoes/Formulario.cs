
using System.Collections.Generic;

namespace MeldeVel.UI.Pagamentos.Extensoes
{
    public class Formulario<T> : IFormulario<T>
    {
        public T Classe { get; set; }
        public List<ControleDeTela<T>> Controles { get; set; } = new List<ControleDeTela<T>>();
        public ControleDeTela<T> ControleCorrente { get; set; }

        /// <summary>
        /// Set while the screen is being filled, so that the change handlers do not take it for the user's.
        /// </summary>
        internal bool Preenchendo { get; set; }
    }
}
