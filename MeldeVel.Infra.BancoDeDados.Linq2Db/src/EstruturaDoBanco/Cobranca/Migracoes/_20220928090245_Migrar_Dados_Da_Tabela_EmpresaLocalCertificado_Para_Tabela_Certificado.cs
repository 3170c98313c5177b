/*
 * Copies every row of IV_IB_EmpresaLocalCertificado into IV_IB_Certificado with a single INSERT
 * ... SELECT, keeping Codigo and the audit values and mapping Certificado to Descricao.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20220928090245, "Migrar Dados da Tabela EmpresaLocalCertificado para tabela Certificado")]
    public class _20220928090245_Migrar_Dados_Da_Tabela_EmpresaLocalCertificado_Para_Tabela_Certificado : Migration
    {
        public override void Down()
        {

        }

        public override void Up()
        {
            // FilialCodigo takes the largest BPLId among IV_IB_CompanyLocal rows whose Id equals
            // EmpresaCodigo, giving one value, or NULL when none match.
            var sql =
                @"INSERT INTO [IV_IB_Certificado] ([Codigo], [Descricao], [SerieCertificado], [DataDeExpiracao], [SenhaCertificado], [FilialCodigo], [ArquivoId], [NomeDoArquivo], [DataCriacao], [UsuarioCriacao], [DataAlteracao], [UsuarioAlteracao]) 
SELECT  [Codigo], [Certificado], [SerieCertificado], [DataDeExpiracao], [SenhaCertificado], (SELECT Max([BPLId]) FROM [IV_IB_CompanyLocal] [emrpesa] WHERE [emrpesa].[Id] = [IV_IB_EmpresaLocalCertificado].[EmpresaCodigo]), [ArquivoId], [NomeDoArquivo], [DataCriacao], [UsuarioCriacao], [DataAlteracao], [UsuarioAlteracao] 
FROM [IV_IB_EmpresaLocalCertificado]";

            // Brackets become double quotes so the names use standard identifier quoting; this
            // works because brackets appear only around names.
            Execute.Sql(sql.Replace("[", "\"").Replace("]", "\""));
        }
    }
}
