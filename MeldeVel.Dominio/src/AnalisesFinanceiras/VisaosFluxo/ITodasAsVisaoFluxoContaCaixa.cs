/*
 * Repository for a flow view's cash accounts: they come back together by view id, and each write
 * call takes a whole list.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    public interface ITodasAsVisaoFluxoContaCaixa
    {
        List<VisaoFluxoContaCaixa> ObterPor(int visaoFluxoId);

        void Incluir(List<VisaoFluxoContaCaixa> contasCaixas);

        void Atualizar(List<VisaoFluxoContaCaixa> contasCaixas);

        void Remover(List<VisaoFluxoContaCaixa> contasCaixas);
    }
}
