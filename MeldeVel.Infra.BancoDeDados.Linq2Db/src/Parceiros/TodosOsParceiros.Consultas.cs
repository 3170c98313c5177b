/*
 * Holds the partner repository's reads and writes. Almost every read goes through ObterCompletos,
 * which builds the partner query joined to its fiscal row, lets the caller narrow it and reads it
 * into a list. When the company has U_DadosCadastraisEnviados, ObterCompletos then loads that
 * field by CardCode. Inserts and removals do not touch the table: they go through the DI API's
 * BusinessPartners object, inside a transaction from IControleDeTransacao. Both user fields are
 * checked once, when the repository is built. The category methods throw when the category field
 * is missing, and the mapping names the category column only when it exists.
 */
using System.Reflection;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB;
using LinqToDB.Mapping;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;

/// <summary>
/// Business partners of the company's database (OCRD), with the document of their own fiscal row
/// (CRD7 without an address, of the ship-to type): the CNPJ when there is one, else the CPF, which
/// also makes the partner a private person. Partners are added and removed through the DI API; the
/// financial category is a user field that not every company has.
/// </summary>
public partial class TodosOsParceiros
{
    private const string TabelaDeParceiros = "OCRD";
    private const string CampoDaCategoriaFinanceira = "U_IB_Categ_Fin";
    private const string CampoDeDadosCadastraisEnviados = "U_DadosCadastraisEnviados";
    /// <summary>
    /// The most codes per UPDATE in AtualizarCategoriaFinanceira; 4500 codes run as three
    /// statements of 2000, 2000 and 500.
    /// </summary>
    private const int TamanhoDoLoteDeAtualizacao = 2000;

    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IEmpresaLogada _empresaLogada;
    private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
    private readonly ITodosOsDadosFiscaisDoParceiro _todosOsDadosFiscaisDoParceiro;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly ConversaoParceiroEmXml _conversaoParceiroEmXml;
    /// <summary>
    /// Set in the constructor and never changed, so a category field created later is seen only by
    /// a new instance.
    /// </summary>
    private bool _colunaCategociaExiste;
    /// <summary>
    /// Decides whether ObterCompletos loads U_DadosCadastraisEnviados onto the partners it reads.
    /// </summary>
    private bool _colunaExisteDadosCadastraisEnviados;

    public TodosOsParceiros(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        ITodasAsTemplateDeString todasAsTemplateDeString, ITodosOsDadosFiscaisDoParceiro todosOsDadosFiscaisDoParceiro,
        ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap, IEmpresaDoSapConectada empresaDoSapConectada,
        IUsuarioConectado usuarioConectado, ConversaoParceiroEmXml conversaoParceiroEmXml, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _controleDeTransacao = controleDeTransacao;
        _empresaLogada = empresaLogada;
        _todasAsTemplateDeString = todasAsTemplateDeString;
        _todosOsDadosFiscaisDoParceiro = todosOsDadosFiscaisDoParceiro;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
        _conversaoParceiroEmXml = conversaoParceiroEmXml;
        _colunaCategociaExiste = todosOsCamposDeUsuariosDoSap.ExisteCampo(empresaLogada, TabelaDeParceiros, CampoDaCategoriaFinanceira);
        _colunaExisteDadosCadastraisEnviados = todosOsCamposDeUsuariosDoSap.ExisteCampo(empresaLogada, TabelaDeParceiros, CampoDeDadosCadastraisEnviados);
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        var parceiro = fluentMappingBuilder.Entity<Parceiro>();
        // Without the user field, CategoriaCodigo gets no column name here, which is why every
        // category query first calls GarantirCampoDaCategoria.
        if (_colunaCategociaExiste)
            parceiro.Property(p => p.CategoriaCodigo).HasColumnName(CampoDaCategoriaFinanceira);
    }

    /// <summary>
    /// The full query is built for one code and its first row is taken; an unknown code gives null.
    /// </summary>
    public Parceiro ObterPor(string codigoDoParceiro, string bancoDeDados = null) =>
        ObterCompletos((q, _) => q.Where(p => p.Codigo == codigoDoParceiro), bancoDeDados).FirstOrDefault();

