/*
 * Reads the instalment rows of the earlier add-on's slips. The mapping ties each property to its
 * column, and ObterTodosPor returns every row whose Code is in a given list of slip ids.
 */
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank;

/// <summary>
/// The instalments of the slips of the earlier add-on (SAP user table @DRARORIO_IB_TITULOS1, keyed by the slip), in the
/// logged-in company database.
/// </summary>
public class TodosOsBoletoParcelaB1Bank : Repositorio<BoletoParcelaB1Bank>, ITodosOsBoletoParcelaB1Bank
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsBoletoParcelaB1Bank(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Code maps to BoletoId and is the only column marked as key, so any key-based operation
        // on this entity matches on the slip id alone.
        fluentMappingBuilder.Entity<BoletoParcelaB1Bank>()
            .HasTableName("@DRARORIO_IB_TITULOS1")
            .Property(x => x.BoletoId).HasColumnName("Code").IsPrimaryKey()
            .Property(x => x.DocumentoId).HasColumnName("U_DocEntry")
            .Property(x => x.DocumentoTipo).HasColumnName("U_ObjType")
            .Property(x => x.SerialNf).HasColumnName("U_NumNf")
            .Property(x => x.ParcelaId).HasColumnName("U_Parcela")
            .Property(x => x.ValorParcela).HasColumnName("U_Valor")
            .Property(x => x.FilialId).HasColumnName("U_BPLID")
            .Property(x => x.ParceiroCodigo).HasColumnName("U_CardCode")
            .Property(x => x.ParceiroNome).HasColumnName("U_CardName");
    }

    /// <summary>
    /// Fetches the instalments of many slips in one query through Contains on the id list. Ids with
    /// no rows add nothing to the result.
    /// </summary>
    public List<BoletoParcelaB1Bank> ObterTodosPor(List<int> boletoIds) =>
        ObterPor(_empresaLogada.CompanyDb, p => boletoIds.Contains(p.BoletoId));
}
