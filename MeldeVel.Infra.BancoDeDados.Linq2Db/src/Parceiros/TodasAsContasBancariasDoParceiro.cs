/*
 * Reads and adds business partner bank accounts in OCRB, using the given database or, when the
 * name is null, the logged company's. Every read goes through ObterComPadrao or ObterPorChave.
 * Both query the accounts and then pass them to MarcarPadrao, which runs one more query on the
 * same connection for the partners' default bank data and sets ContaPadrao. ContaPadrao is not a
 * column, so it holds a value only on accounts read through this class. The lookup by SAP key
 * reaches OCRB's country column through a second, private mapping of the same table.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;

/// <summary>
/// The bank accounts of the business partners in SAP (OCRB); the one that matches the partner's
/// default bank, agency and account (OCRD) is flagged as the default.
/// </summary>
public class TodasAsContasBancariasDoParceiro : Repositorio<ContaBancariaDoParceiro>, ITodasAsContasBancariasDoParceiro,
    ITodasListaDeSelecao<ContaBancariaDoParceiro>
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsContasBancariasDoParceiro(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// Codigo is an identity, so the database assigns it on insert. ContaPadrao is kept out of the
    /// table.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<ContaBancariaDoParceiro>()
            .HasTableName("OCRB")
            .Property(c => c.Codigo).HasColumnName("AbsEntry").IsPrimaryKey().IsIdentity()
            .Property(c => c.CodigoDoBanco).HasColumnName("BankCode")
            .Property(c => c.CodigoDoParceiro).HasColumnName("CardCode")
            .Property(c => c.NumeroDaAgencia).HasColumnName("Branch")
            .Property(c => c.DigitoVerificadoDaAgencia).HasColumnName("BranchChk")
            .Property(c => c.NumeroDaConta).HasColumnName("Account")
            .Property(c => c.DigitoVerificadoDaConta).HasColumnName("ControlKey")
            .Property(c => c.NomeDaConta).HasColumnName("AcctName")
            .Property(c => c.TipoConta).HasColumnName("U_TipoConta")
            .Property(c => c.TipoChavePix).HasColumnName("U_TipoChavePix")
            .Property(c => c.ChavePix).HasColumnName("U_ChavePix")
            .Property(c => c.Operacao).HasColumnName("U_IB_Operacao")
            .Property(c => c.CodigoDeRoteamentoDoBeneficiario).HasColumnName("ABARoutNum")
            .Property(c => c.IBAN).HasColumnName("IBAN")
            .Property(c => c.ContaPadrao).IsNotColumn();
    }

    /// <summary>
    /// Only null falls back to the logged company; an empty name is passed on as it is.
    /// </summary>
    private string Banco(string bancoDeDados) => bancoDeDados ?? _empresaLogada.CompanyDb;

    /// <summary>
    /// This lookup and the two after it always pass a null name, so they read only the logged
    /// company's database.
    /// </summary>
    public List<ContaBancariaDoParceiro> ObterPor(string codigoDoParceiro) => ObterComPadrao(null, c => c.CodigoDoParceiro == codigoDoParceiro);

    public List<ContaBancariaDoParceiro> ObterPor(List<int> codigos) => ObterComPadrao(null, c => codigos.Contains(c.Codigo));

    /// <summary>
    /// The whole list is read and flagged before the first item is taken; an unknown code gives
    /// null.
    /// </summary>
    public ContaBancariaDoParceiro ObterPor(int codigo) => ObterComPadrao(null, c => c.Codigo == codigo).FirstOrDefault();

    /// <summary>
    /// As the add-on has it, the company database goes where the partner code is expected, so no
    /// account matches.
    /// </summary>
    public List<ContaBancariaDoParceiro> ObterTodos() => ObterPor(_empresaLogada.CompanyDb);

    public List<ContaBancariaDoParceiro> ObterPor(List<string> codigosDoParceiros, string bancoDeDados = null) =>
        ObterComPadrao(bancoDeDados, c => codigosDoParceiros.Contains(c.CodigoDoParceiro));

    public int Incluir(ContaBancariaDoParceiro contaBancariaDoParceiro)
    {
        // The identity the insert returns is converted to int and written back into the entity, so
        // the caller's object carries its new key as well as the return value.
        contaBancariaDoParceiro.Codigo = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, contaBancariaDoParceiro));
        return contaBancariaDoParceiro.Codigo;
    }

    /// <summary>
    /// The account by SAP's key: the bank's country, the bank and the account number.
    /// </summary>
    public ContaBancariaDoParceiro ObterPorChave(string paisBanco, string codigoDobanco, string codigoDaConta, string bancoDeDados = null)
    {
        return Executar(Banco(bancoDeDados), db =>
        {
            // OCRB is joined to itself on AbsEntry only to filter by the country column, which the
            // main mapping lacks; if several rows match, the first one wins.
            var conta = (from c in ObterTabela(db)
                         join p in ObterTabela<ContaBancariaPais>(db) on c.Codigo equals p.Codigo
                         where p.Pais == paisBanco && c.CodigoDoBanco == codigoDobanco && c.NumeroDaConta == codigoDaConta
                         select c).FirstOrDefault();
            // A found account still goes through MarcarPadrao on the same connection, so its
            // ContaPadrao is set just as in the list reads.
            return conta is null ? null : MarcarPadrao(db, new List<ContaBancariaDoParceiro> { conta }).First();
        });
    }

    public List<ContaBancariaDoParceiro> ObterPor(string codigoDoParceiro, string codigoDoBanco, string bancoDeDados = null) =>
        ObterComPadrao(bancoDeDados, c => c.CodigoDoParceiro == codigoDoParceiro && c.CodigoDoBanco == codigoDoBanco);

    public List<ContaBancariaDoParceiro> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // ObterExpressao turns the search field, value and conditions into one filter, and the
        // result is flagged like any other read.
        return ObterComPadrao(bancoDeDados, ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }

    private List<ContaBancariaDoParceiro> ObterComPadrao(string bancoDeDados,
        System.Linq.Expressions.Expression<Func<ContaBancariaDoParceiro, bool>> filtro)
    {
        return Executar(Banco(bancoDeDados), db =>
        {
            var consulta = ObterTabela(db).AsQueryable();
            // A null filter reads the whole table.
            if (filtro is not null) consulta = consulta.Where(filtro);
            return MarcarPadrao(db, consulta.ToList());
        });
    }

    /// <summary>
    /// Flags each account that is its partner's default one.
    /// </summary>
    private List<ContaBancariaDoParceiro> MarcarPadrao(DataConnection db, List<ContaBancariaDoParceiro> contas)
    {
        // Each distinct partner code is queried once, and only the four fields the comparison
        // needs are projected. One query serves all the accounts, however many there are.
        var codigosDosParceiros = contas.Select(c => c.CodigoDoParceiro).Distinct().ToList();
        var parceiros = ObterTabela<Parceiro>(db)
            .Where(p => codigosDosParceiros.Contains(p.Codigo))
            .Select(p => new Parceiro { Codigo = p.Codigo, BancoPadrao = p.BancoPadrao, AgenciaPadrao = p.AgenciaPadrao, ContaCorrentePadrao = p.ContaCorrentePadrao })
            .ToList();
        // When an account's partner is not found, it is compared against null defaults. It is then
        // flagged only if its bank, agency and account are all null as well.
        contas.ForEach(c => c.ContaPadrao = ValidaSeAContaEhPadrao(c, parceiros.FirstOrDefault(p => p.Codigo == c.CodigoDoParceiro)));
        return contas;
    }

    /// <summary>
    /// Whether the account's bank, agency and number (without check digits) are the partner's
    /// defaults; two missing values compare as equal.
    /// </summary>
    private static bool ValidaSeAContaEhPadrao(ContaBancariaDoParceiro conta, Parceiro parceiro)
    {
        // Keeps what comes before the first hyphen, trimmed: "1234-5 " gives "1234", " 001" gives
        // "001", and null stays null. An empty string stays empty, not null.
        static string SemDigito(string valor) => valor?.Split('-')[0].Trim();

        // The string comparison is ordinal, so "0001" and "1" differ; all three pairs must match.
        return SemDigito(conta?.CodigoDoBanco) == SemDigito(parceiro?.BancoPadrao)
               && SemDigito(conta?.NumeroDaAgencia) == SemDigito(parceiro?.AgenciaPadrao)
               && SemDigito(conta?.NumeroDaConta) == SemDigito(parceiro?.ContaCorrentePadrao);
    }

    /// <summary>
    /// The country column of OCRB, read only for the lookup by SAP's key.
    /// </summary>
    [Table("OCRB")]
    private class ContaBancariaPais
    {
        /// <summary>
        /// AbsEntry is the same key as in the main mapping, so the join pairs each row with itself.
        /// </summary>
        [Column("AbsEntry")] public int Codigo { get; set; }
        [Column("Country")] public string Pais { get; set; }
    }
}
