/*
 * Repository contract for the reason rows of bank-return configurations. They are read by one
 * configuration or several, and inserted, updated or removed as lists. The two Remover overloads
 * differ only by argument: rows versus configuration codes.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public interface ITodosOsRetornoBancoConfiguracaoMotivo
    {
        List<RetornoBancoConfiguracaoMotivo> ObterPor(int configuracaoId);
        List<RetornoBancoConfiguracaoMotivo> ObterPor(List<int> configuracaoIds);
        void Incluir(List<RetornoBancoConfiguracaoMotivo> motivos);
        void Atualizar(List<RetornoBancoConfiguracaoMotivo> motivos);
        void Remover(List<RetornoBancoConfiguracaoMotivo> motivos);
        /// <summary>
        /// Removes every reason of the given configurations.
        /// </summary>
        void Remover(List<int> configuracaoIds);
    }
}
