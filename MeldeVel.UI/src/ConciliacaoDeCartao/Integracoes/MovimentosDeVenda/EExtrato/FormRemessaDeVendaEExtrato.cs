/*
 * Lists E-Extrato sales remittances filtered by status and shows the lines of the remittance in
 * focus. Listar copies the combo choice into the injected status filter, asks the service for
 * remittances and then refreshes the lines. A focus change in the remittance grid refreshes only
 * the lines. The generate and remove actions re-read the focused remittance by Id from the
 * service, act on it, and call Listar again so the grids show its new state.
 */
using System.Windows.Forms;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;

/// <summary>
/// The screen of TortaRia > Conciliação de Cartão > Integrações Vendas > Remessa E-Extrato: the card
/// sales remittances to E-Extrato by status, with the sales of the one in focus; the file of the one in
/// focus is written where the user chooses (and kept with the remittance, which becomes Gerado), or the
/// remittance is removed.
/// </summary>
public partial class FormRemessaDeVendaEExtrato : Nampula.UI.Form
{
    private readonly IServicoRemessaEExtrato _servicoRemessaEExtrato;
    private readonly IFiltroRemessaEExtratoPorStatus _filtroPorStatus;

    public FormRemessaDeVendaEExtrato(IServicoRemessaEExtrato servicoRemessaEExtrato, IFiltroRemessaEExtratoPorStatus filtroPorStatus, IPermissao permissao)
    {
        InitializeComponent();
        _servicoRemessaEExtrato = servicoRemessaEExtrato;
        _filtroPorStatus = filtroPorStatus;
        permissao.TemPermisssao(Seguranca.ConciliacaoDeCartao, TipoDePermissaoEnum.SomenteLeitura, true);

        cbStatus.ValidValues.Add(-1, "Todos");
        cbStatus.ValidValues.Add(RemessaVendaCartaoStatusEnum.Pendente, "Pendente");
        cbStatus.ValidValues.Add(RemessaVendaCartaoStatusEnum.Gerado, "Gerado");
        cbStatus.Select(-1);
        viewRemessas.DefinirColunasCom<RemessaEExtrato>()
            .IncluirCampo(r => r.Id, "Código")
            .IncluirCampo(r => r.StatusEnum, "Status")
            .IncluirCampo(r => r.NomeDoArquivo, "Arquivo");
        viewLinhas.DefinirColunasCom<RemessaEExtratoLinha>()
            .IncluirCampo(l => l.Data, "Data").ComoData()
            .IncluirCampo(l => l.Nsu, "NSU")
            .IncluirCampo(l => l.Autorizacao, "Autorização")
            .IncluirCampo(l => l.Valor, "Valor").ComoDecimal()
            .IncluirCampo(l => l.Plano, "Plano")
            .IncluirCampo(l => l.Parcela, "Parcela")
            .IncluirCampo(l => l.Rede, "Rede")
            .IncluirCampo(l => l.Bandeira, "Bandeira")
            .IncluirCampo(l => l.Estabelecimento, "Estabelecimento")
            .IncluirCampo(l => l.Produto, "Produto");
        viewRemessas.FocusedRowChanged += (s, e) => ListarLinhas();
        // The first list loads once the form is shown, through the same handler as the button, so
        // a load error appears as a message instead of breaking construction.
        Shown += btListar_Click;
    }

    private RemessaEExtrato RemessaEmFoco => viewRemessas.GetFocusedRow() as RemessaEExtrato;

    private void Listar()
    {
        _filtroPorStatus.StatusEnum = cbStatus.Selected.Value is RemessaVendaCartaoStatusEnum status ? status : null;
        grdRemessas.DataSource = _servicoRemessaEExtrato.ObterPor(_filtroPorStatus);
        viewRemessas.BestFitColumns();
        // Called directly because rebinding the remittance grid need not raise FocusedRowChanged,
        // and the lines must follow the new list.
        ListarLinhas();
    }

    private void ListarLinhas()
    {
        // The lines come from a fresh read of the focused remittance by Id; with no row in focus
        // the lines grid is cleared.
        grdLinhas.DataSource = RemessaEmFoco == null ? null : _servicoRemessaEExtrato.ObterPor(RemessaEmFoco.Id).Linhas;
        viewLinhas.BestFitColumns();
    }

    private RemessaEExtrato ObterRemessaSelecionada() =>
        RemessaEmFoco == null ? throw new Exception("Nenhuma remessa selecionada!") : _servicoRemessaEExtrato.ObterPor(RemessaEmFoco.Id);

    private void btListar_Click(object sender, EventArgs e)
    {
        try
        {
            Listar();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    private void btGerarArquivo_Click(object sender, EventArgs e)
    {
        try
        {
            var remessa = ObterRemessaSelecionada();
            // The default file name comes from the Id, so remittance 12 gives
            // "RemessaEExtrato_12.csv". Cancelling the dialog returns before anything is
            // generated.
            using var dialogo = new SaveFileDialog { FileName = $"RemessaEExtrato_{remessa.Id}.csv" };
            if (dialogo.ShowDialog(this) != DialogResult.OK)
                return;
            var caminho = _servicoRemessaEExtrato.GerarArquivo(remessa, dialogo.FileName);
            Listar();
            ShowSucessfullMessage($"Arquivo gerado: {caminho}");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    private void btRemover_Click(object sender, EventArgs e)
    {
        try
        {
            var remessa = ObterRemessaSelecionada();
            // The remittance is read before the question is asked, so with nothing in focus the
            // error appears without a prompt; answering No leaves it untouched.
            if (MessageBox("Deseja remover a remessa selecionada?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            _servicoRemessaEExtrato.Remover(remessa);
            Listar();
            ShowSucessfullMessage("Operação realizada com sucesso.");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
}
