/*
 * Holds the search criteria for statement processing batches that are passed to ObterPor. The
 * constructor starts both id lists empty, so callers can add to them without checking for null.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros
{
    public class FiltraExtratoProcessamento
    {
        public FiltraExtratoProcessamento()
        {
            ListaIds = new List<int>();
            StatusIds = new List<int>();
        }

        public string BancoCodigo { get; set; }
        public DateTime? DataCriacaoIni { get; set; }
        public DateTime? DataCriacaoFim { get; set; }
        public DateTime? DataExtratoIni { get; set; }
        public DateTime? DataExtratoFim { get; set; }
        public List<int> ListaIds { get; set; }
        public List<int> StatusIds { get; set; }
        public string UsuarioProcesso { get; set; }
        /// <summary>
        /// AtualizarReconciliacoes sets this to true and then reads each returned batch's Linhas.
        /// </summary>
        public bool ComLinhas { get; set; }
        public bool PreencherCombos { get; set; }
        public string ContaBancaria { get; set; }
        public int ConfiguracaoExtratoId { get; set; }
    }
}
