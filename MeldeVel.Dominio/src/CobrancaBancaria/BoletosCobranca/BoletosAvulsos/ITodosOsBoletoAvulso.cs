/*
 * Storage contract for BoletoAvulso records: lookup by filter array, id list or single id, plus
 * adding, updating and removing by ids or by records.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos
{
    public interface ITodosOsBoletoAvulso
    {
        List<BoletoAvulso> ObterPor(IFiltraBoletoAvulso[] filtros);
        List<BoletoAvulso> ObterPor(List<int> ids);
        void Adicionar(List<BoletoAvulso> boletoAvulsos);
        /// <summary>
        /// The single-record Adicionar returns an int, while the list overload returns nothing.
        /// </summary>
        int Adicionar(BoletoAvulso boletoAvulso);
        void Atualizar(List<BoletoAvulso> boletoAvulsos);
        BoletoAvulso ObterPor(int id);
        void RemoverPor(List<int> ids);
        void RemoverPor(List<BoletoAvulso> boletoAvulsos);
    }
}
