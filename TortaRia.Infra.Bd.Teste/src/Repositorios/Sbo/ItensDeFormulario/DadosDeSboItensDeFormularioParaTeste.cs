/*
 * Supplies fixed test data for form items in two matching shapes: typed SboItensDeFormulario
 * entities and raw rows keyed by column name. Both shapes are built from the same constants, so
 * they describe the same three records. Two records are flagged 'Y' on ItemDaLinhaDoAtivo and one
 * group is flagged 'N'. The description fragments are chosen so that a contains-search on each one
 * hits a known subset of those records. The condition builders wrap such fragments, or full
 * descriptions, into CondicaoListaDeSelecao objects on the Descricao property.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ItensDeFormulario;

public static class DadosDeSboItensDeFormularioParaTeste
{
	/// <summary>
	/// The same flag values go into the entities and into the Postable column of the raw rows, so
	/// both forms stay consistent.
	/// </summary>
	private const Char MarcadoComoItemDaLinhaDoAtivo = 'Y';
	private const Char NaoMarcadoComoItemDaLinhaDoAtivo = 'N';
	
	public const Int32 CodigoDoItemDeRecebimento = 1001;
	public const Int32 CodigoDoItemDePagamento = 1002;
	public const Int32 CodigoDoGrupoNaoLancavel = 1003;
	
	private const String DescricaoDoItemDeRecebimento = "Recebimento de Clientes";
	public const String DescricaoDoItemDePagamento = "Pagamento a Fornecedores";
	private const String DescricaoDoGrupoNaoLancavel = "Grupo de Movimentacoes";
	
	/// <summary>
	/// Each exclusive fragment occurs in exactly one description: "Recebimento" only in
	/// "Recebimento de Clientes", "Movimenta" only in "Grupo de Movimentacoes", and "Fornecedores"
	/// only in "Pagamento a Fornecedores".
	/// </summary>
	public const String TrechoExclusivoDoItemDeRecebimento = "Recebimento";
	public const String TrechoExclusivoDoGrupoNaoLancavel = "Movimenta";
	public const String TrechoExclusivoDoItemDePagamento = "Fornecedores";
	/// <summary>
	/// Matches "Recebimento" and "Pagamento" but not "Movimentacoes", where "ment" is followed by
	/// "a", so a contains-search returns exactly the two items flagged 'Y'.
	/// </summary>
	public const String TrechoComumDosItensLancaveis = "mento";
	public const String TrechoSemCorrespondencia = "Nenhuma Descricao Com Este Texto";
	
	private const String ColunaDoCodigo = "CFWId";
	private const String ColunaDaDescricao = "CFWName";
	private const String ColunaDoItemDaLinhaDoAtivo = "Postable";
	
	private const String FiltroQualquerParaSerIgnorado = "Filtro que a condicao nao aplica";
	
	public static SboItensDeFormulario ObterItemDeFormularioDeRecebimento()
	{
		var itemDeFormulario = new SboItensDeFormulario
		{
			Codigo = CodigoDoItemDeRecebimento,
			Descricao = DescricaoDoItemDeRecebimento,
			ItemDaLinhaDoAtivo = MarcadoComoItemDaLinhaDoAtivo
		};

		return itemDeFormulario;
	}

	public static SboItensDeFormulario ObterItemDeFormularioDePagamento()
	{
		var itemDeFormulario = new SboItensDeFormulario
		{
			Codigo = CodigoDoItemDePagamento,
			Descricao = DescricaoDoItemDePagamento,
			ItemDaLinhaDoAtivo = MarcadoComoItemDaLinhaDoAtivo
		};

		return itemDeFormulario;
	}

	public static SboItensDeFormulario ObterGrupoNaoLancavel()
	{
		var grupoNaoLancavel = new SboItensDeFormulario
		{
			Codigo = CodigoDoGrupoNaoLancavel,
			Descricao = DescricaoDoGrupoNaoLancavel,
			ItemDaLinhaDoAtivo = NaoMarcadoComoItemDaLinhaDoAtivo
		};

		return grupoNaoLancavel;
	}

	public static List<Dictionary<String, Object>> ObterItensDeFormularioParaTeste()
	{
		// Rows are listed by descending code (1003, 1002, 1001), and values keep their CLR types
		// boxed as Object: an Int32 code, a String description and a Char flag.
		var itensTeste = new List<Dictionary<String, Object>>
		{
			new()
			{
				{ ColunaDoCodigo, CodigoDoGrupoNaoLancavel },
				{ ColunaDaDescricao, DescricaoDoGrupoNaoLancavel },
				{ ColunaDoItemDaLinhaDoAtivo, NaoMarcadoComoItemDaLinhaDoAtivo }
			},
			new()
			{
				{ ColunaDoCodigo, CodigoDoItemDePagamento },
				{ ColunaDaDescricao, DescricaoDoItemDePagamento },
				{ ColunaDoItemDaLinhaDoAtivo, MarcadoComoItemDaLinhaDoAtivo }
			},
			new()
			{
				{ ColunaDoCodigo, CodigoDoItemDeRecebimento },
				{ ColunaDaDescricao, DescricaoDoItemDeRecebimento },
				{ ColunaDoItemDaLinhaDoAtivo, MarcadoComoItemDaLinhaDoAtivo }
			}
		};

		return itensTeste;
	}

	public static CondicaoListaDeSelecao ObterCondicaoDeDescricaoQueContenha(String trechoDaDescricao, CriterioConsultaEnum criterioConsulta)
	{
		var condicao = new CondicaoListaDeSelecao
		{
			Propriedade = nameof(SboItensDeFormulario.Descricao),
			Operacao = CondicaoOperacaoEnum.Contem,
			ValorDaPropriedade = trechoDaDescricao,
			CriterioConsulta = criterioConsulta
		};

		return condicao;
	}

	public static CondicaoListaDeSelecao ObterCondicaoDeDescricaoIgualA(String descricao)
	{
		// CriterioConsulta is not set here, so it keeps whatever default the type gives it, unlike
		// the contains variant.
		var condicao = new CondicaoListaDeSelecao
		{
			Propriedade = nameof(SboItensDeFormulario.Descricao),
			Operacao = CondicaoOperacaoEnum.Igual,
			ValorDaPropriedade = descricao
		};

		return condicao;
	}

	public static CondicaoListaDeSelecao ObterCondicaoComFiltroPreenchido(String trechoDaDescricao)
	{
		var condicao = ObterCondicaoDeDescricaoQueContenha(trechoDaDescricao, CriterioConsultaEnum.And);

		// The added text does not occur as a substring of any of the three descriptions.
		condicao.Filtros.Add(FiltroQualquerParaSerIgnorado);

		return condicao;
	}
}
