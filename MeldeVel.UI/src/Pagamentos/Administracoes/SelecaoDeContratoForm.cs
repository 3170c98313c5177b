/*
 * Shows a small dialog with one combo of active payment contracts. The list is narrowed to the
 * connected user's branches when the general parameters ask for it and the company has several
 * branches enabled. When OK is pressed with a selection, the chosen contract is returned in
 * ContratoSelecionado.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// Picks the payment contract that the selected payments move to: the active contracts, only
    /// those of the user's branches when the user sees only his branches' titles.
    /// </summary>
    public class SelecaoDeContratoForm : Nampula.UI.Form
    {
        private readonly Nampula.UI.ComboBoxSimple _contratos = new Nampula.UI.ComboBoxSimple();

        /// <summary>
        /// Stays null when the dialog is cancelled, since only the OK handler sets it.
        /// </summary>
        public ContratoBancarioDePagamento ContratoSelecionado { get; private set; }

        public SelecaoDeContratoForm(ITodosOsContratos todosOsContratos, ITodosOsBancos todosOsBancos, IServicoDoContrato servicoDoContrato,
            ITodosOsTipoDeEndereco todosOsTipoDeEndereco, ITodosOsParametrosGerais todosOsParametrosGerais, IDetalhesDaEmpresa detalhesDaEmpresa,
            ITodasFilialUsuario todasFilialUsuario, IUsuarioConectado usuarioConectado, IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial)
        {
            Text = "Seleção de Contrato";
            ClientSize = new System.Drawing.Size(460, 80);

            // Both flags must be exactly true; a missing parameters or company record counts as
            // false through the null-conditional, and the full contract list is then used.
            var somenteFiliaisDoUsuario = todosOsParametrosGerais.Obter()?.ExibirSomenteTituloFilialUsuario == true
                && detalhesDaEmpresa.Obter()?.MultiplasFiliaisAtivada == true;
            var contratos = servicoDoContrato.ObterTodos();
            if (somenteFiliaisDoUsuario)
            {
                // Sets the branch codes on the injected filter object itself before it is passed
                // to ObterPor, so that filter instance keeps these codes afterwards.
                filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = todasFilialUsuario.ObterPor(usuarioConectado.UserName).Select(f => f.FilialCodigo).ToList();
                contratos = servicoDoContrato.ObterPor(new IFiltraContratoBancarioDePagamento[] { filtraContratoBancarioDePagamentoPorFilial });
            }
            // Inactive contracts are dropped after any branch filter, so the combo holds only
            // active ones either way.
            _contratos.PreencherComboCom(contratos.Where(c => !c.Inativo), c => c.Codigo, c => $"{c.Codigo} - {c.DescricaoComContaEBanco}");

            var rotulo = new Nampula.UI.StaticText { Text = "Contrato" };
            rotulo.SetBounds(8, 15, 70, 18);
            _contratos.SetBounds(80, 12, 370, 20);
            var ok = new Nampula.UI.Button { Text = "OK" };
            ok.SetBounds(8, 46, 86, 24);
            ok.Click += cmdOk_Click;
            var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            cancelar.SetBounds(100, 46, 86, 24);
            Controls.AddRange(new Control[] { rotulo, _contratos, ok, cancelar });
            CancelButton = cancelar;
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // With no selection the exception is caught below and shown, and the dialog stays
                // open because DialogResult is never set to OK.
                ContratoSelecionado = _contratos.ObterSelecionado<ContratoBancarioDePagamento>()
                    ?? throw new Exception("Selecione o contrato!");
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
    }
}
