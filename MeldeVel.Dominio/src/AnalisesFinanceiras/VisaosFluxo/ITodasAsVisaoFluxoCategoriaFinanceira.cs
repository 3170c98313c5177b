/*
 * Repository contract for the financial categories attached to a flow view, read by the view's id
 * and written in batches through insert, update and remove calls that take lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    public interface ITodasAsVisaoFluxoCategoriaFinanceira
    {
        List<VisaoFluxoCategoriaFinanceira> ObterPor(int visaoFluxoId);

        void Incluir(List<VisaoFluxoCategoriaFinanceira> categorias);

        void Atualizar(List<VisaoFluxoCategoriaFinanceira> categorias);

        void Remover(List<VisaoFluxoCategoriaFinanceira> categorias);
    }
}
