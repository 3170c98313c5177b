/*
 * Service contract for flow views: loading one by id includes its lines by default, while listing
 * by user leaves them out by default; it also saves, removes and duplicates views.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    public interface IServicoDeVisaoFluxo
    {
        VisaoFluxo ObterPor(int id, bool comLinhas = true);

        List<VisaoFluxo> ObterPor(string usuario, bool comLinhas = false);

        void Salvar(VisaoFluxo visaoFluxo);

        void Remover(VisaoFluxo visaoFluxo);

        VisaoFluxo Duplicar(VisaoFluxo visaoFluxo);

        void PreecherContaFluxoParaSaldo(VisaoFluxo visaoFluxo);
    }
}
