using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.LogsServicos;

/// <summary>
/// The screen of TortaRia > Logs dos Erros de Serviços (shown when the general parameters keep the logs in
/// the database): the errors the service's jobs logged in a period.
/// </summary>
public partial class LogsServicosForm : Nampula.UI.Form
{
    private readonly ITodosOsLogsServicosErros _todosOsLogsServicosErros;

    public LogsServicosForm(ITodosOsLogsServicosErros todosOsLogsServicosErros)
    {
        InitializeComponent();
        _todosOsLogsServicosErros = todosOsLogsServicosErros;
        txtDataDe.DateTime = DateTime.Today.AddDays(-7);
        txtDataAte.DateTime = DateTime.Today;
        viewLogs.DefinirColunasCom<LogServicoErro>()
            .IncluirCampo(l => l.Codigo, "Código")
            .IncluirCampo(l => l.DataErro, "Data").ComoDataHora()
            .IncluirCampo(l => l.NomeServico, "Serviço")
            .IncluirCampo(l => l.MensagemErro, "Mensagem").PermitirCopiar()
            .IncluirCampo(l => l.IdArquivo, "Arquivo")
            .IncluirCampo(l => l.Erro, "Erro").PermitirCopiar();
        Shown += btListar_Click;
    }

    private void btListar_Click(object sender, EventArgs e)
    {
        try
        {
            grdLogs.DataSource = _todosOsLogsServicosErros.ObterPor(txtDataDe.DateTime.FirstHour(), txtDataAte.DateTime.LastHour())
                .OrderByDescending(l => l.DataErro).ToList();
            viewLogs.BestFitColumns();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
}
