/*
 * Declares the repository for import lines, each of which belongs to a batch through its batch
 * code. Lines are looked up by one or several batch codes, and can be narrowed by
 * SituacaoBoletoImportacaoEnum. Include and update take lists, and removal works by a list of
 * lines, by one batch code or by several.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos
{
    public interface ITodosOsBoletosImportacaoLinha
    {
        List<BoletosImportacaoLinha> ObterTodos();
        List<BoletosImportacaoLinha> ObterPor(int codigoBoletoImportacao);
        List<BoletosImportacaoLinha> ObterPor(List<int> codigosBoletosImportacao);
        List<BoletosImportacaoLinha> ObterPor(List<int> codigosBoletosImportacao, SituacaoBoletoImportacaoEnum situacaoBoleto);
        void Incluir(List<BoletosImportacaoLinha> boletosImportacaoLinhas);
        void Atualizar(List<BoletosImportacaoLinha> boletosImportacaoLinhas);
        void RemoverPor(List<BoletosImportacaoLinha> boletosImportacaoLinhas);
        void RemoverPor(int codigoboletoImportacao);
        void RemoverPor(List<int> codigosboletosImportacoes);
    }
}
