/*
 * Declares a disposable transaction scope that hands out typed company and data connections and
 * ends with Complete or RollBack.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using System;

namespace MeldeVel.Dominio.Integridade
{
    public interface IControleDeTransacao : IDisposable
    {
        IControleDeTransacao Crie();
        T Company<T>(IEmpresaDoSapConectada empresaDoSap = null, IUsuarioConectado usuEmpresaDoSap = null) where T : class;
        T DataConnection<T>(IEmpresaDoSapConectada empresaDoSap = null) where T : class;
        T DataConnection<T>(string database) where T : class;
        void Complete();
        void RollBack();
    }

    /// <summary>
    /// The out modifier makes this interface covariant, so a wrapper for a derived type can be used
    /// where a base type is expected.
    /// </summary>
    public interface ISboCompany<out TT>
    {
        TT EmpresaSboLogada { get; }
        void Invalidate();
    }
}
