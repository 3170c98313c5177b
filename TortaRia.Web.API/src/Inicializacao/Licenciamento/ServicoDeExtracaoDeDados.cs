/*
 * Resolves CNPJ values for licensing, either for one company and branch or for every branch of the
 * connected company database. GetFiscalIds builds one licensing company per branch and passes each
 * through ObterCnpjDaEmpresa. Lookup errors become an empty string, which the list then drops.
 */
using TortaRia.InjecaoDependencia.Licenciamentos;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Licenciamentos;
using log4net;
using LicenseControlLib.DataExtraction;

namespace TortaRia.Web.API.Inicializacao.Licenciamento;

public class ServicoDeExtracaoDeDados: IServicoDeExtracaoDeDados, IDataExtractionService
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(ServicoDeExtracaoDeDados).Name);
    private readonly IDetalhesDaEmpresa _todosOsDetalhesDaEmpresa;
    private readonly ITodasAsFiliais _todasAsFiliais;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

    public ServicoDeExtracaoDeDados
    (
        IDetalhesDaEmpresa detalhesDaEmpresa,
        ITodasAsFiliais todasAsFiliais,
        IEmpresaDoSapConectada empresaDoSapConectada
    )
    {
        _todosOsDetalhesDaEmpresa = detalhesDaEmpresa;
        _todasAsFiliais = todasAsFiliais;
        _empresaDoSapConectada = empresaDoSapConectada;
    }

    public string ObterCnpjDaEmpresa(EmpresaLicenciamento empresa)
    {
        try
        {
            var detalhe = _todosOsDetalhesDaEmpresa.Obter(empresa.BancoDeDados);
            // The company-level CNPJ wins when details exist and either multiple branches are off
            // or the branch code is 0. Otherwise the branch's own CNPJ is used, which is null if
            // no branch matches.
            if (detalhe != null &&
                (!detalhe.MultiplasFiliaisAtivada ||
                 empresa.CodigoDaFilial == 0))
                return detalhe.Cnpj;
            return _todasAsFiliais.ObterPor(empresa.CodigoDaFilial, empresa.BancoDeDados)?.Cnpj;
        }
        catch (Exception ex)
        {
            Log.Warn($"Erro na filial [{empresa.CodigoDaFilial}:{empresa.BancoDeDados}]", ex);
            return string.Empty;
        }
    }

    public List<string> GetFiscalIds()
    {
        var filiais = _todasAsFiliais.ObterTodas(null);
        // Every branch is paired with the connected company's database. Null and empty CNPJs are
        // filtered out, so failed branches are simply missing from the result.
        return filiais
            .Select(filial => ObterCnpjDaEmpresa(new EmpresaLicenciamento
            {
                BancoDeDados = ((IEmpresaLogada)_empresaDoSapConectada).CompanyDb,
                CodigoDaFilial = filial.Codigo
            }))
            .Where(cnpj => !string.IsNullOrEmpty(cnpj))
            .ToList();
    }
}
