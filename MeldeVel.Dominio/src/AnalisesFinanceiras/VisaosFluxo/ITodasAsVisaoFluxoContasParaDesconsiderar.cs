/*
 * Repository for the accounts a flow view marks for exclusion, fetched by view id; insert, update
 * and remove each work on a list of VisaoFluxoContasParaDesconsiderar.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    public interface ITodasAsVisaoFluxoContasParaDesconsiderar
    {
        List<VisaoFluxoContasParaDesconsiderar> ObterPor(int visaoFluxoId);

        void Incluir(List<VisaoFluxoContasParaDesconsiderar> contasParaDesconsiderar);

        void Atualizar(List<VisaoFluxoContasParaDesconsiderar> contasParaDesconsiderar);

        void Remover(List<VisaoFluxoContasParaDesconsiderar> contasParaDesconsiderar);
    }
}
