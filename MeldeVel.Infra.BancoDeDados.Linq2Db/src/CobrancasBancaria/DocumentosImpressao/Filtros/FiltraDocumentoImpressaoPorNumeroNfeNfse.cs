using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorNumeroNfeNfse : IFiltraDocumentoImpressaoPorNumeroNfeNfse
{
    public string NumeroNfeNfse { get; set; }

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(NumeroNfeNfse))
            return null;

        // The number is the invoice's own number or, for a service invoice, its NFS-e number.
        return e => e.NumeroNfse == NumeroNfeNfse || e.Numero.ToString() == NumeroNfeNfse;
    }
}
