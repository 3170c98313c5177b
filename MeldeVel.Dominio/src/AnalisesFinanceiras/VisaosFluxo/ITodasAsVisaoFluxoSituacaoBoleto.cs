/*
 * Repository for the boleto situations stored on a flow view, read by the view's integer id and
 * inserted, updated or removed in lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    public interface ITodasAsVisaoFluxoSituacaoBoleto
    {
        List<VisaoFluxoSituacaoBoleto> ObterPor(int visaoFluxoId);

        void Incluir(List<VisaoFluxoSituacaoBoleto> situacoesBoleto);

        void Atualizar(List<VisaoFluxoSituacaoBoleto> situacoesBoleto);

        void Remover(List<VisaoFluxoSituacaoBoleto> situacoesBoleto);
    }
}
