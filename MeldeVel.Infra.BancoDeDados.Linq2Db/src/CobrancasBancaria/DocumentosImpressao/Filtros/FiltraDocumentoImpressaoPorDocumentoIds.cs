/*
 * Builds a filter that limits print documents to a given list of DocumentoId values.
 */
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using System;
using System.Collections.Generic;
using llinq = System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros
{
    public class FiltraDocumentoImpressaoPorDocumentoIds : IFiltraDocumentoImpressaoPorDocumentoIds
    {
        public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
        {
            // An empty list yields null, meaning no restriction, rather than a predicate that
            // would match nothing.
            if (!DocumentoIds.Any())
                return null;
            // Duplicate ids in the list change nothing, since Contains only tests membership.
            return s => DocumentoIds.Contains(s.DocumentoId);
        }

        public List<int> DocumentoIds { get; set; }
    }
}
