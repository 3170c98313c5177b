/*
 * Reads business-partner contacts from the OCPR table through linq2db and adds new contacts
 * through the SAP Business One DI API. Every read runs inside Executar against the logged-in
 * company's database and builds one of two contact-and-partner join queries. Callers may narrow
 * those queries with filter expressions, which are combined with AND. The API variant also adds a
 * synthetic contact row for each partner that has no contacts. Writes open a transaction scope,
 * load the partner as a COM BusinessPartners object, fill a contact line, update, reload to read
 * the assigned internal code, and then release the COM object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB;
using LinqToDB.Mapping;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;

public class TodosOsParceiroContato : Repositorio<ParceiroContato>, ITodosOsParceiroContato
{
    /// <summary>
    /// Used only by Incluir, which creates its own transaction scope from it; the reads go through
    /// the base Executar instead.
    /// </summary>
    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IEmpresaLogada _empresaLogada;
    /// <summary>
    /// This and _usuarioConectado are handed to the transaction scope to obtain the DI API Company
    /// for the connected SAP company and user.
    /// </summary>
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;

    public TodosOsParceiroContato(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, IEmpresaDoSapConectada empresaDoSapConectada, IUsuarioConectado usuarioConectado, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _controleDeTransacao = controleDeTransacao;
        _empresaLogada = empresaLogada;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
    }

    /// <summary>
    /// ParceiroNome and NomeDoContato are excluded from the column mapping; ParceiroNome is filled
    /// from the joined partner row in the projections below.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<ParceiroContato>()
            .Ignore(c => c.ParceiroNome)
            .HasTableName("OCPR")
            .Ignore(p => p.NomeDoContato)
            .Property(p => p.Codigo).HasColumnName("CntctCode").IsPrimaryKey()
            .Property(p => p.ParceiroCodigo).HasColumnName("CardCode")
            .Property(p => p.PrimeiroNome).HasColumnName("FirstName")
            .Property(p => p.SegundoNome).HasColumnName("MiddleName")
            .Property(p => p.SobrenomeNome).HasColumnName("LastName")
            .Property(p => p.CnpjCpfAutorizado).HasColumnName("U_TX_IdFiscalAut")
            .Property(p => p.BeneficiarioPagamento).HasColumnName("U_EhBeneficPag")
            .Property(p => p.Email).HasColumnName("E_MailL")
            .Property(p => p.Telefone1).HasColumnName("Tel1")
            .Property(p => p.Telefone2).HasColumnName("Tel2")
            .Property(p => p.Nome).HasColumnName("Name")          
            .Property(p => p.Celular).HasColumnName("Cellolar");
    }

    public ParceiroContato ObterPor(int codigo, string bancoDeDados)
    {
        return Executar(_empresaLogada.CompanyDb, (db) =>
        {
            var query = ObterQueryParceiroContato(db);

            // Codigo is mapped as the primary key, so at most one row matches; the result is null
            // when none does.
            return query.FirstOrDefault(s => s.Codigo == codigo);
        });
    }

    public List<ParceiroContato> ObterTodosPor(List<string> parceirosCodigo, bool beneficiarioPagemento = true, string bancoDeDados = null)
    {
        return Executar(_empresaLogada.CompanyDb, (db) =>
        {
            var query = ObterQueryParceiroContato(db);

            // When beneficiarioPagemento is true, only beneficiary contacts pass; when it is
            // false, the second clause is always true, so every contact of the listed partners is
            // returned. An empty code list matches no rows.
            return query.Where(s => parceirosCodigo.Contains(s.ParceiroCodigo) && (s.BeneficiarioPagamento == beneficiarioPagemento || beneficiarioPagemento == false)).ToList();

        });

    }

    public List<ParceiroContato> ObterPor(List<string> parceirosCodigo, string bancoDeDados = null)
    {
        return Executar(_empresaLogada.CompanyDb, (db) =>
        {
            var query = ObterQueryParceiroContato(db);

            return query.Where(s => parceirosCodigo.Contains(s.ParceiroCodigo)).ToList();

        });

    }

    public List<ParceiroContato> ObterPor(List<int> codigosContatos, string bancoDeDados = null)
    {
        return Executar(_empresaLogada.CompanyDb, (db) =>
        {
            var query = ObterQueryParceiroContato(db);

            // Unlike the string-list overload, this one keeps only contacts flagged as payment
            // beneficiaries.
            return query.Where(s => codigosContatos.Contains(s.Codigo) && s.BeneficiarioPagamento).ToList();

        });

    }

    public List<ParceiroContato> ObterPor(params IFiltroParceiroContato[] filtros)
    {
        Expression<Func<ParceiroContato, bool>> todosOsFiltros = ObterExpressaoDeFiltro(filtros);

        return Executar(_empresaLogada.CompanyDb, (db) =>
        {
            var query = ObterQueryParceiroContato(db);
            // A null expression means the array was empty or no filter produced an expression, so
            // every contact is returned.
            return todosOsFiltros == null
                ? query.ToList()
                : query.Where(todosOsFiltros).ToList();
        });
    }

    private IQueryable<ParceiroContato> ObterQueryParceiroContato(DataConnection db)
    {
        var tabelaContato = ObterTabela(db);
        var tabelaParceiro = ObterTabela<Parceiro>(db);

        // The inner join drops contacts whose CardCode has no partner row. For each phone field,
        // the contact's value is used when it is not null, and otherwise the partner's value is
        // used.
        var contatosEParceiros = tabelaContato.InnerJoin(tabelaParceiro, (contato, parceiro) => contato.ParceiroCodigo == parceiro.Codigo, (contato, parceiro) => new { contato, parceiro })
            .Select(contato => new ParceiroContato()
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
                Telefone1 = contato.contato.Telefone1 ?? contato.parceiro.Telefone1,
                Telefone2 = contato.contato.Telefone2 ?? contato.parceiro.Telefone2,
                Celular = contato.contato.Celular ?? contato.parceiro.Celular,
                CodigoDoTipoDeParceiro = contato.parceiro.CodigoDoTipoDeParceiro,
            });

        return contatosEParceiros;
    }

    public List<ParceiroContato> ObterContatoParaApiPor(params IFiltroParceiroContato[] filtros)
    {
        Expression<Func<ParceiroContato, bool>> todosOsFiltros = ObterExpressaoDeFiltro(filtros);

        return Executar(_empresaLogada.CompanyDb, (db) =>
        {
            // Filters are applied after the union, so they see the synthetic partner-only rows as
            // well as real contacts.
            var query = ObterQueryParceiroContatoParaApi(db);
            return todosOsFiltros == null
                ? query.ToList()
                : query.Where(todosOsFiltros).ToList();
        });
    }

    private IQueryable<ParceiroContato> ObterQueryParceiroContatoParaApi(DataConnection db)
    {
        var tabelaContato = ObterTabela(db);
        var tabelaParceiro = ObterTabela<Parceiro>(db);

        // Same projection and phone fallback as ObterQueryParceiroContato, written with Join
        // instead of InnerJoin.
        var contatosEParceiros = tabelaContato.Join(tabelaParceiro, contato => contato.ParceiroCodigo, parceiro => parceiro.Codigo, (contato, parceiro) =>
                new ParceiroContato()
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
                    Telefone1 = contato.Telefone1 ?? parceiro.Telefone1,
                    Telefone2 = contato.Telefone2 ?? parceiro.Telefone2,
                    Celular = contato.Celular ?? parceiro.Celular,
                    CodigoDoTipoDeParceiro = parceiro.CodigoDoTipoDeParceiro
                });

        // GroupJoin with Any() == false keeps only partners that have zero contact rows. Each such
        // partner becomes one row whose Codigo stays at its default 0, with the company name used
        // for Nome, PrimeiroNome and ParceiroNome.
        var contatosSemCadastroDeContatoEParceiro = tabelaParceiro.GroupJoin(tabelaContato, parceiro => parceiro.Codigo, contato => contato.ParceiroCodigo, (parceiro, contatosDoParceiro) => new { parceiro, contatosDoParceiro })
            .Where(h => h.contatosDoParceiro.Any() == false)
            .Select(contatosParceiros => new ParceiroContato()
            {
                Nome = contatosParceiros.parceiro.RazaoSocial,
                ParceiroCodigo = contatosParceiros.parceiro.Codigo,
                ParceiroNome = contatosParceiros.parceiro.RazaoSocial,
                PrimeiroNome = contatosParceiros.parceiro.RazaoSocial,
                Email = contatosParceiros.parceiro.Email,
                Telefone1 = contatosParceiros.parceiro.Telefone1,
                Telefone2 = contatosParceiros.parceiro.Telefone2,
                Celular = contatosParceiros.parceiro.Celular,
                CodigoDoTipoDeParceiro = contatosParceiros.parceiro.CodigoDoTipoDeParceiro
            });

        // Union removes identical rows. The two sets cannot overlap, because one holds partners
        // with contacts and the other partners without.
        return contatosEParceiros.Union(contatosSemCadastroDeContatoEParceiro);
    }

    /// <summary>
    /// Folds the filters left to right: the first non-null expression starts the result, and each
    /// later one is joined with AND. For example, if the second of three filters returns null, the
    /// result is first AND third. Returns null if no filter yields an expression.
    /// </summary>
    private static Expression<Func<ParceiroContato, bool>> ObterExpressaoDeFiltro(params IFiltroParceiroContato[] filtros)
    {
        Expression<Func<ParceiroContato, bool>> todosOsFiltros = null;

        foreach (var filtro in filtros)
        {
            var expressaoDeFiltro = filtro.ObterExpressaoLambdaParaFiltro();

            if (expressaoDeFiltro != null)
                todosOsFiltros = todosOsFiltros is not null
                    ? todosOsFiltros.CombinarComAClausulaAnd(expressaoDeFiltro)
                    : expressaoDeFiltro;
        }

        return todosOsFiltros;
    }

    public int Incluir(ParceiroContato parceiroContato)
    {
        // The scope is disposed on exit. Complete is reached only after a successful update, so
        // any exception leaves the scope without completing it.
        using (var controleDeTransacao = _controleDeTransacao.Crie())
        {
            BusinessPartners parceiro = null;

            var sapSboCompany = controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);

            try
            {
                parceiro = (BusinessPartners)sapSboCompany.GetBusinessObject(BoObjectTypes.oBusinessPartners);

                // GetByKey loads the partner by CardCode into the COM object; a false result stops
                // the insert before anything is changed.
                if (parceiro.GetByKey(parceiroContato.ParceiroCodigo) == false)
                {
                    throw new Exception($"Parceiro não foi encontrado com o código [${parceiroContato.ParceiroCodigo}]");
                }

                // When the current contact line has InternalCode -1, that line is filled in place;
                // otherwise Add appends a new line to write into.
                var isAdd = parceiro.ContactEmployees.InternalCode == -1;

                if (!isAdd) parceiro.ContactEmployees.Add();

                // The last index is the line just added or reused. For example, with three saved
                // contacts, Add makes Count 4, so index 3 is written.
                var codigoDaLinha = parceiro.ContactEmployees.Count - 1;

                parceiro.ContactEmployees.SetCurrentLine(codigoDaLinha);

                parceiro.ContactEmployees.Name = parceiroContato.Nome;
                parceiro.ContactEmployees.FirstName = parceiroContato.PrimeiroNome;
                parceiro.ContactEmployees.MiddleName = parceiroContato.SegundoNome;
                parceiro.ContactEmployees.LastName = parceiroContato.SobrenomeNome;
                parceiro.ContactEmployees.E_Mail = parceiroContato.Email;
                // Besides filling the contact line, this also sets the partner's contact-person
                // field to the new contact's name.
                parceiro.ContactPerson = parceiroContato.Nome;
                parceiro.ContactEmployees.UserFields.Fields.Item("U_TX_IdFiscalAut").Value = parceiroContato.CnpjCpfAutorizado;
                // The boolean flag is converted with To<int>() and stored as the text of that
                // number in the user field.
                parceiro.ContactEmployees.UserFields.Fields.Item("U_EhBeneficPag").Value = parceiroContato.BeneficiarioPagamento.To<int>().ToString();

                // Update returns a nonzero code on failure; the company's last error code and
                // description become the exception message.
                if (parceiro.Update() != 0)
                    throw new Exception($"{sapSboCompany.GetLastErrorCode()} - {sapSboCompany.GetLastErrorDescription()}");

                // The partner is reloaded so the line at the same index reflects the saved data,
                // whose InternalCode is returned as the new contact's code.
                parceiro.GetByKey(parceiroContato.ParceiroCodigo);

                parceiro.ContactEmployees.SetCurrentLine(codigoDaLinha);

                controleDeTransacao.Complete();

                return parceiro.ContactEmployees.InternalCode;
            }
            finally
            {
                // Runs whether the update succeeded or threw, releasing the COM object obtained
                // from GetBusinessObject.
                if (parceiro != null) Marshal.ReleaseComObject(parceiro);
            }
        }
    }

    public ParceiroContato ObterPor(string contatoId, string parceiroCodigo, string bancoDeDados = null)
    {
        return Executar(_empresaLogada.CompanyDb, (db) =>
        {
            var query = ObterQueryParceiroContato(db);

            // Matches the contact by its Name column compared with contatoId, together with the
            // partner code. If several contacts share that name, FirstOrDefault returns one of
            // them; if none match, it returns null.
            return query.FirstOrDefault(c => c.Nome == contatoId && c.ParceiroCodigo == parceiroCodigo);
        });
    }
}
