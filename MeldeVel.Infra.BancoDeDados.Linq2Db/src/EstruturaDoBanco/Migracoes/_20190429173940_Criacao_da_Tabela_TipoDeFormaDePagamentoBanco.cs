/*
 * Creates the lookup table of bank payment forms and fills it with one row per listed form, but
 * only when the table does not yet exist. Otherwise Up does nothing, so forms added to the list
 * later are not inserted here. Down drops the table when it is present. Each row pairs the int
 * value of a payment form enum member with its Portuguese label.
 */
using FluentMigrator;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the table of the banks' payment forms (the CNAB 240 "forma de lançamento" codes) with
/// its forms, where it is missing: no migration creates it, 20190429173950 reads it, and 20250210112501 (GRU, left to it)
/// and the links of these forms to means of payment fill it after this one.
/// </summary>
[Migration(20190429173940, "Criação da tabela [TipoDeFormaDePagamentoBanco]")]
public class _20190429173940_Criacao_da_Tabela_TipoDeFormaDePagamentoBanco : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TipoDeFormaDePagamentoBanco");

    /// <summary>
    /// Keys are the enum values cast to int, so a stored Codigo casts straight back to
    /// TiposDeFormaDePagamentoBancoEnum. If two members shared a value, the collection initializer
    /// would throw ArgumentException and the migration object could not be built. Labels must fit
    /// the 100-character Descricao column; the longest here has 51 characters.
    /// </summary>
    private readonly Dictionary<int, string> _formasDePagamentoBanco = new()
    {
        { (int)TiposDeFormaDePagamentoBancoEnum.NaoConfigurada, "Não Configurada" },
        { (int)TiposDeFormaDePagamentoBancoEnum.CreditoEmContaCorrenteSalario, "Crédito em Conta Corrente /Salário" },
        { (int)TiposDeFormaDePagamentoBancoEnum.DocTed, "DOC/TED" },
        { (int)TiposDeFormaDePagamentoBancoEnum.CreditoEmContaPoupança, "Crédito em Conta Poupança" },
        { (int)TiposDeFormaDePagamentoBancoEnum.OrdemDePagamentoADisposicao, "OP à Disposição" },
        { (int)TiposDeFormaDePagamentoBancoEnum.OutrosTributosComCodigoDeBarras, "Pagamento de Contas e Tributos com Código de Barras" },
        { (int)TiposDeFormaDePagamentoBancoEnum.PagamentoConcessionaria, "Pagamento de Concessionárias" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TributoDarfNormal, "Tributo - DARF Normal" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TributoGps, "Tributo - GPS" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TributoDarfSimples, "Tributo - DARF Simples" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TributoIptUPrefeituras, "Tributo - IPTU/Prefeituras" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TributoDarj, "Tributo - DARJ" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TributoDareSpIcms, "Tributo - GARE-SP ICMS" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TributoDareSpDr, "Tributo - GARE-SP DR" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TributoDareSpItCmd, "Tributo - GARE-SP ITCMD" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TributoIpva, "Tributo - IPVA" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TributoLicenciamento, "Tributo - Licenciamento" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TributoDpvat, "Tributo - DPVAT" },
        { (int)TiposDeFormaDePagamentoBancoEnum.MultaDeTransito, "Multa de Trânsito" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TributoGnre, "Tributo - GNRE" },
        { (int)TiposDeFormaDePagamentoBancoEnum.LiquidacaoTitulosDoProprioBanco, "Liquidação de Títulos do Próprio Banco" },
        { (int)TiposDeFormaDePagamentoBancoEnum.PagamentoDeTitulosDeOutrosBancos, "Pagamento de Títulos de Outros Bancos" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TributoFgtsGfip, "Tributo - FGTS/GFIP" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TedOutraTitularidade, "TED Outra Titularidade" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TedMesmaTitularidade, "TED Mesma Titularidade" },
        { (int)TiposDeFormaDePagamentoBancoEnum.TedParaTransferenciaDeContaInvestimento, "TED para Transferência de Conta Investimento" },
        { (int)TiposDeFormaDePagamentoBancoEnum.PixTransferenciaProprioBanco, "Pix Transferência - Próprio Banco" },
        { (int)TiposDeFormaDePagamentoBancoEnum.PixTransferenciaOutroBanco, "Pix Transferência - Outro Banco" },
        { (int)TiposDeFormaDePagamentoBancoEnum.PixQrCodeProprioBanco, "Pix QR Code - Próprio Banco" },
        { (int)TiposDeFormaDePagamentoBancoEnum.PixQrCodeOutroBanco, "Pix QR Code - Outro Banco" },
        { (int)TiposDeFormaDePagamentoBancoEnum.DepositoJudicialEmContaCorrente, "Depósito Judicial em Conta Corrente" },
        { (int)TiposDeFormaDePagamentoBancoEnum.DepositoJudicialEmPoupanca, "Depósito Judicial em Poupança" }
    };

    public override void Up()
    {
        // Returning early also skips the inserts, so an existing table gains none of these forms
        // and keeps whatever rows it has.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Codigo is a plain int primary key without identity, so the rows take the enum values
        // given above instead of numbers the database would assign.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo")
            .WithColumn("Descricao").AsString(100).Nullable();

        // Rows are inserted in the dictionary's enumeration order; each row is keyed by its own
        // Codigo, so the order has no effect on the stored data.
        foreach (var formaDePagamentoBanco in _formasDePagamentoBanco)
            Insert.IntoTable(_nomeDaTabela).Row(new { Codigo = formaDePagamentoBanco.Key, Descricao = formaDePagamentoBanco.Value });
    }

    public override void Down()
    {
        // Dropping the table deletes every form in it, including rows that other migrations added.
        // The existence check lets Down run on a database that never had the table.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
