/*
 * Lists stand-alone slips filtered by company, date range and status, and lets the user add, edit,
 * save, remove, import and process them in one grid. The grid's list is the shared state: Novo
 * appends to it, Salvar sends all of it, Remover and Processar act on the selected rows, and every
 * action ends by reloading the list from the service, which discards unsaved rows.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.BoletosBancarios;

/// <summary>
/// Slips that no SAP document backs (menu TortaRia > Cobrança > Cobranças Avulsas), edited in the
/// grid: listed by company, date and status, imported from a CSV file, saved, removed and processed
/// into billing slips through IServicoDeBoletoAvulso, as TortaRia.Web.API's CobrancaAvulsa.
/// </summary>
public partial class FormBoletoAvulsoAdministracao : Nampula.UI.Form
{
    private readonly IPermissao _permissao;
    private readonly IServicoDeBoletoAvulso _servicoDeBoletoAvulso;

    public FormBoletoAvulsoAdministracao(IPermissao permissao, IServicoDeBoletoAvulso servicoDeBoletoAvulso,
        IServicoDeEmpresaLocal servicoDeEmpresaLocal, IEmpresaLocalLogada empresaLocalLogada,
        IServicoDeContratoBancario servicoDeContratoBancario, ITodosOsEnumeradores todosOsEnumeradores)
    {
        InitializeComponent();
        _permissao = permissao;
        // Called outside any try, so an exception from it ends the constructor before any combo or
        // grid is filled.
        _permissao.TemPermisssao(Seguranca.BoletoAvulso, TipoDePermissaoEnum.Completa, true);
        _servicoDeBoletoAvulso = servicoDeBoletoAvulso;
        // Only the companies of the logged-in database are offered.
        servicoDeEmpresaLocal.ObterPor(empresaLocalLogada.BancoDeDados).ForEach(x => cboEmpresa.ValidValues.Add(x.Codigo, x.NomeDaEmpresa));
        // The first company is chosen by index when there is one; with none, EmpresaId falls back
        // to 0.
        if (cboEmpresa.ValidValues.Count > 0) cboEmpresa.Select(0, BoSearchKey.psk_Index);
        cboStatus.ValidValues.Add(0, "Todos");
        todosOsEnumeradores.ObterTodos<StatusBoletoAvulsoEnum>().Where(x => x.ID != StatusBoletoAvulsoEnum.NaoDefinido).ToList()
            .ForEach(x => cboStatus.ValidValues.Add((int)x.ID, x.Description));
        cboStatus.Select(0);
        viewBoletos
            .DefinirColunasCom<BoletoAvulso>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.Data, "Data").ComoData()
            .IncluirCampo(c => c.StatusCombo, "Status")
            .IncluirCampo(c => c.ParceiroCodigo, "Cliente", false)
            .IncluirCampo(c => c.ContratoId, "Contrato", false)
            .ComoCombo(servicoDeContratoBancario.ObterTodos(false).Where(x => !x.Inativo), x => x.Codigo, x => x.Descricao)
            .IncluirCampo(c => c.FormaDePagamento, "Forma de Pagamento", false)
            .IncluirCampo(c => c.ParcelaId, "Parcela", false)
            .IncluirCampo(c => c.DataVencimento, "Vencimento", false).ComoData()
            .IncluirCampo(c => c.ValorDaParcela, "Valor", false).ComoDecimal()
            .IncluirCampo(c => c.ValoMulta, "Multa", false).ComoDecimal()
            .IncluirCampo(c => c.JurosContratual, "Juros", false).ComoDecimal()
            .IncluirCampo(c => c.Desconto, "Desconto", false).ComoDecimal()
            .IncluirCampo(c => c.Observacoes, "Observações", false)
            .IncluirCampo(c => c.NossoNumero, "Nosso Número")
            .IncluirCampo(c => c.Log, "Log");
        // Not inside a try, so a failure while loading ends the constructor.
        PreencherGrid();
    }

    /// <summary>
    /// Yields 0 when no company is selected.
    /// </summary>
    private int EmpresaId => Convert.ToInt32(cboEmpresa.Selected?.Value ?? 0);

    private List<BoletoAvulso> Boletos => (List<BoletoAvulso>)grdBoletos.DataSource;

    private void PreencherGrid()
    {
        var status = Convert.ToInt32(cboStatus.Selected?.Value ?? 0);
        grdBoletos.DataSource = _servicoDeBoletoAvulso.ObterPor(new FiltroBoletoAvulso
        {
            DataBoletoDe = txtDataDe.DateTime,
            DataBoletoAte = txtDataAte.DateTime,
            EmpresasId = new List<int> { EmpresaId },
            StatusIds = status == 0 ? new List<int>() : new List<int> { status },
            PreencherCombos = true
        });
        viewBoletos.BestFitColumns();
    }

    private List<BoletoAvulso> Selecionados()
    {
        // Takes the multi-selected rows; if there are none, the focused row stands in, and with
        // neither it throws, which the calling handler's catch shows to the user.
        var selecionados = viewBoletos.GetRowsSelected<BoletoAvulso>();
        if (!selecionados.Any() && viewBoletos.GetFocusedRow() is BoletoAvulso focado) selecionados.Add(focado);
        return selecionados.Any() ? selecionados : throw new Exception("Nenhum boleto avulso selecionado!");
    }

    private void btListar_Click(object sender, EventArgs e)
    {
        try { PreencherGrid(); }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btNovo_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.BoletoAvulsoNovo, TipoDePermissaoEnum.Completa, true);
            // The new row belongs to the company in the combo and starts at installment 1.
            Boletos.Add(new BoletoAvulso { EmpresaId = EmpresaId, ParcelaId = 1 });
            grdBoletos.RefreshDataSource();
            viewBoletos.FocusedRowHandle = Boletos.Count - 1;
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btSalvar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.BoletoAvulsoEditar, TipoDePermissaoEnum.Completa, true);
            // Commits the cell being edited before saving; Salvar then receives every row in the
            // grid, new and old, not just the selected ones.
            viewBoletos.CloseEditor();
            _servicoDeBoletoAvulso.Salvar(Boletos);
            PreencherGrid();
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btRemover_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.BoletoAvulsoRemover, TipoDePermissaoEnum.Completa, true);
            var boletos = Selecionados();
            if (!ConfirmQuertion("Deseja remover os boletos avulsos selecionados?")) return;
            // Only rows already saved (Codigo above zero) go to the service; selected unsaved rows
            // vanish with the reload, and if all selected rows are unsaved an empty list is
            // passed.
            _servicoDeBoletoAvulso.Remover(boletos.Where(b => b.Codigo > 0).ToList());
            PreencherGrid();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    /// <summary>
    /// Slips that fail stay open with their error in Log.
    /// </summary>
    private void btProcessar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.BoletoAvulsoProcessar, TipoDePermissaoEnum.Completa, true);
            // Processar returns a pair: Item1 is counted as slips generated and Item2 as those
            // with errors.
            var resultado = _servicoDeBoletoAvulso.Processar(Selecionados());
            PreencherGrid();
            ShowSucessfullMessage($"Boletos gerados: {resultado.Item1.Count}; com erro: {resultado.Item2.Count}.");
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btImportar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.BoletoAvulsoImportar, TipoDePermissaoEnum.Completa, true);
            // The dialog is disposed when the method ends and offers only .csv files.
            using var arquivo = new OpenFileDialog { Filter = "CSV (*.csv)|*.csv" };
            // Cancelling returns without reloading the grid.
            if (arquivo.ShowDialog(this) != DialogResult.OK) return;
            // Only the file path is passed; the service reads the file, and the reload afterwards
            // shows what it stored.
            _servicoDeBoletoAvulso.ImportarBoletoAvulsoArquivoCsv(arquivo.FileName);
            PreencherGrid();
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    /// <summary>
    /// Closes without saving, so edits not yet saved are lost.
    /// </summary>
    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
