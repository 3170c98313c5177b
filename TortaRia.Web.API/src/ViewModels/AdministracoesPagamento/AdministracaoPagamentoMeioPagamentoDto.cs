/*
 * Bundles the input for resolving a payment method: typed line or bar code, project, optional
 * branch and contract codes, two optional dates and the installments involved. The constructor
 * creates Parcelas empty.
 */
using System;
using System.Collections.Generic;

using MeldeVel.Dominio.Pagamentos.Parcelas;

namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class AdministracaoPagamentoMeioPagamentoDto
    {
        public AdministracaoPagamentoMeioPagamentoDto()
        {
            Parcelas = new List<Parcela>();
        }

        public string LinhaDigitavel { get; set; }
        public string CodigoDeBarras { get; set; }
        public string Projeto { get; set; }
        /// <summary>
        /// CodigoDaFilial and ContratoCodigo are nullable ints, so an absent value reads as null
        /// rather than 0.
        /// </summary>
        public int? CodigoDaFilial { get; set; }
        public int? ContratoCodigo { get; set; }
        public DateTime? DataTransferencia { get; set; }
        public DateTime? DataPagamentoSugestao { get; set; }
        public List<Parcela> Parcelas { get; set; }
        public bool EhPrevioesEmLote { get; set; }
    }
}
