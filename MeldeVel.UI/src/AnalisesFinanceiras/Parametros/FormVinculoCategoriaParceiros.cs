/*
 * Shows two partner grids: on the left the partners without a financial category, on the right the
 * partners of the category chosen in the combo. Loading waits for Shown, first checks that the
 * category table exists, then fills the combo and lists both grids. Changing the category relists
 * both grids. Vincular links the checked partners on the left to the chosen category and relists,
 * so that they move to the right. Every step runs through Executar, which turns any exception into
 * an error message.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.Parametros.VinculoParceirosCategorias;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.AnalisesFinanceiras.Parametros;

/// <summary>
/// The screen of TortaRia > Análises Financeiras > Configurações > Vínculo de Categoria a Parceiros: the
/// partners with no financial category and those of the category chosen; the partners checked on the left
/// are linked to that category.
/// </summary>
public partial class FormVinculoCategoriaParceiros : Nampula.UI.Form
{
    private readonly IServicoVinculoParceiroCategoria _servicoVinculoParceiroCategoria;

    public FormVinculoCategoriaParceiros(IServicoVinculoParceiroCategoria servicoVinculoParceiroCategoria)
    {
        InitializeComponent();
        _servicoVinculoParceiroCategoria = servicoVinculoParceiroCategoria;
        viewSemCategoria.DefinirColunasCom<Parceiro>()
            .IncluirCampo(p => p.Codigo, "Parceiro")
            .IncluirCampo(p => p.Nome, "Nome")
            .MultiSelecaoComCheckBox();
        viewDaCategoria.DefinirColunasCom<Parceiro>()
            .IncluirCampo(p => p.Codigo, "Parceiro")
            .IncluirCampo(p => p.Nome, "Nome");
        // Reloads both grids, not just the right one, whenever the category changes.
        cbCategoria.SelectedIndexChanged += (s, e) => Executar(Listar);
        Shown += (s, e) => Executar(() =>
        {
            // The categories live in a SAP user table that the analysis parameters create.
            if (!_servicoVinculoParceiroCategoria.ExisteTabelaCategoria())
                throw new Exception("Tabela de categorias financeiras não criada: crie-a em Análises Financeiras > Configurações > Parâmetros.");
            cbCategoria.PreencherComboCom(_servicoVinculoParceiroCategoria.ObterTodasCategoriasFinanceiras(), c => c.Codigo, c => c.Codigo + " - " + c.Nome);
            Listar();
        });
    }

    private void Listar()
    {
        grdSemCategoria.DataSource = _servicoVinculoParceiroCategoria.ObterParceiroSemCategoria();
        var categoria = cbCategoria.ObterCodigo<string>();
        // Without a category the right-hand grid is unbound and shows nothing.
        grdDaCategoria.DataSource = string.IsNullOrEmpty(categoria) ? null : _servicoVinculoParceiroCategoria.ObterParceiroPorCategoria(categoria);
    }

    private void Executar(Action acao)
    {
        try
        {
            acao();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    private void btVincular_Click(object sender, EventArgs e) => Executar(() =>
    {
        var categoria = cbCategoria.ObterCodigo<string>();
        if (string.IsNullOrEmpty(categoria))
            throw new Exception("Nenhuma categoria selecionada!");
        // Only the rows checked in the left grid are linked; this list is passed to the service as
        // it is.
        var parceiros = viewSemCategoria.GetRowsSelected<Parceiro>();
        _servicoVinculoParceiroCategoria.VincularParceirosCategoria(parceiros, categoria);
        // Relists so that the linked partners leave the left grid.
        Listar();
        ShowSucessfullMessage("Parceiros vinculados com sucesso!");
    });
}
