/*
 * Builds a billing-slip filter matching one serial exactly against SerialDaNf; an empty serial
 * gives null and no condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorSerialNota : IFiltraBoletoCobrancaPorSerialNota
{
    public string SerialNota { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(SerialNota))
            return null;

        return e => e.SerialDaNf == SerialNota;
    }
}
