/*
 * Extension method that gets a required service by its type parameter, so the call throws when T
 * is not registered.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.InjecaoDependencia;

public static partial class InjecaoDependenciasParaInfraBanco
{
    public static T ResolveService<T>(this IServiceProvider serviceProvider)
    {
        return (T)serviceProvider.GetRequiredService(typeof(T));
    }
}
