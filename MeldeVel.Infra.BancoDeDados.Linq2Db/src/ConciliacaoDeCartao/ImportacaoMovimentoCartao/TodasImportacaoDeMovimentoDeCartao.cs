/*
 * Stores and queries card movement import records in the logged-in company's database through
 * LinqToDB. Every public operation passes _empresaLogada.CompanyDb to the base repository's
 * Executar, IncluirComIdentity, Remover or Atualizar, so each call runs against the current
 * company's database. DefinirExtrutura maps the entity to the prefixed table name, and each query
 * repeats that name through TableName. Filter objects are merged into a single AND expression
 * before the filtered query runs.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao
{
    using global::MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
    using global::MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;
    using global::MeldeVel.Dominio.ContextoDaAplicacao;
    using global::MeldeVel.Dominio.Integridade;
    using global::MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
    using global::MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtros;
    using LinqToDB;
    using LinqToDB.Mapping;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    public class TodasImportacaoDeMovimentoDeCartao : Repositorio<ImportacaoDeMovimentoDeCartao>, ITodasImportacaoDeMovimentoDeCartao
    {
        private readonly IEmpresaLogada _empresaLogada;
        /// <summary>
        /// Computed once per instance and used both by the mapping and by every query, so the two
        /// always point at the same table.
        /// </summary>
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ImportacaoDeMovimentoDeCartao");

        public TodasImportacaoDeMovimentoDeCartao(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            // Linhas and the enum-typed properties are ignored, so they are not mapped as columns,
            // and Codigo is the identity primary key that the database fills on insert.
            fluentMappingBuilder
                .Entity<ImportacaoDeMovimentoDeCartao>()
                .HasTableName(_nomeDaTabela)
                .Ignore(c => c.Linhas)
                .Ignore(c => c.StatusEnum)
                .Ignore(c => c.TipoDeConciliacaoEnum)
                .Ignore(c => c.TipoDeProcessamentoEnum)
                .Property(c => c.Codigo)
                .IsPrimaryKey()
                .IsIdentity();
        }

        public int Incluir(ImportacaoDeMovimentoDeCartao importacaoDeMovimento)
        {
            // IncluirComIdentity returns the generated Codigo. Convert.ToInt32 turns it into an
            // int and throws if the value is outside the int range.
            var identity = IncluirComIdentity(_empresaLogada.CompanyDb, importacaoDeMovimento);
            return Convert.ToInt32(identity);
        }

        public bool ExisteMovimentoComNomeDeArquivoEConsolidador(string consolidadorCodigo, string fileName)
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                // Counts the rows instead of loading them. A row matches only when both the
                // consolidator code and the file name are equal.
                var contagem = ObterTabela(db).TableName<ImportacaoDeMovimentoDeCartao>(_nomeDaTabela)
                    .Count(x => x.ConsolidadorCodigo == consolidadorCodigo && x.NomeDoArquivo == fileName);

                return contagem > 0;
            });
        }

        public ImportacaoDeMovimentoDeCartao ObterPor(int codigo)
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var importacao = ObterTabela(db)
                                    .TableName<ImportacaoDeMovimentoDeCartao>(_nomeDaTabela)
                                    .Where(x => x.Codigo == codigo);

                // Returns null when no row has this code.
                return importacao.FirstOrDefault();
            });
        }

        public List<ImportacaoDeMovimentoDeCartao> ObterPor(List<int> codigos)
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var importacao = ObterTabela(db)
                                    .TableName<ImportacaoDeMovimentoDeCartao>(_nomeDaTabela)
                                    .Where(x => codigos.Contains(x.Codigo));

                return importacao.ToList();
            });
        }

        public List<ImportacaoDeMovimentoDeCartao> ObterTodas()
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var importacoes = ObterTabela(db).TableName<ImportacaoDeMovimentoDeCartao>(_nomeDaTabela);

                return importacoes.ToList();
            });
        }

        public void Remover(ImportacaoDeMovimentoDeCartao importacaoDeMovimento)
        {
            Remover(_empresaLogada.CompanyDb, new[] { importacaoDeMovimento });
        }

        public void Atualizar(ImportacaoDeMovimentoDeCartao importacaoDeMovimento)
        {
            Atualizar(_empresaLogada.CompanyDb, new[] { importacaoDeMovimento });
        }

        public List<ImportacaoDeMovimentoDeCartao> ObterPor(params IFiltraImportacaoDeMovimentoDeCartao[] filtros)
        {
            // Built before the database call. A null result means no filter produced an
            // expression, and the query then returns every row.
            var expressionParaFiltro = MontaExpressaoDeFiltroParaConciliacao(filtros);

            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var importacao = ObterTabela(db).TableName<ImportacaoDeMovimentoDeCartao>(_nomeDaTabela);

                if (expressionParaFiltro != null)
                    return importacao.Where(expressionParaFiltro).ToList();

                return importacao.ToList();
            });
        }

        private static Expression<Func<ImportacaoDeMovimentoDeCartao, bool>> MontaExpressaoDeFiltroParaConciliacao(params IFiltraImportacaoDeMovimentoDeCartao[] filtros)
        {
            Expression<Func<ImportacaoDeMovimentoDeCartao, bool>> expressao = null;

            foreach (var filtro in filtros)
            {
                // Each filter is cast to the concrete FiltraImportacaoDeMovimentoDeCartao, so any
                // other implementation throws InvalidCastException. Filters that return a null
                // expression are skipped. For filters A, null and C, the result is A AND C. An
                // empty array leaves the result null.
                var expressaoDoFiltro = ((FiltraImportacaoDeMovimentoDeCartao)filtro).ObterExpressaoLambdaParaFiltro();

                if (expressaoDoFiltro != null)
                    expressao = expressao != null ? expressao.CombinarComAClausulaAnd(expressaoDoFiltro) : expressaoDoFiltro;
            }

            return expressao;
        }

        public Dictionary<string, List<string>> ObterArquivosImportados(string consolidador, DateTime dataOperacaoInicio, DateTime dataOperacaoFim)
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var importacao = ObterTabela(db)
                                    .TableName<ImportacaoDeMovimentoDeCartao>(_nomeDaTabela)
                                    .Where(x => consolidador.Contains(x.ConsolidadorCodigo) && x.DataDoArquivo >= dataOperacaoInicio && x.DataDoArquivo <= dataOperacaoFim);

                // Only the layout and file name are read from the database. AsEnumerable moves the
                // grouping into memory. The result maps each layout to its file names in the order
                // the rows came back, and duplicate names are kept.
                var dict = importacao
                    .Select(x => new { x.LayoutDoArquivo, x.NomeDoArquivo })
                    .AsEnumerable()
                    .GroupBy(x => x.LayoutDoArquivo)
                    .ToDictionary(g => g.Key, g => g.Select(c => c.NomeDoArquivo).ToList());

                return dict;
            });
        }
    }
}
