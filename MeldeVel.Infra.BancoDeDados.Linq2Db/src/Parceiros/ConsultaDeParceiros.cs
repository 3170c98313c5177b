using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;

/// <summary>
/// The partner queries that the DI API and the Service Layer repositories share: the partner with
/// the document of its own fiscal row, the filters, and the documents and type codes they compare.
/// </summary>
internal static class ConsultaDeParceiros
{
    /// <summary>
    /// The partner's own fiscal row is its default row (no address) of the ship-to type, one a
    /// partner: the row that the DDA link and the slips read as the partner's
    /// (ITodosOsDadosFiscaisDoParceiro.ObterTodosPor with Entrega); a default row of another type
    /// (the payment's) does not list the partner a second time.
    /// The simple form keeps the identifying members only, with the document in digits.
    /// </summary>
    public static IQueryable<Parceiro> ComDocumento(IQueryable<Parceiro> parceiros, IQueryable<DadosFiscaisDoParceiro> dadosFiscaisDosParceiros, bool simples)
    {
        var tipoDoParceiro = TipoDeEnderecoEnum.Entrega.ParaTipoEnderecoString();
        var dadosFiscais = dadosFiscaisDosParceiros
            .Where(d => d.CodigoDoTipoDeEndereco == tipoDoParceiro && (d.CodigoDoEndereco == null || d.CodigoDoEndereco == string.Empty));

        var query =
            from p in parceiros
            from f in dadosFiscais.Where(d => d.CodigoDoParceiro == p.Codigo).DefaultIfEmpty()
            select new
            {
                p,
                Documento = f.Cnpj != null && f.Cnpj != string.Empty ? f.Cnpj
                    : f.Cpf != null && f.Cpf != string.Empty ? f.Cpf : p.CpfCnpj,
                PessoaFisica = (f.Cnpj == null || f.Cnpj == string.Empty) && f.Cpf != null && f.Cpf != string.Empty
            };

        if (simples)
            return query.Select(x => new Parceiro
            {
                Codigo = x.p.Codigo,
                Nome = x.p.Nome,
                RazaoSocial = x.p.RazaoSocial,
                NomeFantasia = x.p.NomeFantasia,
                CodigoDoTipoDeParceiro = x.p.CodigoDoTipoDeParceiro,
                CpfCnpj = x.Documento.Replace(".", "").Replace("-", "").Replace("/", ""),
                PessoaFisica = x.PessoaFisica,
                Inativo = x.p.Inativo
            });

        return query.Select(x => new Parceiro
        {
            Codigo = x.p.Codigo,
            Nome = x.p.Nome,
            RazaoSocial = x.p.RazaoSocial,
            NomeFantasia = x.p.NomeFantasia,
            Apelido = x.p.Apelido,
            CodigoDoTipoDeParceiro = x.p.CodigoDoTipoDeParceiro,
            CpfCnpj = x.Documento,
            PessoaFisica = x.PessoaFisica,
            Inativo = x.p.Inativo,
            Telefone1 = x.p.Telefone1,
            Telefone2 = x.p.Telefone2,
            Celular = x.p.Celular,
            Email = x.p.Email,
            CntctPrsn = x.p.CntctPrsn,
            Moeda = x.p.Moeda,
            BancoPadrao = x.p.BancoPadrao,
            AgenciaPadrao = x.p.AgenciaPadrao,
            ContaCorrentePadrao = x.p.ContaCorrentePadrao,
            CodigoDoEnderecoPadraoDePagamento = x.p.CodigoDoEnderecoPadraoDePagamento,
            EstadoUf = x.p.EstadoUf,
            IdentificacaoFiscalPadrao = x.p.IdentificacaoFiscalPadrao,
            Observacoes = x.p.Observacoes,
            ImprimirBoleto = x.p.ImprimirBoleto,
            IdentifiacdorExtrato = x.p.IdentifiacdorExtrato,
            AutorizacaoDeCobraca = x.p.AutorizacaoDeCobraca
        });
    }

    public static IQueryable<Parceiro> AplicarFiltros(IQueryable<Parceiro> query, IFiltroParceiro[] filtros)
    {
        foreach (var expressao in filtros.Select(f => f.ObterExpressaoLambdaParaFiltro()).Where(e => e != null))
            query = query.Where(expressao);

        var paginados = filtros.OfType<IFiltroParceiroPorTotalPaginados>().FirstOrDefault()?.RegistrosPaginados ?? 0;
        var limite = filtros.OfType<IFiltroParceiroPorLimitarLinha>().FirstOrDefault()?.LimiteRegistro ?? 0;

        if (paginados > 0) query = query.OrderBy(p => p.Codigo).Skip(paginados);
        return limite > 0 ? query.Take(limite) : query;
    }

    public static IFiltroParceiro[] FiltrosDasCondicoes(List<CondicaoListaDeSelecao> condicaoLista) =>
        (condicaoLista ?? new List<CondicaoListaDeSelecao>())
            .SelectMany(c => c.Filtros ?? Enumerable.Empty<object>()).OfType<IFiltroParceiro>().ToArray();

    public static List<string> DocumentosSemSimbolos(IEnumerable<string> documentos) =>
        (documentos ?? Enumerable.Empty<string>()).Select(d => d.RemovaSimbolos()).Where(d => !string.IsNullOrEmpty(d)).Distinct().ToList();

    /// <summary>
    /// The partner-type code stored in CardType; none for NaoDefinido.
    /// </summary>
    public static string CodigoDoTipo(TipoDeParceiro tipoDeParceiro) =>
        new Parceiro { TipoDeParceiro = tipoDeParceiro }.CodigoDoTipoDeParceiro;
}
