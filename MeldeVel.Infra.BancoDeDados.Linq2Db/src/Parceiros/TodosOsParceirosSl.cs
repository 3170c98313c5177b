/*
 * Looks up partners from lists of CPF/CNPJ documents. Both methods run inside a single
 * ExecutarBancoDeDados call and walk the input in pages of up to 1,000 entries, running one query
 * per page and appending its rows to a shared result list. The first method compares normalized
 * stored documents for exact equality and accepts an optional extra predicate. The second matches
 * stored documents by prefix and can filter by partner type code. When the UsarCnpjRaizNoDda flag
 * is set, both compare CNPJs by their first 8 characters (the root).
 */
using System.Linq.Expressions;

using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes.Strings;

using LinqToDB;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros
{
    public partial class TodosOsParceirosSl : Repositorio<Parceiro>, ITodosOsParceiros, ITodasListaDeSelecao<Parceiro>
    {
        public List<Parceiro> ObterPorListaDeDocumentos(
            List<string> documentos,
            Expression<Func<Parceiro, bool>>? expressao = default
        )
        {
            // Counts how many input documents have been consumed so far; the loop inside the
            // lambda stops once it reaches the input count, so an empty input list runs no query.
            int paginado = 0;

            bool usarCnpjRaizNoDda = this.ConfiguracaoFlags.UsarCnpjRaizNoDda;

            // With the flag set, CNPJs compare on their first 8 digits, e.g. "12345678000190"
            // becomes "12345678", so every branch of that root matches.
            int tamanhoDocumentoPj = usarCnpjRaizNoDda ? 8 : 14;

            int totalDeRegistros = documentos.Count;

            List<Parceiro> listaDeParceiros =
            [
                .. ExecutarBancoDeDados(db =>
                {
                    List<Parceiro> lista = [];

                    while (paginado < totalDeRegistros)
                    {
                        // Paging bounds each Contains list; 2,500 documents become pages of 1,000,
                        // 1,000 and 500.
                        List<string> documentosPaginados = [.. documentos.Skip(paginado).Take(1_000)];

                        paginado += documentosPaginados.Count;

                        // Entries that neither EhCpf nor EhCnpj accept are dropped and never reach
                        // the query.
                        List<string> documentosPf = [.. documentosPaginados.Where(i => i.EhCpf())];

                        List<string> documentosPj =
                        [
                            .. documentosPaginados
                                .Where(i => i.EhCnpj())
                                .Select(x => usarCnpjRaizNoDda ? x.Substring(0, 8) : x)
                                .Distinct(),
                        ];

                        IQueryable<Parceiro> parceiros = ObterQueryParceiros(db);

                        // The stored value is stripped of '.', '-' and '/' and left-padded with
                        // zeros, so "123.456.789-09" compares as "12345678909"; for companies the
                        // padded 14 digits are cut to the root length chosen above.
                        parceiros = parceiros.Where(p =>
                            (
                                p.PessoaFisica
                                && documentosPf.Contains(
                                    p
                                        .CpfCnpj.Replace(".", "")
                                        .Replace("-", "")
                                        .Replace("/", "")
                                        .PadLeft(11, '0')
                                        .Substring(0, 11)
                                )
                            )
                            || (
                                !p.PessoaFisica
                                && documentosPj.Contains(
                                    p
                                        .CpfCnpj.Replace(".", "")
                                        .Replace("-", "")
                                        .Replace("/", "")
                                        .PadLeft(14, '0')
                                        .Substring(0, tamanhoDocumentoPj)
                                )
                            )
                        );

                        // The caller's predicate is ANDed after the document filter.
                        if (expressao is not null)
                            parceiros = parceiros.Where(expressao);

                        lista.AddRange(parceiros.ToList());
                    }

                    return lista;
                }),
            ];

            return listaDeParceiros;
        }

        public List<Parceiro> ObterPorListaDeCodigos(
            List<string> documentos,
            string? tipoParceiro = default
        )
        {
            int paginado = 0;

            bool usarCnpjRaizNoDda = this.ConfiguracaoFlags.UsarCnpjRaizNoDda;

            int totalDeRegistros = documentos.Count;

            List<Parceiro> listaDeParceiros = ExecutarBancoDeDados(db =>
            {
                // Cria a consulta base FORA do loop
                var query = ObterQueryCodigoParceiros(db);

                List<Parceiro> resultadoAcumulado = [];
                while (paginado < totalDeRegistros)
                {
                    // Captura os documentos da página ATUAL de forma isolada
                    List<string> documentosPaginados = [.. documentos.Skip(paginado).Take(1_000)];

                    paginado += documentosPaginados.Count;

                    // With the flag, inputs longer than 11 characters (CNPJs) are cut to 8, while
                    // 11-character CPFs stay whole; the set drops repeats within the page.
                    var inscricoes = new HashSet<string>(documentosPaginados
                        .Select(x => usarCnpjRaizNoDda && x.Length > 11 && x.Length >= 8 ? x.Substring(0, 8) : x));

                    // Filtra e executa no banco
                    bool existeInscricoes = inscricoes.Any();

                    if (!existeInscricoes)
                        continue;

                    // Matches by prefix against the stored CpfCnpj as it is, with no punctuation
                    // removed.
                    var parceirosDaPagina = query.Where(p => inscricoes.Any(x => p.CpfCnpj.StartsWith(x)));

                    // A null or empty type code applies no type filter.
                    if (!string.IsNullOrEmpty(tipoParceiro))
                        parceirosDaPagina = parceirosDaPagina.Where(p => p.CodigoDoTipoDeParceiro == tipoParceiro);

                    resultadoAcumulado.AddRange(parceirosDaPagina.ToList());
                }

                return resultadoAcumulado;
            });

            return listaDeParceiros;
        }
    }
}
