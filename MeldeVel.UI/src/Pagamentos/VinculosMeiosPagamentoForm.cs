/*
 * Edits, in one grid, the links between payment forms and kinds of payment means, held in the list
 * _vinculos that the grid is bound to. Novo and Remover change only that in-memory list. Salvar
 * commits the open cell editor, rejects a kind of payment means used twice, sends the whole list
 * to the service and reloads from it.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos;

/// <summary>
/// The screen of TortaRia > Pagamento > Configurações > Vínculo de Tipos de Meios de Pagamento c/ Formas e
/// Pagamento: which kind of payment means each SAP payment form of payments stands for; the whole list
/// is saved at once, as the service replaces the links.
/// </summary>
public partial class VinculosMeiosPagamentoForm : Nampula.UI.Form
{
    private readonly ServicoDeVinculoDeFormaPgtoEMeioPgto _servicoDeVinculo;
    private readonly IPermissao _permissao;
    private List<VinculoDeFormaDePgtoEMeioDePgto> _vinculos;

    public VinculosMeiosPagamentoForm(ServicoDeVinculoDeFormaPgtoEMeioPgto servicoDeVinculo, ITodosOsEnumeradores todosOsEnumeradores, IPermissao permissao)
    {
        InitializeComponent();
        _servicoDeVinculo = servicoDeVinculo;
        _permissao = permissao;
        viewVinculos.DefinirColunasCom<VinculoDeFormaDePgtoEMeioDePgto>()
            .IncluirCampo(v => v.FormaDePagamento, "Forma de Pagamento", false)
            .ComoCombo(_servicoDeVinculo.ObterTodasAsFormas(), f => f.Codigo, f => f.Codigo + " - " + f.Descricao)
            .IncluirCampo(v => v.TipoDoMeioPagamento, "Tipo de Meio de Pagamento", false)
            .ComoCombo(todosOsEnumeradores.ObterTodos<TiposDeMeioPagamento>(), t => t.ID, t => t.Description);
        // Loading in the constructor means a failing service call propagates to whoever creates
        // the form, with no message shown.
        Listar();
    }

    private void Listar()
    {
        // Replacing the list drops any unsaved rows or edits.
        _vinculos = _servicoDeVinculo.ObterTodos();
        grdVinculos.DataSource = _vinculos;
        viewVinculos.BestFitColumns();
    }

    private void btNovo_Click(object sender, EventArgs e)
    {
        _vinculos.Add(new VinculoDeFormaDePgtoEMeioDePgto());
        // A plain List gives the grid no notice of changes, so the grid is refreshed by hand after
        // each add or removal.
        grdVinculos.RefreshDataSource();
        // Focuses the new row, the last index of the list.
        viewVinculos.FocusedRowHandle = _vinculos.Count - 1;
    }

    private void btRemover_Click(object sender, EventArgs e)
    {
        // With no focused row nothing is removed, but the refresh still runs.
        if (viewVinculos.GetFocusedRow() is VinculoDeFormaDePgtoEMeioDePgto vinculo)
            _vinculos.Remove(vinculo);
        grdVinculos.RefreshDataSource();
    }

    private void btSalvar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.RemSaveFile, TipoDePermissaoEnum.Completa);
            // Commits the value still in the cell editor to its object, so the duplicate check and
            // the save see it.
            viewVinculos.PostEditor();
            if (_vinculos.Where(v => v.TipoDoMeioPagamento != TiposDeMeioPagamento.Todos).GroupBy(v => v.TipoDoMeioPagamento).Any(g => g.Count() > 1))
                throw new Exception("Meio de Pagamento ja Vinculado nesse Contrato!");
            _servicoDeVinculo.Atualizar(_vinculos.ToArray());
            // Reloads so the grid shows what the service stored.
            Listar();
            ShowSucessfullMessage("Vínculos salvos com sucesso!");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
}
