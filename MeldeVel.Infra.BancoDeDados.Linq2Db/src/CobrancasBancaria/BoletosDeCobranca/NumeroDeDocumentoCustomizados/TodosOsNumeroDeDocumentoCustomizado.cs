using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.NumeroDeDocumentoCustomizados;

/// <summary>
/// The slip document number a company customizes through the GetDocNumber procedure of the add-on
/// database, given the company database, the SAP document and its installment.
/// </summary>
public class TodosOsNumeroDeDocumentoCustomizado : Repositorio<TodosOsNumeroDeDocumentoCustomizado.Linha>, ITodosOsNumeroDeDocumentoCustomizado
{
    private const string Procedure = "GetDocNumber";
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsNumeroDeDocumentoCustomizado(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<Linha>()
            .Property(l => l.Numero);
    }

    /// <summary>
    /// The number the procedure gives; null when it finds no document.
    /// </summary>
    public string ObterPor(IEmpresaLocal empresaLocal, IdDoDocumento idDoDocumento, int parcelaId)
    {
        // The procedure takes the document table without its leading "O" (OPCH gives PCH).
        var sufixoDaTabela = TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(idDoDocumento.TipoDoDocumento).Substring(1);
        return Executar(_bancoDeDadosAddon.BancoDeDados, db =>
        {
            var comando = EhHana(db)
                ? $@"CALL ""{Procedure}""(:pCompanyDb, :pObjId, :pTblSuffix, :pDocEntry, :pInstallmentId)"
                : $"EXEC [dbo].[{Procedure}] @pCompanyDb, @pObjId, @pTblSuffix, @pDocEntry, @pInstallmentId";
            return db.Query<string>(comando,
                    new DataParameter("pCompanyDb", empresaLocal.BancoDeDados, DataType.NVarChar),
                    new DataParameter("pObjId", idDoDocumento.TipoDoDocumento, DataType.Int32),
                    new DataParameter("pTblSuffix", sufixoDaTabela, DataType.NVarChar),
                    new DataParameter("pDocEntry", idDoDocumento.DocumentoId, DataType.Int32),
                    new DataParameter("pInstallmentId", parcelaId, DataType.Int32))
                .FirstOrDefault();
        });
    }

    /// <summary>
    /// The one column the procedure returns.
    /// </summary>
    public class Linha
    {
        public string Numero { get; set; }
    }
}
