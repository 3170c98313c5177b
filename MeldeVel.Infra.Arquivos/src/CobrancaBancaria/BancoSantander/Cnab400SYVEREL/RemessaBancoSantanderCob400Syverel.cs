/*
 * Builds a Santander CNAB 400 collection remittance from the base class's ContaCorrenteCobranca.
 * CrieListaDeRegistros returns one header, then one detail record per DocumentoCobranca in their
 * order, then one trailer. CrieEngineDeGeracaoDoArquivo supplies the FileHelpers MultiRecordEngine
 * that knows each record type. Every record takes its sequence number from one counter shared by
 * all builders, so numbering follows the order in which records are built. Detail records
 * upper-case names and addresses and strip accents and symbols, and they fill fine and interest
 * fields from the document's messages.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SYVEREL.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SYVEREL
{
  public class RemessaBancoSantanderCob400Syverel : BaseGerarArquivoRemessaCobranca
  {
    /// <summary>
    /// Last sequence number handed out. It starts at 0 and only grows through
    /// ObterSequencialRegistroNoArquivo.
    /// </summary>
    private int SequencialRegistroArquivo { get; set; }

    public RemessaBancoSantanderCob400Syverel()
        : base()
    {
      LayoutBancario = new BancoSantanderCob400LayoutSyverel();
    }

    /// <summary>
    /// Registers every record class the layout defines, including the nota fiscal variant of detail
    /// 1, so the engine can write any of these objects.
    /// </summary>
    protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(typeof(BancoSantanderCob400HeaderSyverel),
                                                                                                typeof(BancoSantanderCob400Detalhe1Syverel),
                                                                                                typeof(BancoSantanderCob400Detalhe2Syverel),
                                                                                                typeof(BancoSantanderCob400Detalhe7Syverel),
                                                                                                typeof(BancoSantanderCob400Detalhe1444Syverel),
                                                                                                typeof(BancoSantanderCob400TrailerSyverel));

    /// <summary>
    /// The order of the three calls sets the sequence numbers. With two documents the header gets
    /// 1, the details get 2 and 3, and the trailer gets 4.
    /// </summary>
    protected override IEnumerable CrieListaDeRegistros()
    {
      List<object> listaDeRegistros = new List<object>();

      AdicioneHeader(listaDeRegistros);
      AdicioneRegistros(listaDeRegistros);
      AdicioneTrailler(listaDeRegistros);

      return listaDeRegistros;
    }

    private void AdicioneHeader(List<object> listaDeRegistros)
    {
      var registroHeader = ObterRegistroHeaderArquivo();
      listaDeRegistros.Add(registroHeader);
    }

    /// <summary>
    /// Writes exactly one detail record per document. An empty DocumentosCobranca yields a file
    /// with only a header and a trailer.
    /// </summary>
    private void AdicioneRegistros(List<object> listaDeRegistros)
    {
      foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
      {
        var registroDetalhe1 = ObterRegistroDetalhe1(documento);
        listaDeRegistros.Add(registroDetalhe1);
      }
    }

    private BancoSantanderCob400HeaderSyverel ObterRegistroHeaderArquivo()
    {
      // CodigoDaEmpresa is the covenant code with spaces removed. DataGeracao is the current date.
      // SequencialArquivo is 1 on a fresh instance because the header is built first.
      var registroHeader = new BancoSantanderCob400HeaderSyverel
      {
        CodigoDaEmpresa = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos(),
        CodigoRemessa = EnumTipoDeArquivo.Remessa.To<int>(),
        NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
        Banco = "033",
        NomeDoBanco = "SANTANDER",
        DataGeracao = System.DateTime.Today,
        SequencialRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
        SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
      };
      return registroHeader;
    }

    private BancoSantanderCob400Detalhe1Syverel ObterRegistroDetalhe1(DocumentoCobranca documento)
    {
      BancoSantanderCob400Detalhe1Syverel registroDetalhe1;

      // Documents flagged for nota fiscal data get the 1444 subclass, which also carries the first
      // nota's key. The rest of the filling is shared through the base type.
      if (documento.GerarRegistroNotaFiscalNaRemessa)
      {
        registroDetalhe1 = new BancoSantanderCob400Detalhe1444Syverel();
        ((BancoSantanderCob400Detalhe1444Syverel)registroDetalhe1).ChaveNfe = ObterChaveNfeSeNecessario(documento);
      }
      else
      {
        registroDetalhe1 = new BancoSantanderCob400Detalhe1Syverel();
      }

      registroDetalhe1.IdentificacaoEmpresaNoBanco = ObterIdentificacaoEmpresa(documento);
      registroDetalhe1.Banco = "033";
      // Left empty when the bank issues the slip or generates the number itself.
      registroDetalhe1.IdentificacaoTitulo = ObterNossoNumeroOuVazioSeSenecessario(documento);
      // 1 when the bank issues the slip, 2 otherwise.
      registroDetalhe1.CondicaoEmissaoPapeleta = documento.BancoEmiteBoleto ? "1" : "2";
      registroDetalhe1.IdentificacaoOcorrencia = ContaCorrenteCobranca.AcaoRemessa;
      registroDetalhe1.NumeroDocumento = documento.NumeroDocumento.RemovaSimbolos();
      registroDetalhe1.ValorDoTitulo = documento.ValorDocumento;
      registroDetalhe1.Especie = documento.TipoDocumento;
      registroDetalhe1.DataEmissao = documento.DataDocumento;
      registroDetalhe1.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao);
      registroDetalhe1.CpfCnpjPagador = documento.Sacado.CnpjCpf.RemovaSimbolos();
      registroDetalhe1.Aceite = documento.Aceito;
      registroDetalhe1.Instrucao1 = documento.CodigoInstrucao1;
      registroDetalhe1.Instrucao2 = documento.CodigoInstrucao2;
      registroDetalhe1.NumeroControleParticipante = documento.NumeroControle;
      registroDetalhe1.DataVencimento = documento.DataVencimento;
      registroDetalhe1.NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
      registroDetalhe1.EnderecoPagador = ObterEnderecoCompletoDoSacado(documento);
      registroDetalhe1.Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos();
      registroDetalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
      registroDetalhe1.ValorDesconto = documento.ValorDesconto;
      registroDetalhe1.NomeSacadorAvalista = documento.SacadorAvalista?.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
      // The guarantor's document is padded with zeros to 11 digits for a CPF and to 14 for
      // anything else, then passed through MaxLength with the same width. For example, a CPF
      // 1234567890 becomes 01234567890. With no guarantor the field stays null.
      registroDetalhe1.CnpjEmpresa = documento.SacadorAvalista?.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ?
                                                              documento.SacadorAvalista?.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0').MaxLength(11) :
                                                              documento.SacadorAvalista?.CnpjCpf?.RemovaSimbolos().PadLeft(14, '0').MaxLength(14);

      // The discount deadline is written as ddMMyy only when there is a discount, so a zero
      // discount leaves the date blank.
      registroDetalhe1.DataLimiteDesconto = (documento.ValorDesconto > 0) ? documento.DataLimiteDesconto.ToString("ddMMyy") : string.Empty;

      // Runs last so the fine and interest fields are set on the finished record.
      PreencherJurosMulta(registroDetalhe1, documento);

      return registroDetalhe1;
    }

    /// <summary>
    /// Gathers fine, interest, protest and other messages aimed at the remittance, upper-cased and
    /// without accents or HTML tags. Only the first four fit into the record, in their original
    /// order. It returns null when no message matches, and in that case no sequence number is used.
    /// </summary>
    private BancoSantanderCob400Detalhe2Syverel ObterRegistroDetalhe2(DocumentoCobranca documento)
    {
      List<TipoMensagemEnum> tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa,
                                                                             TipoMensagemEnum.Juros,
                                                                             TipoMensagemEnum.Protesto,
                                                                             TipoMensagemEnum.Outras };

      List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa,
                                                                                   DestinoMensagenEnum.Remessa };

      var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();
      if (!mensagens.Any())
        return null;

      List<string> mensagemStr = new List<string>();
      mensagens.ForEach(m => { mensagemStr.Add(m.Descricao.RemoverAcentos().EmMaiusculo().RemoverTagHtml()); });

      var registroDetalhe2 = new BancoSantanderCob400Detalhe2Syverel
      {
        Mensagem1 = ObterMensagem(mensagemStr, 1),
        Mensagem2 = ObterMensagem(mensagemStr, 2),
        Mensagem3 = ObterMensagem(mensagemStr, 3),
        Mensagem4 = ObterMensagem(mensagemStr, 4),
        SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
      };

      return registroDetalhe2;
    }

    /// <summary>
    /// Only checks that a nota fiscal exists and takes none of its data. It reads
    /// SacadorAvalista.Endereco without a null check, so it needs a guarantor. It returns null when
    /// there is no nota.
    /// </summary>
    private BancoSantanderCob400Detalhe7Syverel ObterRegistroDetalhe7(DocumentoCobranca documento)
    {
      var nota = documento.NotasFiscais.FirstOrDefault();
      if (nota == null)
        return null;

      var registroDetalhe7 = new BancoSantanderCob400Detalhe7Syverel
      {
        EnderecoSacadorAvalista = documento.SacadorAvalista.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
        Cep = documento.Cedente.Cep,
        Cidade = documento.Cedente.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
        Uf = documento.Cedente.Uf,
        Carteira = ContaCorrenteCobranca.Carteira.Codigo,
        Agencia = documento.ContaCorrenteCedente.NumeroDaAgencia.RemovaSimbolos(),
        ContaCorrente = documento.ContaCorrenteCedente.NumeroDaConta.Split('-')[0],
        DigitoConta = documento.ContaCorrenteCedente.DigitoVerificadorDaConta,
        NossoNumero = ObterNossoNumeroOuVazioSeSenecessario(documento),
        SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
      };

      return registroDetalhe7;
    }

    private string ObterIdentificacaoEmpresa(DocumentoCobranca documento)
    {
      // Carteira 5 is sent as 009 and any other value is left-padded to three digits. For example,
      // carteira 5, agency 123 with digit 4, and account 12345 with digit 6 give 000901234123456.
      var carteira = ((documento.Carteira == "5") ? "009" : documento.Carteira).PadLeft(3, '0');
      var numeroAgencia = documento.ContaCorrenteCedente.NumeroDaAgencia.PadLeft(4, '0');
      var digitoVerificadorDaAgencia = documento.ContaCorrenteCedente.DigitoVerificadorDaAgencia;

      var numeroDaConta = documento.ContaCorrenteCedente.NumeroDaConta;
      var digitoVerificadorDaConta = documento.ContaCorrenteCedente.DigitoVerificadorDaConta;

      // Zero + carteira + NumAgencia + DVAgencia + ContaCorrente + DVContaCorrente
      var identificacaoDaEmpresa = "0" + carteira + numeroAgencia + digitoVerificadorDaAgencia + numeroDaConta + digitoVerificadorDaConta;

      return identificacaoDaEmpresa;
    }

    /// <summary>
    /// The index is 1-based. With two messages, index 2 returns the second one and index 3 returns
    /// an empty string.
    /// </summary>
    private string ObterMensagem(List<string> mensagens, int indice)
    {
      if (mensagens.Count < indice)
        return string.Empty;

      return mensagens[(indice - 1)];
    }

    private string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
    {
      // Falls back to an empty string when there are no notas or the first one has no key.
      var notaFiscal = documento.NotasFiscais?.FirstOrDefault()?.Chave ?? "";
      return notaFiscal;
    }

    private string ObterNossoNumeroOuVazioSeSenecessario(DocumentoCobranca documento)
    {
      if (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero)
      {
        return string.Empty;
      }

      return documento.NossoNumero.RemovaSimbolos();
    }

    private static string ObterEnderecoCompletoDoSacado(DocumentoCobranca documento)
    {
      // string.Concat turns null parts into empty text, so a Sacado with missing address fields
      // still yields a string. Trim removes only the outer spaces.
      string endereco = string.Concat(
              documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), " ",
              documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), ", ",
              documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), " - ",
              documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos());

      return endereco.Trim();
    }

    private void PreencherJurosMulta(BancoSantanderCob400Detalhe1Syverel registroDetalhe1, DocumentoCobranca documento)
    {
      // Only messages meant for the boleto and remittance, or for the remittance alone, feed the
      // fine and interest fields.
      List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa,
                                                                                   DestinoMensagenEnum.Remessa };

      PreencherCodigoMultaEPercentualMulta(registroDetalhe1, documento, destinoMensagenm);
      PreencherValorDiasAtraso(registroDetalhe1, documento, destinoMensagenm);
    }

    private void PreencherCodigoMultaEPercentualMulta(BancoSantanderCob400Detalhe1Syverel registroDetalhe1,
                                                      DocumentoCobranca documento,
                                                      List<DestinoMensagenEnum> destinoMensagenm)
    {
      var multa = documento.Mensagens.FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(f.DestinoEnum));
      if (multa == null)
        return;

      // The days value is copied from the first matching fine message whatever its type. The code
      // and percentage are filled only when its instruction code equals TipoMultaEnum.Percentual.
      registroDetalhe1.BonificacaoPorDia = multa.DiasAplicar;
      if (multa.CodigoInstrucao.To<int>() != TipoMultaEnum.Percentual.To<int>())
        return;

      registroDetalhe1.CodigoMulta = multa.CodigoInstrucao;
      // Both comma and dot are removed, so the result is the same whatever the culture's
      // separators. For example, 2.5 formats as 2.50 and becomes 250, and 1234.5 becomes 123450.
      registroDetalhe1.PercentualMulta = multa.Percentual.ToString("N2").RemoveCharacter(",.", "");
    }

    private void PreencherValorDiasAtraso(BancoSantanderCob400Detalhe1Syverel registroDetalhe1,
                                          DocumentoCobranca documento,
                                          List<DestinoMensagenEnum> destinoMensagenm)
    {
      var juros = documento.Mensagens.FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(f.DestinoEnum));
      if (juros == null)
        return;

      // A monthly rate is turned into a daily value by dividing by 30, so 3.00 gives 0.10. Any
      // other code uses the value as is. Both results are rounded to two decimals with
      // Math.Round's default rounding, which sends a midpoint to the even digit.
      registroDetalhe1.ValorDiaAtraso = juros.CodigoInstrucao.To<int>() == TipoJurosPorAtrasoEnum.TaxaMensal.To<int>() ? System.Math.Round(juros.Valor / 30, 2) : System.Math.Round(juros.Valor, 2);
    }

    private void AdicioneTrailler(List<object> listaDeRegistros)
    {
      var registroTrailler = ObterTrailer();
      listaDeRegistros.Add(registroTrailler);
    }

    private BancoSantanderCob400TrailerSyverel ObterTrailer()
    {
      // The trailer is built last, so its sequence number equals the total number of records in
      // the list.
      var trailler = new BancoSantanderCob400TrailerSyverel { SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>() };

      return trailler;
    }

    /// <summary>
    /// Pre-increment means the first call returns 1. Calling this outside record building would
    /// leave a gap in the numbering.
    /// </summary>
    private int ObterSequencialRegistroNoArquivo() => ++SequencialRegistroArquivo;

    /// <summary>
    /// Maps CNPJ to 2 and CPF to 1. Any other type is written as 0.
    /// </summary>
    private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
    {
      switch (cendenteTipoDeInscricao)
      {
        case EnumTipoDeInscricaoGenerico.Cnpj:
          return "2";

        case EnumTipoDeInscricaoGenerico.Cpf:
          return "1";

        default:
          return "0";
      }
    }
  }
}
