/*
 * Reads, inserts and deletes AdminCreditoRemessaLinha rows through the base Repositorio, always
 * against the database exposed by the injected IBancoDeDadosAddon. Reads run inside Executar with
 * a DataConnection and use one of two projections. One copies the stored columns; the conciliation
 * one computes AdminCreditoStatus and BoletoStatus with subqueries on
 * ArquivosAdministracaoDeCredito and BoletoDeCobranca. Filter-based reads first AND-combine the
 * expressions supplied by each filter into one predicate. Deletions go by RemessaId or by a list
 * of Codigo values.
 */
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito;

public partial class TodasAsAdminCreditoRemessaLinha : Repositorio<AdminCreditoRemessaLinha>, ITodasAsAdminCreditoRemessaLinha
{
    /// <summary>
    /// Supplies the BancoDeDados value passed to every base-class call, so every operation here
    /// targets that one database.
    /// </summary>
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsAdminCreditoRemessaLinha(IControleDeTransacao controleDeTransacao,
                                           IBancoDeDadosAddon bancoDeDadosAddon,
                                           MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    /// <summary>
    /// Empty override: this repository adds no fluent mapping of its own.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public void Incluir(List<AdminCreditoRemessaLinha> remessaBoletos)
    {
        // The list is copied to an array because IncluirBook takes one; a null list makes ToArray
        // throw before anything is written.
        IncluirBook(_bancoDeDadosAddon.BancoDeDados, remessaBoletos.ToArray());
    }

    public List<AdminCreditoRemessaLinha> ObterPor(int remessaId, int tipoMovimentoId)
    {
        return this.Executar(_bancoDeDadosAddon.BancoDeDados, db =>
        {
            // O motivo de estar usando o parâmetro tipoMovimentoId para obter a query.
            // É porque o EnumTipoDeMovimentoGenerico.Conciliacao precisa ter um campo a mais
            // que é o BoletoVencimento, esse campo é retirado do arquivo de Retorno,
            // por isso temos uma query a mais.

            var query = tipoMovimentoId == EnumTipoDeMovimentoGenerico.Conciliacao.To<int>()
            ? ObterQueryArquivosAdministracaoDeCreditoParaRemessaConciliacao(db)
            : ObterQueryArquivosAdministracaoDeCreditoParaRemessa(db);

            // The RemessaId filter sits on top of whichever projection was chosen; any
            // tipoMovimentoId other than Conciliacao gets the plain projection.
            return query.Where(c => c.RemessaId == remessaId).ToList();
        });
    }

    /// <summary>
    /// Reads the raw table with no projection; an empty boletosIds list matches no row, and the
    /// MovimentoId must match exactly.
    /// </summary>
    public List<AdminCreditoRemessaLinha> ObterPor(List<int> boletosIds, int tipoMovimentoId)
	{
        return this.Executar(_bancoDeDadosAddon.BancoDeDados, db =>
        {
            var tAdmCredLinha = this.ObterTabela<AdminCreditoRemessaLinha>(db);

            return tAdmCredLinha.Where(x => boletosIds.Contains(x.BoletoId) && x.MovimentoId == tipoMovimentoId).ToList();    
        });
    }

    public void Remover(int remessaId)
    {
        // Deletes every line whose RemessaId equals the given value, whatever its movement type.
        Remover(_bancoDeDadosAddon.BancoDeDados, c => c.RemessaId == remessaId);
    }

    public void Remover(List<int> codigoArquivo)
    {
        // Typed as object only because the delegate must return a value; the table argument is
        // already bound to this entity.
        this.ExecutarComBancoETabela<object>(_bancoDeDadosAddon.BancoDeDados, (db, table) =>
        {
            // Delete runs on the server against the filtered query, removing rows whose Codigo is
            // in the list without loading them.
            table.Where(p => codigoArquivo.Contains(p.Codigo)).Delete();
            return null!;
        });
    }

    /// <summary>
    /// Starts from null, skips filters whose expression is null, takes the first non-null one as is
    /// and AND-combines later ones. For filters A, B (returns null), C the result is A AND C. An
    /// empty array, or one where every filter returns null, yields null.
    /// </summary>
    private Expression<Func<AdminCreditoRemessaLinha, bool>> MontaExpressaoDeFiltro(
        IFiltraAdminCreditoRemessaLinha[] filtros)
    {
        Expression<Func<AdminCreditoRemessaLinha, bool>> expressao = null!;

        foreach (var filtro in filtros)
        {
            var expressaoFiltro = filtro.ObterExpressaoParaFiltro();

            if (expressaoFiltro != null)
                expressao = expressao != null ?
                    expressao.CombinarComAClausulaAnd(expressaoFiltro) : expressaoFiltro;
        }

        return expressao!;
    }

    public List<AdminCreditoRemessaLinha> ObterPor(IFiltraAdminCreditoRemessaLinha[] filtros)
    {
        // The predicate is built before the database call, so filter code runs outside Executar.
        var expressao = MontaExpressaoDeFiltro(filtros);

        return this.Executar(_bancoDeDadosAddon.BancoDeDados, (db) =>
        {
            var query = ObterQueryArquivosAdministracaoDeCreditoParaRemessa(db);

            // A null predicate means no filtering, so every line is returned. This overload always
            // uses the plain projection, never the conciliation one.
            return expressao == null ?
                query.ToList() :
                query.Where(expressao).ToList();
        });
    }

    private IQueryable<AdminCreditoRemessaLinha> ObterQueryArquivosAdministracaoDeCreditoParaRemessaConciliacao(DataConnection db)
	{
        var queryBoleto = this.ObterTabela<BoletoDeCobranca>(db, _bancoDeDadosAddon.BancoDeDados);
        var queryArquivo = this.ObterTabela<ArquivosAdministracaoDeCredito>(db, _bancoDeDadosAddon.BancoDeDados);

        var tAdmCredLinha = this.ObterTabela<AdminCreditoRemessaLinha>(db, _bancoDeDadosAddon.BancoDeDados);

        // Codigo is not copied here. MeioDePagamento becomes an empty string when null, and
        // DocumentoId is turned into text. AdminCreditoStatus is the smallest status among archive
        // rows with the same NossoNumero and a TipoMovimentoId equal to the line's MovimentoId.
        // DefaultIfEmpty makes no match give null, which becomes 0. BoletoStatus is the smallest
        // Status of boletos with the same NossoNumero and a DataVencimento equal to
        // BoletoVencimento, with no fallback.
        return tAdmCredLinha.Select(tAdmCredLinha => new AdminCreditoRemessaLinha
        {
            RemessaId = tAdmCredLinha.RemessaId,
            NossoNumero = tAdmCredLinha.NossoNumero,
            MovimentoId = tAdmCredLinha.MovimentoId,
            OperacaoId = tAdmCredLinha.OperacaoId,

            AdminCreditoStatus = queryArquivo.Where(a => a.NossoNumero == tAdmCredLinha.NossoNumero && a.TipoMovimentoId == tAdmCredLinha.MovimentoId).DefaultIfEmpty().Min(a => a.AdminCreditoStatus) ?? 0,
            DataPagamento = tAdmCredLinha.DataPagamento,
            MeioDePagamento = tAdmCredLinha.MeioDePagamento ?? string.Empty,
            CotasAReceberId = tAdmCredLinha.CotasAReceberId,
            BoletoId = tAdmCredLinha.BoletoId,
            BoletoStatus = queryBoleto.Where(a => a.NossoNumero == tAdmCredLinha.NossoNumero && a.DataVencimento == tAdmCredLinha.BoletoVencimento).DefaultIfEmpty().Min(a => a.Status),
            ValorBoleto = tAdmCredLinha.ValorBoleto,
            ValorParcela = tAdmCredLinha.ValorParcela,
            BoletoVencimento = tAdmCredLinha.BoletoVencimento,
            EmpresaId = tAdmCredLinha.EmpresaId,
            DataDocumento = tAdmCredLinha.DataDocumento,
            TipoDeDocumentoId = tAdmCredLinha.TipoDeDocumentoId,
            DocumentoId = tAdmCredLinha.DocumentoId.ToString(),
            ParcelaId = tAdmCredLinha.ParcelaId,
            ParceiroCodigo = tAdmCredLinha.ParceiroCodigo,
            ParceiroNome = tAdmCredLinha.ParceiroNome,
            SerialDaNf = tAdmCredLinha.SerialDaNf,

            InscricaoSacado = tAdmCredLinha.InscricaoSacado,
            NaoIdentificado = tAdmCredLinha.NaoIdentificado,
            ReservadoSerasa1 = tAdmCredLinha.ReservadoSerasa1,
            ReservadoSerasa2 = tAdmCredLinha.ReservadoSerasa2,
            ReservadoSerasa3 = tAdmCredLinha.ReservadoSerasa3,
            CodigoRetorno = tAdmCredLinha.CodigoRetorno,
            SaldoDaParcela = tAdmCredLinha.SaldoDaParcela,
            MotivoBaixa = tAdmCredLinha.MotivoBaixa,
        });
    }

    private IQueryable<AdminCreditoRemessaLinha> ObterQueryArquivosAdministracaoDeCreditoParaRemessa(DataConnection db)
    {
        // Copies the stored columns, including Codigo and the stored statuses; InscricaoSacado,
        // NaoIdentificado, the ReservadoSerasa fields and CodigoRetorno are not copied.
        var query = this.ObterTabela<AdminCreditoRemessaLinha>(db, _bancoDeDadosAddon.BancoDeDados)
            .Select(tAdmCredLinha => new AdminCreditoRemessaLinha
            {
                Codigo = tAdmCredLinha.Codigo,
                RemessaId = tAdmCredLinha.RemessaId,
                NossoNumero = tAdmCredLinha.NossoNumero,
                MovimentoId = tAdmCredLinha.MovimentoId,
                OperacaoId = tAdmCredLinha.OperacaoId,
                AdminCreditoStatus = tAdmCredLinha.AdminCreditoStatus,
                DataPagamento = tAdmCredLinha.DataPagamento,
                MeioDePagamento = tAdmCredLinha.MeioDePagamento,
                CotasAReceberId = tAdmCredLinha.CotasAReceberId,
                BoletoId = tAdmCredLinha.BoletoId,
                BoletoStatus = tAdmCredLinha.BoletoStatus,
                ValorBoleto = tAdmCredLinha.ValorBoleto,
                ValorParcela = tAdmCredLinha.ValorParcela,
                
                BoletoVencimento = tAdmCredLinha.BoletoVencimento,
                EmpresaId = tAdmCredLinha.EmpresaId,
                DataDocumento = tAdmCredLinha.DataDocumento,
                TipoDeDocumentoId = tAdmCredLinha.TipoDeDocumentoId,
                DocumentoId = tAdmCredLinha.DocumentoId,
                ParcelaId = tAdmCredLinha.ParcelaId,
                ParceiroCodigo = tAdmCredLinha.ParceiroCodigo,
                ParceiroNome = tAdmCredLinha.ParceiroNome,
                SerialDaNf = tAdmCredLinha.SerialDaNf,
                SaldoDaParcela = tAdmCredLinha.SaldoDaParcela,
                MotivoBaixa = tAdmCredLinha.MotivoBaixa,
            });

        // Returned unexecuted, so callers can add Where clauses that become part of the same SQL
        // before ToList runs it.
        return query;
    }
}
