/*
 * Checks which return layouts ServicoDoContrato.ObterLayouties offers for bank 341 when the
 * company's country is BR.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.Arquivos.Layouts;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.Contratos;

/// <summary>
/// The return layouts a payment contract's screens offer for its bank: those that name the bank.
/// </summary>
public class TestesDoServicoDoContrato
{
    [Fact]
    public void Deve_oferecer_o_layout_padrao_FEBRABAN_como_retorno_ao_contrato_do_Itau()
    {
        var detalhes = new Mock<IDetalhesDaEmpresa>();
        detalhes.Setup(x => x.Obter(null)).Returns(new DetalheDaEmpresa { Pais = "BR" });
        // Only the company details mock, the fifteenth argument, is supplied and the rest are
        // null, so ObterLayouties must not reach any other collaborator.
        var servico = new ServicoDoContrato(null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            detalhes.Object, null, null, null, null, null, null, null, null, null, null, null, null);
        var tiposDeRetorno = new List<int> { (int)EnumTipoLayoutGenerico.LayoutRetorno, (int)EnumTipoLayoutGenerico.LayoutRemessaERetorno };

        // The keys must be exactly these two and in this order; no layout for another bank, and
        // none of a type outside the two asked for, may appear.
        var layouts = servico.ObterLayouties(tiposDeRetorno, "341");

        Assert.Equal(new object[] { "341_PAG240PIX", "FEBRABAN_PAG240" }, layouts.Keys);
    }
}
