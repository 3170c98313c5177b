/*
 * Resolves fiscal file locations. It turns a directory into a path using an optional document
 * date, finds a file by pattern and extension for a document, lists pattern variables for a
 * company, and previews a pattern for NF-e or NFS-e.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls
{
    public interface IServicoDeLocalizacaoDeArquivoFiscal
    {
        string ResolverDiretorio(string diretorio, DateTime? dataDoDocumentoFiscal);
        string LocalizarPorPadrao(string diretorio, string padrao, string extensao, object documentoFiscal);
        List<VariavelDeArquivoFiscal> ObterVariaveisDisponiveis(EmpresaLocal empresaLocal);
        string ObterPreviaDoPadrao(string padrao, EmpresaLocal empresaLocal, ModeloFiscalDeArquivoEnum modeloFiscal);
    }
}
