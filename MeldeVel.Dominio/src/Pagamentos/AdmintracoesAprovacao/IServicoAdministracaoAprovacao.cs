using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao
{
    /// <summary>
    /// Service for the approval models of payments: who signs, up to which values and from which
    /// date.
    /// </summary>
    public interface IServicoAdministracaoAprovacao
    {
        /// <summary>
        /// Returns the model in force at the current date, with its lines, or null when none is.
        /// </summary>
        AdministracaoAprovacao ObterAdmAprovacaoDataAtual();

        /// <summary>
        /// Tells whether the logged-in user is a line of the model in force.
        /// </summary>
        bool VerificarSeUsuarioAprovador();

        List<AdministracaoAprovacao> ObterTodos(bool preencherLinhas);

        AdministracaoAprovacao ObterPor(int codigo);

        void Salvar(AdministracaoAprovacao administracaoAprovacao);

        void RemoverPor(int codigo);
    }
}
