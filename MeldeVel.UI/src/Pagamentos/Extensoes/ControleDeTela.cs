
using System.Reflection;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos.Extensoes
{
    /// <summary>
    /// A control of a screen and the property of T it shows.
    /// </summary>
    public class ControleDeTela<T>
    {
        public ControleDeTela(PropertyInfo propriedade, Control controle)
        {
            Propriedade = propriedade;
            Controle = controle;
        }

        public PropertyInfo Propriedade { get; }
        public Control Controle { get; }

        /// <summary>
        /// What the control shows, computed from the object; null shows the property itself.
        /// </summary>
        public System.Func<T, object> ValorParaControle { get; set; }

        /// <summary>
        /// What the property takes, computed from the object; null takes the control's value.
        /// </summary>
        public System.Func<T, object> ValorParaClasse { get; set; }
    }
}
