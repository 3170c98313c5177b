using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos
{
    /// <summary>
    /// Persistence of the errors the bureau gave for the occurrences.
    /// </summary>
    public interface ITodasAsAdminCreditoRetornoOcorrenciaErro
    {
        List<AdminCreditoRetornoErro> ObterPor(List<int> ocorrenciasIds);
        void Incluir(List<AdminCreditoRetornoErro> erros);
        void Remover(List<int> ocorrenciasIds);
    }
}
