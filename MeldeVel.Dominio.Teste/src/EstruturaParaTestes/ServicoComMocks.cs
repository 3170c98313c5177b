using System;
using System.Linq;
using Moq;

namespace MeldeVel.Dominio.Teste.EstruturaParaTestes;

internal static class ServicoComMocks
{
    /// <summary>The service with the given objects for the dependencies they implement and mocks for the others.</summary>
    public static T Criar<T>(params object[] dependencias)
    {
        object Dependencia(Type tipo)
        {
            var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(tipo))!;
            mock.DefaultValue = DefaultValue.Mock;
            return dependencias.FirstOrDefault(tipo.IsInstanceOfType) ?? mock.Object;
        }

        var construtor = typeof(T).GetConstructors().Single();
        return (T)construtor.Invoke(construtor.GetParameters().Select(p => Dependencia(p.ParameterType)).ToArray());
    }
}
