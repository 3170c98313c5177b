using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the slip-segment table (the first digit after the product "8" of a collection barcode)
/// with its segments, where it is missing: no migration creates it, and 20190710083601 (its
/// primary key) and the links of bank payment forms to means of payment read it after this one.
/// </summary>
[Migration(20190710083500, "Criação da tabela [TipoSegmentoDoBoleto]")]
public class _20190710083500_Criacao_da_Tabela_TipoSegmentoDoBoleto : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TipoSegmentoDoBoleto");

    private readonly Dictionary<int, string> _segmentos = new()
    {
        { 0, "Não Definido" },
        { 1, "Prefeituras" },
        { 2, "Saneamento" },
        { 3, "Energia Elétrica e Gás" },
        { 4, "Telecomunicações" },
        { 5, "Órgãos Governamentais" },
        { 6, "Carnes e Assemelhados Idenficiado pelo CNPJ" },
        { 7, "Multas de trânsito" },
        { 9, "Uso interno do banco" }
    };

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo")
            .WithColumn("Descricao").AsString(100).Nullable();

        foreach (var segmento in _segmentos)
            Insert.IntoTable(_nomeDaTabela).Row(new { Codigo = segmento.Key, Descricao = segmento.Value });
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
