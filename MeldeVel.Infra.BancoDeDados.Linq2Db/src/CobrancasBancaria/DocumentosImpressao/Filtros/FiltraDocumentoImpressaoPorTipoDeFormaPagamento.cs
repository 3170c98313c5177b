/*
 * Turns a set of payment-method kinds into a condition on the document's payment-method letter.
 * Nenhum stands for documents whose letter is missing or unknown.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.FormasDePagamento;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorTipoDeFormaPagamento : IFiltraDocumentoImpressaoPorTipoDeFormaPagamento
{
    public List<MeiosDaFormaDePagamento> TiposDaFormaDePagameto { get; set; } = [];

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        // A null or empty list adds no condition, so every document passes.
        if (TiposDaFormaDePagameto == null || !TiposDaFormaDePagameto.Any())
            return null;

        // MeioDePagamento is worked out from the SAP letter of the payment method, which is what
        // the query holds: the kinds are compared through their letters ("C", "T", "B").
        var letras = TiposDaFormaDePagameto.Where(LetraDoMeio.ContainsKey).Select(t => LetraDoMeio[t]).ToList();
        var comNenhum = TiposDaFormaDePagameto.Contains(MeiosDaFormaDePagamento.Nenhum);
        var todasAsLetras = LetraDoMeio.Values.ToList();

        // With [Boleto, Nenhum], letras is ["B"], so rows pass with "B", with a null code, or with
        // any code other than "C", "T" and "B". Kinds without a letter, Nenhum included, add
        // nothing to letras.
        return e => letras.Contains(e.CodigoDoMeioDePagamento)
                    || (comNenhum && (e.CodigoDoMeioDePagamento == null || !todasAsLetras.Contains(e.CodigoDoMeioDePagamento)));
    }

    private static readonly Dictionary<MeiosDaFormaDePagamento, string> LetraDoMeio = new()
    {
        { MeiosDaFormaDePagamento.Cheque, "C" },
        { MeiosDaFormaDePagamento.Transferencia, "T" },
        { MeiosDaFormaDePagamento.Boleto, "B" }
    };
}
