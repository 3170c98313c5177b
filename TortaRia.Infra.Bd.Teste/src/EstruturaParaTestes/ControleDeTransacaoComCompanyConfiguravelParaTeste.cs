using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

/// <summary>
/// Controle de transação falso para os testes: delega tudo ao real exceto Company(), que devolve
/// a Company configurada pelo teste quando houver uma.
/// </summary>
public class ControleDeTransacaoComCompanyConfiguravelParaTeste : IControleDeTransacao
{
    private readonly IControleDeTransacao _controleDeTransacaoReal;

    public ControleDeTransacaoComCompanyConfiguravelParaTeste(IControleDeTransacao controleDeTransacaoReal)
    {
        _controleDeTransacaoReal = controleDeTransacaoReal;
    }

    /// <summary>Company que será devolvida pelo Company() do tipo ICompany. Setada pelo teste.</summary>
    public ICompany? CompanyParaRetornar { get; set; }

    /// <summary>Quantas vezes a transação foi confirmada.</summary>
    public int QuantidadeDeChamadasParaComplete { get; set; }

    /// <summary>Última empresa do SAP recebida em Company().</summary>
    public IEmpresaDoSapConectada? EmpresaDoSapRecebida { get; set; }

    public IControleDeTransacao Crie()
    {
        _controleDeTransacaoReal.Crie();
        return this;
    }

    /// <summary>
    /// Records the received company before choosing the result, so tests can assert on it even when
    /// the real controller answers.
    /// </summary>
    public T Company<T>(IEmpresaDoSapConectada? empresaDoSap = null, IUsuarioConectado? usuEmpresaDoSap = null) where T : class
    {
        EmpresaDoSapRecebida = empresaDoSap;
        // If CompanyParaRetornar is null or not assignable to T, the call falls through to the
        // real controller.
        return CompanyParaRetornar as T ?? _controleDeTransacaoReal.Company<T>(empresaDoSap, usuEmpresaDoSap);
    }

    public T DataConnection<T>(IEmpresaDoSapConectada? empresaDoSap = null) where T : class
        => _controleDeTransacaoReal.DataConnection<T>(empresaDoSap);

    public T DataConnection<T>(string database) where T : class
        => _controleDeTransacaoReal.DataConnection<T>(database);

    /// <summary>
    /// The counter is incremented before delegating, so it still counts a call whose real Complete
    /// throws.
    /// </summary>
    public void Complete()
    {
        QuantidadeDeChamadasParaComplete++;
        _controleDeTransacaoReal.Complete();
    }

    public void RollBack() => _controleDeTransacaoReal.RollBack();

    public void Dispose() => _controleDeTransacaoReal.Dispose();
}