    public Parceiro ObterPor(string codigoDoParceiro, TipoDeParceiro tipoDeEndereco, string bancoDeDados = null)
    {
        // The partner type is turned into its stored code before it enters the query.
        var codigoDoTipo = ConsultaDeParceiros.CodigoDoTipo(tipoDeEndereco);
        return ObterCompletos((q, _) => q.Where(p => p.Codigo == codigoDoParceiro && p.CodigoDoTipoDeParceiro == codigoDoTipo), bancoDeDados).FirstOrDefault();
    }

    public Parceiro ObterPorCnpj(string cnpj, TipoDeParceiro tipoDeParceiro = TipoDeParceiro.NaoDefinido, string bancoDeDados = null) =>
        Obter(cnpj, tipoDeParceiro);

    public List<Parceiro> ObterTodosPor(List<string> listaDeCodigos, string bancoDeDados = null) =>
        ObterCompletos((q, _) => q.Where(p => listaDeCodigos.Contains(p.Codigo)), bancoDeDados);

    /// <summary>
    /// Documents are compared without symbols and each once; with the root flag, company documents
    /// compare their first eight digits.
    /// </summary>
    public List<Parceiro> ObterListaPorCnpj(List<string> cnpjsCpfSemFormato, string bancoDeDados = null, bool usarCnpjRaizNoDda = false, TipoDeParceiro tipoDeParceiro = TipoDeParceiro.NaoDefinido)
    {
        var documentos = ConsultaDeParceiros.DocumentosSemSimbolos(cnpjsCpfSemFormato);
        // A list with no usable document returns an empty list before any query runs.
        if (!documentos.Any()) return new List<Parceiro>();

        var codigoDoTipo = ConsultaDeParceiros.CodigoDoTipo(tipoDeParceiro);
        // Eight digits is the CNPJ root and fourteen the full CNPJ. A type without a code adds no
        // filter, so every type matches.
        return Obter(documentos, usarCnpjRaizNoDda ? 8 : 14, tipoDeParceiro,
            codigoDoTipo is null ? null : p => p.CodigoDoTipoDeParceiro == codigoDoTipo, usarCnpjRaizNoDda);
    }

    public List<Parceiro> ObterSimplesPorCnpj(List<string> cnpjsCpfSemFormato, string bancoDeDados = null, bool usarCnpjRaizNoDda = false, TipoDeParceiro tipoDeParceiro = TipoDeParceiro.NaoDefinido)
    {
        var documentos = ConsultaDeParceiros.DocumentosSemSimbolos(cnpjsCpfSemFormato);
        // The type code, null included, is handed to ObterPorInscricao as it is.
        return documentos.Any()
            ? ObterPorInscricao(documentos, ConsultaDeParceiros.CodigoDoTipo(tipoDeParceiro), usarCnpjRaizNoDda)
            : new List<Parceiro>();
    }

    public List<Parceiro> ObterPorTipo(TipoDeParceiro tipoDeParceiro, string bancoDeDados = null)
    {
        var codigoDoTipo = ConsultaDeParceiros.CodigoDoTipo(tipoDeParceiro);
        return ObterCompletos((q, _) => q.Where(p => p.CodigoDoTipoDeParceiro == codigoDoTipo), bancoDeDados);
    }

    public Parceiro ObterComCampoDeUsuario(string codigoParceiro, string[] camposDeUsuario, string bancoDeDados = null)
    {
        return Execucao(db =>
        {
            // Only the base partner query is used here, and ComCamposDeUsuarios loads just the
            // requested user fields, matched to the rows by CardCode. U_DadosCadastraisEnviados is
            // loaded only if the caller asks for it.
            var parceiros = ObterQueryParceiros(db).Where(p => p.Codigo == codigoParceiro).ToList();
            return parceiros.ComCamposDeUsuarios(db, new[] { "CardCode" }, camposDeUsuario, _todasAsTemplateDeString)
                .FirstOrDefault();
        }, bancoDeDados);
    }

    /// <summary>
    /// A fixed partner of the given type, for printing a sample slip; the table is not read.
    /// </summary>
    public Parceiro ObterParceiroParaTeste(TipoDeParceiro tipoDeParceiro = TipoDeParceiro.Cliente)
    {
        var parceiro = new Parceiro { TipoDeParceiro = tipoDeParceiro };
        // Code S gets the prefix F; any other code is used as the prefix, and no code falls back
        // to C. So S gives F00001, C gives C00001, and a type without a code gives C00001.
        parceiro.Codigo = (parceiro.CodigoDoTipoDeParceiro == "S" ? "F" : parceiro.CodigoDoTipoDeParceiro ?? "C") + "00001";
        parceiro.Nome = parceiro.RazaoSocial = parceiro.NomeFantasia = "Parceiro de Teste";
        return parceiro;
    }

