/*
 * Repository for a flow view's branches, loaded by view id and written as lists of
 * VisaoFluxoFilial.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    public interface ITodasAsVisaoFluxoFilial
    {
        List<VisaoFluxoFilial> ObterPor(int visaoFluxoId);

        void Incluir(List<VisaoFluxoFilial> filiais);

        void Atualizar(List<VisaoFluxoFilial> filiais);

        void Remover(List<VisaoFluxoFilial> filiais);
    }
}
