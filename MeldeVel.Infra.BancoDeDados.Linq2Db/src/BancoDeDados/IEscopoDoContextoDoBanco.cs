/*
 * Disposable scope that creates a ContextoDoBancoDoSap for a given database name.
 */
using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados
{
    public interface IEscopoDoContextoDoBanco : IDisposable
    {
        ContextoDoBancoDoSap Crie(string bancoDeDados);
    }
}
