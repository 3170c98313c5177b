/*
 * Edits the settings of a migration process and moves selected slips into a billing contract. The
 * constructor loads the processes once into `_processos` and fills the combos. Changing the
 * process combo copies that process into the fields through `MostrarProcesso`. Salvar writes the
 * fields back onto the same object and sends it to `Atualizar`. Wallet codes chosen in the
 * selection list accumulate in `_carteiras`, which Listar needs before it queries slips by status
 * and due-date range. Migrar sends the grid's selected rows, the current process and the chosen
 * contract to `Migrar`.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.CobrancaEletronica.ProcessosDeMigracao.BoletosB1Bank;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.CobrancaEletronica.ProcessosDeMigracao;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Integração > Assistente para Migração de
/// Dados: Salvar keeps the chosen process's description, account, slip situation and SAP
/// write-off; the wallets are picked from the earlier add-on's (B1Bank) list, Listar shows their
/// slips by status and due date, and Migrar takes the selected ones into the chosen contract,
/// through IServicoDeMigracaoDeDados.
/// </summary>
public partial class FormProcessoDeMigracao : Nampula.UI.Form
{
    private readonly IServicoDeMigracaoDeDados _servicoDeMigracaoDeDados;
    private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
    /// <summary>
    /// Loaded once. `Processo` looks the selection up here, and Salvar mutates these same
    /// instances.
    /// </summary>
    private readonly List<ProcessoDeMigracao> _processos;
    /// <summary>
    /// Grows with each wallet picked. Nothing here removes codes, and the list starts empty, so
    /// Listar refuses to run until one is chosen.
    /// </summary>
    private readonly List<string> _carteiras = new List<string>();

    public FormProcessoDeMigracao(IServicoDeMigracaoDeDados servicoDeMigracaoDeDados, IServicoDeContratoBancario servicoDeContratoBancario,
        ITodasListaDeSelecao<CarteiraB1Bank> listaDeCarteiras, ITodasAsBoletoDeCobrancaSituacao todasAsSituacoes)
    {
        InitializeComponent();
        _servicoDeMigracaoDeDados = servicoDeMigracaoDeDados;
        _servicoDeContratoBancario = servicoDeContratoBancario;
        _processos = _servicoDeMigracaoDeDados.ObterProcessos();
        _processos.ForEach(p => cboProcesso.ValidValues.Add(p.Codigo, p.Processo));
        todasAsSituacoes.ObterTodos().ForEach(s => cboSituacao.ValidValues.Add(s.Id, s.Descricao));
        _servicoDeContratoBancario.ObterTodos().Where(c => !c.Inativo).ToList().ForEach(c => cboContrato.ValidValues.Add(c.Codigo, c.Descricao));
        // Preselects the first active contract when there is one.
        if (cboContrato.ValidValues.Count > 0) cboContrato.Select(0, BoSearchKey.psk_Index);
        cboStatus.ValidValues.Add(0, "Todos");
        new[] { StatusDeBoletoEnum.Gerado, StatusDeBoletoEnum.Remessa, StatusDeBoletoEnum.Confirmado, StatusDeBoletoEnum.Liquidado, StatusDeBoletoEnum.Cancelado,
                StatusDeBoletoEnum.Rejeitado, StatusDeBoletoEnum.Descontado, StatusDeBoletoEnum.Cedido }
            .ToList().ForEach(s => cboStatus.ValidValues.Add((int)s, s.GetDescription()));
        cboStatus.Select(0, BoSearchKey.psk_Index);
        // Subscribed before the first selection below. The explicit `MostrarProcesso` call
        // afterwards also fills the fields when there are no processes.
        cboProcesso.SelectedIndexChanged += (sender, e) => MostrarProcesso();
        txtCarteira.CriarListaDeSelecaoPara(this, listaDeCarteiras, new ListaDeSelecaoParametroCarteiraB1Bank(), null, (sender, e) =>
        {
            // Null selections and repeated codes are ignored. The text box shows the accumulated
            // codes joined, e.g. "001, 002".
            if (e.ObjetoSelecionado == null || _carteiras.Contains(e.ObjetoSelecionado.Codigo)) return;
            _carteiras.Add(e.ObjetoSelecionado.Codigo);
            txtCarteira.Text = string.Join(", ", _carteiras);
        });
        viewBoletos
            .DefinirColunasCom<BoletoB1Bank>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.CodCarteira, "Carteira")
            .IncluirCampo(c => c.NossoNumero, "Nosso Número")
            .IncluirCampo(c => c.ParceiroCodigo, "Cliente")
            .IncluirCampo(c => c.ParceiroNome, "Nome")
            .IncluirCampo(c => c.DocumentoId, "Documento")
            .IncluirCampo(c => c.ParcelaId, "Parcela")
            .IncluirCampo(c => c.DataVencimento, "Vencimento").ComoData()
            .IncluirCampo(c => c.ValorParcela, "Valor").ComoDecimal()
            .IncluirCampo(c => c.StatusEnum, "Status");
        if (cboProcesso.ValidValues.Count > 0) cboProcesso.Select(0, BoSearchKey.psk_Index);
        MostrarProcesso();
    }

    /// <summary>
    /// Matches the combo's value against `Codigo`. With no selection the value is 0, and the result
    /// is null unless a process has code 0.
    /// </summary>
    private ProcessoDeMigracao Processo => _processos.FirstOrDefault(p => p.Codigo == Convert.ToInt32(cboProcesso.Selected?.Value ?? 0));

    private ProcessoDeMigracao ProcessoSelecionado => Processo ?? throw new Exception("Nenhum processo selecionado!");

    private void MostrarProcesso()
    {
        var processo = Processo;
        txtDescricao.Text = processo?.Descricao;
        txtContaContabil.Text = processo?.ContaContabil;
        // Only selects the stored situation when it is one of the combo's values. Otherwise the
        // combo keeps whatever it showed before.
        if (processo != null && cboSituacao.ValidValues.Any(v => Convert.ToInt32(v.Value) == processo.SituacaoBoleto))
            cboSituacao.Select(processo.SituacaoBoleto.ToString(), BoSearchKey.psk_ByValue);
        // With no process, the fields are blanked and the check box is cleared.
        chkBaixarBoletoSap.Checked = processo?.BaixarBoletoSap ?? false;
    }

    private void btSalvar_Click(object sender, EventArgs e)
    {
        try
        {
            var processo = ProcessoSelecionado;
            processo.Descricao = txtDescricao.Text;
            processo.ContaContabil = txtContaContabil.Text;
            // With no situation selected, 0 is stored.
            processo.SituacaoBoleto = Convert.ToInt32(cboSituacao.Selected?.Value ?? 0);
            processo.BaixarBoletoSap = chkBaixarBoletoSap.Checked;
            _servicoDeMigracaoDeDados.Atualizar(processo);
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void PreencherGrid()
    {
        var status = Convert.ToInt32(cboStatus.Selected?.Value ?? 0);
        // Each due date is passed through `ObterNullIfDateMin` before reaching the query.
        grdBoletos.DataSource = _servicoDeMigracaoDeDados.ObterBoletos(_carteiras, status == 0 ? new List<int>() : new List<int> { status },
            txtVencimentoDe.DateTime.ObterNullIfDateMin(), txtVencimentoAte.DateTime.ObterNullIfDateMin());
        viewBoletos.BestFitColumns();
    }

    private void btListar_Click(object sender, EventArgs e)
    {
        try
        {
            if (!_carteiras.Any()) throw new Exception("Nenhuma carteira selecionada!");
            PreencherGrid();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btMigrar_Click(object sender, EventArgs e)
    {
        try
        {
            var boletos = viewBoletos.GetRowsSelected<BoletoB1Bank>();
            // The second argument is `comLinhas`, so the contract is loaded with its lines. The
            // contract is resolved before the process, so a missing contract is reported first.
            var contrato = _servicoDeContratoBancario.ObterPor(Convert.ToInt32(cboContrato.Selected?.Value ?? 0), true)
                           ?? throw new Exception("Nenhum contrato selecionado!");
            // The slip grid is not refreshed afterwards, so Listar must be pressed again to see
            // the new state.
            _servicoDeMigracaoDeDados.Migrar(ProcessoSelecionado, contrato, boletos);
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
