/*
 * Declares installment storage. Open installments are read by filters, by a composite key through
 * IFiltroPorChave, or by document numbers. Installments linked to one or several bank slips can be
 * read, and an installment's processing status updated.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Parcelas;
public interface ITodasAsParcelas
{
    List<Parcela> ObtemAbertaPor(params IFiltroDaParcela[] filtros);

    Parcela? ObtemParcelaAbertaPor(IFiltroPorChave chave);

    /// <summary>
    /// The single-slip lookup returns a nullable list, while the list overload does not.
    /// </summary>
    List<Parcela>? ObtemParcelaVinculadaAoBoletoPor(int numeroBoleto);

    List<Parcela> ObtemParcelaVinculadaAoBoletoPor(List<int> numerosBoleto);

    List<Parcela> ObtemAbertaPorDocumentos(List<int> numerosDocumento);

    void AtualizarStatusProcessamento(Parcela parcela);
}
