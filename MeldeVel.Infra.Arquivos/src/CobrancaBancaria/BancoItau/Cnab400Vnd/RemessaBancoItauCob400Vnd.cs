/*
 * Builds the lines of an Itaú CNAB 400 remittance file from the documents in ContaCorrenteCobranca
 * and hands them, in order, to a FileHelpers MultiRecordEngine. The list holds one header, then
 * for each document a type 1 detail followed, when it applies, by a type 5 email detail, and ends
 * with one trailer. Every record takes its sequence number from a counter shared by all builders,
 * so the order in which records are built is the order of their numbers. The protest, interest and
 * instruction helpers write into the same type 1 detail one after another, and later steps can
 * overwrite earlier ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Vnd.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Vnd.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Vnd;

public class RemessaBancoItauCob400Vnd : BaseGerarArquivoRemessaCobranca
{
  /// <summary>
  /// Counter shared by every record builder; it starts at 0, so the first record built gets 1.
  /// </summary>
  private int SequencialRegistroArquivo { get; set; }

  /// <summary>
  /// Remittance action for title entry; a type 5 email detail is only produced when the account's
  /// action equals this code.
  /// </summary>
  private const string AcaoRemessaEntradaTitulo = "01";

  public RemessaBancoItauCob400Vnd()
  {
    LayoutBancario = new BancoItauCob400VndLayout();
  }

  /// <summary>
  /// Every record type that CrieListaDeRegistros may add must be listed here, including the email
  /// detail even when no document produces one.
  /// </summary>
  protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(
    typeof(BancoItauCob400VndHeader),
    typeof(BancoItauCob400VndDetalhe1),
    typeof(BancoItauCob400VndDetalhe5),
    typeof(BancoItauCob400VndTrailer));

  protected override IEnumerable CrieListaDeRegistros()
  {
    var listaDeRegistros = new List<object>();
    // Header, details and trailer are added in this order so that the header gets number 1 and the
    // trailer's number equals the total line count. For example, two documents where only the
    // first has an email give header 1, detail1 2, detail5 3, detail1 4, trailer 5.
    AdicioneHeader(listaDeRegistros);
    AdicioneRegistros(listaDeRegistros);
    AdicioneTrailler(listaDeRegistros);
    return listaDeRegistros;
  }

  private void AdicioneHeader(List<object> listaDeRegistros)
  {
    BancoItauCob400VndHeader registroHeader = ObterRegistroHeaderArquivo();
    listaDeRegistros.Add(registroHeader);
  }

  private void AdicioneRegistros(List<object> listaDeRegistros)
  {
    foreach (DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
    {
      BancoItauCob400VndDetalhe1 registroDetalhe = ObterRegistroDetalhe1(documento);
      listaDeRegistros.Add(registroDetalhe);
      // Built after the type 1 detail so its sequence number comes right after it; null means no
      // line is written.
      var registroDetalhe5 = ObterRegistroDetalhe5OpcionalEmail(documento);
      if (registroDetalhe5 is not null) listaDeRegistros.Add(registroDetalhe5);
    }
  }

  /// <summary>
  /// Registro de envio de email so aplicavel quando a ação é Entrada de Titulo, para todos os outros é no corpo do detalhe 1
  /// Item 3.3.26 do manual de integração VNC TECNICO BASE.pdf
  /// </summary>
  private BancoItauCob400VndDetalhe5? ObterRegistroDetalhe5OpcionalEmail(DocumentoCobranca documento)
  {
    // The three checks all return before the record is created, so a skipped email consumes no
    // sequence number.
    if (ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaEntradaTitulo) return null;

    if (!documento.BancoEnviaBoletoPorEmail) return null;

    if (string.IsNullOrEmpty(documento.Sacado.EnderecoDeEmail)) return null; 

    var registroDetalhe = new BancoItauCob400VndDetalhe5()
    {
      EmailDoPagador = documento.Sacado.EnderecoDeEmail,
      SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
    };
    return registroDetalhe;
  }

  private BancoItauCob400VndDetalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
  {
    // Agency and account keep only the part before '-', e.g. "1234-5" becomes "1234", and the
    // account digit comes from its own field. The payer's inscription type is converted to int,
    // while the company's stays a string.
    var registroDetalhe1 = new BancoItauCob400VndDetalhe1
    {
      EmpresaTipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
      EmpresaInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos(),
      Banco = ContaCorrenteCobranca.Banco,
      Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
      Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
      ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
      NumeroCarteira = documento.Carteira,
      Carteira = ContaCorrenteCobranca.Carteira.Tipo,

      Ocorrencia = ContaCorrenteCobranca.AcaoRemessa,
      SeuNumero = documento.NumeroControle,
      DataEmissao = documento.DataDocumento,
      DataVencimento = documento.DataVencimento,
      NumeroDocumento = documento.NumeroDocumento,
      ValorDoTitulo = documento.ValorDocumento,
      TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
      InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
      NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
      Endereco = ObterEnderecoCompletoSacado(documento),
      Bairro = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
      Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
      Cidade = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
      Estado = documento.Sacado.Uf.RemoverAcentos().EmMaiusculo(),
      Especie = documento.TipoDocumento,
      SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
    };

    // NossoNumero is only filled when the bank neither issues the slip nor generates the number,
    // or when the carteira code is "350"; otherwise it keeps the record's default. The split drops
    // the check digit, e.g. "12345678-9" becomes "12345678".
    if (!(documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) || ContaCorrenteCobranca.Carteira.Codigo.Equals("350"))
    {
      registroDetalhe1.NossoNumero = documento.NossoNumero.Split('-')[0];
    }

    if (!string.IsNullOrEmpty(documento.CodigoInstrucao1))
    {
      registroDetalhe1.Instrucao1 = documento.CodigoInstrucao1;
    }

    // Order matters: the default protest can replace the Instrucao1 set above, and
    // PreencherInstrucaoProtestoBaixaNegativacao runs last, so it can replace
    // DiasProtestoDevolucao.
    PreencherProtestoPadrao(registroDetalhe1, documento);

    PreencherJuros(registroDetalhe1, documento);

    PreencherInstrucaoProtestoBaixaNegativacao(documento, registroDetalhe1);

    return registroDetalhe1;
  }

  private void PreencherProtestoPadrao(BancoItauCob400VndDetalhe1 registroDetalhe1, DocumentoCobranca documento)
  {
    var tiposDeMensagens = new List<DestinoMensagenEnum>
    {
      DestinoMensagenEnum.BoletoERemessa,
      DestinoMensagenEnum.Remessa
    };

    // Takes the first protest message whose destination includes the remittance; messages meant
    // only for other destinations are ignored.
    IMensagem? protesto = documento.Mensagens
      .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && tiposDeMensagens.Contains(x.DestinoEnum));

    if (protesto is null) return;

    // "35" when protest counts business days, otherwise "34"; this overwrites any instruction from
    // CodigoInstrucao1.
    var codigoDeProtesto = documento.ProtestoDiasUteis ? "35" : "34";
    registroDetalhe1.Instrucao1 = codigoDeProtesto;
    registroDetalhe1.DiasProtestoDevolucao = protesto.DiasAplicar.ToString();
  }

  /// <summary>
  /// The three checks run in sequence and the last one that matches sets DiasProtestoDevolucao.
  /// They test the document's instruction codes, not registroDetalhe1.Instrucao1. For example,
  /// codes "02" and "66" with DiasParaBaixaDevolucao 10 and DiasProtesto 5 end with 5.
  /// </summary>
  private static void PreencherInstrucaoProtestoBaixaNegativacao(DocumentoCobranca documento,
    BancoItauCob400VndDetalhe1 registroDetalhe1)
  {
    var protestos = new List<string>
    {
      "34",
      "35",
    };

    // não é protesto padrao e tem a quantidade de dias de protesto
    if (!documento.MensagemDeProtesto
        && documento.DiasProtesto > decimal.Zero
        && (protestos.Contains(documento.CodigoInstrucao1 ?? "")
            || protestos.Contains(documento.CodigoInstrucao2 ?? "")))
    {
      registroDetalhe1.DiasProtestoDevolucao = documento.DiasProtesto.ToString();
    }

    var baixanegativacao = new List<string>
    {
      "02",
      "03"
    };

    // Codes "02" or "03" use DiasParaBaixaDevolucao instead of the protest days, with no check of
    // MensagemDeProtesto.
    if (documento.DiasParaBaixaDevolucao > decimal.Zero
        && (baixanegativacao.Contains(documento.CodigoInstrucao1 ?? "")
            || baixanegativacao.Contains(documento.CodigoInstrucao2 ?? "")))
    {
      registroDetalhe1.DiasProtestoDevolucao = documento.DiasParaBaixaDevolucao.ToString();
    }

    var instrucaoCancelarProtesto = new List<string>
    {
      "66"
    };
    // Code "66" uses DiasProtesto again and also ignores MensagemDeProtesto.
    if (documento.DiasProtesto > decimal.Zero
        && (instrucaoCancelarProtesto.Contains(documento.CodigoInstrucao1 ?? "")
            || instrucaoCancelarProtesto.Contains(documento.CodigoInstrucao2 ?? "")))
    {
      registroDetalhe1.DiasProtestoDevolucao = documento.DiasProtesto.ToString();
    }
  }

  private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
  {
    // string.Concat treats null parts as empty, so the separators stay in place. For example,
    // "RUA", "DAS FLORES", "10" and a null complement give "RUA DAS FLORES, 10 - " before trimming
    // and "RUA DAS FLORES, 10 -" after it.
    var enderecos = new string[]
    {
      documento.Sacado.TipoDeEndereco?.EmMaiusculo()
        .RemoverAcentos()
        .RemovaSimbolos(),
      " ", // simula o espaco quando for vazio o tipo de endereco
      documento.Sacado?.Endereco?
        .EmMaiusculo()
        .RemoverAcentos()
        .RemovaSimbolos(),
      ", ",
      documento.Sacado?.NumeroDoEndereco?
        .EmMaiusculo()
        .RemoverAcentos()
        .RemovaSimbolos(),
      " - ",
      documento.Sacado?.ComplementoDoEndereco?
        .EmMaiusculo()
        .RemoverAcentos()
        .RemovaSimbolos(),
    };

    var enderecoCompleto = string.Concat(enderecos);
    enderecoCompleto = enderecoCompleto.Trim();
    enderecoCompleto = enderecoCompleto.TrimStart();
    return enderecoCompleto;
  }

  private void PreencherJuros(BancoItauCob400VndDetalhe1 registroDetalhe1, DocumentoCobranca documento)
  {
    var tiposDeMensagens = new List<DestinoMensagenEnum>
    {
      DestinoMensagenEnum.BoletoERemessa,
      DestinoMensagenEnum.Remessa
    };
    // Only the first interest message for the remittance counts; without one, TaxaJuros keeps its
    // default.
    IMensagem? juros = documento.Mensagens
      .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && tiposDeMensagens.Contains(x.DestinoEnum));

    if (juros is null) return;

    registroDetalhe1.TaxaJuros = juros.Percentual;
  }

  private void AdicioneTrailler(List<object> listaDeRegistros)
  {
    BancoItauCob400VndTrailer registroRodape = ObterTrailer();
    listaDeRegistros.Add(registroRodape);
  }

  private BancoItauCob400VndTrailer ObterTrailer()
  {
    // Built last, so its sequence number counts every record including itself.
    var registroTrailer = new BancoItauCob400VndTrailer()
    {
      SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>(),
    };

    return registroTrailer;
  }
  

  private BancoItauCob400VndHeader ObterRegistroHeaderArquivo()
  {
    // The company name comes from the first document's custom field whose name matches
    // CampoNomeCedenteRemessa case-insensitively. With no documents, no such field or an empty
    // value, Cedente.Nome is used.
    var documento = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault();
    var nomeCedente = documento?.MeusCampos.FirstOrDefault(x => x.Nome?.EmMaiusculo() == ContaCorrenteCobranca.CampoNomeCedenteRemessa.EmMaiusculo());
    var nome = string.IsNullOrEmpty(nomeCedente?.Valor?.ToString()) ? ContaCorrenteCobranca.Cedente.Nome : nomeCedente?.Valor?.ToString()?.EmMaiusculo();

    var registroHeader = new BancoItauCob400VndHeader
    {
      Banco = "341",
      Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
      LiteralRemessa = "REMESSA",
      LiteralServico = "FINANCIAMENTO",
      TipoDeServico = "04",
      Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
      Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
      ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
      DataGeracao = DateTime.Today,
      NomeDaEmpresa = nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
      NomeDoBanco = "BANCO ITAU SA".EmMaiusculo(),
      SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
    };

    return registroHeader;
  }

  /// <summary>
  /// Pre-increment, so the counter is bumped before its value is read; the first call returns 1.
  /// </summary>
  private int ObterSequencialRegistroNoArquivo() => ++SequencialRegistroArquivo;

  private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
  {
    // CNPJ maps to "2", CPF to "1", and any other value to "0".
    return cendenteTipoDeInscricao switch
    {
      EnumTipoDeInscricaoGenerico.Cnpj => "2",
      EnumTipoDeInscricaoGenerico.Cpf => "1",
      _ => "0", // outros
    };
  }
}
