using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorEmissao : IFiltraBoletoCobrancaPorEmissao
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // The slip is issued on the day it is generated (DataEmissao is the invoice's date).
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return e => e.DataGeracaoBoleto >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataGeracaoBoleto <= DataDeTermino;

        return e => e.DataGeracaoBoleto >= DataDeInicio && e.DataGeracaoBoleto <= DataDeTermino;
    }
}
