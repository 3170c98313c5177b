/*
 * Seeds one row into the VinculoDeFormaDePagamentoBancoComMeioDePagamento table on Up and removes
 * it on Down. Both methods read the same four constants, so the row Down targets is the row Up
 * wrote.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20251003121501, "Carga de Dados na Tabela [VinculoDeFormaDePagamentoBancoComMeioDePagamento]")]
public class _20251003121501_Carga_De_Dados_Na_Tabela_VinculoDeFormaDePagamentoBancoComMeioDePagamento : Migration
{
    /// <summary>
    /// These constants are shared by Up and Down, so editing one here changes both and keeps Down
    /// matching the inserted row.
    /// </summary>
    private const int _meioDePagamento = 9;
    private const int _tipoDeTransferencia = 0;
    private const int _segmentoDoBoleto = 0;
    private const int _formaDePagamentoBanco = 93;
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("VinculoDeFormaDePagamentoBancoComMeioDePagamento");

    public override void Up()
    {
        Insert
            .IntoTable(_nomeDaTabela)
            .Row(new
            {
                MeioDePagamento = _meioDePagamento,
                TipoDeTransferencia = _tipoDeTransferencia,
                SegmentoDoBoleto = _segmentoDoBoleto,
                FormaDePagamentoBanco = _formaDePagamentoBanco,
            });
    }

    public override void Down()
    {
        // The delete removes every row whose four columns all equal the constants, not only the
        // one Up added.
        Delete.FromTable(_nomeDaTabela).Row(new
        {
            MeioDePagamento = _meioDePagamento,
            TipoDeTransferencia = _tipoDeTransferencia,
            SegmentoDoBoleto = _segmentoDoBoleto,
            FormaDePagamentoBanco = _formaDePagamentoBanco,
        });
    }
}
