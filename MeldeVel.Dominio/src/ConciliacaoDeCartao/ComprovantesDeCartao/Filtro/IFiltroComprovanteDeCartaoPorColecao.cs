/*
 * Receipt filter carrying several lists at once, receipts, NSU documents, installments, document
 * dates and branches, plus a transaction-date switch and a receipt-number origin.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartaoPorColecao : IFiltroComprovanteDeCartao
    {
       List<string> Comprovantes { get; set; }
       List<string> DocumentosNsu { get; set; }
       List<string> Parcelas { get; set; }
       List<DateTime> DatasDeDocumento { get; set; }
       List<int> Filiais { get; set; }
       Boolean UsarDataDaTransacao { get; set; }
       Enums.OrigemNumeroDoComprovanteEnum OrigemNumeroDoComprovante { get; set; }
    }
}
