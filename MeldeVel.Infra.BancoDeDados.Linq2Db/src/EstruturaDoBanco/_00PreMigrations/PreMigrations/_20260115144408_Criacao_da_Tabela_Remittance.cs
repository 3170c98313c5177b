using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// FluentMigrator records this version number once it has been applied and runs migrations in
/// ascending order, so the number must stay unique and must not change after release.
/// </summary>
[Migration(20260115144408, "Criação da tabela IV_IB_Remittance")]
public class
    _20260115144408_Criacao_da_Tabela_Remittance : Migration // nomenclatura da classe: _yyyymmddHHMMSS_Nome_da_Migracao
{
    /// <summary>
    /// The physical table name comes from PrefixoDeTabela, so Up and Down both act on the prefixed
    /// name, not on the bare "Remittance".
    /// </summary>
    private readonly string _nomeDaTabela = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Remittance");

    public override void Up()
    {
        // Existing-table path: each column is added only if it is absent, so the schema can be
        // brought up to date without touching data already in the table.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // CriarCampoSeNaoExiste returns null when the column already exists, and the ?. then
            // skips the type chain, so that column keeps its current definition even if it differs
            // from this one.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID") //Nome do campo
                ?.AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Description") //Nome do campo
                ?.AsString(100).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Date") //Nome do campo
                ?.AsDateTime().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ContractBank") //Nome do campo
                ?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Status") //Nome do campo
                ?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "UserName") //Nome do campo
                ?.AsString(100).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Action") //Nome do campo
                ?.AsString(3).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "DueDate") //Nome do campo
                ?.AsDateTime().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "SequenceRemittance") //Nome do campo
                ?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiscountComission") //Nome do campo
                ?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ErroProcessoVan") //Nome do campo
                ?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "LogProcessoVan") //Nome do campo
                ?.AsString(4000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "DescontoEmValor") //Nome do campo
                ?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoProtestoNegativacao") //Nome do campo
                ?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiasProtestoNegativacao") //Nome do campo
                ?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "NumeroDoContratoVendor") //Nome do campo
                ?.AsString(100).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "TaxaComprador") //Nome do campo
                ?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "TaxaVendedor") //Nome do campo
                ?.AsDecimal().Nullable();
        }
        else
        {
            // This column list must match the one in the branch above; a column added to only one
            // branch gives a different schema depending on whether the table already existed.
            Create.Table(
                    _nomeDaTabela) // Obs:nome tabela deve iniciar IV_  quando sao acessadas atraves do plugin Linq2db ) 
                .WithColumn("ID") //Nome do campo
                .AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable()
                .WithColumn("Description") //Nome do campo
                .AsString(100).Nullable()
                .WithColumn("Date") //Nome do campo
                .AsDateTime().Nullable()
                .WithColumn("ContractBank") //Nome do campo
                .AsInt32().Nullable()
                .WithColumn("Status") //Nome do campo
                .AsInt32().Nullable()
                .WithColumn("UserName") //Nome do campo
                .AsString(100).Nullable()
                .WithColumn("Action") //Nome do campo
                .AsString(3).Nullable()
                .WithColumn("DueDate") //Nome do campo
                .AsDateTime().Nullable()
                .WithColumn("SequenceRemittance") //Nome do campo
                .AsInt32().Nullable()
                .WithColumn("DiscountComission") //Nome do campo
                .AsDecimal().Nullable()
                .WithColumn("ErroProcessoVan") //Nome do campo
                .AsBoolean().Nullable()
                .WithColumn("LogProcessoVan") //Nome do campo
                .AsString(4000).Nullable()
                .WithColumn("DescontoEmValor") //Nome do campo
                .AsBoolean().Nullable()
                .WithColumn("TipoProtestoNegativacao") //Nome do campo
                .AsInt32().Nullable()
                .WithColumn("DiasProtestoNegativacao") //Nome do campo
                .AsInt32().Nullable()
                .WithColumn("NumeroDoContratoVendor") //Nome do campo
                .AsString(100).Nullable()
                .WithColumn("TaxaComprador") //Nome do campo
                .AsDecimal().Nullable()
                .WithColumn("TaxaVendedor") //Nome do campo
                .AsDecimal().Nullable();
        }
    }


    public override void Down()
    {
        // The existence check lets rollback finish without error when the table is already gone;
        // dropping the table also discards all remittance rows.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
