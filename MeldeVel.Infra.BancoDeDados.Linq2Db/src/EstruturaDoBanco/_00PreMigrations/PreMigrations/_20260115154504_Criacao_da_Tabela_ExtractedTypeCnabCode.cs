/*
 * Sets up the largest lookup in this set: an integer Id primary key with a Description of up to
 * 100 characters, seeded with 111 rows. When the table already exists, Up only passes Id and
 * Description through the column helper and inserts nothing, so the table keeps whatever rows it
 * had. The existence check queries the database while Up runs. The create and all inserts are
 * queued and executed in the order written, so the table exists before its first row goes in.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;


/// <summary>
/// FluentMigrator records this migration in its version table under 20260115154504. If the number
/// is changed, the runner treats the class as a new migration that has not been applied.
/// </summary>
[Migration(20260115154504, "Criação da tabela IV_IB_ExtractedTypeCnabCode")]
public class _20260115154504_Criacao_da_Tabela_ExtractedTypeCnabCode : Migration
{
    /// <summary>
    /// The name comes from the shared prefix helper and is reused by every step below, so the
    /// existence check, the key constraint name, the inserts and Down all target the same table.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtractedTypeCnabCode");

    public override void Up()
    {
        // The check runs once, before any expression is queued, and exactly one branch follows, so
        // one run of Up either builds and seeds the table or patches its columns, never both.
        var existeTabela = Schema.Table(_nomeDaTabela).Exists();

        if (existeTabela)
        {
            // If the helper returns null, the ?. stops the chain and Id gets no type, key or
            // nullability. If it returns a builder, Id becomes an Int32 key whose constraint is
            // named PK_ plus the table name plus _ID.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Id")?
                .AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_ID")
                .NotNullable(); // ← ALTER para NOT NULL

            // The pattern match types Description only when the helper returns a non-null builder,
            // and gives it the same 100-character width as the create branch below.
            if (ExtencoesParaMigration
                    .CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description") is { } d1)
                d1.AsString(100).Nullable();
        }
        else
        {
            // Id is declared without Identity(), so the database generates no keys and every seed
            // row must carry its own. Description is nullable, but every row below fills it.
            Create.Table(_nomeDaTabela)
                .WithColumn("Id")
                .AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_ID")
                .NotNullable()

                .WithColumn("Description")
                .AsString(100)
                .Nullable();

            // Each Row takes an anonymous object whose property names, Id and Description, must
            // match the column names exactly. A misspelt property would point the insert at a
            // column that does not exist.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 0 , Description = "Não Definido"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 1 , Description = "Cheque"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 2 , Description = "Crédito em Conta"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 3 , Description = "Doc C"});
            // Description has no unique constraint, so similar texts such as "Doc C", "DOC D" and
            // "DOC" at Id 11 can sit side by side, and only the Id has to differ.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 4 , Description = "DOC D"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 5 , Description = "Débito em Cta. - Histórico"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 6 , Description = "TED O/D"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 7 , Description = "TED"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 8 , Description = "Transferência entre carteiras"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 9 , Description = "Compensação"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 10 , Description = "Débito em C/c"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 11 , Description = "DOC"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 12 , Description = "Débito em C/C - Lote de Fornecedor"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 13 , Description = "TED - Branco"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 14 , Description = "Santander alocado"});
            // The "(1)" and "(2)" suffixes here and on the two "TED - Remessa" rows keep otherwise
            // identical texts apart for readers. The database would accept them even if they were
            // equal.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 15 , Description = "TED - outra IF (1)"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 16 , Description = "TED - outra IF (2)"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 17 , Description = "D"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 18 , Description = "Credito em C/c - TED - Agendamento D+1 sem Taxa"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 19 , Description = "C - Depósito em cheque - Compensação"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 20 , Description = "TED - Santander"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 21 , Description = "TED - Remessa (1)"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 22 , Description = "TED - Itau"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 23 , Description = "TED - Remessa (2)"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 24 , Description = "Débito de Imposto (STN/SEFAZ)"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 25 , Description = "DOC - Devolução Por Erro Crédito D+2"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 26 , Description = "Débito em Conta de Poupança e outros de terceiros"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 27 , Description = "C OP Depósito em cheque - 15"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 28 , Description = "Débito Car/C/C"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 29 , Description = "Débito em C/c - Outra Cidade"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 30 , Description = "Débito em C/c - Barra Legal"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 31 , Description = "Débito em Cta. - Horário Diário"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 32 , Description = "Débito em Cta. - Horário Semanal"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 33 , Description = "Débito em Cta. - Horário Quinzenal"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 34 , Description = "Débito em Cta. - Horário Mensal"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 35 , Description = "Débito em Cta. - Horário Semestral"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 36 , Description = "Débito em Cta. - Horário Anual"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 37 , Description = "Débito em Cta. - Horário Vale/Adi/Sal.+Contas"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 38 , Description = "Débito em Cta. - Horário Tributos"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 39 , Description = "Débito em Cta. - Horário Créd/De/Aposent"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 40 , Description = "Pagamento de Tributos no Débito em Cta. - Horário Diário"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 41 , Description = "Pagamento de Tributos no Débito em Cta. - Horário Semanal"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 42 , Description = "Poupança Ouro"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 43 , Description = "Débito em C/C - Pagamentos"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 44 , Description = "Pagamento de Tributos no Débito em Cta. - Forn. Horário Diário"});
            // This is the longest text in the table at 63 characters, well within the
            // 100-character column. A text longer than the declared width would not fit the
            // column.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 45 , Description = "Pagamento de Tributos no Débito em Cta. - Forn. Horário Semanal"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 46 , Description = "Pagamento de Tributos no Débito em Cta. - Horário Quinzenal"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 47 , Description = "Pagamento de Tributos no Débito em Cta. - Horário Mensal"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 48 , Description = "Pagamento de Tributos no Débito em Cta. - Horário Semestral"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 49 , Description = "Pagamento de Tributos no Débito em Cta. - Horário Anual"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 50 , Description = "Pagamento de Tributos em Autenticação - Horário Diário"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 51 , Description = "Pagamento de Tributos em Autenticação - Horário Semanal"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 52 , Description = "Acréscimo de Autenticação para Débito em Cta. - D"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 53 , Description = "Acréscimo de Autenticação para Débito em Cta. - S"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 54 , Description = "Débito em Cta. para DDA - Horário Diário"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 55 , Description = "Débito em Cta. - DARFs Dominância SRF"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 56 , Description = "Débito em Cta. - DARFs Dominância ECT"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 57 , Description = "Débito em Cta. - DARFs Dominância INSS"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 58 , Description = "Débito em Cta. - DARFs Dominância CAIXA ECON FEDERAL"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 59 , Description = "Débito em Cta. - DARFs Dominância BANCO BRASIL"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 60 , Description = "DUC - Nota Fiscal de Concessionária"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 61 , Description = "Débito em Cta. - DARFs Dominância STN/BACEN"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 62 , Description = "Falha no Cálculo - Envio de Outro Boleto"});
            // Ids 63 to 84 form one run of 22 rows that share the "Pagamentos Banco Private - "
            // prefix and differ only in the name after it.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 63 , Description = "Pagamentos Banco Private - Santander"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 64 , Description = "Pagamentos Banco Private - Real"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 65 , Description = "Pagamentos Banco Private - Sudameris"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 66 , Description = "Pagamentos Banco Private - ABN Amro"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 67 , Description = "Pagamentos Banco Private - Abn Amro Real"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 68 , Description = "Pagamentos Banco Private - Bradesco Nacional"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 69 , Description = "Pagamentos Banco Private - Banco Privado Portugues"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 70 , Description = "Pagamentos Banco Private - Boston Intl"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 71 , Description = "Pagamentos Banco Private - Banespa"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 72 , Description = "Pagamentos Banco Private - Banespa Santander"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 73 , Description = "Pagamentos Banco Private - Chase Manhatan"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 74 , Description = "Pagamentos Banco Private - Citibank N.A."});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 75 , Description = "Pagamentos Banco Private - Citibank S.A."});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 76 , Description = "Pagamentos Banco Private - Citbank Santander"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 77 , Description = "Pagamentos Banco Private - Crefisul Banco"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 78 , Description = "Pagamentos Banco Private - Lloyds Bank"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 79 , Description = "Pagamentos Banco Private - BRE Bank"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 80 , Description = "Pagamentos Banco Private - Barclays Bank"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 81 , Description = "Pagamentos Banco Private - BBV Banco"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 82 , Description = "Pagamentos Banco Private - Bancobradesco S.A"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 83 , Description = "Pagamentos Banco Private - Hsbc Bank Brasil"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 84 , Description = "Pagamentos Banco Private - American Express"});
            // Ids 85 to 90 are a run of six DOC variants. Further DOC-related texts appear at 11,
            // 25 and 96 to 97, so the Id, not the wording, identifies a row.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 85 , Description = "DOC - Pessoa Jurídica"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 86 , Description = "DOC Pessoa Fisica"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 87 , Description = "DOC - Outra IF"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 88 , Description = "DOC - Santander"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 89 , Description = "DOC - Devolução"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 90 , Description = "DOC - Outros Bancos"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 91 , Description = "Débito em Cta./ Lote"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 92 , Description = "Devolução de Cobrança - N/ Emissão"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 93 , Description = "Devolução de Cobrança - Emissão BB"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 94 , Description = "Débito Cheque"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 95 , Description = "Transferência de Salários"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 96 , Description = "Débito em C/c Pessoa Física (DOC)"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 97 , Description = "Débito em C/c Pessoa Juridica (Doc)"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 98 , Description = "Débito em C/c Pessoa Física (Ted)"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 99 , Description = "Débito em C/c Pessoa Juridica (Ted)"});
            // Id 102 closes the contiguous run from 0 to 102, which holds 103 rows.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 100 , Description = "Pagamento Diversos"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 101 , Description = "Programado Mensal"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 102 , Description = "Programado Anual"});
            // After 102 the Ids jump to 203, then to 307 and 410, so the key is not a dense
            // sequence. In numbers: 103 rows for Ids 0 to 102, four for 203 to 206, two for 307 to
            // 308 and two for 410 to 411, giving 111 rows. Code that maps to this table must use
            // these exact values and must not derive an Id from a row count or position.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 203 , Description = "Doc de Cred Refer As10 Da Remun Ao Cooperado"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 204 , Description = "Doc De Cred Refer AS10 Da Remun Ao Cooperado Conta Diversa"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 205 , Description = "Doc de Cred Relativo AS11 da Remun.ao Cooperado (BB)"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 206 , Description = "Doc De Cred Relativo AS11 Da Remun Ao Cooperado Conta Diversa"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 307 , Description = "Doc Refer Antecipação AS9 (Detalhe I)"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 308 , Description = "Doc Refer Antec.AS9 (Detalhe I) Cta. Diversa"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 410 , Description = "Ordem de Pagamento Fornecedor"});
            // A new code added here needs an Id not used above, since a repeat would violate the
            // primary key. Because the migration is recorded as applied by its version, added rows
            // reach only databases that have not yet run it and that take the create branch.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 411 , Description = "Transferência Mesma Titularidade"});
        }
    }

    /// <summary>
    /// Down drops the whole table whenever it exists, which removes all 111 seed rows and any later
    /// ones, even when Up took the columns-only branch.
    /// </summary>
    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
