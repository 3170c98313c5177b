/*
 * Reads the earlier add-on's wallet rows and serves them in two ways: as a full list and through a
 * selection-list lookup. DefinirExtrutura maps each property to its column. ObterTodos reads the
 * logged-in company database with no predicate. ObterPor builds a predicate from a search field, a
 * value and optional conditions, then queries either the database it is given or the logged-in
 * one.
 */
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank;

/// <summary>
/// The wallets of the earlier add-on (SAP user table @DRARORIO_IB_CARTEIRA), as a list and as a selection list, in the logged-in
/// company database unless another is given. Its one fee account (U_CtTaxas) stands as both the
/// expense and the fee account.
/// </summary>
public class TodosOsCarteiraB1Bank : Repositorio<CarteiraB1Bank>, ITodosOsCarteiraB1Bank, ITodasListaDeSelecao<CarteiraB1Bank>
{
    /// <summary>
    /// Supplies CompanyDb, which is read at each call.
    /// </summary>
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsCarteiraB1Bank(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // TipoCarteira and LayoutsB1Bank are ignored and get no column. Code and CreateDate are
        // the only unprefixed columns; all the others start with U_. Id, not Codigo, is the key,
        // and Codigo comes from U_CodCart.
        fluentMappingBuilder.Entity<CarteiraB1Bank>()
            .HasTableName("@DRARORIO_IB_CARTEIRA")
            .Ignore(x => x.TipoCarteira)
            .Ignore(x => x.LayoutsB1Bank)
            .Property(x => x.Id).HasColumnName("Code").IsPrimaryKey()
            .Property(x => x.Codigo).HasColumnName("U_CodCart")
            .Property(x => x.DataCriacao).HasColumnName("CreateDate")
            .Property(x => x.Descricao).HasColumnName("U_DesCart")
            .Property(x => x.Tipo).HasColumnName("U_TpCarteira")
            .Property(x => x.Convenio).HasColumnName("U_CodCed")
            .Property(x => x.DiretorioRemessa).HasColumnName("U_CamRem")
            .Property(x => x.DiretorioRetorno).HasColumnName("U_CamRet")
            .Property(x => x.LayoutRemessa).HasColumnName("U_TpLayRem")
            .Property(x => x.LayoutRetorno).HasColumnName("U_TpLayRet")
            .Property(x => x.InstrucaoCaixa).HasColumnName("U_InstCai")
            .Property(x => x.SeqRemessa).HasColumnName("U_SeqRem")
            .Property(x => x.NomeArquivo).HasColumnName("U_NomArq")
            .Property(x => x.ComplArquivo).HasColumnName("U_ForArq")
            .Property(x => x.FilialId).HasColumnName("U_BPLID")
            .Property(x => x.CodigoBanco).HasColumnName("U_CodBanco")
            .Property(x => x.Agencia).HasColumnName("U_Agencia")
            .Property(x => x.Conta).HasColumnName("U_Conta")
            .Property(x => x.NumeroCarteira).HasColumnName("U_NumCart")
            .Property(x => x.BancoGeraNossoNumero).HasColumnName("U_BcGerNum")
            .Property(x => x.NossoNumeroIni).HasColumnName("U_NNumIni")
            .Property(x => x.NossoNumeroFim).HasColumnName("U_NNumFin")
            .Property(x => x.UltimoNossoNumero).HasColumnName("U_NNumUlt")
            .Property(x => x.ContaContabilBanco).HasColumnName("U_CtBanco")
            .Property(x => x.ContaContabilDespesas).HasColumnName("U_CtTaxas")
            .Property(x => x.ContaContabilTaxas).HasColumnName("U_CtTaxas")
            .Property(x => x.BaixaNaContaBanco).HasColumnName("U_FlagTrans")
            .Property(x => x.ContaContabilBaixa).HasColumnName("U_CtTrans")
            .Property(x => x.ContaContabilDesconto).HasColumnName("U_CtTitDes")
            .Property(x => x.TipoDataBaixa).HasColumnName("U_DtBai")
            .Property(x => x.BancoEmiteBoleto).HasColumnName("U_BcEmBol")
            .Property(x => x.Layout).HasColumnName("U_TamLay")
            .Property(x => x.SomaTaxa).HasColumnName("U_Soma_Tax")
            .Property(x => x.TipoEndereco).HasColumnName("U_TpEnd")
            .Property(x => x.PercDesc).HasColumnName("U_PrDesc")
            .Property(x => x.PercJuros).HasColumnName("U_PrJuros")
            .Property(x => x.PercMulta).HasColumnName("U_PrMulta")
            .Property(x => x.ValorDesconto).HasColumnName("U_VlDesc")
            .Property(x => x.ValorJuros).HasColumnName("U_VlJuros")
            .Property(x => x.ValorMulta).HasColumnName("U_VlMulta")
            .Property(x => x.DiasParaJuros).HasColumnName("U_DiasCobJuros")
            .Property(x => x.DiasParaMulta).HasColumnName("U_DiasCobMulta");
    }

    /// <summary>
    /// Returns every wallet in the logged-in company database, with no filtering.
    /// </summary>
    public List<CarteiraB1Bank> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    /// <summary>
    /// bancoDeDados lets a caller read another company database with the same mapping. With
    /// bancoDeDados null, for example ObterPor(campo, valor), the query runs on the logged-in
    /// company.
    /// </summary>
    public List<CarteiraB1Bank> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // ObterExpressao turns campoDePesquisa, valorParaPesquisa and condicaoLista into a
        // predicate. The base. qualifier sends the call to the inherited ObterPor rather than to
        // this overload.
        return base.ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb,
            ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }
}
