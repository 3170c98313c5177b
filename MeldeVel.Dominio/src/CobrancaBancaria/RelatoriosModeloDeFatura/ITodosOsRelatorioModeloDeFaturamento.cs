using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura
{
    /// <summary>
    /// Renders a contract's invoice report for a slip; null when the report's query finds no data.
    /// </summary>
    public interface ITodosOsRelatorioModeloDeFaturamento
    {
        RelatorioModeloFatura ObterRelatorioPdf(ContratoBancario contratoBancario, BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal);
    }
}
