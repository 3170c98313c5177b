/*
 * Creates the DDA table with a database-generated Codigo key and only nullable other columns when
 * it is missing, and drops it on rollback. Up checks for the table before creating it and Down
 * checks before dropping it, so each runs whether or not the table is there. The table name is
 * computed once per object and feeds both directions and the key constraint name. Columns prefixed
 * Empresa, Cobranca, Cedente and SacadorAvalista hold parallel sets of bank or registration
 * fields. Money and percentages use decimal(19, 6), and no foreign keys or indexes are declared.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the DDA (authorised direct debit) table on a fresh company database, before the first
/// migration that alters it, with the columns of its entity that its mapping does not ignore, but
/// NumeroBoleto and MensagemDaUltimaOcorrencia, which later migrations add.
/// </summary>
[Migration(20230313115400, "Criação da tabela IV_IB_DDA")]
public class _20230313115400_Criacao_da_Tabela_DDA : Migration
{
    /// <summary>
    /// With a table name T the key constraint below becomes PK_T_Codigo.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("DDA");

    public override void Up()
    {
        // Returns before creating anything when the table exists, so later changes to this list
        // never alter an existing table.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Unlike the other tables here, the key column is Codigo, an identity the database fills
        // in. Data1Desconto to Data3Desconto, DataMulta and DataLimitePagamento hold up to 20
        // characters of text, not dates, so they sort and compare as text. The Int16 columns, such
        // as CodigoMulta, CodigoJurosMora and CobrancaCodigoMoeda, accept only -32768 to 32767.
        // CodigoDeBarras and LinhaDigitavel take up to 60 characters, and LogVinculo up to 4000.
        // The boolean columns are nullable, so readers must handle null as a third state.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("StatusId").AsInt32().Nullable()
            .WithColumn("CodigoDoContrato").AsInt32().Nullable()
            .WithColumn("EmpresaInscricao").AsString(100).Nullable()
            .WithColumn("EmpresaCodigoBanco").AsString(100).Nullable()
            .WithColumn("EmpresaCodigoConvenio").AsString(100).Nullable()
            .WithColumn("EmpresaAgencia").AsString(100).Nullable()
            .WithColumn("EmpresaAgenciaDigito").AsString(100).Nullable()
            .WithColumn("EmpresaContaNumero").AsString(100).Nullable()
            .WithColumn("EmpresaContaDigito").AsString(100).Nullable()
            .WithColumn("CodigoDeBarras").AsString(60).Nullable()
            .WithColumn("LinhaDigitavel").AsString(60).Nullable()
            .WithColumn("NumeroTituloCobranca").AsString(100).Nullable()
            .WithColumn("EmissaoTitulo").AsDateTime().Nullable()
            .WithColumn("VencimentoTitulo").AsDateTime().Nullable()
            .WithColumn("ValorNominalTitulo").AsDecimal(19, 6).Nullable()
            .WithColumn("CedenteTipoInscricao").AsInt32().Nullable()
            .WithColumn("CedenteNumeroInscricao").AsString(100).Nullable()
            .WithColumn("CedenteNome").AsString(100).Nullable()
            .WithColumn("CobrancaCodigoMoeda").AsInt16().Nullable()
            .WithColumn("CobrancaBancoCodigo").AsString(100).Nullable()
            .WithColumn("CobrancaAgencia").AsString(100).Nullable()
            .WithColumn("CobrancaAgenciaDigito").AsString(100).Nullable()
            .WithColumn("CobrancaConta").AsString(100).Nullable()
            .WithColumn("CobrancaContaDigito").AsString(100).Nullable()
            .WithColumn("CobrancaPraca").AsString(100).Nullable()
            .WithColumn("CobrancaCodigoCarteira").AsString(100).Nullable()
            .WithColumn("EspecieTitulo").AsString(100).Nullable()
            .WithColumn("Codigo1Desconto").AsInt16().Nullable()
            .WithColumn("Data1Desconto").AsString(20).Nullable()
            .WithColumn("Percentual1Desconto").AsDecimal(19, 6).Nullable()
            .WithColumn("Valor1Desconto").AsDecimal(19, 6).Nullable()
            .WithColumn("Codigo2Desconto").AsInt16().Nullable()
            .WithColumn("Data2Desconto").AsString(20).Nullable()
            .WithColumn("Percentual2Desconto").AsDecimal(19, 6).Nullable()
            .WithColumn("Valor2Desconto").AsDecimal(19, 6).Nullable()
            .WithColumn("Codigo3Desconto").AsInt16().Nullable()
            .WithColumn("Data3Desconto").AsString(20).Nullable()
            .WithColumn("Percentual3Desconto").AsDecimal(19, 6).Nullable()
            .WithColumn("Valor3Desconto").AsDecimal(19, 6).Nullable()
            .WithColumn("CodigoDeProtesto").AsInt16().Nullable()
            .WithColumn("DiasProtesto").AsInt32().Nullable()
            .WithColumn("DataLimitePagamento").AsString(20).Nullable()
            .WithColumn("CodigoMulta").AsInt16().Nullable()
            .WithColumn("DataMulta").AsString(20).Nullable()
            .WithColumn("PercentualMulta").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorDaMulta").AsDecimal(19, 6).Nullable()
            .WithColumn("CodigoJurosMora").AsInt16().Nullable()
            .WithColumn("PercentualJuroMora").AsDecimal(19, 6).Nullable()
            .WithColumn("JurosMora").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorAbatimento").AsDecimal(19, 6).Nullable()
            .WithColumn("SacadorAvalistaNome").AsString(100).Nullable()
            .WithColumn("SacadorAvalistaTipoInscricao").AsInt32().Nullable()
            .WithColumn("SacadorAvalistaNumeroInscricao").AsString(100).Nullable()
            .WithColumn("Instrucao1").AsString(200).Nullable()
            .WithColumn("Instrucao2").AsString(200).Nullable()
            .WithColumn("CodigoParceiro").AsString(100).Nullable()
            .WithColumn("ChaveBoleto").AsInt32().Nullable()
            .WithColumn("CodigoDoContasAPagar").AsInt32().Nullable()
            .WithColumn("NomeDoArquivo").AsString(300).Nullable()
            .WithColumn("DataDoArquivo").AsDateTime().Nullable()
            .WithColumn("UsuarioDoProcesso").AsString(100).Nullable()
            .WithColumn("DataDoProcesso").AsDateTime().Nullable()
            .WithColumn("CompanyId").AsInt32().Nullable()
            .WithColumn("NumeroNota").AsString(100).Nullable()
            .WithColumn("DocumentoId").AsInt32().Nullable()
            .WithColumn("TipoDocumento").AsInt32().Nullable()
            .WithColumn("EmissaoNota").AsDateTime().Nullable()
            .WithColumn("VencimentoNota").AsDateTime().Nullable()
            .WithColumn("ValorNota").AsDecimal(19, 6).Nullable()
            .WithColumn("MotivoDeCancelamento").AsString(500).Nullable()
            .WithColumn("DescontoPorInstrucao").AsBoolean().Nullable()
            .WithColumn("DataPagamento").AsDateTime().Nullable()
            .WithColumn("CodFilial").AsInt32().Nullable()
            .WithColumn("ErroVinculo").AsString(1000).Nullable()
            .WithColumn("ValorDoPagamento").AsDecimal(19, 6).Nullable()
            .WithColumn("VinculoAutomaticoServico").AsBoolean().Nullable()
            .WithColumn("LogVinculo").AsString(4000).Nullable()
            .WithColumn("ErroVinculoAutomatico").AsBoolean().Nullable()
            .WithColumn("ContratoVinculo").AsInt32().Nullable()
            .WithColumn("PermitirPagaBoletoMultaJuros").AsBoolean().Nullable()
            .WithColumn("HashDoArquivo").AsString(200).Nullable();
    }

    public override void Down()
    {
        // Drops the table and every row whenever it exists, including a table that Up found
        // already present.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
