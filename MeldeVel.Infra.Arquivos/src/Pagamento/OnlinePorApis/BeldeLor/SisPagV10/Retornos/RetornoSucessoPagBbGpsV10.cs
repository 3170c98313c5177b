/*
 * Models a successful GPS payment submission: request number and state, totals for all and valid
 * entries, and GPS entries, each with contributor, competence, amounts and an error list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class RetornoSucessoPagBbGpsV10
    {
        public int numeroRequisicao { get; set; }
        public int estadoRequisicao { get; set; }
        public int quantidadeLancamentos { get; set; }
        public decimal valorLancamentos { get; set; }
        public int quantidadeLancamentosValidos { get; set; }
        public decimal valorLancamentosValidos { get; set; }
        /// <summary>
        /// lancamentos has no default and stays null when absent.
        /// </summary>
        public List<LancamentoGps> lancamentos { get; set; }
    }

    public class LancamentoGps
    {
        public LancamentoGps()
        {
            erros = new List<string>();
        }

        public string codigoIdentificadorPagamento { get; set; }
        public string nomeConvenente { get; set; }
        /// <summary>
        /// Unlike the other entry types, dataPagamento is a DateTime and valorPagamento a decimal.
        /// A missing date reads as DateTime.MinValue and a missing amount as 0, and values that do
        /// not parse make deserialization fail.
        /// </summary>
        public DateTime dataPagamento { get; set; }
        public decimal valorPagamento { get; set; }
        public string numeroDocumentoDebito { get; set; }
        public string codigoSeuDocumento { get; set; }
        public string codigoReceitaTributoGuiaPrevidenciaSocial { get; set; }
        public string codigoTipoContribuinteGuiaPrevidenciaSocial { get; set; }
        public string numeroIdentificacaoContribuinteGuiaPrevidenciaSocial { get; set; }
        public string codigoIdentificadorTributoGuiaPrevidenciaSocial { get; set; }
        public string mesAnoCompetenciaGuiaPrevidenciaSocial { get; set; }
        /// <summary>
        /// The GPS-specific amount fields remain strings.
        /// </summary>
        public string valorPrevistoInstNacSeguridadeSocialGuiaPrevidenciaSocial { get; set; }
        public string valorOutroEntradaGuiaPrevidenciaSocial { get; set; }
        public string valorAtualizacaoMonetarioGuiaPrevidenciaSocial { get; set; }
        public string indicadorMovimentoAceito { get; set; }
        public List<string> erros { get; set; }
    }
}
