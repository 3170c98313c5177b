using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos
{
    /// <summary>
    /// Persistence of the motives the bureau gave for the occurrences.
    /// </summary>
    public interface ITodasAsAdminCreditoRetornoOcorrenciaMotivo
    {
        List<AdminCreditoRetornoOcorrenciaMotivo> ObterPor(List<int> ocorrenciasIds);
        void Incluir(List<AdminCreditoRetornoOcorrenciaMotivo> motivos);
        void Remover(List<int> ocorrenciasIds);
    }
}
