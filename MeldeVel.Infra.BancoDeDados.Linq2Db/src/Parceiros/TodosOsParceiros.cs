/*
 * Looks up partners (Parceiro) by CPF or CNPJ and lists them for selection. Stored documents are
 * stripped of ".", "-" and "/" and zero-padded before they are compared. Queries for many
 * documents run in batches of 1000, and the results of each batch are appended to one list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using FluentValidation;
using MeldeVel.Dominio;

using MeldeVel.Dominio.Comum.ListaDeSelecao;

using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB;
using LinqToDB.Data;
using Microsoft.Data.SqlClient;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;

public partial class TodosOsParceiros : Repositorio<Parceiro>, ITodosOsParceiros, ITodasListaDeSelecao<Parceiro>
{
    public Parceiro Obter(string cnpj, TipoDeParceiro tipoDeParceiro = TipoDeParceiro.NaoDefinido)
    {
        return Execucao(db =>
        {
            var query = ObterQueryParceiros(db);
            // Stored values are normalised to 11 digits for individuals and 14 for companies. For
            // example, "123.456.789-0" becomes "1234567890" and is padded to "01234567890" before
            // it is compared.
            var resultado = query.Where(p => p.PessoaFisica
                                             ? p.CpfCnpj.Replace(".", "").Replace("-", "")
                                                   .Replace("/", "").PadLeft(11, '0').Substring(0, 11) ==
                                               cnpj.RemovaSimbolos()
                                             : p.CpfCnpj.Replace(".", "").Replace("-", "").Replace("/", "")
                                                   .PadLeft(14, '0').Substring(0, 14) ==
                                               cnpj.RemovaSimbolos()).ToList();

            // A partner of any type is accepted only for NaoDefinido. If nothing matches, the
            // default of Parceiro is returned.
            return tipoDeParceiro == TipoDeParceiro.NaoDefinido
                ? resultado.FirstOrDefault()
                : resultado.FirstOrDefault(c => c.TipoDeParceiro == tipoDeParceiro);
        });
    }

    /// <summary>
    /// Inputs with exactly 11 characters are treated as CPFs and all others as CNPJs. The stored
    /// CNPJ is cut to tamanhoDocumentoPj characters, so 8 compares only the root.
    /// </summary>
    public List<Parceiro> Obter(List<string> documentos, int tamanhoDocumentoPj, TipoDeParceiro tipoDeParceiro = TipoDeParceiro.NaoDefinido, Expression<Func<Parceiro, bool>> expressao = null, bool usarCnpjRaizNoDda = false)
    {
        return Execucao(db =>
        {
            var parceiros = new List<Parceiro>();
            var paginado = 0;
            var totalDeRegistros = documentos.Count;
            while (paginado < totalDeRegistros)
            {
                // With 2500 documents the loop runs three batches of 1000, 1000 and 500. A partner
                // that matches documents in more than one batch is added once per batch.
                var docsProcessar = documentos.Skip(paginado).Take(1000).ToList();
                paginado += docsProcessar.Count;
                var documentosPf = docsProcessar.Where(x => x.Length == 11).ToList();
                var documentosPj = docsProcessar.Where(x => x.Length != 11).Select(x =>
                {
                    // With the root flag set, each CNPJ input is cut to its first 8 characters,
                    // and Distinct removes repeated roots within the batch.
                    return usarCnpjRaizNoDda ? x.Substring(0, 8) : x;
                }).Distinct().ToList();
                
                if (!documentosPf.Any() && !documentosPj.Any()) continue;
               
                var query = ObterQueryParceiros(db);
                query = query.Where(p => (documentosPf.Any() && p.PessoaFisica && documentosPf.Contains(p.CpfCnpj.Replace(".", "").Replace("-", "").Replace("/", "")
                        .PadLeft(11, '0').Substring(0, 11)))
                                         || (documentosPj.Any()
                                             && p.PessoaFisica == false
                                             && documentosPj.Contains(p.CpfCnpj
                                                 .Replace(".", "").Replace("-", "").Replace("/", "")
                                                 .PadLeft(14, '0').Substring(0, tamanhoDocumentoPj))));

                // The optional caller filter is added after the document match, so it can only
                // narrow that batch's result.
                if (expressao != null)
                    query = query.Where(expressao);

                parceiros.AddRange(query.ToList());
            }

            return parceiros;
        });
    }

    /// <summary>
    /// Matches by prefix (StartsWith) rather than by equality, using the query from
    /// ObterQueryCodigoParceiros.
    /// </summary>
    public List<Parceiro> ObterPorInscricao(List<string> documentos, string tipoParceiro, bool usarCnpjRaizNoDda = false)
    {
        return Execucao(db =>
        {
            var parceiros = new List<Parceiro>();
            var queryBase = ObterQueryCodigoParceiros(db);
            var paginado = 0;
            var totalDeRegistros = documentos.Count;
            while (paginado < totalDeRegistros)
            {
                var docsProcessar = documentos.Skip(paginado).Take(1000).ToList();
                paginado += docsProcessar.Count;

                // Inputs are cut to an 8-character root only when they are longer than 11
                // characters, so CPFs are always used whole. The HashSet removes duplicates within
                // the batch.
                var inscricoes = new HashSet<string>(docsProcessar.Select(x => { return (usarCnpjRaizNoDda && x.Length > 11) && x.Length >= 8 ? x.Substring(0, 8) : x; } ));

                bool temdocumentos = inscricoes.Any();

                if (!temdocumentos)
                    continue;

                // The simple query already gives the document with its symbols removed, so the
                // root "12345678" matches "12.345.678/0001-90" as well as "12345678000190".
                var query = queryBase
                    .Where(p => inscricoes.Any(x => p.CpfCnpj.StartsWith(x)));

                // A null or empty tipoParceiro leaves the partner type unfiltered.
                if (!string.IsNullOrEmpty(tipoParceiro))
                {
                    query = query.Where(p => p.CodigoDoTipoDeParceiro == tipoParceiro);
                }

                parceiros.AddRange(query.ToList());
            }
            
            return parceiros;
        });
    }

    /// <summary>
    /// Returns every partner from ObterQueryParceiros, ordered by Nome.
    /// </summary>
    public IEnumerable<Parceiro> ObterListaCombo()
    {
        return Obter<IEnumerable<Parceiro>>(db => ObterQueryParceiros(db)
            .OrderBy(p => p.Nome));
    }
}
