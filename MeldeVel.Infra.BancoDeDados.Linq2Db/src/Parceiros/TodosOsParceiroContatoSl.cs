/*
 * Reads business partner contacts from the OCPR table with LINQ to DB and creates new ones through
 * the Service Layer API. Every read runs through the base class's Executar against the logged
 * company's database. It builds its query from one of two private queries that join each contact
 * to its partner to fill the partner name. Filters passed as IFiltroParceiroContato are folded
 * into one AND expression before the query runs. Incluir sends a PATCH to the partner and then
 * reads the database back by name to find the code the new contact received.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using global::MeldeVel.Dominio.ContextoDaAplicacao;
    using global::MeldeVel.Dominio.Integridade;
    using global::MeldeVel.Dominio.Parceiros;
    using global::MeldeVel.Dominio.Parceiros.Filtros;
    using global::MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
    using global::MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;
    using global::MeldeVel.Infra.Tipos.Extensoes;
    using global::LinqToDB;
    using global::LinqToDB.Mapping;

    using SimpleJson;

    /// <summary>
    /// Repository for ParceiroContato. The Repositorio base provides the Executar, ObterTabela and
    /// DefinirExtrutura hooks used below, and ITodosOsParceiroContato is the contract that callers
    /// use.
    /// </summary>
    public class TodosOsParceiroContatoSl : global::MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.Repositorio<ParceiroContato>, ITodosOsParceiroContato
    {
        /// <summary>
        /// Its CompanyDb value is passed to every Executar call, so all queries target the logged
        /// company's database.
        /// </summary>
        private readonly IEmpresaLogada _empresaLogada;

        /// <summary>
        /// Used only by Incluir to reach the BusinessPartners endpoint.
        /// </summary>
        private readonly IServiceLayerApi _serviceLayerApi;

        public TodosOsParceiroContatoSl(
            IControleDeTransacao controleDeTransacao,
            IEmpresaLogada empresaLogada,
            IServiceLayerApi serviceLayerApi,
            MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
            _serviceLayerApi = serviceLayerApi;
        }

        /// <summary>
        /// ParceiroNome and NomeDoContato are ignored because they have no column in OCPR.
        /// ParceiroNome is filled instead by the join in the query builders. CntctCode is the
        /// primary key, and Codigo is matched against it by the lookups below.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            fluentMappingBuilder.Entity<ParceiroContato>()
                .Ignore(c => c.ParceiroNome)
                .HasTableName("OCPR")
                .Ignore(p => p.NomeDoContato)
                .Property(p => p.Codigo)
                .HasColumnName("CntctCode")
                .IsPrimaryKey()
                .Property(p => p.ParceiroCodigo)
                .HasColumnName("CardCode")
                .Property(p => p.PrimeiroNome)
                .HasColumnName("FirstName")
                .Property(p => p.SegundoNome)
                .HasColumnName("MiddleName")
                .Property(p => p.SobrenomeNome)
                .HasColumnName("LastName")
                .Property(p => p.CnpjCpfAutorizado)
                .HasColumnName("U_TX_IdFiscalAut")
                .Property(p => p.BeneficiarioPagamento)
                .HasColumnName("U_EhBeneficPag")
                .Property(p => p.Email)
                .HasColumnName("E_MailL")
                .Property(p => p.Telefone1)
                .HasColumnName("Tel1")
                .Property(p => p.Telefone2)
                .HasColumnName("Tel2")
                .Property(p => p.Nome)
                .HasColumnName("Name")
                .Property(p => p.Celular)
                .HasColumnName("Cellolar");
        }

        /// <summary>
        /// Returns the first contact with this code, or null when none matches. Because the query
        /// is an inner join, a contact whose partner row is absent is not found either.
        /// </summary>
        public ParceiroContato ObterPor(int codigo, string bancoDeDados)
        {
            return Executar(
                _empresaLogada.CompanyDb,
                db =>
                    {
                        var consultaParceiroContato = ObterQueryParceiroContato(db);
                        return consultaParceiroContato.FirstOrDefault(s => s.Codigo == codigo);
                    });
        }

        /// <summary>
        /// With beneficiarioPagemento true, only contacts flagged as payment beneficiaries are
        /// returned. With false, the second half of the OR is always true, so every contact of the
        /// listed partners comes back. For example, partners [A, B] with the flag false return all
        /// contacts of A and B. An empty list matches no partner.
        /// </summary>
        public List<ParceiroContato> ObterTodosPor(List<string> parceirosCodigo, bool beneficiarioPagemento = true, string bancoDeDados = null)
        {
            return Executar(
                _empresaLogada.CompanyDb,
                db =>
                    {
                        var consultaParceiroContato = ObterQueryParceiroContato(db);
                        return consultaParceiroContato.Where(s => parceirosCodigo.Contains(s.ParceiroCodigo) && (s.BeneficiarioPagamento == beneficiarioPagemento || beneficiarioPagemento == false)).ToList();
                    });
        }

        /// <summary>
        /// Returns all contacts of the listed partners, whatever their beneficiary flag.
        /// </summary>
        public List<ParceiroContato> ObterPor(List<string> parceirosCodigo, string bancoDeDados = null)
        {
            return Executar(
                _empresaLogada.CompanyDb,
                db =>
                    {
                        var consultaParceiroContato = ObterQueryParceiroContato(db);
                        return consultaParceiroContato.Where(s => parceirosCodigo.Contains(s.ParceiroCodigo)).ToList();
                    });
        }

        /// <summary>
        /// Looks up by contact code rather than partner code, and always keeps only the rows marked
        /// as payment beneficiaries.
        /// </summary>
        public List<ParceiroContato> ObterPor(List<int> codigosContatos, string bancoDeDados = null)
        {
            return Executar(
                _empresaLogada.CompanyDb,
                db =>
                    {
                        var consultaParceiroContato = ObterQueryParceiroContato(db);
                        return consultaParceiroContato.Where(s => codigosContatos.Contains(s.Codigo) && s.BeneficiarioPagamento == true).ToList();
                    });
        }

        /// <summary>
        /// The filter expression is built outside the lambda and captured by it. When no filter
        /// yields an expression it stays null, and the whole joined query is returned unfiltered.
        /// </summary>
        public List<ParceiroContato> ObterPor(params IFiltroParceiroContato[] filtros)
        {
            var todosOsFiltros = ObterExpressaoDeFiltro(filtros);
            return Executar(
                _empresaLogada.CompanyDb,
                db =>
                    {
                        var consultaParceiroContato = ObterQueryParceiroContato(db);
                        return todosOsFiltros == null ? consultaParceiroContato.ToList() : consultaParceiroContato.Where(todosOsFiltros).ToList();
                    });
        }

        /// <summary>
        /// Shared query for the ObterPor overloads. It is returned as IQueryable, so callers' Where
        /// and FirstOrDefault calls are translated into the same SQL. It leaves
        /// CodigoDoTipoDeParceiro unset, unlike the API variant.
        /// </summary>
        private IQueryable<ParceiroContato> ObterQueryParceiroContato(DataConnection db)
        {
            var tabelaParceiroContato = ObterTabela(db);
            var tabelaParceiro = ObterTabela<Parceiro>(db);

            var totasAsColunasDeParceiroContato =
                tabelaParceiroContato.InnerJoin(
                    tabelaParceiro,
                    (contato, parceiro) => contato.ParceiroCodigo == parceiro.Codigo,
                    (contato, parceiro) => new { contato, parceiro });

            // Null phone columns become empty strings, so callers of these methods get non-null
            // phone values.
            var consultaParceiroContato =
                totasAsColunasDeParceiroContato.Select(
                    contato => new ParceiroContato
                                   {
                                       Codigo = contato.contato.Codigo,
                                       Nome = contato.contato.Nome,
                                       ParceiroCodigo = contato.contato.ParceiroCodigo,
                                       ParceiroNome = contato.parceiro.RazaoSocial,
                                       PrimeiroNome = contato.contato.PrimeiroNome,
                                       SegundoNome = contato.contato.SegundoNome,
                                       SobrenomeNome = contato.contato.SobrenomeNome,
                                       CnpjCpfAutorizado = contato.contato.CnpjCpfAutorizado,
                                       Email = contato.contato.Email,
                                       BeneficiarioPagamento = contato.contato.BeneficiarioPagamento,
                                       Telefone1 = contato.contato.Telefone1 ?? string.Empty,
                                       Telefone2 = contato.contato.Telefone2 ?? string.Empty,
                                       Celular = contato.contato.Celular ?? string.Empty
                                   });
            return consultaParceiroContato;
        }

        /// <summary>
        /// Uses the same filter folding as ObterPor(filtros), but runs over the API query. That
        /// query also contains synthetic rows for partners without contacts, so the filters apply
        /// to those rows as well.
        /// </summary>
        public List<ParceiroContato> ObterContatoParaApiPor(params IFiltroParceiroContato[] filtros)
        {
            var todosOsFiltros = ObterExpressaoDeFiltro(filtros);
            return Executar(
                _empresaLogada.CompanyDb,
                db =>
                {
                    var consultaParceiroContato = ObterQueryParceiroContatoParaApi(db);
                    return todosOsFiltros == null ? consultaParceiroContato.ToList() : consultaParceiroContato.Where(todosOsFiltros).ToList();
                });
        }

        /// <summary>
        /// Returns one row per real contact, plus one row for each partner that has no contact at
        /// all.
        /// </summary>
        private IQueryable<ParceiroContato> ObterQueryParceiroContatoParaApi(DataConnection db)
        {
            var tabelaParceiroContato = ObterTabela(db);
            var tabelaParceiro = ObterTabela<Parceiro>(db);

            // An ordinary key join, which behaves as an inner join. Unlike the shared query, it
            // also copies the partner type code.
            var totasAsColunasDeParceiroContato =
                tabelaParceiroContato.Join(
                    tabelaParceiro,
                    contato => contato.ParceiroCodigo,
                    parceiro => parceiro.Codigo,
                    (contato, parceiro) => new ParceiroContato
                                               {
                                                   Codigo = contato.Codigo,
                                                   Nome = contato.Nome,
                                                   ParceiroCodigo = contato.ParceiroCodigo,
                                                   ParceiroNome = parceiro.RazaoSocial,
                                                   PrimeiroNome = contato.PrimeiroNome,
                                                   SegundoNome = contato.SegundoNome,
                                                   SobrenomeNome = contato.SobrenomeNome,
                                                   CnpjCpfAutorizado = contato.CnpjCpfAutorizado,
                                                   Email = contato.Email,
                                                   BeneficiarioPagamento = contato.BeneficiarioPagamento,
                                                   Telefone1 = contato.Telefone1 ?? string.Empty,
                                                   Telefone2 = contato.Telefone2 ?? string.Empty,
                                                   Celular = contato.Celular ?? string.Empty,
                                                   CodigoDoTipoDeParceiro = parceiro.CodigoDoTipoDeParceiro
                                               });

            // Group join of partners to their contacts. The Any check keeps only partners with
            // zero contacts and turns each one into a contact built from partner data. Codigo is
            // left at its default, and the name fields take the company name. Phones are copied
            // without the empty-string replacement, so they may be null here.
            var contatosUnicosDosFornecedores = (from parceiro in tabelaParceiro
                                                 join contato in tabelaParceiroContato on parceiro.Codigo equals contato.ParceiroCodigo into contatosDoParceiro
                                                 where !contatosDoParceiro.Any()
                                                 select new ParceiroContato
                                                 {
                                                     Nome = parceiro.RazaoSocial,
                                                     ParceiroCodigo = parceiro.Codigo,
                                                     ParceiroNome = parceiro.RazaoSocial,
                                                     PrimeiroNome = parceiro.RazaoSocial,
                                                     Email = parceiro.Email,
                                                     Telefone1 = parceiro.Telefone1,
                                                     Telefone2 = parceiro.Telefone2,
                                                     Celular = parceiro.Celular,
                                                     CodigoDoTipoDeParceiro = parceiro.CodigoDoTipoDeParceiro
                                                 });

            // Union merges both sets and drops duplicate rows. Filters from ObterContatoParaApiPor
            // are applied after the union.
            return totasAsColunasDeParceiroContato.Union(contatosUnicosDosFornecedores);
        }

        /// <summary>
        /// Folds the filters left to right with CombinarComAClausulaAnd and skips any filter that
        /// returns no expression. For example, filters yielding A, null and B give A AND B. No
        /// filters, or only null ones, give null.
        /// </summary>
        private static System.Linq.Expressions.Expression<Func<ParceiroContato, bool>> ObterExpressaoDeFiltro(params IFiltroParceiroContato[] filtros)
        {
            System.Linq.Expressions.Expression<Func<ParceiroContato, bool>> todosOsFiltros = null;
            foreach (var filtro in filtros)
            {
                var filtroDoPrecoDeVenda = filtro.ObterExpressaoLambdaParaFiltro();
                if (filtroDoPrecoDeVenda != null)
                    todosOsFiltros = todosOsFiltros != null ? todosOsFiltros.CombinarComAClausulaAnd(filtroDoPrecoDeVenda) : filtroDoPrecoDeVenda;
            }

            return todosOsFiltros;
        }

        /// <summary>
        /// Adds a contact by PATCHing the partner with a ContactEmployees array of one item, and
        /// sets ContactPerson to the new contact's name. The generated code is not taken from the
        /// response. It is found afterwards by matching Name and partner code in the database, so
        /// the contact's Nome must identify it within its partner.
        /// </summary>
        public int Incluir(ParceiroContato parceiroContato)
        {
            var json = new JsonObject();
            var jsonArrayItens = new JsonObject();
            var jsonArray = new JsonArray();

            jsonArrayItens.AddNew("Name", parceiroContato.Nome);
            jsonArrayItens.AddNew("FirstName", parceiroContato.PrimeiroNome);
            jsonArrayItens.AddNew("MiddleName", parceiroContato.SegundoNome);
            jsonArrayItens.AddNew("LastName", parceiroContato.SobrenomeNome);
            jsonArrayItens.AddNew("E_Mail", parceiroContato.Email);
            jsonArrayItens.AddNew("U_TX_IdFiscalAut", parceiroContato.CnpjCpfAutorizado);
            // The flag is sent as the text of its int conversion, so true is sent as "1".
            jsonArrayItens.AddNew("U_EhBeneficPag", parceiroContato.BeneficiarioPagamento.To<int>().ToString());

            jsonArray.Add(jsonArrayItens);
            json.Add("ContactEmployees", jsonArray);
            json.AddNew("ContactPerson", parceiroContato.Nome);

            // The partner code is placed inside the quoted key of the BusinessPartners resource
            // path.
            var retorno = _serviceLayerApi.ObterServiceLayer(null).Request($@"BusinessPartners('{parceiroContato.ParceiroCodigo}')").PatchAsync(json);
            // Blocks until the PATCH finishes, so the lookup that follows can see the new contact.
            // A failed task surfaces here as an exception.
            retorno.Wait();

            var idContatoSap = ObterPor(parceiroContato.Nome, parceiroContato.ParceiroCodigo);
            return idContatoSap.Codigo;
        }

        /// <summary>
        /// Despite its name, contatoId is compared with the contact's Nome, not with its numeric
        /// code. Returns null when no contact of that partner has the name.
        /// </summary>
        public ParceiroContato ObterPor(string contatoId, string parceiroCodigo, string bancoDeDados = null)
        {
            return Executar(
                _empresaLogada.CompanyDb,
                db =>
                {
                    var consultaParceiroContato = ObterQueryParceiroContato(db);

                    return consultaParceiroContato.FirstOrDefault(c => c.Nome == contatoId && c.ParceiroCodigo == parceiroCodigo);
                });
        }
    }
}