    public List<Parceiro> ObterTodosSemCategoriaFinanceira()
    {
        // Throws before any query when the field is missing, because the filter needs the mapped
        // column.
        GarantirCampoDaCategoria();
        // Null and empty both count as having no category.
        return ObterPorCategoria(p => p.CategoriaCodigo == null || p.CategoriaCodigo == string.Empty);
    }

    public List<Parceiro> ObterTodosPorCategoriaFinanceira(string categoriaCodigo)
    {
        GarantirCampoDaCategoria();
        return ObterPorCategoria(p => p.CategoriaCodigo == categoriaCodigo);
    }

    /// <summary>
    /// Writes the category in batches of at most 2000 codes, so the IN list stays within what the
    /// servers take.
    /// </summary>
    public void AtualizarCategoriaFinanceira(List<Parceiro> parceiros, string categoriaCodigo)
    {
        // Null or empty input returns before the field check and without touching the database.
        if (parceiros == null || !parceiros.Any()) return;
        GarantirCampoDaCategoria();

        // Duplicates are dropped, so each code is written once and no batch is padded with
        // repeats.
        var codigos = parceiros.Select(p => p.Codigo).Distinct().ToList();
        // All batches run through one Execucao call on the logged company's database; the count it
        // returns is discarded.
        Execucao(db =>
        {
            for (var inicio = 0; inicio < codigos.Count; inicio += TamanhoDoLoteDeAtualizacao)
            {
                // Skip and Take slice the in-memory list: with 4500 codes, inicio takes the values
                // 0, 2000 and 4000.
                var lote = codigos.Skip(inicio).Take(TamanhoDoLoteDeAtualizacao).ToList();
                // One UPDATE sets only the category column on the partners in this batch; codes
                // with no matching row change nothing.
                db.GetTable<Parceiro>()
                    .Where(p => lote.Contains(p.Codigo))
                    .Set(p => p.CategoriaCodigo, categoriaCodigo)
                    .Update();
            }

            return codigos.Count;
        });
    }

    /// <summary>
    /// Filters are ANDed; the row-limit and paging filters carry no expression and cut the result.
    /// </summary>
    public List<Parceiro> ObterPor(params IFiltroParceiro[] filtros) =>
        ObterCompletos((q, _) => ConsultaDeParceiros.AplicarFiltros(q, filtros), null);

    List<Parceiro> ITodasListaDeSelecao<Parceiro>.ObterPor(string campoDePesquisa, string valorParaPesquisa, List<CondicaoListaDeSelecao> condicaoLista, string bancoDeDados)
    {
        // The search field and value become one expression, and the conditions are also turned
        // into partner filters. With a null expression, the query is left as it is and the filters
        // are still applied.
        var expressao = ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista);
        var filtros = ConsultaDeParceiros.FiltrosDasCondicoes(condicaoLista);

