using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.DepositosCheque
{
    public interface ITodosOsDepositoChequeSap
    {
        /// <summary>
        /// The open cheque (not cancelled, not deposited, with its incoming payment) of that code,
        /// or null.
        /// </summary>
        DepositoChequeSap ObterPor(int codigo);
        List<DepositoChequeSap> ObterTodosEmAberto();
        /// <summary>
        /// The open cheques of the given company database; null means the logged-in company's.
        /// </summary>
        List<DepositoChequeSap> ObterTodosPor(string bancoDeDados = null);
    }
}
