/*
 * Starts the web API host. It runs as a Windows service when on Windows with no debugger attached
 * and no --console argument, and as a console process otherwise. The host builder adds
 * appsettings.json, registers Startup and applies a Windows-service configuration extension.
 * ExecutarStandAlone installs or removes a service by running the sc tool.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using TortaRia.Web.API.Inicializacao;
using TortaRia.Web.API.Inicializacao.Configuracoes;

namespace TortaRia.Web.API;

public class Program
{
    public static void Main(string[] args)
    {
        var isWindows = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
        // Contains on the string array matches whole elements exactly. On Windows with no
        // debugger, "app.exe --console" runs in the console, but "--Console" does not match and
        // the app still runs as a service.
        var isRuningAsAService = isWindows
                                 && !Debugger.IsAttached
                                 && !args.Contains("--console");

        var host = CreateHostBuilder(args);
        if (isRuningAsAService)
        {
            // UseWindowsService has to be applied before Build so the built host's lifetime is
            // tied to the service control manager.
            host.UseWindowsService()
                .Build()
                .Run();
        }
        else
        {
            host.Build().Run();
        }
    }
    
    public void StartServer(string[] args)
    {
    }
    
    private static IHostBuilder CreateHostBuilder(string[] args)
    {
        IHostBuilder host = Host.CreateDefaultBuilder(args)
            .ConfigureAppConfiguration(x =>
            {
                // With optional set to true, a missing file does not stop startup. reloadOnChange
                // re-reads the values when the file is edited.
                x.AddJsonFile("appsettings.json", optional: true, reloadOnChange: true);
                // Points file lookups at the executable's folder rather than the process's current
                // directory, which can differ when the app runs as a service.
                x.SetBasePath(AppDomain.CurrentDomain.BaseDirectory);
            })
            .ConfigureWebHostDefaults(webBuilder =>
            {
                webBuilder.UseStartup<Startup>();
            });   
        // Applied to the builder in both branches of Main, before either one calls Build.
        host.ConfigureApplicationAsWindowsService();
        
        return host;
    }
    
    private static void ExecutarStandAlone(string[] args)
    {
        // Joins the arguments with no separator, so only a single argument of exactly "--install"
        // or "--uninstall" matches. For example, ["--install", "x"] becomes "--installx".
        var parameter = String.Concat(args);
        switch (parameter)
        {
            case "--install":
                
                // ?. yields null when MainModule is null, and a null interpolates as an empty
                // path.
                var executavelNfseMain = Process.GetCurrentProcess().MainModule?.FileName;
                var binPath = $"{executavelNfseMain}";
                var displayName = "Serviço Web Client";
                //Se for instalar uma nova API precisa caso seja de versão maior especificar aqui para ele ir atualizando
                var argumentosWindowsService = $"create apiwebnfse " +
                                               $"binPath= \"{binPath}\" " +
                                               $"DisplayName= \"{displayName}\" ";
                // sc requires a space after each "option=" token, and the built argument string
                // keeps that space.
                var cmdInstalacao = new ProcessStartInfo("SC", argumentosWindowsService)
                {
                    WindowStyle = ProcessWindowStyle.Hidden
                };
                Process.Start(cmdInstalacao);
                break;
            
            case "--uninstall":
                
                var cmdParar = new ProcessStartInfo("SC", "stop apiwebtortaRia")
                {
                    WindowStyle = ProcessWindowStyle.Hidden
                };
                Process.Start(cmdParar);
                
                // Process.Start returns without waiting for sc. The pause of 1001 ms gives the
                // stop command time to run before delete is issued.
                Thread.Sleep(1000 + 1);

                var cmdParaDesinstalar = new ProcessStartInfo("SC", "delete apiwebtortaRia")
                {
                    WindowStyle = ProcessWindowStyle.Hidden
                };
                Process.Start(cmdParaDesinstalar);
                break;
            
            default:
                // Any other text throws, with the joined arguments as the message. This includes
                // the empty string produced when no arguments are given.
                throw new NotSupportedException(parameter);
        }
    }
}
