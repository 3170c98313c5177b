using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;

/// <summary>
/// The bank accounts of the business partners for a Service Layer installation: read from OCRB as
/// the database form does; a new account is added to its partner through the Service Layer
/// "BusinessPartners" entity (BPBankAccounts), and its AbsEntry is found again by partner, bank
/// and account.
/// </summary>
public class TodasAsContasBancariasDoParceiroSl : TodasAsContasBancariasDoParceiro, ITodasAsContasBancariasDoParceiro
{
    private readonly IServiceLayerApi _serviceLayerApi;

    public TodasAsContasBancariasDoParceiroSl(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        IServiceLayerApi serviceLayerApi, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, empresaLogada, mapeamentoCache)
    {
        _serviceLayerApi = serviceLayerApi;
    }

    public new int Incluir(ContaBancariaDoParceiro contaBancariaDoParceiro)
    {
        var contaSl = new Dictionary<string, object>
        {
            ["BPCode"] = contaBancariaDoParceiro.CodigoDoParceiro,
            ["BankCode"] = contaBancariaDoParceiro.CodigoDoBanco,
            ["Branch"] = contaBancariaDoParceiro.NumeroDaAgencia,
            ["AccountNo"] = contaBancariaDoParceiro.NumeroDaConta,
            ["ControlKey"] = contaBancariaDoParceiro.DigitoVerificadoDaConta,
            ["AccountName"] = contaBancariaDoParceiro.NomeDaConta,
            ["ABARoutingNumber"] = contaBancariaDoParceiro.CodigoDeRoteamentoDoBeneficiario,
            ["IBAN"] = contaBancariaDoParceiro.IBAN,
            ["U_TipoConta"] = (int)contaBancariaDoParceiro.TipoConta,
            ["U_TipoChavePix"] = (int)contaBancariaDoParceiro.TipoChavePix,
            ["U_ChavePix"] = contaBancariaDoParceiro.ChavePix,
            ["U_IB_Operacao"] = contaBancariaDoParceiro.Operacao
        };

        _serviceLayerApi.ObterServiceLayer()
            .Request($"BusinessPartners('{contaBancariaDoParceiro.CodigoDoParceiro}')")
            .PatchAsync(new Dictionary<string, object> { ["BPBankAccounts"] = new[] { contaSl } })
            .Wait();

        // The PATCH answers no content: the new account is the latest one of the partner with this
        // bank, agency and account.
        var incluida = ObterPor(contaBancariaDoParceiro.CodigoDoParceiro, contaBancariaDoParceiro.CodigoDoBanco, (string)null)
            .Where(c => c.NumeroDaConta == contaBancariaDoParceiro.NumeroDaConta && c.NumeroDaAgencia == contaBancariaDoParceiro.NumeroDaAgencia)
            .OrderByDescending(c => c.Codigo)
            .First();
        contaBancariaDoParceiro.Codigo = incluida.Codigo;
        return contaBancariaDoParceiro.Codigo;
    }
}
