using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// The columns of the payment order's payments that the repository writes and reads (slip or
/// transfer key, kind of forecast, payee and address, values) and that no earlier migration
/// creates. A column that already exists is left as it is.
/// </summary>
[Migration(20261213180001, "Criação dos Campos dos Pagamentos na Tabela PagamentosDaOrdemDePagamento")]
public class _20261213180001_Criacao_Campos_Dos_Pagamentos_Na_Tabela_PagamentosDaOrdemDePagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento");

    internal static readonly string[] ColunasInteiras =
    [
        "ChaveBoleto", "TecId", "TipoDaPrevisao", "TipoMeioPagamento", "TipoTransf", "ContratoDestino",
        "TipoInscricaoTerceiro", "FavorecidoTipoInscricao"
    ];

    /// <summary>
    /// Text columns and their sizes; the repository cuts longer values to these sizes.
    /// </summary>
    internal static readonly Dictionary<string, int> ColunasDeTexto = new()
    {
        ["NrTransferencia"] = 50,
        ["CodigoDoParceiro"] = 50,
        ["NomeDoParceiro"] = 100,
        ["InscricaoTerceiro"] = 20,
        ["CodigoDeBarras"] = 100,
        ["LinhaDigitavel"] = 100,
        ["Finalidade"] = 254,
        ["Observacoes"] = 500,
        ["FavorecidoNome"] = 100,
        ["FavorecidoInscricao"] = 20,
        ["FavorecidoEnderecoTipoLogradouro"] = 20,
        ["FavorecidoEnderecoLogradouro"] = 100,
        ["FavorecidoEnderecoComplemento"] = 100,
        ["FavorecidoEnderecoNumero"] = 20,
        ["FavorecidoEnderecoBairro"] = 100,
        ["FavorecidoEnderecoCep"] = 8,
        ["FavorecidoEnderecoMunicipio"] = 100,
        ["FavorecidoEnderecoUf"] = 2
    };

    public override void Up()
    {
        foreach (var coluna in ColunasInteiras.Where(NaoExiste))
            Create.Column(coluna).OnTable(_nomeDaTabela).AsInt32().NotNullable().WithDefaultValue(0);

        foreach (var coluna in ColunasDeTexto.Where(c => NaoExiste(c.Key)))
            Create.Column(coluna.Key).OnTable(_nomeDaTabela).AsString(coluna.Value).Nullable();

        if (NaoExiste("DataDeVencimento"))
            Create.Column("DataDeVencimento").OnTable(_nomeDaTabela).AsDateTime().Nullable();

        if (NaoExiste("TotalDoPagamento"))
            Create.Column("TotalDoPagamento").OnTable(_nomeDaTabela).AsDecimal(19, 6).NotNullable().WithDefaultValue(0);
    }

    /// <summary>
    /// Nothing is dropped: the columns may have existed before this migration, with their data.
    /// </summary>
    public override void Down()
    {
    }

    private bool NaoExiste(string coluna) => !Schema.Table(_nomeDaTabela).Column(coluna).Exists();
}
