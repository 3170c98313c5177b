/*
 * Builds a Bradesco CNAB 400 remittance for one collection account as an ordered list of record
 * objects: a header, then for each collection document a type 1 detail and an optional type 2
 * detail, then a trailer. The engine returned by CrieEngineDeGeracaoDoArquivo turns that list into
 * fixed-width lines. Every record takes its sequential number from the shared counter at the
 * moment it is built, so records are numbered in build order. Type 1 carries the title, its first
 * discount, fine, interest, protest and guarantor. Type 2 carries the second and third discounts,
 * up to four messages and the account data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400REDF.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400REDF
{
    public class RemessaBancoBradescoCob400RedFactor : BaseGerarArquivoRemessaCobranca
    {
        private const Int32 Zero = 0;
        private const Int32 Um = 1;

        /// <summary>
        /// Shared record counter that ObterSequencialRegistroNoArquivo advances. A new instance
        /// starts at zero and nothing here resets it, so the first record built gets 1.
        /// </summary>
        private Int32 SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400RedFactor()
        {
            LayoutBancario = new BancoBradescoCob400RedFactorLayout();
        }

        /// <summary>
        /// Lists every record type the engine may meet in the list, including the Cob444 variant
        /// that ObterRegistroDetalhe1 can put in a Transacao1-typed slot. A type missing here could
        /// not be written.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(typeof(BancoBradescoCob400HeaderRedFactor), typeof(BancoBradescoCob400TrailerRedFactor), typeof(BancoBradescoCob400TRedFactorTransacao1), typeof(BancoBradescoCob400TRedFactorTransacao2), typeof(BancoBradescoCob444TRedFactorTransacao1));

        /// <summary>
        /// Order matters because each record takes its sequence number while it is built. With two
        /// documents and no type 2 records, the header gets 1, the details get 2 and 3, and the
        /// trailer gets 4, which is the total record count.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeaderArquivo = ObterRegistroHeaderArquivo();

            listaDeRegistros.Add(registroHeaderArquivo);
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registro = ObterTrailer();

            listaDeRegistros.Add(registro);
        }

        private BancoBradescoCob400TrailerRedFactor ObterTrailer()
        {
            var registro = new BancoBradescoCob400TrailerRedFactor()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<String>()
            };
            return registro;
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // A type 2 detail is added right after the type 1 detail of the same document. This
            // keeps each document's records next to each other and their numbers consecutive.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var detalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(detalhe1);
                var detalhe2 = ObterRegistroDetalhe2(documento);
                if (detalhe2 != null)
                    listaDeRegistros.Add(detalhe2);
            }
        }

        /// <summary>
        /// The first record built, so on a fresh instance its sequence number is 1. The company
        /// name is upper-cased, stripped of accents and stripped of symbols before it goes into the
        /// fixed-width field.
        /// </summary>
        private BancoBradescoCob400HeaderRedFactor ObterRegistroHeaderArquivo() =>
            new BancoBradescoCob400HeaderRedFactor
            {
                Banco = "237",
                CodigoDaEmpresa = ContaCorrenteCobranca.CodigoConvenio,
                IdentificacaoRemessa = EnumTipoDeArquivo.Remessa.To<Int32>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                CodigoDeServico = "01",
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "REDFACTOR",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
            };

        private BancoBradescoCob400TRedFactorTransacao1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            BancoBradescoCob400TRedFactorTransacao1 detalhe1;
            // A document flagged for NF-e gets the Cob444 variant, which also carries the first
            // invoice key. All other documents get the plain type 1 record. Both variants are
            // filled in the same way below.
            if (!documento.GerarRegistroNotaFiscalNaRemessa)
                detalhe1 = new BancoBradescoCob400TRedFactorTransacao1();
            else
                detalhe1 = new BancoBradescoCob444TRedFactorTransacao1
                {
                    ChaveNFe = ObterChaveNfeSeNecessario(documento)
                };
            detalhe1.IdentificacaoDaEmpresaNoBanco      = ObterIdentificacaoDaEmpresaNoBanco(documento);
            detalhe1.Aceite                             = documento.Aceito;
            // The issuer code is "1" when the bank issues the boleto and "2" otherwise.
            detalhe1.EmitenteBoleto                     = documento.BancoEmiteBoleto ? "1" : "2";
            detalhe1.CodigoOcorrencia                   = ContaCorrenteCobranca.AcaoRemessa;
            // These instruction codes are only defaults. PreencherProtesto, called further down,
            // can overwrite both.
            detalhe1.Instrucao1                         = documento.CodigoInstrucao1;
            detalhe1.Instrucao2                         = documento.CodigoInstrucao2;
            detalhe1.SeuNumero                          = documento.NumeroControle;
            detalhe1.NossoNumero                        = ObterNossoNumero(documento);
            detalhe1.DataEmissao                        = documento.DataDocumento;
            detalhe1.DataVencimento                     = documento.DataVencimento;
            detalhe1.NumeroDoDocumento                  = documento.NumeroDocumento.RemoveCharacter("_", " ");
            detalhe1.ValorDoTitulo                      = documento.ValorDocumento;
            detalhe1.TipoInscricaoPagador               = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<Int32>();
            detalhe1.InscricaoPagador                   = documento.Sacado.CnpjCpf.RemovaSimbolos();
            detalhe1.NomePagador                        = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            detalhe1.Endereco                           = ObterEnderecoCompletoSacado(documento);
            detalhe1.Cep                                = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos();
            detalhe1.Especie                            = documento.TipoDocumento;
            // The sequence number is drawn here, between the header and this document's type 2
            // detail, so a type 2 detail built next gets the following number.
            detalhe1.SequencialArquivo                  = ObterSequencialRegistroNoArquivo().ToString();
            // This is only a default. PreencherJuros replaces it when the document has an interest
            // message for the remittance.
            detalhe1.ValorJurosDia                      = documento.JurosPorDia;
            detalhe1.ValorAbatimento                    = documento.ValorAbatimento;
            detalhe1.CodigoDoBanco                      = "237";
            // These helpers run after the plain assignments so their values win. Each one leaves
            // the record untouched when the document has no matching message.
            PreencherDesconto1(detalhe1, documento);
            PreencherMulta(detalhe1, documento);
            PreencherJuros(detalhe1, documento);
            PreencherProtesto(detalhe1, documento);
            PreencherSacadorAvalista(detalhe1, documento);

            return detalhe1;
        }

        private BancoBradescoCob400TRedFactorTransacao2 ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto };
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // The first remittance discount already goes into the type 1 record through
            // PreencherDesconto1, so Skip(1) keeps the second and later ones. Unlike the two lists
            // below, this list does not check GerarMensagem.
            var outrosDescontos  = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();
            var multaJurosProtesto = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum) && x.GerarMensagem).OrderBy(x => x.Ordem).ToList();
            var outrasMensagens = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum) && x.GerarMensagem).OrderBy(x => x.Ordem).ToList();
            var chaveNfe = ObterChaveNfeSeNecessario(documento);
            var geraRegistroListaNotasFiscais = documento.GerarRegistroNotaFiscalNaRemessa && !String.IsNullOrEmpty(chaveNfe);

            // Fine, interest or protest messages alone do not cause a type 2 record. One is built
            // only for extra discounts, other messages or an NF-e key. When none of these exist,
            // no sequence number is used, so numbering stays gap-free.
            if (!outrosDescontos.Any() && !outrasMensagens.Any() && !geraRegistroListaNotasFiscais)
                return null;

            var detalhe2 = new BancoBradescoCob400TRedFactorTransacao2 { SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString() };
            var segundoDesconto = outrosDescontos.FirstOrDefault();
            if (segundoDesconto != null)
            {
                detalhe2.DataDesconto2 = segundoDesconto.Data.ToString("ddMMyy");
                // Only the second and third remittance discounts fit in this record. A fourth or
                // later one is not written.
                detalhe2.ValorDesconto2 += segundoDesconto.Valor;
            }
            var tercoDesconto = outrosDescontos.Skip(1).FirstOrDefault();
            if (tercoDesconto != null)
            {
                detalhe2.DataDesconto3 = tercoDesconto.Data.ToString("ddMMyy");
                detalhe2.ValorDesconto3   = tercoDesconto.Valor;
            }
            // The demonstrativo line is added only when the bank issues the boleto. Otherwise the
            // other messages stay as filtered above.
            if (documento.BancoEmiteBoleto)
            {
                PreencherOutrasMensagensComDemonstrativo(documento, ref outrasMensagens);
            }
            var mensagens = new List<IMensagem>();
            mensagens.AddRange(multaJurosProtesto);
            mensagens.AddRange(outrasMensagens);
            // Fine, interest and protest messages come first, then the others. Only the first four
            // are written, into public fields Mensagem1 to Mensagem4 found by reflection. For
            // example, two fine or interest messages and three other messages fill Mensagem1 to
            // Mensagem4, and the last other message is dropped. If a field name is not found, that
            // message is skipped without error.
            for (int i = 0; i < mensagens.Count; i++)
            {
                if ((i + 1) > 4)
                    continue;
                var propriedade = $"Mensagem{i + 1}";
                var propertyInfo = detalhe2.GetType().GetField(propriedade);
                propertyInfo?.SetValue(detalhe2, mensagens[i].Descricao.EmMaiusculo().RemoverTagHtml());
            }
            detalhe2.NossoNumero            = ObterNossoNumero(documento);

            // Only the part before the first '-' is kept. For example, agency "1234-5" gives
            // "1234". Unlike the type 1 identification, no padding is added here.
            detalhe2.Agencia                = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];

            detalhe2.NumeroCarteira         = ContaCorrenteCobranca.Carteira.Codigo;
            detalhe2.ContaCorrente          = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            detalhe2.ContaCorrenteDigito    = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;
            // This runs last, so a document-level agency or account replaces the account-level
            // values set just above.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, detalhe2);
            return detalhe2;
        }

        /// <summary>
        /// Adds one and returns the new value, so successive calls give 1, 2, 3 and so on.
        /// </summary>
        private Int32 ObterSequencialRegistroNoArquivo() => SequencialRegistroArquivo += Um;

        private String ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var digito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();
            // When the document names its own cedente account, the agency falls back to the
            // account-level one if the document's is empty. A document account of "98765-4" gives
            // conta "0098765" and digito "4". Without a '-', the digit becomes empty instead of
            // keeping the account-level digit.
            if (documento.CendenteDifBoleto)
            {
                agencia = !String.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agencia;
                if (!String.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var contaCedente = documento.ContaCedente.Split('-');
                    digito           = String.Empty;
                    conta            = contaCedente[0].PadLeft(7, '0');
                    if (contaCedente.Length > 1)
                    {
                        digito = contaCedente[1];
                    }
                }
            }

            // Layout is a leading zero, then carteira (3 digits), agencia (5), conta and digito.
            // For example carteira "9", agencia "1234-5", conta "12345", digito "6" gives
            // "0009012340012345" + "6". The per-document override account is padded to 7
            // digits as well.
            var resultado = $"{"0"}{carteira}{agencia}{conta}{digito}";
            return resultado;
        }

        /// <summary>
        /// Sends "0" when the bank issues the boleto or generates the nosso número and the action
        /// code is "01". In every other case it sends the document's own number with symbols
        /// removed. For example, action "02" with a bank-issued boleto still sends the document's
        /// number.
        /// </summary>
        private String ObterNossoNumero(DocumentoCobranca documento) => (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01" ? Zero.ToString() : documento.NossoNumero.RemovaSimbolos();

        /// <summary>
        /// CNPJ maps to "2", CPF to "1", and any other value to "0". The caller converts the result
        /// to Int32.
        /// </summary>
        private String ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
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

        /// <summary>
        /// Joins the address parts with fixed separators. Null parts count as empty in
        /// string.Concat. TrimStart drops the leading space when the street type is empty. For
        /// example, "RUA", "A", "10", an empty complement and "CENTRO" give "RUA A 10 -  CENTRO",
        /// with two spaces because the complement is empty.
        /// </summary>
        private static String ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var dados = new[]
            {
                documento.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos()?.Trim()
            };
            var endereco = string.Concat(dados);
            endereco = endereco.TrimStart();
            return endereco;
        }

        /// <summary>
        /// Uses the first discount message meant for the remittance. The account must allow per-day
        /// discounts and the message's instruction code must equal the per-calendar-day type. Then
        /// only the daily bonus field is filled, formatted with two decimals before symbols are
        /// removed. Otherwise the limit date (ddMMyy) and the value are filled.
        /// </summary>
        private void PreencherDesconto1(BancoBradescoCob400TRedFactorTransacao1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var desconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            if (desconto == null)
                return;
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && desconto.CodigoInstrucao.To<Int32>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<Int32>())
            {
                registroDetalhe1.DescontoBonificadoDia = desconto.Valor.ToString("N2").RemovaSimbolos();
            }
            else
            {
                registroDetalhe1.DataLimiteDesconto = desconto.Data.ToString("ddMMyy");
                registroDetalhe1.ValorDesconto = desconto.Valor;
            }
        }

        /// <summary>
        /// The fine code is "2" when the percentage is above zero and "0" when it is zero or below.
        /// The percentage is copied either way. Without a fine message for the remittance, both
        /// fields keep their defaults.
        /// </summary>
        private void PreencherMulta(BancoBradescoCob400TRedFactorTransacao1 registroDetalhe1, DocumentoCobranca documento)
        {
            var codigoInstrucao = Zero.ToString();
            var codigoMulta = "2";
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa == null)
                return;
            registroDetalhe1.PercentualMulta    = multa.Percentual;
            registroDetalhe1.CodigoMulta        = multa.Percentual > 0 ? codigoMulta : codigoInstrucao;
        }

        private void PreencherJuros(BancoBradescoCob400TRedFactorTransacao1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var juros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (juros == null)
                return;
            registroDetalhe1.ValorJurosDia = juros.Valor;
        }

        /// <summary>
        /// A protest message sets instruction "06" plus its days as two digits, so 5 days gives
        /// "05". With no such message, a document marked Negativar sets "07" plus DiasProtesto. Any
        /// other document keeps the instruction codes it got from the document.
        /// </summary>
        private void PreencherProtesto(BancoBradescoCob400TRedFactorTransacao1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (protesto == null)
            {
                if (documento.ProtestoNegativacao != TipoProtestoNegativacaoEnum.Negativar)
                    return;
                registroDetalhe1.Instrucao1 = "07";
                registroDetalhe1.Instrucao2 = documento.DiasProtesto.ToString("00");
            }
            else
            {
                registroDetalhe1.Instrucao1 = "06";
                registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
            }
        }

        /// <summary>
        /// Runs only when the guarantor has a name. The document number is left-padded with zeros
        /// to 15 digits, or is 15 zeros when it is empty. The name is then appended with no
        /// separator. For example, "123" and "ANA" give "000000000000123ANA" before normalisation.
        /// </summary>
        private void PreencherSacadorAvalista(BancoBradescoCob400TRedFactorTransacao1 registroDetalhe1, DocumentoCobranca documento)
        {
            if (documento.SacadorAvalista?.Nome == null)
                return;

            var cpfCnpjSacadorAvalista = !String.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim())
                ? documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0')
                : Zero.ToString().PadLeft(15, '0');

            var sacadorAvalistaEComplemento = $"{cpfCnpjSacadorAvalista}";
            sacadorAvalistaEComplemento     += documento.SacadorAvalista?.Nome;

            registroDetalhe1.SacadorAvalistaEComplemento = sacadorAvalistaEComplemento.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// The list is passed by ref because it is replaced, not edited. Existing note-number
        /// messages are dropped first, then the first non-empty of the demonstrativo's first two
        /// lines is put at the front. For example, "\nNF 10\nX" yields "NF 10". Because the text is
        /// split on '#', any '#' already in it also splits. The inserted line still comes after
        /// fine, interest and protest messages in the final order.
        /// </summary>
        private static void PreencherOutrasMensagensComDemonstrativo(DocumentoCobranca            documento, ref List<IMensagem> outrasMensagens)
        {
            outrasMensagens = outrasMensagens.Where(x => !x.Descricao.Contains("Numero(s) da(s) Nota(s) e Parcela".EmMaiusculo())).ToList(); //numero da nota
            if (String.IsNullOrEmpty(documento.Demonstrativo))
                return;
            var demonstrativo = documento.Demonstrativo.Replace("\n", "#").RemoverTagHtml().EmMaiusculo().Split('#');
            var numeroNotaConcatenada = String.Empty;
            if (demonstrativo.Length > Zero)
            {
                numeroNotaConcatenada = demonstrativo[0];
            }
            if (String.IsNullOrEmpty(numeroNotaConcatenada) && demonstrativo.Length > Um)
            {
                numeroNotaConcatenada = demonstrativo[1];
            }
            if (String.IsNullOrEmpty(numeroNotaConcatenada))
                return;
            outrasMensagens.Insert(0, new Mensagem {Descricao = numeroNotaConcatenada});
        }

        /// <summary>
        /// Each step stops early when its data is missing, leaving the account-level values in
        /// place. The agency and account are the parts before '-', and the digit is set only when a
        /// part after '-' exists. Nothing is padded, unlike in ObterIdentificacaoDaEmpresaNoBanco.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400TRedFactorTransacao2 registroDetalhe2)
        {
            if (!documento.CendenteDifBoleto || String.IsNullOrEmpty(documento.AgenciaCedente))
                return;
            registroDetalhe2.Agencia                            = documento.AgenciaCedente.Split('-')[0];
            if (String.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                return;
            var contaCedente                                    = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente                      = contaCedente[0];
            if (contaCedente.Length <= Um)
                return;
            registroDetalhe2.ContaCorrenteDigito                = contaCedente[1];
        }

        /// <summary>
        /// Returns the key of the first invoice, or an empty string when the list is null, empty or
        /// the key is null. An empty key alone does not trigger a type 2 record.
        /// </summary>
        private string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
            => documento.NotasFiscais?.FirstOrDefault()?.Chave ?? String.Empty;
    }
}
