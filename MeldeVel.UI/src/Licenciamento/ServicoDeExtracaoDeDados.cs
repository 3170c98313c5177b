/*
 * Supplies CNPJ tax identifiers for licensing, scoped to the connected SAP company database.
 * Dependencies are resolved once, when the object is built. GetFiscalIds passes every branch
 * through ObterCnpjDaEmpresa and drops empty results. ObterCnpjDaEmpresa returns the company-level
 * CNPJ when multiple branches are disabled or the branch code is zero; otherwise it returns that
 * branch's own CNPJ.
 */
using TortaRia.InjecaoDependencia.Licenciamentos;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.UI.Inicializacao;
using log4net;
using LicenseControlLib.DataExtraction;

namespace MeldeVel.UI.Licenciamento;

public class ServicoDeExtracaoDeDados : IServicoDeExtracaoDeDados, IDataExtractionService
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(ServicoDeExtracaoDeDados).Name);

    private readonly IDetalhesDaEmpresa _todosOsDetalhesDaEmpresa;
    private readonly ITodasAsFiliais _todasAsFiliais;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

    public ServicoDeExtracaoDeDados()
    {
        _todosOsDetalhesDaEmpresa = InjecaoDependenciaInfraUi.Resolve<IDetalhesDaEmpresa>(this);
        _todasAsFiliais = InjecaoDependenciaInfraUi.Resolve<ITodasAsFiliais>(this);
        _empresaDoSapConectada = InjecaoDependenciaInfraUi.Resolve<IEmpresaDoSapConectada>(this);
    }
    
    public string? ObterCnpjDaEmpresa(EmpresaLicenciamento empresa)
    {
        try
        {
            var detalhe = _todosOsDetalhesDaEmpresa.Obter(empresa.BancoDeDados);
            
            // When no company detail is found, the method does not return here; it falls through
            // to the branch lookup instead.
            if (detalhe is not null && (!detalhe.MultiplasFiliaisAtivada || empresa.CodigoDaFilial == decimal.Zero))
                return detalhe.Cnpj;
            
            var filial = _todasAsFiliais.ObterPor(empresa.CodigoDaFilial, empresa.BancoDeDados);
            
            return filial?.Cnpj;
        }
        catch (Exception ex)
        {
            Log.Warn($"Erro na filial [{empresa.CodigoDaFilial}:{empresa.BancoDeDados}]", ex);
        }

        // Any lookup error is logged and yields an empty string, which GetFiscalIds filters out
        // just like a null.
        return string.Empty;
    }

    public List<string> GetFiscalIds()
    {
        var filiais = _todasAsFiliais.ObterTodas();

        // Each branch is looked up under the connected company database's name.
        return filiais
            .Select(filial => ObterCnpjDaEmpresa(new EmpresaLicenciamento 
            { 
                BancoDeDados = _empresaDoSapConectada.CompanyDb, 
                CodigoDaFilial = filial.Codigo 
            }))
            .Where(cnpj => !string.IsNullOrEmpty(cnpj))
            .ToList()!;
    }
}
