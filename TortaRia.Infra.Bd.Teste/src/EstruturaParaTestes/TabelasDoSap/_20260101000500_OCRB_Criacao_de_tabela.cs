using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;


/// <summary>
/// The version number orders this migration among the others; changing it makes FluentMigrator
/// treat it as a new, unapplied migration.
/// </summary>
[Migration(20260101000500)]
public class _20260101000500_OCRB_Criacao_de_tabela : Migration
{
    /// <summary>
    /// Up and Down share this name, so both always act on the same table.
    /// </summary>
    private readonly string _nomeDaTabela = "OCRB";

    public override void Up()
    {
        // The existence check makes Up idempotent: on a database that already has the table, the
        // migration is recorded as applied without touching the existing table or its columns. A
        // schema that differs from this definition is therefore kept as it is.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;
        
        // AbsEntry is the only required column. Every other column is nullable, so test rows need
        // only a unique AbsEntry, and queries must handle null in any other field. String lengths
        // are upper bounds, for example ControlKey holds at most 2 characters and AcctType at most
        // 1.
        Create.Table(_nomeDaTabela)
            .WithColumn("AbsEntry").AsInt32().PrimaryKey()           // Código único (PK)
                .WithColumn("CardCode").AsString(15).Nullable()          // código do parceiro de negócio
                .WithColumn("BankCode").AsString(30).Nullable()          // código do banco no mestre , ou seja, esse código é o mesmo que tem na tabela ODSC
                .WithColumn("Country").AsString(3).Nullable()            // código do país
                .WithColumn("Account").AsString(50).Nullable()           // IBAN
                .WithColumn("Branch").AsString(50).Nullable()            // nome do banco na tablea DSC1 e agencia na tabela OCRB
                .WithColumn("Street").AsString(100).Nullable()           // rua
                .WithColumn("Block").AsString(100).Nullable()            // bairro
                .WithColumn("ZipCode").AsString(20).Nullable()           // CEP
                .WithColumn("City").AsString(100).Nullable()             // cidade
                .WithColumn("County").AsString(100).Nullable()           // condado
                .WithColumn("State").AsString(3).Nullable()              // UF
                .WithColumn("ControlKey").AsString(2).Nullable()         // dígito verificador da conta corrente
                //=========== NÃO TEM NÃO ESTA LISTADO NA DOCUMENTAÇÃO
                .WithColumn("UsrNumber1").AsString(25).Nullable()        // código da operação do banco
                .WithColumn("UsrNumber2").AsString(25).Nullable()        // conta corrente
                .WithColumn("UsrNumber3").AsString(25).Nullable()        // conta corrente  (acho mas não encontrado o motivo de existência
                .WithColumn("UsrNumber4").AsString(25).Nullable()        // conta par (acho mas não encontrado o motivo de existência
                .WithColumn("IBAN").AsString(50).Nullable()              // IBAN
                .WithColumn("LogInstanc").AsInt32().Nullable()           // tipo de instrução do banco (outra instrução do banco :CNAB para boleto ,TED, DOC e etc)    
                .WithColumn("Building").AsString(2000).Nullable()        // descrição da operação
                .WithColumn("AliasName").AsString(50).Nullable()         // usado pelo contas a pagar para determinar o banco
                .WithColumn("AcctType").AsString(1).Nullable()           // tipo da conta bancária '1'= conta corrente, '2'=poup.
                .WithColumn("BankKey").AsInt32().Nullable()              // código do banco (não achado na tabela ODSC tem campos com o bankcode, aliasname) ?????
                .WithColumn("BIK").AsString(15).Nullable()               // BIC/ SWIFT code (Standard chartered bank)
                .WithColumn("AcctName").AsString(250).Nullable()         // descrição da conta ( PAG BRADESCO),outras legendas diversas de contas no banco para mostrar no layout do CNAB por exemplo
                .WithColumn("CorresAcct").AsString(30).Nullable()        // conta corrente usado no "correspondent banking" quando um banco coreesponde a outro banco ?? não tem coluna igual a essa no ODSC
                .WithColumn("Phone").AsString(25).Nullable()             // telefone
                .WithColumn("Fax").AsString(25).Nullable()               // fax
                //=== NAO ENCONTRADO A DOCUMENTASÇÃO DAS COLUNAS A SEGUIR
                .WithColumn("ISRType").AsInt16().Nullable()              // valores de 1 a 7
                .WithColumn("ISRBillerI").AsString(9).Nullable()
                .WithColumn("CustIdNum").AsString(6).Nullable()
                .WithColumn("AddrType").AsString(100).Nullable()
                .WithColumn("StreetNo").AsString(100).Nullable()         // campo numero que já existe na tabela MASTER PO PARCEIRO DE NEGOCIOS
                .WithColumn("SwiftNum").AsString(50).Nullable()
                .WithColumn("ABARoutNum").AsString(25).Nullable()
                .WithColumn("MandateID").AsString(35).Nullable()
                .WithColumn("SignDate").AsDateTime().Nullable()
                .WithColumn("PWZAbsEntr").AsInt32().Nullable()
                .WithColumn("BranchChk").AsString(5).Nullable()          // dígito verificador da agencia bancaria
                .WithColumn("MandatDate").AsDateTime().Nullable()
                .WithColumn("SeqType").AsString(4).Nullable()
                .WithColumn("ActType").AsString(1).Nullable()
                .WithColumn("IsPrenot").AsString(1).Nullable();          // Prenotification record, ou seja, se um pagamento automatico esta preotificado como pre-aprovado, a prenotification record means that status of autorization for transferring money to the account (A=approved, P=pending)
    }


    public override void Down()
    {
        // The guard mirrors Up, so rolling back on a database without the table succeeds instead
        // of failing on a missing table.
        if(!Schema.Table(_nomeDaTabela).Exists())
            return;
        
        // Dropping the table discards all rows with it, including a table that existed before this
        // migration ran and was only skipped by Up.
        Delete.Table(_nomeDaTabela);
    }
}
