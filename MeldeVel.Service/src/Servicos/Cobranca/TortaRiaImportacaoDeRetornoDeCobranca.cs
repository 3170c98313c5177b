/*
 * Runs as a Windows service that, on a schedule, launches a second copy of its own executable to
 * import collection return files. OnStart starts a BackgroundWorker whose DoWork hands
 * ExecutarImportacaoDeRetorno to ProcessoDoServico.ExecutarInfinitamente. When
 * TempoDeExecucaoDosServicos says it is time, given _ultimaExecucao, the child process is started
 * with the return-import switch and awaited. ProcessarImportacaoRetornoCobranca imports returns
 * for each active automatic-return contract of the local companies. OnStop cancels the worker and
 * waits until it is idle.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.ServiceProcess;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Service.Configuration;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.ServicesConnection;
using Microsoft.Extensions.Logging;
using TortaRiaServiceMonitor = MeldeVel.Service.TortaRiaServiceMonitor;

namespace MeldeVel.Service.Servicos.Cobranca;

internal class TortaRiaImportacaoDeRetornoDeCobranca : ServiceBase
{
	/// <summary>
	/// Registration data: name, class, command-line switch, display name, and the monitor service
	/// set as this service's dependency.
	/// </summary>
	public static readonly DefinicaoDeServico DefinicaoDeServico = new DefinicaoDeServico
	{
		NomeDoServico = "TortaRiaImportacaoDeRetornoDeCobranca",
		ClasseDoServico = typeof(TortaRiaImportacaoDeRetornoDeCobranca),
		Commando = "--importacaoretorno",
		NomeDeExibicao = "TortaRia [Importação de Retorno de Cobrança]",
		ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
	};

	private readonly IServicoProcessamentoLogs _servicoProcessamentoLogs;

	/// <summary>
	/// Switch that AbrirNovoProcessoParaServico passes first to the child process.
	/// </summary>
	public const string ProcessoImportacaoDeRetornoDeCobranca = "--mult-importacao-retorno-cobranca";

	/// <summary>
	/// Holds DateTime.MinValue until the first attempt; afterwards it holds the end time of the
	/// latest attempt, including failed ones.
	/// </summary>
	private DateTime _ultimaExecucao;

	private readonly BackgroundWorker _backgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };

	private IContainer components = null;

	private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;

	private readonly ILogger<TortaRiaImportacaoDeRetornoDeCobranca> _log;

	public TortaRiaImportacaoDeRetornoDeCobranca()
	{
		var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
		_servicoDeConexao = informacoesAmbiente.ServicoDeConexao;
		_servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
		var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);
		var loggerFactory = LoggerFactory.Create(criacaoDeLogBuilder =>
		{
			// Log entries from Debug level upward are written to the LiteDb event-log repository.
			criacaoDeLogBuilder.AddDbLiteProvider(todoOsEventoLogRepositorio, LogLevel.Debug);
		});
		_log = loggerFactory.CreateLogger<TortaRiaImportacaoDeRetornoDeCobranca>();
		
		InitializeComponent();
		base.ServiceName = DefinicaoDeServico.NomeDoServico;
		_backgroundWorker.DoWork += _backgroundWorker_DoWork;
		_backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
	}

	private void _backgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
	{
		try
		{
			_log.LogInformation("Serviço de Importação de Retorno de Cobrança[Completed]");
		}
		catch (Exception exception)
		{
			var message = "Erro ao parar Importação de Retorno de Cobrança [" + exception.Message + "]";
			_log.LogError(exception, message);
			_servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, message);
		}
	}

	protected override void OnStart(string[] args)
	{
		try
		{
			_log.LogInformation("Serviço de Importação de Retorno de Cobrança[INICIANDO]");
			// If the worker is already busy, RunWorkerAsync throws InvalidOperationException,
			// which is logged; base.OnStart runs either way.
			_backgroundWorker.RunWorkerAsync();
			_log.LogInformation("Serviço de Importação de Retorno de Cobrança[INICIADO]");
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
			ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarImportacaoDeRetorno);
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
			_log.LogInformation("Serviço de Importação de Retorno de Cobrança[PARANDO]");
			_backgroundWorker.WorkerSupportsCancellation = true;
			// CancelAsync only raises CancellationPending; the loop waits in 200 ms steps until
			// DoWork returns, so OnStop does not return while the worker is busy.
			_backgroundWorker.CancelAsync();
			do
			{
				Thread.Sleep(200);
			} while (_backgroundWorker.IsBusy);

			_log.LogInformation("Serviço de Importação de Retorno de Cobrança [PARADO]");
		}
		catch (Exception exception)
		{
			var message = "Erro ao iniciar serviço [" + exception.Message + "]";
			_log.LogError(exception, message);
			_servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, message);
		}

		base.OnStop();
	}

	private void ExecutarImportacaoDeRetorno()
	{
		try
		{
			var estaNaHoraDeExecutar = TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao);
			if (!estaNaHoraDeExecutar) return;
			// _ultimaExecucao is updated only after the child process exits; the catch block also
			// updates it, so a failed attempt still counts as the last run for EhHoraDeExecutar.
			AbrirNovoProcessoParaServico();
			_ultimaExecucao = DateTime.Now;
		}
		catch (Exception exception)
		{
			_ultimaExecucao = DateTime.Now;
			var message = "Houve um erro ao tentar processar [" + exception.Message + "]";
			_log.LogError(exception, message);
			_servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, message);
		}
	}

	private void AbrirNovoProcessoParaServico()
	{
		// An unavailable main module yields an empty file name, on which Process.Start throws; the
		// exception reaches the catch in ExecutarImportacaoDeRetorno.
		var nomeDoExecutavel = Process.GetCurrentProcess().MainModule?.FileName ?? "";
		var novosParametros = $"{ProcessoImportacaoDeRetornoDeCobranca} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";
		var processStartInfo = new ProcessStartInfo(nomeDoExecutavel, novosParametros)
		{
			WindowStyle = ProcessWindowStyle.Maximized,
			UseShellExecute = true,
			CreateNoWindow = false,
			LoadUserProfile = true
		};
			
		// A null result, possible with UseShellExecute, is only logged; WaitForExit runs only on a
		// started process and blocks until the child ends.
		var process = Process.Start(processStartInfo);
		if (process == null)
		{
			_log.LogError("Não foi possível criar o novo processo para importação de retorno de cobranca!");
		}
		process?.WaitForExit();
	}

	/// <summary>
	/// Runs the return import for the logged company's database and returns early with an
	/// informational log if there are no local companies or no matching contracts. Unlike
	/// remittance generation, it makes no licence check and no DiApi disconnect.
	/// </summary>
	public void ProcessarImportacaoRetornoCobranca()
	{
		// Sets both the WinForms and the thread culture to pt-BR, so numbers and dates are
		// formatted and parsed the Brazilian way.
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
		var servicoDerRetornoDeCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeRetornoDeCobranca>(this);

		// The filter asks for active contracts with automatic return and with lines, restricted to
		// the codes of the local companies just loaded.
		var filtros = new MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros.FiltroContratoBancario
		{
			RetornoAutomatico = true, 
			ComLinhas = true,
			Ativo = true,
			EmpresasIds = todasEmpresasLocais.Select(e => e.Codigo).ToList()
		};
		var todosContratos = servicoDeContratoBancario.ObterPor(filtros);
		if (!todosContratos.Any()) {
			_log.LogInformation($"Nenhum contrato bancário esta configurado usar processamento automática de retorno pelo serviço");
			return;
		}
		foreach (var contratoBancario in todosContratos)
		{
			// Contracts with EmpresaId 0 are logged and skipped; for the rest, empresaLocal is
			// null if no local company has that code.
			if (contratoBancario.EmpresaId == 0M)
			{
				_log.LogInformation($"Contrato bancário [{contratoBancario.Codigo} - {contratoBancario.Descricao}] está sem empresa configurada!");
				continue;
			}
			var empresaLocal = todasEmpresasLocais.FirstOrDefault(e => e.Codigo == contratoBancario.EmpresaId);
					
			servicoDerRetornoDeCobranca.ChamadoPeloServico = true;
			// Messages from the import go through ExibirEGravarLogDoServico; the last argument is
			// passed as null.
			servicoDerRetornoDeCobranca.ImportacaoRetorno(contratoBancario, empresaLocal, ExibirEGravarLogDoServico, null);
		}
		GC.Collect(0);
	}

	private void ExibirEGravarLogDoServico(string mensagemErro, object? objException)
	{
		// Matching is ordinal and case-sensitive: "Erro: arquivo inválido" is written to the
		// processing log and logged as an error, while anything without that exact text is logged
		// only as information.
		if (mensagemErro.Contains("Erro:"))
		{
			_servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, mensagemErro, mensagemErro);
			// objException has to be null or an Exception, since any other object makes the cast
			// throw InvalidCastException.
			if(objException != null) _log.LogError((Exception) objException, mensagemErro);
			else _log.LogError(mensagemErro);
			return;
		} 
		_log.LogInformation(mensagemErro);
	}


	protected override void Dispose(bool disposing)
	{
		// Only the container created in InitializeComponent is disposed here; base.Dispose runs in
		// every case.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new Container();
		base.ServiceName = "TortaRiaImportacaoDeRetornoDeCobranca";
	}
}
