/*
 * Declares reads of SboCondicaoDePagamento by one code or a list of codes with an optional
 * bancoDeDados, or all without that parameter.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.CondicoesDePagamento
{
    public interface ITodasAsSboCondicaoDePagamento
    {
        SboCondicaoDePagamento ObterPor(int codigo, string bancoDeDados = null);
        List<SboCondicaoDePagamento> ObterPor(List<int> codigos, string bancoDeDados = null);
        List<SboCondicaoDePagamento> ObterTodas();
    }
}
