/*
 * Registers the SAP Business One user field IB_TipoImposto on table JDT1 through
 * UserFieldRepository, with a fixed list of allowed values. The list is built when the migration
 * runs. Two filters, one for the Boleto payment medium and one for boleto segment J, are passed to
 * the link repository. The bank payment types found in those links select entries from the full
 * type catalogue, and "0" is added for the unconfigured case. Down builds the same field
 * description again, which queries the repositories once more, and then hands it to Delete.
 */
using System.Collections.Generic;
using System.Linq;
using FluentMigrator;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.Tipos.Extensoes;
using static SAPbobsCOM.BoFieldTypes;
using static SAPbobsCOM.BoFldSubTypes;
using static SAPbobsCOM.BoYesNoEnum;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20231226092500, "Criaçao do Campo [IB_TipoImposto] na Tabela JDT1")]
public class _20231226092500_Criacao_Campo_Tipo_Imposto_Na_Tabela_JDT1 : MigrationSbo
{
    public override void Up()
    {
        UserFieldRepository.Add(ObterCampoUsuarioIbTipoImpostoParaJDT1());
    }

    /// <summary>
    /// Builds the description used by both Up and Down, so the table, the name and the value list
    /// must stay the same in both.
    /// </summary>
    private UserField ObterCampoUsuarioIbTipoImpostoParaJDT1()
    {
        var validValues = ObterValoresValidos();

        var campoImposto = new UserField
        {
            SboTableName = "JDT1",
            FieldName = "IB_TipoImposto",
            FieldDescription = "Tipo de Imposto",
            Mandatory = tNO,
            EditSize = 7,
            SubType = st_None,
            Type = db_Alpha,
            ValidValues = validValues,
            DefaultValue = "0"
        };

        return campoImposto;
    }

    private Dictionary<string, string> ObterValoresValidos()
    {
        var filtros = ContruaListaDeFiltro();

        // Links that share the same bank payment type are grouped into one key. Only the keys are
        // used below.
        var listaDeDicionarioDeFormaPagamentoComMeio = PadraoParaInjecaoDependeciaDb
            .ResolveParaDb<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>(this)
            .ObterPor(filtros)
            .GroupBy(c => c.FormaDePagamentoBanco.To<int>())
            .ToDictionary(g => g.Key,
                g => g.First().Codigo);

        var validValues = new Dictionary<string, string>();

        // Keeps only the catalogue entries whose key is one of the grouped payment types: with
        // links for types 1, 1 and 3, the keys are 1 and 3, so only those two entries remain.
        var tiposDeBoletosMaisUsados = PadraoParaInjecaoDependeciaDb
            .ResolveParaDb<ITodosOsTiposDeFormasDePagamentoBanco>(this)
            .ObterTodos()
            .Where(c => listaDeDicionarioDeFormaPagamentoComMeio.Keys.Contains(c.Key)).ToList();

        // Dictionary.Add throws on a repeated key, so a catalogue type with key 0 would make the
        // loop below fail.
        validValues.Add("0", "Não Configurada");

        // Keys become the stored values and the catalogue texts become their descriptions, e.g.
        // "0", "1" and "3".
        foreach (var tipo in tiposDeBoletosMaisUsados)
            validValues.Add(tipo.Key.ToString(), tipo.Value);

        return validValues;
    }

    /// <summary>
    /// Each filter is resolved from the container and then given its criterion before it is added
    /// to the list.
    /// </summary>
    private IFiltroFormaDePagamentoBancoComMeioDePagamento[] ContruaListaDeFiltro()
    {
        List<IFiltroFormaDePagamentoBancoComMeioDePagamento> lista = new();

        var filtroFPagtoComMeioBoletoBancario =
            PadraoParaInjecaoDependeciaDb.ResolveParaDb<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento
            >(this);

        filtroFPagtoComMeioBoletoBancario.MeioDePagamento = TiposDeMeioPagamento.Boleto;

        lista.Add(filtroFPagtoComMeioBoletoBancario);

        var filtroFPagtoComMeioBoletosJudiciais =
            PadraoParaInjecaoDependeciaDb
                .ResolveParaDb<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto
                >(this);

        filtroFPagtoComMeioBoletosJudiciais.SegmentoDoBoleto = TipoSegmentoDeBoletoEnum.SegmentoJ;

        lista.Add(filtroFPagtoComMeioBoletosJudiciais);

        return lista.ToArray();
    }

    public override void Down()
    {
        // Rebuilds the field, with its value list taken from the current data, before deleting it.
        UserFieldRepository.Delete(ObterCampoUsuarioIbTipoImpostoParaJDT1());
    }
}
