using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.DadosCadastrais
{
    /// <summary>
    /// Persistence of the partners of the remessas of registration data.
    /// </summary>
    public interface ITodasAsRemessaDadosParceirosLinha
    {
        List<RemessaDadosParceirosLinha> ObterPor(int remessaId);
        void Incluir(List<RemessaDadosParceirosLinha> remessaParceiros);
        void Remover(int remessaId);
        void Remover(List<int> codigos);
    }
}
