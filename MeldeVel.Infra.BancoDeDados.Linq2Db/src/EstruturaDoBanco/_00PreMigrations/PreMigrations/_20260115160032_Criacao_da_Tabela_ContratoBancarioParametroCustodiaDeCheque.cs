/*
 * Up creates the table only when it does not exist yet. Down drops it only when it is present.
 * Both use the same field-held name.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the bank contract cheque-custody parameter table on a fresh database, with the columns
/// of its entity (no migration creates it).
/// </summary>
[Migration(20260115160032, "Criação da tabela IV_IB_ContratoBancarioParametroCustodiaDeCheque")]
public class _20260115160032_Criacao_da_Tabela_ContratoBancarioParametroCustodiaDeCheque : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ContratoBancarioParametroCustodiaDeCheque");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // The directory and file-name columns are plain text of up to 254 characters, so a longer
        // path does not fit. SequenciaDeRemessa and ContratoId are nullable integers. Codigo is an
        // identity key whose constraint is named PK_ plus the table name plus _Codigo. Every other
        // column may be left empty.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("SequenciaDeRemessa").AsInt32().Nullable()
            .WithColumn("NomeDoArquivoDeRemessa").AsString(254).Nullable()
            .WithColumn("ContratoId").AsInt32().Nullable()
            .WithColumn("DiretorioParaRemessa").AsString(254).Nullable()
            .WithColumn("DiretorioParaRetorno").AsString(254).Nullable()
            .WithColumn("AgenciaEntrega").AsString(254).Nullable()
            .WithColumn("ConvenioCheque").AsString(254).Nullable()
            .WithColumn("ContaContabilCustodia").AsString(254).Nullable()
            .WithColumn("ContaContabilDespesaBancaria").AsString(254).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
