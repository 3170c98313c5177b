/*
 * Rewrites the SBO user field IV_MeioPagto on table PCH6 through the MigrationSbo base. It sets
 * the field to a two-character alphanumeric with a fixed list of payment-method codes. Each code
 * is an enum value rendered as an integer string, and each label comes from that enum value's
 * description.
 */
using FluentMigrator;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260601151701, "Atualização do Campo [IV_MeioPagto] na Tabela PCH6")]
public class _20260601151701_Atualizacao_Campo_Usuario_Parcela : MigrationSbo
{
    /// <summary>
    /// UpdateUserField takes a collection, here built with a one-element collection expression. It
    /// changes an existing field rather than creating one.
    /// </summary>
    public override void Up() => UpdateUserField([ObterCampoMeioPagamento()]);

    /// <summary>
    /// Empty, so the updated definition stays after a rollback.
    /// </summary>
    public override void Down() { }

    /// <summary>
    /// Each key is the TiposDeMeioPagamento member cast to int and formatted as text, so the stored
    /// codes follow the enum's numeric values. EditSize 2 limits every key to two characters. A
    /// member whose integer value has three or more digits would not fit.
    /// </summary>
    private static UserField ObterCampoMeioPagamento() =>
        new()
        {
            FieldName = "IV_MeioPagto",
            SboTableName = "PCH6",
            Type = SAPbobsCOM.BoFieldTypes.db_Alpha,
            EditSize = 2,
            FieldDescription = "Meio de Pagamento",
            ValidValues = new()
            {
                { $"{TiposDeMeioPagamento.PixTransferencia.To<int>()}", TiposDeMeioPagamento.PixTransferencia.GetDescription() },
                { $"{TiposDeMeioPagamento.Boleto.To<int>()}", TiposDeMeioPagamento.Boleto.GetDescription() },
                { $"{TiposDeMeioPagamento.Van.To<int>()}", TiposDeMeioPagamento.Van.GetDescription() },
                { $"{TiposDeMeioPagamento.Ted.To<int>()}", TiposDeMeioPagamento.Ted.GetDescription() },
                { $"{TiposDeMeioPagamento.Cartao.To<int>()}", TiposDeMeioPagamento.Cartao.GetDescription() }
            },
            DefaultValue = "0",
        };
}
