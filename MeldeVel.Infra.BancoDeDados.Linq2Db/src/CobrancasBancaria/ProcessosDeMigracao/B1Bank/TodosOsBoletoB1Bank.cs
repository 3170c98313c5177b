/*
 * Reads the earlier add-on's slips. DefinirExtrutura ties each persisted property to its
 * user-table column. ObterPor(int) fetches one slip by Code. ObterPor(filters) asks every filter
 * for a predicate, drops the nulls and joins the rest into one expression before querying. Every
 * query reads _empresaLogada.CompanyDb at call time, so the target database follows the company
 * logged in at that moment.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank;

/// <summary>
/// The slips of the earlier add-on (SAP user table @SPBZ_IB_TITULOS), in the logged-in company database.
/// </summary>
public class TodosOsBoletoB1Bank : Repositorio<BoletoB1Bank>, ITodosOsBoletoB1Bank
{
    /// <summary>
    /// Supplies CompanyDb, which is read on every query and never stored here.
    /// </summary>
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsBoletoB1Bank(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// The Ignore entries are domain properties with no column, and they are left out of reads and
    /// writes. Every other property is paired with its column, and Code is the only key.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<BoletoB1Bank>()
            .HasTableName("@SPBZ_IB_TITULOS")
            .Ignore(x => x.ValorDocumento)
            .Ignore(x => x.ParcelaAgrupada)
            .Ignore(x => x.NumeroNfse)
            .Ignore(x => x.StatusEnum)
            .Ignore(x => x.ParcelasAgrupadas)
            .Ignore(x => x.Contrato)
            .Ignore(x => x.Parcelas)
            .Property(x => x.Codigo).HasColumnName("Code").IsPrimaryKey()
            .Property(x => x.Gerado).HasColumnName("U_Gerado")
            .Property(x => x.Enviado).HasColumnName("U_Enviado")
            .Property(x => x.Confirmado).HasColumnName("U_Confirm")
            .Property(x => x.Liquidado).HasColumnName("U_Liquida")
            .Property(x => x.Rejeitado).HasColumnName("U_Rejeit")
            .Property(x => x.Cancelado).HasColumnName("U_Cancelad")
            .Property(x => x.BaixaManual).HasColumnName("U_BaiManu")
            .Property(x => x.LiquidacaoCartorio).HasColumnName("U_LiqCartor")
            .Property(x => x.Descontado).HasColumnName("U_DescDupl")
            .Property(x => x.NossoNumero).HasColumnName("U_NossoNum")
            .Property(x => x.NumeroControle).HasColumnName("U_IdEmp")
            .Property(x => x.TipoDocumento).HasColumnName("U_ObjType")
            .Property(x => x.DocumentoId).HasColumnName("U_DocEntry")
            .Property(x => x.SerialNf).HasColumnName("U_NumNf")
            .Property(x => x.ParceiroCodigo).HasColumnName("U_CardCode")
            .Property(x => x.ParceiroNome).HasColumnName("U_CardName")
            .Property(x => x.CodCarteira).HasColumnName("U_CodCart")
            .Property(x => x.FilialId).HasColumnName("U_BPLID")
            .Property(x => x.DataVencimento).HasColumnName("U_DtVenc")
            .Property(x => x.DataLancamento).HasColumnName("U_DtLanc")
            .Property(x => x.ParcelaId).HasColumnName("U_Parcela")
            .Property(x => x.ValorParcela).HasColumnName("U_Valor")
            .Property(x => x.ValorDesconto).HasColumnName("U_VlDesc")
            .Property(x => x.ImpostoRetido).HasColumnName("U_VlImp")
            .Property(x => x.ValorTotal).HasColumnName("U_VlBruto")
            .Property(x => x.LinhaDigitavel).HasColumnName("U_LinhaDig")
            .Property(x => x.Observacao).HasColumnName("U_Demo")
            .Property(x => x.ContaReceberId).HasColumnName("U_CrEntry")
            .Property(x => x.Agrupado).HasColumnName("U_Agrup")
            .Property(x => x.DataGeracao).HasColumnName("U_DtGer")
            .Property(x => x.EspecieCod).HasColumnName("U_EspecCod")
            .Property(x => x.Especie).HasColumnName("U_Especie");
    }

    /// <summary>
    /// Looks up the slip by the mapped key column Code through ObterSimplesPor.
    /// </summary>
    public BoletoB1Bank ObterPor(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, x => x.Codigo == codigo);

    /// <summary>
    /// Filters are taken in argument order. The first non-null predicate starts the expression, and
    /// each later one is joined to it with CombinarComAClausulaAnd. Example: a wallet filter with a
    /// code set plus a FilialIds filter with an empty list gives only the wallet predicate.
    /// </summary>
    public List<BoletoB1Bank> ObterPor(params IFiltroBoletoB1Bank[] filtros)
    {
        Expression<Func<BoletoB1Bank, bool>> expressao = null;
        // The Select runs lazily inside the foreach, so each filter's ObterExpressaoParaFiltro is
        // called exactly once here.
        foreach (var expressaoDoFiltro in filtros.Select(f => f.ObterExpressaoParaFiltro()).Where(e => e != null))
            expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);

        // When no filter yields a predicate, expressao stays null, and null is what the base
        // ObterPor receives.
        return ObterPor(_empresaLogada.CompanyDb, expressao);
    }
}
