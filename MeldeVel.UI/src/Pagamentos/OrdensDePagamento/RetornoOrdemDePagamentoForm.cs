/*
 * Lists the payment returns of one contract within a date window and shows the occurrences of the
 * focused return in a second grid. Every action button goes through Executar, which checks that
 * action's permission, runs the service call and always relists, so the grids show what the
 * service changed even when the call failed. Actions on existing returns take the checked rows
 * from ObterSelecionados, and imports take the chosen contract from ObterContrato. Both throw when
 * nothing is chosen, and the error reaches the user through Executar.
 */
using System.Windows.Forms;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.OrdensDePagamento;

/// <summary>
/// The screen of TortaRia > Pagamento > Retorno da Ordem de Pagamento Eletrônico: the bank's return files
/// of a payment contract, imported one by one or all from the contract's folder, with the occurrences of
/// the return in focus; the returns checked are validated, processed, cancelled or removed.
/// </summary>
public partial class RetornoOrdemDePagamentoForm : Nampula.UI.Form
{
    private readonly IServicoDeRetornoDePagamento _servicoDeRetornoDePagamento;
    private readonly IServicoDoContrato _servicoDoContrato;
    private readonly IPermissao _permissao;

    public RetornoOrdemDePagamentoForm(IServicoDeRetornoDePagamento servicoDeRetornoDePagamento, IServicoDoContrato servicoDoContrato, IPermissao permissao)
    {
        InitializeComponent();
        _servicoDeRetornoDePagamento = servicoDeRetornoDePagamento;
        _servicoDoContrato = servicoDoContrato;
        _permissao = permissao;
        // The screen's own permission is checked before the contract list or the grids are loaded;
        // each action checks its own permission later, in Executar.
        _permissao.TemPermisssao(Seguranca.PagamentoRetOrdemPagamento, TipoDePermissaoEnum.SomenteLeitura, true);

        var contratos = _servicoDoContrato.ObterTodos();
        cbContrato.PreencherComboCom(contratos, c => c.Codigo, c => c.Codigo + " - " + c.Descricao);
        // Preselects the contract flagged as default; when no contract has the flag, the code
        // passed is null.
        cbContrato.AtribuirElementoPorCodigo(contratos.FirstOrDefault(c => c.ContratoPadrao)?.Codigo);
        // The window starts as yesterday through today; Listar turns the two dates into the
        // filter's bounds with FirstHour and LastHour.
        txtDataDe.DateTime = DateTime.Today.AddDays(-1);
        txtDataAte.DateTime = DateTime.Today;
        viewRetornos.DefinirColunasCom<RetornoDeOrdemDePagamento>()
            .IncluirCampo(r => r.Codigo, "Código")
            .IncluirCampo(r => r.Descricao, "Arquivo")
            .IncluirCampo(r => r.ContratoDescricao, "Contrato")
            .IncluirCampo(r => r.DataDeCriacao, "Data").ComoDataHora()
            .IncluirCampo(r => r.StatusDescricao, "Status")
            .IncluirCampo(r => r.UsuarioProcesso, "Usuário")
            .MultiSelecaoComCheckBox();
        viewOcorrencias.DefinirColunasCom<OcorrenciaDoRetornoDeOrdemDePagamento>()
            .IncluirCampo(o => o.NumeroDoBoleto, "Pagamento")
            .IncluirCampo(o => o.ParceiroCodigo, "Parceiro")
            .IncluirCampo(o => o.ParceiroNome, "Nome do Parceiro")
            .IncluirCampo(o => o.Ocorrencia, "Ocorrência")
            .IncluirCampo(o => o.DescricaoDaOcorrencia, "Descrição")
            .IncluirCampo(o => o.ValorPago, "Valor Pago").ComoDecimal()
            .IncluirCampo(o => o.DataPagamento, "Data do Pagamento").ComoData()
            .IncluirCampo(o => o.StatusDescricao, "Status")
            .IncluirCampo(o => o.LogDoProcessamento, "Log");
        // Moving the focus to another return reloads the occurrences grid from the service.
        viewRetornos.FocusedRowChanged += (s, e) => ListarOcorrencias();
        // The first listing waits until the form is shown and goes through the click handler, so a
        // failure appears as an error message instead of escaping the constructor.
        Shown += btListar_Click;
    }

