/*
 * Creates the payment contract table, which holds bank account details and the layouts, folders
 * and file name templates for remittance and return files; Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20151012104243)]
    public class _20151012104243_Criar_tabela_de_Contrato : Migration
    {
        /// <summary>
        /// Internal, so code in the same assembly can read the prefixed table name.
        /// </summary>
        internal static readonly string TabelaDeContrato = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");

        public override void Up()
        {
            Create.Table(TabelaDeContrato)
                  .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + TabelaDeContrato + "_Codigo").Identity()
                  .WithColumn("Descricao").AsString(200)
                  .WithColumn("DataCadastro").AsDateTime().WithDefault(SystemMethods.CurrentDateTime)
                  .WithColumn("CodigoDaFilial").AsInt32().Nullable()
                  .WithColumn("CodigoDoBanco").AsString(5)
                  .WithColumn("Agencia").AsString(30)
                  .WithColumn("ContaCorrente").AsString(50)
                  .WithColumn("NumeroDoConvenio").AsString(100)
                  .WithColumn("CodigoDoLayoutDaRemessa").AsString(200)
                  .WithColumn("SequencialDaProximaRemessa").AsInt32().WithDefaultValue(1)
                  .WithColumn("DiretorioPadraoDeRemessa").AsString(500)
                  .WithColumn("TemplateDoNomeDoArquivoDeRemessa").AsString(500)
                  .WithColumn("CodigoDoLayoutDeRetorno").AsString(200)
                  .WithColumn("DiretorioPadraoDoDeRetorno").AsString(500)
                  .WithColumn("PermitirAlterarOcorrenciasNoRetorno").AsBool()
                  .WithColumn("FormaDePagamentoDeBaixa").AsString(100).NotNullable().WithDefaultValue(string.Empty);
        }

        public override void Down()
        {
            Delete.Table(TabelaDeContrato);
        }
    }
}
