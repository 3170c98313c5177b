  /*
   * Reads CNAB240 return files through a FileHelpers MultiRecordEngine and turns the parsed
   * records into a ContaCorrente with its payment transactions. For each text line the engine
   * calls RecordSelector, which tests fixed character positions in the order headers, detail
   * segments, trailers, and throws when nothing matches, so a line no test recognises stops the
   * read. After parsing, ConvertaListaDeRegistrosEmContaCorrente numbers the A, J, O, N1 to N4 and
   * Z segments in file order and copies the file header into the account. It then builds one
   * TransacaoDePagamento per A, J, O and N segment. Each transaction takes its payment form from a
   * batch header with the same batch code, and its authentication data from a Z record that
   * follows it in the same batch before the next segment of its kind.
   */
  using FileHelpers;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
  using MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240.Registros;
  using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros;
  using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote1;
  using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote2;
  using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote3;
  using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote4;
  using MeldeVel.Infra.Tipos.Extensoes;

  namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240
  {
    /// <summary>
    /// Overrides CrieEngineDeGeracaoDoArquivo and ConvertaListaDeRegistrosEmContaCorrente of
    /// BaseLeitorDeArquivosDeRetorno, keeping all line recognition and record-to-account mapping in
    /// private helpers below.
    /// </summary>
    public class RetornoFebrabanCnab240 : BaseLeitorDeArquivosDeRetorno
    {
      /// <summary>
      /// Searched for inside a J52 line to tell the PIX variant from the plain J52; both J52
      /// selectors upper-case the text before searching, so the match ignores case.
      /// </summary>
      private const string TipoDePagamentoPix = "PIX";

      public RetornoFebrabanCnab240()
      {
        LayoutBancario = new FebrabanCnab240Layout();
      }

      #region Override

      protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
      {
        // The engine only builds instances of the types listed here, so every type the selector
        // below can return must be in this list; a new selector branch needs its record type added
        // here as well.
        var engine = new MultiRecordEngine(
          new RecordTypeSelector(RecordSelector),
          typeof(Febraban240HeaderArquivo),
          typeof(Febraban240TrailerDoArquivo),
          typeof(Febraban240TrailerDoLote),
          typeof(Febraban240HeaderDoLoteV040),
          typeof(Febraban240HeaderDoLoteV046),
          typeof(Febraban240HeaderDoLoteV012),
          typeof(Febraban240HeaderDoLoteV045),
          typeof(Febraban240SegmentoA),
          typeof(Febraban240SegmentoB),
          typeof(Febraban240SegmentoC),
          typeof(Febraban240SegmentoJ),
          typeof(Febraban240SegmentoJ52),
          typeof(Febraban240SegmentoJ52Pix),
          typeof(Febraban240SegmentoO),
          typeof(Febraban240SegmentoW),
          typeof(Febraban240SegmentoN1Gps),
          typeof(Febraban240SegmentoN2Darf),
          typeof(Febraban240SegmentoN3DarfSimples),
          typeof(Febraban240SegmentoN4GareSp),
          typeof(Febraban240SegmentoZ),
          typeof(DdaRegistroHeaderLote),
          typeof(DdaDetalheLoteSegmentoG),
          typeof(DdaDetalheLoteSegmentoH),
          typeof(DdaDetalheLoteSegmentoY),
          typeof(DdaRegistroTrailerLote)

          );
        return engine;
      }

      /// <summary>
      /// Called by the engine once per line, and the first group that claims the line wins, so
      /// headers are tried before details and details before trailers. A line that no group
      /// recognises ends the read with an exception that quotes the whole line.
      /// </summary>
      private Type RecordSelector(MultiRecordEngine engine, string recordString)
      {
        Type type;

        if (ValidaHeaders(recordString, out type)) return type;

        if (ValidaDetalhes(recordString, out type)) return type;

        if (ValidaTrailer(recordString, out type)) return type;

        // The raw line is embedded in the message so the unsupported record can be found in the
        // file.
        throw new Exception($"Layout não identificado ou não suportado pelo sistema\nNão foi possível identificar o registro do arquivo para a linha [{recordString}]");
      }

      /// <summary>
      /// The file header is tested first because its check looks only at the bank code and the
      /// zeros that follow it, not at index 13. The batch headers after it each need a different
      /// pair at index 7 and a different three-character version at index 13, so their relative
      /// order does not change the result.
      /// </summary>
      private bool ValidaHeaders(string recordString, out Type type)
      {
        if (SeForHeaderDoArquivo(recordString))
        {
          type = typeof(Febraban240HeaderArquivo);
          return true;
        }

        if (SeForHeaderDoLoteV012(recordString))
        {
          type = typeof(Febraban240HeaderDoLoteV012);
          return true;
        }

        if (SeForHeaderDoLoteDda(recordString))
        {
          type = typeof(DdaRegistroHeaderLote);
          return true;
        }

        if (SeForHeaderDoLoteV040(recordString))
        {
          type = typeof(Febraban240HeaderDoLoteV040);
          return true;
        }

        if (SeForHeaderDoLoteV046(recordString))
        {
          type = typeof(Febraban240HeaderDoLoteV046);
          return true;
        }

        if (SeForHeaderDoLoteV045(recordString))
        {
          type = typeof(Febraban240HeaderDoLoteV045);
          return true;
        }

        type = null;
        return false;
      }

      private bool SeForHeaderDoArquivo(string recordString)
      {
        // Indices 0 to 2 hold the bank code, and the four zeros at indices 3 to 6 plus the zero at
        // index 7, the record-type position the other selectors test, mark the file header; with a
        // bank code of "123" the line must start with "12300000".
        return recordString.StartsWith(ContaCorrente.CodigoDoBanco + @"00000");
      }

      private bool SeForHeaderDoLoteV012(string recordString)
      {
        // Index 7 must hold '1' and index 8 'C', and the three characters at index 13 carry the
        // layout version, here "012"; PadLeft changes nothing on a literal that is already three
        // characters long.
        return recordString.Substring(7, 2) == "1C" &&
               recordString.Substring(13, 3) == "012".PadLeft(3, '0');
      }

      private bool SeForHeaderDoLoteDda(string recordString)
      {
        // DDA batch headers carry 'I' at index 8 instead of 'C', and "22".PadLeft(3, '0') yields
        // "022", so the version field must read exactly "022".
        return recordString.Substring(7, 2) == "1I" &&
               recordString.Substring(13, 3) == "22".PadLeft(3, '0');
      }

      private bool SeForHeaderDoLoteV040(string recordString)
      {
        // "40".PadLeft(3, '0') yields "040", which is compared with the version field at index 13.
        return recordString.Substring(7, 2) == "1C" &&
               recordString.Substring(13, 3) == "40".PadLeft(3, '0');
      }

      private bool SeForHeaderDoLoteV046(string recordString)
      {
        // Same shape as the other "1C" checks, with version "046"; each version selects its own
        // header class, and those classes are read by different loops in PreenchePagamentos.
        return recordString.Substring(7, 2) == "1C" &&
               recordString.Substring(13, 3) == "046".PadLeft(3, '0'); ;
      }

      private bool SeForHeaderDoLoteV045(string recordString)
      {
        return recordString.Substring(7, 2) == "1C" &&
               recordString.Substring(13, 3) == "045".PadLeft(3, '0'); ;
      }

      /// <summary>
      /// Detail lines are told apart mainly by the segment letter at index 13. J lines are split
      /// further by the code at index 17 and the PIX text, and N lines by the tribute code at index
      /// 132. A detail line that fails every test here falls through to the trailer checks, which
      /// need '5' or '9' at index 7, so it ends in the exception in RecordSelector.
      /// </summary>
      private bool ValidaDetalhes(string recordString, out Type type)
      {
        if (SeforSegmentoA(recordString))
        {
          type = typeof(Febraban240SegmentoA);
          return true;
        }

        if (SeForSegmentoB(recordString))
        {
          type = typeof(Febraban240SegmentoB);
          return true;
        }

        if (SeForSegmentoJ(recordString))
        {
          type = typeof(Febraban240SegmentoJ);
          return true;
        }

        // The PIX check runs before the plain J52 check, but the two exclude each other through
        // the negated PIX test, so swapping them gives the same type.
        if (SeForSegmentoJ52Pix(recordString))
        {
          type = typeof(Febraban240SegmentoJ52Pix);
          return true;
        }

        if (SeForSegmentoJ52(recordString))
        {
          type = typeof(Febraban240SegmentoJ52);
          return true;
        }

        if (SeForSegmentoG(recordString))
        {
          type = typeof(DdaDetalheLoteSegmentoG);
          return true;
        }

        if (SeForSegmentoH(recordString))
        {
          type = typeof(DdaDetalheLoteSegmentoH);
          return true;
        }

        if (SeForSegmentoO(recordString))
        {
          type = typeof(Febraban240SegmentoO);
          return true;
        }

        if (SeForSegmentoN1Gps(recordString))
        {
          type = typeof(Febraban240SegmentoN1Gps);
          return true;
        }

        if (SeForSegmentoN2Darf(recordString))
        {
          type = typeof(Febraban240SegmentoN2Darf);
          return true;
        }

        if (SeForSegmentoN3DarfSimples(recordString))
        {
          type = typeof(Febraban240SegmentoN3DarfSimples);
          return true;
        }

        if (SeForSegmentoN4GareSp(recordString))
        {
          type = typeof(Febraban240SegmentoN4GareSp);
          return true;
        }

        if (SeForSegmentoY2(recordString))
        {
          type = typeof(DdaDetalheLoteSegmentoY);
          return true;
        }

        if (SeForSegmentoW(recordString))
        {
          type = typeof(Febraban240SegmentoW);
          return true;
        }

        if (SeForSegmentoZ(recordString))
        {
          type = typeof(Febraban240SegmentoZ);
          return true;
        }

        type = null;
        return false;
      }

      #endregion

      #region RecordSelector

      #region Detalhes

      /// <summary>
      /// Each segment test first requires a detail line, meaning the bank-code prefix and '3' at
      /// index 7, and then reads the single segment letter at index 13.
      /// </summary>
      private bool SeforSegmentoA(string recordString)
      {
        return SeForTipoDeRegistroDetalhe(recordString) &&
               recordString.Substring(13, 1) == "A";
      }

      private bool SeForSegmentoB(string recordString)
      {
        return SeForTipoDeRegistroDetalhe(recordString) &&
               recordString.Substring(13, 1) == "B";
      }

      /// <summary>
      /// A J line with "52" in the two characters at index 17 belongs to one of the J52 variants,
      /// so the plain J type is only chosen for other values there.
      /// </summary>
      private bool SeForSegmentoJ(string recordString)
      {
        return SeForTipoDeRegistroDetalhe(recordString) &&
               recordString.Substring(13, 1) == "J" &&
               recordString.Substring(17, 2) != "52";
      }

      /// <summary>
      /// Needs a line of at least 210 characters, because a 79-character window starting at index
      /// 131 is upper-cased and searched for "PIX"; any "pix" or "Pix" in that window sends the
      /// line to the PIX type instead, and a shorter line makes Substring throw
      /// ArgumentOutOfRangeException.
      /// </summary>
      private bool SeForSegmentoJ52(string recordString)
      {
        return SeForTipoDeRegistroDetalhe(recordString) &&
               recordString.Substring(13, 1) == "J" &&
               recordString.Substring(17, 2) == "52" &&
               !(recordString.Substring(131, 79).ToUpper().Contains(TipoDePagamentoPix));
      }

      /// <summary>
      /// The same conditions as SeForSegmentoJ52 with the PIX test not negated, so every J52 line
      /// lands in exactly one of the two types.
      /// </summary>
      private bool SeForSegmentoJ52Pix(string recordString)
      {
        return SeForTipoDeRegistroDetalhe(recordString) &&
               recordString.Substring(13, 1) == "J" &&
               recordString.Substring(17, 2) == "52" &&
               (recordString.Substring(131, 79)).ToUpper().Contains(TipoDePagamentoPix);
      }

      private bool SeForSegmentoG(string recordString)
      {
        return SeForTipoDeRegistroDetalhe(recordString) &&
               recordString.Substring(13, 1) == "G";
      }

      private bool SeForSegmentoH(string recordString)
      {
        return SeForTipoDeRegistroDetalhe(recordString) &&
               recordString.Substring(13, 1) == "H";
      }

      private bool SeForSegmentoO(string recordString)
      {
        return SeForTipoDeRegistroDetalhe(recordString) &&
               recordString.Substring(13, 1) == "O";
      }

      /// <summary>
      /// Each N selector delegates to SeForSegmentoNDoTributo with the tribute values that identify
      /// its record type.
      /// </summary>
      private bool SeForSegmentoN1Gps(string recordString)
      {
        bool seForSegmentoNDoTributo = SeForSegmentoNDoTributo(recordString, EnumTributoFebraban.TributoGps);
        return seForSegmentoNDoTributo;
      }

      private bool SeForSegmentoN2Darf(string recordString)
      {
        bool seForSegmentoNDoTributo = SeForSegmentoNDoTributo(recordString, EnumTributoFebraban.TributoDarfNormal);
        return seForSegmentoNDoTributo;
      }

      private bool SeForSegmentoN3DarfSimples(string recordString)
      {
        bool seForSegmentoNDoTributo = SeForSegmentoNDoTributo(recordString, EnumTributoFebraban.TributoDarfSimples);
        return seForSegmentoNDoTributo;
      }

      /// <summary>
      /// The N4 type is chosen when the line carries any one of these three tribute values, and all
      /// three are parsed by the same record class.
      /// </summary>
      private bool SeForSegmentoN4GareSp(string recordString)
      {
        bool seForSegmentoNDoTributo = SeForSegmentoNDoTributo(recordString,
          EnumTributoFebraban.TributoGareSpIcms,
          EnumTributoFebraban.TributoGareSpDr,
          EnumTributoFebraban.TributoGareSpItcmd);
        return seForSegmentoNDoTributo;
      }

      /// <summary>
      /// Beyond the 'N' segment letter, the two characters at index 132 must equal one of the given
      /// tributes converted with To&lt;int&gt;() and formatted with "00"; a tribute whose number is
      /// 7 is compared against "07". An empty tributos array makes Any return false.
      /// </summary>
      private bool SeForSegmentoNDoTributo(string recordString, params EnumTributoFebraban[] tributos)
      {
        return SeForTipoDeRegistroDetalhe(recordString) && recordString.Substring(13, 1) == "N" &&
               tributos.Any(tributo => recordString.Substring(132, 2) == tributo.To<int>().ToString("00"));
      }

      /// <summary>
      /// W and Z segments are recognised by their letter alone; of the two, only Z records are used
      /// later, to supply authentication data to payments.
      /// </summary>
      private bool SeForSegmentoW(string recordString)
      {
        bool seForSegmentoW = SeForTipoDeRegistroDetalhe(recordString) &&
                        recordString.Substring(13, 1) == "W";
        return seForSegmentoW;
      }

      private bool SeForSegmentoZ(string recordString)
      {
        bool seForSegmentoZ = SeForTipoDeRegistroDetalhe(recordString) &&
                        recordString.Substring(13, 1) == "Z";
        return seForSegmentoZ;
      }

      /// <summary>
      /// Only Y segments with "02" at index 17 are accepted; other Y lines fail every detail and
      /// trailer test and make RecordSelector throw.
      /// </summary>
      private bool SeForSegmentoY2(string recordString)
      {
        bool seForSegmentoZ = SeForTipoDeRegistroDetalhe(recordString) &&
                        recordString.Substring(13, 1) == "Y" && recordString.Substring(17, 2) == "02";
        return seForSegmentoZ;
      }

      /// <summary>
      /// Every segment selector depends on this check, so a line whose first characters differ from
      /// ContaCorrente.CodigoDoBanco is never taken as a detail.
      /// </summary>
      private bool SeForTipoDeRegistroDetalhe(string recordString)
      {
        bool seForTipoDeRegistroDetalhe = recordString.StartsWith(ContaCorrente.CodigoDoBanco) &&
                                          recordString.Substring(7, 1) == "3";
        return seForTipoDeRegistroDetalhe;
      }

      #endregion      

      #region Trailers

      /// <summary>
      /// Trailers are recognised by the record type at index 7: '5' for batch trailers and '9' for
      /// the file trailer, each also prefixed by the bank code.
      /// </summary>
      private bool ValidaTrailer(string recordString, out Type recordSelector)
      {
        if (SeForTrailerDoLote(recordString))
        {
          recordSelector = typeof(Febraban240TrailerDoLote);
          return true;
        }

        if (SeForTrailerDoLoteDda(recordString))
        {
          recordSelector = typeof(DdaRegistroTrailerLote);
          return true;
        }

        if (SeForTrailerDoArquivo(recordString))
        {
          recordSelector = typeof(Febraban240TrailerDoArquivo);
          return true;
        }

        recordSelector = null;
        return false;
      }

      private bool SeForTrailerDoLote(string recordString)
      {
        // Only the bank code in the first three characters and the '5' at index 7 are tested here.
        return recordString.Substring(0, 3) == ContaCorrente.CodigoDoBanco &&
               recordString.Substring(7, 1) == "5";
      }

      private bool SeForTrailerDoLoteDda(string recordString)
      {
        // On top of the batch-trailer conditions, this check requires a single space at index 59
        // (0x3B).
        return recordString.Substring(0, 3) == ContaCorrente.CodigoDoBanco &&
               recordString.Substring(7, 1) == "5" &&
               recordString.Substring(0x3B, 1).Equals(" ");
      }

      private bool SeForTrailerDoArquivo(string recordString)
      {
        // The ?? "" fallback turns a null bank code into StartsWith(""), which is true for any
        // line, leaving the '9' at index 7 as the only condition; Contains on a one-character
        // substring acts as an equality test.
        return recordString.StartsWith(ContaCorrente.CodigoDoBanco ?? "") &&
               recordString.Substring(7, 1).Contains("9");
      }

      #endregion Trailers

      #endregion

      #region Utilitarios

      /// <summary>
      /// Runs three steps that must stay in this order: number the segments, copy the file header,
      /// then build the transactions. PreenchePagamentos pairs segments with Z records through the
      /// Sequencia values written in the first step.
      /// </summary>
      protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(object[] listaDeRegistrosDoArquivoDeRetorno)
      {
        ContaCorrente contaCorrente = new ContaCorrente();

        // SingleOrDefault gives null when the file has no header record, which PreencheHeader
        // tolerates, and throws InvalidOperationException when more than one is present.
        Febraban240HeaderArquivo headerDoArquivo = BuscaHeaderDoArquivo(listaDeRegistrosDoArquivoDeRetorno);
        
        
        // Numbering starts at 1 and advances only for A, J, O, N1 to N4 and Z records, in the
        // order the engine returned them, while headers, B, J52, W and the rest get no number. For
        // records A, B, Z, J, Z the values are A=1, Z=2, J=3, Z=4.
        var i = 1;
        foreach (var registro in listaDeRegistrosDoArquivoDeRetorno)
        {
          // Type patterns here also match subclasses, whereas the LINQ filters in
          // PreenchePagamentos compare exact runtime types.
          switch (registro)
          {
            case Febraban240SegmentoA segmentoA:
              segmentoA.Sequencia = i;
              i++;
              break;
            case Febraban240SegmentoJ segmentoJ:
              segmentoJ.Sequencia = i;
              i++;
              break;
            case Febraban240SegmentoO segmentoO:
              segmentoO.Sequencia = i;
              i++;
              break;
            case Febraban240SegmentoN1Gps segmentoN1Gps:
              segmentoN1Gps.Sequencia = i;
              i++;
              break;
            case Febraban240SegmentoN2Darf segmentoN2Darf:
              segmentoN2Darf.Sequencia = i;
              i++;
              break;
            case Febraban240SegmentoN3DarfSimples segmentoN3DarfSimples:
              segmentoN3DarfSimples.Sequencia = i;
              i++;
              break;
            case Febraban240SegmentoN4GareSp segmentoN4GareSp:
              segmentoN4GareSp.Sequencia = i;
              i++;
              break;
            case Febraban240SegmentoZ segmentoZ:
              segmentoZ.Sequencia = i;
              i++;
              break;
          }
        }

        PreencheHeader(headerDoArquivo, contaCorrente);

        PreenchePagamentos(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);

        return contaCorrente;
      }

      /// <summary>
      /// The A, J and O sequences are deferred queries re-run each time they are enumerated, while
      /// the Z list is built once. All of them filter by exact runtime type, so subclasses of these
      /// records are not picked up.
      /// </summary>
      private void PreenchePagamentos(object[] listaDeRegistrosDoArquivoDeRetorno, ContaCorrente contaCorrente)
      {
        var segmentosA = listaDeRegistrosDoArquivoDeRetorno
          .Where(c => c.GetType() == typeof(Febraban240SegmentoA))
          .Cast<Febraban240SegmentoA>();

        var segmentosJ = listaDeRegistrosDoArquivoDeRetorno
          .Where(c => c.GetType() == typeof(Febraban240SegmentoJ))
          .Cast<Febraban240SegmentoJ>();

        var segmentosO = listaDeRegistrosDoArquivoDeRetorno
          .Where(c => c.GetType() == typeof(Febraban240SegmentoO))
          .Cast<Febraban240SegmentoO>();

        // Sorting by NumeroSequencialDoRegistro means that when several Z records fit a segment's
        // window, FirstOrDefault returns the one with the lowest value in that field.
        var segmentosZ = listaDeRegistrosDoArquivoDeRetorno
          .Where(c => c.GetType() == typeof(Febraban240SegmentoZ))
          .Cast<Febraban240SegmentoZ>()
          .OrderBy(x => x.NumeroSequencialDoRegistro)
          .ToList();

        // Shared by the A, J and O loops: when a segment finds no matching batch header, the value
        // from the previous segment, possibly one handled in an earlier loop, is kept. Before any
        // header matches, it holds the enum's default.
        EnumFormaDePagamento formaDePagamento = default(EnumFormaDePagamento);

        foreach (Febraban240SegmentoA segmentoA in segmentosA)
        {
          // A segments take their payment form from the version-046 batch header whose batch code
          // equals the segment's.
          Febraban240HeaderDoLoteV046 headerDoLoteSegmentoA = listaDeRegistrosDoArquivoDeRetorno
            .Where(c => c.GetType() == typeof(Febraban240HeaderDoLoteV046))
            .Cast<Febraban240HeaderDoLoteV046>()
            .FirstOrDefault(x => x.CodigoDoLote == segmentoA.CodigoDoLote);

          if (headerDoLoteSegmentoA != null)
            formaDePagamento = (EnumFormaDePagamento)headerDoLoteSegmentoA.FormaDePagamento;

          // Because Sequencia grows in file order, the first A with a larger number is the next A
          // in the file, whatever its batch; a value of 0 marks this A as the last one.
          var proximoSegmentoA = segmentosA
            .FirstOrDefault(l => l.Sequencia > segmentoA.Sequencia);

          var sequenciaProximoSegmentoA = proximoSegmentoA?.Sequencia ?? 0;

          // The Z must share the batch code, come after this A and, when another A follows, come
          // before it. With A=1, Z=2, A=3, Z=4 the first A gets Z 2 and the second A, having no
          // successor, gets Z 4.
          var segmentoZ = segmentosZ
            .FirstOrDefault(z => z.CodigoDoLote == segmentoA.CodigoDoLote
                                 && z.Sequencia > segmentoA.Sequencia &&
                                 (z.Sequencia < sequenciaProximoSegmentoA || sequenciaProximoSegmentoA == 0));

          // TipoDeMovimento is converted to int and cast to the generic enum, so numeric codes
          // must line up between the two. Both dates are parsed from DataDoPagamento with the
          // ddMMyyyy pattern, and with no matching Z both authentication fields become empty
          // strings.
          contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento
          {
            TipoDeMovimento = (Enums.EnumTiposDeMovimentoGenerico)(segmentoA.TipoDeMovimento.To<int>()),
            DataDePagamento = segmentoA.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
            DataDeVencimento = segmentoA.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
            Cedente = new Bancos.EntidadeBancaria()
            {
              Nome = segmentoA.NomeDoFavorecido
            },
            ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente()
            {
              CodigoDoBanco = segmentoA.CodigoDoBanco
            },
            NumeroDaConta = new Bancos.IdentificacaoDaContaCorrente()
            {
              CodigoDoBanco = segmentoA.CodigoDoBanco
            },
            SeuNumero = segmentoA.SeuNumero,
            ValorDoPagamento = segmentoA.ValorDoPagamento,
            NossoNumero = segmentoA.NossoNumero,
            OcorrenciasDeRetorno = segmentoA.Ocorrencias.ListaDeStringsPorGroupDe(2),
            FormaDePagamento = formaDePagamento,
            AutenticacaoDoPagamento = segmentoZ?.AutenticacaoEletronicaDoPagamento ?? "",
            ProtocoloDoPagamento = segmentoZ?.AutenticacaoBancariaProtocolo ?? ""
          });
        }

        foreach (Febraban240SegmentoJ segmentoJ in segmentosJ)
        {
          // J segments take their payment form from the version-040 batch header, and unlike A
          // segments their due date comes from their own DataDeVencimento; the next-J window and
          // the Z pairing follow the same rule as for A.
          Febraban240HeaderDoLoteV040 headerDoLoteSegmentoJ = listaDeRegistrosDoArquivoDeRetorno
            .Where(c => c.GetType() == typeof(Febraban240HeaderDoLoteV040))
            .Cast<Febraban240HeaderDoLoteV040>()
            .FirstOrDefault(x => x.CodigoDoLote == segmentoJ.CodigoDoLote);

          if (headerDoLoteSegmentoJ != null)
            formaDePagamento = (EnumFormaDePagamento)headerDoLoteSegmentoJ.FormaDePagamento;

          var proximoSegmentoJ = segmentosJ
            .FirstOrDefault(l => l.Sequencia > segmentoJ.Sequencia);

          var sequenciaProximoSegmentoJ = proximoSegmentoJ?.Sequencia ?? 0;

          var segmentoZ = segmentosZ
            .FirstOrDefault(z => z.CodigoDoLote == segmentoJ.CodigoDoLote
                                 && z.Sequencia > segmentoJ.Sequencia &&
                                 (z.Sequencia < sequenciaProximoSegmentoJ || sequenciaProximoSegmentoJ == 0));

          contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento
          {
            TipoDeMovimento = (Enums.EnumTiposDeMovimentoGenerico)(segmentoJ.TipoDeMovimento.To<int>()),
            DataDePagamento = segmentoJ.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
            DataDeVencimento = segmentoJ.DataDeVencimento.ConverteStringParaData("ddMMyyyy"),
            Cedente = new Bancos.EntidadeBancaria()
            {
              Nome = segmentoJ.NomeDoFavorecido,
            },
            ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente()
            {
              CodigoDoBanco = segmentoJ.CodigoDoBanco
            },
            NumeroDaConta = new Bancos.IdentificacaoDaContaCorrente()
            {
              CodigoDoBanco = segmentoJ.CodigoDoBanco
            },
            SeuNumero = segmentoJ.SeuNumero,
            ValorDoPagamento = segmentoJ.ValorDoPagamento,
            NossoNumero = segmentoJ.NossoNumero,
            OcorrenciasDeRetorno = segmentoJ.Ocorrencias.ListaDeStringsPorGroupDe(2),
            FormaDePagamento = formaDePagamento,
            AutenticacaoDoPagamento = segmentoZ?.AutenticacaoEletronicaDoPagamento ?? "",
            ProtocoloDoPagamento = segmentoZ?.AutenticacaoBancariaProtocolo ?? ""
          }
          );
        }

        foreach (Febraban240SegmentoO segmentoO in segmentosO)
        {
          // O segments read the version-012 batch header, the same header type the tribute
          // segments use.
          Febraban240HeaderDoLoteV012 headerDoLoteSegmentoO = listaDeRegistrosDoArquivoDeRetorno
            .Where(c => c.GetType() == typeof(Febraban240HeaderDoLoteV012))
            .Cast<Febraban240HeaderDoLoteV012>()
            .FirstOrDefault(x => x.CodigoDoLote == segmentoO.CodigoDoLote);

          if (headerDoLoteSegmentoO != null)
            formaDePagamento = (EnumFormaDePagamento)headerDoLoteSegmentoO.FormaDePagamento;

          var proximoSegmentoO = segmentosO
            .FirstOrDefault(l => l.Sequencia > segmentoO.Sequencia);

          var sequenciaProximoSegmentoO = proximoSegmentoO?.Sequencia ?? 0;

          var segmentoZ = segmentosZ
            .FirstOrDefault(z => z.CodigoDoLote == segmentoO.CodigoDoLote
                                 && z.Sequencia > segmentoO.Sequencia &&
                                 (z.Sequencia < sequenciaProximoSegmentoO || sequenciaProximoSegmentoO == 0));

          // For O segments the payee name is NomeDaConcessionariaOuOrgao, and the document numbers
          // assigned by the company and by the bank fill SeuNumero and NossoNumero.
          contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento
          {
            TipoDeMovimento = (Enums.EnumTiposDeMovimentoGenerico)(segmentoO.TipoDeMovimento.To<int>()),
            DataDePagamento = segmentoO.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
            DataDeVencimento = segmentoO.DataDoVencimento.ConverteStringParaData("ddMMyyyy"),
            Cedente = new Bancos.EntidadeBancaria()
            {
              Nome = segmentoO.NomeDaConcessionariaOuOrgao
            },
            ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente()
            {
              CodigoDoBanco = segmentoO.CodigoDoBanco
            },
            NumeroDaConta = new Bancos.IdentificacaoDaContaCorrente()
            {
              CodigoDoBanco = segmentoO.CodigoDoBanco
            },
            SeuNumero = segmentoO.NumeroDocAtribuidoPelaEmpresa,
            ValorDoPagamento = segmentoO.ValorAPagar,
            NossoNumero = segmentoO.NumeroaDocAtribuidoPeloBanco,
            OcorrenciasDeRetorno = segmentoO.OcorrenciasDeRetorno.ListaDeStringsPorGroupDe(2),
            FormaDePagamento = formaDePagamento,
            AutenticacaoDoPagamento = segmentoZ?.AutenticacaoEletronicaDoPagamento ?? "",
            ProtocoloDoPagamento = segmentoZ?.AutenticacaoBancariaProtocolo ?? ""
          }
          );
        }

        // Tribute segments share the same ordered Z list, and their Sequencia values come from the
        // same numbering pass.
        PreenchePagamentosDeTributosSemCodigoDeBarras(listaDeRegistrosDoArquivoDeRetorno, contaCorrente, segmentosZ);
      }


      /// <summary>
      /// Handles the payments of taxes without bar code (N1, N2, N3, N4)
      /// </summary>
      /// <param name="listaDeRegistrosDoArquivoDeRetorno"></param>
      /// <param name="contaCorrente"></param>
      /// <param name="segmentosZ"></param>
      private static void PreenchePagamentosDeTributosSemCodigoDeBarras(object[] listaDeRegistrosDoArquivoDeRetorno,
                                                                        ContaCorrente contaCorrente,
                                                                        List<Febraban240SegmentoZ> segmentosZ)
      {
        // Unlike the A, J and O loops, a tribute whose batch has no V012 header gets payment form
        // 0 and does not inherit the previous segment's value.
        var headersDoLote = listaDeRegistrosDoArquivoDeRetorno.OfType<Febraban240HeaderDoLoteV012>().ToList();
        // Select maps every record to a unified tribute or null, and Where drops the nulls while
        // keeping file order, so the list rises in Sequencia across all four N kinds.
        var tributos = listaDeRegistrosDoArquivoDeRetorno.Select(ObterTributoSemCodigoDeBarras)
                           .Where(tributo => tributo != null)
                           .ToList();


        // For each tribute, the next tribute of any N kind is the upper bound of the Z window, not
        // only the next tribute of the same kind.
        foreach (var tributo in tributos)
        {
          var segmentoZ = ObterSegmentoZDoTributo(tributo, tributos, segmentosZ);
          var transacao = ObterTransacaoDoTributo(tributo, headersDoLote, segmentoZ);

          contaCorrente.ListaDePagamentos.Add(transacao);
        }
      }

      /// <summary>
      /// Dispatches on the concrete record type; every record that is not one of the four N
      /// segments maps to null.
      /// </summary>
      private static TributoSemCodigoDeBarrasFebraban240 ObterTributoSemCodigoDeBarras(object registro)
      {
        switch (registro)
        {
          case Febraban240SegmentoN1Gps segmento:
            return ObterTributoDaGps(segmento);
          case Febraban240SegmentoN2Darf segmento:
            return ObterTributoDoDarf(segmento);
          case Febraban240SegmentoN3DarfSimples segmento:
            return ObterTributoDoDarfSimples(segmento);
          case Febraban240SegmentoN4GareSp segmento:
            return ObterTributoDaGareSp(segmento);
          default:
            return null;
        }
      }

      /// <summary>
      /// For this record type the due date is filled from DataDoPagamento.
      /// </summary>
      private static TributoSemCodigoDeBarrasFebraban240 ObterTributoDaGps(Febraban240SegmentoN1Gps segmento) =>
          new TributoSemCodigoDeBarrasFebraban240
          {
            CodigoDoLote = segmento.CodigoDoLote,
            Sequencia = segmento.Sequencia,
            TipoDeMovimento = segmento.TipoDeMovimento,
            CodigoDoBanco = segmento.CodigoDoBanco,
            Contribuinte = segmento.Contribuinte,
            SeuNumero = segmento.NumeroDocAtribuidoPelaEmpresa,
            NossoNumero = segmento.NumeroaDocAtribuidoPeloBanco,
            DataDoPagamento = segmento.DataDoPagamento,
            DataDeVencimento = segmento.DataDoPagamento,
            ValorDoPagamento = segmento.ValorDoPagamento,
            OcorrenciasDeRetorno = segmento.OcorrenciasDeRetorno
          };

      /// <summary>
      /// The DARF record supplies its own DataVencimento as the due date.
      /// </summary>
      private static TributoSemCodigoDeBarrasFebraban240 ObterTributoDoDarf(Febraban240SegmentoN2Darf segmento) =>
          new TributoSemCodigoDeBarrasFebraban240
          {
            CodigoDoLote = segmento.CodigoDoLote,
            Sequencia = segmento.Sequencia,
            TipoDeMovimento = segmento.TipoDeMovimento,
            CodigoDoBanco = segmento.CodigoDoBanco,
            Contribuinte = segmento.Contribuinte,
            SeuNumero = segmento.NumeroDocAtribuidoPelaEmpresa,
            NossoNumero = segmento.NumeroaDocAtribuidoPeloBanco,
            DataDoPagamento = segmento.DataDoPagamento,
            DataDeVencimento = segmento.DataVencimento,
            ValorDoPagamento = segmento.ValorDoPagamento,
            OcorrenciasDeRetorno = segmento.OcorrenciasDeRetorno
          };

      /// <summary>
      /// As in the N1 mapping, the due date repeats DataDoPagamento.
      /// </summary>
      private static TributoSemCodigoDeBarrasFebraban240 ObterTributoDoDarfSimples(Febraban240SegmentoN3DarfSimples segmento) =>
          new TributoSemCodigoDeBarrasFebraban240
          {
            CodigoDoLote = segmento.CodigoDoLote,
            Sequencia = segmento.Sequencia,
            TipoDeMovimento = segmento.TipoDeMovimento,
            CodigoDoBanco = segmento.CodigoDoBanco,
            Contribuinte = segmento.Contribuinte,
            SeuNumero = segmento.NumeroDocAtribuidoPelaEmpresa,
            NossoNumero = segmento.NumeroaDocAtribuidoPeloBanco,
            DataDoPagamento = segmento.DataDoPagamento,
            DataDeVencimento = segmento.DataDoPagamento,
            ValorDoPagamento = segmento.ValorDoPagamento,
            OcorrenciasDeRetorno = segmento.OcorrenciasDeRetorno
          };

      /// <summary>
      /// The due date comes from the record's Vencimento field.
      /// </summary>
      private static TributoSemCodigoDeBarrasFebraban240 ObterTributoDaGareSp(Febraban240SegmentoN4GareSp segmento) =>
          new TributoSemCodigoDeBarrasFebraban240
          {
            CodigoDoLote = segmento.CodigoDoLote,
            Sequencia = segmento.Sequencia,
            TipoDeMovimento = segmento.TipoDeMovimento,
            CodigoDoBanco = segmento.CodigoDoBanco,
            Contribuinte = segmento.Contribuinte,
            SeuNumero = segmento.NumeroDocAtribuidoPelaEmpresa,
            NossoNumero = segmento.NumeroaDocAtribuidoPeloBanco,
            DataDoPagamento = segmento.DataDoPagamento,
            DataDeVencimento = segmento.Vencimento,
            ValorDoPagamento = segmento.ValorDoPagamento,
            OcorrenciasDeRetorno = segmento.OcorrenciasDeRetorno
          };

      /// <summary>
      /// Same window rule as in PreenchePagamentos: the Z must share the batch code, come after the
      /// tribute and, unless this is the last tribute, come before the next one. With tributes 5
      /// and 8 and Z records 6 and 9, tribute 5 gets Z 6 and tribute 8 gets Z 9.
      /// </summary>
      private static Febraban240SegmentoZ ObterSegmentoZDoTributo(TributoSemCodigoDeBarrasFebraban240 tributo,
                                                                  List<TributoSemCodigoDeBarrasFebraban240> tributos,
                                                                  List<Febraban240SegmentoZ> segmentosZ)
      {
        int sequenciaDoProximoTributo = tributos.FirstOrDefault(t => t.Sequencia > tributo.Sequencia)?.Sequencia ?? 0;

        return segmentosZ.FirstOrDefault(z => z.CodigoDoLote == tributo.CodigoDoLote
                                           && z.Sequencia > tributo.Sequencia
                                           && (z.Sequencia < sequenciaDoProximoTributo || sequenciaDoProximoTributo == 0));
      }

      /// <summary>
      /// Uses the FormaDePagamento of the first V012 header with the given batch code, or 0 cast to
      /// the enum when none matches.
      /// </summary>
      private static EnumFormaDePagamento ObterFormaDePagamentoDoLote(List<Febraban240HeaderDoLoteV012> headersDoLote, int codigoDoLote) =>
          (EnumFormaDePagamento)(headersDoLote.FirstOrDefault(header => header.CodigoDoLote == codigoDoLote)?.FormaDePagamento ?? 0);

      /// <summary>
      /// Builds the transaction the same way as the A, J and O loops, with the contributor as payee
      /// name and the tribute's own TipoDeMovimento cast straight to the generic enum.
      /// </summary>
      private static TransacaoDePagamento ObterTransacaoDoTributo(TributoSemCodigoDeBarrasFebraban240 tributo,
                                                                  List<Febraban240HeaderDoLoteV012> headersDoLote,
                                                                  Febraban240SegmentoZ segmentoZ) => new TransacaoDePagamento
                                                                  {
                                                                    TipoDeMovimento = (Enums.EnumTiposDeMovimentoGenerico)tributo.TipoDeMovimento,
                                                                    DataDePagamento = tributo.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
                                                                    DataDeVencimento = tributo.DataDeVencimento.ConverteStringParaData("ddMMyyyy"),
                                                                    Cedente = new Bancos.EntidadeBancaria()
                                                                    {
                                                                      Nome = tributo.Contribuinte,
                                                                    },
                                                                    ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente()
                                                                    {
                                                                      CodigoDoBanco = tributo.CodigoDoBanco
                                                                    },
                                                                    NumeroDaConta = new Bancos.IdentificacaoDaContaCorrente()
                                                                    {
                                                                      CodigoDoBanco = tributo.CodigoDoBanco
                                                                    },
                                                                    SeuNumero = tributo.SeuNumero,
                                                                    ValorDoPagamento = tributo.ValorDoPagamento,
                                                                    NossoNumero = tributo.NossoNumero,
                                                                    OcorrenciasDeRetorno = tributo.OcorrenciasDeRetorno.ListaDeStringsPorGroupDe(2),
                                                                    FormaDePagamento = ObterFormaDePagamentoDoLote(headersDoLote, tributo.CodigoDoLote),
                                                                    AutenticacaoDoPagamento = segmentoZ?.AutenticacaoEletronicaDoPagamento ?? "",
                                                                    ProtocoloDoPagamento = segmentoZ?.AutenticacaoBancariaProtocolo ?? ""
                                                                  };

      /// <summary>
      /// Busca o Header do Arquivo
      /// </summary>
      /// <param name="listaDeRegistrosDoArquivoDeRetorno"></param>
      /// <returns></returns>
      private static Febraban240HeaderArquivo BuscaHeaderDoArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
      {
        // Matches the exact runtime type, so an instance of a subclass of the header record would
        // not be found.
        return listaDeRegistrosDoArquivoDeRetorno
          .Where(c => c.GetType() == typeof(Febraban240HeaderArquivo))
          .Cast<Febraban240HeaderArquivo>()
          .SingleOrDefault();
      }

      /// <summary>
      /// Preenche os dados contantes no Header do Arquivo na Conta Corrente
      /// </summary>
      /// <param name="headerDoArquivo"></param>
      /// <param name="contaCorrente"></param>
      private static void PreencheHeader(Febraban240HeaderArquivo headerDoArquivo, ContaCorrente contaCorrente)
      {
        // A file without a header record leaves the account fields as they were after
        // construction.
        if (headerDoArquivo == null)
          return;

        contaCorrente.NumeroDaConta.CodigoDoBanco = headerDoArquivo.CodigoDoBanco;
        // The inscription type is a numeric cast into the generic enum, so the header codes must
        // line up with that enum's values.
        contaCorrente.Sacado.TipoDeInscricao = (Bancos.EnumTipoDeInscricaoGenerico)headerDoArquivo.TipoDaInscricaoDaEmpresa;
        contaCorrente.Sacado.CnpjCpf = headerDoArquivo.NumeroDaInscricaoDaEmpresa;
        contaCorrente.Sacado.Nome = headerDoArquivo.NomeDaEmpresa;
        contaCorrente.NumeroDaConta.NumeroDaAgencia = headerDoArquivo.Agencia;
        contaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia = headerDoArquivo.DigitoDaAgencia;
        contaCorrente.NumeroDaConta.NumeroDaConta = headerDoArquivo.Conta;
        contaCorrente.NumeroDaConta.DigitoVerificadorDaConta = headerDoArquivo.DigitoDaConta;
        contaCorrente.NumeroDoConvenio = headerDoArquivo.CodigoDoConvenio;
        // The file code text is converted with To<int>() before being stored as the file origin
        // code.
        contaCorrente.CodigoDeOrigemDoArquivo =
          headerDoArquivo.CodigoDoArquivoRemessaRetorno.To<int>();
      }
      #endregion
    }
  }
