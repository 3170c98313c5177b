using System;
using System.Collections.Generic;
using Moq;

namespace MeldeVel.Dominio.Teste.EstruturaParaTestes;

/// <summary>
/// Loose mocks whose repositories give their lists back empty, not null, as the database gives
/// them.
/// </summary>
internal sealed class ListasVazias : LookupOrFallbackDefaultValueProvider
{
    public ListasVazias()
    {
        Register(typeof(List<>), (tipo, _) => Activator.CreateInstance(tipo));
    }
}
