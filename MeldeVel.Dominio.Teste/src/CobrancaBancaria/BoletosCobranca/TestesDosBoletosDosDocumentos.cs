/*
 * Checks that ObterBoletosDosDocumentosOuParcelas returns the Confirmado slip of document 105 and
 * leaves out the Impresso one. The status filter is a property-backed mock shared with the fake
 * repository, so the StatusIds the service writes into the filter decide which stored slips the
 * repository returns.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;

/// <summary>
/// The slips of the documents chosen in the print centre (ObterBoletosDosDocumentosOuParcelas),
/// which its print, view, export and e-mail take: the repository answers the statuses asked for.
/// </summary>
public class TestesDosBoletosDosDocumentos
{
    [Fact]
    public void Boleto_confirmado_pelo_registro_online_e_encontrado_e_o_impresso_fica_de_fora()
    {
        // SetupAllProperties makes StatusIds keep whatever the service assigns, and the repository
        // lambda reads it later.
        var filtroDeStatus = new Mock<IFiltraBoletoCobrancaPorStatus>().SetupAllProperties();
        var boletos = new Mock<ITodosOsBoletosDeCobranca> { DefaultValueProvider = new ListasVazias() };
        var guardados = new List<BoletoDeCobranca>
        {
            new() { Codigo = 11, DocumentoId = 105, StatusEnum = StatusDeBoletoEnum.Confirmado },
            new() { Codigo = 12, DocumentoId = 105, StatusEnum = StatusDeBoletoEnum.Impresso }
        };
        // The lambda runs on each call, so it sees StatusIds as the service left them at that
        // moment.
        boletos.Setup(x => x.ObterPor(It.IsAny<IFiltraBoletoCobranca[]>()))
            .Returns(() => guardados.Where(b => filtroDeStatus.Object.StatusIds.Contains(b.Status)).ToList());
        object Argumento(System.Type tipo)
        {
            if (tipo == typeof(ITodosOsEnumeradores)) return new TodosOsEnumeradores();
            if (tipo == typeof(IFiltraBoletoCobrancaPorStatus)) return filtroDeStatus.Object;
            if (tipo == typeof(ITodosOsBoletosDeCobranca)) return boletos.Object;
            var mock = (Mock)System.Activator.CreateInstance(typeof(Mock<>).MakeGenericType(tipo))!;
            mock.DefaultValueProvider = new ListasVazias();
            return mock.Object;
        }
        var construtor = typeof(ServicoDeBoletoDeCobranca).GetConstructors().Single();
        var servico = (ServicoDeBoletoDeCobranca)construtor.Invoke(construtor.GetParameters().Select(p => Argumento(p.ParameterType)).ToArray());

        var encontrados = servico.ObterBoletosDosDocumentosOuParcelas(new List<DocumentoOuParcela>
        {
            new() { DocumentoId = 105, TipoDeDocumento = 13, ParcelaId = DocumentoOuParcela.NaoBuscarPorParcela, BancoDeDados = "SBO_TESTE" }
        });

        // Only code 11 remains, so the status list the service set includes Confirmado and
        // excludes Impresso.
        Assert.Equal(new[] { 11 }, encontrados.Select(b => b.Codigo));
    }
}