        return ObterCompletos((q, _) => ConsultaDeParceiros.AplicarFiltros(expressao is null ? q : q.Where(expressao), filtros), bancoDeDados);
    }

    public void Incluir(Parceiro parceiro)
    {
        ExecutarNoSap(parceiro, "Inclusão", parceiros =>
        {
            // The partner is converted to XML and read into the DI API object, so every field the
            // XML carries is sent. Add returns zero on success.
            parceiros.Browser.ReadXml(_conversaoParceiroEmXml.ObterXml(parceiro), 0);
            return parceiros.Add();
        });
    }

    public void Remover(Parceiro parceiro)
    {
        ExecutarNoSap(parceiro, "Remoção", parceiros =>
        {
            // GetByKey loads the partner into the object, and Remove then acts on what was loaded.
            if (!parceiros.GetByKey(parceiro.Codigo))
                throw new Exception($"Parceiro [{parceiro.Codigo}] não encontrado.");
            return parceiros.Remove();
        });
    }

    private void ExecutarNoSap(Parceiro parceiro, string processo, Func<BusinessPartners, int> acao)
    {
        // The transaction is disposed on every path. Complete is reached only when the action
        // returns zero, so an error code or an exception leaves the transaction uncompleted.
        using var transacao = _controleDeTransacao.Crie();
        var company = transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
        // The as-cast gives null when the object is not a BusinessPartners, and that null is
        // turned into an exception.
        var parceiros = company.GetBusinessObject(BoObjectTypes.oBusinessPartners) as BusinessPartners
                        ?? throw new Exception("Não foi possivel criar o objeto para o parceiro de negócio");

        // A non-zero result is reported with the company's last error code and description, the
        // process name and the partner code.
        if (acao(parceiros) != 0)
            throw new Exception("{0} - {1}\nProcesso: {2} do Parceiro [{3}]".Fmt(company.GetLastErrorCode(), company.GetLastErrorDescription(), processo, parceiro.Codigo));

        transacao.Complete();
    }

    /// <summary>
    /// Here both null and empty names fall back to the logged company's database, not only null.
    /// </summary>
    private T Execucao<T>(Func<DataConnection, T> consulta, string bancoDeDados = null) =>
        Executar(string.IsNullOrEmpty(bancoDeDados) ? _empresaLogada.CompanyDb : bancoDeDados,
            db => consulta(db));

    /// <summary>
    /// Runs the query and reads a queryable result before the connection closes.
    /// </summary>
    private T Obter<T>(Func<DataConnection, T> consulta) => Execucao(db =>
    {
        var resultado = consulta(db);
        // A result that is not an IQueryable, such as a list or a single entity, is returned
        // unchanged.
        if (resultado is not IQueryable consultaNoBanco) return resultado;

        // The element type is known only at run time, so reflection makes Enumerable.ToList
        // generic over it and invokes it. This reads the rows while the connection is open; for
        // example, a queryable of Parceiro becomes a List<Parceiro>, and the cast to T throws if T
        // cannot hold it.
        var toList = typeof(Enumerable).GetMethod(nameof(Enumerable.ToList))!.MakeGenericMethod(consultaNoBanco.ElementType);
        return (T)toList.Invoke(null, new object[] { consultaNoBanco });
    });

    /// <summary>
    /// Partners with their fiscal document, and the registration-data user field where the company
    /// has it.
    /// </summary>
    private List<Parceiro> ObterCompletos(Func<IQueryable<Parceiro>, DataConnection, IQueryable<Parceiro>> consulta, string bancoDeDados)
    {
        return Execucao(db =>
        {
            // The caller's narrowing is applied to the joined query, and the list is read before
            // the user field is loaded onto it by CardCode.
            var parceiros = consulta(ObterQueryParceiros(db), db).ToList();
            return _colunaExisteDadosCadastraisEnviados
                ? parceiros.ComCamposDeUsuarios(db, new[] { "CardCode" }, new[] { CampoDeDadosCadastraisEnviados }, _todasAsTemplateDeString)
                : parceiros;
        }, bancoDeDados);
    }

    /// <summary>
    /// The category is read from the mapped table, since the partner query leaves it out.
    /// </summary>
    private List<Parceiro> ObterPorCategoria(Expression<Func<Parceiro, bool>> daCategoria) =>
        ObterCompletos((q, db) =>
        {
            // The mapped table supplies the matching codes as a subquery, and the partner query
            // keeps only those codes, so the category filter runs inside the database in one
            // statement.
            var daTabela = ObterTabela(db).Where(daCategoria).Select(c => c.Codigo);
            return q.Where(p => daTabela.Contains(p.Codigo));
        }, null);

    private IQueryable<Parceiro> ObterQueryParceiros(DataConnection db) => ObterQueryParceiros(db, false);

    private IQueryable<Parceiro> ObterQueryCodigoParceiros(DataConnection db) => ObterQueryParceiros(db, true);

    /// <summary>
    /// The flag goes to ConsultaDeParceiros.ComDocumento together with the partner table and the
    /// fiscal table of the same connection.
    /// </summary>
    private IQueryable<Parceiro> ObterQueryParceiros(DataConnection db, bool simples) =>
        ConsultaDeParceiros.ComDocumento(ObterTabela(db), ObterTabela<DadosFiscaisDoParceiro>(db), simples);

    private void GarantirCampoDaCategoria()
    {
        // The message names both the field and the table, so the missing user field can be found
        // in the company's setup.
        if (!_colunaCategociaExiste)
            throw new Exception($"O campo de usuário [{CampoDaCategoriaFinanceira}] não existe na tabela [{TabelaDeParceiros}] da empresa.");
    }
}
