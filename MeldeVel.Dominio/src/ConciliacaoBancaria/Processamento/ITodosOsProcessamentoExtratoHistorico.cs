/*
 * Declares storage for processing history: query through a FiltraExtratoProcessamentoHistorico,
 * insert a list, and remove by a statement code.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Dominio.Filtros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public interface ITodosOsProcessamentoExtratoHistorico
    {
        List<ExtratoProcessamentoHistorico> ObterPor(FiltraExtratoProcessamentoHistorico filtro);

        void Incluir(List<ExtratoProcessamentoHistorico> extratoProcessamentoHistorico);

        void Remover(int CodigoExtrato);
    }
}
