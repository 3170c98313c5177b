/*
 * Reads a company's bank accounts, each paired with the name of its ledger account. ObterQuery
 * builds one shared query, not yet run, that left-joins the account table to the ledger accounts
 * and projects the result. Each public reader passes a database name to Executar, builds that
 * query inside the callback, adds its own Where and runs it there with ToList. Filters apply to
 * the projected shape, so they compare the same values the caller receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.DetalhesDaEmpresa
{
    public class TodasAsContasBancariasDaEmpresa : Repositorio<ContaBancariaDaEmpresa>, ITodasAsContasBancariasDaEmpresa,
        ITodasListaDeSelecao<ContaBancariaDaEmpresa>
    {
        /// <summary>
        /// Supplies the default database name, CompanyDb, for every reader; only ObterPor can be
        /// given another one.
        /// </summary>
        private readonly IEmpresaLogada _empresaLogada;
        
        public TodasAsContasBancariasDaEmpresa(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
        }
        
        /// <summary>
        /// Adds no fluent mappings of its own.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            
        }
        
        public List<ContaBancariaDaEmpresa> ObterTodas()
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var consulta = ObterQuery(db);
                return consulta.ToList();
            });
        }

        private IQueryable<ContaBancariaDaEmpresa> ObterQuery(DataConnection db)
        {
            // A left join keeps accounts whose ContaContabil has no match by Codigo; for those,
            // ContaContabilNome comes back null instead of the account being dropped.
            var consulta = ObterTabela(db).LeftJoin(
                ObterTabela<ContaContabilDoSap>(db),
                (conta, contacontab) => conta.ContaContabil == contacontab.Codigo,
                (conta, contacontab) => new
                {
                    conta,
                    contacontab
                });

            var query = consulta.Select(
                contas => new ContaBancariaDaEmpresa
                {
                    CodigoDoBanco = contas.conta.CodigoDoBanco,
                    CodigoDoPais = contas.conta.CodigoDoPais,
                    NumeroDaAgencia = contas.conta.NumeroDaAgencia.Trim(),
                    DigitoVerificadoDaAgencia = contas.conta.DigitoVerificadoDaAgencia,
                    NumeroDaConta = contas.conta.NumeroDaConta.Trim(),
                    DigitoVerificadoDaConta = contas.conta.DigitoVerificadoDaConta,
                    NomeDaConta = contas.conta.NomeDaConta,
                    ContaContabil = contas.conta.ContaContabil,
                    ContaContabilNome = contas.contacontab.Nome,
                    ContaContabilProvisoria = contas.conta.ContaContabilProvisoria,
                    Operacao = contas.conta.Operacao,
                    ContaBancariaId = contas.conta.ContaBancariaId
                });
            return query;
        }

        public List<ContaBancariaDaEmpresa> ObterPorPais(string codigoDoPais)
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var consulta = ObterQuery(db);
                // Compares the projected country code, so only exact matches of codigoDoPais are
                // kept.
                return consulta.Where(c => c.CodigoDoPais == codigoDoPais).ToList();
            });
        }

        public List<ContaBancariaDaEmpresa> ObterPorBanco(string codigoDoPais, string codigoDoBanco)
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var consulta = ObterQuery(db);
                return consulta.Where(c => c.CodigoDoPais == codigoDoPais && c.CodigoDoBanco == codigoDoBanco).ToList();
            });
        }
        
        public List<ContaBancariaDaEmpresa> ObterTodasPor(List<string> codigoDosBancos)
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var consulta = ObterQuery(db);
                // Contains becomes a membership test over the list; an empty list matches no
                // account, so the result is empty.
                return consulta.Where(c => codigoDosBancos.Contains(c.CodigoDoBanco)).ToList();
            });
        }

        public List<ContaBancariaDaEmpresa> ObterPor(string campoDePesquisa, string valorParaPesquisa,
            List<CondicaoListaDeSelecao>? condicaoLista = null, string? bancoDeDados = null)
        {
            bancoDeDados ??= _empresaLogada.CompanyDb;
            // ObterExpressao turns the field name, value and optional conditions into a filter; a
            // null result means no filter, and every account in the chosen database is returned.
            Expression<Func<ContaBancariaDaEmpresa, bool>>? expressao =
                ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista);
            return Executar(bancoDeDados, db =>
            {
                var consulta = ObterQuery(db);
                return expressao != null ? consulta.Where(expressao).ToList() : consulta.ToList();
            });
        }
    }
}
