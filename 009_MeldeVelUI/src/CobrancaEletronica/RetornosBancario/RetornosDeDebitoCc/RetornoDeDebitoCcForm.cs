namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeDebitoCc;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Retorno de Cadastramento de Débito Automático. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class RetornoDeDebitoCcForm : Nampula.UI.Form
{
    public RetornoDeDebitoCcForm()
    {
        Text = "Retorno de Cadastramento de Débito Automático";
    }
}
