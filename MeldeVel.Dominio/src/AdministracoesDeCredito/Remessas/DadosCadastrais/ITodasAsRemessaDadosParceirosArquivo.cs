using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.DadosCadastrais
{
    /// <summary>
    /// Persistence of the files written for the remessas of registration data.
    /// </summary>
    public interface ITodasAsRemessaDadosParceirosArquivo
    {
        List<RemessaDadosParceirosArquivo> ObterPor(int remessaId);
        void Incluir(RemessaDadosParceirosArquivo remessaArquivo);
        void Remover(int remessaId);
    }
}
