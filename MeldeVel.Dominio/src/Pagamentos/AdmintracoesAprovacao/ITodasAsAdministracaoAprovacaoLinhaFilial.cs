using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao
{
    /// <summary>
    /// The branches, with their value ranges, of the approver lines.
    /// </summary>
    public interface ITodasAsAdministracaoAprovacaoLinhaFilial
    {
        List<AdministracaoAprovacaoLinhaFilial> ObterTodasPor(int aprovacaoLinhaCodigo);

        List<AdministracaoAprovacaoLinhaFilial> ObterTodasPor(List<int> aprovacaoLinhasCodigos);

        void Incluir(List<AdministracaoAprovacaoLinhaFilial> filiais);

        /// <summary>
        /// Removes every branch of the given lines.
        /// </summary>
        void Remover(List<int> aprovacaoLinhasCodigos);
    }
}
