using System.Collections.Generic;
using System.Data;
using System.Reflection;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.Parcelas;

/// <summary>
/// The vendors' instalments as TodasAsParcelas reads them (--mult-processar-pag, the payment
/// administration): each row of its query goes through the repository's own row mapper.
/// </summary>
public class TestesDasParcelasLidas
{
    /// <summary>
    /// A vendor whose account has a type: the query gives the type's description.
    /// </summary>
    [Fact]
    public void MapParcelaLeOTipoDeContaComoAConsultaODescreve()
    {
        var linhas = new DataTable();
        linhas.Columns.Add("NumeroInterno", typeof(int));
        linhas.Columns.Add("TipoDeConta", typeof(string));
        linhas.Rows.Add(602, "Conta Corrente");
        var leitor = linhas.CreateDataReader();
        leitor.Read();
        var mapeador = typeof(TodasAsParcelas).GetNestedType("ParcelaRowMapper", BindingFlags.NonPublic)!;

        var parcela = (Parcela)mapeador.GetMethod("MapParcela", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(System.Activator.CreateInstance(mapeador, new Dictionary<int, PropertyInfo>()), new object[] { leitor })!;

        Assert.Equal((602, "Conta Corrente"), (parcela.NumeroInterno, $"{parcela.TipoDeConta}"));
    }

    /// <summary>
    /// A selected slip late by 15 days with a monthly rate (code 3) loads its interest onto the
    /// instalment as a monthly rate: 2% a month on 1000 gives 10, where it was taken as daily (300).
    /// </summary>
    [Fact]
    public void CarregarJurosDoDdaComTaxaMensalCalculaAoMes()
    {
        var parcela = new Parcela { TotalAPagar = 1000m, DataVencimento = new DateTime(2026, 12, 1), DataPagamento = new DateTime(2026, 12, 16) };
        var dda = new Dda { JurosMora = 20, CodigoJurosMora = 3 };

        ServicoComMocks.Criar<ServicoDeParcela>().CarregarJurosMultaDescontoDoDda(new List<Parcela> { parcela }, dda, new List<TaxaDeCambio>(), true);

        Assert.Equal((ParcelaTipoDeJurosEnum.JurosAoMes, 10m), (parcela.ParcelaTipoDeJurosEnum, parcela.ValorTotalJurosMora));
    }
}
