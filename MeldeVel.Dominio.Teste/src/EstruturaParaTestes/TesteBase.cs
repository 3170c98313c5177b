/*
 * Gives each test object its own container and scope built from ModuloDeInjecaoDeTesteDominio, so
 * mocks and their setups do not carry over between instances. Dispose closes the scope before the
 * provider.
 */
using MeldeVel.Dominio.Integridade;
using Microsoft.Extensions.DependencyInjection;

namespace MeldeVel.Dominio.Teste.EstruturaParaTestes;

public abstract class TesteBase : IDisposable
{
    private readonly ServiceProvider _provider;
    private readonly IServiceScope _escopo;

    protected TesteBase()
    {
        var services = new ServiceCollection();
        ModuloDeInjecaoDeTesteDominio.Registrar(services);

        _provider = services.BuildServiceProvider();
        _escopo = _provider.CreateScope();
    }

    protected T Obter<T>()
        => _escopo.ServiceProvider.GetRequiredService<T>();

    /// <summary>
    /// Mock.Get recovers the Mock wrapper of the instance this scope hands out, so setups reach the
    /// object that services received.
    /// </summary>
    protected Moq.Mock<T> ObterMock<T>() where T : class =>
        Moq.Mock.Get(Obter<T>());

    public void Dispose()
    {
        _escopo.Dispose();
        _provider.Dispose();
    }
}
