/*
 * Reads an Itaú CNAB 400 return file. The FileHelpers engine calls RecordSelector for each line to
 * choose between header, type 1 detail and trailer, and throws on any other line.
 * ConvertaListaDeRegistrosEmOcorrenciaCobranca then turns each parsed type 1 detail into an
 * OcorrenciaCobranca on the shared ContaCorrenteCobranca. Occurrence and reason descriptions are
 * looked up in the bank's tables. Generating a file with this class is not supported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Vnd.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Vnd.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Vnd;

public class RetornoBancoItauCob400Vnd : BaseLeitorDeArquivosCobranca
{
  public RetornoBancoItauCob400Vnd()
  {
    LayoutBancario = new BancoItauCob400VndLayout();
  }

  protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(
    new RecordTypeSelector(RecordSelector),
    typeof(BancoItauCob400VndHeaderRetorno),
    typeof(BancoItauCob400VndDetalhe1Retorno),
    typeof(BancoItauCob400VndTrailerRetorno));

  /// <summary>
  /// Header and trailer are tried before the detail; a line that matches none of them stops the
  /// read with an exception that quotes the line.
  /// </summary>
  private Type RecordSelector(MultiRecordEngine engine, string recordString)
  {
    if (ValidaHeadersTrailers(recordString, out Type? type)) return type!;

    if (ValidaDetalhes(recordString, out Type? type1)) return type1!;

    throw new Exception($"Não foi possível identificar o registro do arquivo para a linha [{recordString}]");
  }

  private static bool ValidaHeadersTrailers(string recordString, out Type? type)
  {
    if (SeForHeaderDoArquivo(recordString))
    {
      type = typeof(BancoItauCob400VndHeaderRetorno);
      return true;
    }

    if (SeForTrailerDoArquivo(recordString))
    {
      type = typeof(BancoItauCob400VndTrailerRetorno);
      return true;
    }

    type = null;
    return false;
  }

  private static bool ValidaDetalhes(string recordString, out Type? type1)
  {
    if (SeForDetalhe1(recordString))
    {
      type1 = typeof(BancoItauCob400VndDetalhe1Retorno);
      return true;
    }

    type1 = null;
    return false;
  }

  /// <summary>
  /// Returns no records to write; calling it throws.
  /// </summary>
  protected override IEnumerable CrieListaDeRegistros() => throw new NotSupportedException();

  /// <summary>
  /// "{0}" puts a literal 0 before the return file-type number and "RETORNO"; positions 76 to 78
  /// must hold the bank code "341". A line shorter than 79 characters that passes StartsWith makes
  /// Substring throw.
  /// </summary>
  static bool SeForHeaderDoArquivo(string recordString)
    => recordString.StartsWith($@"{0}{EnumTipoDeArquivo.Retorno.To<int>()}RETORNO") && recordString.Substring(76,3).Equals("341");

  /// <summary>
  /// A trailer starts with 9 and the return type number, with "341" at positions 4 to 6.
  /// </summary>
  static bool SeForTrailerDoArquivo(string recordString)
    => recordString.StartsWith($@"{9}{EnumTipoDeArquivo.Retorno.To<int>()}") && recordString.Substring(4,3).Equals("341");

  /// <summary>
  /// A detail starts with "1" followed by "01" or "02", and positions 21 and 22 must be "00".
  /// </summary>
  private static bool SeForDetalhe1(string recordString) => (recordString.StartsWith("101") || recordString.StartsWith("102"))
                                                   && recordString.Substring(21, 2).Equals("00");

  private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string?>? progresso = null)
  {
    // Clearing first means reading again replaces the occurrences instead of adding to them.
    ContaCorrenteCobranca.OcorrenciasCobranca.Clear();
    // The selector only ever creates BancoItauCob400VndHeaderRetorno for the header line; that record
    // holds no date or bank, so only the file name is taken when it is found.
    var registroHeader = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCob400VndHeaderRetorno)).Cast <BancoItauCob400VndHeaderRetorno>().FirstOrDefault();

    // Uses exact type equality, so only records created as BancoItauCob400VndDetalhe1Retorno are
    // converted.
    var registros = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCob400VndDetalhe1Retorno))
      .Cast<BancoItauCob400VndDetalhe1Retorno>().ToList();

    if (registroHeader != null)
    {
      // Keeps only the file name, e.g. "/in/arq.ret" becomes "arq.ret".
      ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
    }

    var ocorrencias = new TabelasDoBancoItau().OcorrenciaBancarias();

    // Atualização da quantidade de registros que estão no arquivo
    var cont = 0;
    var contRegistros = registros.Count;

    foreach (var detalhe1Retorno in registros)
    {
      cont += 1;
      // Reports progress every 500 records, so 1200 records report at 500 and 1000 and the last
      // 200 are not reported.
      if (cont % 500 == 0) progresso?.Invoke(cont, contRegistros, $"Realizando a leitura do arquivo, ocorrências lidas {cont} de {contRegistros}");

      var motivosRejeicao = detalhe1Retorno.MotivoRejeicao.ListaDeStringsPorGroupDe(2);

      var ocorrencia = ocorrencias.FirstOrDefault(x => x.Codigo == detalhe1Retorno.Ocorrencia);

      var listaDeMotivosOcorrencia = new List<MotivoOcorrencia>();

      // Busca os motivos de ocorrência conforme o código do arquivo de retorno do documento
      foreach (string motivo in motivosRejeicao)
      {
        // An unknown "00" is skipped as an empty reason; any other unknown code is kept with an
        // empty description.
        var motivos = ocorrencia?.Motivos.FirstOrDefault(m => m.Codigo == motivo);

        if (motivos is null && motivo == "00")
        {
          continue;
        }

        MotivoOcorrencia motivoOcorrencia = new()
        {
          Codigo = motivos?.Codigo ?? motivo,
          Descricao = motivos?.Descricao ?? ""
        };

        listaDeMotivosOcorrencia.Add(motivoOcorrencia);
      }

      var dataCobranca = detalhe1Retorno.DataOcorrencia;
      var dataOcorrencia = detalhe1Retorno.DataOcorrencia.ConverteDataParaString("dd/MM/yyyy");
      // && binds before ||, so a record counts as paid when it has a date and a positive credit,
      // or when the occurrence's StatusTitulo is 4.
      var pagamento = dataCobranca != DateTime.MinValue && detalhe1Retorno.ValorDoCredito > 0 || ocorrencia?.StatusTitulo == 4;

      if (dataCobranca == DateTime.MinValue)
      {
        dataCobranca = detalhe1Retorno.DataOcorrencia;
      }

      OcorrenciaCobranca ocorrencia1 = new()
      {
        NossoNumero = detalhe1Retorno.NossoNumero,
        Banco = ContaCorrenteCobranca.Banco,
        DataCredito = dataCobranca.ConverteDataParaString("dd/MM/yyyy"),
        OcorrenciaCodigo = detalhe1Retorno.Ocorrencia,
        ValorCredito = detalhe1Retorno.ValorDoCredito,
        Carteira = detalhe1Retorno.NumeroCarteira,
        Agencia = detalhe1Retorno.Agencia,
        ContaBancaria = detalhe1Retorno.Conta,
        DataOcorrencia = dataOcorrencia,
        MotivosOcorrencia = listaDeMotivosOcorrencia,
        NumeroControle = detalhe1Retorno.SeuNumero?.TrimStart('0').Trim(),
        NumeroDocumento = detalhe1Retorno.NumeroDocumento,
        ValorPago = detalhe1Retorno.ValorDoTitulo,
        ValorIof = detalhe1Retorno.ValorIof,
        ValorTaxaCobranca = detalhe1Retorno.TarifaCobranca,
        ValorDesconto = detalhe1Retorno.ValorDesconto,
        ValorOutrosAcrescimos = detalhe1Retorno.ValorOutroCredito,
        Pagamento = pagamento,
      };

      ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrencia1);
    }
  }

  protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(
    object[] listaDeRegistrosDoArquivo, Action<int, int, string?>? progresso = null)
  {
    // Fills the shared ContaCorrenteCobranca, and the same instance is returned.
    PreencheListaDeRegistro(listaDeRegistrosDoArquivo, progresso);
    return ContaCorrenteCobranca;
  }
}
