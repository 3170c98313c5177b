/*
 * Starts the API's web host either as a Windows service or as a console process. Main chooses the
 * mode, and CreateHostBuilder assembles configuration and the Startup class. The chosen branch
 * then builds and runs the host, blocking until shutdown. ExecutarStandAlone registers or removes
 * the service with the SC tool.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using TortaRia.Servico.API.Inicializacao.Configuracoes;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace TortaRia.Servico.API;

public class Program
{
    public static void Main(string[] args)
    {
        // Service mode needs all three conditions: a Windows OS, no attached debugger and no
        // --console argument; running on Windows with --console keeps it a console app.
        var exeExecuteAsService = RuntimeInformation.IsOSPlatform(OSPlatform.Windows)
                                  && !Debugger.IsAttached
                                  && !args.Contains("--console");

        var hostBuilder = CreateHostBuilder(args);
        if (exeExecuteAsService)
        {
            hostBuilder.UseWindowsService().Build().Run();
        }
        else
        {
            hostBuilder.Build().Run();
        }
    }

    public void StartServer(string[] args)
    {
    }

    private static IHostBuilder CreateHostBuilder(string[] args)
    {
        var hostBuilder = Host.CreateDefaultBuilder(args)
                              .ConfigureAppConfiguration((x) =>
                              {
                                  // The file is optional and reloads on change, so a missing file
                                  // does not stop startup and edits are picked up while running.
                                  x.AddJsonFile("appsettings.json", true, true);
                                  // The base path is the executable's folder, so appsettings.json
                                  // is found from another working directory; the JSON source
                                  // resolves its file provider at build time, so setting the path
                                  // after AddJsonFile still applies.
                                  x.SetBasePath(AppDomain.CurrentDomain.BaseDirectory);
                              })
                              .ConfigureWebHostDefaults(webBuilder => { webBuilder.UseStartup<Startup>(); });

        hostBuilder.ConfigureApplicationAsWindowsService();
        return hostBuilder;
    }

    private static void ExecutarStandAlone(string[] args)
    {
        // Arguments are joined without separators, so only a lone --install or --uninstall
        // matches, and any other input throws NotSupportedException.
        var arg = string.Concat(args);
        string? exe;
        switch (arg)
        {
            case "--install":
                exe = Process.GetCurrentProcess().MainModule?.FileName;
                break;

            case "--uninstall":
                var processStopService = new ProcessStartInfo("SC", "stop servicoApiTortaRia")
                                         {
                                             WindowStyle = ProcessWindowStyle.Hidden
                                         };
                Process.Start(processStopService);
                // Pauses about a second so the stop request can take effect before the delete is
                // issued.
                Thread.Sleep(1001);
                var processDeleteService = new ProcessStartInfo("SC", "delete servicoApiTortaRia")
                                           {
                                               WindowStyle = ProcessWindowStyle.Hidden
                                           };
                Process.Start(processDeleteService);

                return;

            default:
                throw new NotSupportedException(arg);
        }

        var binPath = exe;
        var displayName = "Serviço TortaRia API Rest V3";
        var argumentos = $"create apiwebnfse " +
                         $"binPath= \"{binPath}\" " +
                         $"DisplayName= \"{displayName}\" ";
        var processStartServiceInstall =
            new ProcessStartInfo("SC", argumentos) { WindowStyle = ProcessWindowStyle.Hidden };

        Process.Start(processStartServiceInstall);
    }
}
