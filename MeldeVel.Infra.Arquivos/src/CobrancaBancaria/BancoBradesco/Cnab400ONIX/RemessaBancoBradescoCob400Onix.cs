/*
 * Builds a Bradesco collection remittance file (bank code 237) by giving a FileHelpers
 * MultiRecordEngine an ordered list of record objects. The list holds one header, then for each
 * collection document a type-1 detail, an optional type-2 message detail and, when the bank issues
 * the slip, a type-7 detail, and finally one trailer. Every record takes its sequence number from
 * one shared counter that goes up on each call, so the order in which records are built sets their
 * numbers. Text from the account and from each document has accents and symbols removed and is
 * upper-cased before it fills a field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ONIX.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ONIX
{
    public class RemessaBancoBradescoCob400Onix : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;

        /// <summary>
        /// Shared record counter, starting at 0 on a new instance. Nothing in this class resets it,
        /// so a second call to CrieListaDeRegistros on the same instance would carry on from the
        /// last number used.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Onix()
        {
            LayoutBancario = new BancoBradescoCob400LayoutOnix();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Every object that CrieListaDeRegistros adds is one of these six types, which the
            // engine needs in order to write it.
            return new MultiRecordEngine(
                                         typeof(BancoBradescoCob400Detalhe1Onix),
                                         typeof(BancoBradescoCob400Detalhe2Onix),
                                         typeof(BancoBradescoCob400Detalhe3Onix),
                                         typeof(BancoBradescoCob400Detalhe7Onix),
                                         typeof(BancoBradescoCob400HeaderOnix),
                                         typeof(BancoBradescoCob400TrailerOnix)
                                        );
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            // The header has to be built first so it gets sequence 1, and the trailer has to be
            // built last so its number equals the total record count.
            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            BancoBradescoCob400HeaderOnix registro = ObterRegistroHeaderArquivo();

            listaDeRegistros.Add(registro);
        }

        private BancoBradescoCob400HeaderOnix ObterRegistroHeaderArquivo()
        {
            // On a fresh instance the header's SequencialArquivo is "1", because this is the
            // counter's first call.
            var registro = new BancoBradescoCob400HeaderOnix
                           {
                               Banco = "237",
                               Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                               LiteralRemessa = "REMESSA",
                               LiteralServico = "COBRANCA",
                               TipoDeServico = "01",
                               Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                               SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                               NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                               NomeDoBanco = "BRADESCO",
                               NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                               DataGeracao = DateTime.Today
                           };
            return registro;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // The pre-increment makes the first call return 1 and each later call return one more
            // than the last.
            int sequencialRegistroArquivoAtual = ++SequencialRegistroArquivo;
            return sequencialRegistroArquivoAtual;
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Example for two documents where A has a juros message and the bank issues A's slip,
            // and B has neither: header 1, A detail-1 2, A detail-2 3, A detail-7 4, B detail-1 5,
            // trailer 6.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                // Null means the document has no message that calls for a type-2 record, so
                // nothing is added and no sequence number is used.
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);

                PreencherRegistro7EmissaoDoBoletoSeNecessario(documento, listaDeRegistros);
            }
        }

        private BancoBradescoCob400Detalhe1Onix ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // This record's sequence number is taken inside the initializer, before
            // ObterRegistroDetalhe2 runs, so a detail-1 always numbers below its own detail-2.
            // DataLimiteDesconto defaults to the due date as ddMMyy only when ValorDesconto is
            // positive, and to an empty string otherwise.
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Onix
                                   {
                                       IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(),
                                       Aceite = documento.Aceito,
                                       EmitenteBoleto = documento.BancoEmiteBoleto ? "1" : "2",
                                       CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                                       Instrucao1 = documento.CodigoInstrucao1,
                                       Instrucao2 = documento.CodigoInstrucao2,
                                       SeuNumero = documento.NumeroControle,
                                       NossoNumero = ObterNossoNumero(documento),
                                       DataEmissao = documento.DataDocumento,
                                       DataVencimento = documento.DataVencimento,
                                       NumeroDoDocumento = documento.NumeroDocumento.Replace(" ", "-"),
                                       ValorDoTitulo = documento.ValorDocumento,
                                       TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                                       InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                                       NomePagador = documento.Sacado.Nome.RemoverAcentos()
                                                              .RemovaSimbolos().EmMaiusculo(),
                                       Endereco = ObterEnderecoCompletoSacado(documento),
                                       Cep = documento.Sacado.Cep.RemovaSimbolos(),
                                       DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                                       ValorDesconto = documento.ValorDesconto,
                                       Especie = documento.TipoDocumento,
                                       SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                                       ValorJurosDia = documento.JurosPorDia,
                                       ValorAbatimento = documento.ValorAbatimento,
                                       CodigoDoBanco = "237",
                                       ChaveNfe = ObterChaveNfeSeNecessario(documento),
                                       TelefoneSacado = documento.Sacado?.Telefone?.RetornaSomenteNumeros()
                                   };

            // These calls run after the initializer and can overwrite its values: the first
            // discount message replaces DataLimiteDesconto and ValorDesconto, a juros message
            // replaces ValorJurosDia, and a protest message replaces both instruction codes.
            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private string ObterIdentificacaoDaEmpresaNoBanco()
        {
            // Only the part before the first '-' is used, padded to 5 digits, so "1234-5" becomes
            // "01234".
            string agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            string carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            string conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');

            string digito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // Example: carteira "9", agência "1234-5", conta "12345" and dígito "6" give "0" +
            // "009" + "01234" + "0012345" + "6" = "00090123400123456", which is 17 characters. A
            // null conta or dígito adds nothing to the concatenation.
            string identificador = "0" + carteira + agencia + conta + digito;
            return identificador;
        }
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // The result is "0" when the bank issues the slip or generates the number and the
            // remittance action is "01". In every other case it is the document's own NossoNumero
            // with symbols removed.
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01"
                       ? 0.ToString()
                       : documento.NossoNumero.RemovaSimbolos();
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // Cnpj gives "2", Cpf gives "1" and any other value gives "0". The caller converts the
            // result to int.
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

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Null parts become empty strings in string.Concat, but the separators stay. So "RUA",
            // "FLORES", "10", a null complement and "CENTRO" give "RUA FLORES, 10 - ,CENTRO". Trim
            // removes only the leading and trailing whitespace.
            string[] enderecoDoSacado = new[]
            {
                documento.Sacado.TipoDeEndereco?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                " ",
                documento.Sacado?.Endereco?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                ", ",
                documento.Sacado.NumeroDoEndereco?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                " - ",
                documento.Sacado.ComplementoDoEndereco?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                ",",
                documento.Sacado.BairroDoFavorecido?.RemoverAcentos().RemovaSimbolos().EmMaiusculo()
            };

            var enderecoCompleto = string.Concat(enderecoDoSacado).Trim();
            enderecoCompleto = enderecoCompleto.TrimStart();
            return enderecoCompleto;
        }
        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Onix registroDetalhe1, DocumentoCobranca documento)
        {
            // Only messages aimed at BoletoERemessa or Remessa count. The other Preencher methods
            // and ObterRegistroDetalhe2 use the same filter.
            var destinoMensagenm = new List<DestinoMensagenEnum>
                                   {
                                       DestinoMensagenEnum.BoletoERemessa,
                                       DestinoMensagenEnum.Remessa
                                   };
            // Only the first matching discount fills detail-1. Any later discounts matter only to
            // ObterRegistroDetalhe2, where they decide whether a type-2 record is created.
            var desconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto
                                                                && destinoMensagenm.Contains(m.DestinoEnum));

            if (desconto == null)
                return;

            // The per-day bonus is set only when the account enables discount per day of early
            // payment and the message's instruction code equals the numeric value of
            // DescontoValorPorDiaCorrido. The value is formatted with "N2", which follows the
            // current culture, before symbols are stripped.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && desconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = desconto.Valor.ToString("N2").RemovaSimbolos();
            }

            registroDetalhe1.DataLimiteDesconto = desconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = desconto.Valor;
        }

        private void PreencherMulta(BancoBradescoCob400Detalhe1Onix registroDetalhe1, DocumentoCobranca documento)
        {
            string codigoSemMulta = 0.ToString();
            string codigoComMulta = "2";

            var destinoMensagenm = new List<DestinoMensagenEnum>
                                   {
                                       DestinoMensagenEnum.BoletoERemessa,
                                       DestinoMensagenEnum.Remessa
                                   };

            var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa
                                                             && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa == null)
                return;

            // The fine code is "2" for any positive percentage and "0" otherwise. When there is no
            // fine message, the record keeps its default fine fields.
            registroDetalhe1.PercentualMulta = multa.Percentual;
            registroDetalhe1.CodigoMulta = multa.Percentual > 0
                                               ? codigoComMulta
                                               : codigoSemMulta;
        }
        private void PreencherJuros(BancoBradescoCob400Detalhe1Onix registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
                                   {
                                       DestinoMensagenEnum.BoletoERemessa,
                                       DestinoMensagenEnum.Remessa
                                   };

            var juros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros
                                                             && destinoMensagenm.Contains(x.DestinoEnum));
            if (juros == null)
                return;

            // This overwrites the JurosPorDia value set in the initializer with the first juros
            // message's Valor.
            registroDetalhe1.ValorJurosDia = juros.Valor;
        }
        private void PreencherProtesto(BancoBradescoCob400Detalhe1Onix registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
                                   {
                                       DestinoMensagenEnum.BoletoERemessa,
                                       DestinoMensagenEnum.Remessa
                                   };

            var protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto
                                                                && destinoMensagenm.Contains(x.DestinoEnum));
            if (protesto == null)
                return;

            // A protest message replaces both instructions with "06" plus the day count. The "00"
            // format pads 5 to "05" but does not cut 120, which stays "120".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
        }
        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Onix registroDetalhe1, DocumentoCobranca documento)
        {
            // The sacador block is written only when a name exists. A blank or missing CNPJ/CPF
            // becomes fifteen zeros, and a filled one is left-padded to 15, so a 14-digit CNPJ
            // gets one leading zero.
            if (documento.SacadorAvalista?.Nome == null)
                return;

            string cpfCnpj = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim())
                                 ? 0.ToString().PadLeft(15, '0')
                                 : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');

            var conteudo = cpfCnpj + (documento.SacadorAvalista?.Nome ?? " ");
            registroDetalhe1.SacadorAvalistaEComplemento = conteudo.RemoverAcentos().RemovaSimbolos().EmMaiusculo();
        }
        private BancoBradescoCob400Detalhe2Onix ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            // A type-2 record is created when there is a second discount message or any fine,
            // interest or protest message. Discounts after the first only count toward that
            // decision.
            var tiposDeMensagens = new List<TipoMensagemEnum>
                                   {
                                       TipoMensagemEnum.Multa,
                                       TipoMensagemEnum.Juros,
                                       TipoMensagemEnum.Protesto
                                   };
            var destinoMensagenm = new List<DestinoMensagenEnum>
                                   {
                                       DestinoMensagenEnum.BoletoERemessa,
                                       DestinoMensagenEnum.Remessa
                                   };

            var descontos = documento.Mensagens
                                     .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum))
                                     .Skip(1).ToList();
            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            if (!descontos.Any() && !mensagens.Any())
                return null;

            // The sequence number is taken only after the early return, so a document with no
            // type-2 record uses no number.
            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Onix
                                   {
                                       SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
                                   };

            // The first fine, interest and protest messages go to Mensagem1, Mensagem2 and
            // Mensagem3 in that order. Each one is upper-cased and then has its HTML tags removed.
            var multa = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa != null)
            {
                registroDetalhe2.Mensagem1 = multa.Descricao.ToUpper().RemoverTagHtml();
            }

            var juros = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (juros != null)
            {
                registroDetalhe2.Mensagem2 = juros.Descricao.ToUpper().RemoverTagHtml();
            }

            var protesto = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (protesto != null)
            {
                registroDetalhe2.Mensagem3 = protesto.Descricao.ToUpper().RemoverTagHtml();
            }

            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            // Agency and account use the text before the first '-' and are not padded, unlike the
            // padded values built in ObterIdentificacaoDaEmpresaNoBanco.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            return registroDetalhe2;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            BancoBradescoCob400TrailerOnix registro = ObterTrailer();

            listaDeRegistros.Add(registro);
        }

        private BancoBradescoCob400TrailerOnix ObterTrailer()
        {
            // Because this is the counter's last call, the trailer's number equals the total
            // number of records written, header included.
            var registro = new BancoBradescoCob400TrailerOnix
                           {
                               SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
                           };
            return registro;
        }

        private void PreencherRegistro7EmissaoDoBoletoSeNecessario(DocumentoCobranca documento,
                                                                   List<object> listaDeRegistros)
        {
            // The type-7 record exists only for documents whose slip the bank issues. Other
            // documents use no sequence number here.
            if (!documento.BancoEmiteBoleto)
                return;

            PreencherRegistro7(documento, listaDeRegistros);
        }

        private void PreencherRegistro7(DocumentoCobranca documento, List<object> listaDeRegistros)
        {
            var numeroConta = documento.ContaCorrenteCedente.NumeroDaConta;

            // NossoNumero comes from ObterNossoNumero. Since BancoEmiteBoleto is true on this
            // path, it is "0" whenever the remittance action is "01".
            var registro7 = new BancoBradescoCob400Detalhe7Onix
                            {
                                NossoNumero = ObterNossoNumero(documento),
                                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
                            };
            listaDeRegistros.Add(registro7);
        }
        private string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
        {
            // Only the first invoice's key is used. A null invoice list, an empty list or a null
            // key all give an empty string.
            return documento.NotasFiscais?.FirstOrDefault()?.Chave ?? "";
        }
    }
}
