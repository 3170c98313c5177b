/*
 * Reads a 240-character fixed-width cheque return file for bank code 341 and turns its segment D
 * lines into OcorrenciaCobranca entries. The base reader obtains a MultiRecordEngine from
 * CrieEngineDeGeracaoDoArquivo. The engine's RecordSelector classifies each line by fixed offsets
 * and throws on any line it cannot place. The parsed records then reach
 * ConvertaListaDeRegistrosEmOcorrenciaCobranca, which fills the shared ContaCorrenteCobranca. Each
 * batch header pulls in its matching details, and each detail is matched against the bank's
 * occurrence table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240.Regsitros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240
{
  public class RetornoBancoItauCobCheque240 : BaseLeitorDeArquivosCobranca
  {
    /// <summary>
    /// The layout object is stored in the base class's LayoutBancario before any reading takes
    /// place.
    /// </summary>
    public RetornoBancoItauCobCheque240()
    {
      LayoutBancario = new BancoItauCobCheque240Layout();
    }

    /// <summary>
    /// The five types listed here are the only ones the engine can produce, and RecordSelector must
    /// return one of them for every line.
    /// </summary>
    protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
    {
      return new MultiRecordEngine(new RecordTypeSelector(RecordSelector),
        typeof (BancoItauCobCheque240HeaderRet),
        typeof (BancoItauCobCheque240HeaderLoteRet),
        typeof (BancoItauCobCheque240SegmentoDRet),
        typeof (BancoItauCobCheque240TrailerLoteRet),
        typeof (BancoItauCobCheque240TrailerRet)
        );
    }

    /// <summary>
    /// Lines from another bank are rejected before any offset is read. A line that starts with
    /// "341" but is shorter than 14 characters can throw in Substring, because detail matching
    /// reads offset 13.
    /// </summary>
    private Type RecordSelector(MultiRecordEngine engine, string recordString)
    {
      if (!recordString.StartsWith("341"))
        throw new Exception("Os dados do arquivo não corresponde ao banco [341 - BANCO ITAU SA] selecionado");

      Type t;
      if (ValidaHeadersTrailers(recordString, out t)) return t;

      Type type1;
      if (ValidaDetalhes(recordString, out type1)) return type1;

      throw new Exception("Não foi possível identificar o registro do arquivo para a linha [" + recordString + "]");
    }

    /// <summary>
    /// The tests are disjoint: the file header needs "0" at offset 7, the batch header "1", the
    /// batch trailer "5" and the file trailer "9". Their order therefore does not change the
    /// result.
    /// </summary>
    private static bool ValidaHeadersTrailers(string recordString, out Type type)
    {
      if (SeForHeaderDoArquivo(recordString))
      {
        type = typeof(BancoItauCobCheque240HeaderRet);
        return true;
      }

      if (SeForHeaderDoLote(recordString))
      {
        type = typeof(BancoItauCobCheque240HeaderLoteRet);
        return true;
      }

      if (SeForTrailerDoLote(recordString))
      {
        type = typeof(BancoItauCobCheque240TrailerLoteRet);
        return true;
      }

      if (SeForTrailerDoArquivo(recordString))
      {
        type = typeof(BancoItauCobCheque240TrailerRet);
        return true;
      }

      type = null;
      return false;
    }

    /// <summary>
    /// Only segment D is recognised. A type-3 line carrying any other segment letter falls through,
    /// and RecordSelector throws.
    /// </summary>
    private static bool ValidaDetalhes(string recordString, out Type type1)
    {
      if (SeForSegmentoD(recordString))
      {
        type1 = typeof(BancoItauCobCheque240SegmentoDRet);
        return true;
      }
      type1 = null;
      return false;
    }

    /// <summary>
    /// Offsets 3 to 7 hold the four-digit batch number plus the record type, so "00000" means batch
    /// 0000 and record type 0.
    /// </summary>
    private static bool SeForHeaderDoArquivo(string recordString)
    {
      return recordString.StartsWith("341") &&
             recordString.Substring(3, 5).Equals("00000");
    }

    private static bool SeForHeaderDoLote(string recordString)
    {
      // Needs record type 1 at offset 7 and the operation letter T at offset 8, so "3410001"
      // followed by "1T" is a batch header.
      return recordString.StartsWith("341") &&
             recordString.Substring(7, 2).Equals("1T");
    }

    private static bool SeForTrailerDoLote(string recordString)
    {
      return recordString.StartsWith("341") &&
             recordString.Substring(7, 1).Equals("5") ;
    }

    private static bool SeForTrailerDoArquivo(string recordString)
    {
      // Batch 9999 with record type 9 marks the file trailer.
      return recordString.StartsWith("341") &&
             recordString.Substring(3, 5).Equals("99999");
    }

    private static bool SeForSegmentoD(string recordString)
    {
      return recordString.StartsWith("341") &&
             recordString.Substring(7, 1).Equals("3") &&
             recordString.Substring(13, 1).Equals("D");
    }

    /// <summary>
    /// Rebuilds ContaCorrenteCobranca.OcorrenciasCobranca from scratch on each call. Details are
    /// attached only through a batch header with the same LoteDeServico, so details whose batch has
    /// no header are ignored. Trailers are read by the engine but not used here.
    /// </summary>
    private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
    {
      ContaCorrenteCobranca.OcorrenciasCobranca.Clear();
      // The filters compare exact runtime types, so a subclass of a record type would not be
      // picked up. Only the first file header is used.
      var headerDoArquivo = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCobCheque240HeaderRet)).Cast<BancoItauCobCheque240HeaderRet>().FirstOrDefault();
      var headersDosLotes = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCobCheque240HeaderLoteRet)).Cast<BancoItauCobCheque240HeaderLoteRet>();
      var detalhes = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCobCheque240SegmentoDRet)).Cast<BancoItauCobCheque240SegmentoDRet>().ToList();

      if (headerDoArquivo != null)
      {
        ContaCorrenteCobranca.DataDoArquivo = headerDoArquivo.DataGeracao;
        // Keeps only the file name, dropping any directory part of the stored path.
        ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
        ContaCorrenteCobranca.Banco = headerDoArquivo.Banco;
      }

      var ocorrenciasBancarias = new TabelasDoBancoItauChequeCnab240().OcorrenciaBancarias();

      foreach (var headerLote in headersDosLotes)
      {
        // String comparison on the padded batch number. If two batch headers share a number, their
        // details are processed twice.
        var detalhesDoLote = detalhes.Where(t => t.LoteDeServico == headerLote.LoteDeServico).ToList();
        var i = 0;
        var total = detalhesDoLote.Count;

        foreach (var segmentoD in detalhesDoLote)
        {
          i++;
          // The counter restarts for each batch, and progress is reported on every 500th detail. A
          // batch of 1200 details reports at 500 and 1000, and a batch smaller than 500 reports
          // nothing.
          if (i % 500 == 0)
            progresso?.Invoke(i, total, $"Realizando a leitura do arquivo, ocorrências lidas {i} de {total}");

          // The movement code is split with ListaDeStringsPorGroupDe(2). Each piece is then looked
          // up as a motive code within the matched occurrence.
          var _ocorrenciaBancaria = segmentoD.TipoMovimento.ListaDeStringsPorGroupDe(2);

          // The whole movement code must equal an occurrence code in the table, otherwise the
          // detail is skipped entirely.
          var ocorrenciaBancaria = ocorrenciasBancarias.FirstOrDefault(x => x.Codigo == segmentoD.TipoMovimento);
          if (ocorrenciaBancaria == null) continue;

          var motivosOcorrencia = new List<MotivoOcorrencia>();
          
          foreach (var motivo in _ocorrenciaBancaria)
          {
            var detalheOcorrencia = ocorrenciaBancaria?.Motivos.FirstOrDefault(m => m.Codigo == motivo);

            // An unknown "00" piece is dropped. Any other unknown piece is kept with its raw code
            // and an empty description.
            if (detalheOcorrencia == null && motivo == "00")
              continue;

            var motivoOcorrencia = new MotivoOcorrencia
            {
              Codigo = detalheOcorrencia?.Codigo ?? motivo,
              Descricao = detalheOcorrencia?.Descricao ?? ""
            };
            motivosOcorrencia.Add(motivoOcorrencia);
          }


                // Agência and conta come from the file header, not from the segment. The cheque
                // number is the six characters starting at offset 13 of the CMC7 text.
                var ocorrenciaCheque = new OcorrenciaCheque()
                {
                    Banco = segmentoD.Banco,
                    CodigoCheque = segmentoD.SeuNumero.Trim(),
                    Status = ocorrenciaBancaria.StatusTitulo,
                    DescricaoOcorrencia = ocorrenciaBancaria.Descricao,
                    ValorDoCheque = segmentoD.ValorCheque,
                    DataOcorrencia = segmentoD.DataCaptura.ConverteStringParaData("ddMMyyyy"),
                    Agencia = headerDoArquivo.Agencia,
                    ContaBancaria = headerDoArquivo.Conta,
                    NumeroCheque = segmentoD.Cmc7.Substring(13, 6)
                };

                var ocorrenciaCobranca = new OcorrenciaCobranca
                {
                  OcorrenciaCodigo = segmentoD.TipoMovimento,
                  MotivosOcorrencia = motivosOcorrencia,
                  OcorrenciaCheque = ocorrenciaCheque,
                  NumeroControle = segmentoD.Cmc7.Substring(13, 6)
                };

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrenciaCobranca);
            }
        }
    }

    /// <summary>
    /// Returns the same ContaCorrenteCobranca instance that PreencheListaDeRegistro cleared and
    /// refilled, so a second call replaces the previous results.
    /// </summary>
    protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
    {
        PreencheListaDeRegistro(listaDeRegistrosDoArquivoDeExtrato, progresso);

        return ContaCorrenteCobranca;
    }
  }
}
