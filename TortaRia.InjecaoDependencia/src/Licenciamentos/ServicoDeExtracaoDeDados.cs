/*
 * Finds the CPF or CNPJ of licensing companies and gathers one for each branch of the connected
 * company. GetFiscalIds makes an EmpresaLicenciamento for every branch using the connected
 * CompanyDb and passes it to ObterCnpjDaEmpresa. That method prefers the company details record
 * and falls back to the branch record. Lookup failures are logged and returned as empty strings,
 * which GetFiscalIds then removes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Licenciamentos;
using log4net;
using LicenseControlLib.DataExtraction;

namespace TortaRia.InjecaoDependencia.Licenciamentos;

public class ServicoDeExtracaoDeDados : IServicoDeExtracaoDeDados
{
    private readonly IDetalhesDaEmpresa _todosOsDetalhesDaEmpresa;
    private readonly MeldeVel.Dominio.Filiais.ITodasAsFiliais _todasAsFiliais;
    private readonly MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaDoSapConectada _empresaDoSapConectada;

    public ServicoDeExtracaoDeDados(IDetalhesDaEmpresa detalhesDaEmpresa, MeldeVel.Dominio.Filiais.ITodasAsFiliais todasAsFiliais,
        MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaDoSapConectada empresaDoSapConectada)
    {
        _todosOsDetalhesDaEmpresa = detalhesDaEmpresa;
        _todasAsFiliais = todasAsFiliais;
        _empresaDoSapConectada = empresaDoSapConectada;
    }

    private static readonly ILog Log = LogManager.GetLogger(typeof(ServicoDeExtracaoDeDados).Name);

    public string ObterCnpjDaEmpresa(EmpresaLicenciamento empresa)
    {
        try
        {
            var detalheDaEmpresa = _todosOsDetalhesDaEmpresa.Obter(empresa.BancoDeDados);

            // The company-level id is used when multiple branches are off or the branch code is 0.
            // For example, code 0 with multiple branches on still returns the company id, and that
            // id is not checked for emptiness.
            if (detalheDaEmpresa != null && (!detalheDaEmpresa.MultiplasFiliaisAtivada || empresa.CodigoDaFilial == 0))
                return detalheDaEmpresa.CpfCnpj;

            // Reached when the details are missing or a nonzero branch is asked for; a missing
            // branch gives null here, which leads to the exception below.
            var cpfCnpj = _todasAsFiliais.ObterPor(empresa.CodigoDaFilial, empresa.BancoDeDados)?.CpfCnpj;

            if (string.IsNullOrEmpty(cpfCnpj))
                throw new Exception("Não foi possível obter o CNPJ ou CPF da filial.");

            return cpfCnpj;
        }
        catch (Exception e)
        {
            // Exceptions from the lookups and the missing-id exception are logged here, so the
            // caller gets an empty string instead.
            Log.Warn($"Erro na filial [{empresa.CodigoDaFilial}:{empresa.BancoDeDados}]", e);
            return string.Empty;
        }
    }

    public List<string> GetFiscalIds()
    {
        var filiais = _todasAsFiliais.ObterTodas(null);

        // Empty results are dropped, so three branches with one failed lookup give two ids.
        return filiais
            .Select(filial => ObterCnpjDaEmpresa(new EmpresaLicenciamento
            {
                BancoDeDados = _empresaDoSapConectada.CompanyDb,
                CodigoDaFilial = filial.Codigo
            }))
            .Where(cnpj => !string.IsNullOrEmpty(cnpj))
            .ToList();
    }
}
