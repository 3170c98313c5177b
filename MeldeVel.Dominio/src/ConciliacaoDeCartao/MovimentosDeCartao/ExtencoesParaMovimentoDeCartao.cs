using System;
using System.Collections.Generic;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public static class ExtencoesParaMovimentoDeCartao
    {
        /// <summary>
        /// Transaction timeout in seconds, scaled to the batch size.
        /// </summary>
        public static int ObterTempoParaTimeOutDaTransacao(this List<MovimentoDeCartao> listaDeMovimentos)
        {
            // Count / 300 is integer division, so the result moves in 60-second steps over the base
            // 60. Below 300 it is 60. For 300–599 it is 120, for 600 it is 180 and for 899 it is
            // 180. An empty list gives 60.
            var tempoParaTimeOut = listaDeMovimentos.Count < 300 ? 60m : 60 + listaDeMovimentos.Count / 300 * 60; //Tempo calculado com base em 300 registros, a cada 300 registros adiciona mais 60 segundos no valor de dase
            return Convert.ToInt32(tempoParaTimeOut);
        }

        /// <summary>
        /// Same rule as the overload for movements, applied to import lines.
        /// </summary>
        public static int ObterTempoParaTimeOutDaTransacao(this List<ImportacaoDeMovimentoDeCartaoLinha> importacaoDeMovimentoDeCartaoLinhas)
        {
            var tempoParaTimeOut = importacaoDeMovimentoDeCartaoLinhas.Count < 300 ? 60m : 60 + importacaoDeMovimentoDeCartaoLinhas.Count / 300 * 60; //Tempo calculado com base em 300 registros, a cada 300 registros adiciona mais 60 segundos no valor de dase
            return Convert.ToInt32(tempoParaTimeOut);
        }
    }
}
