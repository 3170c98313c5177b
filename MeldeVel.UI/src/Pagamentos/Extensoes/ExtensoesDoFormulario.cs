
/*
 * Builds a fluent binding between screen controls and the properties of T. DefinirControlesPara
 * starts an empty binding set, and each Para adds a control bound to one property and makes it the
 * current one. ValorParaControle and ValorParaClasse then override how that current control is
 * shown or stored. PreencherTela pushes values into the controls according to each control's type,
 * and PreencherPropriedades reads them back and converts them to the property types; both record
 * the object in Classe. The Preenchendo flag, raised while filling, lets the handler from
 * AdicionarControleDeAlteracao ignore changes made by the code itself.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using Nampula.UI;

namespace MeldeVel.UI.Pagamentos.Extensoes
{
    /// <summary>
    /// Binds the controls of a screen to the properties of a class: fills the screen from an object
    /// and the object from the screen.
    /// </summary>
    public static class ExtensoesDoFormulario
    {
        /// <summary>
        /// Each call returns a new, empty binding set; the returned object must be kept and reused
        /// for filling and reading.
        /// </summary>
        public static IFormulario<T> DefinirControlesPara<T>(this Control tela) => new Formulario<T>();

        public static IFormulario<T> Para<T, TPropriedade>(this IFormulario<T> formulario, Expression<Func<T, TPropriedade>> propriedade, Control controle)
        {
            // A cast or boxing shows up as a UnaryExpression, for example x => (object)x.Id;
            // unwrapping it reaches the property underneath.
            var corpo = propriedade.Body is UnaryExpression unario ? unario.Operand : propriedade.Body;
            // Only a property access is accepted; fields and method calls throw an
            // ArgumentException.
            if (!(corpo is MemberExpression membro) || !(membro.Member is PropertyInfo info))
                throw new ArgumentException("Informe uma propriedade: " + propriedade);
            var controleDeTela = new ControleDeTela<T>(info, controle);
            formulario.Controles.Add(controleDeTela);
            // The ValorParaControle and ValorParaClasse calls change ControleCorrente, so they
            // must follow the Para they belong to.
            formulario.ControleCorrente = controleDeTela;
            return formulario;
        }

        /// <summary>
        /// The value that the last bound control shows, computed from the object.
        /// </summary>
        public static IFormulario<T> ValorParaControle<T>(this IFormulario<T> formulario, Func<T, object> valor)
        {
            formulario.ControleCorrente.ValorParaControle = valor;
            return formulario;
        }

        /// <summary>
        /// The value that the last bound control writes into its property, computed from the object.
        /// </summary>
        public static IFormulario<T> ValorParaClasse<T>(this IFormulario<T> formulario, Func<T, object> valor)
        {
            formulario.ControleCorrente.ValorParaClasse = valor;
            return formulario;
        }

        /// <summary>
        /// Shows each bound property of the object in its control.
        /// </summary>
        public static void PreencherTela<T>(this IFormulario<T> formulario, T objeto)
        {
            // Classe is set before filling begins, even when objeto is null.
            formulario.Classe = objeto;
            var formularioDeTela = formulario as Formulario<T>;
            // Preenchendo is raised only for the concrete Formulario<T>. The finally lowers it
            // even if a control throws, so later user edits still reach the change handler.
            if (formularioDeTela != null) formularioDeTela.Preenchendo = true;
            try
            {
                // A null object clears every control, because each one receives null.
                foreach (var controle in formulario.Controles)
                    Mostrar(controle.Controle, objeto == null ? null
                        : controle.ValorParaControle != null ? controle.ValorParaControle(objeto) : controle.Propriedade.GetValue(objeto));
            }
            finally
            {
                if (formularioDeTela != null) formularioDeTela.Preenchendo = false;
            }
        }

        private static void Mostrar(Control controle, object valor)
        {
            switch (controle)
            {
                case System.Windows.Forms.CheckBox checkBox:
                    // Through CheckState, so CheckStateChanged is raised as well (Mono's Checked raises CheckedChanged only).
                    checkBox.CheckState = ComoBooleano(valor) ? CheckState.Checked : CheckState.Unchecked;
                    break;
                case RadioButton option:
                    option.Checked = ComoBooleano(valor);
                    break;
                case Nampula.UI.ComboBox combo:
                    // An enum picks the entry of its number, or itself where the combo holds enums.
                    combo.Select(valor is Enum && !combo.ValidValues.Any(v => v.Value is Enum) ? Convert.ToInt32(valor) : valor);
                    break;
                case ComboBoxEdit combo:
                    // Enums are always passed to this combo as their number.
                    combo.AtribuirElementoPorCodigo(valor is Enum ? Convert.ToInt32(valor) : valor);
                    break;
                case DateEdit data:
                    // DateTime.MinValue, the default of an unset date, shows an empty editor, and
                    // so does any non-date value.
                    data.EditValue = valor is DateTime dia && dia != DateTime.MinValue ? (object)dia : null;
                    break;
                // ComboBoxEdit and DateEdit derive from BaseEdit, so their cases must stay above
                // this one.
                case BaseEdit edit:
                    edit.EditValue = valor;
                    break;
                default:
                    controle.Text = Convert.ToString(valor);
                    break;
            }
        }

        /// <summary>
        /// A string counts as true only when it is exactly "Y", "S" or "1", and null is false. Any
        /// other value goes through Convert.ToInt32, so 2 is true and 0 is false, and a type it
        /// can't convert throws.
        /// </summary>
        private static bool ComoBooleano(object valor) =>
            valor is bool booleano ? booleano : valor is string texto ? texto == "Y" || texto == "S" || texto == "1" : valor != null && Convert.ToInt32(valor) != 0;

        /// <summary>
        /// Writes each bound control's value into its property, converted to the property's type.
        /// </summary>
        public static void PreencherPropriedades<T>(this IFormulario<T> formulario, T objeto)
        {
            foreach (var controle in formulario.Controles.Where(c => c.Propriedade.CanWrite))
            {
                var tipo = controle.Propriedade.PropertyType;
                // ValorParaClasse receives the object being filled, not the control, so it
                // computes from the object's current state.
                var valor = controle.ValorParaClasse != null ? controle.ValorParaClasse(objeto) : Ler(controle.Controle);
                // A checkbox bound to a string property stores "Y" or "N", the pair that
                // ComoBooleano reads back as true and false.
                if (valor is bool booleano && tipo == typeof(string)) valor = booleano ? "Y" : "N";
                controle.Propriedade.SetValue(objeto, RowSource.ConvertTo(valor, tipo));
            }
            // Unlike PreencherTela, this sets Classe only after all the properties have been
            // written.
            formulario.Classe = objeto;
        }

        private static object Ler(Control controle)
        {
            switch (controle)
            {
                case System.Windows.Forms.CheckBox checkBox: return checkBox.Checked;
                case RadioButton option: return option.Checked;
                case Nampula.UI.ComboBox combo: return combo.Selected?.Value;
                // Returns the Codigo of an ItemDoCombo, otherwise the raw edit value, matching the
                // codes that Mostrar passes in.
                case ComboBoxEdit combo: return (combo.EditValue as ItemDoCombo)?.Codigo ?? combo.EditValue;
                case BaseEdit edit: return edit.EditValue;
                default: return controle.Text;
            }
        }

        /// <summary>
        /// Calls the handler when the user changes any bound control.
        /// </summary>
        public static void AdicionarControleDeAlteracao<T>(this IFormulario<T> formulario, EventHandler aoAlterar)
        {
            // The flag is read when the event fires, so the handler stays silent only during
            // PreencherTela; a binding set that isn't a Formulario<T> always calls through.
            EventHandler seNaoPreenchendo = (sender, e) =>
            {
                if (!(formulario is Formulario<T> tela) || !tela.Preenchendo) aoAlterar(sender, e);
            };
            // Handlers are attached on every call and never removed, so calling this twice makes
            // aoAlterar run twice per change.
            foreach (var controle in formulario.Controles.Select(c => c.Controle))
            {
                switch (controle)
                {
                    // Check controls are matched before the default case, which would hook
                    // TextChanged, an event that checking a box doesn't raise.
                    case System.Windows.Forms.CheckBox checkBox: checkBox.CheckedChanged += seNaoPreenchendo; break;
                    case RadioButton option: option.CheckedChanged += seNaoPreenchendo; break;
                    case BaseEdit edit: edit.EditValueChanged += seNaoPreenchendo; break;
                    default: controle.TextChanged += seNaoPreenchendo; break;
                }
            }
        }

        public static void AtivarControles<T>(this IFormulario<T> formulario) => Habilitar(formulario, true);

        public static void DesativarControles<T>(this IFormulario<T> formulario) => Habilitar(formulario, false);

        /// <summary>
        /// Only bound controls change; the screen's other controls keep their state.
        /// </summary>
        private static void Habilitar<T>(IFormulario<T> formulario, bool habilitar)
        {
            foreach (var controle in formulario.Controles)
                controle.Controle.Enabled = habilitar;
        }
    }
}
