/*
 * Reads and creates SAP Business One bank deposits. Reads build a raw SQL SELECT over the ODPS
 * table, with column aliases matching DepositoSap properties, and run it through the DI API
 * company's SqlExecute inside a transaction from _controleDeTransacao. Incluir adds a credit
 * deposit through the DepositsService and returns its key. Cancelar cancels a deposit by that key.
 * Both write paths get the company service from a transaction bound to the connected company and
 * user, and release that COM object in a finally block.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Depositos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB;
using LinqToDB.Mapping;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Depositos;

public class TodosOsDepositoSap : Repositorio<DepositoSap>, ITodosOsDepositoSap
{
    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
    private readonly ITodosSboVersion _todosSboVersion;

    public TodosOsDepositoSap(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada,
        IUsuarioConectado usuarioConectado,
        ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados, ITodosSboVersion todosSboVersion,
        MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _controleDeTransacao = controleDeTransacao;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
        _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
        _todosSboVersion = todosSboVersion;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public DepositoSap? ObterPor(int depositoId)
    {
        // The int is interpolated straight into the SQL, so id 15 gives WHERE "DeposId" = 15. The
        // result is the first row, or null when nothing matches.
        var queryString = $"{ObterQueryDeposito()} WHERE \"DeposId\" = {depositoId}";

        var depositoSaps = ObterDepositos(queryString);

        return depositoSaps.FirstOrDefault();
    }

    /// <summary>
    /// Shared by both readers. The company is requested with null company and user, unlike the
    /// write paths. Complete runs only after the query returns, so an exception skips it.
    /// </summary>
    private List<DepositoSap> ObterDepositos(string queryString)
    {
        List<DepositoSap> depositoSaps;
        using (var transacao = _controleDeTransacao.Crie())
        {
            var company = transacao.Company<ICompany>(null, null);

            depositoSaps = company.SqlExecute<DepositoSap>(queryString);

            transacao.Complete();
        }

        return depositoSaps;
    }

    private string ObterQueryDeposito()
    {
        // HANA gets no table hint, and any other engine gets WITH(nolock). The double-quoted
        // identifiers in the query are accepted by both.
        var nolock = _tiposDeConexaoComBancoDeDados.IsHana() ? " " : "WITH(nolock)";

        // Each alias renames a SAP column to a DepositoSap property, for example DeposNum becomes
        // Numero and TransAbs becomes TransacaoId. Callers append their own WHERE after the table
        // name.
        var queryString = $@"SELECT 
                            ""DeposId"" AS ""DepositoId"", 
                            ""DeposType"" AS ""Tipo"", 
                            ""DeposNum"" AS ""Numero"", 
                            ""DeposDate"" AS ""Data"", 
                            ""BanckAcct"" AS ""ContaContabilBanco"", 
                            ""Memo"" AS ""Historico"", 
                            ""TransAbs"" AS ""TransacaoId"" 
                            FROM 
                               ODPS {nolock}   ";
        return queryString;
    }

    public List<DepositoSap> ObterPor(List<int> depositoIds)
    {
        // Ids are joined with commas, so [3, 7] becomes IN (3,7). An empty list yields the text IN
        // ().
        var depositoIdsEmString = string.Join(",", depositoIds.Select(x => x.To<string>()));
        var queryString = ObterQueryDeposito() + $" WHERE  \"DeposId\" IN ({depositoIdsEmString})";

        var depositoSaps = ObterDepositos(queryString);

        return depositoSaps;
    }

    public int Incluir(DepositoSap depositoSap)
    {
        // JournalRemarks is limited to 254 characters on SAP 10 or later and to 50 on earlier
        // versions.
        var maxLength = _todosSboVersion.EhSap10OuSuperior() ? 254 : 50;


        // Declared outside the try so the finally block can release it. It stays null if the
        // failure happens before GetCompanyService returns.
        ICompanyService? service = null;

        try
        {
            using (var transacao = _controleDeTransacao.Crie())
            {
                service = transacao.Company<ICompany>(_empresaDoSapConectada,  _usuarioConectado)
                    .GetCompanyService();

                var depositsService =
                    (IDepositsService)service.GetBusinessService(ServiceTypes.DepositsService);

                var deposit = (Deposit)depositsService.GetDataInterface(DepositsServiceDataInterfaces.dsDeposit);

                var historico = depositoSap.Historico!;

                deposit.DepositType = BoDepositTypeEnum.dtCredit;
                deposit.DepositAccountType = BoDepositAccountTypeEnum.datBankAccount;
                deposit.DepositAccount = depositoSap.ContaContabilBanco;
                deposit.JournalRemarks = historico.MaxLength(maxLength);

                // A branch is set only for a positive FilialId. Zero or a negative value leaves
                // BPLID untouched.
                if (depositoSap.FilialId > 0)
                {
                    deposit.BPLID = depositoSap.FilialId;
                }

                // All five distribution rules are copied only when the flag is on. Otherwise none
                // are set.
                if (depositoSap.HabilitarCentrosDeCustos)
                {
                    deposit.DistributionRule = depositoSap.CentroDeCustos1!;
                    deposit.DistributionRule2 = depositoSap.CentroDeCustos2!;
                    deposit.DistributionRule3 = depositoSap.CentroDeCustos3!;
                    deposit.DistributionRule4 = depositoSap.CentroDeCustos4!;
                    deposit.DistributionRule5 = depositoSap.CentroDeCustos5!;
                }

                deposit.DepositDate = depositoSap.Data;
                // The voucher account reuses the bank account given for DepositAccount.
                deposit.VoucherAccount = depositoSap.ContaContabilBanco;

                deposit.CommissionAccount = depositoSap.ContaContabilComissao!;
                deposit.CommissionDate = depositoSap.DataComissao;

                var credits = deposit.Credits;

                // Each card deposit becomes one credit line that points at its voucher through
                // AbsId.
                foreach (var depositoCartao in depositoSap.DepositoCartoes)
                {
                    var creditLine = credits.Add();
                    creditLine.AbsId = depositoCartao.ComprovanteId;
                }

                // The commission is the sum of the card commissions rounded to 2 decimals, with
                // ties going to the even last digit. An exact 2.345 therefore becomes 2.34.
                deposit.Commission = (double)Math.Round(depositoSap.DepositoCartoes.Sum(x => x.ValorComissao), 2,
                    MidpointRounding.ToEven);

                // AbsEntry on the returned params is the new deposit's key, and it is what Incluir
                // returns.
                var depositParams = depositsService.AddDeposit(deposit);

                var retorno = depositParams.AbsEntry;

                transacao.Complete();

                return retorno;
            }
        }
        finally
        {
            LiberarObjetoCom(service);
        }
    }

    /// <summary>
    /// Only real COM objects are released. Null and ordinary managed objects are ignored.
    /// </summary>
    private static void LiberarObjetoCom(object? objetoCom)
    {
        if (objetoCom is null || !System.Runtime.InteropServices.Marshal.IsComObject(objetoCom))
            return;

        System.Runtime.InteropServices.Marshal.ReleaseComObject(objetoCom);
    }

    public void Cancelar(DepositoSap depositoSap)
    {
        ICompanyService? service = null;

        try
        {
            // The using declaration disposes the transaction at the end of the try block, before
            // the finally block releases the service.
            using var transacao = _controleDeTransacao.Crie();

            service = transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado).GetCompanyService();

            var depositsService = service.GetBusinessService(ServiceTypes.DepositsService) as IDepositsService;

            // If the service cast fails or the data interface is not DepositParams, the
            // transaction is completed and the method returns without cancelling anything.
            if (depositsService?.GetDataInterface(DepositsServiceDataInterfaces.dsDepositParams) is not DepositParams
                depositParams)
            {
                transacao.Complete();
                return;
            }

            // The deposit is identified to SAP by its DepositoId, used as AbsEntry.
            depositParams.AbsEntry = depositoSap.DepositoId;

            depositsService.CancelDeposit(depositParams);

            transacao.Complete();
        }
        finally
        {
            LiberarObjetoCom(service);
        }
    }
}
