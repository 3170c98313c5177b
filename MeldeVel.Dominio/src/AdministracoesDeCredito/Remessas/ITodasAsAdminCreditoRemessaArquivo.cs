using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas
{
    /// <summary>
    /// Persistence of the files written for the remessas.
    /// </summary>
    public interface ITodasAsAdminCreditoRemessaArquivo
    {
        List<AdminCreditoRemessaArquivo> ObterPor(int remessaId);
        void Incluir(AdminCreditoRemessaArquivo remessaArquivo);
        void Remover(int remessaId);
    }
}
