using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos
{
    /// <summary>
    /// Persistence of the occurrences of the retornos.
    /// </summary>
    public interface ITodasAsAdminCreditoRetornoOcorrencia
    {
        List<AdminCreditoRetornoOcorrencia> ObterPor(int retornoId);
        void Incluir(List<AdminCreditoRetornoOcorrencia> ocorrencias);
        void Atualizar(List<AdminCreditoRetornoOcorrencia> ocorrencias);
        /// <summary>
        /// Removes every occurrence of the given retornos.
        /// </summary>
        void Remover(List<int> retornosIds);
    }
}
