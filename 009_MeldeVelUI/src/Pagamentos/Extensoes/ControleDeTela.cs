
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
    }
}
