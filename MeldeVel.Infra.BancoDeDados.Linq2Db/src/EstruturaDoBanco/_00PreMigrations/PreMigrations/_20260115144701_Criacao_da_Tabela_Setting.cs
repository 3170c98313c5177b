/*
 * Makes sure a settings table exists with a fixed set of nullable configuration columns, as a
 * FluentMigrator migration. When Up runs it checks the database. If the table is already there,
 * each column goes through the CriarCampoSeNaoExiste helper. Otherwise the whole table is created
 * in one Create.Table chain and seeded with a single row. One field holds the table name; Up, Down
 * and the primary key name all use it, and Down drops the table if it is present.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations
{
    /// <summary>
    /// FluentMigrator orders and records migrations by this numeric version, so it must stay unique
    /// and sort after the migrations this one depends on. If the number changes after deployment,
    /// the runner treats it as a new migration that has not been applied.
    /// </summary>
    [Migration(20260115144701, "Criação da tabela IV_IB_Setting")]
    public class _20260115144701_Criacao_da_Tabela_Setting : Migration
    {

        /// <summary>
        /// Computed once per instance by the prefix helper. Both Up branches, Down and the key name
        /// "PK_" + name + "_ID" read this same value, so they all address the same table.
        /// </summary>
        private readonly string  _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Setting");

        /// <summary>
        /// Up chooses between two paths when it runs, so running it against a database that already
        /// has the table does not try to create the table again.
        /// </summary>
        public override void Up()
        {
            // Existing-table path: the columns are added one by one instead of recreating the
            // table, so rows already stored in it are kept.
            if (Schema.Table(_nomeDaTabela).Exists())
            {
               // Each call hands back either a column builder or null. The ?. operator skips the
               // type and constraint chain when the result is null, so that column is left
               // untouched. This ID definition mirrors the one in Create.Table, including the
               // identity and the named primary key.
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable();
               // From here on, the names, types and nullability must match the Create.Table list
               // below column for column. A column added to only one branch makes the table's
               // shape depend on which path ran.
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "UseTaxLogon")?.AsBoolean().Nullable(); 
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "PrjCodeSource")?.AsInt32().Nullable(); 
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "GroupedBoeEnabled")?.AsBoolean().Nullable(); 
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "ReasonOccEnabled")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnableAuditProcess")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "AllowSelectContractToBoe")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "AllowConfigBpBoeGeneretedBy")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "AllowSelectModePortfolio")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnableNoteReturnLock")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "UpdatePaymentFormByUser")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "ListDocumentsOnlyFromLoggedDatabase")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "GerarBoletoAgrupadoDeMultiplasFiliais")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "GeneratePDFOnCreateDocument")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "UsarProcessadorAlternativoImpressaoBoleto")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "ExportarBoletosAgrupadosPorDocumento")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "ConsiderarFormaPagamentoDaParcela")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "UsarEnderecoEDadosFiscaisDoDocumento")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "ListarTituloEContratosSomenteDaBaseLogada")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "HabilitarCustomizacaoParceiroImprimirBoleto")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "GravarValorDoDescontoCondicionalNoBoleto")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "DesconsiderarBoletosInconsistentesRemessa")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "UtilizarTemplatesEmailCustomizado")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "SelecionarDiretorioNaExportacaoBoleto")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "ImprimirLoteBoletosAgrupado")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "PermitirAlterarBoletoParaAguardandoCancelamento")?.AsBoolean().Nullable();
               // AsDecimal is called without precision or scale, so the database provider's
               // default decimal type applies to these three percentage columns, the same as in
               // the Create.Table branch.
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "JurosPercentual")?.AsDecimal().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "DescontoPercentual")?.AsDecimal().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "MultaPercentual")?.AsDecimal().Nullable();
               // The only text column; it holds at most 100 characters, in both branches.
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "ObservacaoDoDiario")?.AsString(100).Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "PermitirEditarDescontoJurosMulta")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoPermitirBaixarParcelaBoletoAberto")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "UsarConsolidadorDocumentoComoPagadorBoleto")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoExigirDataNaRemessaAlteracaoVencimento")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "AtualizarValorJurosDataLancamento")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "GerarBoletoAgrupadoNumeroDaFatura")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "DefinirDadosPagadorDoBoletoNoEnderecoPn")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "ProcessoAlternativoContabilizacaoRenegociacao")?.AsBoolean().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "DataAgrupamento")?.AsInt32().Nullable();
               this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoDeDataDocumento")?.AsInt32().Nullable();
            }
            else
            {
                // Fresh-table path: the same columns as above are declared in one expression.
                // Every column except the identity key is nullable, which lets the insert below
                // supply a single value.
                Create.Table(_nomeDaTabela)
                      .WithColumn("ID").AsInt32().PrimaryKey("PK_"+ _nomeDaTabela + "_ID").Identity().NotNullable()
                      .WithColumn("UseTaxLogon").AsBoolean().Nullable()
                      .WithColumn("PrjCodeSource").AsInt32().Nullable()
                      .WithColumn("GroupedBoeEnabled").AsBoolean().Nullable()
                      .WithColumn("ReasonOccEnabled").AsBoolean().Nullable()
                      .WithColumn("EnableAuditProcess").AsBoolean().Nullable()
                      .WithColumn("AllowSelectContractToBoe").AsBoolean().Nullable()
                      .WithColumn("AllowConfigBpBoeGeneretedBy").AsBoolean().Nullable()
                      .WithColumn("AllowSelectModePortfolio").AsBoolean().Nullable()
                      .WithColumn("EnableNoteReturnLock").AsBoolean().Nullable()
                      .WithColumn("UpdatePaymentFormByUser").AsBoolean().Nullable()
                      .WithColumn("ListDocumentsOnlyFromLoggedDatabase").AsBoolean().Nullable()
                      .WithColumn("GerarBoletoAgrupadoDeMultiplasFiliais").AsBoolean().Nullable()
                      .WithColumn("GeneratePDFOnCreateDocument").AsBoolean().Nullable()
                      .WithColumn("UsarProcessadorAlternativoImpressaoBoleto").AsBoolean().Nullable()
                      .WithColumn("ExportarBoletosAgrupadosPorDocumento").AsBoolean().Nullable()
                      .WithColumn("ConsiderarFormaPagamentoDaParcela").AsBoolean().Nullable()
                      .WithColumn("UsarEnderecoEDadosFiscaisDoDocumento").AsBoolean().Nullable()
                      .WithColumn("ListarTituloEContratosSomenteDaBaseLogada").AsBoolean().Nullable()
                      .WithColumn("HabilitarCustomizacaoParceiroImprimirBoleto").AsBoolean().Nullable()
                      .WithColumn("GravarValorDoDescontoCondicionalNoBoleto").AsBoolean().Nullable()
                      .WithColumn("DesconsiderarBoletosInconsistentesRemessa").AsBoolean().Nullable()
                      .WithColumn("UtilizarTemplatesEmailCustomizado").AsBoolean().Nullable()
                      .WithColumn("SelecionarDiretorioNaExportacaoBoleto").AsBoolean().Nullable()
                      .WithColumn("ImprimirLoteBoletosAgrupado").AsBoolean().Nullable()
                      .WithColumn("PermitirAlterarBoletoParaAguardandoCancelamento").AsBoolean().Nullable()
                      .WithColumn("JurosPercentual").AsDecimal().Nullable()
                      .WithColumn("DescontoPercentual").AsDecimal().Nullable()
                      .WithColumn("MultaPercentual").AsDecimal().Nullable()
                      .WithColumn("ObservacaoDoDiario").AsString(100).Nullable()
                      .WithColumn("PermitirEditarDescontoJurosMulta").AsBoolean().Nullable()
                      .WithColumn("NaoPermitirBaixarParcelaBoletoAberto").AsBoolean().Nullable()
                      .WithColumn("UsarConsolidadorDocumentoComoPagadorBoleto").AsBoolean().Nullable()
                      .WithColumn("NaoExigirDataNaRemessaAlteracaoVencimento").AsBoolean().Nullable()
                      .WithColumn("AtualizarValorJurosDataLancamento").AsBoolean().Nullable()
                      .WithColumn("GerarBoletoAgrupadoNumeroDaFatura").AsBoolean().Nullable()
                      .WithColumn("DefinirDadosPagadorDoBoletoNoEnderecoPn").AsBoolean().Nullable()
                      .WithColumn("ProcessoAlternativoContabilizacaoRenegociacao").AsBoolean().Nullable()
                      .WithColumn("DataAgrupamento").AsInt32().Nullable()
                      .WithColumn("TipoDeDataDocumento").AsInt32().Nullable();

                // The seed row is written only on this path, so a table that already existed gets
                // no new row. Only PrjCodeSource is set, from false converted by the To<int>
                // extension. ID comes from the identity column and every other column stays null.
                Insert.IntoTable(_nomeDaTabela)
                    .Row(new { PrjCodeSource = false.To<int>() });
            }
        }

        /// <summary>
        /// Down removes the table whichever branch Up took, including a table that existed before
        /// Up ran, and all its stored settings go with it.
        /// </summary>
        public override void Down()
        {
            // The existence check keeps a rollback from failing when the table is already gone.
            if (Schema.Table(_nomeDaTabela).Exists())
            {
                Delete.Table(_nomeDaTabela);
            }
        }
    }
}
