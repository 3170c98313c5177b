/*
 * Reads card deposits from the ODPS table of the connected company through linq2db, and creates or
 * cancels them by posting to the Service Layer "Deposits" entity. The fluent mapping serves only
 * the ObterPor reads. Incluir builds a JSON body from the same DepositoSap and blocks until the
 * Service Layer answers. The key Incluir returns is the key that Cancelar places in the
 * "Deposits(...)" address.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Depositos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB.Mapping;
using SimpleJson;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Depositos;

/// <summary>
/// Service Layer form of TodosOsDepositoSap: reads ODPS through linq2db and adds or cancels card
/// deposits through the Service Layer "Deposits" entity.
/// </summary>
public class TodosOsDepositoSapSl : Repositorio<DepositoSap>, ITodosOsDepositoSap
{
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IServiceLayerApi _serviceLayerApi;
    private readonly ITodosSboVersion _todosSboVersion;

    public TodosOsDepositoSapSl(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada,
        IServiceLayerApi serviceLayerApi, ITodosSboVersion todosSboVersion, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaDoSapConectada = empresaDoSapConectada;
        _serviceLayerApi = serviceLayerApi;
        _todosSboVersion = todosSboVersion;
    }

    /// <summary>
    /// IsColumnRequired makes only the properties listed here count as columns, so DepositoCartoes
    /// and HabilitarCentrosDeCustos stay out of every query. DeposId is the key that both ObterPor
    /// overloads filter on.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<DepositoSap>()
            .HasTableName("ODPS")
            .IsColumnRequired()
            .Property(d => d.DepositoId).HasColumnName("DeposId").IsPrimaryKey()
            .Property(d => d.Tipo).HasColumnName("DeposType")
            .Property(d => d.Numero).HasColumnName("DeposNum")
            .Property(d => d.Data).HasColumnName("DeposDate")
            .Property(d => d.ContaContabilBanco).HasColumnName("BanckAcct")
            .Property(d => d.Historico).HasColumnName("Memo")
            .Property(d => d.TransacaoId).HasColumnName("TransAbs")
            .Property(d => d.ContaContabilComissao).HasColumnName("ComissAct")
            .Property(d => d.ValorComissao).HasColumnName("Comission")
            .Property(d => d.DataComissao).HasColumnName("ComissDate")
            .Property(d => d.FilialId).HasColumnName("BPLId")
            .Property(d => d.CentroDeCustos1).HasColumnName("OcrCode")
            .Property(d => d.CentroDeCustos2).HasColumnName("OcrCode2")
            .Property(d => d.CentroDeCustos3).HasColumnName("OcrCode3")
            .Property(d => d.CentroDeCustos4).HasColumnName("OcrCode4")
            .Property(d => d.CentroDeCustos5).HasColumnName("OcrCode5");
    }

    /// <summary>
    /// Always reads the connected company's database and gives null when no ODPS row has that
    /// DeposId.
    /// </summary>
    public DepositoSap? ObterPor(int depositoId) =>
        ObterSimplesPor(_empresaDoSapConectada.CompanyDb, d => d.DepositoId == depositoId);

    public List<DepositoSap> ObterPor(List<int> depositoIds) =>
        ObterPor(_empresaDoSapConectada.CompanyDb, d => depositoIds.Contains(d.DepositoId));

    /// <summary>
    /// Only the AbsEntry of the Service Layer reply is read back; nothing else in the reply is
    /// mapped.
    /// </summary>
    private sealed class DepositoSapSl
    {
        public int AbsEntry { get; set; }
    }

    public int Incluir(DepositoSap depositoSap)
    {
        // Journal remarks are cut to 254 characters on version 10 or later and to 50 otherwise.
        var maxLength = _todosSboVersion.EhSap10OuSuperior() ? 254 : 50;

        // The header is fixed as a credit deposit into a bank account, and the memo is cut to
        // maxLength before it is sent.
        var json = new JsonObject
        {
            ["DepositType"] = "dtCredit",
            ["DepositAccountType"] = "datBankAccount",
            ["DepositAccount"] = depositoSap.ContaContabilBanco,
            ["JournalRemarks"] = depositoSap.Historico.MaxLength(maxLength),
        };
        // Unlike the accounts and the distribution rules, the branch, deposit date and commission
        // date go through AddNew rather than plain assignment.
        json.AddNew("BPLID", depositoSap, x => x.FilialId);

        // The distribution rules are sent only when cost centres are enabled. Otherwise all five
        // fields are left out of the body.
        if (depositoSap.HabilitarCentrosDeCustos)
        {
            json["DistributionRule"] = depositoSap.CentroDeCustos1;
            json["DistributionRule2"] = depositoSap.CentroDeCustos2;
            json["DistributionRule3"] = depositoSap.CentroDeCustos3;
            json["DistributionRule4"] = depositoSap.CentroDeCustos4;
            json["DistributionRule5"] = depositoSap.CentroDeCustos5;
        }

        json.AddNew("DepositDate", depositoSap, x => x.Data);
        json["VoucherAccount"] = depositoSap.ContaContabilBanco;
        json["CommissionAccount"] = depositoSap.ContaContabilComissao;
        json.AddNew("CommissionDate", depositoSap, x => x.DataComissao);

        // Each card line becomes a credit line that names only its voucher, by ComprovanteId. With
        // no card lines the array is sent empty.
        var linhasDeCredito = new JsonArray();
        foreach (var depositoCartao in depositoSap.DepositoCartoes)
            linhasDeCredito.Add(new JsonObject { ["AbsId"] = depositoCartao.ComprovanteId });
        json["CreditLines"] = linhasDeCredito;
        // The commission is summed over the card lines, not taken from the header's ValorComissao.
        // Lines of 1.50 and 2.25 send 3.75, cast to double for the JSON.
        json["Commission"] = (double)depositoSap.DepositoCartoes.Sum(x => x.ValorComissao);

        // Waiting on the task makes Incluir synchronous. A failed request comes out of Wait as an
        // AggregateException, and no key is returned.
        var resultado = _serviceLayerApi.ObterServiceLayer().Request("Deposits").PostAsync<DepositoSapSl>(json);
        resultado.Wait();

        // AbsEntry is the key the Service Layer gave the new deposit.
        return resultado.Result.AbsEntry;
    }

    /// <summary>
    /// Posts with no body to the CancelDeposit action of the deposit whose key is DepositoId, and
    /// blocks until the call finishes.
    /// </summary>
    public void Cancelar(DepositoSap depositoSap) =>
        _serviceLayerApi.ObterServiceLayer().Request($"Deposits({depositoSap.DepositoId})/CancelDeposit").PostAsync().Wait();
}
