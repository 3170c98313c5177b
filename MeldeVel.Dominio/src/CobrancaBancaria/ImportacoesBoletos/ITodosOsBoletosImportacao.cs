/*
 * Declares the repository for import batches. A batch is looked up by code, file name, import
 * date, status, or a list of codes together with a status. Incluir returns an integer. Removal
 * works by entity, by one code or by a list of codes.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos
{
    public interface ITodosOsBoletosImportacao
    {
        List<BoletosImportacao> ObterTodos();
        BoletosImportacao ObterPor(int codigo);
        BoletosImportacao ObterPor(string nomeArquivo);
        List<BoletosImportacao> ObterPor(DateTime dataImportacao);
        List<BoletosImportacao> ObterPor(StatusBoletoImportacaoEnum status);
        List<BoletosImportacao> ObterPor(List<int> codigos, StatusBoletoImportacaoEnum status);
        int Incluir(BoletosImportacao boletosImportacao);
        void Atualizar(BoletosImportacao boletosImportacao);
        void Remover(BoletosImportacao boletosImportacao);
        void RemoverPor(int codigo);
        void RemoverPor(List<int> codigos);
    }
}
