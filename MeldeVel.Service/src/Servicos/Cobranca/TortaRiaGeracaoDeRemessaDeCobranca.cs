/*
 * Runs as a Windows service that, on a schedule, launches a second copy of its own executable to
 * generate collection remittances. OnStart starts a BackgroundWorker whose DoWork hands
 * ExecutarGeracaoDeRemessaDeCobranca to ProcessoDoServico.ExecutarInfinitamente. Each call asks
 * TempoDeExecucaoDosServicos whether it is time, given _ultimaExecucao, and if so starts the child
 * process with the remittance switch and waits for it to exit. ProcessarGeracaoRemessaCobranca
 * does the remittance work: it loads the local companies and the active automatic-remittance
 * contracts, checks licensing and processes each contract. OnStop cancels the worker and blocks
 * until it is no longer busy.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.ServiceProcess;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Service.Configuration;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.ServicesConnection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using TortaRiaServiceMonitor = MeldeVel.Service.TortaRiaServiceMonitor;

namespace MeldeVel.Service.Servicos.Cobranca;

internal class TortaRiaGeracaoDeRemessaDeCobranca : ServiceBase
{
	/// <summary>
	/// Registration data for this service: its name, class, command-line switch and display name,
	/// plus ServicoDependencia, which names the monitor service as the one it depends on.
	/// </summary>
	public static readonly DefinicaoDeServico DefinicaoDeServico = new DefinicaoDeServico
	{
		NomeDoServico = "TortaRiaGeracaoDeRemessaDeCobranca",
		ClasseDoServico = typeof(TortaRiaGeracaoDeRemessaDeCobranca),
		Commando = "--remessacobranca",
		NomeDeExibicao = "TortaRia [Geração de Remessa de Cobrança]",
		ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
	};

	private readonly IServicoProcessamentoLogs _servicoProcessamentoLogs;

	/// <summary>
	/// Switch that AbrirNovoProcessoParaServico puts first in the child process's arguments.
	/// </summary>
	public const string ProcessoGeracaoDeRemessaDeCobranca = "--mult-geracao-remessa-cobranca";

	/// <summary>
	/// Holds DateTime.MinValue until the first attempt, then the time the last attempt ended,
	/// whether it succeeded or not.
	/// </summary>
	private DateTime _ultimaExecucao;

	private readonly BackgroundWorker _backgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };

	private IContainer components = null;

	private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;

	private readonly ILogger<TortaRiaGeracaoDeRemessaDeCobranca> _log;

	public TortaRiaGeracaoDeRemessaDeCobranca()
	{
		var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
		_servicoDeConexao = informacoesAmbiente.ServicoDeConexao;
		_servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
		var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);
		var loggerFactory = LoggerFactory.Create(criacaoDeLogBuilder =>
		{
			// Log entries from Debug level upward go to the LiteDb event-log repository resolved
			// above.
			criacaoDeLogBuilder.AddDbLiteProvider(todoOsEventoLogRepositorio, LogLevel.Debug);
		});
		_log = loggerFactory.CreateLogger<TortaRiaGeracaoDeRemessaDeCobranca>();
		
		InitializeComponent();
		base.ServiceName = DefinicaoDeServico.NomeDoServico;
		_backgroundWorker.DoWork += _backgroundWorker_DoWork;
		_backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
	}

	private void _backgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
	{
		try
		{
			_log.LogInformation("Serviço de Geração de Remssa de Cobrança [Completed]");
		}
		catch (Exception exception)
		{
			var message = "Erro ao parar Serviço de Geração de Remssa de Cobrança [" + exception.Message + "]";
			_log.LogError(exception, message);
			_servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, message);
		}
	}

	protected override void OnStart(string[] args)
	{
		try
		{
			_log.LogInformation("Serviço de Geração de Remssa de Cobrança [INICIANDO]");
			// RunWorkerAsync throws InvalidOperationException if the worker is already busy; that
			// is caught and logged here, and base.OnStart still runs.
			_backgroundWorker.RunWorkerAsync();
			_log.LogInformation("Serviço de Geração de Remssa de Cobrança [INICIADO]");
		}
		catch (Exception exception)
		{
			var message = "Erro ao iniciar serviço [" + exception.Message + "]";
			_log.LogError(exception, message);
			_servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, message);
		}

		base.OnStart(args);
	}

	private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
	{
		try
		{
			ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarGeracaoDeRemessaDeCobranca);
		}
		catch (Exception exception)
		{
			var message = "Erro ao executar os processos [" + exception.Message + "]";
			_log.LogError(exception, message);
			_servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, message);
		}
	}

	protected override void OnStop()
	{
		try
		{
			_log.LogInformation("Serviço de Geração de Remssa de Cobrança [PARANDO]");
			_backgroundWorker.WorkerSupportsCancellation = true;
			// CancelAsync only sets CancellationPending; the loop below then polls every 200 ms
			// and leaves only when DoWork has finished, so OnStop blocks for as long as the worker
			// keeps running.
			_backgroundWorker.CancelAsync();
			do
			{
				Thread.Sleep(200);
			} while (_backgroundWorker.IsBusy);

			_log.LogInformation("Serviço de Geração de Remssa de Cobrança [PARADO]");
		}
		catch (Exception exception)
		{
			var message = "Erro ao iniciar serviço [" + exception.Message + "]";
			_log.LogError(exception, message);
			_servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, message);
		}

		base.OnStop();
	}

	private void ExecutarGeracaoDeRemessaDeCobranca()
	{
		try
		{
			var estaNaHoraDeExecutar = TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao);
			if (!estaNaHoraDeExecutar) return;
			// The timestamp is taken after the child process has exited, so the next schedule
			// check counts from the end of the run, not its start.
			AbrirNovoProcessoParaServico();
			_ultimaExecucao = DateTime.Now;
		}
		catch (Exception exception)
		{
			// Recording the time on failure too means a failed attempt is passed to
			// EhHoraDeExecutar as the last run, instead of the old value being kept.
			_ultimaExecucao = DateTime.Now;
			var message = "Houve um erro ao tentar processar [" + exception.Message + "]";
			_log.LogError(exception, message);
			_servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, message);
		}
	}

	private void AbrirNovoProcessoParaServico()
	{
		var nomeDoExecutavel = Process.GetCurrentProcess().MainModule?.FileName ?? "";
		// For a connection with Id 42 the arguments are the remittance switch, a space, then
		// Program.ServiceIdExeArgumentName followed by "=42".
		var novosParametros = $"{ProcessoGeracaoDeRemessaDeCobranca} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";
		var processStartInfo = new ProcessStartInfo(nomeDoExecutavel, novosParametros)
		{
			WindowStyle = ProcessWindowStyle.Maximized,
			UseShellExecute = true,
			CreateNoWindow = false,
			LoadUserProfile = true
		};
			
		// With UseShellExecute set, Process.Start can return null when no new process is started;
		// that case is only logged and the wait is skipped.
		var process = Process.Start(processStartInfo);
		if (process == null)
		{
			_log.LogError("Não foi possível criar o novo processo para geração de remessa de cobranca!");
		}
		// Blocks the calling thread until the child process exits.
		process?.WaitForExit();
	}

	/// <summary>
	/// Performs the remittance generation for the logged company's database. It returns early with
	/// an informational log when that database has no local companies or when no contract matches
	/// the filter, and in those cases the DiApi disconnect at the end does not run.
	/// </summary>
	public void ProcessarGeracaoRemessaCobranca()
	{
		// Both the WinForms application culture and the thread's current culture are set to pt-BR,
		// so formatting and parsing here follow Brazilian conventions, e.g. 1.234,56.
		System.Windows.Forms.Application.CurrentCulture = new CultureInfo("pt-BR");
		CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
		
		var empresaLogada = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this);
		var bancoDeDados = empresaLogada.CompanyDb;
		
		var servicoDeEmpresaLocal = InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this);
		var todasEmpresasLocais = servicoDeEmpresaLocal.ObterPor(bancoDeDados);
		if (!todasEmpresasLocais.Any())
        {
            _log.LogInformation($"Nenhum empresa esta configurada no banco de dados [{bancoDeDados}]!");
            return;
        }
        
        var servicoDeContratoBancario = InjecaoDependenciaInfraServico.Resolve<IServicoDeContratoBancario>(this);
        var todasRemessasDeCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeRemessaDeCobranca>(this);
        var validadorDeLicenca = InjecaoDependenciaInfraServico.Resolve<IValidadorDeLicenca>(this);
        
        var filtros = new FiltroContratoBancario
		{
			RemessaAutomatica = true, 
			ComLinhas = true,
			Ativo = true,
			EmpresasIds = todasEmpresasLocais.Select(e => e.Codigo).ToList(),
		};
		var contratos = servicoDeContratoBancario.ObterPor(filtros);
		if (!contratos.Any()) {
				_log.LogInformation($"Nenhum contrato bancário esta configurado usar gerarção automática de remessa pelo serviço");
				return;
		}
		foreach (var contratoBancario in contratos)
		{
			if (contratoBancario.EmpresaId == 0M)
			{
				_log.LogInformation($"Contrato bancário [{contratoBancario.Codigo} - {contratoBancario.Descricao}] está sem empresa configurada!");
				continue;
			}

			var empresaLocal = todasEmpresasLocais.FirstOrDefault(x => x.Codigo == contratoBancario.EmpresaId);
			// If no local company has the contract's EmpresaId, the licence entry is sent with a
			// null BancoDeDados and CodigoDaFilial 0.
			validadorDeLicenca.VerificarLicenciamento(new List<EmpresaLicenciamento> {
				new() {
					BancoDeDados = empresaLocal?.BancoDeDados,
					CodigoDaFilial = empresaLocal?.CodigoDaFilial ?? 0
				}
			});
			
			var empresaLocalLinha2 = todasEmpresasLocais.FirstOrDefault(e => e.Codigo == contratoBancario.EmpresaId);
			// ChamadoPeloServico is set before each ProcessarAutomatico call, which receives
			// ExibirEGravarLogDoServico to report its messages.
			todasRemessasDeCobranca.ChamadoPeloServico = true;
			todasRemessasDeCobranca.ProcessarAutomatico(contratoBancario, empresaLocalLinha2, ExibirEGravarLogDoServico);
		}
			
		var setStartup = InjecaoDependenciaInfraServico.Resolve<ISetStartup>(this);
		setStartup.DesconectarDiApi();
		GC.Collect(0);
	}

	private void ExibirEGravarLogDoServico(string mensagemErro, object? objException)
	{
		// Contains is ordinal and case-sensitive: "Erro: falha ao gravar" goes to the processing
		// log and is logged as an error, while "erro: ..." or any other text is only logged as
		// information.
		if (mensagemErro.Contains("Erro:"))
		{
			_servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, mensagemErro, mensagemErro);
			// objException must be null or an Exception; any other object makes this cast throw
			// InvalidCastException.
			if(objException != null) _log.LogError((Exception) objException, mensagemErro);
			else _log.LogError(mensagemErro);
			return;
		} 
		_log.LogInformation(mensagemErro);
	}


	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new Container();
		base.ServiceName = "TortaRiaGeracaoDeRemessaDeCobranca";
	}
}
