/*
 * Reads active branches (Filial) from the logged-in company's database, or from a database named
 * by the caller. Every public query goes through ObterQueryFilial, inside an Executar call that
 * receives the database name. ObterQueryFilial first reads the general parameters and then builds
 * a query that drops disabled branches and projects each row. That projection also fills in a
 * display name.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Filiais
{
    public class TodasAsFiliais : Repositorio<Filial>, ITodasAsFiliais, ITodasListaDeSelecao<Filial>
    {
        private readonly IEmpresaLogada _empresaLogada;
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodasAsFiliais(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, IBancoDeDadosAddon bancoDeDadosAddon, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

        public List<Filial> ObterPor(List<int> codigos)
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var query = ObterQueryFilial(db);

                return query.Where(x => codigos.Contains(x.Codigo)).ToList();
            });
        }

        public List<Filial> ObterTodas(string? bancoDeDados = null)
        {
            // A null argument falls back to the logged-in company's database.
            bancoDeDados ??= _empresaLogada.CompanyDb;

            return Executar(bancoDeDados, db =>
            {
                var query = ObterQueryFilial(db);

                return query.ToList();
            });
        }

        private IQueryable<Filial> ObterQueryFilial(DataConnection db)
        {
            // Runs immediately, before the branch query, against the add-on database. It reads
            // only the first parameter row. When there is none, a new ParametroGeral is used, so
            // its default OrigemNomeFilialEnum decides the display name.
            var configuracaoGeral = ObterTabela<ParametroGeral>(db, _bancoDeDadosAddon.BancoDeDados).FirstOrDefault() ?? new ParametroGeral();

            // Keeps only rows whose Desabilitada is exactly "N", and the alias is cut to its first
            // 255 characters inside the query. NomeDaEmpresa works as follows: NomeFantasia gives
            // the alias, NomeRazaoSocial gives NomeDaFilial, and any other value gives name and
            // alias joined with two spaces on each side of the dash. For example, with name
            // "Matriz" and alias "Centro", the other case yields "Matriz  -  Centro".
            var query = ObterTabela<Filial>(db).Where(fil => fil.Desabilitada == "N").Select(fil => new Filial
            {
                Codigo = fil.Codigo,
                NomeDaFilial = fil.NomeDaFilial,
                AliasName = fil.AliasName.Substring(0, 255),
                NomeDaEmpresa = configuracaoGeral.OrigemNomeFilialEnum == OrigemNomeFilialEnum.NomeFantasia ? fil.AliasName.Substring(0, 255) :
                                configuracaoGeral.OrigemNomeFilialEnum == OrigemNomeFilialEnum.NomeRazaoSocial ? fil.NomeDaFilial :
                                $"{fil.NomeDaFilial}  -  {fil.AliasName.Substring(0, 255)}",
                Cnpj = fil.Cnpj,
                Cpf = fil.Cpf,
                TipoDoEndereco = fil.TipoDoEndereco,
                Endereco = fil.Endereco,
                Numero = fil.Numero,
                Complemento = fil.Complemento,
                Bairro = fil.Bairro,
                Cep = fil.Cep,
                Cidade = fil.Cidade,
                Uf = fil.Uf,
                Desabilitada = fil.Desabilitada
            });

            return query;
        }

        public Filial ObterPor(int codigo)
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var query = ObterQueryFilial(db);

                // Yields null when the code does not exist or the branch is disabled, because the
                // filter has already been applied.
                return query.FirstOrDefault(s => s.Codigo == codigo);
            });
        }

        public Filial ObterPor(int codigo, string bancoDeDados)
        {
            // The parameter is declared non-nullable, but a null passed anyway still falls back to
            // the company database.
            bancoDeDados ??= _empresaLogada.CompanyDb;

            return Executar(bancoDeDados, db =>
            {
                var query = ObterQueryFilial(db);

                return query.FirstOrDefault(s => s.Codigo == codigo);
            });
        }

        public List<Filial> ObterSomenteComCnpjECpf()
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var query = ObterQueryFilial(db);

                // Keeps branches that have either a CNPJ or a CPF that is neither null nor empty.
                return query.Where(f => (f.Cnpj != null && f.Cnpj != "") || (f.Cpf != null && f.Cpf != "")).ToList();
            });
        }

        public List<Filial> ObterPor(string campoDePesquisa, string valorParaPesquisa, List<CondicaoListaDeSelecao>? condicaoLista = null, string? bancoDeDados = null)
        {
            var expressao = ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista);

            var baseDados = bancoDeDados ?? _empresaLogada.CompanyDb;

            return Executar(baseDados, db =>
            {
                var query = ObterQueryFilial(db);

                return expressao != null ? query.Where(expressao).ToList() : query.ToList();
            });
        }
    }
}
