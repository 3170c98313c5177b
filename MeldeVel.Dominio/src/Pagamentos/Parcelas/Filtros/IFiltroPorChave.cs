/*
 * Identifies one installment by internal number, installment number and document type taken
 * together; ITodasAsParcelas.ObtemParcelaAbertaPor takes it as its key.
 */
using MeldeVel.Dominio.Pagamentos.Parcelas;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
public interface IFiltroPorChave : IFiltroDaParcela
{
    int NumeroInterno { get; set; }
    int NumeroDaParcela { get; set; }
    TiposDeDocumentosDaParcelaEnum TipoDeDocumento { get; set; }
}
