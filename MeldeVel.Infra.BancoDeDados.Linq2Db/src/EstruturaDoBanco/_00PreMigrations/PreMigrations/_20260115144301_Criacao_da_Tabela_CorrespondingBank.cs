/*
 * Creates or completes the lookup table of corresponding banks: an explicit integer ID, a
 * three-character bank code and a description. For a new table, Up creates it and seeds twenty-one
 * rows, IDs 0 through 19 plus 99. For an existing table, Up adds only the missing columns and
 * inserts nothing, so the current contents stay as they are. Down drops the table, seeded rows
 * included.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115144301, "Criação da tabela IV_IB_CorrespondingBank")]
public class _20260115144301_Criacao_da_Tabela_CorrespondingBank : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("CorrespondingBank");
    
    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // Unlike the remittance-command table, ID has no Identity here, so each row must
            // supply its own ID, as every Insert below does.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_"+_nomeDaTabela+"_ID").NotNullable();
            // Three characters hold every seeded code, "237", "341" and "033" exactly and "0" with
            // room to spare. As a string column it also keeps the leading zero of "033", which a
            // numeric column would drop.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "BankCode")?.AsString(3).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Description")?.AsString(100).Nullable();
        }
        else
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("ID").AsInt32().PrimaryKey("PK_"+_nomeDaTabela+"_ID").NotNullable()
                .WithColumn("BankCode").AsString(3).Nullable()
                .WithColumn("Description").AsString(100).Nullable();
            
            // Row 0 is the "Nenhum" entry, and its code "0" is the only seeded code shorter than
            // three characters.
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 0, 
                Description = "Nenhum",
                BankCode = "0"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 1, 
                Description = "Banco SIFRA como correspondente Bradesco",
                BankCode = "237"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 2, 
                Description = "Banco FDIC como correspondente Bradesco",
                BankCode = "237"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 3, 
                Description = "Banco LS Interbank como correspondente Bradesco",
                BankCode = "237"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 4, 
                Description = "Banco NA Fomento Mercantil como correspondente Bradesco",
                BankCode = "237"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 5, 
                Description = "Banco Sofisa como Correspondente Bradesco",
                BankCode = "237"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 6, 
                Description = "Banco Daycoval como Correspondente Bradesco",
                BankCode = "237"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 7, 
                Description = "Banco Athena como Correspondente Bradesco",
                BankCode = "237"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 8, 
                Description = "Banco Pará S.A Correspondente Bradesco",
                BankCode = "237"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 9, 
                Description = "Banco Paulista Correspondente Bradesco",
                BankCode = "237"
            });
            // ID 99 is inserted between 9 and 10. Since every ID is explicit, insert order has no
            // effect on the stored keys, and 99 stays apart from the running sequence 0 to 19.
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 99, 
                Description = "Outros Bancos Correspondente Bradesco",
                BankCode = "237"
            });
            // Not every row uses "237": IDs 10 and 11 carry "341" and ID 15 carries "033". The
            // same bank name appears in both IDs 6 and 10 and in both IDs 5 and 15, each time with
            // a different code.
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 10, 
                Description = "Banco Daycoval como Correspondente Itau",
                BankCode = "341"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 11, 
                Description = "Banco ABC como Correspondente Itau",
                BankCode = "341"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 12, 
                Description = "Banco Pine como Correspondente Bradesco",
                BankCode = "237"
            });
            
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 13, 
                Description = "Banco Tokio Mitisubshi como Correspondente Bradesco",
                BankCode = "237"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 14, 
                Description = "Uniprime Cooperativa de Credito como Correspondente Bradesco",
                BankCode = "237"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 15, 
                Description = "Banco Sofisa como correspondente Santander",
                BankCode = "033"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 16, 
                Description = "Banco RNX FDIC como correspondente Bradesco",
                BankCode = "237"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 17, 
                Description = "Banco SYVEREL como correspondente Bradesco",
                BankCode = "237"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 18, 
                Description = "Banco Apoio Securitizadora como correspondente Bradesco",
                BankCode = "237"
            });
            // ID 19 is the last seeded row. With 99 also taken, a new entry must avoid 0 to 19 and
            // 99, because the primary key rejects duplicate IDs.
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 19, 
                Description = "Banco Quatá investimento como correspondente Bradesco",
                BankCode = "237"
            });
            
        }
        
    }
    public override void Down()
    {
        // When the table is missing, rolling back does nothing; when it is present, the table and
        // all its rows, seeded or not, are dropped together.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table( _nomeDaTabela);
        }
    }
}
