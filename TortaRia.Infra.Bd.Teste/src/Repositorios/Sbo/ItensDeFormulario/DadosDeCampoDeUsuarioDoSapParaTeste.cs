/*
 * Builds the expected user-field definitions for the flow-item field, one for each table. Both
 * entries share the alias, description, alphanumeric type, empty subtype and edit size 11, and
 * differ only in the table: OACT for the first and OINV for the second. A new list is built on
 * every call, so a caller can change it without affecting other tests.
 */
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ItensDeFormulario;

public static class DadosDeCampoDeUsuarioDoSapParaTeste
{
    private const string TabelaDoPlanoDeContas = "OACT";
    private const string TabelaDoDocumentoDeMarketing = "OINV";

    /// <summary>
    /// Both entries share this alias, so TableID is the only thing that tells them apart.
    /// </summary>
    private const string AliasDoCampoItemDeFluxo = "IB_ItemFluxo";
    private const string DescricaoDoCampoItemDeFluxo = "Item de Fluxo";
    private const short TamanhoDeEdicaoDoCampoItemDeFluxo = 11;

    public static List<CampoDeUsuarioDoSap> ObterCamposDeUsuarioDoItemDeFluxo()
        => new()
        {
            new CampoDeUsuarioDoSap
            {
                Descr = DescricaoDoCampoItemDeFluxo,
                Type = TiposDeCamposDoSap.Alfanumerico,
                SubType = SubTiposDeCamposDoSap.Nenhum,
                EditSize = TamanhoDeEdicaoDoCampoItemDeFluxo,
                AliasID = AliasDoCampoItemDeFluxo,
                TableID = TabelaDoPlanoDeContas
            },
            new CampoDeUsuarioDoSap
            {
                Descr = DescricaoDoCampoItemDeFluxo,
                Type = TiposDeCamposDoSap.Alfanumerico,
                SubType = SubTiposDeCamposDoSap.Nenhum,
                EditSize = TamanhoDeEdicaoDoCampoItemDeFluxo,
                AliasID = AliasDoCampoItemDeFluxo,
                TableID = TabelaDoDocumentoDeMarketing
            }
        };
}
