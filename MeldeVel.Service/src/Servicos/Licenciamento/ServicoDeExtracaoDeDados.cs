/*
 * Resolves the CNPJ for a company database and branch code, and gathers CNPJs for every branch of
 * the connected company. ObterCnpjDaEmpresa uses the company-level CNPJ from the company details
 * when it applies, and otherwise looks up the branch. GetFiscalIds runs each branch code, paired
 * with the connected CompanyDb, through that method. The constructor resolves the three lookups
 * once, and both methods share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Licenciamentos;
using log4net;
using TortaRia.InjecaoDependencia.Licenciamentos;
using MeldeVel.Service.Configuration;
using LicenseControlLib.DataExtraction;

namespace MeldeVel.Service.Servicos.Licenciamento
{
    public class ServicoDeExtracaoDeDados : IServicoDeExtracaoDeDados, IDataExtractionService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ServicoDeExtracaoDeDados).Name);

        private readonly IDetalhesDaEmpresa _todosOsDetalhesDaEmpresa;
        private readonly ITodasAsFiliais _todasAsFiliais;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

        public ServicoDeExtracaoDeDados()
        {
            _todosOsDetalhesDaEmpresa =
                InjecaoDependenciaInfraServico.Resolve<IDetalhesDaEmpresa>(this);

            _todasAsFiliais =
                InjecaoDependenciaInfraServico.Resolve<ITodasAsFiliais>(this);

            _empresaDoSapConectada =
                InjecaoDependenciaInfraServico.Resolve<IEmpresaDoSapConectada>(this);
        }

        public string ObterCnpjDaEmpresa(EmpresaLicenciamento empresa)
        {
            try
            {
                var detalheDaEmpresa =
                    _todosOsDetalhesDaEmpresa.Obter(empresa.BancoDeDados);

                // The company CNPJ applies when details exist and either multiple branches are off
                // or the branch code is 0. For example, branch 3 with multiple branches on goes to
                // the branch lookup, and so does any code when the details are null.
                var consideraOPadrao =
                    detalheDaEmpresa != null &&
                    (!detalheDaEmpresa.MultiplasFiliaisAtivada ||
                     empresa.CodigoDaFilial == 0M);

                if (consideraOPadrao) return detalheDaEmpresa.Cnpj;

                var filialPorCodigo =
                    _todasAsFiliais.ObterPor(
                        codigo: empresa.CodigoDaFilial,
                        bancoDeDados: empresa.BancoDeDados);

                // Returns null when no branch matches, unlike the empty string returned on
                // exceptions.
                return filialPorCodigo?.Cnpj;
            }
            catch (Exception ex)
            {
                // A failure in either lookup is logged as a warning and swallowed, so callers get
                // an empty string instead of an exception.
                Log.Warn($"Erro na filial " +
                         $"[{empresa.CodigoDaFilial}:{empresa.BancoDeDados}]", ex);
                return String.Empty;
            }
        }

        public List<string> GetFiscalIds()
        {
            var todasAsFiliais = _todasAsFiliais.ObterTodas(null);
            // Null and empty CNPJs are dropped but duplicates are kept. With multiple branches
            // off, every branch yields the same company CNPJ.
            return todasAsFiliais
                .Select(filial => ObterCnpjDaEmpresa(
                    new EmpresaLicenciamento
                    {
                        BancoDeDados = _empresaDoSapConectada.CompanyDb,
                        CodigoDaFilial = filial.Codigo
                    }))
                .Where(cnpj => !String.IsNullOrEmpty(cnpj))
                .ToList();
        }
    }
}
