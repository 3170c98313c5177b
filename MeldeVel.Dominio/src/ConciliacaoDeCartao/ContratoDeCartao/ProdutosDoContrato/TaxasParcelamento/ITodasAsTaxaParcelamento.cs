using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento
{
    /// <summary>
    /// The instalment fees of the contracts' products.
    /// </summary>
    public interface ITodasAsTaxaParcelamento
    {
        List<TaxaParcelamento> ObterTodosPorContratos(List<int> contratosCodigos);
        void Incluir(List<TaxaParcelamento> taxas);
        void Remover(List<TaxaParcelamento> taxas);
    }
}
