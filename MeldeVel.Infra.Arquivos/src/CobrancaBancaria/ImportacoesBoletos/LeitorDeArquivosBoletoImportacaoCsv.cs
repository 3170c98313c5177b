/*
 * Turns the parsed slip CSV into BoletoCobracaImportacao objects on the layout the caller
 * assigned, and reports progress after each slip. The engine chooses a record type for each line.
 * The conversion then drops the header records and copies every CSV field onto the slip property
 * with the same name.
 */
using System;
using System.Linq;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos
{
    /// <summary>
    /// Reads the slip import CSV into the layout's slips; a first line that names the columns
    /// (it starts with NossoNumero) is read as the header and left out of the slips.
    /// </summary>
    public class LeitorDeArquivosBoletoImportacaoCsv : BaseLeitorDeArquivosBoletoImportacao
    {
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // This check runs on every line, so any line that starts with NossoNumero in any case
            // is parsed as a header and skipped.
            return new MultiRecordEngine(
                (engine, linha) => linha.StartsWith(nameof(BoletoCobracaImportacao.NossoNumero), StringComparison.OrdinalIgnoreCase)
                    ? typeof(RegistroBoletoImportacaoCsvCabecalho)
                    : typeof(RegistroBoletoImportacaoCsv),
                typeof(RegistroBoletoImportacaoCsvCabecalho),
                typeof(RegistroBoletoImportacaoCsv));
        }

        protected override ILayoutLeitorBoletoImportacao ConvertaListaDeRegistrosEmBoletoImportacao(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            // Only data rows are kept, so Count excludes headers. An empty file adds no slips and
            // makes no progress calls.
            var registros = listaDeRegistrosDoArquivo.OfType<RegistroBoletoImportacaoCsv>().ToList();
            for (var i = 0; i < registros.Count; i++)
            {
                var boleto = new BoletoCobracaImportacao();
                // A field with no property of the same name is skipped because GetProperty returns
                // null. A same-named property of an incompatible type makes SetValue throw.
                foreach (var campo in typeof(RegistroBoletoImportacaoCsv).GetFields())
                    typeof(BoletoCobracaImportacao).GetProperty(campo.Name)?.SetValue(boleto, campo.GetValue(registros[i]));

                // Slips are appended without clearing the list, so clearing it is up to the
                // caller.
                LayoutLeitorBoletoImportacao.BoletosImportacao.Add(boleto);
                // For example, the third of ten slips reports (3, 10).
                progresso?.Invoke(i + 1, registros.Count, "Lendo boleto " + boleto.NossoNumero);
            }
            return LayoutLeitorBoletoImportacao;
        }
    }
}
