/*
 * Declares reading deposits by one id or by a list, adding one with an int result, and cancelling
 * one; the single read may return null.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Sbo.Depositos
{
    public interface ITodosOsDepositoSap
    {
        DepositoSap? ObterPor(int depositoId);
        List<DepositoSap> ObterPor(List<int> depositoIds);
        int Incluir(DepositoSap depositoSap);
        void Cancelar(DepositoSap depositoSap);
    }
}
