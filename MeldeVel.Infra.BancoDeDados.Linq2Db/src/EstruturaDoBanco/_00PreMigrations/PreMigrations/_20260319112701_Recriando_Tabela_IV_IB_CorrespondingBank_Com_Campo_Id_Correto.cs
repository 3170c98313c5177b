/*
 * Rebuilds the prefixed CorrespondingBank lookup table with an integer Id primary key and reloads
 * its fixed rows, but only where the table already exists; on a database without it, Up does
 * nothing. Existing rows are discarded by the drop. The table is then recreated with Id, BankCode
 * and Description columns, and twenty-one rows are inserted. Down drops the table when present and
 * does not restore any earlier form.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
#pragma warning disable CS8618

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260319_112701, "Recriando tabela IV_IB_CorrespondingBank com campo Id corretamente")]
public class _20260319112701_Recriando_Tabela_IV_IB_CorrespondingBank_Com_Campo_Id_Correto : Migration
{
    /// <summary>
    /// PrefixoDeTabela supplies the full table name. The same name is reused to build the primary
    /// key constraint name, as "PK_" plus the table name plus "_Id".
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("CorrespondingBank");

    public override void Up()
    {
        // The whole rebuild sits inside this check, so a database where the table was never
        // created gains neither the table nor the rows.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // Dropping first frees the name for Create.Table below. Any rows added outside this
            // migration are lost here.
            Delete.Table(_nomeDaTabela);

            // Id has no identity setting, so every row below must supply its own Id, and the
            // primary key rejects a repeated value. BankCode holds at most three characters.
            Create.Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").NotNullable()
                .WithColumn("BankCode").AsString(3).Nullable()
                .WithColumn("Description").AsString(100).Nullable();

            // Row 0 is the "Nenhum" entry with BankCode "0"; the other rows carry three-digit
            // codes.
            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 0,
                    Description = "Nenhum",
                    BankCode = "0"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 1,
                    Description = "Banco SIFRA como correspondente Bradesco",
                    BankCode = "237"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 2,
                    Description = "Banco FDIC como correspondente Bradesco",
                    BankCode = "237"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 3,
                    Description = "Banco LS Interbank como correspondente Bradesco",
                    BankCode = "237"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 4,
                    Description = "Banco NA Fomento Mercantil como correspondente Bradesco",
                    BankCode = "237"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 5,
                    Description = "Banco Sofisa como Correspondente Bradesco",
                    BankCode = "237"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 6,
                    Description = "Banco Daycoval como Correspondente Bradesco",
                    BankCode = "237"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 7,
                    Description = "Banco Athena como Correspondente Bradesco",
                    BankCode = "237"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 8,
                    Description = "Banco Pará S.A Correspondente Bradesco",
                    BankCode = "237"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 9,
                    Description = "Banco Paulista Correspondente Bradesco",
                    BankCode = "237"
                });

            // Id 99 is inserted between 9 and 10. Insertion order has no effect on the key, so the
            // table ends up holding Ids 0 to 19 plus 99.
            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 99,
                    Description = "Outros Bancos Correspondente Bradesco",
                    BankCode = "237"
                });

            // Rows 10 and 11 use BankCode "341" and row 15 uses "033", while all other non-zero
            // rows share "237". BankCode therefore does not identify a row on its own.
            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 10,
                    Description = "Banco Daycoval como Correspondente Itau",
                    BankCode = "341"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 11,
                    Description = "Banco ABC como Correspondente Itau",
                    BankCode = "341"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 12,
                    Description = "Banco Pine como Correspondente Bradesco",
                    BankCode = "237"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 13,
                    Description = "Banco Tokio Mitisubshi como Correspondente Bradesco",
                    BankCode = "237"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 14,
                    Description = "Uniprime Cooperativa de Credito como Correspondente Bradesco",
                    BankCode = "237"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 15,
                    Description = "Banco Sofisa como correspondente Santander",
                    BankCode = "033"
                });

            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 16,
                    Description = "Banco RNX FDIC como correspondente Bradesco",
                    BankCode = "237"
                });
            
            // A new row needs an unused Id and a BankCode of at most three characters to fit the
            // key and the column size.
            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 17,
                    Description = "Banco SYVEREL como correspondente Bradesco",
                    BankCode = "237"
                });
            
            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 18,
                    Description = "Banco Apoio Securitizadora como correspondente Bradesco",
                    BankCode = "237"
                });
            
            Insert.IntoTable(_nomeDaTabela)
                .Row(new
                {
                    Id = 19,
                    Description = "Banco Quatá investimento como correspondente Bradesco",
                    BankCode = "237"
                });
        }
    }

    /// <summary>
    /// Only the table is removed; no step rebuilds the table as it was before Up ran.
    /// </summary>
    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
