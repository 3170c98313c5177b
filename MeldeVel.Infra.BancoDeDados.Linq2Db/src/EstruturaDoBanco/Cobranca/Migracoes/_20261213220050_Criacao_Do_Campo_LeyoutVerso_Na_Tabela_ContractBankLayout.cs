using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ConstantesDoBancoDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Gives ContractBankLayout the back-of-slip layout under the column name its readers use
/// (LeyoutVerso, spelled so in the billing contract's layout and in the old table adapter): the
/// LayoutVerso column that migration 20260115144205 made is renamed, or, with neither, the column
/// is added (BLOB on HANA, varbinary(MAX) on SQL Server).
/// </summary>
[Migration(20261213220050, "Criação do campo LeyoutVerso na tabela [ContractBankLayout]")]
public class _20261213220050_Criacao_Do_Campo_LeyoutVerso_Na_Tabela_ContractBankLayout : Migration
{
    private const string NomeDaColuna = "LeyoutVerso";
    private const string NomeDaColunaAnterior = "LayoutVerso";
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContractBankLayout");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Column(NomeDaColuna).Exists())
            return;

        if (Schema.Table(_nomeDaTabela).Column(NomeDaColunaAnterior).Exists())
        {
            Rename.Column(NomeDaColunaAnterior).OnTable(_nomeDaTabela).To(NomeDaColuna);
            return;
        }

        this.CriarCampoSeNaoExiste(_nomeDaTabela, NomeDaColuna, HanaForMigration)?.AsCustom("BLOB").Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, NomeDaColuna, SqlServerForMigration)?.AsCustom("varbinary(MAX)").Nullable();
    }

    /// <summary>
    /// Forward only: the column stays, as an existing database may have had it before.
    /// </summary>
    public override void Down()
    {
    }
}
