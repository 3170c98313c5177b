/*
 * Re-applies the IV_MeioPagto user field definition on PCH6 with a sixth valid value, Dda, added.
 * This happens only when that column already exists in the SBO schema. Otherwise Up does nothing,
 * and the field is not created.
 */
using FluentMigrator;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260603101701, "Atualização do Campo [IV_MeioPagto] na Tabela PCH6")]
public class _20260603101701_Sbo_Atualizacao_De_Campo_De_Usuario : MigrationSbo
{
    /// <summary>
    /// This constant and _nomeDoObjeto feed both the existence check and the field definition, so
    /// the two cannot refer to different objects.
    /// </summary>
    private const string _nomeDaTabela = "PCH6";
    private const string _nomeDoObjeto = "IV_MeioPagto";
    /// <summary>
    /// Guarding with ColumnExists lets the migration run against company databases where the field
    /// was never added, without failing.
    /// </summary>
    public override void Up()
    {
        if (UserFieldRepository.ColumnExists(_nomeDaTabela, _nomeDoObjeto))
            UpdateUserField([ObterCampoMeioPagamento()]);
    }

    /// <summary>
    /// No rollback, so the six-value list stays in place.
    /// </summary>
    public override void Down() { }

    /// <summary>
    /// The list is the earlier five payment methods plus Dda. Like the others, Dda's key is its
    /// enum integer as text, and it must fit EditSize 2. The default stays "0".
    /// </summary>
    private static UserField ObterCampoMeioPagamento() =>
       new()
       {
           FieldName = _nomeDoObjeto,
           SboTableName = _nomeDaTabela,
           Type = SAPbobsCOM.BoFieldTypes.db_Alpha,
           EditSize = 2,
           FieldDescription = "Meio de Pagamento",
           ValidValues = new()
           {
                { $"{TiposDeMeioPagamento.PixTransferencia.To<int>()}", TiposDeMeioPagamento.PixTransferencia.GetDescription() },
                { $"{TiposDeMeioPagamento.Boleto.To<int>()}", TiposDeMeioPagamento.Boleto.GetDescription() },
                { $"{TiposDeMeioPagamento.Van.To<int>()}", TiposDeMeioPagamento.Van.GetDescription() },
                { $"{TiposDeMeioPagamento.Ted.To<int>()}", TiposDeMeioPagamento.Ted.GetDescription() },
                { $"{TiposDeMeioPagamento.Cartao.To<int>()}", TiposDeMeioPagamento.Cartao.GetDescription() },
                { $"{TiposDeMeioPagamento.Dda.To<int>()}", TiposDeMeioPagamento.Dda.GetDescription() }
           },
           DefaultValue = "0",
       };
}