    private void Listar()
    {
        var filtro = new FiltroRetornoDePagamento
        {
            ContratoId = cbContrato.ObterCodigo<int>(),
            dataDaOrdemIni = txtDataDe.DateTime.FirstHour(),
            dataDaOrdemFim = txtDataAte.DateTime.LastHour(),
            PreencherCombo = true
        };
        // The grid is emptied first, so if ObterPor throws, the grid stays empty instead of
        // showing the previous list.
        grdRetornos.DataSource = null;
        // Highest Codigo first; ToList gives the grid a fixed list.
        grdRetornos.DataSource = _servicoDeRetornoDePagamento.ObterPor(filtro).OrderByDescending(r => r.Codigo).ToList();
        viewRetornos.BestFitColumns();
        // Called directly because rebinding need not change the focused row handle, so
        // FocusedRowChanged may not fire and the occurrences would still belong to the old list.
        ListarOcorrencias();
    }

    private void ListarOcorrencias()
    {
        var retorno = viewRetornos.GetFocusedRow() as RetornoDeOrdemDePagamento;
        // With no focused row, for example after a listing that returned nothing, the occurrences
        // grid is cleared.
        grdOcorrencias.DataSource = retorno == null ? null : _servicoDeRetornoDePagamento.ObterOcorrenciaDoRetornoDePagamento(retorno.Codigo, true);
        viewOcorrencias.BestFitColumns();
    }

    private ContratoBancarioDePagamento ObterContrato()
    {
        var codigo = cbContrato.ObterCodigo<int>();
        // A combo with nothing chosen yields zero or less, so imports stop here before reaching
        // the service.
        if (codigo <= 0)
            throw new Exception("Não existe contrato selecionado!");
        return _servicoDoContrato.ObterPorCodigo(codigo, false);
    }

    private List<RetornoDeOrdemDePagamento> ObterSelecionados()
    {
        // Maps each checked row handle to its bound object and drops handles that give no return.
        var retornos = viewRetornos.GetSelectedRows().Select(l => viewRetornos.GetRow(l) as RetornoDeOrdemDePagamento).Where(r => r != null).ToList();
        if (!retornos.Any())
            throw new Exception("Nenhum retorno de pagamento selecionado");
        return retornos;
    }

    /// <summary>
    /// Runs one action with its permission, then lists again whether it worked or not.
    /// </summary>
    private void Executar(string permissao, Action acao, string mensagem)
    {
        try
        {
            // If the permission check throws, it does so before the inner try, so neither the
            // action nor the relisting runs.
            _permissao.TemPermisssao(permissao, TipoDePermissaoEnum.SomenteLeitura, true);
            try
            {
                acao();
            }
            finally
            {
                // Relisting sits in finally, so returns altered by a batch that failed midway
                // still show their new state; if Listar itself throws after a failed action, its
                // exception is the one reported.
                Listar();
            }
            // Reached only when both the action and the relisting completed without an exception.
            ShowSucessfullMessage(mensagem);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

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

    private void btImportar_Click(object sender, EventArgs e)
    {
        using var dialogo = new OpenFileDialog();
        // Cancelling the dialog returns without checking permission or relisting; otherwise
        // Executar runs before the dialog is disposed, so FileName is still readable.
        if (dialogo.ShowDialog(this) != DialogResult.OK)
            return;
        Executar(Seguranca.PagamentoRetOrdemPagamentoAdd, () => _servicoDeRetornoDePagamento.Aberto(ObterContrato(), dialogo.FileName), "Retorno importado com sucesso!");
    }

    private void btImportarTodos_Click(object sender, EventArgs e) =>
        Executar(Seguranca.PagamentoRetOrdemPagamentoAdd, () => _servicoDeRetornoDePagamento.ProcessarRetornoAutomatico(ObterContrato()), "Retornos importados com sucesso!");

    private void btValidar_Click(object sender, EventArgs e) =>
        Executar(Seguranca.PagamentoRetOrdemPagamentoValidar, () => _servicoDeRetornoDePagamento.Validar(ObterSelecionados()), "Retorno(s) validado(s) com sucesso!");

    private void btProcessar_Click(object sender, EventArgs e) =>
        Executar(Seguranca.PagamentoRetOrdemPagamentoProcessar, () => _servicoDeRetornoDePagamento.Processar(ObterSelecionados()), "Retorno(s) processado(s) com sucesso!");

    private void btCancelar_Click(object sender, EventArgs e) =>
        Executar(Seguranca.PagamentoRetOrdemPagamentoCancelar, () => _servicoDeRetornoDePagamento.Cancelar(ObterSelecionados()), "Retorno(s) cancelado(s) com sucesso!");

    private void btRemover_Click(object sender, EventArgs e) =>
        Executar(Seguranca.PagamentoRetOrdemPagamentoRemove, () => _servicoDeRetornoDePagamento.Remover(ObterSelecionados()), "Retorno(s) removido(s) com sucesso!");
}
