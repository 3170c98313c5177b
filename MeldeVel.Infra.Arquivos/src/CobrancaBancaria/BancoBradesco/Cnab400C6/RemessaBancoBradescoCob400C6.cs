/*
 * Builds a CNAB 400 remittance file for Bradesco as a list of record objects that a FileHelpers
 * multi-record engine writes out. The list holds a header, then for each collection document a
 * first detail record and, when extra messages exist, a second detail record, and finally a
 * trailer. Every record takes its sequence number from one shared counter at the moment it is
 * built, so the build order fixes the numbering. Both detail records read the document's messages,
 * keeping only those whose destination is BoletoERemessa or Remessa, and each message type fills
 * fixed fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400C6.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400C6;

public class RemessaBancoBradescoCob400C6 : BaseGerarArquivoRemessaCobranca
{
    private const int Zero = 0;

    /// <summary>
    /// Record counter for the file, starting at 0; it is pre-incremented before use, so the first
    /// record built gets 1. This class never resets it.
    /// </summary>
    private int SequencialRegistroArquivo
    {
        get;
        set;
    }

    public RemessaBancoBradescoCob400C6()
    {
        // Assigns the Bradesco CNAB 400 layout to the inherited LayoutBancario property when the
        // generator is created.
        LayoutBancario = new BancoBradescoCob400LayoutC6();
    }

    protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
    {
        // Every object placed in the list by CrieListaDeRegistros is one of these four record
        // types, so the engine knows the layout of each record it writes.
        var multiRecordEngine = new FileHelpers.MultiRecordEngine(
            typeof(BancoBradescoCob400HeaderC6),
            typeof(BancoBradescoCob400Detalhe1C6),
            typeof(BancoBradescoCob400Detalhe2C6),
            typeof(BancoBradescoCob400TrailerC6)
        );

        return multiRecordEngine;
    }

    protected override System.Collections.IEnumerable CrieListaDeRegistros()
    {
        // The order of these calls sets the numbering: the header is built first and gets 1, and
        // the trailer is built last, so its number equals the total count of records.
        var listaDeRegistros = new List<object>();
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

    private void AdicioneRegistros(List<object> listaDeRegistros)
    {
        // A document's second detail record is built right after its first, so it follows it in
        // the file and in numbering. For example, with two documents where only the first has
        // extra messages, the numbers are header 1, detail 2, second detail 3, detail 4, trailer
        // 5.
        foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
        {
            var registroDetalhe1 = ObterRegistroDetalhe1(documento);
            listaDeRegistros.Add(registroDetalhe1);

            var registroDetalhe2 = ObterRegistroDetalhe2(documento);
            if (registroDetalhe2 != null)
                listaDeRegistros.Add(registroDetalhe2);
        }
    }

    /// <summary>
    /// Returns null when the document has neither a second or third discount nor any fine,
    /// interest, protest or other message, so no second detail record is written for it.
    /// </summary>
    private BancoBradescoCob400Detalhe2C6? ObterRegistroDetalhe2(DocumentoCobranca documento)
    {
        var tiposDeMensagens = new List<TipoMensagemEnum>
        {
            TipoMensagemEnum.Multa,
            TipoMensagemEnum.Juros,
            TipoMensagemEnum.Protesto,
            TipoMensagemEnum.Outras,
        };

        var destinoMensagenm = new List<DestinoMensagenEnum>
        {
            DestinoMensagenEnum.BoletoERemessa,
            DestinoMensagenEnum.Remessa,
        };

        // The first matching discount is already written to the first detail record by
        // PreencherDesconto1 with the same filter, so Skip(1) leaves the second and third. With
        // three discounts, the second fills Desconto2 and the third fills Desconto3; any more are
        // not written.
        var mensagensPerentualDesconto = documento.Mensagens
            .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum))
            .Skip(1)
            .ToList();

        // Collects fine, interest, protest and other messages; together with the discount list
        // this decides whether a second detail record is needed at all.
        var mensagens = documento.Mensagens
            .Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum))
            .ToList();

        // Validando se houver mensagens paras serem impressa cria-se a segunda camada
        if (!mensagensPerentualDesconto.Any() && !mensagens.Any())
            return null;

        // The sequence number is taken only after the null check, so a document without a second
        // detail record uses up no number.
        var registroDetalhe2 = new BancoBradescoCob400Detalhe2C6
        {
            SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
        };

        var mensagemDesconto2 = mensagensPerentualDesconto.FirstOrDefault();
        if (mensagemDesconto2 != null)
        {
            registroDetalhe2.DataDesconto2 = mensagemDesconto2.Data.ToString("ddMMyy");
            registroDetalhe2.ValorDesconto2 += mensagemDesconto2.Valor;
        }

        var mensagemDesconto3 = mensagensPerentualDesconto.Skip(1).FirstOrDefault(); // "Skip(1)" para pular a mensagem de desconto2 que ja foi utilizado acima

        if (mensagemDesconto3 != null)
        {
            registroDetalhe2.DataDesconto3 = mensagemDesconto3.Data.ToString("ddMMyy");
            registroDetalhe2.ValorDesconto3 = mensagemDesconto3.Valor;
        }

        // Each message type fills one fixed slot (fine in Mensagem1, interest in Mensagem2,
        // protest in Mensagem3, other in Mensagem4), and only the first message of each type is
        // used. Its text is upper-cased and HTML tags are stripped. The destination test here
        // repeats the one used to build the list.
        var multa = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
        if (multa != null)
        {
            registroDetalhe2.Mensagem1 = multa.Descricao.EmMaiusculo().RemoverTagHtml();
        }

        var juros = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
        if (juros != null)
        {
            registroDetalhe2.Mensagem2 = juros.Descricao.EmMaiusculo().RemoverTagHtml();
        }

        var protesto = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
        if (protesto != null)
        {
            registroDetalhe2.Mensagem3 = protesto.Descricao.EmMaiusculo().RemoverTagHtml();
        }

        var outrasMensagens = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
        if (outrasMensagens != null)
        {
            registroDetalhe2.Mensagem4 = outrasMensagens.Descricao.EmMaiusculo().RemoverTagHtml();
        }

        registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
        // Agency and account keep only the part before the first hyphen, so "1234-5" becomes
        // "1234". The account digit comes from its own field.
        registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
        registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
        registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
        registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

        // Runs after the defaults are set, because it may replace the agency, account and digit
        // with the document's own data.
        PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);
        return registroDetalhe2;
    }

    /// <summary>
    /// Acts only when the document marks a different assignor and supplies an agency. The agency is
    /// replaced even when no account is given. An account "0012345-6" gives account "0012345" and
    /// digit "6". Without a hyphen only the account is replaced and the digit set earlier stays.
    /// Unlike ObterIdentificacaoDaEmpresaNoBanco, no zero padding is applied here.
    /// </summary>
    private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2C6 registroDetalhe2)
    {
        if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente))
            return;

        registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

        if (string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
            return;

        var contaCorrenteSplitada = documento.ContaCedente.Split('-');
        registroDetalhe2.ContaCorrente = contaCorrenteSplitada[0];

        if (contaCorrenteSplitada.Length > 1)
        {
            registroDetalhe2.ContaCorrenteDigito = contaCorrenteSplitada[1];
        }
    }

    private BancoBradescoCob400Detalhe1C6 ObterRegistroDetalhe1(DocumentoCobranca documento)
    {
        // The sequence number is taken inside this initializer, so the first detail record always
        // gets its number before the document's second detail record. The discount limit date
        // defaults to the due date only when ValorDesconto is above zero. EmitenteBoleto is "1"
        // when the bank issues the slip and "2" otherwise.
        var registroDetalhe1 = new BancoBradescoCob400Detalhe1C6
        {
            IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento),
            Aceite = documento.Aceito,
            EmitenteBoleto = documento.BancoEmiteBoleto ? "1" : "2",
            IdentificaEmissaoDebitoAutomatico = "N",
            CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
            Instrucao1 = documento.CodigoInstrucao1,
            Instrucao2 = documento.CodigoInstrucao2,
            SeuNumero = documento.NumeroControle,
            NossoNumero = ObterNossoNumero(documento),
            DataEmissao = documento.DataDocumento,
            DataVencimento = documento.DataVencimento,
            NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
            ValorDoTitulo = documento.ValorDocumento,
            TipoInscricaoPagador = ConvertExtentions.To<int>(ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao)),
            InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
            NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            Endereco = ObterEnderecoCompletoSacado(documento),
            Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
            DataLimiteDesconto = documento.ValorDesconto > Zero ? documento.DataVencimento.ToString("ddMMyy") : "",
            ValorDesconto = documento.ValorDesconto,
            Especie = documento.TipoDocumento,
            SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
            ValorJurosDia = documento.JurosPorDia,
            ValorAbatimento = documento.ValorAbatimento
        };

        // These run after the initializer and overwrite its values where a matching message
        // exists. A discount message replaces the limit date and value, an interest message
        // replaces the daily interest, and a protest message replaces both instruction codes.
        PreencherDesconto1(registroDetalhe1, documento);
        PreencherMulta(registroDetalhe1, documento);
        PreencherJuros(registroDetalhe1, documento);
        PreencherProtesto(registroDetalhe1, documento);
        PreencherSacadorAvalista(registroDetalhe1, documento);
        return registroDetalhe1;
    }

    /// <summary>
    /// Returns "0" when action "01" is sent and the bank either issues the slip or generates the
    /// number. For example, BancoGeraNossoNumero true with action "01" gives "0", but with action
    /// "02" gives the document's number without symbols.
    /// </summary>
    private string ObterNossoNumero(DocumentoCobranca documento)
    {
        // No caso de informar um "Sacador/Avalista", essa identificação se torna obrigatória /  Apenas registre (ACAO = 01) e emissão do boleto pelo banco.
        bool cedenteEmiteBoletoSacadorAvalista = (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01";
        return cedenteEmiteBoletoSacadorAvalista
            ? 0.ToString()
            : documento.NossoNumero.RemovaSimbolos();
    }

    /// <summary>
    /// Uses only the first discount message sent to the remittance. The per-day bonus is filled
    /// only when the account allows discount per day of early payment and the message's instruction
    /// code equals the per-calendar-day discount code. The value is then formatted with two
    /// decimals under the current culture before symbols are removed.
    /// </summary>
    private void PreencherDesconto1(BancoBradescoCob400Detalhe1C6 registroDetalhe1, DocumentoCobranca documento)
    {
        var destinoMensagenm = new List<DestinoMensagenEnum>
        {
            DestinoMensagenEnum.BoletoERemessa,
            DestinoMensagenEnum.Remessa
        };

        var mensagemDesconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
        if (mensagemDesconto == null)
            return;

        if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && ConvertExtentions.To<int>(mensagemDesconto.CodigoInstrucao) == ConvertExtentions.To<int>(TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido))
        {
            registroDetalhe1.DescontoBonificadoDia = mensagemDesconto.Valor.ToString("N2").RemovaSimbolos();
        }

        registroDetalhe1.DataLimiteDesconto = mensagemDesconto.Data.ToString("ddMMyy");
        registroDetalhe1.ValorDesconto = mensagemDesconto.Valor;
    }

    private void PreencherProtesto(BancoBradescoCob400Detalhe1C6 registroDetalhe1, DocumentoCobranca documento)
    {
        var destinoMensagenm = new List<DestinoMensagenEnum>
        {
            DestinoMensagenEnum.BoletoERemessa,
            DestinoMensagenEnum.Remessa
        };

        var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
        if (mensagem == null)
            return;

        // A protest message forces instruction "06" and puts the number of days in the second
        // instruction as two digits, so 5 becomes "05". Any instruction codes taken from the
        // document are discarded.
        registroDetalhe1.Instrucao1 = "06";
        registroDetalhe1.Instrucao2 = mensagem.DiasAplicar.ToString("00");
    }

    private void PreencherJuros(BancoBradescoCob400Detalhe1C6 registroDetalhe1, DocumentoCobranca documento)
    {
        var destinoMensagenm = new List<DestinoMensagenEnum>
        {
            DestinoMensagenEnum.BoletoERemessa,
            DestinoMensagenEnum.Remessa,
        };

        var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
        if (mensagem == null)
            return;

        // An interest message's value replaces the JurosPorDia taken from the document.
        registroDetalhe1.ValorJurosDia = mensagem.Valor;
    }

    private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1C6 registroDetalhe1, DocumentoCobranca documento)
    {
        // Filled only when the guarantor has a name. The CPF/CNPJ, stripped of symbols, is
        // left-padded with zeros to 15 characters, or becomes 15 zeros when empty. The name
        // follows with no separator, so "12345678901" and "NOME" give "000012345678901NOME" before
        // upper-casing, accent removal and symbol removal are applied to the whole text.
        if (documento.SacadorAvalista?.Nome != null)
        {
            string cnpjCpfSacadorAvalista = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim())
                ? 0.ToString().PadLeft(15, '0')
                : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');

            cnpjCpfSacadorAvalista += documento.SacadorAvalista?.Nome;

            // sacador/avalista + complemento.
            registroDetalhe1.SacadorAvalistaEComplemento = cnpjCpfSacadorAvalista.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }
    }

    /// <summary>
    /// The parts are joined with fixed separators: a space after the street type, ", " before the
    /// number, " - " before the complement and "," with no space before the district. The
    /// separators are always present, so an empty complement still leaves " - ," in the text. When
    /// Sacado is null, its parts are null and string.Concat adds nothing for them.
    /// </summary>
    private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
    {
        var mensagemEndereco = new[]
        {
            documento.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            " ",
            documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            ", ",
            documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            " - ",
            documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            ",",
            documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
        };

        var retorno = string.Concat(mensagemEndereco).Trim();
        retorno = retorno.TrimStart([]);
        return retorno;
    }

    private void PreencherMulta(BancoBradescoCob400Detalhe1C6 registroDetalhe1, DocumentoCobranca documento)
    {
        // Fine code values: "2" when a percentage is given and "0" otherwise. They are used only
        // when a fine message exists; otherwise both fields keep their defaults.
        var cliente = "0";
        var multaRecebida = "2";

        var destinoMensagenm = new List<DestinoMensagenEnum>
        {
            DestinoMensagenEnum.BoletoERemessa,
            DestinoMensagenEnum.Remessa
        };

        var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
        if (mensagem == null)
            return;

        registroDetalhe1.PercentualMulta = mensagem.Percentual;
        registroDetalhe1.CodigoMulta = mensagem.Percentual > Zero ? multaRecebida : cliente;
    }

    /// <summary>
    /// Builds "0" + wallet (3 digits) + agency (5) + account (7) + digit. For example, wallet "9",
    /// agency "1234-5", account "12345" and digit "6" give "0" + "009" + "01234" + "0012345" + "6"
    /// = "00090123400123456".
    /// </summary>
    private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
    {
        string agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
        agencia = agencia.PadLeft(5, '0');
        string carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
        string contaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
        string contaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

        // When the document marks a different assignor, its agency replaces the registered one if
        // given, and its account replaces the registered account if not blank.
        if (documento.CendenteDifBoleto)
        {
            agencia = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agencia;

            if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
            {
                var contaCorrenteSplitada = documento.ContaCedente.Split('-');

                // The registered digit is cleared so it never follows the document's account. A
                // digit is written only when the document's account contains a hyphen.
                contaCorrenteDigito = string.Empty;
                // The account taken from the document is padded to 7 digits as the registered
                // account is, so the identification string keeps its length when the document
                // account has fewer digits.
                contaCorrente = contaCorrenteSplitada[0].PadLeft(7, '0');

                if (contaCorrenteSplitada.Length > 1)
                {
                    contaCorrenteDigito = contaCorrenteSplitada[1];
                }
            }
        }

        string retorno = "0" + carteira + agencia + contaCorrente + contaCorrenteDigito;
        return retorno;
    }

    private void AdicioneTrailler(List<object> listaDeRegistros)
    {
        var trailer = ObterTrailer();
        listaDeRegistros.Add(trailer);
    }

    /// <summary>
    /// Built after all detail records, so the counter value it takes is the total number of records
    /// including itself.
    /// </summary>
    private BancoBradescoCob400TrailerC6 ObterTrailer()
    {
        var trailler = new BancoBradescoCob400TrailerC6
        {
            SequencialArquivo = ConvertExtentions.To<string>(ObterSequencialRegistroNoArquivo())
        };
        return trailler;
    }

    private BancoBradescoCob400HeaderC6 ObterRegistroHeaderArquivo()
    {
        // Bank code "237" and the literals are fixed. DataGeracao is the local date at generation
        // time. Built first, the header takes sequence number 1.
        var header = new BancoBradescoCob400HeaderC6
        {
            Banco = "237",
            Operacao = ConvertExtentions.To<int>(EnumTipoDeArquivo.Remessa),
            LiteralRemessa = "REMESSA",
            LiteralServico = "COBRANCA",
            TipoDeServico = "01",
            Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
            DataGeracao = DateTime.Today,
            NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            NomeDoBanco = "BRADESCO",
            SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
            NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
        };

        return header;
    }

    /// <summary>
    /// Pre-increments the shared counter and returns the new value, so each call advances the
    /// numbering by one whether or not the record is later added.
    /// </summary>
    private int ObterSequencialRegistroNoArquivo()
    {
        int sequencialRegistroArquivo = ++SequencialRegistroArquivo;
        return sequencialRegistroArquivo;
    }

    /// <summary>
    /// Maps CNPJ to "2", CPF to "1" and any other type to "0". The caller converts the result to
    /// int for TipoInscricaoPagador.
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
